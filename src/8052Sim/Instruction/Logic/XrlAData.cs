/*
 * Executes XRL A, #<data>: Acc becomes Acc XOR b2, so 0xFF with 0x0F gives 0xF0; no flags are
 * written.
 */
namespace _8052Sim.Instruction
{
    public class Xrl_AData : InstructionBase
    {
        public Xrl_AData()
            : base(InstructionBase.InstructionType.IT_Logic, "XRL A, #<data>", 2, 0x6400, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = (byte)(Cpu8052.Acc ^ b2);
        }
    }
}
