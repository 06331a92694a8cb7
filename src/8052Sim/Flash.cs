/*
 * Builds a simulated 8052 code memory of two 64 KB banks from assembler listings, linker map files
 * and an Intel HEX image, and keeps a list of breakpoints for each address. Startup must run
 * first. It allocates every cell, then for each bank sets A16, scans that bank's map file (which
 * scans every listing it names) and a shared listing, and finally loads the HEX image to fill the
 * bytes that no listing supplied. Listing parsing shares static state between ParseRstLine, the
 * TryParse methods and Burn: the current file, line number, address and A16. Readers place bank-1
 * addresses 0x10000 higher in one flat array.
 */
#region Using directives

using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text.RegularExpressions;

#endregion

namespace _8052Sim
{
	public class Flash
	{
		#region Fields
		
		#region Internal
		
		private const string dec = "[0-9]+";
		private const string module = "[a-zA-Z0-9]+";
		private const string symbol = "[a-zA-Z0-9_]+";
		private const string segmentName = "[a-zA-Z0-9_]+";
		private const string segmentModes = "[a-zA-Z0-9_,]+";
		private const string hex = "[0-9a-fA-F]";
		private const string hex8 = "[0-9a-fA-F]{2}";
		private const string hex16 = "[0-9a-fA-F]{4}";
		private const string formattedHex16 = @"(0x|\$)[0-9a-fA-F]{4}";
		private const string formattedHex = @"(0x|\$)[0-9a-fA-F]+";
		private const string textLabel = "[a-zA-Z0-9_]+";
		/// <summary>
		/// These fragments are combined into the listing-line patterns below. A label is either a
		/// local label such as 12$ or a plain identifier, and scope is one or two colons.
		/// </summary>
		private const string localLabel = @"[0-9]+[\$]";
		private const string label = "(" + localLabel + "|" + textLabel + ")";
		private const string scope = "[:][:]?";
		private const string hexOrDec = "((0x|\\$)[0-9a-fA-F]+|[0-9]+)";
		private const string comment = ";.*";

        /// <summary>
        /// The address the next listing byte is burned to. It is valid only while hasCurrentAddress
        /// is set: ScanRstFile clears that flag at the start of each file, and any assignment
        /// through CurrentAddress sets it.
        /// </summary>
        private static int currentAddress;
        private static bool hasCurrentAddress;
        private static string currentFilename;
        private static int currentLineNumber;
		/// <summary>
		/// Bank selector used while parsing listings: true sends burns and line-address records to
		/// the second 64 KB bank.
		/// </summary>
		public static bool a16 = false;

		#endregion Internal
		
		#region Private
		
		/// <summary>
		/// Matches a map-file line that names a linked module as path.rel, followed by a tab and a
		/// bracketed field. The captured path gets .rst appended to find its listing.
		/// </summary>
		private static System.Text.RegularExpressions.Regex regexScanMapFileModule = new System.Text.RegularExpressions.Regex(@"^(?<file>[\w\./\\]+).rel[\t]\[\s+\w*\s*\]$", RegexOptions.Compiled);
		/// <summary>
		/// Segment header in the map: a name ending in SEG, then a four-digit hex start and size,
		/// then '='.
		/// </summary>
		private static System.Text.RegularExpressions.Regex regexScanMapFileXSEG = new System.Text.RegularExpressions.Regex(@"^(?<segment>.SEG)\s+(?<startAddress>\w\w\w\w)\s+(?<size>\w\w\w\w)\s+=", RegexOptions.Compiled);
		/// <summary>
		/// Symbol-line patterns, one per memory space, chosen by segment name in ScanMapFile: 0 for
		/// BSEG with a 0B: prefix, 1 for CSEG with 0C:, 2 for DSEG with no prefix, 3 for XSEG with
		/// 0D:.
		/// </summary>
		private static System.Text.RegularExpressions.Regex[] regexScanMapFileSymbol = {
			new System.Text.RegularExpressions.Regex(@"^\s+0B:(?<addr>\w\w\w\w)\s+(?<symbol>\w+)", RegexOptions.Compiled),
			new System.Text.RegularExpressions.Regex(@"^\s+0C:(?<addr>\w\w\w\w)\s+(?<symbol>\w+)", RegexOptions.Compiled),
			new System.Text.RegularExpressions.Regex(@"^\s+(?<addr>\w\w\w\w)\s+(?<symbol>\w+)", RegexOptions.Compiled),
			new System.Text.RegularExpressions.Regex(@"^\s+0D:(?<addr>\w\w\w\w)\s+(?<symbol>\w+)", RegexOptions.Compiled)
		};
		private static System.Text.RegularExpressions.Regex regexScanMapFileHexadecimal = new System.Text.RegularExpressions.Regex(@"^Hexadecimal", RegexOptions.Compiled);
		
