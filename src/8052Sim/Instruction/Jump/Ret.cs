/*
 * Executes RET by popping two bytes into Pc, high byte first; the protected constructor taking a
 * name and value lets a subclass reuse this with another opcode.
 */
namespace _8052Sim.Instruction
{
    public class Ret : InstructionBase
    {
        public Ret()
            : this("RET", 0x22)
        {
        }
        protected Ret(string name, uint val)
            : base(InstructionBase.InstructionType.IT_Call, name, 1, val, 0xFF, 2)
        {
        }
        public override ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            // Peeks without popping: with 0x12 on top and 0x34 below it, the target is 0x1234, the
            // same address Execute arrives at.
            return (ushort)((Cpu8052.Stack(0) << 8) + Cpu8052.Stack(-1));
        }
        public override ushort AddressOverInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            return AddressIntoInstruction(address, b1, b2, b3);
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = (ushort)(Cpu8052.PopStack() << 8);
            Cpu8052.Pc += Cpu8052.PopStack();
        }
    }
}
