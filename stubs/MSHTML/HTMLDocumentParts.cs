// Stand-in for the parts of the HTML engine's document that 003 reaches through it: the html,
// head and body elements, the selection and its text ranges (over the text the document shows),
// event objects and connection points; and, for when no printer is installed, the document's own
// print preview.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvbeTor.OleIdl;

namespace mshtml
{
	/// <summary>
	/// An element of the document, found by its tags in the document's HTML.
	/// </summary>
	internal class HTMLElement : IHTMLElement, IConnectionPointContainer
	{
		protected readonly HTMLDocument m_document;
		private readonly string m_tagName;
		private readonly HTMLElement m_parent;
		private readonly int m_sourceIndex;
		private readonly ConnectionPoint m_eventSinks = new ConnectionPoint();

		public HTMLElement(HTMLDocument document, string tagName, HTMLElement parent, int sourceIndex)
		{
			m_document = document;
			m_tagName = tagName;
			m_parent = parent;
			m_sourceIndex = sourceIndex;
		}

		public string TagName
		{
			get
			{
				return m_tagName;
			}
		}

		public IHTMLElement parentElement
		{
			get
			{
				return m_parent;
			}
		}

		public string outerHTML
		{
			get
			{
				int outerStart, innerStart, innerEnd, outerEnd;
				string html = m_document.Span(m_tagName, out outerStart, out innerStart, out innerEnd, out outerEnd);
				return html.Substring(outerStart, outerEnd - outerStart);
			}
		}

		public int sourceIndex
		{
			get
			{
				return m_sourceIndex;
			}
		}

		public void FindConnectionPoint(ref GUID riid, ref IConnectionPoint cp)
		{
			cp = m_eventSinks;
		}
	}

	internal class HTMLBodyElement : HTMLElement, IHTMLBodyElement
	{
		public HTMLBodyElement(HTMLDocument document, HTMLElement parent, int sourceIndex) : base(document, "body", parent, sourceIndex)
		{
		}

		/// <summary>
		/// A range over the body's content.
		/// </summary>
		public IHTMLTxtRange createTextRange()
		{
			HTMLTxtRange range = new HTMLTxtRange(m_document, 0, 0);
			range.moveToElementText(this);
			return range;
		}
	}

	/// <summary>
	/// The selection in the document's view: text, or none when nothing is selected.
	/// </summary>
	internal class HTMLSelectionObject : IHTMLSelectionObject
	{
		private readonly HTMLDocument m_document;

		public HTMLSelectionObject(HTMLDocument document)
		{
			m_document = document;
		}

		public string type
		{
			get
			{
				return m_document.View.SelectionLength > 0 ? "Text" : "None";
			}
		}

		public object createRange()
		{
			return new HTMLTxtRange(m_document, m_document.View.SelectionStart, m_document.View.SelectionLength);
		}
	}

	/// <summary>
	/// A stretch of the text the document shows, from m_start for m_length characters.
	/// </summary>
	internal class HTMLTxtRange : IHTMLTxtRange
	{
		private readonly HTMLDocument m_document;
		private int m_start;
		private int m_length;

		public HTMLTxtRange(HTMLDocument document, int start, int length)
		{
			m_document = document;
			m_start = start;
			m_length = length;
		}

		public IHTMLElement parentElement()
		{
			return m_document.ElementAt(m_start);
		}

		public void collapse(bool Start)
		{
			if (!Start)
				m_start += m_length;
			m_length = 0;
		}

		public void select()
		{
			m_document.View.Select(m_start, m_length);
		}

		public void moveToElementText(IHTMLElement element)
		{
			int outerStart, innerStart, innerEnd, outerEnd;
			m_document.Span(((HTMLElement)element).TagName, out outerStart, out innerStart, out innerEnd, out outerEnd);
			m_start = innerStart;
			m_length = innerEnd - innerStart;
		}

		public void scrollIntoView(bool fStart)
		{
			// The view scrolls to its caret: the caret visits the range's start (or end) and the
			// selection is put back.
			RichTextBox view = m_document.View;
			int selectionStart = view.SelectionStart;
			int selectionLength = view.SelectionLength;
			view.Select(fStart ? m_start : m_start + m_length, 0);
			view.ScrollToCaret();
			view.Select(selectionStart, selectionLength);
		}

