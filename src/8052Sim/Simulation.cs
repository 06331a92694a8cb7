namespace _8052Sim
{
	using System;
	using System.Diagnostics;
	using System.Collections;

	/// <summary>Facilitates control of the simulation thread.</summary>
	public class Simulation
	{
		/// <summary>
		/// Startup creates the thread, and Dispose needs it to exist.
		/// </summary>
		static System.Threading.Thread simulationThread;

		static volatile bool isRunning = false;
		/// <summary>
		/// This holds isRunning from the previous pass, so a stop caused by Break is noticed once
		/// and the windows refresh.
		/// </summary>
		static volatile bool wasRunning = false;

		/// <summary>
		/// StepInto and StepOver fill this list, and the window thread empties it on the next
		/// break.
		/// </summary>
		static volatile ArrayList allBreakpointsToDeleteOnBreak = new ArrayList ();

		/// <summary>
		/// StepOut sets this and Run clears it, so it lasts only for one step out.
		/// </summary>
		static bool breakWhenSPBelowActive = false;
		static Byte breakWhenSPBelow = 0;

		/// <summary>
		/// It only ever increases; Restart does not reset it.
		/// </summary>
		static ulong cycleNumber = 0;

		///<summary>Starts the simulation thread.</summary>
		public static void Startup ()
		{
			//Initialise the thread
			System.Threading.ThreadStart simulationThreadStart = new System.Threading.ThreadStart(SimulationThread);

			//Start it up!
			simulationThread = new System.Threading.Thread(simulationThreadStart);
			simulationThread.Name = "8051 Simulation Thread";
			// At lowest priority the window thread gets the processor ahead of the simulation
			// loop.
			simulationThread.Priority = System.Threading.ThreadPriority.Lowest;
			simulationThread.Start ();
		}

		/// <summary>Module disposal</summary>
		public static void Dispose ()
		{
			// This throws if Startup has not run.
			simulationThread.Abort ();
		}

		/// <summary>The simulation thread.  This runs the 8051 simulation.</summary>
		static void SimulationThread()
		{
			//Log the thread name
			Debugger.Log(0, "Simulation", "Simulation Thread = " + System.Threading.Thread.CurrentThread.Name + "\n");

			//Enter the 8051 simulation loop
			while (true)
			{
				//Check for external commands (Run, Break, Single-STep, Reset...)
				ExecuteCommands ();

				//Execute more simulation logic
				ExecuteMoreSimulation ();

				//Yield to other threads
				System.Threading.Thread.Sleep (0);
			}
		}

		/// <summary>Executes 8052 Simulation commands until none are left.</summary>
		static void ExecuteCommands()
		{
			CommandInterface command;
			// All queued commands run before any more cycles, so a queued Run then Break leaves
			// the simulation stopped.
			do
			{
				//Check for external commands (Run, Break, Single-STep, Reset...)
				command = CommandFifo.GetNextCommand ();
				// Null means the queue is empty.
				if (command != null)
				{
					switch (command.Command)
					{
						case CommandBase.CommandType.Run: Run(); break;
						case CommandBase.CommandType.Break: Break(); break;

						case CommandBase.CommandType.StepInto: StepInto(); break;
						case CommandBase.CommandType.StepOver: StepOver(); break;
						case CommandBase.CommandType.StepOut: StepOut(); break;

						case CommandBase.CommandType.Restart: Restart(); break;
						default :
							Debugger.Log (0, "ExecuteCommand", "No idea what command this is!\n");
							// This stops only debug builds; other builds log the command and go
							// on.
							Debug.Assert (false);
						break;

					}
				}
			} while (command != null);
		}

		/// <summary>Executes 8052 Simulation logic.  Call this repeatedly.</summary>
		public static void ExecuteMoreSimulation ()
		{
			bool doDebuggerBreak = false;

			// While running, a stop caused by a breakpoint sets doDebuggerBreak here. A stop
			// caused by a Break command is caught through wasRunning.
			if (isRunning)
			{
				//Execute cpu and peripherals
				for (int quantum = 1; quantum != 0; quantum--)
					if (ExecuteOneCrystalCycleOrUntilBreakpoint ())
					{
						// A breakpoint stops the run without any Break command.
						isRunning = false;
						doDebuggerBreak = true;
						break;
					}
			}
			else if (wasRunning)
				doDebuggerBreak = true;

			//Remember the running state for next time...
			wasRunning = isRunning;

			//Sometimes we have to break... (shown on the windows' thread)
			if (doDebuggerBreak)
			MainForm.OnWindowThread (delegate
			{
				// The forms are refreshed inside this delegate because Windows Forms controls must
				// be touched on their own thread.
				MainForm.SimulationStateMenu.Text = "[AT BREAKPOINT]";
				MainForm.generalPurposeRegsForm.CaptureState();
				MainForm.internalMemoryForm.CaptureState();
				MainForm.timerCounterRegistersForm.CaptureState();
				MainForm.terminalWindowForm.CaptureState ();
				MainForm.serialPowerRegistersForm.CaptureState ();
				MainForm.programStatusWordForm.CaptureState();
				MainForm.globalVariablesForm.CaptureState ();
				MainForm.dramMemoryForm.CaptureState ();

				//Delete one-shot breakpoints
				DestroyBreakpointsToDeleteOnBreak ();

				//Source view at the break
				MainForm.SourceViewJumpToPC ();
			});
		}

		/// <summary>Perform a Restart (reset all cpu/peripherals)</summary>
		static void Restart ()
		{
			Debugger.Log (0, "Simulation", "--RESTART--\n");
			// Break comes first so that no cycles run around the reset queued to the window
			// thread.
			Break ();
			MainForm.OnWindowThread (delegate
			{
				MainForm.SimulationStateMenu.Text = "[AT BREAKPOINT]";
				Cpu8052.HardReset ();

				//Source view at the break
				MainForm.SourceViewJumpToPC ();
			});
		}


		/// <summary>Perform a Break</summary>
		static void Break ()
		{
			Debugger.Log (0, "Simulation", "--BREAK--\n");
			// This only clears the flag. The next ExecuteMoreSimulation sees wasRunning and does
			// the break refresh.
			isRunning = false;
		}

		/// <summary>Destroy breakpoints that were only set for one-shot reasons, such as "Step into/over".</summary>
		static void DestroyBreakpointsToDeleteOnBreak()
		{
			//Remove breakpoints that were only to be deleted on break...
			foreach (Breakpoint breakpoint in allBreakpointsToDeleteOnBreak)
				BreakpointManager.RemoveBreakpoint (breakpoint.Address);
			// The list is cleared after the loop because changing an ArrayList while enumerating
			// it throws.
			allBreakpointsToDeleteOnBreak.Clear ();
		}

		/// <summary>Perform a Step-Over</summary>
		static void StepOver ()
		{
			Debugger.Log (0, "Simulation", "--STEPOVER--\n");

			//Add flash breakpoints to highest address over current instruction to break, if called
			Breakpoint breakpoint = BreakpointManager.AddFlashBreakpoint (Cpu8052.AddressOverInstruction & 0xffff);
			allBreakpointsToDeleteOnBreak.Add (breakpoint);
			breakpoint = BreakpointManager.AddFlashBreakpoint ((Cpu8052.AddressOverInstruction & 0xffff) + 0x10000);
			allBreakpointsToDeleteOnBreak.Add (breakpoint);

			//Run
			Run ();
		}

		/// <summary>Perform a Step-Out</summary>
		static void StepOut ()
		{
			Debugger.Log (0, "Simulation", "--STEPOUT--\n");
			Run ();
			// This must follow Run, which clears breakWhenSPBelowActive. The 8052 stack grows
			// upward, so SP drops below this value once the current routine returns.
			breakWhenSPBelow = Cpu8052.Sp;
			breakWhenSPBelowActive = true;
		}

		/// <summary>Perform a Step-Into</summary>
		static void StepInto ()
		{
			Debugger.Log (0, "Simulation", "--STEPINTO--\n");

			//Add flash breakpoints to both possible destination addresses
			Breakpoint breakpoint = BreakpointManager.AddFlashBreakpoint (Cpu8052.AddressIntoInstruction & 0xffff);
			allBreakpointsToDeleteOnBreak.Add (breakpoint);
			breakpoint = BreakpointManager.AddFlashBreakpoint ((Cpu8052.AddressIntoInstruction & 0xffff) + 0x10000);
			allBreakpointsToDeleteOnBreak.Add (breakpoint);

			//And to highest address over current instruction to break, if called
			breakpoint = BreakpointManager.AddFlashBreakpoint (Cpu8052.AddressOverInstruction & 0xffff);
			allBreakpointsToDeleteOnBreak.Add (breakpoint);
			breakpoint = BreakpointManager.AddFlashBreakpoint ((Cpu8052.AddressOverInstruction & 0xffff) + 0x10000);
			allBreakpointsToDeleteOnBreak.Add (breakpoint);

			//Run
			Run ();

		}

		/// <summary>Perform a Run ("Simulation State = RUNNING").</summary>
		static void Run ()
		{
			// The menu text changes later on the window thread, but the flag takes effect at once.
			MainForm.OnWindowThread (delegate { MainForm.SimulationStateMenu.Text = "[RUNNING]"; });
			isRunning = true;
			breakWhenSPBelowActive = false;
		}

		/// <summary>Runs the simulation for one crystal cycle, if we are not at a breakpoint or on conditional breakpoint.
		/// Returns true if it broke (logical break).</summary>
		public static bool ExecuteOneCrystalCycleOrUntilBreakpoint()
		{
			//Execute one.  Setup for breakpoint check...
			ExecuteOneCrystalCycle ();

			//Check for breakpoint
			if (Cpu8052.MayBreak)
			{
				if (ActiveBreakpointHere)
					return true;

				// This is strictly less than, so an equal SP does not break.
				if (breakWhenSPBelowActive && Cpu8052.Sp < breakWhenSPBelow)
					return true;
			}

			return false;
		}

		/// <summary>Returns true if a breakpoint is active at this location.</summary>
		public static bool ActiveBreakpointHere
		{
			get
			{
				// Flash addresses have 17 bits. Example: Pc 0x1234 with A16 set gives 0x11234.
				Breakpoint breakpoint = Flash.ActiveBreakpointAt (Cpu8052.Pc + (Flash.A16 ? 0x10000 : 0));
				if (breakpoint != null)
					return true;
				return false;
			}
		}


		/// <summary>Passes through to Xilinx and 8052.ExecuteOneCrystalCycle.</summary>
		public static void ExecuteOneCrystalCycle ()
		{
			// The count goes up before the devices run, so it includes the cycle being executed.
			cycleNumber++;
			Xilinx.ExecuteOneCrystalCycle ();
			Cpu8052.ExecuteOneCrystalCycle ();
		}

		/// <summary>Returns the cycle number of the simulation.</summary>
		public static UInt64 CycleNumber
		{
			get
			{
				return cycleNumber;
			}
		}
	}
}
