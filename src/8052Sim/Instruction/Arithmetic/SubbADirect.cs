/*
 * Executes SUBB A, <direct>: after Pc steps over the instruction, SubtractAndSetFlags subtracts
 * the byte at direct address b2 and the borrow from Psw_C from Acc.
 */
namespace _8052Sim.Instruction
{
    public class Subb_ADirect : InstructionBase
    {
        public Subb_ADirect()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "SUBB A, <direct>", 2, 0x9500, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = SubtractAndSetFlags(Cpu8052.Acc, Cpu8052.GetDirect(b2), Cpu8052.Psw_C);
        }
    }
}
