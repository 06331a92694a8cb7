/*
 * Simulates an 8052 core one crystal cycle at a time, with all state in static fields. HardReset
 * randomises internal RAM, sets the registers and decodes the first instruction. Each
 * ExecuteOneCrystalCycle call then steps both timers and the mode 1 serial transmitter and counts
 * down the current instruction, which runs at zero; after it runs, INT0 is latched, an interrupt
 * may be dispatched and the next instruction is decoded. Registers sit in a 256-byte SFR array
 * indexed by direct address, and accesses through GetSfrRegister or SetSfrRegister reach the
 * terminal, flash bank, Xilinx and Sta013.
 */
namespace _8052Sim
{
	using System;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Collections;
	using System.Drawing;


	public class Cpu8052
	{
		/// <summary>
		/// One mode 1 transmission is a start bit, eight data bits and a stop bit, so ten steps
		/// lead from SendingStartBit (0) to Done (10).
		/// </summary>
		enum SerialTransmitStateMode1
		{
			SendingStartBit=0,
			SendingDataBit0=1,
			SendingDataBit1=2,
			SendingDataBit2=3,
			SendingDataBit3=4,
			SendingDataBit4=5,
			SendingDataBit5=6,
			SendingDataBit6=7,
			SendingDataBit7=8,
			SendingStopBit=9,
			Done=10
		};

		/// <summary>
		/// Level of the INT0 line at the previous instruction boundary, used to detect a rising
		/// edge.
		/// </summary>
		private static bool wasInt0;
		/// <summary>
		/// Cleared at the start of each crystal cycle and set only by a timer 1 overflow, so the
		/// serial transmitter sees it only in the cycle the overflow happened.
		/// </summary>
		private static bool timer1Overflowed = false;
		
		/// <summary>
		/// While true no further interrupt is dispatched; it is cleared only by
		/// InterruptServiceComplete and HardReset.
		/// </summary>
		private static bool currentlyServicingAnInterrupt = false;

		/// <summary>
		/// Counts down from twelve per machine cycle of currentInstruction; the instruction
		/// executes when this reaches zero.
		/// </summary>
		private static int nCrystalCyclesRemainingBeforeInstructionExecuted;
		private static IInstruction currentInstruction;

		private static byte[] internalRam = new byte[256];
		/// <summary>
		/// Indexed by the register's direct address, so each SFR's slot is its 8052 address, e.g.
		/// Acc at 0xE0.
		/// </summary>
		private static byte[] sfrRegisters = new byte[256];
		
		private static ushort pc;

		/// <summary>
		/// Crystal cycles counted toward the next tick in timer mode; one tick is produced every
		/// 12.
		/// </summary>
		private static int timer0OscilatorDivider = 0;
		private static int timer1OscilatorDivider = 0;
		/// <summary>
		/// Previous levels of the T0 (P3.4) and T1 (P3.5) inputs, so counter mode counts only
		/// high-to-low transitions.
		/// </summary>
		private static bool wasT0State = true;
		private static bool wasT1State = true;

		private static SerialTransmitStateMode1 serialTransmitState = SerialTransmitStateMode1.Done;
		private static int serialXmitClockDivider = 0;
		
		/// <summary>
		/// Internal RAM is filled with random bytes, not zeroed. Ports are written through SetP and
		/// therefore SetSfrRegister, so writing 0xFF to P1 and P3 also drives the Xilinx and Sta013
		/// lines and sets Flash.A16, because P3 bit 4 is then set. Ip, Ie and Pcon keep only their
		/// masked bits.
		/// </summary>
		public static void HardReset()
		{
			MainForm.TerminalWindow.Clear();
			
			new Random().NextBytes(internalRam);
			Pc = 0;
			Dptr = 0;
			Acc = 0;
			B = 0;
			Sp = 7;
			Psw = 0;
			SetP( 0, 0xff);
			SetP( 1, 0xff);
			SetP( 2, 0xff);
			SetP( 3, 0xff);
			Ip  &= 0xe0;
			Ie  &= 0x60;
			Tcon = 0;
			Tmod = 0;
			Th0 = 0;
			Th1 = 0;
			Tl0 = 0;
			Tl1 = 0;
			Scon= 0;
			Pcon&= 0x80;
			currentlyServicingAnInterrupt = false;
			wasInt0 = false;
			// Decodes the instruction at address 0 and loads the countdown that
			// ExecuteOneCrystalCycle consumes.
			FetchNextInstruction();
		}
		
