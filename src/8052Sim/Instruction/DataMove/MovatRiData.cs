/*
 * Executes MOV @Ri, #<data>: register b1 & 0x1 (0 or 1) holds the target address, and SetIndirect
 * writes the immediate b2 there.
 */
namespace _8052Sim.Instruction
{
    public class Mov_atRiData : InstructionBase
    {
        public Mov_atRiData()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV @Ri, #<data>", 2, 0x7600, 0xFE00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetIndirect(Cpu8052.GetR(b1 & 0x1), b2);
        }
    }
}
