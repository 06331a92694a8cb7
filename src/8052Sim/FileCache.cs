using System.Collections;
using System.IO;

namespace _8052Sim
{
	/// <summary>
	/// Reads each source file once and keeps its lines.
	/// Names may use backslashes; they are opened with the platform's separator.
	/// </summary>
	public class FileCache
	{
		private static Hashtable cachedFiles = new Hashtable();

		public static string[] File(string fn)
		{
			return TheCachedFile(fn).Lines;
		}

		public static CachedFile TheCachedFile(string fn)
		{
			// Keyed by full path, so different spellings of one file share an entry.
			string path = Path.GetFullPath(fn.Replace('\\', Path.DirectorySeparatorChar));
			CachedFile cachedFile = (CachedFile)cachedFiles[path];
			if (cachedFile == null)
			{
				// Read once; later changes on disk are not seen.
				cachedFile = new CachedFile(System.IO.File.ReadAllLines(path));
				cachedFiles[path] = cachedFile;
			}
			return cachedFile;
		}
	}
}