		/// <summary>
		/// Decodes from the three bytes at Pc in the flash bank chosen by Flash.A16; Pc+1 and Pc+2
		/// wrap through ushort. The countdown is machine cycles times twelve, so a two-cycle
		/// instruction waits 24 crystal cycles.
		/// </summary>
		static void FetchNextInstruction()
		{
			currentInstruction = InstructionInterpreter.FigureInstruction
								(Flash.GetByte( Pc, Flash.A16),
								Flash.GetByte( (ushort)(Pc+1), Flash.A16),
								Flash.GetByte( (ushort)(Pc+2), Flash.A16));
				
				nCrystalCyclesRemainingBeforeInstructionExecuted
					= currentInstruction.ExecutionTimeInCycles * 12;
				
				Debug.Assert( nCrystalCyclesRemainingBeforeInstructionExecuted > 0 );
		}
		
		public static byte Acc
		{
			get
			{
				return sfrRegisters[0xE0];
			}
			set
			{
				sfrRegisters[0xE0] = value;
			}
		}
		
		public static byte B
		{
			get
			{
				return sfrRegisters[0xf0];
			}
			set
			{
				sfrRegisters[0xf0] = value;
			}
		}
		
		public static byte Psw
		{
			get
			{
				return sfrRegisters[0xd0];
			}
			set
			{
				sfrRegisters[0xd0] = value;
			}
		}
		
		/// <summary>
		/// Carry is PSW bit 7 (0x80); the setter keeps the other seven bits.
		/// </summary>
		public static bool Psw_C
		{
			get
			{
				return (Psw & 128) != 0;
			}
			set
			{
				Psw = (byte)((Psw & 127) | (value?128:0));
			}
		}
		
		/// <summary>
		/// Overflow is PSW bit 2 (0x04).
		/// </summary>
		public static bool Psw_Ov
		{
			get
			{
				return (Psw & 4) != 0;
			}
			set
			{
				Psw = (byte)((Psw & 0xfB) | (value?4:0));
			}
		}
		
		/// <summary>
		/// Auxiliary carry is PSW bit 6 (0x40).
		/// </summary>
		public static bool Psw_Ac
		{
			get
			{
				return (Psw & 64) != 0;
			}
			set
			{
				Psw = (byte)((Psw & 0xbf) | (value?64:0));
			}
		}
		
		public static byte Ip
		{
			get
			{
				return sfrRegisters[0xb8];
			}
			set
			{
				sfrRegisters[0xb8] = value;
			}
		}
		
		public static byte Ie
		{
			get
			{
				return sfrRegisters[0xa8];
			}
			set
			{
				sfrRegisters[0xa8] = value;
			}
		}
		
		public static byte Tmod
		{
			get
			{
				return sfrRegisters[0x89];
			}
			set
			{
				sfrRegisters[0x89] = value;
			}
		}
		
		public static byte Tcon
		{
			get
			{
				return sfrRegisters[0x88];
			}
			set
			{
				sfrRegisters[0x88] = value;
			}
		}
		
		public static byte Th0
		{
			get
			{
				return sfrRegisters[0x8c];
			}
			set
			{
				sfrRegisters[0x8c] = value;
			}
		}
		
		public static byte Tl0
		{
			get
			{
				return sfrRegisters[0x8a];
			}
			set
			{
				sfrRegisters[0x8a] = value;
			}
		}
		
