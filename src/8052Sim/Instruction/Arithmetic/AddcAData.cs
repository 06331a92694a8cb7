/*
 * Executes ADDC A, #<data>: works like ADD, but the current Psw_C is passed to AddAndSetFlags as
 * carry-in, so a set carry adds one more.
 */
namespace _8052Sim.Instruction
{
    public class Addc_AData : InstructionBase
    {
        public Addc_AData()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "ADDC A, #<data>", 2, 0x3400, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = AddAndSetFlags(Cpu8052.Acc, b2, Cpu8052.Psw_C);
        }
    }
}
