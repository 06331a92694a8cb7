namespace _8052Sim.Instruction
{
    public class Da_A : InstructionBase
    {
        public Da_A()
            : base(InstructionBase.InstructionType.IT_Logic, "DA A", 1, 0xD4, 0xFF, 1)
        {
           
        }
        /// <summary>
        /// Adjustment is applied to the sum in A; C is only ever set here, never cleared, because
        /// carry starts from the old flag.
        /// </summary>
        public override void Execute(ushort address, byte b1, byte b2, byte b3)
        {
            //So basically, (examining BCD addition for TENS and UNITS)
            //If UNITS is > 9 wrap around and add 6
            //If TENS is > 9 wrap around and add 6
            //If CY is set before or result generates CY, add 60 (i.e. 0x60) as CY is basically a TENS
            Cpu8052.Pc = AddressOverInstruction(address, b1, b2, b3);
            bool carry = Cpu8052.Psw_C;
            if ((Cpu8052.Acc & 0xf) > 0x9 || Cpu8052.Psw_Ac)
            {
                // Checked before the add so a wrap past 0xFF is seen as a carry, which then forces
                // the 0x60 step.
                if (Cpu8052.Acc + 0x6 > 0xFF)
                    carry = true;
                Cpu8052.Acc += 0x6;
            }
            // Example: A 0x9A gives 0xA0, then 0x00 with C set.
            if (Cpu8052.Acc > 0x9F || carry)
            {
                carry = true;
                Cpu8052.Acc += 0x60;
            }
            Cpu8052.Psw_C = carry;
        }
    }
}
