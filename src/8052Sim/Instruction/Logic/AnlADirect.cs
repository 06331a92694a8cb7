/*
 * Executes ANL A, <direct>: bitwise ANDs Acc with the byte GetDirect reads at address b2 and keeps
 * the result in Acc, setting no flags.
 */
namespace _8052Sim.Instruction
{
    public class Anl_ADirect : InstructionBase
    {
        public Anl_ADirect()
            : base(InstructionBase.InstructionType.IT_Logic, "ANL A, <direct>", 2, 0x5500, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = (byte)(Cpu8052.Acc & Cpu8052.GetDirect(b2));
        }
    }
}
