/*
 * Builds the simulator's main window: a list of the source lines for the file at Pc with
 * breakpoint marks, a Simulation menu whose items call CommandFifo, and a Windows menu that shows
 * and hides the register and memory windows. The constructor starts Dram, Ide and Flash, creates
 * each window, resets the CPU, starts Simulation and then shows the source at Pc. Static members
 * let other code reach the windows and update the view, and OnWindowThread carries calls onto this
 * window's thread. The register helpers format values into text boxes and parse typed text back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace _8052Sim
{
	/// <summary>
	/// The main window: the source at the PC with its breakpoints, the menus that
	/// command the simulation, and the start of the program.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// These are static so other code can reach each window without a MainForm reference; the
		/// constructor sets each of them once.
		/// </summary>
		public static TerminalWindowForm terminalWindowForm;
		public static GeneralPurposeRegsForm generalPurposeRegsForm;
		public static InternalMemoryForm internalMemoryForm;
		public static TimerCounterRegistersForm timerCounterRegistersForm;
		public static SerialPowerRegistersForm serialPowerRegistersForm;
		public static ProgramStatusWordForm programStatusWordForm;
		public static GlobalsForm globalVariablesForm;
		public static DramMemoryForm dramMemoryForm;

		public static MenuItem SourceFileMenu;
		public static MenuItem SimulationStateMenu;
		public static MenuItem ToggleTerminalWindow;
		public static MenuItem ToggleGeneralPurposeRegs;
		public static Control CurrentSegment;

		/// <summary>
		/// Holds the single instance, set first in the constructor; every static method below goes
		/// through it, so none of them may run before that.
		/// </summary>
		private static MainForm mainForm;
		private System.Windows.Forms.ListBox sourceView;
		private System.Windows.Forms.MenuItem windowsMenu;
		private string sourceViewFile;
		/// <summary>
		/// Top edge for the next window AddWindow places; it grows as windows are added.
		/// </summary>
		private int nextWindowTop = 0;

		/// <summary>The terminal window (the same as terminalWindowForm).</summary>
		public static TerminalWindowForm TerminalWindow
		{
			get {return terminalWindowForm;}
		}

		[STAThread]
		public static void Main()
		{
			Application.Run(new MainForm());
		}

		/// <summary>Creates the windows, loads the firmware from the working directory and starts the simulation.</summary>
		public MainForm()
		{
			// Assigned before anything else, because SourceViewJumpToPC at the end of the
			// constructor reads it through the static members.
			mainForm = this;
			InitializeComponent();

			Dram.Startup();
			Ide.Startup();
			Flash.Startup();

			terminalWindowForm = new TerminalWindowForm();
			ToggleTerminalWindow = AddWindow(terminalWindowForm, "Terminal", true);
			generalPurposeRegsForm = new GeneralPurposeRegsForm();
			ToggleGeneralPurposeRegs = AddWindow(generalPurposeRegsForm, "General Purpose Registers", true);
			internalMemoryForm = new InternalMemoryForm();
			internalMemoryForm.Toggle = AddWindow(internalMemoryForm, "Internal Memory", false);
			timerCounterRegistersForm = new TimerCounterRegistersForm();
			timerCounterRegistersForm.Toggle = AddWindow(timerCounterRegistersForm, "Timer/Counter Registers", false);
			serialPowerRegistersForm = new SerialPowerRegistersForm();
			serialPowerRegistersForm.Toggle = AddWindow(serialPowerRegistersForm, "Serial/Power Registers", false);
			programStatusWordForm = new ProgramStatusWordForm();
			programStatusWordForm.Toggle = AddWindow(programStatusWordForm, "Program Status Word", false);
			globalVariablesForm = new GlobalsForm();
			globalVariablesForm.Toggle = AddWindow(globalVariablesForm, "Global Variables", false);
			dramMemoryForm = new DramMemoryForm();
			dramMemoryForm.Toggle = AddWindow(dramMemoryForm, "DRAM Memory", false);

			// The CPU is reset before the simulation starts, and the source view is shown last so
			// that it reflects the Pc after the reset.
			Cpu8052.HardReset();
			Simulation.Startup();
			SourceViewJumpToPC();
		}

		private void InitializeComponent()
		{
			MenuItem simulationMenu = new MenuItem("&Simulation");
			simulationMenu.MenuItems.Add("&Run", delegate { CommandFifo.Run(); });
			simulationMenu.MenuItems.Add("&Break", delegate { CommandFifo.Break(); });
			simulationMenu.MenuItems.Add("Re&start", delegate { CommandFifo.Restart(); });
			simulationMenu.MenuItems.Add("Step &Into", delegate { CommandFifo.StepInto(); });
			simulationMenu.MenuItems.Add("Step &Over", delegate { CommandFifo.StepOver(); });
			simulationMenu.MenuItems.Add("Step O&ut", delegate { CommandFifo.StepOut(); });
			SourceFileMenu = new MenuItem("Source &Files");
			windowsMenu = new MenuItem("&Windows");
			SimulationStateMenu = new MenuItem("[AT BREAKPOINT]");
			this.Menu = new MainMenu(new MenuItem[] {simulationMenu, SourceFileMenu, windowsMenu, SimulationStateMenu});

			this.sourceView = new System.Windows.Forms.ListBox();
			this.sourceView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sourceView.Font = new System.Drawing.Font("Courier New", 8.25F);
			this.sourceView.HorizontalScrollbar = true;
			this.sourceView.IntegralHeight = false;
			this.sourceView.DoubleClick += new System.EventHandler(this.sourceView_DoubleClick);

			Label segment = new Label();
			segment.Dock = System.Windows.Forms.DockStyle.Top;
			segment.Text = "Flash bank (P3.4): green 1, red 0";
			CurrentSegment = segment;

			this.ClientSize = new System.Drawing.Size(640, 480);
			this.StartPosition = FormStartPosition.Manual;
			this.Location = new Point(0, 0);
			this.Controls.Add(this.sourceView);
			this.Controls.Add(segment);
			this.Text = "8052 Simulator";
			this.Closed += new System.EventHandler(this.MainForm_Closed);
		}

		/// <summary>A checked item in the Windows menu that shows and hides the window.</summary>
		private MenuItem AddWindow(Form window, string text, bool visible)
		{
			window.StartPosition = FormStartPosition.Manual;
			// Windows stack in a column to the right of the main window: a visible window 200 high
			// placed at top 0 moves the next one to 210, while a hidden one adds only 30.
			window.Location = new Point(this.Width + 10, nextWindowTop);
			nextWindowTop += visible ? window.Height + 10 : 30;
			MenuItem toggle = windowsMenu.MenuItems.Add(text, new EventHandler(WindowToggle_Click));
			// The Tag carries the window, so one click handler serves every item in the Windows
			// menu.
			toggle.Tag = window;
			toggle.Checked = visible;
			window.Visible = visible;
			return toggle;
		}

		private void WindowToggle_Click(object sender, System.EventArgs e)
		{
			MenuItem toggle = (MenuItem)sender;
			toggle.Checked = !toggle.Checked;
			((Form)toggle.Tag).Visible = toggle.Checked;
		}

		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			Simulation.Dispose();
		}

		/// <summary>Toggles a breakpoint at the address of the double-clicked line.</summary>
		private void sourceView_DoubleClick(object sender, System.EventArgs e)
		{
			if (sourceView.SelectedIndex < 0)
				return;
			// ListBox indices start at 0 but source lines start at 1, hence line + 1 below.
			int line = sourceView.SelectedIndex;
			int address = Flash.FindAddress(sourceViewFile, line + 1);
			if (Flash.BreakpointAt(address) != null)
				BreakpointManager.RemoveBreakpoint(address);
			else
				BreakpointManager.AddFlashBreakpoint(address);
			// Rebuilding the list refreshes the "*" marks; it also clears the selection, so the
			// line is selected again afterwards.
			SourceViewJumpTo(sourceViewFile);
			sourceView.SelectedIndex = line;
		}

		/// <summary>Runs the action on the windows' thread (the simulation thread shows its state through this).</summary>
		public static void OnWindowThread(MethodInvoker action)
		{
			// Invoke waits until the action has run on the window's thread.
			if (mainForm.InvokeRequired)
				mainForm.Invoke(action);
			else
				action();
		}

		/// <summary>Shows the lines of the file, those with a breakpoint marked "*".</summary>
		public static void SourceViewJumpTo(string file)
		{
			CachedFile cachedFile = FileCache.TheCachedFile(file);
			ListBox view = mainForm.sourceView;
			mainForm.sourceViewFile = file;
			mainForm.Text = "8052 Simulator - " + file;
			view.BeginUpdate();
			view.Items.Clear();
			for (int line = 1; line <= cachedFile.Lines.Length; line++)
			{
				object address = cachedFile.AddressOfLine(line);
				bool breakpoint = address != null
					&& Flash.BreakpointAt((ushort)address + (cachedFile.SegmentOfLine(line) ? 0x10000 : 0)) != null;
				view.Items.Add((breakpoint ? "* " : "  ") + cachedFile.Lines[line - 1]);
			}
			view.EndUpdate();
		}

		/// <summary>Shows the source line of the PC, selected.</summary>
		public static void SourceViewJumpToPC()
		{
			string file = Flash.RstSourceFile(Cpu8052.Pc, Flash.A16);
			// When no source file is known for Pc, the view is left as it is.
			if (file == null)
				return;
			SourceViewJumpTo(file);
			mainForm.sourceView.SelectedIndex = Flash.RstSourceFileLineNumber(Cpu8052.Pc, Flash.A16) - 1;
		}

		public static void Reg8ToText(int numericBase, byte value, TextBox box, Color changed, Color unchanged)
		{
			RegToText(numericBase, value, 2, box, changed, unchanged);
		}

		public static void Reg16ToText(int numericBase, ushort value, TextBox box, Color changed, Color unchanged)
		{
			RegToText(numericBase, value, 4, box, changed, unchanged);
		}

		/// <summary>The value in base 16, 10 or 2 (hex and binary with all their digits) into the box, coloured changed where the text changes.</summary>
		private static void RegToText(int numericBase, int value, int hexDigits, TextBox box, Color changed, Color unchanged)
		{
			string text = Convert.ToString(value, numericBase).ToUpper();
			// Hex is padded to hexDigits and binary to four times that, so 5 as an 8-bit binary
			// value becomes 00000101; base 10 is not padded.
			if (numericBase != 10)
				text = text.PadLeft(numericBase == 16 ? hexDigits : 4 * hexDigits, '0');
			bool isChanged = box.Text != text;
			if (isChanged)
			{
				// a caret at the end stays there, so that typing goes on after what was typed
				bool caretAtEnd = box.SelectionStart == box.Text.Length;
				box.Text = text;
				if (caretAtEnd)
					box.SelectionStart = text.Length;
			}
			// The colour is set on every call, so a box shown as changed goes back to the
			// unchanged colour on the next update that leaves its text the same.
			box.BackColor = isChanged ? changed : unchanged;
		}

		/// <summary>The text's value in the base; 0 where it is empty or not a number.</summary>
		public static int TextToValue(int numericBase, string text)
		{
			try
			{
				// Empty text, bad digits, overflow and an unsupported base each throw, and every
				// one of them gives 0.
				return Convert.ToInt32(text, numericBase);
			}
			catch (Exception)
			{
				return 0;
			}
		}
	}
}
