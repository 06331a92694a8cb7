/*
 * Executes MOV <Rn>, A: copies Acc into the register chosen by b1 & 0x7 (0 to 7); no flags change.
 */
namespace _8052Sim.Instruction
{
    public class Mov_RnA : InstructionBase
    {
        public Mov_RnA()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV <Rn>, A", 1, 0xF8, 0xF8, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetR(b1 & 0x7, Cpu8052.Acc);
        }
    }
}
