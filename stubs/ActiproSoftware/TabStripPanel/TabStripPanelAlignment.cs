// Stand-in for the commercial tab strip library (namespace ActiproSoftware.TabStripPanel), which no
// package registry serves: the side of its owner a tab strip is docked to.

namespace ActiproSoftware.TabStripPanel
{
	/// <summary>
	/// The side the tabs are drawn on.
	/// </summary>
	public enum TabStripPanelAlignment
	{
		Top,
		Bottom,
		Left,
		Right,
	}
}
