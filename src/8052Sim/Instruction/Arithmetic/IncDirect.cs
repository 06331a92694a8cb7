/*
 * Executes INC <direct>: reads the byte at direct address b2, adds one with byte wrap-around (0xFF
 * becomes 0x00) and writes it back, setting no flags.
 */
namespace _8052Sim.Instruction
{
    public class Inc_Direct : InstructionBase
    {
        public Inc_Direct()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "INC <direct>", 2, 0x0500, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetDirect(b2, (byte)(Cpu8052.GetDirect(b2) + 1));
        }
    }
}
