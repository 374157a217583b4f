// Stand-in for the HTML engine's document object (mshtml.HTMLDocument), the one class 003
// creates. It renders nothing: it keeps the HTML written to it (adding the html, head and body
// elements that are missing), shows that HTML as text in a box on the window it is activated in,
// lets the text be edited there in design mode, carries out the editing and print commands 003
// sends, and prints or previews the text it shows.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using EvbeTor.OleIdl;
using IDocHostUIHandler = EvbeTor.MSHTMLHost.MSHTMLHost.IDocHostUIHandler;

namespace mshtml
{
	public class HTMLDocument : IHTMLDocument2, IHTMLDocument3, IHTMLDocument4, IOleObject, IOleInPlaceObject, IOleInPlaceActiveObject, IOleDocumentView, IOleCommandTarget, IConnectionPointContainer, EvbeTor.MSHTMLHost.MSHTMLHost.IOleInPlaceActiveObject, EvbeTor.MSHTMLHost.MSHTMLHost.IOleCommandTarget
	{
		#region constants

		private const int DISPID_READYSTATE = -525;
		private const int OLEIVERB_SHOW = -1;
		private const int OLEIVERB_DISCARDUNDOSTATE = -6;
		private const uint DOCHOSTUITYPE_BROWSE = 0;
		private const uint DOCHOSTUITYPE_AUTHOR = 1;
		private const uint DVASPECT_CONTENT = 1;

		// The engine's own command ids (group CGID_MSHTML)
		private const uint IDM_COPY = 0x0F;
		private const uint IDM_CUT = 0x10;
		private const uint IDM_DELETE = 0x11;
		private const uint IDM_PASTE = 0x1A;
		private const uint IDM_PRINT = 0x1B;
		private const uint IDM_REDO = 0x1D;
		private const uint IDM_UNDO = 0x2B;
		private const uint IDM_PRINTPREVIEW = 0x7D3;

		private const uint OLECMDF_SUPPORTED = 1;
		private const uint OLECMDF_ENABLED = 2;

		private static readonly Guid IID_IPropertyNotifySink = new Guid("9bfbbc02-eff1-101a-84ed-00aa00341d07");

		#endregion

		#region fields

		private string m_html = "<html><head></head><body></body></html>";
		// Not null while the document is open for writing: what has been written so far
		private StringBuilder m_written;
		private string m_designMode = "Inherit";
		private string m_readyState = "complete";

		private IOleClientSite m_clientSite;
		private IOleInPlaceSite m_inPlaceSite;
		private Control m_window;
		private RichTextBox m_view;
		private bool m_showingHtml;
		private bool m_inPlaceActive;

		private readonly ConnectionPoint m_propertySinks = new ConnectionPoint();
		private readonly ConnectionPoint m_eventSinks = new ConnectionPoint();
		private readonly Dictionary<uint, IAdviseSink> m_adviseSinks = new Dictionary<uint, IAdviseSink>();
		private uint m_nextAdviseCookie = 1;

		private readonly HTMLElement m_root;
		private readonly HTMLElement m_head;
		private readonly HTMLBodyElement m_body;

		#endregion

		public HTMLDocument()
		{
			m_root = new HTMLElement(this, "html", null, 0);
			m_head = new HTMLElement(this, "head", m_root, 1);
			m_body = new HTMLBodyElement(this, m_root, 2);
		}

		#region markup

		/// <summary>
		/// The document's HTML with the html, head and body elements it lacks added.
		/// </summary>
		internal string Html
		{
			get
			{
				return Normalize(m_html);
			}
		}

		internal RichTextBox View
		{
			get
			{
				return m_view;
			}
		}

		private bool Editable
		{
			get
			{
				return m_designMode == "On";
			}
		}

		private static string Normalize(string markup)
		{
			string html = markup;
			if (StartTag(html, "html") < 0)
				html = "<html>" + html + "</html>";
			else if (EndTag(html, "html", 0) < 0)
				html += "</html>";
			int afterHtmlTag = html.IndexOf('>', StartTag(html, "html")) + 1;
			if (StartTag(html, "head") < 0)
				html = html.Insert(afterHtmlTag, "<head></head>");
			if (StartTag(html, "body") < 0)
			{
				// Everything after the head is the body's content.
				int headEnd = EndTag(html, "head", 0);
				int from = headEnd < 0 ? afterHtmlTag : headEnd + "</head>".Length;
				int to = EndTag(html, "html", from);
				html = html.Substring(0, from) + "<body>" + html.Substring(from, to - from) + "</body>" + html.Substring(to);
			}
			else if (EndTag(html, "body", 0) < 0)
				html = html.Insert(EndTag(html, "html", 0), "</body>");
			return html;
		}

