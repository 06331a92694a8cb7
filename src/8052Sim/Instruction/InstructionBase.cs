/*
 * Base class for simulated 8052 instructions. Each subclass gives the constructor its mnemonic,
 * byte length, opcode value, opcode mask and cycle count. Detect uses these to recognise the
 * fetched bytes, and Execute then changes the static Cpu8052 state, Pc included.
 * AddressOverInstruction gives the fall-through address and AddressIntoInstruction the branch
 * target. The add and subtract helpers return the 8-bit result and set the C, AC and OV flags.
 */
using System.Diagnostics;

namespace _8052Sim
{
    public abstract class InstructionBase : IInstruction
    {
        public int ExecutionTimeInCycles
        {
            get { return executionTimeInCycles; }
        }
        public ushort SizeInBytes
        {
            get { return nBytes; }
        }
        protected InstructionBase(InstructionType _type, string _name, int _nBytes, uint val, uint mask, byte _executionTimeInCycles)
        {
            type = _type;
            name = _name;
            nBytes = (ushort)_nBytes;
            instructionWordValue = val;
            instructionWordMask = mask;
            executionTimeInCycles = _executionTimeInCycles;
        }
        /// <summary>
        /// Every listed type returns the address plus the byte length, so subclasses whose control
        /// leaves elsewhere override this or the Into variant.
        /// </summary>
        public virtual ushort AddressOverInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            switch (type)
            {
                case InstructionType.IT_Arithmetic:
                case InstructionType.IT_Logic:
                case InstructionType.IT_DataMove:
                case InstructionType.IT_Call:
                case InstructionType.IT_Jump:
                case InstructionType.IT_Boolean:
                    return (ushort)(address + nBytes);
                default:
                    Debug.Assert(false);
                    return 0;
            }
        }

        /// <summary>
        /// When there is no separate branch target, stepping into the instruction lands where
        /// stepping over it does.
        /// </summary>
        public virtual ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3)
        {
            return AddressOverInstruction(address, b1, b2, b3);
        }
        
        /// <summary>
        /// Packs nBytes bytes big-endian and keeps only the masked opcode bits. For example, 0xDB,
        /// 0x10 gives 0xDB10, and masking with 0xF800 leaves 0xD800, whatever register or offset is
        /// encoded.
        /// </summary>
        public bool Detect(byte b1, byte b2, byte b3)
        {
            uint b;
            switch (nBytes)
            {
                case 1:
                    b = b1;
                    break;
                case 2:
                    b = (uint)(b1<<8)+b2;
                    break;
                case 3:
                    b = (uint)(b1<<16)+(uint)(b2<<8)+b3;
                    break;

                default:
                    Debug.Assert(false);
                    return false;
                    
            }
            return (b & instructionWordMask) == instructionWordValue;
        }
        
        public enum InstructionType
        {
            IT_Arithmetic,
            IT_Logic,
            IT_DataMove,
            IT_Call,
            IT_Jump,
            IT_Boolean
        }
        public abstract void Execute(ushort address, byte b1, byte b2, byte b3);
        /// <summary>
        /// C is the carry out of bit 7 and AC the carry out of bit 3. OV is set when only one of
        /// the carries into and out of bit 7 happens. For 0x7F + 0x01, C stays false and OV becomes
        /// true, giving 0x80.
        /// </summary>
        protected byte AddAndSetFlags(byte v1, byte v2, bool cFlag)
        {
            int c = cFlag ? 1 : 0;

            Cpu8052.Psw_C = ((v1 + v2 + c) > 255);

            Cpu8052.Psw_Ac = (((v1 & 0xF) + (v2 & 0xF) + c) > 15);

            if (((v1 & 0x7F) + (v2 & 0x7F) + c) > 0x7F)
                Cpu8052.Psw_Ov = !Cpu8052.Psw_C;
            else
                Cpu8052.Psw_Ov = Cpu8052.Psw_C;
            
            return (byte)(v1 + v2 + c);
        }
        /// <summary>
        /// Same rule with borrows: 0x80 - 0x01 borrows into bit 7 but not out of it, so C is false,
        /// OV is true and the result is 0x7F.
        /// </summary>
        protected byte SubtractAndSetFlags(byte v1, byte v2, bool cFlag)
        {
            int c = cFlag ? 1 : 0;
            Cpu8052.Psw_C = ((v1 - v2 - c) < 0);
            Cpu8052.Psw_Ac = (((v1 & 0xF) - (v2 & 0xF) - c) < 0);
            if (((v1 & 0x7F) - (v2 & 0x7F) - c) < 0)
                Cpu8052.Psw_Ov = !Cpu8052.Psw_C;
            else
                Cpu8052.Psw_Ov = Cpu8052.Psw_C;
            return (byte)(v1 - v2 - c);
        }
        /// <summary>
        /// The operand bytes are ignored, so every instance prints only its fixed mnemonic.
        /// </summary>
        public string ToString(ushort address, byte b1, byte b2, byte b3)
        {
            return name;
        }

        
        private string name;
        private ushort nBytes;
        private InstructionType type;
        private uint instructionWordValue;
        private uint instructionWordMask;
        private byte executionTimeInCycles;
	
    }
}
