/*
 * Sets Pc to DPTR plus the accumulator, with no stack or flag change.
 */
namespace _8052Sim.Instruction
{
    public class Jmp_atAplusDptr : InstructionBase
    {
        public Jmp_atAplusDptr()
            : base(InstructionBase.InstructionType.IT_Jump, "JMP @A+DPTR", 1, 0x73, 0xFF, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            // The cast keeps the low 16 bits, so 0xFFFF plus 2 wraps to 0x0001.
            Cpu8052.Pc = (ushort)(Cpu8052.Dptr + Cpu8052.Acc);
        }
    }
}
