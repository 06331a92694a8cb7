using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace _8052Sim.Tests
{
	/// <summary>The sample firmware as the program loads it, and the simulation's commands.</summary>
	[Collection("Board")]
	public class SampleTests
	{
		/// <summary>
		/// Paths with backslashes, compared as plain strings.
		/// </summary>
		const string Pm2 = "Code\\PaulMon2\\pm2_mp3.rst";
		const string Main1 = "Code\\Main\\Segment1\\main1.rst";

		[Fact]
		public void LoadsBothBanksTheirLinesAndTheMapSymbols()
		{
			Board.LoadSample();

			// the monitor in both banks, each bank's main module at 2000
			Assert.Equal(0x02, Flash.GetByte(0x0000, false));
			Assert.Equal(0x02, Flash.GetByte(0x0000, true));
			Assert.Equal((byte)'0', Flash.GetByte(0x203B, false));
			Assert.Equal((byte)'1', Flash.GetByte(0x203B, true));
			Assert.Equal(Main1, Flash.RstSourceFile(0x2000, true));
			Assert.Equal(13, Flash.RstSourceFileLineNumber(0x2000, true));

			// line 14 "ljmp start" is at 0000 (bank 1 scanned last); a label line takes the next address
			CachedFile pm2 = FileCache.TheCachedFile(Pm2);
			Assert.Equal((ushort)0x0000, pm2.AddressOfLine(14));
			Assert.True(pm2.SegmentOfLine(14));
			Assert.Null(pm2.AddressOfLine(13 - 1));
			// Bit 16 carries the bank: 0x12000 is 2000 in bank 1.
			Assert.Equal(0x12000, Flash.FindAddress(Main1, 12));

			Assert.Equal(new[] {"Code\\Main\\Segment0\\main0.rst", Main1, Pm2},
				MainForm.SourceFileMenu.MenuItems.Cast<MenuItem>().Select(item => item.Text).ToArray());

			Board.UI(MainForm.globalVariablesForm.CaptureState);
			string[] globals = Board.Lines(MainForm.globalVariablesForm);
			// EndsWith because each line starts with "   " or "***". The value is read at the time
			// of the capture.
			Assert.Contains(globals, line => line.EndsWith("DSEG:0030 _counter0 = " + Cpu8052.GetInternalRam(0x30).ToString("X2")));
			Assert.Contains(globals, line => line.Contains("XSEG:0001 _buf1 = "));
			Assert.Contains(globals, line => line.Contains("BSEG:0001 _flag1 = "));
		}

		[Fact]
		public void RunPrintsTheGreetingEchoesTypingAndBreakShowsThePcLine()
		{
			Board.LoadSample();
			CommandFifo.Run();
			Board.WaitFor(() => MainForm.SimulationStateMenu.Text == "[RUNNING]");
			// Two lines: the greeting, then the line the cursor moved to.
			Board.WaitFor(() => TerminalWindowForm.TransmittedLines.Length == 2);
			Board.Type('k');
			Board.WaitFor(() => TerminalWindowForm.TransmittedLines[1] == "k");
			Board.Command(CommandFifo.Break);

			Assert.Equal(new[] {"Hello from the 8052, flash bank 1", "k"}, Board.Lines(MainForm.terminalWindowForm));
			ListBox source = Board.View(Board.Form);
			// SelectedIndex is 0-based and listing lines are 1-based.
			Assert.Equal(Flash.RstSourceFileLineNumber(Cpu8052.Pc, true) - 1, source.SelectedIndex);
			Assert.Equal(Pm2, Flash.RstSourceFile(Cpu8052.Pc, true));
			Assert.Contains("jnb\tRI,cin", (string)source.SelectedItem);
		}

		[Fact]
		public void BreakpointStepsAndRestart()
		{
			Board.LoadSample();

			// a breakpoint by double-click on main's label line lands on its first instruction
			ListBox source = Board.View(Board.Form);
			Board.UI(() => MainForm.SourceViewJumpTo(Main1));
			Board.UI(() => source.SelectedIndex = 12 - 1);
			Board.Raise(source, "OnDoubleClick", System.EventArgs.Empty);
			Assert.StartsWith("* ", (string)source.Items[13 - 1]);
			Board.Command(CommandFifo.Run);
			Assert.Equal(0x2000, Cpu8052.Pc);

			Board.Command(CommandFifo.StepInto);    // mov dptr,#hello
			Assert.Equal(0x2003, Cpu8052.Pc);
			Board.Command(CommandFifo.StepInto);    // lcall pstr
			Assert.Equal(0x0040, Cpu8052.Pc);
			Board.Command(CommandFifo.StepOut);     // pstr prints the greeting and returns
			Assert.Equal(0x2006, Cpu8052.Pc);
			Assert.Equal("Hello from the 8052, flash bank 1", TerminalWindowForm.TransmittedLines[0]);
			Board.Command(CommandFifo.StepOver);    // mov _counter1,#0
			Board.Command(CommandFifo.StepOver);    // clr _flag1
			// Typed before the step, so cin finds a character waiting.
			Board.Type('x');
			Board.Command(CommandFifo.StepOver);    // lcall cin
			Assert.Equal(0x200E, Cpu8052.Pc);
			Assert.Equal((byte)'x', Cpu8052.Acc);

			// the step breakpoints are gone, the user's stays until toggled off
			Assert.Null(Flash.BreakpointAt(0x1200E));
			Assert.NotNull(Flash.BreakpointAt(0x12000));
			Board.UI(() => MainForm.SourceViewJumpTo(Main1));
			Board.UI(() => source.SelectedIndex = 12 - 1);
			Board.Raise(source, "OnDoubleClick", System.EventArgs.Empty);
			Assert.Null(Flash.BreakpointAt(0x12000));

			Board.Command(CommandFifo.Restart);
			Assert.Equal(0, Cpu8052.Pc);
			Assert.Empty(TerminalWindowForm.TransmittedLines);
		}
	}
}
