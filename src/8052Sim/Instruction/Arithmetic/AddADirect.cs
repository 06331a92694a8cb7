/*
 * Executes ADD A, <direct>: after Pc steps over the instruction, AddAndSetFlags adds the byte
 * GetDirect reads at address b2 to Acc, with carry-in false.
 */
namespace _8052Sim.Instruction
{
    public class Add_ADirect : InstructionBase
    {
        public Add_ADirect()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "ADD A, <direct>", 2, 0x2500, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = AddAndSetFlags(Cpu8052.Acc, Cpu8052.GetDirect(b2), false);
        }
    }
}
