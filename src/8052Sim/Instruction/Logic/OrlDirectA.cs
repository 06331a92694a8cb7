/*
 * Executes ORL <direct>, A: ORs the byte at direct address b2 with Acc and writes it back there,
 * leaving Acc itself unchanged.
 */
namespace _8052Sim.Instruction
{
    public class Orl_DirectA : InstructionBase
    {
        public Orl_DirectA()
            : base(InstructionBase.InstructionType.IT_Logic, "ORL <direct>, A", 2, 0x4200, 0xFF00, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetDirect(b2, (byte)(Cpu8052.GetDirect(b2) | Cpu8052.Acc));
        }
    }
}