		public static byte Th1
		{
			get
			{
				return sfrRegisters[0x8d];
			}
			set
			{
				sfrRegisters[0x8d] = value;
			}
		}
		
		public static byte Tl1
		{
			get
			{
				return sfrRegisters[0x8b];
			}
			set
			{
				sfrRegisters[0x8b] = value;
			}
		}
		
		public static byte Scon
		{
			get
			{
				return sfrRegisters[0x98];
			}
			set
			{
				sfrRegisters[0x98] = value;
			}
		}
		
		/// <summary>
		/// Unlike the other register properties, SBUF goes through GetSfrRegister and
		/// SetSfrRegister, so a read may return a terminal character and a write starts a
		/// transmission.
		/// </summary>
		public static byte Sbuf
		{
			get
			{
				return GetSfrRegister( 0x99);
			}
			set
			{
				SetSfrRegister( 0x99, value);
			}
		}
		
		public static byte Pcon
		{
			get
			{
				return sfrRegisters[0x87];
			}
			set
			{
				sfrRegisters[0x87] = value;
			}
		}
		
		public static byte Sp
		{
			get
			{
				return sfrRegisters[0x81];
			}
			set
			{
				sfrRegisters[0x81] = value;
			}
		}

		public static byte Dph
		{
			get
			{
				return sfrRegisters[0x83];
			}
			set
			{
				sfrRegisters[0x83] = value;
			}
		}
		
		public static byte Dpl
		{
			get
			{
				return sfrRegisters[0x82];
			}
			set
			{
				sfrRegisters[0x82] = value;
			}
		}
		
		/// <summary>
		/// High byte from 0x83, low byte from 0x82, e.g. Dph 0x12 and Dpl 0x34 give 0x1234.
		/// </summary>
		public static ushort Dptr
		{
			get
			{
				return (ushort)((Dph<<8)+Dpl);
			}
			set
			{
				Dpl = (byte)(value&0xff);
				Dph = (byte)(value>>8);
			}
		}

		public static ushort Pc
		{
			get 
			{
				return pc;
			}
			set
			{
				pc=value;
			}
		}

		/// <summary>
		/// The register bank comes from PSW bits 3 and 4: Psw 0x18 selects bank 3, so R2 is
		/// internal RAM 0x1A.
		/// </summary>
		public static void SetR( int index, byte val)
		{
			Debug.Assert( index>=0 && index<=7);
			SetInternalRam( ((Psw>>3)&3)*8 + index, val);
		}

		public static byte GetR( int index)
		{
			Debug.Assert( index>=0 && index<=7);
			return internalRam[((Psw>>3)&3)*8 + index];
		}

		/// <summary>
		/// Port n lives at 0x80 + 16n (P0 0x80, P1 0x90, P2 0xA0, P3 0xB0) and is written through
		/// SetSfrRegister so its side effects run.
		/// </summary>
		public static void SetP( int index, byte val)
		{
			Debug.Assert( index>=0 && index<=3);
			SetSfrRegister(0x80+ index*16, val);
		}

		public static byte GetP( int index)
		{
			Debug.Assert( index>=0 && index<=7);
			return sfrRegisters[0x80 + index*16];
		}

		public static byte GetInternalRam( int index)
		{
			Debug.Assert( index>=0 && index<=255);
			return internalRam[index];
		}
		
		public static void SetInternalRam( int index, byte val)
		{
			Debug.Assert( index>=0 && index<=255);
			internalRam[index] = val;
		}
		
		/// <summary>
		/// Direct addresses up to 0x7F are internal RAM and the rest are SFRs; indirect access
		/// instead reaches all 256 bytes of internal RAM.
		/// </summary>
		public static byte GetDirect( int index)
		{
			if( index<=0x7f)
				return GetInternalRam( index);
			return GetSfrRegister( index);
		}
		
