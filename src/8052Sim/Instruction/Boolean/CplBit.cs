/*
 * Executes CPL <bit>: reads the bit at bit address b2 with GetBit and writes back its inverse with
 * SetBit, a read-modify-write.
 */
namespace _8052Sim.Instruction
{
    public class Cpl_Bit : InstructionBase
    {
        public Cpl_Bit()
            : base(InstructionBase.InstructionType.IT_Boolean, "CPL <bit>", 2, 0xB200, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetBit(b2, !Cpu8052.GetBit(b2));
        }
    }
}
