/*
 * Executes MOV <direct>, A: SetDirect writes Acc to direct address b2; Acc itself and the flags
 * are left unchanged.
 */
namespace _8052Sim.Instruction
{
    public class Mov_DirectA : InstructionBase
    {
        public Mov_DirectA()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV <direct>, A", 2, 0xF500, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetDirect(b2, Cpu8052.Acc);
        }
    }
}
