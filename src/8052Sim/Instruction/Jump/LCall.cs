/*
 * Pushes a return address and jumps to the 16-bit address in the second and third bytes, high byte
 * first.
 */
namespace _8052Sim.Instruction
{
    public class LCall : InstructionBase
    {
        public LCall()
            : base(InstructionBase.InstructionType.IT_Call, "LCALL <addr>", 3, 0x120000, 0xFF0000, 2)
        {
        }
        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            return (ushort)((b2 << 8) + b3);
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            // Advancing Pc before the push makes the saved address point past the call. The
            // inherited AddressOverInstruction lands there too.
            Cpu8052.Pc += 3;
            Cpu8052.PushStack(Cpu8052.Pc);
            Cpu8052.Pc = AddressIntoInstruction(address, b1, b2, b3);
        }
    }
}
