/*
 * Runs MUL AB: moves the program counter past the instruction, then multiplies the accumulator by
 * B as unsigned bytes into a 16-bit product.
 */
namespace _8052Sim.Instruction
{
    public class Mul_AB : InstructionBase
    {
        public Mul_AB()
            : base(InstructionType.IT_Arithmetic, "MUL AB", 1, 0xA4U, 0xFFU, 4)
        {
        }

        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);

            int prod = Cpu8052.Acc * Cpu8052.B;
            Cpu8052.Acc = (byte)(prod & 0xFF);
            // The high byte goes to B and also sets overflow; e.g. 0x50 * 0xA0 = 0x3200 leaves A =
            // 0x00, B = 0x32, OV set.
            Cpu8052.B = (byte)(prod >> 8);
            Cpu8052.Psw_Ov = (prod > 0xFF);
            Cpu8052.Psw_C = false;
        }
    }
}
