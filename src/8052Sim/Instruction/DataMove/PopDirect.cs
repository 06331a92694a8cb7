/*
 * Executes POP <direct>: PopStack yields the byte, which SetDirect writes at address b2; the pop
 * happens before the write.
 */
namespace _8052Sim.Instruction
{
    public class Pop_Direct : InstructionBase
    {
        public Pop_Direct()
            : base(InstructionBase.InstructionType.IT_DataMove, "POP <direct>", 2, 0xD000, 0xFF00, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetDirect(b2, Cpu8052.PopStack());
        }
    }
}
