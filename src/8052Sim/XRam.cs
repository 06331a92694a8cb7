namespace _8052Sim
{
	/// <summary>
	/// The external data space (MOVX) as the 8052 sees it:
	/// address a is byte a&amp;0xFFF of Dram page a&gt;&gt;12.
	/// </summary>
	public class XRam
	{
		static PageOfDram PageOf( ushort address)
		{
			return Dram.GetPageNumber( (ushort)(address>>12));
		}

		static public bool IsLegalAddress( ushort address)
		{
			// Holds only if Dram gives a page for address>>12. The read and write methods use the
			// page without checking, so test this first.
			return PageOf( address) != null;
		}

		static public byte ReadByte( ushort address)
		{
			return PageOf( address).ReadByte( address&0xfff);
		}

		static public ushort ReadWord( ushort address)
		{
			// Little-endian. The ushort cast wraps 0xFFFF+1 to 0, and 0x1FFF+1 reads from the next
			// page.
			return (ushort)(ReadByte( address) + ReadByte( (ushort)(address+1))*256);
		}

		static public ulong ReadLong( ushort address)
		{
			return ReadWord( address) + ((ulong)ReadWord( (ushort)(address+2))<<16);
		}

		static public void WriteByte( ushort address, byte val)
		{
			PageOf( address).WriteByte( address&0xfff, val);
		}
	}
}
