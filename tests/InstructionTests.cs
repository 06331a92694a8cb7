/*
 * Runs short hand-assembled programs from flash on the shared Board. Each test starts from a
 * freshly loaded program and a reset CPU. It steps a counted number of instructions, then checks
 * registers, internal RAM, flags, timer registers, interrupt entry and cycle counts.
 */
using System.Drawing;
using Xunit;

namespace _8052Sim.Tests
{
	/// <summary>The instruction set, family by family, run through the CPU from flash.</summary>
	[Collection("Board")]
	public class InstructionTests
	{
		/// <summary>
		/// Compares C, AC and OV together, so a failure shows all three.
		/// </summary>
		static void AssertFlags(bool c, bool ac, bool ov)
		{
			Assert.Equal(new[] {c, ac, ov}, new[] {Cpu8052.Psw_C, Cpu8052.Psw_Ac, Cpu8052.Psw_Ov});
		}

		[Fact]
		public void ArithmeticSetsCarryAuxiliaryCarryAndOverflowAtTheirEdges()
		{
			Board.Load(
				"0000: 74 7F      ; MOV A,#7F",
				"0002: 24 01      ; ADD A,#01",
				"0004: 7A 80      ; MOV R2,#80",
				"0006: 2A         ; ADD A,R2",
				"0007: 34 FF      ; ADDC A,#FF",
				"0009: 75 30 01   ; MOV 30h,#01",
				"000C: 95 30      ; SUBB A,30h",
				"000E: C3         ; CLR C",
				"000F: 74 80      ; MOV A,#80",
				"0011: 94 01      ; SUBB A,#01",
				"0013: 14         ; DEC A",
				"0014: 90 00 FF   ; MOV DPTR,#00FF",
				"0017: A3         ; INC DPTR");
			// 0x7F + 0x01 gives 0x80: no carry out, a carry from bit 3 (AC), and a carry into bit
			// 7 only (OV).
			Board.Step(2);
			Assert.Equal(0x80, Cpu8052.Acc);
			AssertFlags(false, true, true);
			// 0x80 + 0x80 gives 0x100, so A is 0x00, C is set, AC is clear, and OV is set because
			// the carry leaves bit 7 without one from bit 6.
			Board.Step(2);
			Assert.Equal(0x00, Cpu8052.Acc);
			AssertFlags(true, false, true);
			// 0x00 + 0xFF + C(1) gives 0x100; AC is set from the nibble sum 0x10. OV is clear
			// because bits 6 and 7 both carry.
			Board.Step();
			Assert.Equal(0x00, Cpu8052.Acc);
			AssertFlags(true, true, false);
			// SUBB computes 0x00 − 0x01 − C(1) = 0xFE, borrowing into both C and AC.
			Board.Step(2);
			Assert.Equal(0xFE, Cpu8052.Acc);
			AssertFlags(true, true, false);
			// 0x80 − 0x01 = 0x7F. A negative minus a positive gives a positive, which sets OV, and
			// the low nibble borrows, which sets AC.
			Board.Step(3);
			Assert.Equal(0x7F, Cpu8052.Acc);
			AssertFlags(false, true, true);
			// DEC A gives 0x7E and leaves the flags as they were; MOV DPTR then runs.
			Board.Step(2);
			Assert.Equal(0x7E, Cpu8052.Acc);
			AssertFlags(false, true, true);
			// INC DPTR takes two machine cycles of 12 crystal cycles each, which is 24.
			ulong cycle = Simulation.CycleNumber;
			Board.Step();
			Assert.Equal(0x0100, Cpu8052.Dptr);
			Assert.Equal(24UL, Simulation.CycleNumber - cycle);
		}

		[Fact]
		public void LogicWorksOnAAndOnDirectSfrsWithTheirSideEffects()
		{
			Board.Load(
				"0000: 74 F0      ; MOV A,#F0",
				"0002: 54 3C      ; ANL A,#3C",
				"0004: 44 05      ; ORL A,#05",
				"0006: 64 FF      ; XRL A,#FF",
				"0008: C4 23 03 F4; SWAP A, RL A, RR A, CPL A",
				"000C: 53 B0 EF   ; ANL P3,#EF: P3.4 low selects flash bank 0",
				"000F: 43 B0 10   ; ORL P3,#10",
				"0012: 75 30 0F   ; MOV 30h,#0F",
				"0015: 62 30      ; XRL 30h,A",
				"0017: E4         ; CLR A");
			// F0 AND 3C gives 30, OR 05 gives 35, XOR FF gives CA, SWAP gives AC, RL gives 59, RR
			// gives AC, and CPL gives 53.
			int[] a = {0xF0, 0x30, 0x35, 0xCA, 0xAC, 0x59, 0xAC, 0x53};
			foreach (int expected in a)
			{
				Board.Step();
				Assert.Equal(expected, Cpu8052.Acc);
			}
			// Clearing P3.4 selects flash bank 0, and the segment indicator changes color with the
			// bank.
			Board.Step();
			Assert.False(Flash.A16);
			Assert.Equal(Color.LightSalmon, MainForm.CurrentSegment.BackColor);
			Board.Step();
			Assert.True(Flash.A16);
			Assert.Equal(Color.LightGreen, MainForm.CurrentSegment.BackColor);
			// 0x0F XOR 0x53 gives 0x5C, and then CLR A runs.
			Board.Step(3);
			Assert.Equal(0x5C, Cpu8052.GetInternalRam(0x30));
			Assert.Equal(0, Cpu8052.Acc);
		}

