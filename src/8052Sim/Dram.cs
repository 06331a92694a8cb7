/*
 * Holds 32 MB of DRAM as 8192 pages of 4 KB, each created by Startup with its index; GetPageNumber
 * returns null for an index past the last page.
 */
using System;

namespace _8052Sim
{
	/// <summary>
	/// Dram Memory Of 32 MB
	/// The granularity is 4KB
	/// </summary>
	public class Dram
	{
		static private readonly int BYTES = 32 * 1024 * 1024;
		static private readonly int NPAGES = (BYTES/4096);

		static private PageOfDram[] page;
		
		static public void Startup()
		{
			page = new PageOfDram[ NPAGES];
			
			for( ushort i=0; i<NPAGES; i++)
				page[i] = new PageOfDram( i);
		}
		
		static public PageOfDram GetPageNumber( ushort pageIndex)
		{
			if( pageIndex>=0 &&
				pageIndex<NPAGES)
				return page[pageIndex];

			return null;
		}
	}
}
