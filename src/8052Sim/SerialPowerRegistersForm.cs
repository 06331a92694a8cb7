namespace _8052Sim
{
	/// <summary>The serial port control and power control registers.</summary>
	public class SerialPowerRegistersForm : ListWindowForm
	{
		/// <summary>
		/// The window is sized for its two lines.
		/// </summary>
		public SerialPowerRegistersForm() : base("Serial/Power Registers", 160, 40)
		{
		}

		protected override string[] Lines()
		{
			// not SBUF: reading it takes a typed character from the terminal
			return new string[] {
				Register("SCON", Cpu8052.Scon),
				Register("PCON", Cpu8052.Pcon)};
		}
	}
}