		[Fact]
		public void BitsMoveThroughTheCarry()
		{
			Board.Load(
				"0000: 75 20 00   ; MOV 20h,#00",
				"0003: D2 03      ; SETB 03h (20h.3)",
				"0005: B2 00      ; CPL 00h",
				"0007: A2 03      ; MOV C,03h",
				"0009: 92 E7      ; MOV ACC.7,C",
				"000B: C3         ; CLR C",
				"000C: A2 01      ; MOV C,01h",
				"000E: D3         ; SETB C",
				"000F: C2 03      ; CLR 03h",
				"0011: 92 D5      ; MOV F0,C");
			// Bit addresses 00–07 are the bits of byte 20h, so setting bit 3 and flipping bit 0
			// gives 0x09.
			Board.Step(3);
			Assert.Equal(0x09, Cpu8052.GetInternalRam(0x20));
			// Bit E7 is ACC.7, so the carry copied from bit 3 makes A equal 0x80.
			Board.Step(2);
			Assert.True(Cpu8052.Psw_C);
			Assert.Equal(0x80, Cpu8052.Acc);
			// Bit 01 of 20h is clear, so MOV C,01h clears C.
			Board.Step(2);
			Assert.False(Cpu8052.Psw_C);
			// SETB C, then clearing bit 3 leaves 20h at 0x01.
			Board.Step(2);
			Assert.True(Cpu8052.Psw_C);
			Assert.Equal(0x01, Cpu8052.GetInternalRam(0x20));
			// Bit D5 is PSW.5 (F0), which now holds the set carry.
			Board.Step();
			Assert.Equal(0x20, Cpu8052.Psw & 0x20);
		}

		[Fact]
		public void DataMovesForEachAddressingModeInTheSelectedRegisterBank()
		{
			Board.Load(
				"0000: 75 D0 18   ; MOV PSW,#18: register bank 3",
				"0003: 7F 77      ; MOV R7,#77",
				"0005: EF         ; MOV A,R7",
				"0006: 75 31 5A   ; MOV 31h,#5A",
				"0009: 85 31 32   ; MOV 32h,31h",
				"000C: 79 40      ; MOV R1,#40",
				"000E: A7 32      ; MOV @R1,32h",
				"0010: E7         ; MOV A,@R1",
				"0011: 77 3C      ; MOV @R1,#3C",
				"0013: 87 33      ; MOV 33h,@R1",
				"0015: AD 33      ; MOV R5,33h",
				"0017: 8D 34      ; MOV 34h,R5",
				"0019: CF         ; XCH A,R7",
				"001A: C5 34      ; XCH A,34h",
				"001C: F8         ; MOV R0,A",
				"001D: F6         ; MOV @R0,A",
				"001E: F5 35      ; MOV 35h,A",
				"0020: 90 12 34   ; MOV DPTR,#1234");
			// PSW 0x18 selects bank 3, so R0–R7 sit at 18h–1Fh and R7 is 1Fh.
			Board.Step(3);
			Assert.Equal(0x77, Cpu8052.GetInternalRam(0x1F));
			Assert.Equal(0x77, Cpu8052.Acc);
			Board.Step(2);
			Assert.Equal(0x5A, Cpu8052.GetInternalRam(0x32));
			// R1 is 19h and holds 40h, so @R1 reaches internal address 40h.
			Board.Step(3);
			Assert.Equal(0x40, Cpu8052.GetInternalRam(0x19));
			Assert.Equal(0x5A, Cpu8052.Acc);
			// Moves 3C through @R1, 33h and R5 (1Dh) into 34h.
			Board.Step(4);
			Assert.Equal(0x3C, Cpu8052.GetInternalRam(0x40));
			Assert.Equal(0x3C, Cpu8052.GetInternalRam(0x1D));
			Assert.Equal(0x3C, Cpu8052.GetInternalRam(0x34));
			// XCH A,R7 leaves A = 77 and R7 = 5A; XCH A,34h then swaps that 77 with 3C.
			Board.Step(2);
			Assert.Equal(0x5A, Cpu8052.GetR(7));
			Assert.Equal(0x77, Cpu8052.GetInternalRam(0x34));
			Assert.Equal(0x3C, Cpu8052.Acc);
			Board.Step(3);
			Assert.Equal(0x3C, Cpu8052.GetInternalRam(0x18));
			Assert.Equal(0x3C, Cpu8052.GetInternalRam(0x3C));
			Assert.Equal(0x3C, Cpu8052.GetInternalRam(0x35));
			ulong cycle = Simulation.CycleNumber;
			Board.Step();
			Assert.Equal(0x1234, Cpu8052.Dptr);
			Assert.Equal(24UL, Simulation.CycleNumber - cycle);
		}

