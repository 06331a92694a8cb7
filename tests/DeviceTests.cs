/*
 * Exercises external data memory, the STA013 acknowledge and the IDE disk. The first two tests
 * load tiny programs onto the shared Board and step them, while the IDE test sets the device
 * registers directly.
 */
using System;
using System.IO;
using Xunit;

namespace _8052Sim.Tests
{
	/// <summary>External memory and the board's devices as the CPU and the IDE registers reach them.</summary>
	[Collection("Board")]
	public class DeviceTests
	{
		[Fact]
		public void MovxWritesAndReadsTheDramPages()
		{
			Board.Load(
				"0000: 90 1A 34   ; MOV DPTR,#1A34",
				"0003: 74 5A F0   ; MOV A,#5A, MOVX @DPTR,A",
				"0006: 90 F0 01   ; MOV DPTR,#F001",
				"0009: E0         ; MOVX A,@DPTR");
			// Address 0xF001 is page 0xF (0xF001 >> 12), offset 0x001 (0xF001 & 0xFFF), so the
			// final MOVX reads this preloaded 0xC3.
			Dram.GetPageNumber(0xF).WriteByte(0x001, 0xC3);
			Board.Step(5);
			// The earlier write to 0x1A34 landed in page 0x1 at offset 0xA34.
			Assert.Equal(0x5A, Dram.GetPageNumber(0x1).ReadByte(0xA34));
			Assert.Equal(0xC3, Cpu8052.Acc);
			Board.UI(MainForm.dramMemoryForm.CaptureState);
			Assert.StartsWith("1A30: 00 00 00 00 5A", Board.Lines(MainForm.dramMemoryForm)[0x1A3]);
		}

		[Fact]
		public void Sta013AcknowledgesOnTheNinthClockUntilP12ResetsIt()
		{
			Board.Load(
				"0000: 75 90 FF   ; MOV P1,#FF",
				"0003: A2 91      ; MOV C,P1.1",
				"0005: C2 91      ; CLR P1.1: START",
				"0007: C2 90      ; CLR P1.0",
				"0009: 7F 08      ; MOV R7,#8",
				"000B: D2 90 C2 90; SETB P1.0, CLR P1.0: a data bit",
				"000F: DF FA      ; DJNZ R7,000B",
				"0011: D2 91      ; SETB P1.1: release SDA",
				"0013: D2 90      ; SETB P1.0: the ninth clock",
				"0015: A2 91      ; MOV C,P1.1",
				"0017: C2 92      ; CLR P1.2: reset",
				"0019: A2 91      ; MOV C,P1.1");
			// No START has been seen yet, so SDA reads back as driven, which is high.
			Board.Step(2);
			Assert.True(Cpu8052.Psw_C);
			// After the START, eight rising clocks bring the count to 8, and the ninth rising
			// clock makes it 9. I2CAck then pulls SDA low, so C reads false.
			Board.RunTo(0x0017);
			Assert.False(Cpu8052.Psw_C);
			// The test expects SDA to read high again once CLR P1.2 has run.
			Board.Step(2);
			Assert.True(Cpu8052.Psw_C);
		}

		[Fact]
		public void IdeReadsASectorWordByWordAndTheAbsentSlaveReadsZero()
		{
			string dir = Path.Combine(Path.GetTempPath(), "8052Sim-" + Guid.NewGuid());
			Directory.CreateDirectory(dir);
			// Three sectors, where i / 512 adds the sector number so the same offset differs from
			// sector to sector.
			byte[] image = new byte[3 * 512];
			for (int i = 0; i < image.Length; i++)
				image[i] = (byte)(i * 7 + i / 512);
			File.WriteAllBytes(Path.Combine(dir, "TravelStar20Gig.image"), image);
			Environment.CurrentDirectory = dir;
			Ide.Startup();

			// With a low nibble of 0 and sector number 2, the LBA is 2, so the data starts at byte
			// 1024 of the image.
			Ide.DeviceHeadRegister = 0xE0;
			Ide.SectorCountRegister = 1;
			Ide.SectorNumberRegister = 2;
			Ide.CylinderLowRegister = 0;
			Ide.CylinderHighRegister = 0;
			Ide.CommandRegister = 0x20;
			// The loop reads 256 words; DRQ stays up until the last word is taken.
			for (int i = 1024; i < 1536; i += 2)
			{
				Assert.Equal(0x58, Ide.AlternateStatusRegister);
				Assert.Equal(image[i] + image[i + 1] * 256, Ide.PIO);
			}
			Assert.Equal(0x50, Ide.AlternateStatusRegister);

			// Bit 4 selects the slave. The test expects it to be absent, so its status and PIO
			// both read 0.
			Ide.DeviceHeadRegister = 0xF0;
			Ide.CommandRegister = 0x20;
			Assert.Equal(0, Ide.AlternateStatusRegister);
			Assert.Equal(0, Ide.PIO);
		}
	}
}
