// Stand-in for the commercial docking library (namespace ActiproSoftware.DockableWindow), which no
// package registry serves: a document, shown as a closable tab in its manager's document area.
// Hiding takes its tab away but keeps it among the manager's documents; closing ends it. Its child
// control is never disposed.

using System.Windows.Forms;

namespace ActiproSoftware.DockableWindow
{
	public class DWDocumentWindow : DWWindow
	{
		internal DWDocumentWindow(DWManager manager, string key, string text, int imageIndex, Control child)
			: base(manager, key, text, imageIndex, child)
		{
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
