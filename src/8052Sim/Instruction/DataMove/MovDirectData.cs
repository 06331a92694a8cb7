/*
 * Executes the three-byte MOV <direct>, #<data>: b2 is the destination direct address, and b3 is
 * the immediate value written there.
 */
namespace _8052Sim.Instruction
{
    public class Mov_DirectData : InstructionBase
    {
        public Mov_DirectData()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV <direct>, #<data>", 3, 0x750000, 0xFF0000, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetDirect(b2, b3);
        }
    }
}
