/*
 * Executes RL A, an eight-bit rotate left without carry: bit 7 re-enters at bit 0, so 0x81 becomes
 * 0x03.
 */
namespace _8052Sim.Instruction
{
    public class Rl_A : InstructionBase
    {
        public Rl_A()
            : base(InstructionBase.InstructionType.IT_Logic, "RL A", 1, 0x23, 0xFF, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = (byte)((Cpu8052.Acc << 1) | (Cpu8052.Acc >> 7));
        }
    }
}
