/*
 * Executes MOV <direct>, <Rn>: the value of the register picked by the low three bits of b1 is
 * stored at direct address b2.
 */
namespace _8052Sim.Instruction
{
    public class Mov_DirectRn : InstructionBase
    {
        public Mov_DirectRn()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV <direct>, <Rn>", 2, 0x8800, 0xF800, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetDirect(b2, Cpu8052.GetR(b1 & 0x7));
        }
    }
}
