/*
 * Executes ANL A, #<data>: Acc becomes Acc AND b2, so 0xF0 with 0x3C gives 0x30; no flags are set
 * here.
 */
namespace _8052Sim.Instruction
{
    public class Anl_AData : InstructionBase
    {
        public Anl_AData()
            : base(InstructionBase.InstructionType.IT_Logic, "ANL A, #<data>", 2, 0x5400, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = (byte)(Cpu8052.Acc & b2);
        }
    }
}
