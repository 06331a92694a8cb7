/*
 * Executes SWAP A by exchanging nibbles; the byte cast drops the shifted-out bits, so 0x3C becomes
 * 0xC3.
 */
namespace _8052Sim.Instruction
{
    public class Swap_A : InstructionBase
    {
        public Swap_A()
            : base(InstructionBase.InstructionType.IT_Logic, "SWAP A", 1, 0xC4, 0xFF, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Acc = (byte)((Cpu8052.Acc << 4) | (Cpu8052.Acc >> 4));
        }
    }
}
