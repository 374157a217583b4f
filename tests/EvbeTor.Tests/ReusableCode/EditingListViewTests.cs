/*
 * Drives an EditingListView on a shown form the way a user would, then checks the editor events
 * and the committed cell text. The constructor builds one plain column and four editable columns,
 * each with a different editor kind, and fills two rows. It logs every ControlShowing,
 * ValueChanging and ValueChanged event as a string in m_events and keeps the last shown editor in
 * m_editor. Each test clicks cells or presses keys through UserListView and compares the log and
 * the item texts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvbeTor.ReusableCode.Controls;
using Xunit;

namespace EvbeTor.Tests.ReusableCode
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts with fresh rows and an empty
	/// log; Dispose closes the form afterwards.
	/// </summary>
	public class EditingListViewTests : IDisposable
	{
		/// <summary>
		/// Lets the test press and release the mouse over a cell, and press keys, as the user does.
		/// </summary>
		private class UserListView : EditingListView
		{
			/// <summary>
			/// The button goes down dragX pixels left of the cell's middle and comes up there.
			/// </summary>
			public void ClickCell(int row, int col, int dragX = 0)
			{
				// The rectangle is treated as client coordinates, since the point is passed
				// through PointToScreen; for a 100-pixel column starting at 100, the click lands
				// at x = 150.
				Rectangle cell = CalculateBounds(row, col);
				Point point = new Point(cell.Left + cell.Width / 2, cell.Top + cell.Height / 2);
				Cursor.Position = PointToScreen(point);
				// The button goes down dragX pixels left of the point where it comes up, so a test
				// can simulate a small drag.
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, point.X - dragX, point.Y, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
			}

			public void PressKey(Keys keyData)
			{
				// Goes through ProcessDialogKey, where Tab and the Ctrl+arrow keys reach the list,
				// instead of raising key events.
				ProcessDialogKey(keyData);
			}
		}

		private Form m_form = new Form();
		private UserListView m_list = new UserListView();
		private List<string> m_events = new List<string>();
		/// <summary>
		/// Tests keep reading this after the editor hides, to check its text and visibility.
		/// </summary>
		private Control m_editor;

		public EditingListViewTests()
		{
			// The width lets all five 100-pixel columns show side by side, so every cell can be
			// clicked.
			m_form.ClientSize = new Size(520, 200);
			m_list.View = View.Details;
			m_list.Dock = DockStyle.Fill;
			m_list.Columns.Add("Name", 100, HorizontalAlignment.Left);
			// Column 0 gets no editor; columns 1 to 4 get a text box, a simple combo box, a
			// numeric up-down and a domain up-down, in that order.
			m_list.InsertEditableColumn("Text", 100, HorizontalAlignment.Left, EditingListViewEditType.TextBox);
			m_list.InsertEditableColumn("Combo", 100, HorizontalAlignment.Left, EditingListViewEditType.SimpleComboBox);
			m_list.InsertEditableColumn("Number", 100, HorizontalAlignment.Left, EditingListViewEditType.NumericUpDown);
			m_list.InsertEditableColumn("Domain", 100, HorizontalAlignment.Left, EditingListViewEditType.DomainUpDown);
			m_list.Items.Add(new ListViewItem(new string[] { "one", "a", "x", "1", "low" }));
			m_list.Items.Add(new ListViewItem(new string[] { "two", "b", "y", "2", "high" }));
			m_list.ControlShowing += delegate(object sender, EditingListViewEventArgs e)
			{
				m_editor = e.Control;
				// Logged as "showing row,column text", the form the tests compare against.
				m_events.Add("showing " + e.Row + "," + e.Column + " " + e.Text);
			};
			m_list.ValueChanging += delegate(object sender, CancelEditingListViewEventArgs e) { m_events.Add("changing " + e.Text); };
			m_list.ValueChanged += delegate(object sender, EditingListViewEventArgs e) { m_events.Add("changed " + e.Text); };
			((ComboBox)m_list.Controls[1]).Items.AddRange(new object[] { "x", "y", "z" });
			((DomainUpDown)m_list.Controls[3]).Items.AddRange(new object[] { "low", "high" });
			// By this point the editors already sit in the list's Controls: index 1 is the combo
			// box, filled with x, y, z, and index 3 is the domain up-down, filled with low, high.
			m_form.Controls.Add(m_list);
			m_form.Show();
			// Lets the form finish showing and laying out before any test computes cell bounds.
			Application.DoEvents();
		}

		public void Dispose()
		{
			m_form.Dispose();
		}

		private IEditingListViewControl Editor
		{
			get { return (IEditingListViewControl)m_editor; }
		}

		[Fact]
		public void ClickingACellEditsItAndCommitsTheValue()
		{
			m_list.ClickCell(0, 1);
			Assert.IsType<ListViewTextBox>(m_editor);
			Assert.True(m_editor.Visible);
			Assert.Equal("a", m_editor.Text);
			m_editor.Text = "changed";
			// Committing raises ValueChanging and then ValueChanged, and writes the editor text
			// into the cell.
			m_list.HideActiveControl(true);
			Assert.Equal("changed", m_list.GetItemText(0, 1));
			Assert.Equal(new[] { "showing 0,1 a", "changing changed", "changed changed" }, m_events);
			Assert.False(m_editor.Visible);
		}

		[Fact]
		public void EachEditorKindEditsItsColumn()
		{
			// Row 1 column 2 holds "y"; SelectedIndex 2 then picks "z", which the next click
			// commits.
			m_list.ClickCell(1, 2);
			Assert.IsType<ListViewComboBox>(m_editor);
			Assert.Equal("y", Editor.ItemValue);
			((ComboBox)m_editor).SelectedIndex = 2;

			// Opening a new cell commits the open editor first, as the final row shows "z" and
			// "5".
			m_list.ClickCell(1, 3);
			Assert.IsType<ListViewNumericUpDown>(m_editor);
			((NumericUpDown)m_editor).Value = 5;

			m_list.ClickCell(1, 4);
			Assert.IsType<ListViewDomainUpDown>(m_editor);
			Assert.Equal("high", Editor.ItemValue);
			((DomainUpDown)m_editor).SelectedIndex = 0;
			// Only the last editor needs an explicit commit.
			m_list.HideActiveControl(true);

			Assert.Equal(new[] { "two", "b", "z", "5", "low" }, new[] {
				m_list.GetItemText(1, 0), m_list.GetItemText(1, 1), m_list.GetItemText(1, 2),
				m_list.GetItemText(1, 3), m_list.GetItemText(1, 4) });
		}

		[Fact]
		public void ClicksOnTheReadOnlyColumnOrADraggedMouseOpenNoEditor()
		{
			m_list.ClickCell(0, 0);
			// A press 10 pixels left of the release counts as a drag, and column 0 has no editor,
			// so neither click logs anything.
			m_list.ClickCell(0, 1, 10);
			Assert.Empty(m_events);
			// At 9 pixels the click still counts, so exactly one showing event is logged.
			m_list.ClickCell(0, 1, 9);
			Assert.Single(m_events);
		}

		[Fact]
		public void TabAndCtrlArrowsMoveBetweenEditableCells()
		{
			// From 0,1, Tab goes to 0,2, Ctrl+Down to 1,2, Ctrl+Right to 1,3, Shift+Tab back to
			// 1,2 and Ctrl+Left to 1,1. The second Ctrl+Left, at the first editable column, logs
			// nothing.
			m_list.ClickCell(0, 1);
			m_list.PressKey(Keys.Tab);
			m_list.PressKey(Keys.Control | Keys.Down);
			m_list.PressKey(Keys.Control | Keys.Right);
			m_list.PressKey(Keys.Shift | Keys.Tab);
			m_list.PressKey(Keys.Control | Keys.Left);
			m_list.PressKey(Keys.Control | Keys.Left);
			Assert.Equal(new[] { "showing 0,1 a", "showing 0,2 x", "showing 1,2 y", "showing 1,3 2",
				"showing 1,2 y", "showing 1,1 b" }, m_events.FindAll(e => e.StartsWith("showing")));
		}

		[Fact]
		public void AMoveBelowTheVisibleRowsScrollsTheEditorWithItsRow()
		{
			// Brings the list to 30 rows, more than the 200-pixel form shows.
			for (int i = 2; i < 30; i++)
			{
				m_list.Items.Add(new ListViewItem(new string[] { "row", "r" + i }));
			}
			m_list.ClickCell(0, 1);
			m_list.PressKey(Keys.Control | Keys.End);
			Assert.Equal("showing 29,1 r29", m_events[m_events.Count - 1]);
			// The editor's top matches the last row's top, so the list scrolled and the editor
			// moved with the row.
			Assert.Equal(m_list.Items[29].Bounds.Top, m_editor.Top);
		}

		[Fact]
		public void TabWrapsToTheNextRowOnlyWithNavigationWrap()
		{
			// Column 4 is the last editable column; with wrapping off, Tab there opens nothing
			// new.
			m_list.ClickCell(0, 4);
			m_list.PressKey(Keys.Tab);
			Assert.Single(m_events);

			m_list.NavigationWrap = true;
			m_list.PressKey(Keys.Tab);
			// Wrapping moves to column 1 of the next row and skips the plain column 0.
			Assert.Equal("showing 1,1 b", m_events[m_events.Count - 1]);
		}

		[Fact]
		public void ValueChangingCanReplaceOrRefuseTheValue()
		{
			// Runs after the constructor's logging handler; it refuses "refused" and upper-cases
			// whatever it lets through.
			m_list.ValueChanging += delegate(object sender, CancelEditingListViewEventArgs e)
			{
				e.Cancel = e.Text == "refused";
				e.Text = e.Text.ToUpper();
			};
			m_list.ClickCell(0, 1);
			m_editor.Text = "refused";
			// The refused commit keeps the editor open on cell 0,1 instead of moving it, and the
			// cell keeps "a".
			m_list.ClickCell(1, 2);
			Assert.True(m_editor.Visible);
			Assert.Equal("a", m_list.GetItemText(0, 1));

			m_editor.Text = "taken";
			m_list.HideActiveControl(true);
			Assert.False(m_editor.Visible);
			Assert.Equal("TAKEN", m_list.GetItemText(0, 1));
		}

		[Fact]
		public void AnUnchangedValueRaisesNoValueChanged()
		{
			// An untouched commit still raises ValueChanging, but not ValueChanged.
			m_list.ClickCell(0, 1);
			m_list.HideActiveControl(true);
			Assert.Equal(new[] { "showing 0,1 a", "changing a" }, m_events);
		}
	}
}
