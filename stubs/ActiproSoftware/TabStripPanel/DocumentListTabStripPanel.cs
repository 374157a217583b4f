// Stand-in for the commercial tab strip library (namespace ActiproSoftware.TabStripPanel), which no
// package registry serves: the document strip. At its end it has, while CloseButton is set, a close
// button, which raises CloseButtonClick when a tab is selected; the strip itself removes nothing.

using System;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.TabStripPanel
{
	public class DocumentListTabStripPanel : TabStripPanelBase
	{
		private bool m_closeButton = true;

		public event EventHandler CloseButtonClick;

		public bool CloseButton
		{
			get { return m_closeButton; }
			set
			{
				m_closeButton = value;
				Invalidate();
			}
		}

		protected override int ButtonsLength
		{
			get { return m_closeButton ? 18 : 0; }
		}

		private Rectangle CloseButtonBounds
		{
			get { return m_closeButton ? new Rectangle(Width - 16, (Height - 16) / 2, 16, 16) : Rectangle.Empty; }
		}

		/// <summary>
		/// Raises CloseButtonClick, only while a tab is selected.
		/// </summary>
		protected virtual void OnCloseButtonClick(EventArgs e)
		{
			if (SelectedIndex != -1 && CloseButtonClick != null)
			{
				CloseButtonClick(this, e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left && CloseButtonBounds.Contains(e.Location))
			{
				OnCloseButtonClick(EventArgs.Empty);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (m_closeButton)
			{
				Rectangle close = Rectangle.Inflate(CloseButtonBounds, -4, -4);
				using (Pen pen = new Pen(SelectedIndex == -1 ? SystemColors.GrayText : SystemColors.ControlText, 2))
				{
					e.Graphics.DrawLine(pen, close.Left, close.Top, close.Right, close.Bottom);
					e.Graphics.DrawLine(pen, close.Left, close.Bottom, close.Right, close.Top);
				}
			}
		}
	}
}
