/*
 * Executes ANL <direct>, #<data>: ANDs the byte at direct address b2 with the immediate b3 and
 * writes it back to the same address.
 */
namespace _8052Sim.Instruction
{
    public class Anl_DirectData : InstructionBase
    {
        public Anl_DirectData()
            : base(InstructionBase.InstructionType.IT_Logic, "ANL <direct>, #<data>", 3, 0x530000, 0xFF0000, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetDirect(b2, (byte)(Cpu8052.GetDirect(b2) & b3));
        }
    }
}
