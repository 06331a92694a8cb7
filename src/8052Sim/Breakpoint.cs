namespace _8052Sim
{
	/// <summary>
	/// A breakpoint at a flash address (+ 0x10000 in bank 1).
	/// </summary>
	public class Breakpoint
	{
		private int address;
		private bool isActive;

		/// <summary>
		/// A new breakpoint is always active; nothing here ever clears IsActive.
		/// </summary>
		public Breakpoint(int _address)
		{
			address = _address;
			isActive = true;
		}

		public int Address
		{
			get
			{
				return address;
			}
		}

		public bool IsActive
		{
			get
			{
				return isActive;
			}
		}
	}
}
