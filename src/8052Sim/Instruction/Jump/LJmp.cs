/*
 * An unconditional jump to the address formed from the second (high) and third (low) bytes.
 */
namespace _8052Sim.Instruction
{
    public class LJmp : InstructionBase
    {
        public LJmp() : base(InstructionBase.InstructionType.IT_Jump, "LJMP <addr>", 3, 0x020000, 0xFF0000,2)
        {
        }
        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            return (ushort)((b2<<8) + b3);
        }
        /// <summary>
        /// Returns the jump target, because an unconditional jump never falls through. For example,
        /// bytes 0x12, 0x34 give 0x1234 for both methods.
        /// </summary>
        public override ushort AddressOverInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            return (ushort)((b2 << 8) + b3);
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressIntoInstruction(address, b1, b2, b3);
        }
    }
}
