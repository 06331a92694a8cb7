/*
 * Executes MOV A, @Ri: b1 & 0x1 picks register 0 or 1, and GetIndirect reads into Acc the byte at
 * the address that register holds.
 */
namespace _8052Sim.Instruction
{
    public class Mov_AatRi : InstructionBase
    {
        public Mov_AatRi()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV A, @Ri", 1, 0xE6, 0xFE, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = Cpu8052.GetIndirect(Cpu8052.GetR(b1 & 0x1));
        }
    }
}
