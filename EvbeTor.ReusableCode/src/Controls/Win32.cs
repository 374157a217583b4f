using System;

namespace EvbeTor.ReusableCode.Controls
{
	/// <summary>
	/// Windows message numbers as int constants, compared with Message.Msg directly.
	/// </summary>
	public class Win32
	{
		public const int WM_KEYDOWN = (int)WindowMessages.WM_KEYDOWN;
		public const int WM_SYSKEYDOWN = (int)WindowMessages.WM_SYSKEYDOWN;
	}
}