		public static void SetDirect( int index, byte val)
		{
			if( index<=0x7f)
				SetInternalRam( index, val);
			else
				SetSfrRegister( index, val);
		}

		public static byte GetIndirect( int index)
		{
			return GetInternalRam( index);
		}

		public static void SetIndirect( int index, byte val)
		{
			SetInternalRam( index, val);
		}

		/// <summary>
		/// Decodes the instruction at Pc afresh, independently of currentInstruction, and asks it
		/// for an address given Pc and its three bytes.
		/// </summary>
		public static int AddressOverInstruction
		{
			get
			{
				IInstruction inst = InstructionInterpreter.FigureInstruction
										(Flash.GetByte( Pc, Flash.A16),
										Flash.GetByte( (ushort)(Pc+1), Flash.A16),
										Flash.GetByte( (ushort)(Pc+2), Flash.A16));
				
				return inst.AddressOverInstruction(Pc,
					Flash.GetByte( Pc, Flash.A16),
					Flash.GetByte( (ushort)(Pc+1), Flash.A16),
					Flash.GetByte( (ushort)(Pc+2), Flash.A16));
			}
		}

		/// <summary>
		/// Same decode as AddressOverInstruction, asking the instruction for AddressIntoInstruction
		/// instead.
		/// </summary>
		public static int AddressIntoInstruction
		{
			get
			{
				IInstruction inst = InstructionInterpreter.FigureInstruction
										(Flash.GetByte( Pc, Flash.A16),
										Flash.GetByte( (ushort)(Pc+1), Flash.A16),
										Flash.GetByte( (ushort)(Pc+2), Flash.A16));
				
				return inst.AddressIntoInstruction(Pc,
												Flash.GetByte( Pc, Flash.A16),
												Flash.GetByte( (ushort)(Pc+1), Flash.A16),
												Flash.GetByte( (ushort)(Pc+2), Flash.A16));
			}
		}
		
		/// <summary>
		/// True when one crystal cycle is left, meaning the next ExecuteOneCrystalCycle call
		/// executes the current instruction.
		/// </summary>
		public static bool MayBreak
		{
			get
			{
				return nCrystalCyclesRemainingBeforeInstructionExecuted==1;
			}
		}

		
		/// <summary>
		/// The timers step before the serial transmitter because it reads timer1Overflowed, which
		/// was reset just above and can be set only by a timer 1 overflow in this same cycle.
		/// </summary>
		public static void ExecuteOneCrystalCycle()
		{
			timer1Overflowed = false;
			
			ExecuteOneCrystalCycleForTimerCounter(true);
			ExecuteOneCrystalCycleForTimerCounter(false);
			
			ExecuteOneCrystalCycleForSerialTransmition();

			nCrystalCyclesRemainingBeforeInstructionExecuted--;

			if( nCrystalCyclesRemainingBeforeInstructionExecuted==0)
			{
				ExecuteInstruction();

				//
				// Latch a rising edge of external interrupt 0
				//
				if( !wasInt0 && Xilinx.INT0)
					Tcon |= 0x02;
				// Only a low-to-high change between instruction boundaries sets IE0 (Tcon bit 1);
				// a line held high sets it just once.
				wasInt0 = Xilinx.INT0;

				// Interrupts are checked only at instruction boundaries, only with EA (Ie bit 7)
				// set and only when none is being serviced; the fetch that follows then decodes at
				// the vector if one was taken.
				if( (Ie&0x80) != 0 && !currentlyServicingAnInterrupt)
					HandlePendingInterrupt();
				FetchNextInstruction();
			}
		}
		
