/*
 * Decrements a direct-addressed byte, writes it back, and branches by the signed third byte unless
 * the new value is zero.
 */
namespace _8052Sim.Instruction
{
    public class Djnz_DirectRel : InstructionBase
    {
        public Djnz_DirectRel()
            : base(InstructionBase.InstructionType.IT_Jump, "DJNZ <direct>, <rel>", 3, 0xD50000, 0xFF0000, 2)
        {
        }
        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            if (b3 >= 0x80)
                return (ushort)(Cpu8052.Pc + 3 - (0x100 - b3));
            else
                return (ushort)(Cpu8052.Pc + 3 + b3);
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            // The byte cast wraps, so 0 becomes 0xFF and branches, while 1 becomes 0 and falls
            // through past the three bytes.
            byte r = (byte)(Cpu8052.GetDirect(b2) - 1);
            Cpu8052.SetDirect(b2,r);
            if (r != 0)
                Cpu8052.Pc = AddressIntoInstruction(address, b1, b2, b3);
            else
                Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
        }
    }
}
