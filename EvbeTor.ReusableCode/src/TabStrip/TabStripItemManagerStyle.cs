/*
 * Names tab strip visual styles as unsigned values numbered consecutively from zero to eight.
 */
using System.Drawing.Imaging;

namespace EvbeTor.ReusableCode.TabStrip
{
	public enum TabStripItemManagerStyle:uint
	{
		Document=0,
		Fit=1,
		HighContrast=2,
		Hover=3,
		Flat=4,
		Outlook2003=5,
		HorizontalLeftToRight=6,
		Office2003=7,
		MsWord=8,
	}
}
