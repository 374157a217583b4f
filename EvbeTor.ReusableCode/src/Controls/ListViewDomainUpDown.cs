/*
 * A domain up-down editor for EditingListView cells. With Ctrl held, arrow, page and Home/End
 * key-downs are sent to the owning list's HandleMovement to move to another cell. ItemValue picks
 * the entry that matches the cell text, ignoring case, or else shows the text as given.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EvbeTor.ReusableCode.Controls
{
	public class ListViewDomainUpDown : DomainUpDown, IEditingListViewControl
	{
		private EditingListView m_parent;

		public ListViewDomainUpDown()
		{
			m_parent = null;
		}

		public ListViewDomainUpDown(EditingListView parent)
		{
			m_parent = parent;
		}

		public EditingListView ListViewParent
		{
			get {return m_parent;}
			set {m_parent = value;}
		}

		/// <summary>
		/// The movement keys are caught here, in the preview of key messages sent to child windows
		/// such as the up-down's text entry part.
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message m)
		{
			if (m.Msg == (int)WindowMessages.WM_KEYDOWN || m.Msg == (int)WindowMessages.WM_SYSKEYDOWN)
			{
				bool ctrlDown = ((int)(ModifierKeys & Keys.Control) == (int)Keys.Control);
				bool shiftDown = ((int)(ModifierKeys & Keys.Shift) == (int)Keys.Shift);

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
							if (m.Msg == (int)WindowMessages.WM_KEYDOWN && m_parent != null)
							{
								m_parent.HandleMovement(keyCode, shiftDown);
							}
							return true;
						}
					}
				}
			}
			return base.ProcessKeyPreview (ref m);
		}

		#region IEditingListViewControl implementation
		public string ItemValue
		{
			get{return Text;}
			set
			{
				// Both sides are lowercased, so "RED" selects an entry "Red".
				string str = value.ToLower();
				bool foundMatch = false;
				for (int i = 0; i < this.Items.Count; i++)
				{
					if (str.Equals(Items[i].ToString().ToLower()))
					{
						SelectedIndex = i;
						foundMatch = true;
						break;
					}
				}

				// Unmatched text stays as typed rather than snapping to an entry.
				if (!foundMatch) 
				{
					Text = value;
				}

				//Select the text of the control by default
				Select(0, Text.Length);
			}
		}


		public Size MinimumSize
		{
			get{ return new Size(40,20); }
		}

		#endregion
	}
}
