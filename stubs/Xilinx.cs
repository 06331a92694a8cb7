// Stand-in for the board's Xilinx FPGA (a device, not simulated): it takes the
// configuration bits that the 8052 clocks into it over P1 and does nothing with
// them; its interrupt line INT0 stays low.
namespace _8052Sim
{
	public class Xilinx
	{
		static public bool INT0
		{
			get
			{
				return false;
			}
		}

		static public void HardReset()
		{
		}

		static public void Data( bool state)
		{
		}

		static public void Clock( bool state)
		{
		}

		static public void ExecuteOneCrystalCycle()
		{
		}
	}
}