		/// <summary>
		/// Pass 1 checks sources whose IP bit is set and pass 0 checks the rest, so high priority
		/// wins. Within a pass the order is INT0 (0x03), timer 0 (0x0B), INT1 (0x13), timer 1
		/// (0x1B) and serial (0x23), and only the first pending enabled source is taken. E.g. with
		/// both timers enabled and pending and Ip 0x08, timer 1 is taken in pass 1.
		/// </summary>
		static void HandlePendingInterrupt()
		{
			for(int iPass = 1; iPass>=0; iPass--)
			{
				if( (Ip&0x01) == (iPass==1?0x01:0x00) && (Ie&0x01) != 0 && (Tcon&0x02) != 0)
				{
					// Pc is pushed low byte first, then the flag that caused the jump is cleared.
					PushStack( Pc);
					Pc = 0x0003;
					Tcon &= 0xfd;
					currentlyServicingAnInterrupt = true;
				}
				else if( (Ip&0x02) == (iPass==1?0x02:0x00) && (Ie&0x02) != 0 && (Tcon&0x20) != 0)
				{
					PushStack( Pc);
					Pc = 0x0B;
					Tcon &= 0xDF;
					currentlyServicingAnInterrupt = true;
				}
				else if( (Ip&0x04) == (iPass==1?0x04:0x00) && (Ie&0x04) != 0 && (Tcon&0x08) != 0)
				{
					PushStack( Pc);
					Pc = 0x13;
					Tcon &= 0xf7;
					currentlyServicingAnInterrupt = true;
				}
				else if( (Ip&0x08) == (iPass==1?0x08:0x00) && (Ie&0x08) != 0 && (Tcon&0x80) != 0)
				{
					PushStack( Pc);
					Pc = 0x1b;
					Tcon &= 0x7f;
					currentlyServicingAnInterrupt = true;
				}
				else if( (Ip&0x10) == (iPass==1?0x10:0x00) && (Ie&0x10) != 0 && (Scon&0x03) != 0)
				{
					// The serial source fires on RI or TI (Scon bits 0 and 1) and leaves both bits
					// set.
					PushStack( Pc);
					Pc = 0x23;
					currentlyServicingAnInterrupt = true;
				}
				if( currentlyServicingAnInterrupt)
					break;
			}
		}
		
		public static void InterruptServiceComplete()
		{
			currentlyServicingAnInterrupt = false;
		}

		/// <summary>
		/// Does nothing unless the run bit is set (Tcon 0x10 for timer 0, 0x40 for timer 1).
		/// </summary>
		static void ExecuteOneCrystalCycleForTimerCounter( bool isTimer0)
		{
			if( (Tcon & (isTimer0?0x10:0x40)) != 0)
			{
				//
				// Disable all because of /Int0,/Int1
				//
				if( (Tmod & (isTimer0?0x08:0x80)) != 0)
					if( (GetP(3) & (isTimer0?0x04:0x08)) == 0)
					{
						// With GATE set (Tmod 0x08 or 0x80), a low INT0 (P3.2) or INT1 (P3.3)
						// halts counting; returning here also leaves the T input level unrecorded.
						return;
					}
				
				//
				// Counter mode T0/T1 on external events
				//
				if( (Tmod & (isTimer0?0x04:0x40)) != 0)
				{
					//
					// Only on HL transition
					//
					if( isTimer0?wasT0State:wasT1State)
						if( ( GetP(3) & (isTimer0?0x10:0x20) ) == 0)
							TimerTick( isTimer0);
				}
				else 
				{
					//
					// Timer mode T0/T1 on internal clock
					//
					if( isTimer0)
						timer0OscilatorDivider++;
					else
						timer1OscilatorDivider++;
				
					if(
						( isTimer0? timer0OscilatorDivider:timer1OscilatorDivider) == 12 
					   )
					{
						if( isTimer0)
							timer0OscilatorDivider = 0;
						else
							timer1OscilatorDivider = 0;

						TimerTick( isTimer0);
					}
				}
				
				//
				// Remember the state of P3.4/5 to determine the H-L transition
				//
				if( isTimer0)
					wasT0State = (GetP(3) & (1<<4) ) != 0;
				else
					wasT1State = (GetP(3) & (1<<5) ) != 0;

			}
		}
		
