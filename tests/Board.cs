using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace _8052Sim.Tests
{
	/// <summary>
	/// The program as it starts in sample/ (main window on its own thread with its
	/// message loop, the windows, the simulation thread), shared by every test; and
	/// the ways a test drives it.
	/// </summary>
	public class Board : IDisposable
	{
		public static readonly string SampleDirectory = FindSample();
		public static MainForm Form;

		public Board()
		{
			// Set before MainForm exists, so the program starts in sample/ as it would normally.
			Environment.CurrentDirectory = SampleDirectory;
			ManualResetEvent shown = new ManualResetEvent(false);
			Thread windows = new Thread(() =>
			{
				Form = new MainForm();
				Form.Load += delegate { shown.Set(); };
				Application.Run(Form);
			});
			// The Windows Forms message loop needs an STA thread.
			windows.SetApartmentState(ApartmentState.STA);
			windows.Start();
			// Waits for Load, so that Form is set and has a handle before any Invoke.
			shown.WaitOne();
		}

		/// <summary>Closing the main window ends the simulation thread.</summary>
		public void Dispose()
		{
			// The form is closed through its own thread.
			UI(Form.Close);
		}

		/// <summary>Runs the action on the windows' thread, as a user's action is.</summary>
		public static void UI(MethodInvoker action)
		{
			// Invoke blocks until the action has run and rethrows its exception to the test.
			Form.Invoke(action);
		}

		static string FindSample()
		{
			string dir = Path.GetDirectoryName(new Uri(typeof(Board).Assembly.CodeBase).LocalPath);
			// Walks up from the test binary's folder. If no ancestor has sample, dir becomes null
			// and Path.Combine throws.
			while (!Directory.Exists(Path.Combine(dir, "sample")))
				dir = Path.GetDirectoryName(dir);
			return Path.Combine(dir, "sample");
		}

		/// <summary>Loads the sample firmware again and resets the CPU.</summary>
		public static void LoadSample()
		{
			// Stops the simulation thread first, so it does not run while flash and the CPU are
			// reset from here.
			Stop();
			Environment.CurrentDirectory = SampleDirectory;
			UI(Flash.Startup);
			UI(Cpu8052.HardReset);
		}

		/// <summary>
		/// Burns a program into both flash banks (as the monitor's listing, which
		/// Flash.Startup reads) and resets the CPU. Each line: "AAAA: BB BB ... ; comment".
		/// </summary>
		public static void Load(params string[] program)
		{
			Stop();
			string dir = Path.Combine(Path.GetTempPath(), "8052Sim-" + Guid.NewGuid());
			Directory.CreateDirectory(Path.Combine(dir, "Code/Main/Segment0"));
			Directory.CreateDirectory(Path.Combine(dir, "Code/Main/Segment1"));
			Directory.CreateDirectory(Path.Combine(dir, "Code/PaulMon2"));
			// Only the listing carries code; these files are left empty.
			File.WriteAllText(Path.Combine(dir, "Code/Main/Segment0/Main0.map"), "");
			File.WriteAllText(Path.Combine(dir, "Code/Main/Segment1/Main1.map"), "");
			File.WriteAllText(Path.Combine(dir, "complete.hex"), "");
			List<string> rst = new List<string>();
			foreach (string line in program)
			{
				// The comment is cut off before the split at ':', so ':' inside a comment is
				// harmless. "000B: D2 90 C2 90; ..." gives address 0x000B and four bytes.
				string[] parts = line.Split(';')[0].Split(':');
				int address = Convert.ToInt32(parts[0], 16);
				string[] bytes = parts[1].Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
				// Listing rows of at most 6 bytes, padded to 17 columns, with a 1-based line
				// number. 8 bytes at 0010 give rows at 0010 and 0016.
				for (int i = 0; i < bytes.Length; i += 6)
					rst.Add(string.Format("   {0:X4} {1,-17} {2,5}", address + i, string.Join(" ", bytes.Skip(i).Take(6)), rst.Count + 1));
			}
			File.WriteAllLines(Path.Combine(dir, "Code/PaulMon2/pm2_mp3.rst"), rst);
			Environment.CurrentDirectory = dir;
			UI(Flash.Startup);
			UI(Cpu8052.HardReset);
		}

		/// <summary>Runs the CPU until it has executed n more instructions.</summary>
		public static void Step(int n = 1)
		{
			for (int i = 0; i < n; i++)
			{
				// Runs to the next point between instructions, then one cycle more. That moves the
				// CPU past the point, so the next round waits for the following one.
				while (!Cpu8052.MayBreak)
					Simulation.ExecuteOneCrystalCycle();
				Simulation.ExecuteOneCrystalCycle();
			}
		}

		/// <summary>Runs the CPU until, between two instructions, the condition holds.</summary>
		public static void RunUntil(Func<bool> condition)
		{
			// Gives up after a million instructions, so the assertion fails instead of hanging.
			for (int i = 0; i < 1000000 && !condition(); i++)
				Step();
			Assert.True(condition());
		}

		public static void RunTo(int address)
		{
			RunUntil(() => Cpu8052.Pc == address);
		}

		public static void WaitFor(Func<bool> condition)
		{
			// Polls every 10 ms for up to 60 seconds of wall time.
			DateTime end = DateTime.Now.AddSeconds(60);
			while (!condition() && DateTime.Now < end)
				Thread.Sleep(10);
			Assert.True(condition());
		}

		/// <summary>
		/// Gives the simulation a command and waits until it has stopped at a breakpoint
		/// and finished the break (the simulation thread takes the next command after it).
		/// </summary>
		public static void Command(Action command)
		{
			// Clears the state text first, so a "[AT BREAKPOINT]" left by an earlier command
			// cannot end the wait.
			UI(() => MainForm.SimulationStateMenu.Text = "");
			command();
			WaitFor(() => MainForm.SimulationStateMenu.Text == "[AT BREAKPOINT]");
			TakenBreak();
		}

		/// <summary>Stops the simulation thread (after a test that left it running) before the CPU is used directly.</summary>
		static void Stop()
		{
			TakenBreak();
			TakenBreak();
		}

		/// <summary>A Break command, once the simulation thread has taken it.</summary>
		static void TakenBreak()
		{
			CommandFifo.Break();
			// Reads the private static field by reflection. Renaming it makes GetField return null
			// and this throw.
			ArrayList fifo = (ArrayList)typeof(CommandFifo).GetField("commandFifo", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			WaitFor(() => fifo.Count == 0);
		}

		/// <summary>A key typed into the terminal window.</summary>
		public static void Type(char c)
		{
			Raise(View(MainForm.terminalWindowForm), "OnKeyPress", new KeyPressEventArgs(c));
		}

		/// <summary>Raises a control's event (On&lt;Event&gt;) on the windows' thread.</summary>
		public static void Raise(Control control, string onEvent, EventArgs e)
		{
			// The On<Event> methods are protected, so they are found on Control by reflection.
			UI(() => typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] {e}));
		}

		/// <summary>The list of lines a window shows.</summary>
		public static ListBox View(Control window)
		{
			// Single throws unless the window has exactly one ListBox among its direct controls.
			return window.Controls.OfType<ListBox>().Single();
		}

		public static string[] Lines(Control window)
		{
			string[] lines = null;
			// Items are read on the windows' thread. Cast fails on any item that is not a string.
			UI(() => lines = View(window).Items.Cast<string>().ToArray());
			return lines;
		}
	}

	[CollectionDefinition("Board")]
	public class BoardCollection : ICollectionFixture<Board>
	{
	}
}
