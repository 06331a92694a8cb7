/*
 * Builds a one-line watch-list text for a symbol by reading its current value from XRam, from
 * internal RAM or as a bit, chosen by a case-insensitive match on the segment name. Each ToString
 * call compares its text with the one from the previous call and prefixes "***" when it differs or
 * three spaces when it is the same.
 */
namespace _8052Sim
{
	using System;

	/// <summary>A symbol for the watch list...</summary>
	public class SymbolObject
	{
		string segmentName;
		string	name;
		UInt16 address;
		UInt16 sizeInBytes;
		/// <summary>
		/// Text from the previous ToString call; it starts null, so the first call always gets the
		/// "***" prefix.
		/// </summary>
		string wasString;

		/// <summary>Construct it.</summary>
		public SymbolObject(string segName, string symbolName, UInt16 symbolAddress, UInt16 symbolBytes)
		{
			segmentName = segName;
			name = symbolName;
			address = symbolAddress;
			sizeInBytes = symbolBytes;
		}

		/// <summary>Update the string to take account of any changes.</summary>
		public override string ToString()
		{
			//Build first part of string
			string resultString = segmentName + ":" + address.ToString ("X4") + " " + name + " = ";

			//Add in contents
			if (string.Compare(segmentName, "XSEG",  true) == 0)  //XDATA... 
			{
				//Is it legal?
				if (XRam.IsLegalAddress (address))
				{
					// Sizes other than 1, 2 or 4 append no value, so the text ends at " = ".
					switch (sizeInBytes)
					{
						case 1 : resultString += XRam.ReadByte (address).ToString ("X2"); break;
						case 2 : resultString += XRam.ReadWord (address).ToString ("X4"); break;
						case 4 : resultString += XRam.ReadLong (address).ToString ("X8"); break;
					}
				}
				else
					resultString += "(Uninitialized DRAM Controller Page)";
			}
			else if (string.Compare(segmentName, "DSEG",  true) == 0) //DATA...
			{
				switch (sizeInBytes)
				{
					case 1 : resultString += Cpu8052.GetInternalRam (address).ToString ("X2"); break;
					case 2 :
						// Little-endian: the byte at address is the low byte, so bytes 0x34 then
						// 0x12 give 0x1234.
						UInt16 result16 = (UInt16)(Cpu8052.GetInternalRam (address) + 
							Cpu8052.GetInternalRam (address + 1) * 0x100);
						resultString += result16.ToString ("X4");
						break;
					case 4 :
						UInt64 result32 = Cpu8052.GetInternalRam (address) + 
							((UInt64) Cpu8052.GetInternalRam (address + 1) << 8) + 
							((UInt64) Cpu8052.GetInternalRam (address + 2) << 16) +
							((UInt64) Cpu8052.GetInternalRam (address + 3) << 24);
						resultString += result32.ToString ("X8");
						break;
				}
			}
			else if (string.Compare(segmentName, "CSEG",  true) == 0) //ROMData...
			{
				// CSEG symbols return null and leave wasString unchanged.
				return null;
			}
			else if (string.Compare(segmentName, "BSEG",  true) == 0) //BitData...
			{
				// The address is cast to Byte, so only its low 8 bits select the bit.
				resultString += Cpu8052.GetBit ((Byte) address) ? "TRUE" : "false";
			}

			//Look for change...
			if (string.Compare(resultString, wasString) == 0)
				return "   " + resultString;
			else
			{
				wasString = resultString;
				return "***" + resultString;
			}
		}

		/// <summary>Is it me?</summary>
		public bool IsSymbol(string _name)
		{
			return (string.Compare(_name, name, true) == 0);
		}

		/// <summary>Returns symbol address.</summary>
		public UInt16 Address
		{
			get
			{
				return address;
			}
		}

		/// <summary>Returns size in bytes.</summary>
		public UInt16 SizeInBytes
		{
			get
			{
				return sizeInBytes;
			}
		}

	}

}
