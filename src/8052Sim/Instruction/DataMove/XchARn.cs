/*
 * Executes XCH A, <Rn>, swapping Acc with the register picked by b1 & 0x7.
 */
namespace _8052Sim.Instruction
{
    public class Xch_ARn : InstructionBase
    {
        public Xch_ARn()
            : base(InstructionBase.InstructionType.IT_DataMove, "XCH A, <Rn>", 1, 0xC8, 0xF8, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            // tmp holds the old Acc, because Acc is overwritten with the register value before the
            // register receives the saved byte.
            byte tmp = Cpu8052.Acc;
            Cpu8052.Acc = Cpu8052.GetR(b1 & 0x7);
            Cpu8052.SetR(b1 & 0x7, tmp);
        }
    }
}
