/*
 * Executes MOV <direct>, <direct>, whose encoding puts the source address in b2 and the
 * destination in b3, so the copy runs from b2 to b3.
 */
namespace _8052Sim.Instruction
{
    public class Mov_DirectDirect : InstructionBase
    {
        public Mov_DirectDirect()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV <direct>, <direct>", 3, 0x850000, 0xFF0000, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetDirect(b3, Cpu8052.GetDirect(b2));
        }
    }
}
