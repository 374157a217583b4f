// Stand-in for the commercial docking library (namespace ActiproSoftware.DockableWindow), which no
// package registry serves: a tool window, shown in a pane docked to the left of its manager. Windows
// attached to each other share one pane, a tab each. Hiding takes the window out of its pane (its
// Parent is then null) and Activate puts it back. Its child control is never disposed.

using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.DockableWindow
{
	public class DWToolWindow : DWWindow
	{
		/// <summary>
		/// The pane the window belongs to, even while hidden; null before it is first docked.
		/// </summary>
		internal DWToolPane m_pane;

		internal DWToolWindow(DWManager manager, string key, string text, int imageIndex, Control child)
			: base(manager, key, text, imageIndex, child)
		{
		}

		/// <summary>
		/// True while the window is shown in its pane.
		/// </summary>
		public bool Visible
		{
			get { return m_item != null; }
		}

		/// <summary>
		/// The pane showing the window, or null while it is hidden.
		/// </summary>
		public Control Parent
		{
			get { return m_item != null ? m_pane : null; }
		}

		/// <summary>
		/// Moves the window into a new pane docked on the left of the manager (the side every
		/// caller names), size giving its width, and shows it.
		/// </summary>
		public void DockTo(DWManager manager, DockStyle dockStyle, Size size)
		{
			MoveTo(manager.CreatePane(size), true);
		}

		/// <summary>
		/// Moves the window into the pane of another window and shows it there.
		/// </summary>
		public void Attach(DWToolWindow window)
		{
			MoveTo(window.m_pane, true);
		}

		/// <summary>
		/// Shows the window in its pane if it was hidden and brings its tab to the front.
		/// </summary>
		public void Activate()
		{
			m_pane.ShowWindow(this, true);
		}

		/// <summary>
		/// Takes the window out of view; it keeps its pane for Activate.
		/// </summary>
		public void Hide()
		{
			if (m_pane != null)
			{
				m_pane.HideWindow(this);
			}
		}

		/// <summary>
		/// Puts the window in a pane, shown or hidden; a pane left with no window goes away.
		/// </summary>
		internal void MoveTo(DWToolPane pane, bool visible)
		{
			if (m_pane != pane)
			{
				DWToolPane old = m_pane;
				if (old != null)
				{
					old.HideWindow(this);
					old.Windows.Remove(this);
				}
				m_pane = pane;
				m_pane.Windows.Add(this);
				if (old != null && old.Windows.Count == 0)
				{
					m_manager.RemovePane(old);
				}
			}
			if (visible)
			{
				m_pane.ShowWindow(this, false);
			}
			else
			{
				m_pane.HideWindow(this);
			}
		}
	}
}
