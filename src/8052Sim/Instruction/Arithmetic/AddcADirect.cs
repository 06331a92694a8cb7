/*
 * Executes ADDC A, <direct>: after Pc is advanced, AddAndSetFlags adds the byte at direct address
 * b2, plus the current Psw_C, to Acc.
 */
namespace _8052Sim.Instruction
{
    public class Addc_ADirect : InstructionBase
    {
        public Addc_ADirect()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "ADDC A, <direct>", 2, 0x3500, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = AddAndSetFlags(Cpu8052.Acc, Cpu8052.GetDirect(b2), Cpu8052.Psw_C);
        }
    }
}
