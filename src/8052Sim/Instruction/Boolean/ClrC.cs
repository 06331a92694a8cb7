/*
 * Executes CLR C by writing false to Psw_C directly, without going through the bit-address path
 * that SetBit uses.
 */
namespace _8052Sim.Instruction
{
    public class Clr_C : InstructionBase
    {
        public Clr_C()
            : base(InstructionBase.InstructionType.IT_Boolean, "CLR C", 1, 0xC3, 0xFF, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Psw_C = false;
        }
    }
}
