/*
 * Executes MOVC A, @A+DPTR: reads a code byte from Flash at Dptr plus Acc; the ushort cast wraps,
 * so Dptr 0xFFFF plus Acc 0x02 reads 0x0001.
 */
namespace _8052Sim.Instruction
{
    public class Movc_AatAplusDptr : InstructionBase
    {
        public Movc_AatAplusDptr()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOVC A, @A+DPTR", 1, 0x93, 0xFF, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = Flash.GetByte((ushort)(Cpu8052.Dptr + Cpu8052.Acc), Flash.A16);
        }
    }
}
