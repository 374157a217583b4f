// Stand-in for the commercial docking library (namespace ActiproSoftware.DockableWindow), which no
// package registry serves: a document, shown as a closable tab in its manager's document area.
// Hiding takes its tab away but keeps it among the manager's documents; closing ends it. Its child
// control is never disposed.

using System.Windows.Forms;
using ActiproSoftware.TabStripPanel;

namespace ActiproSoftware.DockableWindow
{
	public class DWDocumentWindow
	{
		private DWManager m_manager;
		private string m_key;
		private string m_text;
		private int m_imageIndex;
		private Control m_child;
		/// <summary>
		/// The tab, or null while the document is hidden or closed.
		/// </summary>
		internal TabStripPanelItem m_item;

		internal DWDocumentWindow(DWManager manager, string key, string text, int imageIndex, Control child)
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
		/// Shows the document's tab again if it was hidden and makes it the active document.
		/// </summary>
		public void Activate()
		{
			m_manager.ActivateDocument(this);
		}

		/// <summary>
		/// Takes the tab away without closing the document: no closing events are raised and the
		/// document stays in DWManager.Documents.
		/// </summary>
		public void Hide()
		{
			m_manager.HideDocument(this);
		}

		/// <summary>
		/// Closes the document as the tab's close button does: DocumentWindowClosing, then the
		/// document leaves the manager, then DocumentWindowClosed.
		/// </summary>
		public void Close()
		{
			m_manager.CloseDocument(this);
		}
	}
}
