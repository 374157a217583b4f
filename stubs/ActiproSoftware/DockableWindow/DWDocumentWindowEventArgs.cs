// Stand-in for the commercial docking library (namespace ActiproSoftware.DockableWindow), which no
// package registry serves: the arguments of the document closing and closed events.

using System;

namespace ActiproSoftware.DockableWindow
{
	public delegate void DWDocumentWindowEventHandler(object sender, DWDocumentWindowEventArgs e);

	public class DWDocumentWindowEventArgs : EventArgs
	{
		private DWDocumentWindow m_documentWindow;

		public DWDocumentWindowEventArgs(DWDocumentWindow documentWindow)
		{
			m_documentWindow = documentWindow;
		}

		public DWDocumentWindow DocumentWindow
		{
			get { return m_documentWindow; }
		}
	}
}
