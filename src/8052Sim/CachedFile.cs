namespace _8052Sim
{
	/// <summary>
	/// The lines of a source file, and the flash address (and bank) of each line.
	/// Line numbers are 1-based.
	/// </summary>
	public class CachedFile
	{
		private string[] lines;
		private object[] addressOfLine;
		private bool[] segmentOfLine;

		public CachedFile(string[] _lines)
		{
			lines = _lines;
			// One extra slot lets 1-based line numbers index directly; slot 0 stays unused.
			addressOfLine = new object[lines.Length + 1];
			segmentOfLine = new bool[lines.Length + 1];
		}

		public string[] Lines
		{
			get
			{
				return lines;
			}
		}

		/// <summary>
		/// A later call for the same line overwrites both its address and its bank.
		/// </summary>
		public void AssignAddressOfLine(int line, ushort address, bool a16)
		{
			addressOfLine[line] = address;
			segmentOfLine[line] = a16;
		}

		/// <summary>The boxed ushort address of the line, or null where it has none.</summary>
		public object AddressOfLine(int line)
		{
			return addressOfLine[line];
		}

		/// <summary>The flash bank (A16) of the line's address.</summary>
		public bool SegmentOfLine(int line)
		{
			return segmentOfLine[line];
		}
	}
}
