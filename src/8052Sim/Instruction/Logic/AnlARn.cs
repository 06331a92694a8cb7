/*
 * Executes ANL A, <Rn>: ANDs Acc with the register chosen by the low three bits of b1; the result
 * stays in Acc.
 */
namespace _8052Sim.Instruction
{
    public class Anl_ARn : InstructionBase
    {
        public Anl_ARn()
            : base(InstructionBase.InstructionType.IT_Logic, "ANL A, <Rn>", 1, 0x58, 0xF8, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = (byte)(Cpu8052.Acc & Cpu8052.GetR(b1 & 0x7));
        }
    }
}
