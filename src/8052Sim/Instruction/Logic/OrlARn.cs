/*
 * Executes ORL A, <Rn>: ORs Acc with the register picked by b1 & 0x7 (0 to 7) and keeps the result
 * in Acc.
 */
namespace _8052Sim.Instruction
{
    public class Orl_ARn : InstructionBase
    {
        public Orl_ARn()
            : base(InstructionBase.InstructionType.IT_Logic, "ORL A, <Rn>", 1, 0x48, 0xF8, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = (byte)(Cpu8052.Acc | Cpu8052.GetR(b1 & 0x7));
        }
    }
}
