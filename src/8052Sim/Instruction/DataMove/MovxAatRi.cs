/*
 * Executes MOVX A, @Ri: GetP(2) gives the high address byte and register b1 & 0x1 the low, so 0x12
 * and 0x34 read XRam at 0x1234.
 */
namespace _8052Sim.Instruction
{
    public class Movx_AatRi : InstructionBase
    {
        public Movx_AatRi()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOVX A, @Ri", 1, 0xE2, 0xFE, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = XRam.ReadByte((ushort)((Cpu8052.GetP(2) << 8) | Cpu8052.GetR(b1 & 0x1)));
        }
    }
}
