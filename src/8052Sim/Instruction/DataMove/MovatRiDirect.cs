/*
 * Executes MOV @Ri, <direct>: reads the byte at direct address b2, then SetIndirect stores it at
 * the address held in register 0 or 1, picked by b1 & 0x1.
 */
namespace _8052Sim.Instruction
{
    public class Mov_atRiDirect : InstructionBase
    {
        public Mov_atRiDirect()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV @Ri, <direct>", 2, 0xA600, 0xFE00, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetIndirect(Cpu8052.GetR(b1 & 0x1), Cpu8052.GetDirect(b2));
        }
    }
}