		public void moveToPoint(int x, int y)
		{
			RichTextBox view = m_document.View;
			m_start = view.GetCharIndexFromPosition(new Point(x - view.Left, y - view.Top));
			m_length = 0;
		}

		public bool isEqual(IHTMLTxtRange range)
		{
			HTMLTxtRange other = range as HTMLTxtRange;
			return other != null && other.m_start == m_start && other.m_length == m_length;
		}
	}

	/// <summary>
	/// An event: the key, the modifier keys and the mouse position (in the view) when it was
	/// made, and what its handlers set.
	/// </summary>
	internal class HTMLEventObj : IHTMLEventObj
	{
		private readonly Keys m_modifiers = Control.ModifierKeys;
		private readonly Point m_position;

		public HTMLEventObj(Control view)
		{
			if (view != null)
				m_position = view.PointToClient(Control.MousePosition);
		}

		public int keyCode { get; set; }

		public object returnValue { get; set; }

		public bool cancelBubble { get; set; }

		public bool altKey
		{
			get
			{
				return (m_modifiers & Keys.Alt) != 0;
			}
		}

		public bool ctrlKey
		{
			get
			{
				return (m_modifiers & Keys.Control) != 0;
			}
		}

		public bool shiftKey
		{
			get
			{
				return (m_modifiers & Keys.Shift) != 0;
			}
		}

		public int x
		{
			get
			{
				return m_position.X;
			}
		}

		public int y
		{
			get
			{
				return m_position.Y;
			}
		}
	}

	/// <summary>
	/// The sinks connected for one interface, by cookie.
	/// </summary>
	internal class ConnectionPoint : IConnectionPoint
	{
		private readonly Dictionary<uint, object> m_sinks = new Dictionary<uint, object>();
		private uint m_nextCookie = 1;

		/// <summary>
		/// The sinks connected now (a copy: a sink may disconnect while it is told).
		/// </summary>
		public List<object> Sinks
		{
			get
			{
				return new List<object>(m_sinks.Values);
			}
		}

		public void Advise(object unkSink, ref uint cookie)
		{
			cookie = m_nextCookie++;
			m_sinks.Add(cookie, unkSink);
		}

		public void Unadvise(uint cookie)
		{
			m_sinks.Remove(cookie);
		}

		/// <summary>
		/// The GUID as a System.Guid.
		/// </summary>
		public static Guid ToGuid(GUID guid)
		{
			return new Guid(unchecked((int)guid.Data1), unchecked((short)guid.Data2), unchecked((short)guid.Data3), guid.Data4);
		}
	}

	/// <summary>
	/// The document's own print preview: its pages drawn on letter-size sheets (850 by 1100
	/// hundredths of an inch, with inch margins) and shown at full size, one under the other.
	/// </summary>
	internal class PagePreview : Form
	{
		private readonly List<Bitmap> m_pages = new List<Bitmap>();

		public PagePreview(HTMLDocument document)
		{
			FlowLayoutPanel sheets = new FlowLayoutPanel();
			sheets.Dock = DockStyle.Fill;
			sheets.AutoScroll = true;
			sheets.FlowDirection = FlowDirection.TopDown;
			sheets.WrapContents = false;
			sheets.BackColor = SystemColors.AppWorkspace;
			int printed = 0;
			bool more = true;
			while (more)
			{
				Bitmap page = new Bitmap(850, 1100);
				page.SetResolution(100, 100);
				using (Graphics graphics = Graphics.FromImage(page))
				{
					graphics.Clear(Color.White);
					more = document.PrintPage(graphics, new Rectangle(100, 100, 650, 900), ref printed);
				}
				m_pages.Add(page);
				PictureBox sheet = new PictureBox();
				sheet.Size = page.Size;
				sheet.Image = page;
				sheets.Controls.Add(sheet);
			}
			Button close = new Button();
			close.Text = "Close";
			close.Dock = DockStyle.Top;
			close.DialogResult = DialogResult.Cancel;
			Controls.Add(sheets);
			Controls.Add(close);
			CancelButton = close;
			Text = "Print Preview";
			ClientSize = new Size(880, 660);
			StartPosition = FormStartPosition.CenterScreen;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (Bitmap page in m_pages)
					page.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
