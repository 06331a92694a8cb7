/*
 * Reads the bit addressed by the second byte. It branches by the signed third byte when the bit is
 * set, or else moves past the three bytes.
 */
namespace _8052Sim.Instruction
{
    public class Jb_BitRel : InstructionBase
    {
        public Jb_BitRel()
            : base(InstructionBase.InstructionType.IT_Jump, "JB <bit>, <rel>", 3, 0x200000, 0xFF0000, 2)
        {
        }
        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            // Target is Pc plus 3, with b3 taken as -128 to 127. For example, Pc 0x0040 with b3
            // 0x10 gives 0x0053.
            if (b3 >= 0x80)
                return (ushort)(Cpu8052.Pc + 3 - (0x100 - b3));
            else
                return (ushort)(Cpu8052.Pc + 3 + b3);
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            if (Cpu8052.GetBit(b2))
                Cpu8052.Pc = AddressIntoInstruction(address, b1, b2, b3);
            else
                Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
        }
    }
}
