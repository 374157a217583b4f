// Stand-in for the commercial tab strip library (namespace ActiproSoftware.TabStripPanel), which no
// package registry serves: the strip drawn in high-contrast colours.

using System.Drawing;

namespace ActiproSoftware.TabStripPanel
{
	public class HighContrastTabStripPanel : TabStripPanelBase
	{
		protected override Color StripColor
		{
			get { return Color.Black; }
		}

		protected override Color TabColor(int index)
		{
			return index == SelectedIndex ? Color.White : Color.Black;
		}

		protected override Color TextColor(int index)
		{
			return index == SelectedIndex ? Color.Black : Color.White;
		}

		protected override Color LineColor
		{
			get { return Color.White; }
		}
	}
}
