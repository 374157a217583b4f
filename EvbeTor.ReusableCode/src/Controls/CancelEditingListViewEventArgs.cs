using System;
using System.Windows.Forms;

namespace EvbeTor.ReusableCode.Controls
{
	/// <summary>
	/// Cancelable event data for editing a cell of an EditingListView.
	/// </summary>
	public class CancelEditingListViewEventArgs : EditingListViewEventArgs
	{
		private bool m_cancel;

		/// <summary>
		/// Starts not cancelled; a handler sets Cancel to true to stop the edit.
		/// </summary>
		public CancelEditingListViewEventArgs(
			Control control, int row, int col, String text) : 
			base (control, row, col, text)
		{
			Cancel = false;
		}

		public bool Cancel
		{
			get{return m_cancel;}
			set{m_cancel = value;}
		}
	}
}
