namespace _8052Sim
{
	/// <summary>
	/// One 4KB page of the Dram
	/// </summary>
	public class PageOfDram
	{
		/// <summary>
		/// Offsets outside 0 to 4095 throw IndexOutOfRangeException.
		/// </summary>
		private byte[] bytes = new byte[4096];

		/// <summary>Page number pageIndex of the Dram.</summary>
		public PageOfDram( ushort pageIndex)
		{
		}

		public byte ReadByte( int offset)
		{
			return bytes[offset];
		}

		public void WriteByte( int offset, byte val)
		{
			bytes[offset] = val;
		}
	}
}
