/*
 * Executes MOVX @DPTR, A: XRam.WriteByte stores Acc at the 16-bit address in Dptr; Acc and the
 * flags stay as they were.
 */
namespace _8052Sim.Instruction
{
    public class Movx_atDptrA : InstructionBase
    {
        public Movx_atDptrA()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOVX @DPTR, A", 1, 0xF0, 0xFF, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            XRam.WriteByte(Cpu8052.Dptr, Cpu8052.Acc);
        }
    }
}
