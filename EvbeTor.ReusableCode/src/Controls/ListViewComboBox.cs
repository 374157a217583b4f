/*
 * A combo box editor for EditingListView cells. With Ctrl held, arrow, page and Home/End key-downs
 * are sent to the owning list's HandleMovement to move to another cell. ItemValue loads a cell's
 * text as a chosen entry or as raw text, depending on DropDownStyle.
 */
using System.Windows.Forms;
using System.Drawing;

namespace EvbeTor.ReusableCode.Controls
{
	public class ListViewComboBox : ComboBox, IEditingListViewControl
	{
		private EditingListView m_parent;

		public ListViewComboBox()
		{
			m_parent = null;
		}

		public ListViewComboBox(EditingListView parent)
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

				// The low 16 bits of WParam carry the virtual-key code.
				Keys keyCode = (Keys)((int)m.WParam & 0xFFFF);
				if (ctrlDown)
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
							// Both key-down kinds are swallowed, but movement runs once, on
							// WM_KEYDOWN, and only if a parent is set.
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

		#region IEditingListViewControl implementation
		public string ItemValue
		{
			get{return Text;}
			set
			{
				int index = base.FindStringExact(value);

				if (index != -1) 
				{
					SelectedIndex = index;
				}

				// A DropDownList cannot show unlisted text, so the first entry is used; a Boolean
				// cell holding "yes" shows "True".
				if (DropDownStyle == ComboBoxStyle.DropDownList)
				{
					if (index == -1 && Items.Count > 0)
					{
						SelectedIndex = 0;
					}
				}
				else
				{
					Text = value;
					//Select the text of the control by default
					Select(0, Text.Length);
				}

			}
		}


		public Size MinimumSize
		{
			get{ return new Size(40,20); }
		}

		#endregion
	}
}
