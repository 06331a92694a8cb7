/*
 * Executes MOVX A, @DPTR: XRam.ReadByte at the full 16-bit Dptr supplies the new Acc; Flash and
 * internal memory are not touched.
 */
namespace _8052Sim.Instruction
{
    public class Movx_AatDptr : InstructionBase
    {
        public Movx_AatDptr()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOVX A, @DPTR", 1, 0xE0, 0xFF, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = XRam.ReadByte(Cpu8052.Dptr);
        }
    }
}
