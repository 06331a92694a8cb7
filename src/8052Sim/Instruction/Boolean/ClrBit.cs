/*
 * Executes CLR <bit>: after Pc moves past the two-byte instruction, SetBit clears the bit whose
 * bit address is b2.
 */
namespace _8052Sim.Instruction
{
    public class Clr_Bit : InstructionBase
    {
        public Clr_Bit()
            : base(InstructionBase.InstructionType.IT_Boolean, "CLR <bit>", 2, 0xC200, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetBit(b2, false);
        }
    }
}
