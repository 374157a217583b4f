/*
 * Carries the editor control, row, column and text for one cell edit; only Text can be changed
 * afterwards, so event handlers can rewrite it.
 */
using System;
using System.Windows.Forms;

namespace EvbeTor.ReusableCode.Controls
{
	/// <summary>
	/// Event data for editing a cell of an EditingListView.
	/// </summary>
	public class EditingListViewEventArgs : EventArgs
	{
		private Control m_control;
		private int m_row, m_col;
		private String m_text;

		/// <summary>
		/// Stores the arguments as given, without checking for a null control or text or negative
		/// indexes.
		/// </summary>
		public EditingListViewEventArgs(Control control, int row, int col, String text)
		{
			m_control = control;
			m_row = row;
			m_col = col;
			m_text = text;
		}

		public Control Control
		{
			get{ return m_control; }
		}

		public int Row
		{
			get{return m_row;}
		}

		public int Column
		{
			get{return m_col;}
		}

		public string Text
		{
			get{return m_text;}
			set{m_text = value;}
		}
	}
}
