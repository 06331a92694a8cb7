/*
 * Implements RRC A: rotates the accumulator right through the carry flag after advancing the
 * program counter.
 */
namespace _8052Sim.Instruction
{
    public class Rrc_A : InstructionBase
    {
        public Rrc_A()
            : base(InstructionType.IT_Boolean, "RRC A", 1, 0x13U, 0xFFU, 1)
        {
        }

        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            bool aux = Cpu8052.Psw_C;

            int c = Cpu8052.Acc;

            // The old carry enters bit 7 and old bit 0 becomes carry; e.g. A = 0x01, C = 1 gives A
            // = 0x80, C = 1.
            Cpu8052.Acc = (byte)((aux ? 0x80 : 0) + (c / 2));
            Cpu8052.Psw_C = (c & 0x01) != 0;
        }
    }
}
