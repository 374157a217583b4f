using System;

namespace EvbeTor.ReusableCode.Controls
{
	/// <summary>
	/// The Windows message numbers the editing list view and its editors handle.
	/// </summary>
	public enum WindowMessages
	{
		WM_NOTIFY = 0x004E,
		WM_KEYDOWN = 0x0100,
		WM_SYSKEYDOWN = 0x0104,
		WM_HSCROLL = 0x0114,
		WM_VSCROLL = 0x0115,
	}
}
