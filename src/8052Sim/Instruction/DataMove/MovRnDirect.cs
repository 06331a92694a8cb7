/*
 * Executes MOV <Rn>, <direct>: the byte GetDirect reads at address b2 is written into the register
 * chosen by the low three bits of b1.
 */
namespace _8052Sim.Instruction
{
    public class Mov_RnDirect : InstructionBase
    {
        public Mov_RnDirect()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV <Rn>, <direct>", 2, 0xA800, 0xF800, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetR(b1 & 0x7, Cpu8052.GetDirect(b2));
        }
    }
}
