/*
 * Executes INC A; the byte cast wraps 0xFF to 0x00 and, unlike ADD, this code writes no flags.
 */
namespace _8052Sim.Instruction
{
    public class Inc_A : InstructionBase
    {
        public Inc_A()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "INC A", 1, 0x04, 0xFF, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = (byte)(Cpu8052.Acc + 1);
        }
    }
}