		[Fact]
		public void MovcReadsCodeAndMovxAtRiReadsAndWritesExternalDataAtP2()
		{
			Board.Load(
				"0000: 74 03      ; MOV A,#03",
				"0002: 83         ; MOVC A,@A+PC: the byte at 0003+3",
				"0003: 02 00 10   ; LJMP 0010",
				"0006: 5A",
				"0010: 90 00 06   ; MOV DPTR,#0006",
				"0013: E4 93      ; CLR A, MOVC A,@A+DPTR",
				"0015: 75 A0 12   ; MOV P2,#12",
				"0018: 78 34      ; MOV R0,#34",
				"001A: F2 E4 E2   ; MOVX @R0,A, CLR A, MOVX A,@R0");
			// MOVC A,@A+PC uses the PC after MOVC, so 0003 + 3 reads 0006.
			Board.Step(2);
			Assert.Equal(0x5A, Cpu8052.Acc);
			Board.Step(2);
			Cpu8052.Acc = 0;
			Board.Step(2);
			Assert.Equal(0x5A, Cpu8052.Acc);
			// MOVX @R0 puts P2 in the high address byte, so it writes 0x1234.
			Board.Step(3);
			Assert.Equal(0x5A, XRam.ReadByte(0x1234));
			Board.Step(2);
			Assert.Equal(0x5A, Cpu8052.Acc);
		}

		[Fact]
		public void CallsUseTheStackAndATimerInterruptReturnsWithReti()
		{
			Board.Load(
				"0000: 02 00 30   ; LJMP 0030",
				"000B: 05 31 32   ; timer 0: INC 31h, RETI",
				"0030: 75 81 50   ; MOV SP,#50",
				"0033: 75 30 AB   ; MOV 30h,#AB",
				"0036: C0 30      ; PUSH 30h",
				"0038: 12 00 60   ; LCALL 0060",
				"003B: D0 32      ; POP 32h",
				"003D: 75 31 00   ; MOV 31h,#0",
				"0040: 75 89 02   ; MOV TMOD,#02: timer 0 in mode 2",
				"0043: 75 8C F0   ; MOV TH0,#F0",
				"0046: 75 8A F0   ; MOV TL0,#F0",
				"0049: 75 A8 82   ; MOV IE,#82: EA, ET0",
				"004C: D2 8C      ; SETB TR0",
				"004E: 80 FE      ; SJMP $",
				"0060: 22         ; RET");
			// PUSH pre-increments SP from 50h to 51h and stores AB there.
			Board.Step(4);
			Assert.Equal(0x51, Cpu8052.Sp);
			Assert.Equal(0xAB, Cpu8052.GetInternalRam(0x51));
			// LCALL pushes the return address 003B low byte first, into 52h and then 53h. The test
			// expects AddressOverInstruction to read 0x003B, the instruction after the call.
			Board.Step();
			Assert.Equal(0x0060, Cpu8052.Pc);
			Assert.Equal(new byte[] {0x3B, 0x00}, new[] {Cpu8052.GetInternalRam(0x52), Cpu8052.GetInternalRam(0x53)});
			Assert.Equal(0x003B, Cpu8052.AddressOverInstruction);
			Board.Step(2);
			Assert.Equal(0xAB, Cpu8052.GetInternalRam(0x32));
			Assert.Equal(0x50, Cpu8052.Sp);

			// Mode 2 reloads TL0 from TH0 (F0), so every 16 counts take vector 000B. The interrupt
			// pushes the SJMP address 004E, and RETI returns there after INC 31h, making 31h count
			// the interrupts.
			for (int interrupt = 1; interrupt <= 2; interrupt++)
			{
				Board.RunTo(0x000B);
				Assert.Equal(0x52, Cpu8052.Sp);
				Assert.Equal(0x4E, Cpu8052.GetInternalRam(0x51));
				Board.RunTo(0x004E);
				Assert.Equal(0x50, Cpu8052.Sp);
				Assert.Equal(interrupt, Cpu8052.GetInternalRam(0x31));
			}
		}

