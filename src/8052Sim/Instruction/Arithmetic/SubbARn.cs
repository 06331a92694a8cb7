/*
 * Executes SUBB A, <Rn>: the mask 0xF8 leaves the low three bits of b1 free; they pick the
 * register subtracted from Acc, with Psw_C as borrow.
 */
namespace _8052Sim.Instruction
{
    public class Subb_ARn : InstructionBase
    {
        public Subb_ARn()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "SUBB A, <Rn>", 1, 0x98, 0xF8, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = SubtractAndSetFlags(Cpu8052.Acc, Cpu8052.GetR(b1 & 0x7), Cpu8052.Psw_C);
        }
    }
}
