/*
 * Tests that load small programs or the sample firmware onto the board and check what the windows
 * show: serial bytes reaching the terminal, register boxes writing the CPU in the chosen base, and
 * globals marked when they change. Each test loads its own code first, and the "Board" collection
 * keeps these tests from running in parallel with the other board tests.
 */
using System.Windows.Forms;
using Xunit;

namespace _8052Sim.Tests
{
	/// <summary>What the windows show of the CPU, and what the register window changes.</summary>
	[Collection("Board")]
	public class WindowTests
	{
		[Fact]
		public void SerialOutputLandsInTheTerminalWithCarriageReturnAndLineFeed()
		{
			// Sends the zero-terminated string at 0030 over the serial port one byte at a time,
			// polling TI, then spins at 0010 once it reaches the terminating zero.
			Board.Load(
				"0000: 75 98 40   ; MOV SCON,#40: mode 1",
				"0003: 75 89 20   ; MOV TMOD,#20: timer 1 in mode 2",
				"0006: 75 8D FF   ; MOV TH1,#FF",
				"0009: D2 8E      ; SETB TR1",
				"000B: 90 00 30   ; MOV DPTR,#0030",
				"000E: E4 93      ; CLR A, MOVC A,@A+DPTR",
				"0010: 60 FE      ; JZ $",
				"0012: F5 99      ; MOV SBUF,A",
				"0014: 30 99 FD   ; JNB TI,$",
				"0017: C2 99      ; CLR TI",
				"0019: A3         ; INC DPTR",
				"001A: 80 F2      ; SJMP 000E",
				"0030: 61 62 0D 63 0A 64 00 ; 'ab', CR, 'c', LF, 'd'");
			// Stops on the terminator, with PC at the JZ and A equal to zero.
			Board.RunUntil(() => Cpu8052.Pc == 0x0010 && Cpu8052.Acc == 0);
			// 'a' and 'b' are written, then CR returns to column 0, so 'c' overwrites 'a' and
			// gives "cb". LF starts a new line but keeps column 1, so 'd' lands after a space.
			Assert.Equal(new[] {"cb", " d"}, TerminalWindowForm.TransmittedLines);
			Board.UI(MainForm.terminalWindowForm.CaptureState);
			Assert.Equal(new[] {"cb", " d"}, Board.Lines(MainForm.terminalWindowForm));
		}

		[Fact]
		public void RegisterBoxesSetTheRegistersInTheChosenBase()
		{
			Board.Load("0000: 80 FE   ; SJMP $");
			Board.UI(() =>
			{
				Control form = MainForm.generalPurposeRegsForm;
				TextBox regA = (TextBox)form.Controls.Find("regA", true)[0];
				TextBox regR3 = (TextBox)form.Controls.Find("regR3", true)[0];

				// Each edit writes through at once. An empty box reads as 0 and is rewritten as
				// "00", and invalid hex "G" leaves A unchanged.
				regA.Text = "5A";
				Assert.Equal(0x5A, Cpu8052.Acc);
				regA.Text = "";
				Assert.Equal(0, Cpu8052.Acc);
				Assert.Equal("00", regA.Text);
				regA.Text = "G";
				Assert.Equal(0, Cpu8052.Acc);

				((RadioButton)form.Controls.Find("displayBin", true)[0]).Checked = true;
				// Switching base reformats every box: 8 binary digits for a byte and 16 for the
				// PC.
				Assert.Equal("00000000", regA.Text);
				regR3.Text = "101";
				Assert.Equal(5, Cpu8052.GetR(3));
				Assert.Equal("0000000000000000", form.Controls.Find("regPc", true)[0].Text);
				((RadioButton)form.Controls.Find("displayDec", true)[0]).Checked = true;
				Assert.Equal("5", regR3.Text);
				((RadioButton)form.Controls.Find("displayHex", true)[0]).Checked = true;
				Assert.Equal("05", regR3.Text);
			});
		}

		[Fact]
		public void GlobalsShowEachSegmentsValueAndMarkWhatChanged()
		{
			Board.LoadSample();
			// 0x1200B is address 200B in flash bank 1. The first run stops there; after 'g' is
			// typed, the second run echoes it and stops at the breakpoint again.
			BreakpointManager.AddFlashBreakpoint(0x1200B);   // echo: lcall cin
			Board.Command(CommandFifo.Run);
			Board.Type('g');
			Board.Command(CommandFifo.Run);
			BreakpointManager.RemoveBreakpoint(0x1200B);

			string[] globals = Board.Lines(MainForm.globalVariablesForm);
			// "***" marks the values that changed since the last stop, and 67 is 'g'. After
			// CaptureState the mark turns into three spaces.
			Assert.Contains("***DSEG:0031 _counter1 = 01", globals);
			Assert.Contains("***XSEG:0001 _buf1 = 67", globals);
			Assert.Contains("***BSEG:0001 _flag1 = TRUE", globals);
			Assert.Contains("   DSEG:0030 _counter0 = " + Cpu8052.GetInternalRam(0x30).ToString("X2"), globals);
			Board.UI(MainForm.globalVariablesForm.CaptureState);
			Assert.Contains("   DSEG:0031 _counter1 = 01", Board.Lines(MainForm.globalVariablesForm));
		}
	}
}
