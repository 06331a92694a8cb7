/*
 * Executes SUBB A, #<data>: SubtractAndSetFlags takes Acc minus the immediate b2, with the current
 * Psw_C as borrow, so a set carry takes one more.
 */
namespace _8052Sim.Instruction
{
    public class Subb_AData : InstructionBase
    {
        public Subb_AData()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "SUBB A, #<data>", 2, 0x9400, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = SubtractAndSetFlags(Cpu8052.Acc, b2, Cpu8052.Psw_C);
        }
    }
}
