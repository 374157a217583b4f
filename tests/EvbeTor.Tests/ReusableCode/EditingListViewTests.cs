using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvbeTor.ReusableCode.Controls;
using Xunit;

namespace EvbeTor.Tests.ReusableCode
{
	public class EditingListViewTests : IDisposable
	{
		/// <summary>
		/// Lets the test press and release the mouse over a cell as the user does.
		/// </summary>
		private class ClickableListView : EditingListView
		{
			public void Click(int row, int col)
			{
				Rectangle cell = CalculateBounds(row, col);
				Point point = new Point(cell.Left + cell.Width / 2, cell.Top + cell.Height / 2);
				Cursor.Position = PointToScreen(point);
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
			}

			public bool PressKey(Keys keyData)
			{
				return ProcessDialogKey(keyData);
			}
		}

		private Form m_form = new Form();
		private ClickableListView m_list = new ClickableListView();
		private List<string> m_events = new List<string>();

		public EditingListViewTests()
		{
			m_form.ClientSize = new Size(520, 200);
			m_list.View = View.Details;
			m_list.Dock = DockStyle.Fill;
			m_list.Columns.Add("Name", 100, HorizontalAlignment.Left);
			m_list.InsertEditableColumn("Text", 100, HorizontalAlignment.Left, EditingListViewEditType.TextBox);
			m_list.InsertEditableColumn("Combo", 100, HorizontalAlignment.Left, EditingListViewEditType.SimpleComboBox);
			m_list.InsertEditableColumn("Number", 100, HorizontalAlignment.Left, EditingListViewEditType.NumericUpDown);
			m_list.InsertEditableColumn("Domain", 100, HorizontalAlignment.Left, EditingListViewEditType.DomainUpDown);
			m_list.Items.Add(new ListViewItem(new string[] { "one", "a", "x", "1", "low" }));
			m_list.Items.Add(new ListViewItem(new string[] { "two", "b", "y", "2", "high" }));
			m_list.ControlShowing += delegate(object sender, EditingListViewEventArgs e) { m_events.Add("showing " + e.Text); };
			m_list.ValueChanging += delegate(object sender, CancelEditingListViewEventArgs e) { m_events.Add("changing " + e.Text); };
			m_list.ValueChanged += delegate(object sender, EditingListViewEventArgs e) { m_events.Add("changed " + e.Text); };
			m_form.Controls.Add(m_list);
			m_form.Show();
			Application.DoEvents();
		}

		public void Dispose()
		{
			m_form.Dispose();
		}

		private Control EditorAt(int col)
		{
			foreach (Control child in m_list.Controls)
			{
				if (child.Visible && child.Bounds.IntersectsWith(new Rectangle(100 * col + 5, child.Top, 90, 1)))
				{
					return child;
				}
			}
			return null;
		}

		[Fact]
		public void ClickingACellEditsItAndCommitsTheValue()
		{
			m_list.Click(0, 1);
			TextBox editor = Assert.IsType<ListViewTextBox>(EditorAt(1));
			Assert.Equal("a", editor.Text);
			editor.Text = "changed";
			m_list.HideActiveControl(true);
			Assert.Equal("changed", m_list.GetItemText(0, 1));
			Assert.Equal(new[] { "showing a", "changing changed", "changed changed" }, m_events);
			Assert.False(editor.Visible);
		}
	}
}
