/*
 * Executes MOV <bit>, C: once Pc has advanced, SetBit copies the current Psw_C into the bit at bit
 * address b2.
 */
namespace _8052Sim.Instruction
{
    public class Mov_BitC : InstructionBase
    {
        public Mov_BitC()
            : base(InstructionBase.InstructionType.IT_Boolean, "MOV <bit>, C", 2, 0x9200, 0xFF00, 2)
        {
        }
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            Cpu8052.SetBit(b2, Cpu8052.Psw_C);
        }
    }
}