		static void TimerTick(  bool isTimer0)
		{
			// The mode is Tmod bits 0-1 for timer 0 and bits 4-5 for timer 1.
			switch( (isTimer0?Tmod:Tmod>>4)   &3 )
			{
				case 0:
					TimerTickMode0( isTimer0);
					break;
				case 1:
					TimerTickMode1( isTimer0);
					break;
				case 2:
					TimerTickMode2( isTimer0);
					break;
				case 3:
					TimerTickMode3( isTimer0);
					break;
				default:
					Debug.Assert(false);
					break;
			}
		}
				
		/// <summary>
		/// Mode 0 is 13-bit: Tl keeps five bits, so Tl 0x1F wraps to 0 and carries into Th, and Th
		/// wrapping from 0xFF overflows. A full period is 32 x 256 = 8192 ticks.
		/// </summary>
		static void TimerTickMode0( bool isTimer0)
		{
			//
			// The low bits count in the Tlx register (Prescaler)
			//
			if( isTimer0)
				Tl0 = (byte)((Tl0+1)&0x1f);
			else
				Tl1 = (byte)((Tl1+1)&0x1f);
			
			if(( isTimer0 ? Tl0 : Tl1) == 0)
			{
				//
				// The upper on the Thx register
				//
				if( isTimer0)
					Th0 = (byte)(Th0 + 1);
				else
					Th1 = (byte)(Th1 + 1);
				
				if(( isTimer0 ? Th0 : Th1) == 0)
					TimerOverflow( isTimer0);
			}
		}
		
		/// <summary>
		/// Mode 1 is 16-bit: the byte increment wraps Tl from 0xFF to 0 and carries into Th, and Th
		/// wrapping overflows after 65536 ticks.
		/// </summary>
		static void TimerTickMode1( bool isTimer0)
		{
			//
			// The low bits count in the Tlx register
			//
			if( isTimer0)
				Tl0++;
			else
				Tl1++;
			
			if(( isTimer0 ? Tl0 : Tl1) == 0)
			{
				//
				// The upper on the Thx register
				//
				if( isTimer0)
					Th0++;
				else
					Th1++;
				
				if(( isTimer0 ? Th0 : Th1) == 0)
					TimerOverflow( isTimer0);
			}
		}
		
		/// <summary>
		/// Mode 2 is 8-bit with reload: when Tl wraps it is reloaded from Th, so Th 0xF0 gives an
		/// overflow every 16 ticks.
		/// </summary>
		static void TimerTickMode2( bool isTimer0)
		{
			//
			// We count only in the low bits
			//
			if( isTimer0)
				Tl0++;
			else
				Tl1++;
			
			if(( isTimer0 ? Tl0 : Tl1) == 0)
			{
				//
				// The preset is automatically reloaded from Thx
				//
				if( isTimer0)
					Tl0 = Th0;
				else
					Tl1 = Th1;

				
				
				TimerOverflow( isTimer0);
			}
		}
		
		/// <summary>
		/// Mode 3 splits timer 0: a Tl0 overflow sets TF0, while Th0, counting on the same tick,
		/// sets TF1 and timer1Overflowed. Timer 1 in mode 3 does nothing here.
		/// </summary>
		static void TimerTickMode3( bool isTimer0)
		{
			if( isTimer0)
			{
				Tl0++;
				
				if( Tl0 == 0)
					TimerOverflow( true);  // yes!, true!

				//
				// Thus Th0 he can run as the simple Timer as T1 in mode 11
				//
				Th0++;
				
				if( Th0 == 0)
					TimerOverflow( false);
			}
			//
			// Timer 1 in mode 3 holds its count
			//
		}

