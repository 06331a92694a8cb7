/*
 * Executes DEC <Rn> on the register picked by b1 & 0x7; the byte cast wraps 0x00 to 0xFF, and no
 * flags are written here.
 */
namespace _8052Sim.Instruction
{
    public class Dec_Rn : InstructionBase
    {
        public Dec_Rn()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "DEC <Rn>", 1, 0x18, 0xF8, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetR(b1 & 0x7, (byte)(Cpu8052.GetR(b1 & 0x7) - 1));
        }
    }
}
