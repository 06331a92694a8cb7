/*
 * Executes INC DPTR as a 16-bit increment of Cpu8052.Dptr; the ushort cast wraps 0xFFFF to 0x0000,
 * and no flags change.
 */
namespace _8052Sim.Instruction
{
    public class Inc_Dptr : InstructionBase
    {
        public Inc_Dptr()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "INC DPTR", 1, 0xA3, 0xFF, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Dptr = (ushort)(Cpu8052.Dptr + 1);
        }
    }
}
