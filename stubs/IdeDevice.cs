// Stand-in for an IDE disk (a device, not simulated): it only answers
// READ SECTORS (0x20) from an image file, LBA addressed, 512-byte sectors,
// the data handed out a little-endian word at a time through PIO.
// A device with no image name is absent and reads 0.
using System.IO;

namespace _8052Sim
{
	public class IdeDevice
	{
		string imageFile;
		byte deviceHead;
		byte sectorNumber;
		byte cylinderLow;
		byte cylinderHigh;
		byte sectorCount;
		byte[] data = new byte[0];
		int dataIndex = 0;

		public IdeDevice( bool isSlave, string _imageFile)
		{
			imageFile = _imageFile;
		}

		public byte DeviceHeadRegister
		{
			set
			{
				deviceHead = value;
			}
		}

		public byte SectorNumberRegister
		{
			set
			{
				sectorNumber = value;
			}
		}

		public byte CylinderLowRegister
		{
			set
			{
				cylinderLow = value;
			}
		}

		public byte CylinderHighRegister
		{
			set
			{
				cylinderHigh = value;
			}
		}

		public byte SectorCountRegister
		{
			set
			{
				sectorCount = value;
			}
		}

		public byte IdeFeatureRegister
		{
			set
			{
			}
		}

		public byte CommandRegister
		{
			set
			{
				if( value == 0x20 && imageFile != "")
					ReadSectors();
			}
		}

		/// <summary>0x58 (ready, DRQ) while read data waits in PIO, else 0x50 (ready).</summary>
		public byte AlternateStatusRegister
		{
			get
			{
				if( imageFile == "")
					return 0;
				return (byte)(dataIndex < data.Length ? 0x58 : 0x50);
			}
		}

		public ushort PIO
		{
			get
			{
				if( dataIndex >= data.Length)
					return 0;
				ushort word = (ushort)(data[dataIndex] + data[dataIndex+1]*256);
				dataIndex += 2;
				return word;
			}
		}

		void ReadSectors()
		{
			long lba = ((deviceHead&0x0f)<<24) + (cylinderHigh<<16) + (cylinderLow<<8) + sectorNumber;
			data = new byte[(sectorCount == 0 ? 256 : sectorCount) * 512];
			dataIndex = 0;
			using( FileStream image = new FileStream( imageFile, FileMode.Open, FileAccess.Read))
			{
				image.Seek( lba*512, SeekOrigin.Begin);
				image.Read( data, 0, data.Length);
			}
		}
	}
}
