// Stand-in for the commercial docking library (namespace ActiproSoftware.DockableWindow), which no
// package registry serves: the tool windows of a manager, found by key.

using System.Collections.Generic;

namespace ActiproSoftware.DockableWindow
{
	public class DWToolWindowCollection
	{
		internal List<DWToolWindow> m_windows = new List<DWToolWindow>();

		internal DWToolWindowCollection()
		{
		}

		public DWToolWindow this[int index]
		{
			get { return m_windows[index]; }
		}

		/// <summary>
		/// The index of the first window with this key, -1 for none.
		/// </summary>
		public int IndexOf(string key)
		{
			for (int i = 0; i < m_windows.Count; i++)
			{
				if (m_windows[i].Key == key)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
