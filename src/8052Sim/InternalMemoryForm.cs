/*
 * Shows the 256 bytes read through GetInternalRam as 16 hex lines of 16 bytes, addressed 00
 * through F0.
 */
namespace _8052Sim
{
	/// <summary>The 256 bytes of internal RAM.</summary>
	public class InternalMemoryForm : ListWindowForm
	{
		public InternalMemoryForm() : base("Internal Memory", 400, 240)
		{
		}

		protected override string[] Lines()
		{
			return HexDump(256, "X2", Cpu8052.GetInternalRam);
		}
	}
}
