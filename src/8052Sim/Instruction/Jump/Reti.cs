/*
 * Executes RETI: returns as RET does, then calls InterruptServiceComplete once Pc has already been
 * restored.
 */
namespace _8052Sim.Instruction
{
    public class Reti : Ret
    {
        public Reti()
            : base("RETI", 0x32)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            base.Execute(address, b1, b2, b3);
            Cpu8052.InterruptServiceComplete();
        }
    }
}
