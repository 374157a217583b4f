// Stand-in for the commercial docking library (namespace ActiproSoftware.DockableWindow), which no
// package registry serves: the tool windows of a manager, found by key.

using System.Collections;
using System.Collections.Generic;

namespace ActiproSoftware.DockableWindow
{
	public class DWToolWindowCollection : IEnumerable
	{
		private List<DWToolWindow> m_windows = new List<DWToolWindow>();

		internal DWToolWindowCollection()
		{
		}

		public DWToolWindow this[int index]
		{
			get { return m_windows[index]; }
		}

		public int Count
		{
			get { return m_windows.Count; }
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

		internal void Add(DWToolWindow window)
		{
			m_windows.Add(window);
		}

		internal void Clear()
		{
			m_windows.Clear();
		}

		/// <summary>
		/// Enumerates a copy, so windows may be changed inside a foreach.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return m_windows.ToArray().GetEnumerator();
		}
	}
}
