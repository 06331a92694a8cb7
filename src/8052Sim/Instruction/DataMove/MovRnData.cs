/*
 * Executes MOV <Rn>, #<data>: the low three bits of b1 select the register, and the second byte b2
 * is the value stored.
 */
namespace _8052Sim.Instruction
{
    public class Mov_RnData : InstructionBase
    {
        public Mov_RnData()
            : base(InstructionBase.InstructionType.IT_DataMove, "MOV <Rn>, #<data>", 2, 0x7800, 0xF800, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetR(b1 & 0x7, b2);
        }
    }
}
