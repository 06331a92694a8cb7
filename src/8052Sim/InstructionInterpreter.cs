/*
 * Maps each opcode byte to a decoder object. The static constructor offers every instruction class
 * to Add, which calls its Detect on all 256 first-byte values with zero operand bytes and stores
 * the object in each slot it accepts, so one shared object fills the slots for all its opcode
 * variants. FigureInstruction is then a table lookup on the first byte; the other two bytes are
 * passed but not used.
 */
using _8052Sim.Instruction;
using System.Diagnostics;
namespace _8052Sim
{
	
	public class InstructionInterpreter
	{
		private static IInstruction[] instructions;

		static InstructionInterpreter()
		{
			instructions = new IInstruction[256];

			Add( new ACall());
			Add( new Add_AData());
			Add( new Add_ADirect());
			Add( new Add_ARn());

			Add( new Addc_AData());
			Add( new Addc_ADirect());
			Add( new Addc_ARn());

			Add( new AJmp());

			Add( new Anl_AData());
			Add( new Anl_ADirect());
			Add( new Anl_ARn());
			Add( new Anl_DirectA());
			Add( new Anl_DirectData());

			Add( new Cjne_ADataRel());
			Add( new Cjne_RnDataRel());
			Add( new Cjne_ADirectRel());

			Add( new Clr_A());
			Add( new Clr_Bit());
			Add( new Clr_C());

			Add( new Cpl_A());
			Add( new Cpl_Bit());

			Add( new Da_A());

			Add( new Dec_A());
			Add( new Dec_Direct());
			Add( new Dec_Rn());

			Add( new Div_AB());

			Add( new Djnz_DirectRel());
			Add( new Djnz_RnRel());

			Add( new Inc_A());
			Add( new Inc_Direct());
			Add( new Inc_Dptr());
			Add( new Inc_Rn());

			Add( new Jb_BitRel());

			Add( new Jc_Rel());

			Add( new Jmp_atAplusDptr());

			Add( new Jnb_BitRel());

			Add( new Jnc_Rel());
			
			Add( new Jnz_Rel());

			Add( new Jz_Rel());

			Add( new LCall());

			Add( new LJmp());

			Add( new Mov_AatRi());
			Add( new Mov_AData());
			Add( new Mov_ADirect());
			Add( new Mov_ARn());
			Add( new Mov_atRiA());
			Add( new Mov_atRiData());
			Add( new Mov_atRiDirect());
			Add( new Mov_BitC());
			Add( new Mov_CBit());
			Add( new Mov_DirectA());
			Add( new Mov_DirectAtRi());
			Add( new Mov_DirectData());
			Add( new Mov_DirectDirect());
			Add( new Mov_DirectRn());
			Add( new Mov_DptrData16());
			Add( new Mov_RnA());
			Add( new Mov_RnData());
			Add( new Mov_RnDirect());

			Add( new Movc_AatAplusDptr());
			Add( new Movc_AatAplusPc());
			Add( new Movx_AatDptr());
			Add( new Movx_AatRi());
			Add( new Movx_atDptrA());
			Add( new Movx_atRiA());
			
			Add( new Mul_AB());
			
			Add( new Nop());
			
			Add( new Orl_AData());
			Add( new Orl_AatRi());
			Add( new Orl_ARn());
			Add( new Orl_DirectA());
			Add( new Orl_DirectData());
			
			Add( new Pop_Direct());
			Add( new Push_Direct());
			
			Add( new Ret());
			Add( new Reti());
			Add( new Rl_A());
			Add( new Rlc_A());
			Add( new Rr_A());
			Add( new Rrc_A());
			
			Add( new Setb_Bit());
			Add( new Setb_C());
			Add( new SJmp());
			
			Add( new Subb_AData());
			Add( new Subb_ADirect());
			Add( new Subb_ARn());
			
			Add( new Swap_A());
			
			Add( new Xch_ADirect());
			Add( new Xch_ARn());
			Add( new Xrl_AData());
			Add( new Xrl_ARn());
			Add( new Xrl_DirectA());
			Add( new Xrl_DirectData());
		}

		/// <summary>
		/// Detect is probed with operands 0, so a class whose match depended on later bytes would
		/// be placed only by their zero values. Two classes claiming one opcode trip the assert in
		/// debug builds, and the later Add still overwrites the slot. E.g. a register-form
		/// instruction accepting eight opcodes, one per Rn, fills eight slots.
		/// </summary>
		static private void Add( IInstruction i)
		{
			for( int mask=0; mask<256; mask++)
			{
				if( i.Detect((byte)mask, 0, 0))
				{
					Debug.Assert( instructions[mask] == null, "Instruction Mask Conflict!");
					instructions[mask] = i;
				}				
			}
		}

		/// <summary>
		/// An opcode that no class claimed makes the source view jump to the current PC, raises a
		/// debug assertion and returns null.
		/// </summary>
		static public IInstruction FigureInstruction( byte b1, byte b2, byte b3)
		{
			if( instructions[b1] != null)
				return instructions[b1];
			MainForm.SourceViewJumpToPC();
			Debug.Assert(false, "Please implement this unimplemented instruction!");
			return null;
		}
	}
}
