/*
 * Executes ADD A, <Rn>: the mask 0xF8 leaves the low three bits of b1 free, and b1 & 0x7 picks the
 * register whose value AddAndSetFlags adds to Acc.
 */
namespace _8052Sim.Instruction
{
    public class Add_ARn : InstructionBase
    {
        public Add_ARn()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "ADD A, <Rn>", 1, 0x28, 0xF8, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = AddAndSetFlags(Cpu8052.Acc, Cpu8052.GetR(b1 & 0x7), false);
        }
    }
}
