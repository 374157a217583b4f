/*
 * A text box editor for EditingListView cells. Tab key messages are consumed. With Ctrl held,
 * arrow, page and Home/End key-downs are sent to the owning list's HandleMovement to move to
 * another cell. ItemValue loads the cell text with all of it selected.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EvbeTor.ReusableCode.Controls
{
	public class ListViewTextBox : TextBox, IEditingListViewControl
	{
		private EditingListView m_parent;

		public ListViewTextBox()
		{
			m_parent = null;
		}

		public ListViewTextBox(EditingListView parent)
		{
			m_parent = parent;
		}

		public EditingListView ListViewParent
		{
			get {return m_parent;}
			set {m_parent = value;}
		}

		protected override bool ProcessKeyMessage(ref Message m)
		{
			if (m.Msg == (int)WindowMessages.WM_KEYDOWN || m.Msg == (int)WindowMessages.WM_SYSKEYDOWN)
			{
				bool ctrlDown = ((int)(ModifierKeys & Keys.Control) == (int)Keys.Control);
				bool shiftDown = ((int)(ModifierKeys & Keys.Shift) == (int)Keys.Shift);

				Keys keyCode = (Keys)((int)m.WParam & 0xFFFF);
				// Tab is consumed with or without modifiers and never reaches the base text box
				// handling.
				if (keyCode == Keys.Tab)
				{
					return true;
				}
				else if (ctrlDown)
				{
					switch (keyCode)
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
							// Movement runs once per press, on WM_KEYDOWN only, and only when a
							// parent list is set.
							if (m.Msg == (int)WindowMessages.WM_KEYDOWN && m_parent != null)
							{
								m_parent.HandleMovement(keyCode, shiftDown);
							}
							return true;
						}
					}
				}
			}
			return base.ProcessKeyMessage (ref m);
		}

		#region IEditingListViewControl Members

		public string ItemValue
		{
			get{return Text;}
			set
			{
				Text = value;
				//Select the text of the control by default
				Select(0, Text.Length);
			}
		}

		public Size MinimumSize
		{
			// ShowControl grows the cell's bounds to at least 40 by 20 using this size.
			get{ return new Size(40,20); }
		}

		#endregion
	}
}
