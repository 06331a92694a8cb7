// Stand-in for the board's STA013 MP3 decoder (a device, not simulated): it only
// follows the I2C bus on P1.0 (SCL) and P1.1 (SDA) and acknowledges every byte
// sent after a START by pulling SDA low on the ninth SCL clock.
namespace _8052Sim
{
	public class Sta013
	{
		static bool wasScl = true;
		static bool wasSda = true;
		static bool started = false;
		static int clocksOfByte = 0;

		static public void HardReset()
		{
			wasScl = wasSda = true;
			started = false;
			clocksOfByte = 0;
		}

		static public void I2CState( bool scl, bool sda)
		{
			if( wasScl && scl && wasSda && !sda)
			{
				// START
				started = true;
				clocksOfByte = 0;
			}
			else if( wasScl && scl && !wasSda && sda)
			{
				// STOP
				started = false;
			}
			else if( !wasScl && scl)
			{
				// rising SCL: 8 data bits, then the acknowledge clock
				clocksOfByte++;
			}
			else if( wasScl && !scl && clocksOfByte == 9)
			{
				clocksOfByte = 0;
			}
			wasScl = scl;
			wasSda = sda;
		}

		/// <summary>SDA as the 8052 reads it, given SDA as it drives it.</summary>
		static public bool I2CAck( bool sda)
		{
			if( started && (clocksOfByte == 9 || (clocksOfByte == 8 && !wasScl)))
				return false;
			return sda;
		}
	}
}
