/*
 * Executes SETB C by writing true straight into Psw_C, leaving Acc and every other register
 * unchanged here.
 */
namespace _8052Sim.Instruction
{
    public class Setb_C : InstructionBase
    {
        public Setb_C()
            : base(InstructionBase.InstructionType.IT_Boolean, "SETB C", 1, 0xD3, 0xFF, 1)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.Psw_C = true;
        }
    }
}
