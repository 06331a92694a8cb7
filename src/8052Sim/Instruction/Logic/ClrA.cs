/*
 * Executes CLR A by writing zero into Acc after Pc steps over the one-byte instruction; no flags
 * change here.
 */
namespace _8052Sim.Instruction
{
    public class Clr_A : InstructionBase
    {
        public Clr_A()
            : base(InstructionBase.InstructionType.IT_Logic, "CLR A", 1, 0xE4, 0xFF, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = 0;
        }
    }
}
