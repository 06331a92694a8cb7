/*
 * Executes MOVC A, @A+PC; AddressOverInstruction updates Pc before the read, so the table base is
 * the Pc that follows this instruction, not its own address.
 */
namespace _8052Sim.Instruction
{
    public class Movc_AatAplusPc : InstructionBase
    {
        public Movc_AatAplusPc()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOVC A, @A+PC", 1, 0x83, 0xFF, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = Flash.GetByte((ushort)(Cpu8052.Pc + Cpu8052.Acc), Flash.A16);
        }
    }
}
