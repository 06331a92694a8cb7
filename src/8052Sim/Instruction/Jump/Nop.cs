/*
 * Implements NOP: its only effect is moving the program counter past the instruction to the next
 * one.
 */
namespace _8052Sim.Instruction
{
    public class Nop : InstructionBase
    {

        public Nop() 
            : base(InstructionType.IT_Logic,"NOP",1, 0x00U, 0xFFU,1)
        {
        }

        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
        }
    }
}