		[Fact]
		public void TimersCountEachMachineCycleFromTheLowRegisterAndTimer1HoldsInMode3()
		{
			Board.Load(
				"0000: 75 89 31   ; MOV TMOD,#31: timer 0 in mode 1, timer 1 in mode 3",
				"0003: 75 8C 12   ; MOV TH0,#12",
				"0006: 75 8A FF   ; MOV TL0,#FF",
				"0009: 75 8B FF   ; MOV TL1,#FF",
				"000C: 75 88 50   ; MOV TCON,#50: TR0, TR1",
				"000F: A3         ; INC DPTR: two machine cycles",
				"0010: 75 89 30   ; MOV TMOD,#30: timer 0 in mode 0 (13 bits)",
				"0013: 75 8A 1F   ; MOV TL0,#1F",
				"0016: A3         ; INC DPTR");
			// TL0 goes FF, then 00 with a carry into TH0 (12 becomes 13), then 01. Timer 1 in mode
			// 3 holds TL1 at FF, and no overflow sets TF0.
			Board.Step(6);
			Assert.Equal(new byte[] {0x13, 0x01}, new[] {Cpu8052.Th0, Cpu8052.Tl0});
			Assert.Equal(0xFF, Cpu8052.Tl1);
			Assert.Equal(0x50, Cpu8052.Tcon);
			// In mode 0, TL0 counts in its low five bits, so 1F carries into TH0 (13 becomes 14)
			// and TL0 ends at 01.
			Board.Step(3);
			Assert.Equal(new byte[] {0x14, 0x01}, new[] {Cpu8052.Th0, Cpu8052.Tl0});
		}

		[Fact]
		public void ExternalInterruptsAreTakenOnTheirRequestFlagsNotTheirTriggerType()
		{
			Board.Load(
				"0000: 02 00 30   ; LJMP 0030",
				"0003: 32         ; external 0: RETI",
				"0013: 32         ; external 1: RETI",
				"0030: 75 A8 85   ; MOV IE,#85: EA, EX0, EX1",
				"0033: 75 88 05   ; MOV TCON,#05: both edge-triggered, no request",
				"0036: D2 89      ; SETB IE0",
				"0038: D2 8B      ; SETB IE1",
				"003A: 80 FE      ; SJMP $");
			// TCON 0x05 sets IT0 and IT1 with IE0 and IE1 clear, so no interrupt is taken yet.
			Board.Step(3);
			Assert.Equal(0x0036, Cpu8052.Pc);
			// The request flag is cleared when vector 0003 is taken, which leaves TCON at 0x05.
			Board.Step();
			Assert.Equal(0x0003, Cpu8052.Pc);
			Assert.Equal(0x05, Cpu8052.Tcon);
			// RETI returns to 0038, and SETB IE1 there leads to vector 0013.
			Board.Step(2);
			Assert.Equal(0x0013, Cpu8052.Pc);
			Assert.Equal(0x05, Cpu8052.Tcon);
			Board.Step();
			Assert.Equal(0x003A, Cpu8052.Pc);
		}

		[Fact]
		public void CjneRnJumpsWhenDifferentAndSetsTheCarryWhenLess()
		{
			Board.Load(
				"0000: 7B 10      ; MOV R3,#10",
				"0002: BB 20 03   ; CJNE R3,#20,0008",
				"0008: BB 10 F6   ; CJNE R3,#10,0001",
				"000B: BB 05 F2   ; CJNE R3,#05,0000");
			// rel 03 counts from 0005 to reach 0008; 0x10 is less than 0x20, so C is set.
			Board.Step(2);
			Assert.Equal(0x0008, Cpu8052.Pc);
			Assert.True(Cpu8052.Psw_C);
			Board.Step();
			Assert.Equal(0x000B, Cpu8052.Pc);
			Assert.False(Cpu8052.Psw_C);
			// rel F2 is −14, so from 000E the jump reaches 0000; 0x10 is not below 0x05, so C
			// stays clear.
			Board.Step();
			Assert.Equal(0x0000, Cpu8052.Pc);
			Assert.False(Cpu8052.Psw_C);
		}
	}
}
