/*
 * Routes IDE register accesses to one of two IdeDevice objects: device 0 is built from an image
 * file, device 1 with an empty name, and Startup selects device 0. Writing the device/head
 * register picks the target by bit 4 before forwarding the value, and every other register access
 * goes to that current device. HardReset only writes a debugger log line.
 */
using System.Windows.Forms;
using System.Diagnostics;

namespace _8052Sim
{
	public class Ide
	{
		static IdeDevice[] device = new IdeDevice[2];
		static IdeDevice currentDevice;
		
		static public void Startup()
		{
			device[0] = new IdeDevice( false, "TravelStar20Gig.image");
			device[1] = new IdeDevice( true, "");
			
			HardReset();
			
			currentDevice = device[0];
		}
		
		static public void HardReset()
		{
			Debugger.Log(0, "IDE", "Ide - Hard Reset\n");
		}
		
		static public byte DeviceHeadRegister
		{
			set
			{
				// E.g. 0xA0 selects device 0 and 0xB0 selects device 1; the same byte is then
				// handed to the chosen device.
				if( (value&(1<<4))==0)
					currentDevice = device[0];
				else
					currentDevice = device[1];

				currentDevice.DeviceHeadRegister = value;
			}
		}
		
		static public byte AlternateStatusRegister
		{
			get
			{
				return currentDevice.AlternateStatusRegister;
			}
		}
		
		static public byte SectorNumberRegister
		{
			set
			{
				currentDevice.SectorNumberRegister = value;
			}
		}
		
		static public byte CylinderLowRegister
		{
			set
			{
				currentDevice.CylinderLowRegister = value;
			}
		}
		
		static public byte CylinderHighRegister
		{
			set
			{
				currentDevice.CylinderHighRegister = value;
			}
		}

		static public byte SectorCountRegister
		{
			set
			{
				currentDevice.SectorCountRegister = value;
			}
		}
				
		static public byte IdeFeatureRegister
		{
			set
			{
				currentDevice.IdeFeatureRegister = value;
			}
		}
		
		static public byte CommandRegister
		{
			set
			{
				currentDevice.CommandRegister = value;
			}
		}

		static public ushort PIO
		{
			get
			{
				return currentDevice.PIO;
			}
		}
	}
}
