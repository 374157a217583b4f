// Stand-in for the commercial docking library (namespace ActiproSoftware.DockableWindow), which no
// package registry serves: the docking manager. It fills its part of the form with a document area
// (one closable tab per shown document) and docks panes of tool windows to its left. The layout of
// the tool windows can be read and applied as XML (LayoutData), matched to the windows by key.
// Documents may share a key. Child controls are never disposed: a closed or hidden window's child is
// only taken out of the manager. All of it works before the form has a window handle.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.TabStripPanel;

namespace ActiproSoftware.DockableWindow
{
	public class DWManager : Control
	{
		#region private data
		private List<DWToolPane> m_panes = new List<DWToolPane>();
		private DWToolWindowCollection m_toolWindows = new DWToolWindowCollection();
		/// <summary>
		/// Every document not closed, shown or hidden, in the order created.
		/// </summary>
		private List<DWDocumentWindow> m_documents = new List<DWDocumentWindow>();
		private DWDocumentWindow m_activeDocument = null;
		private ImageList m_imageList = null;
		private Panel m_documentArea;
		private DocumentListTabStripPanel m_documentStrip;
		private Panel m_documentPanel;
		#endregion

		/// <summary>
		/// Raised before a document closes, while it is still among the documents.
		/// </summary>
		public event DWDocumentWindowEventHandler DocumentWindowClosing;
		/// <summary>
		/// Raised once a document has closed.
		/// </summary>
		public event DWDocumentWindowEventHandler DocumentWindowClosed;
		/// <summary>
		/// Raised after LayoutData is set.
		/// </summary>
		public event EventHandler LayoutLoaded;
		/// <summary>
		/// Raised whenever ActiveDocument changes, to null too.
		/// </summary>
		public event EventHandler ActiveDocumentChanged;

		public DWManager()
		{
			m_documentArea = new Panel();
			m_documentStrip = new DocumentListTabStripPanel();
			m_documentPanel = new Panel();

			m_documentStrip.Dock = DockStyle.Top;
			m_documentStrip.Height = 23;
			m_documentStrip.AfterSelect += new EventHandler(documentStrip_AfterSelect);
			m_documentStrip.CloseButtonClick += new EventHandler(documentStrip_CloseButtonClick);
			m_documentPanel.Dock = DockStyle.Fill;
			m_documentPanel.BackColor = SystemColors.AppWorkspace;
			m_documentArea.Dock = DockStyle.Fill;
			m_documentArea.Controls.Add(m_documentPanel);
			m_documentArea.Controls.Add(m_documentStrip);
			Controls.Add(m_documentArea);
		}

		#region Properties
		/// <summary>
		/// The images the windows' image indexes refer to.
		/// </summary>
		public ImageList ImageList
		{
			get { return m_imageList; }
			set
			{
				m_imageList = value;
				m_documentStrip.ImageList = value;
			}
		}

		/// <summary>
		/// The longest a document tab is drawn, in pixels; 0 for no limit.
		/// </summary>
		public int MaximumDocumentAreaTabLength
		{
			get { return m_documentStrip.MaximumTabLength; }
			set { m_documentStrip.MaximumTabLength = value; }
		}

		/// <summary>
		/// A copy of the open documents, hidden ones included, so documents may be activated,
		/// hidden or closed inside a foreach over it.
		/// </summary>
		public DWDocumentWindow[] Documents
		{
			get { return m_documents.ToArray(); }
		}

		public DWToolWindowCollection ToolWindows
		{
			get { return m_toolWindows; }
		}

		/// <summary>
		/// The document whose tab is selected, or null when no tab is shown.
		/// </summary>
		public DWDocumentWindow ActiveDocument
		{
			get { return m_activeDocument; }
		}

		/// <summary>
		/// The placement of the tool windows: a DockLayout root holding one Pane element per
		/// pane (width, front window) with a ToolWindow element (key, visible) per window.
		/// Setting it moves the existing windows named in it by key; windows it does not name stay
		/// as they are and keys it names that no window has are skipped. Then LayoutLoaded is
		/// raised.
		/// </summary>
		public XmlDocument LayoutData
		{
			get
			{
				XmlDocument doc = new XmlDocument();
				XmlElement root = doc.CreateElement("DockLayout");
				doc.AppendChild(root);
				foreach (DWToolPane pane in m_panes)
				{
					XmlElement paneElement = doc.CreateElement("Pane");
					paneElement.SetAttribute("size", pane.Width.ToString(CultureInfo.InvariantCulture));
					if (pane.Strip.SelectedIndex != -1)
					{
						paneElement.SetAttribute("selected", ((DWToolWindow)pane.Strip.Items[pane.Strip.SelectedIndex].Tag).Key);
					}
					foreach (DWToolWindow window in pane.Windows)
					{
						XmlElement windowElement = doc.CreateElement("ToolWindow");
						windowElement.SetAttribute("key", window.Key);
						windowElement.SetAttribute("visible", window.Visible ? "true" : "false");
						paneElement.AppendChild(windowElement);
					}
					root.AppendChild(paneElement);
				}
				return doc;
			}
			set
			{
				foreach (XmlNode paneNode in value.DocumentElement.SelectNodes("Pane"))
				{
					XmlElement paneElement = (XmlElement)paneNode;
					List<DWToolWindow> windows = new List<DWToolWindow>();
					List<bool> visible = new List<bool>();
					foreach (XmlNode windowNode in paneElement.SelectNodes("ToolWindow"))
					{
						int index = m_toolWindows.IndexOf(((XmlElement)windowNode).GetAttribute("key"));
						if (index != -1 && !windows.Contains(m_toolWindows[index]))
						{
							windows.Add(m_toolWindows[index]);
							visible.Add(((XmlElement)windowNode).GetAttribute("visible") != "false");
						}
					}
					if (windows.Count == 0)
					{
						continue;
					}

					int size;
					if (!int.TryParse(paneElement.GetAttribute("size"), NumberStyles.Integer, CultureInfo.InvariantCulture, out size) || size <= 0)
					{
						size = 200;
					}

					DWToolPane pane = CreatePane(new Size(size, size));
					for (int i = 0; i < windows.Count; i++)
					{
						windows[i].MoveTo(pane, visible[i]);
					}
					int selected = m_toolWindows.IndexOf(paneElement.GetAttribute("selected"));
					if (selected != -1 && m_toolWindows[selected].m_pane == pane && m_toolWindows[selected].Visible)
					{
						pane.ShowWindow(m_toolWindows[selected], true);
					}
				}
				OnLayoutLoaded(EventArgs.Empty);
			}
		}
		#endregion

