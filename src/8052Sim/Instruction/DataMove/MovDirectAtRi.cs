/*
 * Executes MOV <direct>, @Ri: GetIndirect reads at the address held in register b1 & 0x1, and that
 * byte is stored at direct address b2.
 */
namespace _8052Sim.Instruction
{
    public class Mov_DirectAtRi : InstructionBase
    {
        public Mov_DirectAtRi()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV <direct>, @Ri", 2, 0x8600, 0xFE00, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetDirect(b2, Cpu8052.GetIndirect(Cpu8052.GetR(b1 & 0x1)));
        }
    }
}
