/*
 * Branches by the signed second byte when the accumulator is zero, or else moves past the two
 * bytes. Flags are untouched.
 */
namespace _8052Sim.Instruction
{
    public class Jz_Rel : InstructionBase
    {
        public Jz_Rel()
            : base(InstructionBase.InstructionType.IT_Jump, "JZ <rel>", 2, 0x6000, 0xFF00, 2)
        {
        }
        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            // Pc 0x0300 with b2 0x80 gives 0x0300 + 2 - 0x80 = 0x0282, the farthest backward
            // reach.
            if (b2 >= 0x80)
                return (ushort)(Cpu8052.Pc + 2 - (0x100 - b2));
            else
                return (ushort)(Cpu8052.Pc + 2 + b2);
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            if (Cpu8052.Acc == 0)
                Cpu8052.Pc = AddressIntoInstruction(address, b1, b2, b3);
            else
                Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
        }

    }
}
