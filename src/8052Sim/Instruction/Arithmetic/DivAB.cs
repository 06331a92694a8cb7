/*
 * Divides the accumulator by B as unsigned bytes, putting the quotient in Acc and the remainder in
 * B, and updates the carry and overflow flags.
 */
namespace _8052Sim.Instruction
{
    public class Div_AB : InstructionBase
    {
        public Div_AB()
            : base(InstructionBase.InstructionType.IT_Arithmetic, "DIV AB", 1, 0x84, 0xFF, 4)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            // Division by zero sets overflow, clears carry and leaves Acc and B untouched. Pc was
            // already advanced above, so the early return still moves past the instruction.
            if (Cpu8052.B == 0)
            {
                Cpu8052.Psw_Ov = true;
                Cpu8052.Psw_C = false;
                return;
            }
            // Example: Acc 251 and B 18 give quotient 13 (0x0D) and remainder 17 (0x11).
            int q = (Cpu8052.Acc / Cpu8052.B);
            int r = (Cpu8052.Acc % Cpu8052.B);
            Cpu8052.Acc = (byte)(q & 0xFF);
            Cpu8052.B = (byte)(r & 0xFF);
            Cpu8052.Psw_Ov = false;
            Cpu8052.Psw_C = false;
        }
    }
}
