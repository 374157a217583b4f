// Stand-in for the commercial tab strip library (namespace ActiproSoftware.TabStripPanel), which no
// package registry serves: one tab of a strip, with its caption, image, tag and bound control.

using System.Windows.Forms;

namespace ActiproSoftware.TabStripPanel
{
	/// <summary>
	/// One tab. The strip shows the bound control of its selected tab and hides the others.
	/// </summary>
	public class TabStripPanelItem
	{
		private string m_text;
		private int m_imageIndex;
		private object m_tag;
		private Control m_boundControl;
		/// <summary>
		/// The strip holding this item, or null while it is in none.
		/// </summary>
		internal TabStripPanelBase m_owner;

		public TabStripPanelItem(string text, int imageIndex, object tag, Control boundControl)
		{
			m_text = text;
			m_imageIndex = imageIndex;
			m_tag = tag;
			m_boundControl = boundControl;
		}

		/// <summary>
		/// The caption; a change is drawn at once.
		/// </summary>
		public string Text
		{
			get { return m_text; }
			set
			{
				m_text = value;
				if (m_owner != null)
				{
					m_owner.Invalidate();
				}
			}
		}

		/// <summary>
		/// The index of the tab's image in the strip's ImageList; no image is drawn when it is
		/// out of the list's range.
		/// </summary>
		public int ImageIndex
		{
			get { return m_imageIndex; }
		}

		public object Tag
		{
			get { return m_tag; }
		}

		public Control BoundControl
		{
			get { return m_boundControl; }
		}

		/// <summary>
		/// Scrolls the strip so that this tab is in view.
		/// </summary>
		public void EnsureVisible()
		{
			if (m_owner != null)
			{
				m_owner.EnsureItemVisible(this);
			}
		}
	}
}
