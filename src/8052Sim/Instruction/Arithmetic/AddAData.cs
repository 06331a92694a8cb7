/*
 * Executes ADD A, #<data>: Pc first moves past the two-byte instruction, then AddAndSetFlags adds
 * the immediate b2 to Acc with no carry in.
 */
namespace _8052Sim.Instruction
{
    public class Add_AData : InstructionBase
    {
        public Add_AData()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "ADD A, #<data>", 2, 0x2400, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = AddAndSetFlags(Cpu8052.Acc, b2, false);
        }
    }
}
