/*
 * Executes CJNE <Rn>, #<data>, <rel>: compares register b1 & 0x7 with b2, jumps by the signed
 * offset b3 when they differ, and sets Psw_C when the register is smaller (unsigned).
 */
namespace _8052Sim.Instruction
{
    public class Cjne_RnDataRel : InstructionBase
    {
        public Cjne_RnDataRel()
            : base(InstructionBase.InstructionType.IT_Jump, "CJNE <Rn>, #<data>, <rel>", 3, 0xB80000, 0xF80000, 2)
        {
        }
        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            // b3 is a signed offset from Pc+3: 0xFE gives Pc+3-2 = Pc+1, and 0x10 gives Pc+19.
            if (b3 >= 0x80)
                return (ushort)(Cpu8052.Pc + 3 - (0x100 - b3));
            else
                return (ushort)(Cpu8052.Pc + 3 + b3);
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            if (Cpu8052.GetR(b1 & 0x7) != b2)
                Cpu8052.Pc = AddressIntoInstruction(address, b1, b2, b3);
            else
                Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Psw_C = Cpu8052.GetR(b1 & 0x7) < b2;
        }
    }
}
