// Stand-in for the commercial tab strip library (namespace ActiproSoftware.TabStripPanel), which no
// package registry serves: the document strip. At its end it has a list button, which drops a menu
// of all tabs to pick one from, and, while CloseButton is set, a close button, which raises
// CloseButtonClick when a tab is selected; the strip itself removes nothing.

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
			get { return m_closeButton ? 34 : 18; }
		}

		private Rectangle CloseButtonBounds
		{
			get { return m_closeButton ? GetButtonBounds(0) : Rectangle.Empty; }
		}

		private Rectangle ListButtonBounds
		{
			get { return GetButtonBounds(m_closeButton ? 1 : 0); }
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
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			if (CloseButtonBounds.Contains(e.Location))
			{
				OnCloseButtonClick(EventArgs.Empty);
			}
			else if (ListButtonBounds.Contains(e.Location) && Items.Count > 0)
			{
				ContextMenu menu = new ContextMenu();
				for (int i = 0; i < Items.Count; i++)
				{
					MenuItem menuItem = new MenuItem(Items[i].Text, new EventHandler(ListMenuItem_Click));
					menuItem.Checked = i == SelectedIndex;
					menu.MenuItems.Add(menuItem);
				}
				menu.Show(this, new Point(ListButtonBounds.Left, ListButtonBounds.Bottom));
			}
		}

		private void ListMenuItem_Click(object sender, EventArgs e)
		{
			int index = ((MenuItem)sender).Index;
			if (index < Items.Count)
			{
				SelectedIndex = index;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle list = ListButtonBounds;
			Point center = new Point(list.Left + list.Width / 2, list.Top + list.Height / 2);
			e.Graphics.FillPolygon(SystemBrushes.ControlText, new Point[] {
				new Point(center.X - 4, center.Y - 2), new Point(center.X + 4, center.Y - 2), new Point(center.X, center.Y + 3) });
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
