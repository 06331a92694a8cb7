namespace _8052Sim
{
	/// <summary>The external data space as the 8052 sees it (MOVX).</summary>
	public class DramMemoryForm : ListWindowForm
	{
		public DramMemoryForm() : base("DRAM Memory (XRAM)", 420, 240)
		{
		}

		protected override string[] Lines()
		{
			// Dumps all 64K external addresses, reading each through XRam.ReadByte.
			return HexDump(0x10000, "X4", address => XRam.ReadByte((ushort)address));
		}
	}
}