		/// <summary>
		/// Sets TF0 (Tcon 0x20) or TF1 (Tcon 0x80); only TF1 also feeds the serial baud counter.
		/// </summary>
		static void TimerOverflow( bool isTimer0)
		{
			Tcon |= (byte)(isTimer0?0x20:0x80);
			
			if( !isTimer0)
				timer1Overflowed = true;
		}
				
		static void ExecuteInstruction()
		{			
			currentInstruction.Execute(Pc,
										Flash.GetByte( Pc, Flash.A16),
										Flash.GetByte( (ushort)(Pc+1), Flash.A16),
										Flash.GetByte( (ushort)(Pc+2), Flash.A16));
		}
		
		/// <summary>
		/// Reads relative to Sp without changing it; offset 0 is the top byte.
		/// </summary>
		public static byte Stack( int offset)
		{
			return internalRam[Sp + offset];
		}

		/// <summary>
		/// Post-decrement: reads at Sp, then lowers it.
		/// </summary>
		public static byte PopStack()
		{
			return GetInternalRam( Sp--);
		}

		/// <summary>
		/// Pre-increment: the stack grows upward, e.g. from the reset value 7 the first byte lands
		/// at 0x08.
		/// </summary>
		public static void PushStack( byte val)
		{
			SetInternalRam( ++Sp, val);
		}

		/// <summary>
		/// Low byte first, so the high byte ends on top, e.g. 0x1234 with Sp 7 puts 0x34 at 0x08
		/// and 0x12 at 0x09 and leaves Sp at 9.
		/// </summary>
		public static void PushStack( ushort val)
		{
			PushStack( (byte)(val&0xff)); //lo first
			PushStack( (byte)(val>>8));   //hi second
		}

		/// <summary>
		/// Bits 0x00-0x7F map to RAM 0x20-0x2F (bit 0x0B is bit 3 of 0x21); higher bits belong to
		/// the SFR at bitNumber &amp; 0xF8 (0xD7 is bit 7 of PSW). The SFR path reads and writes
		/// through GetSfrRegister and SetSfrRegister, so their side effects run here too.
		/// </summary>
		public static void SetBit( byte bitNumber, bool state)
		{
			if( bitNumber<=0x7f)
			{
				if( state)
					SetInternalRam( 0x20 + bitNumber/8,
						(byte)(GetInternalRam( 0x20 + bitNumber/8) | (1<<(bitNumber&0x7))));
				else
					SetInternalRam( 0x20 + bitNumber/8,
						(byte)(GetInternalRam( 0x20 + bitNumber/8) & ~(1<<(bitNumber&0x7))));
			}
			else
			{
				if( state)
					SetSfrRegister( bitNumber&0xf8,
						(byte)(GetSfrRegister( bitNumber&0xf8) | (1<<(bitNumber&0x7))));
				else
					SetSfrRegister( bitNumber&0xf8,
						(byte)(GetSfrRegister( bitNumber&0xf8) & ~(1<<(bitNumber&0x7))));
			}
		}
		
		/// <summary>
		/// Reading SBUF returns a character from the terminal when one is waiting and the stored
		/// byte otherwise; reading SCON first refreshes RI (bit 0) from whether the terminal holds
		/// a character.
		/// </summary>
		public static byte GetSfrRegister( int index)
		{
			Debug.Assert(index>=0x80 && index<=0xff);

			// serial port input SBUF
			if( index==0x99)
				if( MainForm.TerminalWindow.HasCharacter())
					return (byte)MainForm.TerminalWindow.GetCharacter();
			// serial port status byte
			if( index==0x98 )
				sfrRegisters[index] = (byte)((sfrRegisters[index] & 0xfe) | (MainForm.TerminalWindow.HasCharacter()?1:0));

			return sfrRegisters[index];
		}
		
