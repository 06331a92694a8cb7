/*
 * Executes SETB <bit>: after Pc steps over the instruction, SetBit sets the bit at bit address b2
 * to true.
 */
namespace _8052Sim.Instruction
{
    public class Setb_Bit : InstructionBase
    {
        public Setb_Bit()
            : base(InstructionBase.InstructionType.IT_Boolean, "SETB <bit>", 2, 0xD200, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetBit(b2, true);
        }
    }
}
