/*
 * Shows the six timer/counter registers as name-and-hex lines, read from the CPU each time the
 * window captures state. For example, TMOD = 0x31 appears as "TMOD  31".
 */
namespace _8052Sim
{
	/// <summary>The timer/counter registers.</summary>
	public class TimerCounterRegistersForm : ListWindowForm
	{
		public TimerCounterRegistersForm() : base("Timer/Counter Registers", 160, 100)
		{
		}

		protected override string[] Lines()
		{
			return new string[] {
				Register("TCON", Cpu8052.Tcon),
				Register("TMOD", Cpu8052.Tmod),
				Register("TH0", Cpu8052.Th0),
				Register("TL0", Cpu8052.Tl0),
				Register("TH1", Cpu8052.Th1),
				Register("TL1", Cpu8052.Tl1)};
		}
	}
}