		public static void SetSfrRegister( int index, byte val)
		{
			Debug.Assert(index>=0x80 && index<=0xff);
			
			// The value is stored before the side effects so the handlers below read the new byte.
			sfrRegisters[index] = val;
			
			switch( index)
			{
				// P1: bits 0 and 1 go to Sta013.I2CState, a low bit 2 hard-resets Xilinx and
				// Sta013, then bit 7 is passed to Xilinx.Data before bit 5 is passed to
				// Xilinx.Clock.
				case 0x90:
				{
					Sta013.I2CState( (sfrRegisters[index]&0x1)!=0, (sfrRegisters[index]&0x2)!=0);
					
					if( ( (sfrRegisters[index]&0x4)==0 ))
					{
						Xilinx.HardReset();
						Sta013.HardReset();
					}
					
					Xilinx.Data( (sfrRegisters[index]&0x80)!=0);
					Xilinx.Clock((sfrRegisters[index]&0x20)!=0);
					break;
				}
				// send character on serial port
				case 0x99:
				{
					BeginSerialTransmition();
					break;
				}
				// select flash bank
				case 0xb0:
				{
					// P3 bit 4 picks the flash bank used by later fetches; the segment indicator
					// turns green when it is set.
					Flash.A16 = (val&0x10)!=0;
					MainForm.CurrentSegment.BackColor = Flash.A16?Color.LightGreen:Color.LightSalmon;
					break;
				}
			}
		}
		
		
		public static bool GetBit( byte bitNumber)
		{
			if( bitNumber<=0x7f)
				return (internalRam[ 0x20 + bitNumber/8] & (1<<(bitNumber&0x7))) != 0;
			switch( bitNumber)
			{
				// Reading P1.1 returns Sta013.I2CAck applied to the stored bit, not the bit
				// itself.
				case 0x91:
				{
					bool ack = ((GetSfrRegister( bitNumber&0xf8) & (1<<(bitNumber&0x7))) != 0);
					return Sta013.I2CAck(ack);
				}
				default:
					return (GetSfrRegister( bitNumber&0xf8) & (1<<(bitNumber&0x7))) != 0;
			}							
		}

		/// <summary>
		/// Only mode 1 starts a transfer, restarting the bit sequence and its divider.
		/// </summary>
		static void BeginSerialTransmition()
		{
			switch( (Scon>>6)&0x03)
			{
				case 0x00: //Mode 0
				{
					break;
				}
				case 0x01: //Mode 1
				{
					serialTransmitState = SerialTransmitStateMode1.SendingStartBit;
					serialXmitClockDivider = 0;
					break;
				}
				case 0x02: //Mode 2
				{
					break;
				}
				case 0x03: //Mode 3
				{
					break;
				}
			}
		}
		
		static void ExecuteOneCrystalCycleForSerialTransmition( )
		{
			switch( (Scon>>6)&0x03)
			{
				case 0x00: //Mode 0
				{
					break;
				}
				case 0x01: //Mode 1
				{
					// Each state lasts 16 timer 1 overflows with SMOD (Pcon bit 7) set and 32
					// otherwise, so with SMOD clear one character takes 10 x 32 = 320 overflows.
					if( serialTransmitState!=SerialTransmitStateMode1.Done)
					if( timer1Overflowed)
					{
						serialXmitClockDivider++;
						if( serialXmitClockDivider >= ( ((Pcon&0x80) != 0 ? 16 : 32) ))
						{
							serialXmitClockDivider = 0;
							serialTransmitState++;
							
							if( serialTransmitState == SerialTransmitStateMode1.Done)
							{
								// Reads the SFR array directly so the terminal is not polled,
								// shows the sent byte and sets TI (Scon bit 1).
								DisplayCharacter( (char)sfrRegisters[0x99]);
								Scon |= 0x02;
							}
						}
					}
					break;
				}
				case 0x02: //Mode 2
				{
					break;
				}
				case 0x03: //Mode 3
				{
					break;
				}
			}
		}

		public static void DisplayCharacter( char c)
		{
			MainForm.TerminalWindow.DisplayCharacter( c);
		}

	}
}
