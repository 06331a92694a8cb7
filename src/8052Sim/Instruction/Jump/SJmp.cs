/*
 * Implements SJMP: the second byte is a signed offset added to the address after this two-byte
 * instruction, and that target serves both address queries and Execute.
 */
namespace _8052Sim.Instruction
{
    public class SJmp : InstructionBase 
    {
        public SJmp()
            : base(InstructionType.IT_Jump, "SJMP <rel>", 2, 0x8000U, 0xFF00U,2)
        {
        }

        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            // Reads Cpu8052.Pc rather than address, so Pc must hold the instruction's address;
            // e.g. Pc = 0x100, b2 = 0xFE gives i = 2 and target 0x100.
            if (b2 >= 128) // backward jump
            {
                int i = 256 - b2;
                return (ushort)(Cpu8052.Pc + 2 - i);
            }
            else // forward jump
                return (ushort)(Cpu8052.Pc + 2 + b2);
        }

        public override ushort AddressOverInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            return AddressIntoInstruction(address, b1, b2, b3);
        }

        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressIntoInstruction(address, b1, b2, b3);
        }
    }
}
