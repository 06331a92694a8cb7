/*
 * Executes PUSH <direct>: once Pc has advanced, GetDirect reads the byte at direct address b2 and
 * PushStack places it on the stack.
 */
namespace _8052Sim.Instruction
{
    public class Push_Direct : InstructionBase
    {
        public Push_Direct()
            : base(InstructionBase.InstructionType.IT_DataMove, "PUSH <direct>", 2, 0xC000, 0xFF00, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.PushStack(Cpu8052.GetDirect(b2));
        }
    }
}
