/*
 * Calls an 11-bit address inside the 2 KB page of the next instruction, after pushing the return
 * address.
 */
namespace _8052Sim.Instruction
{
    public class ACall:InstructionBase
    {
        public ACall()
            : base(InstructionBase.InstructionType.IT_Call, "ACALL <addr>", 2, 0x1100, 0x1F00, 2)
        {
        }
        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            // The top five bits come from the next address and bits 10-8 from b1's top three bits.
            // For example, address 0x1234, b1 0x31 and b2 0x45 give 0x1000+0x100+0x45 = 0x1145.
            return (ushort)(((address + 2) & 0xF800) + ((b1 & 0xE0) << 3) + b2);
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            // Because this runs before the push, the stack holds the address two bytes on, where
            // execution resumes on return.
            Cpu8052.Pc += 2;
            Cpu8052.PushStack(Cpu8052.Pc);
            Cpu8052.Pc = AddressIntoInstruction(address, b1, b2, b3);
        }
    }
}
