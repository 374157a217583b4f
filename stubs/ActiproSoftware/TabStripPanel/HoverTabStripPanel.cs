// Stand-in for the commercial tab strip library (namespace ActiproSoftware.TabStripPanel), which no
// package registry serves: the strip that lights up the tab under the mouse.

using System;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.TabStripPanel
{
	public class HoverTabStripPanel : TabStripPanelBase
	{
		/// <summary>
		/// The tab under the mouse, -1 for none.
		/// </summary>
		private int m_hotIndex = -1;

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int index = GetItemAt(e.Location);
			if (index != m_hotIndex)
			{
				m_hotIndex = index;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			m_hotIndex = -1;
			Invalidate();
		}

		protected override Color TabColor(int index)
		{
			if (index == m_hotIndex && index != SelectedIndex)
			{
				return SystemColors.GradientInactiveCaption;
			}
			return base.TabColor(index);
		}
	}
}
