using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel;
using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Util;

namespace EvbeTor.ReusableCode.Controls
{
	public class EditingListView : System.Windows.Forms.ListView, IControlState
	{
		#region private data
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList internalImageList;



		private Point m_mouseDownPoint;
		#endregion private data

		#region Members and Accessors
		/// <summary>
		/// Keys are boxed int column indexes and map to the editing control for that column. The
		/// case-insensitive comparer has no effect on int keys.
		/// </summary>
		private Hashtable m_editingTable = CollectionsUtil.CreateCaseInsensitiveHashtable();
		private Control m_activeControl = null;
		/// <summary>
		/// A row and column of -1 mean no cell is being edited. HideActiveControl only acts when
		/// both are set.
		/// </summary>
		private int m_activeRow = -1;
		private int m_activeColumn = -1;
		private bool m_navigationWrap = false;


		#endregion

		public EditingListView()
		{
			InitializeComponent();
			// A 1-pixel-wide, 16-pixel-high image list makes every row at least 16 pixels tall,
			// leaving room for the editing controls.
			this.internalImageList.ImageSize = new Size(1, 16);
			this.SmallImageList = this.internalImageList;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditingListView));
			this.internalImageList = new System.Windows.Forms.ImageList(this.components);
			// 
			// internalImageList
			// 
			this.internalImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.internalImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.internalImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("internalImageList.ImageStream")));
			this.internalImageList.TransparentColor = System.Drawing.Color.Transparent;

		}
		#endregion


		#region IControlState Members
		/// <summary>
		/// Saves the current control state to the application user config. Please see EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig Class
		/// for more information.
		/// </summary>
		public virtual void SaveControlState(ApplicationUserConfig config, string key)
		{}

		/// <summary>
		/// Reads the current control state from the application user config. Please see EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig Class
		/// for more information.
		/// </summary>
		public virtual void LoadControlState(ApplicationUserConfig config, string key)
		{}

		#endregion

		#region Properties
		[
		Category("Behavior"),
		Browsable(true),
		Description("Does the ctrl-arrow key navigation wrap in the control?"),
		DefaultValue(false)
		]
		public virtual bool NavigationWrap
		{
			get { return m_navigationWrap; }
			set { m_navigationWrap = value;}
		}

		#endregion properties

		#region public functions

		public virtual void SetItemText(int item, int col, string text)
		{
			// Empty subitems are added as padding until col exists, so writing column 3 of a
			// two-column item creates the missing cells.
			while (col >= Items[item].SubItems.Count)
			{
				Items[item].SubItems.Add("");
			}

			Items[item].SubItems[col].Text = text;
		}

		/// <summary>
		/// Returns the text of the current item at item, col. This method was created to provide a manner in which to access
		/// the item text without first returning a collection that is then indexed by col.
		/// </summary>
		public virtual string GetItemText(int item, int col)
		{
			if (Items[item].SubItems.Count > col)
			{
				return Items[item].SubItems[col].Text;
			}
			return "";
		}

		/// <summary>
		/// Hides the active control, if any, discarding any changes that were made if saveState is false.
		/// </summary>
		public virtual void HideActiveControl(bool saveState)
		{
			if (m_activeControl != null && m_activeRow != -1 && m_activeColumn != -1)
			{
				string str = null;
				if (m_activeControl is IEditingListViewControl)
				{
					str = ((IEditingListViewControl)m_activeControl).ItemValue;
				}
				else
				{
					str = m_activeControl.Text;
				}

				string origRowText = this.GetItemText(m_activeRow, m_activeColumn);

				CancelEditingListViewEventArgs cancelArgs = new CancelEditingListViewEventArgs(m_activeControl, m_activeRow, m_activeColumn, str);

				// A handler can cancel the change, and the editor then stays open on the same
				// cell. It can also replace the text that gets stored.
				OnValueChanging(cancelArgs);

				if (cancelArgs.Cancel)
				{
					return;
				}

				str = cancelArgs.Text;

				// ValueChanged fires only when the text really changed. The editor is hidden
				// either way unless ValueChanging cancelled.
				if (!str.Equals(origRowText))
				{ //object text changed
					this.SetItemText(m_activeRow, m_activeColumn, str);

					EditingListViewEventArgs args = new EditingListViewEventArgs(m_activeControl, m_activeRow, m_activeColumn, str);

					OnValueChanged(args);
				}

				{
					m_activeControl.Hide();
					m_activeControl = null;
					m_activeRow = m_activeColumn = -1;
				}

			}
		}
		#endregion

		#region Add Columns
		public virtual void SetEditableColumn(int index, EditingListViewEditType type)
		{
			Control newControl = null;
			switch (type)
			{
				case EditingListViewEditType.TextBox:
				{
					newControl = new ListViewTextBox(this);
				}
					break;
				case EditingListViewEditType.SimpleComboBox:
				{
					newControl = new ListViewComboBox(this); 
					((ListViewComboBox)newControl).DropDownStyle = ComboBoxStyle.DropDownList;
				}
					break;
				case EditingListViewEditType.DomainUpDown:
				{
					newControl = new ListViewDomainUpDown(this); 
				}
					break;
				case EditingListViewEditType.NumericUpDown:
				{
					newControl = new ListViewNumericUpDown(this);
				}
					break;
				case EditingListViewEditType.Boolean:
				{
					newControl = new ListViewComboBox(this);
					((ListViewComboBox)newControl).Items.Add(true.ToString());
					((ListViewComboBox)newControl).Items.Add(false.ToString());
					((ListViewComboBox)newControl).DropDownStyle = ComboBoxStyle.DropDownList;
				}
					break;
				default:
					//do nothing, leave newControl as null
					break;
			}

			SetEditableColumn(index, newControl);
		}

		public virtual void SetEditableColumn(int index, Control control)
		{
			// Any previous control for this column is replaced. Passing null makes the column
			// read-only.
			m_editingTable.Remove(index);

			if (control != null)
			{
				control.Hide();
				// The editor is parented to the list view so that its bounds are in list-view
				// client coordinates, as CalculateBounds computes them.
				control.Parent = this;
				m_editingTable.Add(index, control);
			}
		}

		#endregion

		#region Navigation Functions
		protected virtual Rectangle CalculateBounds(int row, int col)
		{
			Rectangle rect = Items[row].Bounds;
			int left = 0;
			if (Columns.Count > 0 && Items.Count > 0)
			{
				// The first item's left edge takes horizontal scroll into account. It becomes
				// negative once the view is scrolled right.
				left = this.GetItemRect(0, ItemBoundsPortion.Entire).Left;
			}

			for (int i = 0; i < col; i++)
			{
				left += Columns[i].Width;
			}
			rect.Location = new Point(left,rect.Top);
			rect.Width = Columns[col].Width;

			return rect;
		}


		public virtual int GetColumnAt(int x)
		{
			int left = 0;
			if (Columns.Count > 0 && Items.Count > 0)
			{
				left = this.GetItemRect(0, ItemBoundsPortion.Entire).Left;
			}

			for (int i = 0; i < Columns.Count; i++)
			{
				// Points exactly on a column boundary match no column and return -1.
				if(x > left && x < left + Columns[i].Width)
				{
					return i;
				}
				left += Columns[i].Width;
			}
			return -1;
		}

		protected virtual ListViewItem GetItemAtFullRow(Point pt)
		{
			// The search starts at the top visible item and stops at the first row below the
			// point, so off-screen rows are never searched.
			for(int i = this.TopItem.Index; i < Items.Count; i++)
			{
				ListViewItem item = this.Items[i];
				Rectangle bounds = item.GetBounds(ItemBoundsPortion.Entire);
				if (bounds.Top <= pt.Y && bounds.Bottom >= pt.Y)
				{
					return item;
				}
				else if (bounds.Top > pt.Y)
				{
					break;
				}
			}
			return null;
		}
		#endregion

		#region Message Processing
		protected override void OnMouseDown(MouseEventArgs e)
		{
			m_mouseDownPoint = new Point(e.X, e.Y);
			base.OnMouseDown (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			
			Point pt = new Point(e.X,e.Y);

			// A click counts only when the cursor moved less than 10 pixels in Manhattan distance
			// since m_mouseDownPoint, so drags do not open an editor.
			if(Math.Abs(pt.X - m_mouseDownPoint.X) + Math.Abs(pt.Y - m_mouseDownPoint.Y) < 10)
			{
				//check to see if the mouse is over a child control like a combobox
				Control child = this.GetChildAtPoint(pt);

				Point localPoint = this.PointToClient(Cursor.Position);

				// A click that lands on a visible editor belongs to that editor, so no new cell is
				// activated.
				if (child != null && child.Visible) 
				{
					return;
				}
				
				if (this.Items.Count > 0 && this.Columns.Count > 0)
				{
					int col = this.GetColumnAt(localPoint.X);

				
					ListViewItem item = this.GetItemAtFullRow(localPoint);
					if (col != -1 && item != null) 
					{
						item.Selected = true;
						this.ShowControl(item.Index, col, CalculateBounds(item.Index, col));
						return;
					}
					// A click outside any editable cell commits and closes the current edit.
					HideActiveControl(true);
				}
			}
		}


		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			// Dragging, scrolling, resizing and column clicks all move cells under the editor, so
			// the edit is committed first.
			HideActiveControl(true);
			base.OnItemDrag (e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			HideActiveControl(true);
			base.OnMouseWheel (e);
		}

		protected override void OnResize(EventArgs e)
		{
			HideActiveControl(true);
			base.OnResize (e);
		}
		
		protected override void OnColumnClick(ColumnClickEventArgs e)
		{
			HideActiveControl(true);
			base.OnColumnClick (e);
		}


		[StructLayout(LayoutKind.Sequential)]
			private struct NMHDR
		{
			public IntPtr hwndFrom;
			public uint	 idFrom;
			public uint code;
		}

		private const int HDN_BEGINTRACKA = -306;
		private const int HDN_BEGINTRACKW = -326;

		private void WmNotify(ref Message m)
		{
			NMHDR nmhdr = new NMHDR();
			nmhdr = (NMHDR)m.GetLParam(nmhdr.GetType()); 

			//if a column is being resized, hide the active control
			if (nmhdr.code == unchecked((uint)HDN_BEGINTRACKA) || nmhdr.code == unchecked((uint)HDN_BEGINTRACKW))
			{
				HideActiveControl(true);
			}
		}

		protected override void WndProc(ref Message m)
		{
			if (m.HWnd == this.Handle)
			{
				switch (m.Msg) 
				{
					case (int) WindowMessages.WM_HSCROLL:
					case (int) WindowMessages.WM_VSCROLL:
						HideActiveControl(true);
						break;
					case (int) WindowMessages.WM_NOTIFY:
						WmNotify(ref m);
						break;
					default:
						break;
				}
			}

			base.WndProc (ref m);
		}

		#region keyboard handling
		protected virtual int FindNextEditableColumn(int curCol, bool forward, out bool nextRow)
		{
			nextRow = false;

			int delta = forward ? 1 : -1;
			int count = curCol + delta;

			// The loop walks one column at a time and wraps across row ends only when
			// NavigationWrap is set. It returns curCol when no other editable column exists.
			while (count != curCol)
			{
				Control ctrl = (Control)m_editingTable[count];

				if (ctrl != null)
				{
					return count;
				}
				else if (count >= this.Columns.Count)
				{
					if (!NavigationWrap)
					{
						return curCol;
					}
					// Wrapping tells the caller to step one row, so Tab from the last editable
					// column moves to the first editable column of the next row.
					nextRow = true;
					count = 0;
				}
				else if (count < 0)
				{
					if (!NavigationWrap)
					{
						return curCol;
					}

					nextRow = true;
					count = this.Columns.Count - 1;
				}				
				else
				{
					count += delta;
				}
					
			}

			return curCol;
		}

		protected int FindPageSize()
		{
			if (Items.Count == 0)
			{
				return 0;
			}
			int topIndex = TopItem.Index;

			Rectangle firstRect = GetItemRect(topIndex);
			Rectangle clientRect = base.ClientRectangle;

			// For example, a client height of 200 with rows 17 pixels tall starting at 0 gives
			// ceil(200/17) = 12 rows, counting a partly visible last row.
			return (int)Math.Ceiling(((double)(clientRect.Height - (firstRect.Top - clientRect.Top)))/firstRect.Height);
		}

		public virtual bool HandleMovement(Keys keyData, bool shift)
		{
			int newRow = m_activeRow;
			int newCol = m_activeColumn;

			bool nextRow = false;

			switch (keyData)
			{
				case Keys.Up:
				{
					newRow --;
					// Without wrapping, the row stays clamped at 0. With wrapping, it moves to the
					// last row.
					newRow = (newRow < 0) ? NavigationWrap ? Items.Count - 1 : 0 : newRow;
				}
					break;
				case Keys.Down:
				{
					newRow ++;
					newRow = (newRow  >= Items.Count) ? NavigationWrap ? 0 : Items.Count -1 : newRow;
				}
					break;
				case Keys.Left:
				{
					newCol = FindNextEditableColumn(newCol, false, out nextRow);

				}
					break;
				case Keys.Right:
				{
					newCol = FindNextEditableColumn(newCol, true, out nextRow);

				}
					break;
				case Keys.Tab:
				{
					newCol = FindNextEditableColumn(newCol, !shift, out nextRow);
					// The row changes only when column search wrapped. Shift+Tab moves back a row
					// and Tab moves forward.
					newRow = (nextRow) ? newRow + (shift ? -1 : 1) : newRow;

					newRow = (newRow < 0) ? NavigationWrap ? Items.Count - 1 : 0 : newRow;
					newRow = (newRow  >= Items.Count) ? NavigationWrap ? 0 : Items.Count -1 : newRow;
				}
					break;
				case Keys.Home:
				{
					newRow = 0;
				}
					break;
				case Keys.End:
				{
					newRow = Items.Count - 1;
				}
					break;
				case Keys.PageUp:
				{
					newRow -= this.FindPageSize();
					newRow = (newRow < 0) ? 0 : newRow;
				}
					break;
				case Keys.PageDown:
				{
					newRow += this.FindPageSize();
					newRow = (newRow  >= Items.Count) ? Items.Count -1 : newRow;

				}
					break;

			}

			// A -1 here means there was no active cell or the list is empty, so any open editor is
			// committed and nothing more is done.
			if (newRow == -1 || newCol == -1)
			{
				HideActiveControl(true);
				return true;
			}

			// Returning false tells the caller the key caused no move, for example at an unwrapped
			// edge.
			if (newRow != m_activeRow || newCol != m_activeColumn)
			{
				DeselectAllItems();
				Items[newRow].Selected = true;
				ShowControl(newRow, newCol, CalculateBounds(newRow, newCol));
				return true;
			}

			return false;
		}

		public virtual void DeselectAllItems()
		{
			// The selected indices are copied first, because deselecting changes SelectedIndices
			// during the loop.
			ArrayList list = new ArrayList(SelectedIndices);

			foreach (int index in list)
			{
				Items[index].Selected = false;
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			Keys baseKey = keyData & Keys.KeyCode;

			bool ctrlDown = ((int)(keyData & Keys.Control) == (int)Keys.Control);
			bool shiftDown = ((int)(keyData & Keys.Shift) == (int)Keys.Shift);

			//handle navigation keys
			Trace.WriteLine("" + baseKey);
			// Tab is always consumed, so focus never leaves the list view by Tab.
			if (baseKey == Keys.Tab)
			{
				HandleMovement(baseKey, shiftDown);
				return true;
			}
			else if (ctrlDown)
			{
				switch (baseKey)
				{
					//movement -- Delete and BACK handled by inner control (we hope?)
					case Keys.Up:
					case Keys.Down:
					case Keys.Left:
					case Keys.Right:
					case Keys.PageUp:
					case Keys.PageDown:
					case Keys.Home:
					case Keys.End:
					{
						HandleMovement(baseKey, shiftDown);
						return true;
					}
				}
			}
			return base.ProcessDialogKey (keyData);
		}

		#endregion

		#endregion

		#region public functions

		protected virtual void ShowControl(int row, int col, Rectangle bounds)
		{
			// The current edit is committed before anything else, which also resets the active row
			// and column; a cancelled commit keeps the editor open on its cell.
			HideActiveControl(true);
			if (m_activeRow != -1)
			{
				return;
			}

			m_activeControl = (Control)m_editingTable[col];

			if (!bounds.IsEmpty && m_activeControl != null)
			{
				//set the value
				string str = "";
				if (this.Items[row].SubItems.Count > col)
				{
					str = this.Items[row].SubItems[col].Text;
				}

				EditingListViewEventArgs args = new EditingListViewEventArgs(m_activeControl, row, col, str);
				this.OnControlShowing(args);
				str = args.Text;

				//this will force horizontal scrolling as needed
				Rectangle before = Items[row].Bounds;
				EnsureVisible(row);
				// The bounds were taken before the scroll, so they move with the row.
				bounds.Offset(Items[row].Bounds.Left - before.Left, Items[row].Bounds.Top - before.Top);

				// The active cell is recorded only when an editor is shown, so a column without
				// one leaves no active cell.
				m_activeRow = row;
				m_activeColumn = col;

				/*
				 * use the min size as a hint. On win2k at least for a combobox, 
				 * they won't set the height to be smaller than the min size, so
				 * we might as well init it to that
				 */

				Rectangle newBounds = bounds;

				// The editor grows to at least its MinimumSize. Some combo boxes refuse a height
				// smaller than that.
				if (m_activeControl is IEditingListViewControl )
				{
					Size size = ((IEditingListViewControl)m_activeControl).MinimumSize;
					newBounds = new Rectangle(bounds.Location, 
						new Size(size.Width > bounds.Width ? size.Width : bounds.Width, 
							size.Height > bounds.Height ? size.Height : bounds.Height));
				}
				
				// The editor is shifted horizontally to stay inside the client area, keeping its
				// width.
				if (newBounds.Left < this.ClientRectangle.Left)
				{
					newBounds.Location = new Point(this.ClientRectangle.Left, newBounds.Top);
				}
				else if (newBounds.Right > this.ClientRectangle.Right)
				{
					newBounds.Location = new Point(this.ClientRectangle.Right - newBounds.Width, newBounds.Top);
				}

				m_activeControl.Bounds = newBounds ;
				m_activeControl.Height = newBounds.Height;

				if (m_activeControl is IEditingListViewControl)
				{
					((IEditingListViewControl)m_activeControl).ItemValue = str;
				}
				else
				{
					m_activeControl.Text = str;
				}
				m_activeControl.Show();
				// Mono's ListView draws its items in a child control of its own, kept above every control
				// added to the list, so there the editor is raised over it.
				Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
				if (xplatUI != null)
				{
					xplatUI.GetMethod("SetZOrder", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(
						null, new object[] { m_activeControl.Handle, IntPtr.Zero, true, false });
				}
				// Focus and Select together move keyboard input into the editor, so its own key
				// handling begins.
				m_activeControl.Focus();
				m_activeControl.Select();
			}
		}


		#region Add Columns

		/// <summary>
		/// Adds a new editable column to the EditingListView. The control is specified by the EditingListViewEditType parameter.
		/// </summary>
		public virtual int InsertEditableColumn(ColumnHeader header, EditingListViewEditType type)
		{
			int index = base.Columns.Add(header);

			SetEditableColumn(index, type);

			return index;
		}

		/// <summary>
		/// Adds a new editable column to the EditingListView. The control is specified by the EditingListViewEditType parameter.
		/// </summary>
		public virtual int InsertEditableColumn(string str, int width, HorizontalAlignment textAlign, EditingListViewEditType type)
		{
			ColumnHeader column = new ColumnHeader();
			column.Text = str;
			column.Width = width;
			column.TextAlign = textAlign;

			return InsertEditableColumn(column, type);
		}

		/// <summary>
		/// Adds a new editable column to the EditingListView. The control specified to use for editing must implement IEditingListViewControl.
		/// </summary>
		public virtual int InsertEditableColumn(ColumnHeader header, Control control)
		{
			if (! (control is IEditingListViewControl) )
			{
				throw new ArgumentException("The control inserted into the EditingListView must implement the IEditingListViewControl interface");
			}
			((IEditingListViewControl)control).ListViewParent = this;
			int index = base.Columns.Add(header);

			SetEditableColumn(index, control);

			return index;
		}

		/// <summary>
		/// Adds a new editable column to the EditingListView. The control specified to use for editing must implement IEditingListViewControl.
		/// </summary>
		public virtual int InsertEditableColumn(string str, int width, HorizontalAlignment textAlign, Control control)
		{
			ColumnHeader column = new ColumnHeader();
			column.Text = str;
			column.Width = width;
			column.TextAlign = textAlign;

			return InsertEditableColumn(column, control);
		}
		#endregion

		#endregion

		#region EventHandling
		public delegate void EditingListViewEventHandler(object sender, EditingListViewEventArgs e);
		[Category("Action")]
		public event EditingListViewEventHandler ControlShowing;
		protected virtual void OnControlShowing(EditingListViewEventArgs args)
		{
			if (ControlShowing != null)
			{
				ControlShowing(this, args);
			}
		}

		public delegate void CancelEditingListViewEventHandler(object sender, CancelEditingListViewEventArgs e);
		[Category("Action")]
		public event CancelEditingListViewEventHandler ValueChanging;
		protected virtual void OnValueChanging(CancelEditingListViewEventArgs args)
		{
			if (ValueChanging != null)
			{
				ValueChanging(this, args);
			}
		}


		[Category("Action")]
		public event EditingListViewEventHandler ValueChanged;
		protected virtual void OnValueChanged(EditingListViewEventArgs args)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, args);
			}
		}

		#endregion
	}


}
