/*
 * Executes MOV DPTR, #<data16>: b2 is the high byte and b3 the low, so b2 0x12 and b3 0x34 give
 * Dptr 0x1234.
 */
namespace _8052Sim.Instruction
{
    public class Mov_DptrData16 : InstructionBase
    {
        public Mov_DptrData16()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV DPTR, #<data16>", 3, 0x900000, 0xFF0000, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Dptr = (ushort)((b2 << 8) + b3);
        }
    }
}
