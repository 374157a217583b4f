using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvbeTor.ReusableCode.Controls
{
	/// <summary>
	/// Numeric up-down control used for in-place editing in an EditingListView.
	/// </summary>
	public class ListViewNumericUpDown : NumericUpDown, IEditingListViewControl
	{
		/// <summary>
		/// Null until a parent is given; key movement is then swallowed but not forwarded.
		/// </summary>
		private EditingListView m_parent;

		public ListViewNumericUpDown() : base()
		{
			m_parent = null;
		}

		public ListViewNumericUpDown(EditingListView parent) : base() 
		{
			m_parent = parent;
		}

		public EditingListView ListViewParent
		{
			get { return m_parent; }
			set { m_parent = value; }
		}

		protected override bool ProcessKeyPreview(ref Message m)
		{
			// Ctrl plus a navigation key moves between cells instead of changing the number, so it
			// is caught before the base control sees it.
			if(m.Msg == (int)WindowMessages.WM_KEYDOWN || m.Msg == (int)WindowMessages.WM_SYSKEYDOWN)
			{
				bool control = (ModifierKeys & Keys.Control) == Keys.Control;
				bool shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
				// The low 16 bits of WParam hold the virtual key code; the long cast keeps this
				// working on 64-bit processes.
				Keys key = (Keys)unchecked((int)(long)m.WParam & 0xffff);
				if(control  
					&& (key==Keys.Up || key==Keys.Down || key==Keys.Left || key==Keys.Right
					|| key==Keys.Home || key==Keys.End || key==Keys.PageUp || key==Keys.PageDown))
				{
					// Only key-down forwards the move; a system key-down is still marked handled
					// so it does nothing.
					if(m.Msg == (int)WindowMessages.WM_KEYDOWN && m_parent!=null)
					{
						m_parent.HandleMovement(key, shift);
					}

					// Handled
					return true;
				}
			} 

			return base.ProcessKeyPreview (ref m);
		}
		
		public string ItemValue
		{
			get
			{ 
				return Text;
			}

			set
			{ 
				// Unparsable text falls back to 0 when 0 is in range, else to Minimum; for example
				// range 5..10 with "abc" gives 5.
				try
				{

					// Set the max
					Value = Maximum;

					// Set the min
					Value = Minimum;

					// Set the value
					Value = decimal.Parse (value);

				}
				catch(Exception)
				{

					// See if we can use 0
					if(Minimum <= 0 && Maximum >= 0)
					{

						// Set default value
						Value = 0;

					}
					else
					{

						// Set empty value
						Value = Minimum;

					}

				}

				// Select all text
				Select (0, Text.Length);

			}
		}

		/// <summary>
		/// Fixed smallest size for the editor, 40 by 20 pixels, whatever the font.
		/// </summary>
		public Size MinimumSize
		{
			get
			{
				return new Size (40, 20);
			}
		}

	}
}
