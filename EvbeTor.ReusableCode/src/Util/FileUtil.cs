/*
 * Turns a byte count into a readable size string. It divides by 1024 per unit step up to
 * gigabytes, and rounds so that larger figures keep fewer decimals.
 */
using System;
using System.Security;
using Microsoft.Win32;

namespace EvbeTor.ReusableCode.Util
{
	public abstract class FileUtil
	{
		/// <summary>
		/// Keeps two decimals below 10, one below 100 and none above, using Math.Round's default
		/// midpoint-to-even rule.
		/// </summary>
		private static decimal RoundSize( decimal starting )
		{
			if( starting<10M )
				return Math.Round( starting, 2 );
			else if( starting<100M )
				return Math.Round( starting, 1 );
			else
				return Math.Round( starting, 0 );
		}
		public static string GenerateSizeString( long size )
		{
			// Negative sizes also land here and print as bytes.
			if( size<1024 ) {
				return size.ToString() + " Bytes";
			} else {
				decimal working = (decimal)size / 1024M;
				if( working<1024 ) {
					return RoundSize( working ).ToString() + " KB";
				} else {
					working = working / 1024;
					// For example, 150000000 bytes is 146484.375 KB, then about 143.05 MB, which
					// rounds to "143 MB"; anything past 1024 MB stays in GB however large.
					if( working<1024 ) {
						return RoundSize( working ).ToString() + " MB";
					} else {
						working = working / 1024;
						return RoundSize( working ).ToString() + " GB";
					}
				}
			}
		}


	}
}