		private static int StartTag(string html, string name)
		{
			string open = "<" + name;
			for (int at = html.IndexOf(open, StringComparison.OrdinalIgnoreCase); at >= 0; at = html.IndexOf(open, at + 1, StringComparison.OrdinalIgnoreCase))
			{
				int next = at + open.Length;
				if (next == html.Length || html[next] == '>' || html[next] == '/' || char.IsWhiteSpace(html[next]))
					return at;
			}
			return -1;
		}

		private static int EndTag(string html, string name, int from)
		{
			return html.IndexOf("</" + name + ">", from, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Finds an element in the document's HTML (which it returns): its start tag begins at
		/// outerStart, its content runs from innerStart to innerEnd, its end tag ends at outerEnd.
		/// </summary>
		internal string Span(string tagName, out int outerStart, out int innerStart, out int innerEnd, out int outerEnd)
		{
			string html = Html;
			outerStart = StartTag(html, tagName);
			innerStart = html.IndexOf('>', outerStart) + 1;
			innerEnd = EndTag(html, tagName, innerStart);
			outerEnd = innerEnd + tagName.Length + 3;
			return html;
		}

		/// <summary>
		/// The innermost element whose tags enclose the character at index.
		/// </summary>
		internal HTMLElement ElementAt(int index)
		{
			int outerStart, innerStart, innerEnd, outerEnd;
			foreach (HTMLElement element in new HTMLElement[] { m_body, m_head })
			{
				Span(element.TagName, out outerStart, out innerStart, out innerEnd, out outerEnd);
				if (index >= outerStart && index < outerEnd)
					return element;
			}
			return m_root;
		}

		private void ShowHtml()
		{
			if (m_view == null)
				return;
			m_showingHtml = true;
			m_view.Text = m_html;
			m_showingHtml = false;
			// A new document starts with nothing to undo.
			m_view.ClearUndo();
			foreach (IAdviseSink sink in new List<IAdviseSink>(m_adviseSinks.Values))
				sink.RemoteOnViewChange(DVASPECT_CONTENT, -1);
		}

		private void View_TextChanged(object sender, EventArgs e)
		{
			// What is typed, cut, pasted or undone in the view (design mode) becomes the document.
			if (!m_showingHtml)
				m_html = m_view.Text;
		}

		private void SetReadyState(string state)
		{
			m_readyState = state;
			foreach (IPropertyNotifySink sink in m_propertySinks.Sinks)
				sink.OnChanged(DISPID_READYSTATE);
		}

		#endregion

		#region IHTMLDocument2, IHTMLDocument3, IHTMLDocument4

		public IHTMLElement body
		{
			get
			{
				return m_body;
			}
		}

		public string designMode
		{
			get
			{
				return m_designMode;
			}
			set
			{
				m_designMode = value;
				if (m_view != null)
					m_view.ReadOnly = !Editable;
			}
		}

		public string readyState
		{
			get
			{
				return m_readyState;
			}
		}

		public IHTMLSelectionObject selection
		{
			get
			{
				return new HTMLSelectionObject(this);
			}
		}

		public IHTMLElement elementFromPoint(int x, int y)
		{
			if (m_view == null || !m_view.Bounds.Contains(x, y))
				return null;
			return ElementAt(m_view.GetCharIndexFromPosition(new Point(x - m_view.Left, y - m_view.Top)));
		}

		/// <summary>
		/// Writing to a closed document opens a new one in its place; close ends it.
		/// </summary>
		public void write(params object[] psarray)
		{
			if (m_written == null)
			{
				m_written = new StringBuilder();
				SetReadyState("loading");
			}
			foreach (object part in psarray)
				m_written.Append(part);
		}

		public void close()
		{
			if (m_written == null)
				return;
			m_html = Normalize(m_written.ToString());
			m_written = null;
			ShowHtml();
			SetReadyState("complete");
		}

		public IHTMLElement documentElement
		{
			get
			{
				return m_root;
			}
		}

		public object CreateEventObject(ref object pvarEventObject)
		{
			return new HTMLEventObj(m_view);
		}

		/// <summary>
		/// Hands the event object to the document's event sinks; false when one cancelled it.
		/// </summary>
		public bool FireEvent(string bstrEventName, ref object pvarEventObject)
		{
			string name = bstrEventName.ToLowerInvariant();
			IHTMLEventObj eventObj = (IHTMLEventObj)pvarEventObject;
			foreach (HTMLDocumentEvents2 sink in m_eventSinks.Sinks)
			{
				if (name == "onkeydown")
					sink.onkeydown(eventObj);
				else
					sink.onkeyup(eventObj);
			}
			return !false.Equals(eventObj.returnValue);
		}

		#endregion

		#region IOleObject, IOleInPlaceObject, IOleInPlaceActiveObject

		public void SetClientSite(IOleClientSite clientSite)
		{
			m_clientSite = clientSite;
		}

		public void DoVerb(int verb, ref tagMSG msg, IOleClientSite activeSite, int index, int hwndParent, ref tagRECT posRect)
		{
			switch (verb)
			{
				case OLEIVERB_SHOW:
					if (m_view == null)
						CreateView(Control.FromHandle(new IntPtr(hwndParent)), posRect);
					// A document object shown on a document site lets the site activate its view.
					((IOleDocumentSite)activeSite).ActivateMe(this);
					break;
				case OLEIVERB_DISCARDUNDOSTATE:
					if (m_view != null)
						m_view.ClearUndo();
					break;
			}
		}

		private void CreateView(Control window, tagRECT rect)
		{
			m_window = window;
			m_view = new RichTextBox();
			m_view.Bounds = Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom);
			m_view.Visible = false;
			m_view.BorderStyle = BorderStyle.None;
			m_view.BackColor = SystemColors.Window;
			m_view.DetectUrls = false;
			m_view.HideSelection = false;
			m_view.ReadOnly = !Editable;
			m_view.TextChanged += new EventHandler(View_TextChanged);
			// Like the engine's window, the view takes the keyboard focus when it is clicked.
			m_view.MouseDown += delegate { m_view.Focus(); };
			window.Controls.Add(m_view);
			ShowHtml();
		}

		public void Advise(IAdviseSink adviseSink, ref uint connection)
		{
			connection = m_nextAdviseCookie++;
			m_adviseSinks.Add(connection, adviseSink);
		}

		public void Unadvise(uint connection)
		{
			m_adviseSinks.Remove(connection);
		}

		public void Close(uint saveOption)
		{
			InPlaceDeactivate();
			// Off the view's thread (a finalizer's teardown) the view is left to its window, which
			// goes with its thread.
			if (m_view != null && !m_view.InvokeRequired)
			{
				m_window.Controls.Remove(m_view);
				m_view.Dispose();
			}
			m_view = null;
			foreach (IAdviseSink sink in new List<IAdviseSink>(m_adviseSinks.Values))
				sink.RemoteOnClose();
			m_clientSite = null;
		}

		public void InPlaceDeactivate()
		{
			if (!m_inPlaceActive)
				return;
			UIActivate(0);
			if (!m_view.InvokeRequired)
				m_view.Visible = false;
			m_inPlaceActive = false;
			m_inPlaceSite.OnInPlaceDeactivate();
		}

		public void GetWindow(ref int hwnd)
		{
			hwnd = m_view.Handle.ToInt32();
		}

		#endregion

		#region IOleDocumentView

		public void SetInPlaceSite(IOleInPlaceSite site)
		{
			m_inPlaceSite = site;
		}

		public void UIActivate(int uiActivate)
		{
			IDocHostUIHandler host = m_clientSite as IDocHostUIHandler;
			// The document is UI active exactly while it is in place active.
			if (uiActivate != 0)
			{
				if (m_inPlaceActive)
					return;
				m_inPlaceSite.CanInPlaceActivate();
				m_inPlaceActive = true;
				m_inPlaceSite.OnInPlaceActivate();
				m_inPlaceSite.OnUIActivate();
				if (host != null)
					host.ShowUI(Editable ? DOCHOSTUITYPE_AUTHOR : DOCHOSTUITYPE_BROWSE, this, this, null, null);
				// The window the document is active in is its frame when it is one.
				IOleInPlaceFrame frame = m_window as IOleInPlaceFrame;
				if (frame != null)
					frame.SetActiveObject(this, "HTMLDocument");
			}
			else if (m_inPlaceActive)
			{
				if (host != null)
					host.HideUI();
				m_inPlaceSite.OnUIDeactivate(0);
			}
		}

		public void SetRect(ref tagRECT viewRect)
		{
			m_view.Bounds = Rectangle.FromLTRB(viewRect.left, viewRect.top, viewRect.right, viewRect.bottom);
		}

		public void Show(int show)
		{
			m_view.Visible = show != 0;
		}

		#endregion

		#region IOleCommandTarget

		public void QueryStatus(ref GUID cmdGroup, uint cCmds, ref _tagOLECMD cmds, ref _tagOLECMDTEXT cmdText)
		{
			// 002 asks for one command at a time.
			cmds.cmdf = CommandState(cmds.cmdID);
		}

		public void Exec(ref GUID cmdGroup, uint cmdID, uint cmdExecOpt, ref object vaIn, ref object vaOut)
		{
			// A disabled or unsupported command does nothing.
			if ((CommandState(cmdID) & OLECMDF_ENABLED) == 0)
				return;
			switch (cmdID)
			{
				case IDM_UNDO:
					m_view.Undo();
					break;
				case IDM_REDO:
					m_view.Redo();
					break;
				case IDM_COPY:
					m_view.Copy();
					break;
				case IDM_CUT:
					m_view.Cut();
					break;
				case IDM_PASTE:
					m_view.Paste();
					break;
				case IDM_DELETE:
					// With nothing selected the character after the caret goes.
					if (m_view.SelectionLength == 0)
						m_view.SelectionLength = 1;
					m_view.SelectedText = "";
					break;
				case IDM_PRINT:
					Print(false);
					break;
				case IDM_PRINTPREVIEW:
					Print(true);
					break;
			}
		}

		/// <summary>
		/// The OLECMDF flags of a command: supported, enabled now.
		/// </summary>
		private uint CommandState(uint cmdID)
		{
			bool enabled;
			switch (cmdID)
			{
				case IDM_UNDO:
					enabled = Editable && m_view.CanUndo;
					break;
				case IDM_REDO:
					enabled = Editable && m_view.CanRedo;
					break;
				case IDM_COPY:
					enabled = m_view.SelectionLength > 0;
					break;
				case IDM_CUT:
					enabled = Editable && m_view.SelectionLength > 0;
					break;
				case IDM_PASTE:
					enabled = Editable && Clipboard.ContainsText();
					break;
				case IDM_DELETE:
					enabled = Editable && (m_view.SelectionLength > 0 || m_view.SelectionStart < m_view.TextLength);
					break;
				case IDM_PRINT:
				case IDM_PRINTPREVIEW:
					enabled = true;
					break;
				default:
					return 0;
			}
			return OLECMDF_SUPPORTED | (enabled ? OLECMDF_ENABLED : 0);
		}

		#endregion

		#region printing

		/// <summary>
		/// Prints (after the print dialog) or previews the text the document shows. With no
		/// printer installed there is nothing to print on or to lay pages out for, and both show
		/// the document's own preview of its pages.
		/// </summary>
		private void Print(bool preview)
		{
			IWin32Window owner = m_window == null ? null : m_window.FindForm();
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				using (PagePreview form = new PagePreview(this))
					form.ShowDialog(owner);
				return;
			}
			using (PrintDocument document = new PrintDocument())
			{
				int printed = 0;
				document.BeginPrint += delegate { printed = 0; };
				document.PrintPage += delegate(object sender, PrintPageEventArgs e) { e.HasMorePages = PrintPage(e.Graphics, e.MarginBounds, ref printed); };
				if (preview)
				{
					using (PrintPreviewDialog dialog = new PrintPreviewDialog())
					{
						dialog.Document = document;
						dialog.ShowDialog(owner);
					}
				}
				else
				{
					using (PrintDialog dialog = new PrintDialog())
					{
						dialog.Document = document;
						if (dialog.ShowDialog(owner) == DialogResult.OK)
							document.Print();
					}
				}
			}
		}

		/// <summary>
		/// Draws as much of the shown text from printed on as fits in bounds, moves printed past
		/// it and tells whether text is left for another page.
		/// </summary>
		internal bool PrintPage(Graphics graphics, Rectangle bounds, ref int printed)
		{
			string text = m_html.Substring(printed);
			Font font = m_view != null ? m_view.Font : Control.DefaultFont;
			int fitted;
			int lines;
			graphics.MeasureString(text, font, bounds.Size, StringFormat.GenericTypographic, out fitted, out lines);
			graphics.DrawString(text.Substring(0, fitted), font, Brushes.Black, bounds, StringFormat.GenericTypographic);
			printed += fitted;
			return fitted > 0 && printed < m_html.Length;
		}

		#endregion

		#region IConnectionPointContainer

		public void FindConnectionPoint(ref GUID riid, ref IConnectionPoint cp)
		{
			if (ConnectionPoint.ToGuid(riid) == IID_IPropertyNotifySink)
				cp = m_propertySinks;
			else
				cp = m_eventSinks;
		}

		#endregion
	}
}
