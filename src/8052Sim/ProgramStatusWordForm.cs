/*
 * Shows PSW in hex, then one line per named flag with its bit shifted down to 0 or 1. Bit 1 gets
 * no line.
 */
namespace _8052Sim
{
	/// <summary>The program status word and its flags.</summary>
	public class ProgramStatusWordForm : ListWindowForm
	{
		public ProgramStatusWordForm() : base("Program Status Word", 160, 120)
		{
		}

		protected override string[] Lines()
		{
			byte psw = Cpu8052.Psw;
			return new string[] {
				Register("PSW", psw),
				Flag("CY", psw, 7),
				Flag("AC", psw, 6),
				Flag("F0", psw, 5),
				Flag("RS1", psw, 4),
				Flag("RS0", psw, 3),
				Flag("OV", psw, 2),
				Flag("P", psw, 0)};
		}

		/// <summary>
		/// For example, PSW 0x18 shows RS1 as 1 and RS0 as 1 (register bank 3), and every other
		/// flag as 0.
		/// </summary>
		private static string Flag(string name, byte psw, int bit)
		{
			return name.PadRight(6) + ((psw >> bit) & 1);
		}
	}
}
