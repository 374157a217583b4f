/*
 * Declares the editor kinds an editing list view can offer and the contract an in-place editor
 * exposes: its value, minimum size and owning list view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvbeTor.ReusableCode.Controls
{
	public enum EditingListViewEditType
	{
		TextBox,
		SimpleComboBox,
		DomainUpDown,
		NumericUpDown,
		Boolean
	}
	public interface IEditingListViewControl
	{
		string ItemValue
		{
			get;
			set;
		}
		Size MinimumSize
		{
			get;
		}
		EditingListView ListViewParent
		{
			get;
			set;
		}
	}
}
