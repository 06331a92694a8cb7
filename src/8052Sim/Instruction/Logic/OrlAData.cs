/*
 * Executes ORL A, #<data>: Acc becomes Acc OR b2, so 0x0F with 0x30 gives 0x3F; the flags are left
 * alone.
 */
namespace _8052Sim.Instruction
{
    public class Orl_AData : InstructionBase
    {
        public Orl_AData()
            : base(InstructionBase.InstructionType.IT_Logic, "ORL A, #<data>", 2, 0x4400, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = (byte)(Cpu8052.Acc | b2);
        }
    }
}
