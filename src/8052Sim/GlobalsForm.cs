/*
 * Builds one line per symbol added through AddSymbol, in the order they were added. Each line
 * comes from the symbol's own ToString, and any symbol that returns null is left out. The symbol
 * list is static, so every GlobalsForm shows the same symbols.
 */
using System.Collections;

namespace _8052Sim
{
	/// <summary>The global variables of the map files, with their values ("***" where changed).</summary>
	public class GlobalsForm : ListWindowForm
	{
		private static ArrayList symbols = new ArrayList();

		public GlobalsForm() : base("Global Variables", 360, 200)
		{
		}

		public static void AddSymbol(string segment, string symbol, ushort address, ushort size)
		{
			symbols.Add(new SymbolObject(segment, symbol, address, size));
		}

		protected override string[] Lines()
		{
			ArrayList lines = new ArrayList();
			foreach (SymbolObject symbol in symbols)
			{
				string line = symbol.ToString();
				if (line != null)
					lines.Add(line);
			}
			return (string[])lines.ToArray(typeof(string));
		}
	}
}
