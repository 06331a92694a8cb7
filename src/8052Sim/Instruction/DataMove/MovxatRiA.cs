/*
 * Executes MOVX @Ri, A: the XRam address joins GetP(2) as the high byte with register 0 or 1 as
 * the low byte, so 0x12 and 0x34 give 0x1234.
 */
namespace _8052Sim.Instruction
{
    public class Movx_atRiA : InstructionBase
    {
        public Movx_atRiA()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOVX @Ri, A", 1, 0xF2, 0xFE, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            XRam.WriteByte((ushort)((Cpu8052.GetP(2) << 8) | Cpu8052.GetR(b1 & 0x1)), Cpu8052.Acc);
        }
    }
}
