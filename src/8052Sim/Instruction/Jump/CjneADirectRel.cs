/*
 * Compares the accumulator with a direct-addressed byte, branches by a signed offset when they
 * differ, and sets carry when A is smaller.
 */
namespace _8052Sim.Instruction
{
    public class Cjne_ADirectRel : InstructionBase
    {
        public Cjne_ADirectRel()
            : base(InstructionBase.InstructionType.IT_Jump, "CJNE A, <direct>, <rel>", 3, 0xB50000, 0xFF0000, 2)
        {
        }
        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            // The third byte is a two's-complement offset from the next instruction, based on
            // Cpu8052.Pc. For example, Pc 0x0100 with b3 0xFE gives 0x0101.
            if (b3 >= 0x80)
                return (ushort)(Cpu8052.Pc + 3 - (0x100 - b3));
            else
                return (ushort)(Cpu8052.Pc + 3 + b3);
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            byte d = Cpu8052.GetDirect(b2);
            if (Cpu8052.Acc != d)
                Cpu8052.Pc = AddressIntoInstruction(address, b1, b2, b3);
            else
                Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            // An unsigned comparison, done after Pc changes, which leaves A unaffected.
            Cpu8052.Psw_C = Cpu8052.Acc < d;
        }
    }
}
