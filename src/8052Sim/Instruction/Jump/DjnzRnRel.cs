/*
 * Decrements the register chosen by the low three opcode bits and branches by the signed second
 * byte while it is nonzero.
 */
namespace _8052Sim.Instruction
{
    public class Djnz_RnRel : InstructionBase
    {
        public Djnz_RnRel()
            : base(InstructionBase.InstructionType.IT_Jump, "DJNZ <Rn>, <rel>", 2, 0xD800, 0xF800, 2)
        {
        }
        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            // The offset counts from the end of this two-byte form. Pc 0x0200 gives 0x0207 for b2
            // 0x05 and 0x01FD for b2 0xFB.
            if (b2 >= 0x80)
                return (ushort)(Cpu8052.Pc + 2 - (0x100 - b2));
            else
                return (ushort)(Cpu8052.Pc + 2 + b2);
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            // Opcode 0xDA selects R2. The register is read again after writing, so the test sees
            // the wrapped value.
            Cpu8052.SetR(b1 & 0x7,(byte)(Cpu8052.GetR(b1 & 0x7) - 1));
            if (Cpu8052.GetR(b1 & 0x7) != 0)
                Cpu8052.Pc = AddressIntoInstruction(address, b1, b2, b3);
            else
                Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
        }
    }
}