		#region Tool windows
		/// <summary>
		/// Makes a tool window around child; it is shown once docked, attached or activated.
		/// </summary>
		public DWToolWindow CreateToolWindow(string key, string text, int imageIndex, Control child)
		{
			DWToolWindow window = new DWToolWindow(this, key, text, imageIndex, child);
			m_toolWindows.m_windows.Add(window);
			return window;
		}

		/// <summary>
		/// Removes every tool window and pane; the documents stay.
		/// </summary>
		public void ClearLayout()
		{
			foreach (DWToolWindow window in m_toolWindows.m_windows)
			{
				window.Hide();
				window.m_pane = null;
			}
			m_toolWindows.m_windows.Clear();
			foreach (DWToolPane pane in m_panes.ToArray())
			{
				RemovePane(pane);
			}
		}

		/// <summary>
		/// Docks a new, empty pane on the left, inside the ones already docked.
		/// </summary>
		internal DWToolPane CreatePane(Size size)
		{
			DWToolPane pane = new DWToolPane(size);
			pane.Strip.ImageList = m_imageList;
			m_panes.Add(pane);
			Controls.Add(pane);
			Controls.Add(pane.Splitter);
			// Docking goes from the last control to the first, so the pane comes before its
			// splitter and the document area fills what is left.
			pane.BringToFront();
			pane.Splitter.BringToFront();
			m_documentArea.BringToFront();
			return pane;
		}

		internal void RemovePane(DWToolPane pane)
		{
			m_panes.Remove(pane);
			Controls.Remove(pane.Splitter);
			Controls.Remove(pane);
		}
		#endregion

		#region Documents
		/// <summary>
		/// Makes a document around child and shows its tab; the first tab shown becomes the active
		/// document, any other one becomes active through Activate.
		/// </summary>
		public DWDocumentWindow CreateDocumentWindow(string key, string text, int imageIndex, Control child)
		{
			DWDocumentWindow window = new DWDocumentWindow(this, key, text, imageIndex, child);
			m_documents.Add(window);
			ShowDocument(window);
			return window;
		}

		private void ShowDocument(DWDocumentWindow window)
		{
			if (window.m_item == null)
			{
				window.ShowTab(m_documentStrip, m_documentStrip.Items.Count, m_documentPanel);
			}
		}

		internal void ActivateDocument(DWDocumentWindow window)
		{
			if (m_documents.Contains(window))
			{
				ShowDocument(window);
				m_documentStrip.SelectedIndex = m_documentStrip.Items.IndexOf(window.m_item);
			}
		}

		internal void HideDocument(DWDocumentWindow window)
		{
			if (window.m_item != null)
			{
				window.HideTab(m_documentStrip);
			}
		}

		internal void CloseDocument(DWDocumentWindow window)
		{
			if (m_documents.Contains(window))
			{
				DWDocumentWindowEventArgs args = new DWDocumentWindowEventArgs(window);
				OnDocumentWindowClosing(args);
				m_documents.Remove(window);
				HideDocument(window);
				OnDocumentWindowClosed(args);
			}
		}

		/// <summary>
		/// Runs on every change of the selected tab, which is the only way the active document
		/// changes.
		/// </summary>
		private void UpdateActiveDocument()
		{
			int index = m_documentStrip.SelectedIndex;
			DWDocumentWindow active = index == -1 ? null : (DWDocumentWindow)m_documentStrip.Items[index].Tag;
			if (active != m_activeDocument)
			{
				m_activeDocument = active;
				OnActiveDocumentChanged(EventArgs.Empty);
			}
		}

		private void documentStrip_AfterSelect(object sender, EventArgs e)
		{
			UpdateActiveDocument();
		}

		private void documentStrip_CloseButtonClick(object sender, EventArgs e)
		{
			((DWDocumentWindow)m_documentStrip.Items[m_documentStrip.SelectedIndex].Tag).Close();
		}
		#endregion

		#region Events
		protected virtual void OnDocumentWindowClosing(DWDocumentWindowEventArgs e)
		{
			if (DocumentWindowClosing != null)
			{
				DocumentWindowClosing(this, e);
			}
		}

		protected virtual void OnDocumentWindowClosed(DWDocumentWindowEventArgs e)
		{
			if (DocumentWindowClosed != null)
			{
				DocumentWindowClosed(this, e);
			}
		}

		protected virtual void OnLayoutLoaded(EventArgs e)
		{
			if (LayoutLoaded != null)
			{
				LayoutLoaded(this, e);
			}
		}

		protected virtual void OnActiveDocumentChanged(EventArgs e)
		{
			if (ActiveDocumentChanged != null)
			{
				ActiveDocumentChanged(this, e);
			}
		}
		#endregion
	}
}
