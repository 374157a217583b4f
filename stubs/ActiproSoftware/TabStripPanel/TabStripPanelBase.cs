// Stand-in for the commercial tab strip library (namespace ActiproSoftware.TabStripPanel), which no
// package registry serves: the tab strip control all the strip styles share. It draws one tab per
// item in a row (callers align it top or bottom), selects a tab on a click, and shows only the
// control bound to the selected tab. BeforeSelect is raised while SelectedIndex still holds the tab
// being left, AfterSelect once the new one is shown. It needs no window handle for any of this.

using System;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.TabStripPanel
{
	public abstract class TabStripPanelBase : Control
	{
		#region private data
		private TabStripPanelItemCollection m_items;
		private TabStripPanelAlignment m_alignment = TabStripPanelAlignment.Top;
		private ImageList m_imageList = null;
		/// <summary>
		/// -1 while no tab is selected.
		/// </summary>
		private int m_selectedIndex = -1;
		/// <summary>
		/// The first tab drawn; the ones before it are scrolled out of view.
		/// </summary>
		private int m_firstVisible = 0;
		/// <summary>
		/// The longest a tab may be drawn, in pixels; 0 for no limit.
		/// </summary>
		private int m_maximumTabLength = 0;
		#endregion

		public event EventHandler BeforeSelect;
		public event EventHandler AfterSelect;
		/// <summary>
		/// Raised before a tab is removed; the sender is the item.
		/// </summary>
		public event EventHandler ItemRemoving;
		/// <summary>
		/// Never raised, as no caller clears a strip; 001 subscribes to it.
		/// </summary>
		public event EventHandler ItemsClearing { add { } remove { } }
		/// <summary>
		/// Raised when a tab is double clicked; the sender is the item.
		/// </summary>
		public event EventHandler ItemDoubleClick;

		protected TabStripPanelBase()
		{
			m_items = new TabStripPanelItemCollection(this);
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			Size = new Size(200, 23);
		}

		#region Properties
		public TabStripPanelAlignment Alignment
		{
			get { return m_alignment; }
			set { m_alignment = value; }
		}

		public ImageList ImageList
		{
			get { return m_imageList; }
			set
			{
				m_imageList = value;
				Invalidate();
			}
		}

		public TabStripPanelItemCollection Items
		{
			get { return m_items; }
		}

		/// <summary>
		/// The selected tab, -1 for none. Setting it shows that tab's bound control and hides the
		/// others; -1 is accepted on an empty strip.
		/// </summary>
		public int SelectedIndex
		{
			get { return m_selectedIndex; }
			set
			{
				if (value < -1 || value >= m_items.Count)
				{
					throw new ArgumentOutOfRangeException("value", value, "No tab has this index.");
				}
				if (value != m_selectedIndex)
				{
					OnBeforeSelect(EventArgs.Empty);
					m_selectedIndex = value;
					SelectionChanged();
				}
			}
		}

		internal int MaximumTabLength
		{
			get { return m_maximumTabLength; }
			set
			{
				m_maximumTabLength = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Room kept free at the end of the strip for buttons.
		/// </summary>
		protected virtual int ButtonsLength
		{
			get { return 0; }
		}

		protected int TabAreaLength
		{
			get { return Width - ButtonsLength; }
		}
		#endregion

		#region Events
		protected virtual void OnBeforeSelect(EventArgs e)
		{
			if (BeforeSelect != null)
			{
				BeforeSelect(this, e);
			}
		}

		protected virtual void OnAfterSelect(EventArgs e)
		{
			if (AfterSelect != null)
			{
				AfterSelect(this, e);
			}
		}
		#endregion

		#region Items
		private void SelectionChanged()
		{
			ShowSelectedControl();
			if (m_selectedIndex != -1)
			{
				EnsureItemVisible(m_items[m_selectedIndex]);
			}
			Invalidate();
			OnAfterSelect(EventArgs.Empty);
		}

		private void ShowSelectedControl()
		{
			Control selected = m_selectedIndex == -1 ? null : m_items[m_selectedIndex].BoundControl;
			foreach (TabStripPanelItem item in m_items)
			{
				if (item.BoundControl != null && item.BoundControl != selected)
				{
					item.BoundControl.Visible = false;
				}
			}
			if (selected != null)
			{
				selected.Visible = true;
			}
		}

		/// <summary>
		/// The first tab put on an empty strip is selected; any other new tab stays hidden.
		/// </summary>
		internal void OnItemInserted(int index, TabStripPanelItem item)
		{
			item.m_owner = this;
			if (m_selectedIndex >= index)
			{
				m_selectedIndex++;
			}
			if (m_items.Count == 1)
			{
				SelectedIndex = 0;
			}
			else
			{
				ShowSelectedControl();
				Invalidate();
			}
		}

		internal void OnItemRemoving(int index, TabStripPanelItem item)
		{
			if (ItemRemoving != null)
			{
				ItemRemoving(item, EventArgs.Empty);
			}
			if (index == m_selectedIndex)
			{
				OnBeforeSelect(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Removing the selected tab selects the one that takes its place, or the new last one.
		/// </summary>
		internal void OnItemRemoved(int index, TabStripPanelItem item)
		{
			item.m_owner = null;
			if (item.BoundControl != null)
			{
				item.BoundControl.Visible = false;
			}
			if (index < m_firstVisible)
			{
				m_firstVisible--;
			}
			if (index == m_selectedIndex)
			{
				m_selectedIndex = Math.Min(index, m_items.Count - 1);
				SelectionChanged();
				return;
			}
			if (index < m_selectedIndex)
			{
				m_selectedIndex--;
			}
			ShowSelectedControl();
			Invalidate();
		}

		/// <summary>
		/// Scrolls the fewest tabs needed to bring the item fully into view.
		/// </summary>
		internal void EnsureItemVisible(TabStripPanelItem item)
		{
			int index = m_items.IndexOf(item);
			if (index == -1)
			{
				return;
			}
			if (index < m_firstVisible)
			{
				m_firstVisible = index;
			}
			while (m_firstVisible < index && TabsEnd(m_firstVisible, index) > TabAreaLength)
			{
				m_firstVisible++;
			}
			Invalidate();
		}
		#endregion

		#region Layout
		private int TabsEnd(int first, int last)
		{
			int position = 2;
			for (int i = first; i <= last; i++)
			{
				position += GetTabLength(m_items[i]);
			}
			return position;
		}

		protected bool HasImage(TabStripPanelItem item)
		{
			return m_imageList != null && item.ImageIndex >= 0 && item.ImageIndex < m_imageList.Images.Count;
		}

		protected int GetTabLength(TabStripPanelItem item)
		{
			int length = TextRenderer.MeasureText(item.Text == null ? "" : item.Text, Font).Width + 12;
			if (HasImage(item))
			{
				length += m_imageList.ImageSize.Width + 2;
			}
			if (m_maximumTabLength > 0 && length > m_maximumTabLength)
			{
				length = m_maximumTabLength;
			}
			return length;
		}

		protected Rectangle MakeTabBounds(int position, int length)
		{
			return new Rectangle(position, 0, length, Height);
		}

		/// <summary>
		/// The bounds of every tab; empty for those scrolled out of view.
		/// </summary>
		protected virtual Rectangle[] GetTabBounds()
		{
			Rectangle[] bounds = new Rectangle[m_items.Count];
			int position = 2;
			for (int i = Math.Min(m_firstVisible, m_items.Count); i < m_items.Count && position < TabAreaLength; i++)
			{
				int length = GetTabLength(m_items[i]);
				bounds[i] = MakeTabBounds(position, length);
				position += length;
			}
			return bounds;
		}

		/// <summary>
		/// The index of the tab at a point, -1 for none.
		/// </summary>
		protected int GetItemAt(Point point)
		{
			if (point.X >= TabAreaLength)
			{
				return -1;
			}
			Rectangle[] bounds = GetTabBounds();
			for (int i = 0; i < bounds.Length; i++)
			{
				if (bounds[i].Contains(point))
				{
					return i;
				}
			}
			return -1;
		}
		#endregion

		#region Mouse
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				int index = GetItemAt(e.Location);
				if (index != -1)
				{
					SelectedIndex = index;
				}
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			int index = GetItemAt(e.Location);
			if (index != -1 && ItemDoubleClick != null)
			{
				ItemDoubleClick(m_items[index], EventArgs.Empty);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			m_firstVisible = 0;
			if (m_selectedIndex != -1)
			{
				EnsureItemVisible(m_items[m_selectedIndex]);
			}
		}
		#endregion

		#region Painting
		protected virtual Color StripColor
		{
			get { return SystemColors.Control; }
		}

		protected virtual Color TabColor(int index)
		{
			return index == m_selectedIndex ? SystemColors.Window : SystemColors.ControlLight;
		}

		protected virtual Color TextColor(int index)
		{
			return SystemColors.ControlText;
		}

		protected virtual Color LineColor
		{
			get { return SystemColors.ControlDark; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(StripColor);
			Rectangle[] bounds = GetTabBounds();
			for (int i = 0; i < bounds.Length; i++)
			{
				if (!bounds[i].IsEmpty)
				{
					DrawTab(e.Graphics, i, bounds[i]);
				}
			}
			base.OnPaint(e);
		}

		protected virtual void DrawTab(Graphics g, int index, Rectangle bounds)
		{
			TabStripPanelItem item = m_items[index];
			Rectangle r = new Rectangle(bounds.X, bounds.Y + 2, bounds.Width - 1, bounds.Height - 3);
			using (Brush brush = new SolidBrush(TabColor(index)))
			{
				g.FillRectangle(brush, r);
			}
			using (Pen pen = new Pen(LineColor))
			{
				g.DrawRectangle(pen, r);
			}
			int x = r.Left + 4;
			if (HasImage(item))
			{
				m_imageList.Draw(g, x, r.Top + (r.Height - m_imageList.ImageSize.Height) / 2, item.ImageIndex);
				x += m_imageList.ImageSize.Width + 2;
			}
			TextRenderer.DrawText(g, item.Text, Font, new Rectangle(x, r.Top, Math.Max(0, r.Right - x - 2), r.Height),
				TextColor(index), TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
		}
		#endregion
	}
}
