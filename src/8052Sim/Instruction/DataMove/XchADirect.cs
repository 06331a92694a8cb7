/*
 * Executes XCH A, <direct>, swapping Acc with the byte at direct address b2.
 */
namespace _8052Sim.Instruction
{
    public class Xch_ADirect : InstructionBase
    {
        public Xch_ADirect()
            : base(InstructionBase.InstructionType.IT_DataMove, "XCH A, <direct>", 2, 0xC500, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            // tmp keeps the old Acc, since the next line overwrites Acc before that old value is
            // written to the direct address.
            byte tmp = Cpu8052.Acc;
            Cpu8052.Acc = Cpu8052.GetDirect(b2);
            Cpu8052.SetDirect(b2, tmp);
        }
    }
}
