// Stand-in for the commercial tab strip library (namespace ActiproSoftware.TabStripPanel), which no
// package registry serves: the strip whose tabs share its whole length equally.

using System;
using System.Drawing;

namespace ActiproSoftware.TabStripPanel
{
	public class FitTabStripPanel : TabStripPanelBase
	{
		protected override Rectangle[] GetTabBounds()
		{
			Rectangle[] bounds = new Rectangle[Items.Count];
			if (Items.Count > 0)
			{
				int length = Math.Max(1, (TabAreaLength - 4) / Items.Count);
				for (int i = 0; i < bounds.Length; i++)
				{
					bounds[i] = MakeTabBounds(2 + i * length, length);
				}
			}
			return bounds;
		}
	}
}
