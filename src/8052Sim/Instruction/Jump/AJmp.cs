/*
 * Jumps to an 11-bit address within the 2 KB page that holds the next instruction, without using
 * the stack.
 */
namespace _8052Sim.Instruction
{
    public class AJmp : InstructionBase
    {
        public AJmp()
            : base(InstructionBase.InstructionType.IT_Jump, "AJMP <addr11>", 2, 0x0100, 0x1F00, 2)
        {
        }
        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            // This is the same page calculation as the call form. At address 0x07FE the next
            // address is 0x0800, so the page bits become 0x0800, not 0x0000.
            return (ushort)(((address + 2) & 0xF800) + ((b1 & 0xE0) << 3) + b2);
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc += 2;
            Cpu8052.Pc = AddressIntoInstruction(address, b1, b2, b3);
        }
	
    }
}
