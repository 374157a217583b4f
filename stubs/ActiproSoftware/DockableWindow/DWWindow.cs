// Stand-in for the commercial docking library (namespace ActiproSoftware.DockableWindow), which no
// package registry serves: what a tool window and a document share, a child control shown under a
// tab with its key, caption and image.

using System.Windows.Forms;
using ActiproSoftware.TabStripPanel;

namespace ActiproSoftware.DockableWindow
{
	public abstract class DWWindow
	{
		internal DWManager m_manager;
		private string m_key;
		private string m_text;
		private int m_imageIndex;
		private Control m_child;
		/// <summary>
		/// The window's tab, or null while the window is hidden or closed.
		/// </summary>
		internal TabStripPanelItem m_item;

		internal DWWindow(DWManager manager, string key, string text, int imageIndex, Control child)
		{
			m_manager = manager;
			m_key = key;
			m_text = text;
			m_imageIndex = imageIndex;
			m_child = child;
		}

		internal string Key
		{
			get { return m_key; }
		}

		internal int ImageIndex
		{
			get { return m_imageIndex; }
		}

		public Control Child
		{
			get { return m_child; }
		}

		/// <summary>
		/// The tab's caption.
		/// </summary>
		public string Text
		{
			get { return m_text; }
			set
			{
				m_text = value;
				if (m_item != null)
				{
					m_item.Text = value;
				}
			}
		}

		/// <summary>
		/// Puts the child under a new tab at index in the strip, its control in parent.
		/// </summary>
		internal void ShowTab(TabStripPanelBase strip, int index, Control parent)
		{
			m_child.Visible = false;
			m_child.Dock = DockStyle.Fill;
			m_child.Parent = parent;
			m_item = new TabStripPanelItem(m_text, m_imageIndex, this, m_child);
			strip.Items.Insert(index, m_item);
		}

		/// <summary>
		/// Takes the window's tab out of the strip and its child out of view.
		/// </summary>
		internal void HideTab(TabStripPanelBase strip)
		{
			TabStripPanelItem item = m_item;
			m_item = null;
			strip.Items.Remove(item);
			m_child.Parent = null;
		}
	}
}