		/// <summary>
		/// Directive lines have no address column, so their line number follows 25 to 30 spaces.
		/// Addressed lines start with three spaces and a four-digit hex address.
		/// </summary>
		private static System.Text.RegularExpressions.Regex regexParseModule = new System.Text.RegularExpressions.Regex("^[ ]{25}" + @"[ ]{0,5}(?<lineNumber>" + dec + ")[ \t]+" + @".module[ \t]+(?<module>" + module + ")$",  RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex regexParseGlobl = new System.Text.RegularExpressions.Regex("^[ ]{25}" + @"[ ]{0,5}(?<lineNumber>" + dec + ")[ \t]+.globl[ \t]+(?<symbol>" + symbol + ")$",  RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex regexParseArea = new System.Text.RegularExpressions.Regex("^[ ]{25}" + @"[ ]{0,5}(?<lineNumber>" + dec + ")[ \t]+" + @".area[ \t]+(?<segmentName>" + segmentName + ")[ \t]+[(](?<segmentModes>" + segmentModes + ")[)]$",  RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex regexParseOrg = new System.Text.RegularExpressions.Regex(@"^[ ]{3}(?<address>" + hex16 + ")" + "[ \t]+" + @"(?<lineNumber>" + dec + ")" + @"[ \t]+.org[ \t]+",  RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex regexParseSymbolEqualsValue = new System.Text.RegularExpressions.Regex(@"^[ ]{20}(?<hex16>" + hex16 + ")" + "[ \t]+" + @"(?<lineNumber>" + dec + ")" + @"[ \t]+(?<symbol>" + symbol + @")[ \t]+=",  RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex regexParseLabel = new System.Text.RegularExpressions.Regex(@"^[ ]{3}(?<address>" + hex16 + ")" + "[ \t]+" + @"(?<lineNumber>" + dec + ")" + @"[ \t]+(?<label>" + label + ")(?<scope>" + scope + ")$" ,  RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex regexParseDS = new System.Text.RegularExpressions.Regex(@"^[ ]{3}(?<address>" + hex16 + ")" + "[ \t]+" + @"(?<lineNumber>" + dec + ")" + @"[ \t]+.ds[ \t]+(?<count>" + hexOrDec + ")$" ,  RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex regexParseEmptyLine = new System.Text.RegularExpressions.Regex(@"^[ ]{25}[ ]{0,5}(?<lineNumber>" + dec + @")$",  RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex regexParseData = new System.Text.RegularExpressions.Regex(@"^[ ]{3}(?<address>" + hex16 + @")" + @"[ ](?<instructionByte1>" + hex8 + @")" + "([ ](?<instructionByte2>" + hex8 + "))?"  + "([ ](?<instructionByte3>" + hex8 + "))?"  + "([ ](?<instructionByte4>" + hex8 + "))?"  + "([ ](?<instructionByte5>" + hex8 + "))?"  + "([ ](?<instructionByte6>" + hex8 + "))?" + "" + @"[ \t]+(?<lineNumber>" + dec + @")",  RegexOptions.Compiled);
		/// <summary>
		/// A continuation line starts with eight spaces, so its bytes sit under the first byte
		/// column of a data line (3 spaces, 4 address digits, 1 space). It carries more bytes of
		/// the same statement with no address.
		/// </summary>
		private static System.Text.RegularExpressions.Regex regexParseContinuedData = new System.Text.RegularExpressions.Regex(@"^[ ]{8}" + @"(?<instructionByte1>" + hex8 + @")" + "([ ](?<instructionByte2>" + hex8 + "))?"  + "([ ](?<instructionByte3>" + hex8 + "))?"  + "([ ](?<instructionByte4>" + hex8 + "))?"  + "([ ](?<instructionByte5>" + hex8 + "))?"  + "([ ](?<instructionByte6>" + hex8 + "))?" + "$",  RegexOptions.Compiled);

		private static System.Text.RegularExpressions.Regex regexHexToValue = new System.Text.RegularExpressions.Regex(@"^(0x|\$)(?<digits>[0-9a-fA-F]+)$", RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex regexDecToValue = new System.Text.RegularExpressions.Regex("^" + dec + "$", RegexOptions.Compiled);
		
		/// <summary>
		/// Bank for Intel HEX data records: false (bank 0) until an extended segment record selects
		/// bank 1.
		/// </summary>
		private static bool hexReaderCurrentSegment = false;
		/// <summary>
		/// The listing being parsed, set for each line by ParseRstLine so the TryParse methods can
		/// record each line's address in it.
		/// </summary>
		private static CachedFile currentCachedFile = null;
		/// <summary>
		/// Flat code memory of 0x20000 cells: the index is the address for bank 0 and the address
		/// plus 0x10000 for bank 1. Elements stay null until Startup fills them.
		/// </summary>
		private static FlashByte[] code = new FlashByte[2 * (1 << 16)];
		/// <summary>
		/// One breakpoint list per flat code index, using the same bank layout as code.
		/// </summary>
		private static System.Collections.ArrayList[] breakpoints = new System.Collections.ArrayList[2 * (1 << 16)];

		#endregion Private
		
		#endregion Fields
		
		#region Methods
		
		#region Public

		public static bool A16
		{
			get
			{
				return a16;
			}
			set
			{
				a16 = value;
			}
		}
		
		/// <summary>
		/// Returns the listing file that burned the byte at this address in the chosen bank. It is
		/// null for bytes that came from the HEX image or were never burned.
		/// </summary>
		public static string RstSourceFile(ushort flashOffset, bool a16)
		{
			return code[flashOffset + (a16 ? (1 << 16) : 0)].SourceFile;
		}
		
		/// <summary>
		/// Returns the listing line number of the byte, which is 0 for bytes from the HEX image or
		/// never burned.
		/// </summary>
		public static int RstSourceFileLineNumber(ushort flashOffset, bool a16)
		{
			return code[flashOffset + (a16 ? (1 << 16) : 0)].SourceFileLineNumber;
		}
		
		public static byte GetByte(ushort address, bool a16)
		{
			return code[address + (a16 ? (1 << 16) : 0)].Value;
		}
		
		/// <summary>
		/// Little-endian: the byte at address is the low half, so bytes 0x34 then 0x12 give 0x1234.
		/// </summary>
		public static ushort GetWord(ushort address, bool a16)
		{
			return (ushort)(code[address + (a16 ? (1 << 16) : 0)].Value + code[address + (a16 ? (1 << 16) : 0) + 1].Value * 256);
		}
		
		/// <summary>
		/// Four bytes, least significant first: bytes 01 02 03 04 give 0x04030201.
		/// </summary>
		public static ulong GetLong(ushort address, bool a16)
		{
			return code[address + (a16 ? (1 << 16) : 0)].Value + ((ulong)code[address + (a16 ? (1 << 16) : 0) + 1].Value << 8) + ((ulong)code[address + (a16 ? (1 << 16) : 0) + 2].Value << 16) + ((ulong)code[address + (a16 ? (1 << 16) : 0) + 3].Value << 24);
		}
		
		/// <summary>
		/// Indexes the flat array directly, so callers pass 0 to 0x1FFFF with bank-1 addresses
		/// already raised by 0x10000.
		/// </summary>
		public static byte GetByteLinear(int rawFlashOffset)
		{
			return code[rawFlashOffset].Value;
		}
		
		public static void Startup()
		{
			// 2 << 16 is 0x20000, the same length as both arrays, so every cell and breakpoint
			// list exists before any scan touches them.
			for(int i = 0 ; i < (2 << 16) ; i++)
				code[i] = new FlashByte();
			for(int i = 0 ; i < (2 << 16) ; i++)
				breakpoints[i] = new System.Collections.ArrayList();
			// A16 is set before each bank's scans because ScanRstFile burns into whichever bank
			// A16 selects. The shared listing is scanned once for each bank.
			A16 = false;
			ScanMapFile(MainForm.SourceFileMenu, "Code\\Main\\Segment0\\Main0.map");
			currentFilename = SlashToBackslash("Code/PaulMon2/pm2_mp3.rst");
			ScanRstFile(FileCache.TheCachedFile(currentFilename));
			A16 = true;
			ScanMapFile(MainForm.SourceFileMenu, "Code\\Main\\Segment1\\Main1.map");
			currentFilename = SlashToBackslash("Code/PaulMon2/pm2_mp3.rst");
			ScanRstFile(FileCache.TheCachedFile(currentFilename));
			AddFileToSourceMenu(currentFilename);
			// The HEX image is loaded last, so it only fills cells that no listing burned and is
			// checked against the others.
			ScanHexFile("complete.hex");
		}
		
		/// <summary>
		/// Each record line is ':' followed by 10 hex digits of length, offset, type and checksum
		/// around the data, so (length − 11) / 2 gives the data byte count. For example, a
		/// 43-character line holds 16 data bytes. A regex with that many data groups is built for
		/// each line.
		/// </summary>
		private static void ScanHexFile(string filename)
		{
			string[] lines = FileCache.File(filename);
			foreach (string line in lines)
			{
				int iParamCount = (line.Length - 11) / 2;
				string g = "";
				for (int i = 0; i < iParamCount; i++)
					g += "(?<data" + i.ToString() + @">[0-9a-fA-F]{2})";
				Regex r = new Regex(@"^:(?<LoadRecLen>[0-9a-fA-F]{2})(?<Offset>[0-9a-fA-F]{4})(?<RecType>[0-9a-fA-F]{2})" + g + @"(?<ChkSum>[0-9a-fA-F]{2})$");
				Match m = r.Match(line);
				if (m.Success)
				{
					byte byLoadRecLen = byte.Parse(m.Groups["LoadRecLen"].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
					ushort usOffset = ushort.Parse(m.Groups["Offset"].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
					byte byRecType =  byte.Parse(m.Groups["RecType"].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
					byte byChkSum =  byte.Parse(m.Groups["ChkSum"].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
					byte[] byData = new byte[iParamCount];
					for (int i = 0; i < iParamCount; i++)
						byData[i] =  byte.Parse(m.Groups["data" + i.ToString()].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
					
					// Types 0 to 5 follow the Intel HEX record types; a record of any other type
					// is parsed and then ignored.
					switch (byRecType)
					{
						case 0: HexFile_HandleDataRecord(usOffset, byData); break;
						case 1: HexFile_HandleEndOfFileRecord(); break;
						case 2: HexFile_HandleExtendedSegmentRecord(byData); break;
						case 3: HexFile_HandleStartSegmentAddressRecord(); break;
						case 4: HexFile_HandleExtendedLinearAddressRecord(); break;
						case 5: HexFile_HandleStartLinearAddressRecord(); break;
					}
				}
				else
				{
					// Lines that don't fit the record layout, blank ones included, are only logged
					// to an attached debugger.
					Debugger.Log(0, "HEXFile", "Unrparsed line: [" + line + "]\n");
				}
			}
		}
		
		private static void HexFile_HandleDataRecord(ushort offset, byte[] data)
		{
			for (int i = 0; i < data.Length; i++)
			{
				FlashByte fb = code[offset + i + ((hexReaderCurrentSegment) ? (1 << 16) : 0)];
				if (fb.IsBurned)
					Debug.Assert(fb.Value == data[i]);
				else
					fb.Burn(data[i], null, 0);
			}
		}
		
		private static void HexFile_HandleEndOfFileRecord()
		{
		}
		
		/// <summary>
		/// An extended segment address of 0x1000 (data 10 00) shifts later offsets by 0x1000 × 16 =
		/// 0x10000, which is exactly bank 1. Data 00 00 returns to bank 0, and any nonzero pair
		/// selects bank 1.
		/// </summary>
		private static void HexFile_HandleExtendedSegmentRecord(byte[] data)
		{
			Debug.Assert(data[0] == 0 || data[0] == (1 << 4));
			Debug.Assert(data[1] == 0);
			hexReaderCurrentSegment = !(data[0] == 0 && data[1] == 0);
		}
		
		/// <summary>
		/// The three remaining record types are not handled: debug builds stop on the assertion and
		/// release builds ignore the record.
		/// </summary>
		private static void HexFile_HandleStartSegmentAddressRecord()
		{
			Debug.Assert(false);
		}
		
		private static void HexFile_HandleExtendedLinearAddressRecord()
		{
			Debug.Assert(false);
		}
		
		private static void HexFile_HandleStartLinearAddressRecord()
		{
			Debug.Assert(false);
		}
		
		/// <summary>
		/// Turns each '/' into '\' so that names from maps, listings and menu items have one form
		/// for string comparison.
		/// </summary>
		private static string SlashToBackslash(string text)
		{
			string t = "";
			foreach (char c in text)
			{
				if (c == '/')
					t = t + '\\';
				else
					t = t + c;
			}
			return t;
		}
		
		/// <summary>
		/// The menu item's text is the listing path, which is passed on to the source view.
		/// </summary>
		private static void ViewSourceFile_Click(System.Object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			string filename = SlashToBackslash(item.Text);
			MainForm.SourceViewJumpTo(filename);
		}
		
		/// <summary>
		/// Makes two passes over the map. The first pass takes each module line as a listing to add
		/// to the source menu and scan into the bank A16 currently selects. The second pass records
		/// global symbols with their sizes. A symbol is recorded only when the next symbol or
		/// segment header is seen, because its size is the distance to that point.
		/// </summary>
		private static void ScanMapFile(MenuItem sourceFileMenuItem, string mapFileToScan)
		{
			Match m = null;
			string[] lines = FileCache.File(mapFileToScan);
			foreach (string line in lines)
			{
				m = regexScanMapFileModule.Match(line);
				if (m.Success)
				{
					currentFilename = SlashToBackslash(m.Groups["file"].Value + ".rst");
					AddFileToSourceMenu(currentFilename);
					System.Diagnostics.Debugger.Log(0, "ScanRstFile", "Scanning file " + currentFilename + "...\n");
					ScanRstFile(FileCache.TheCachedFile(currentFilename));
				}
			}

			string segmentName = null;
			ushort baseAddress = 0;
			ushort segmentSize = 0;
			ushort currentAddress = 0;
			string currentSymbol = null;
			int currentRegexSymbol = 0;
			foreach (string line in lines)
			{
				m = regexScanMapFileXSEG.Match(line);
				if (m.Success)
				{
					// The last symbol gets the room up to the segment end. For example, a segment
					// at 0x0000 of size 0x0020 whose last symbol is at 0x0014 gives it 0x000C
					// bytes.
					if (currentSymbol != null)
						GlobalsForm.AddSymbol(segmentName, currentSymbol, currentAddress, (ushort)(baseAddress + segmentSize - currentAddress));
					segmentName = m.Groups["segment"].Value;
					baseAddress = ushort.Parse(m.Groups["startAddress"].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
					segmentSize = ushort.Parse(m.Groups["size"].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
					// A segment named other than these four keeps the previous symbol pattern.
					if (string.Compare(segmentName, "XSEG", true) == 0)
						currentRegexSymbol = 3;
					else if (string.Compare(segmentName, "DSEG", true) == 0)
						currentRegexSymbol = 2;
					else if (string.Compare(segmentName, "BSEG", true) == 0)
						currentRegexSymbol = 0;
					else if (string.Compare(segmentName, "CSEG", true) == 0)
						currentRegexSymbol = 1;
					currentSymbol = null;
				}
				else if (segmentName != null)
				{
					m = regexScanMapFileSymbol[currentRegexSymbol].Match(line);
					if (m.Success)
					{
						ushort addr = ushort.Parse(m.Groups["addr"].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
						string symbol = m.Groups["symbol"].Value;
						// For example, symbols at 0x0010 and then 0x0014 give the first one a size
						// of 4.
						if (currentSymbol != null)
							GlobalsForm.AddSymbol(segmentName, currentSymbol, currentAddress, (ushort)(addr - currentAddress));
						currentAddress = addr;
						currentSymbol = symbol;
					}
				}
				else
				{
					m = regexScanMapFileHexadecimal.Match(line);
					if (m.Success)
						segmentName = null;
				}
			}
		}

		/// <summary>
		/// Adds a menu entry for a listing unless an entry with exactly the same text
		/// (case-sensitive) exists, so repeated scans of one file add it once.
		/// </summary>
		private static void AddFileToSourceMenu(string fn)
		{
			fn = SlashToBackslash(fn);
			foreach (MenuItem i in MainForm.SourceFileMenu.MenuItems)
				if (string.Compare(i.Text, fn) == 0)
					return;
			MenuItem item = new MenuItem(fn);
			item.Click += new System.EventHandler(ViewSourceFile_Click);
			MainForm.SourceFileMenu.MenuItems.Add(item);
		}
		
		/// <summary>
		/// Parses every line of a listing in order, with 1-based line numbers. Clearing
		/// hasCurrentAddress first means a continuation line that comes before any addressed data
		/// line trips the CurrentAddress assertion instead of using the previous file's address.
		/// </summary>
		private static void ScanRstFile(CachedFile theCachedFile)
		{
			int lineNumber = 1;
			hasCurrentAddress = false;
			for (int lineIndex = 0 ; lineIndex < theCachedFile.Lines.Length ; lineIndex++)
				ParseRstLine(theCachedFile, lineNumber++);
		}
		
		/// <summary>
		/// Strips the comment, then tries each pattern in a fixed order and stops at the first
		/// match. Only data and continuation lines change state; the others are matched so they
		/// aren't reported. A line no pattern fits is logged and asserted.
		/// </summary>
		private static void ParseRstLine(CachedFile theCachedFile, int lineNumber)
		{
			currentLineNumber = lineNumber;
			currentCachedFile = theCachedFile;
			string line = RstTrimLine(theCachedFile.Lines[lineNumber - 1]);
			if (RstTryParseModule(line))
				return;
			if (RstTryParseGlobl(line))
				return;
			if (RstTryParseArea(line))
				return;
			if (RstTryParseOrg(line))
				return;
			if (RstTryParseSymbolEqualsValue(line))
				return;
			if (RstTryParseLabel(line))
				return;
			if (RstTryParseDS(line))
				return;
			if (RstTryParseData(line))
				return;
			if (RstTryParseContinuedData(line))
				return;
			if (RstTryParseEmptyLine(line))
				return;
			System.Diagnostics.Debugger.Log(0, "ParseRstLine", "No idea how to parse [" + lineNumber + "]!\n");
			Debug.Assert(false);
		}
		
		private static bool RstTryParseModule(string line)
		{
			Match m = regexParseModule.Match(line);
			if (m.Success)
			{
				return true;
			}
			return false;
		}
		
		public static int FindAddress(string fn, int lineNumber)
		{
			System.Object addr = FileCache.TheCachedFile(fn).AddressOfLine(lineNumber);
			if (addr != null)
				return (ushort)addr + (FileCache.TheCachedFile(fn).SegmentOfLine(lineNumber) ? (1 << 16) : 0);
			else if (lineNumber < FileCache.File(fn).Length)
				return FindAddress(fn, lineNumber + 1);
			return 0;
		}
		
		private static bool RstTryParseGlobl(string line)
		{
			Match m = regexParseGlobl.Match(line);
			if (m.Success)
			{
				return true;
			}
			return false;
		}
		
		private static bool RstTryParseArea(string line)
		{
			Match m = regexParseArea.Match(line);
			if (m.Success)
			{
				return true;
			}
			return false;
		}
		
		private static bool RstTryParseOrg(string line)
		{
			Match m = regexParseOrg.Match(line);
			if (m.Success)
			{
				return true;
			}
			return false;
		}
		
		private static bool RstTryParseSymbolEqualsValue(string line)
		{
			Match m = regexParseSymbolEqualsValue.Match(line);
			if (m.Success)
			{
				return true;
			}
			return false;
		}
		
		private static bool RstTryParseLabel(string line)
		{
			Match m = regexParseLabel.Match(line);
			if (m.Success)
			{
				return true;
			}
			return false;
		}
		
		private static bool RstTryParseDS(string line)
		{
			Match m = regexParseDS.Match(line);
			if (m.Success)
			{
				return true;
			}
			return false;
		}
		
		private static bool RstTryParseEmptyLine(string line)
		{
			Match m = regexParseEmptyLine.Match(line);
			if (m.Success)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Takes the current address from the address column and records it, with the bank, against
		/// this listing line. It then burns each captured byte in turn, and each burn moves the
		/// address on by one.
		/// </summary>
		private static bool RstTryParseData(string line)
		{
			Match m = regexParseData.Match(line);
			if (m.Success)
			{
				CurrentAddress = ToValue("$" + m.Groups["address"].Value);
				currentCachedFile.AssignAddressOfLine(currentLineNumber, (ushort)CurrentAddress, A16);
				if (m.Groups["instructionByte1"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte1"].Value));
				if (m.Groups["instructionByte2"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte2"].Value));
				if (m.Groups["instructionByte3"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte3"].Value));
				if (m.Groups["instructionByte4"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte4"].Value));
				if (m.Groups["instructionByte5"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte5"].Value));
				if (m.Groups["instructionByte6"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte6"].Value));
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// With no address column, the bytes continue from where the last burn stopped, and the
		/// line is mapped to that address.
		/// </summary>
		private static bool RstTryParseContinuedData(string line)
		{
			Match m = regexParseContinuedData.Match(line);
			if (m.Success)
			{
				currentCachedFile.AssignAddressOfLine(currentLineNumber, (ushort)CurrentAddress, A16);
				if (m.Groups["instructionByte1"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte1"].Value));
				if (m.Groups["instructionByte2"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte2"].Value));
				if (m.Groups["instructionByte3"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte3"].Value));
				if (m.Groups["instructionByte4"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte4"].Value));
				if (m.Groups["instructionByte5"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte5"].Value));
				if (m.Groups["instructionByte6"].Success)
					BurnToCurrentAddress((byte)ToValue("$" + m.Groups["instructionByte6"].Value));
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Hex form: a "$" or "0x" prefix, with digits taken most significant first, so "$1A" gives
		/// 1 × 16 + 10 = 26.
		/// </summary>
		private static int ToValue(string val)
		{
			int v = 0;
			Match m = regexHexToValue.Match(val);
			if (m.Success)
			{
				foreach (char c in m.Groups["digits"].Value.ToUpper())
				{
					if (c >= '0' && c <= '9')
					    v = v * 16 + (c - '0');
					else if (c >= 'A' && c <= 'F')
					    v = v * 16 + (c - 'A' + 10);
					else
						Debug.Assert(false);
				}
				return v;
			}
			m = regexDecToValue.Match(val);
			if (m.Success)
			{
				foreach (char c in m.Groups["digits"].Value.ToUpper())
				{
					if (c >= '0' && c <= '9')
					    v = v * 10 + (c - '0');
				}
				return v;
			}
			Debug.Assert(false);
			return 0;
		}
		
		/// <summary>
		/// In debug builds the getter asserts that an address has been set since the current
		/// listing began.
		/// </summary>
		private static int CurrentAddress
		{
			get
			{
				Debug.Assert(hasCurrentAddress);
				return currentAddress;
			}
			set
			{
				currentAddress = value;
				hasCurrentAddress = true;
			}
		}
		
		private static void BurnToCurrentAddress(byte v)
		{
			Burn(CurrentAddress, v, currentFilename, currentLineNumber);
		}

		/// <summary>
		/// Burns into the bank A16 selects and moves to the next address, wrapping 0xFFFF to 0
		/// within the same bank rather than crossing into the other one. Because FlashByte allows
		/// one burn, two listing lines that place bytes at the same address fail its assertion.
		/// </summary>
		private static void Burn(int address, byte v, string fn, int line)
		{
			currentFilename = fn;
			currentLineNumber = line;
			CurrentAddress = address;
			code[CurrentAddress + (A16 ? (1 << 16) : 0)].Burn(v, fn, line);
			CurrentAddress++;
			if (CurrentAddress == 1 << 16)
				CurrentAddress = 0;
		}

		/// <summary>
		/// Cuts the line at the first ';' and trims trailing whitespace (an empty char array means
		/// whitespace) both before and after the cut. So "   0010 74 01   12  mov a,#1 ; load" ends
		/// at "#1".
		/// </summary>
		private static string RstTrimLine(string line)
		{
			line = line.TrimEnd(new char[0]);
			for (int i = 0 ; i < line.Length ; i++)
			{
				if (line[i] == ';')
				{
					line = line.Substring(0, i).TrimEnd(new char[0]);
					break;
				}
			}
			return line;
		}
		
		/// <summary>
		/// Breakpoints are filed under their Address as a flat index, so one address can hold
		/// several. Remove takes out the first equal entry.
		/// </summary>
		public static void AddBreakpoint(Breakpoint b)
		{
			breakpoints[b.Address].Add(b);
		}
		
		public static void DestroyBreakpoint(Breakpoint b)
		{
			breakpoints[b.Address].Remove(b);
		}
		
		/// <summary>
		/// Returns the earliest-added breakpoint at the index, active or not, or null if there is
		/// none.
		/// </summary>
		public static Breakpoint BreakpointAt(int addr)
		{
			Debug.Assert(addr >= 0 && addr <= ((2 << 16) - 1));
			if (breakpoints[addr].Count > 0)
			{
				foreach (Breakpoint b in breakpoints[addr])
				{
					return b;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the first active breakpoint in insertion order, skipping inactive ones, or null.
		/// </summary>
		public static Breakpoint ActiveBreakpointAt(int address)
		{
			Debug.Assert(address >= 0 && address <= ((2 << 16) - 1));
			if (breakpoints[address].Count > 0)
			{
				foreach (Breakpoint b in breakpoints[address])
					if (b.IsActive)
						return b;
			}
			return null;
		}
		#endregion Public
		
		#endregion Methods
	}
}
