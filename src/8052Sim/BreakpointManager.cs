namespace _8052Sim
{
	/// <summary>
	/// Makes and removes the breakpoints that Flash keeps.
	/// </summary>
	public class BreakpointManager
	{
		public static Breakpoint AddFlashBreakpoint(int address)
		{
			Breakpoint breakpoint = new Breakpoint(address);
			Flash.AddBreakpoint(breakpoint);
			return breakpoint;
		}

		/// <summary>
		/// Removes only the first breakpoint listed at this linear address, and does nothing when
		/// there is none.
		/// </summary>
		public static void RemoveBreakpoint(int address)
		{
			Breakpoint breakpoint = Flash.BreakpointAt(address);
			if (breakpoint != null)
				Flash.DestroyBreakpoint(breakpoint);
		}
	}
}
