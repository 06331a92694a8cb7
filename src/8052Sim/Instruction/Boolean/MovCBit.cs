/*
 * Executes MOV C, <bit>: the bit at bit address b2, read by GetBit, becomes the new Psw_C; no
 * other flag changes.
 */
namespace _8052Sim.Instruction
{
    public class Mov_CBit : InstructionBase
    {
        public Mov_CBit()
            : base(InstructionBase.InstructionType.IT_Boolean, "MOV C, <bit>", 2, 0xA200, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Psw_C = Cpu8052.GetBit(b2);
        }
    }
}
