/*
 * Drives the Table Editor's main window through its menus against a copy of the example table
 * file, and checks the window, the in-memory document and the file on disk. Helpers find the table
 * tree, open tables by double-clicking their nodes, and read grid headers. Table reads the frame's
 * live document, while Saved reloads the file, so comparing the two shows what a save actually
 * wrote. Handlers for dialogs and message boxes are queued with Answering or Answer before the
 * click that opens them, because those windows are modal. Handlers for nested dialogs are queued
 * from inside the outer handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.ReusableCode.Forms;
using EvbeTor.SR3.Shared.Tables;
using EvbeTor.SR3.TableEditor;
using Xunit;

namespace EvbeTor.Tests.TableEditor
{
	/// <summary>
	/// The Table Editor's jobs, driven through its menus on the example file (two books, three
	/// tables, one ranged and rollable). File dialogs are bypassed by calling the method they lead
	/// to; message boxes and the edit dialogs are answered as they open.
	/// </summary>
	public class TableEditorTests : ProgramTestBase<MainFrame>
	{
		/// <summary>
		/// Each test gets its own temporary copy of the example, so saves never change the example
		/// itself.
		/// </summary>
		private string m_file;

		public TableEditorTests()
		{
			string dir = Path.GetDirectoryName(typeof(TableEditorTests).Assembly.Location);
			// Climbs upward from the assembly folder until it finds the editor project folder. If
			// none exists, GetDirectoryName eventually returns null and Path.Combine throws.
			while (!Directory.Exists(Path.Combine(dir, "EvbeTor.SR3.TableEditor")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			m_file = TempFile("Example.sr3ta");
			File.Copy(Path.Combine(dir, "EvbeTor.SR3.TableEditor/examples/Example.sr3ta"), m_file);
		}

		#region Helpers
		private MainFrame StartWithFile()
		{
			MainFrame frame = Start();
			// Calls the method the Open dialog leads to, by name, so no file dialog appears.
			Call(frame, "ReadTables", m_file);
			return frame;
		}

		private TreeView Tree
		{
			// The tree is the first control inside the Tables tool window.
			get { return (TreeView)Frame.Tables.Controls[0]; }
		}

		private static List<string> Texts(TreeNodeCollection nodes)
		{
			List<string> texts = new List<string>();
			foreach (TreeNode node in nodes)
				texts.Add(node.Text);
			return texts;
		}

		private TreeNode Node(string text)
		{
			// Matches by prefix because table nodes carry a page suffix, such as "Damage Levels
			// (p. 112)".
			return FindNode(Tree.Nodes, delegate(TreeNode node) { return node.Text.StartsWith(text); });
		}

		/// <summary>
		/// Selects the table in the tree and double-clicks it.
		/// </summary>
		private TableView Open(string table)
		{
			// DoubleClick returns the document the double-click opened.
			return (TableView)DoubleClick(Node(table));
		}

		private static DataGrid Grid(TableView view)
		{
			return Find<DataGrid>(view, "tableData");
		}

		private static List<string> Headers(TableView view)
		{
			List<string> headers = new List<string>();
			// Ranged columns appear as a Min/Max pair with the die count in brackets, such as
			// "Target NumberMin (1)".
			foreach (DataGridColumnStyle style in Grid(view).TableStyles[0].GridColumnStyles)
				headers.Add(style.HeaderText);
			return headers;
		}

		private XmlElement Table(string name)
		{
			return (XmlElement)Frame.Document.SelectSingleNode("//sr3:Table[@name='" + name + "']", Frame.NSManager);
		}

		private XmlElement Saved(string name)
		{
			// Reloads the file from disk, so it shows only what was saved, not pending in-memory
			// changes.
			XmlDocument doc = new XmlDocument();
			doc.Load(m_file);
			return (XmlElement)doc.SelectSingleNode("//sr3:Table[@name='" + name + "']", TableHelpers.NSManager);
		}
		/// <summary>
		/// Edit > Insert New Table..., the dialog given a name, book, page (none when null) and one
		/// new column.
		/// </summary>
		private void InsertTable(string name, string book, string page, string column)
		{
			// The outer handler fills the edit dialog, then queues the column dialog's handler
			// before clicking New Column, which opens that dialog modally.
			Answering(delegate(Form edit)
			{
				Find<TextBox>(edit, "tableName").Text = name;
				Choose(edit, "book", book);
				if (page != null)
					Find<TextBox>(edit, "page").Text = page;
				Answering(delegate(Form dialog)
				{
					Find<TextBox>(dialog, "columnName").Text = column;
					Find<Button>(dialog, "bOK").PerformClick();
				});
				Find<Button>(edit, "bNewColumn").PerformClick();
				Find<Button>(edit, "bOK").PerformClick();
			});
			Click("miInsertNewTable");
		}
		#endregion

		[Fact]
		public void StartListsBooksThenRestoresSizeLayoutRecentFilesAndTheLastFile()
		{
			MainFrame first = Start();
			Assert.Equal(0, Docking.ToolWindows.IndexOf("Tables"));
			Assert.True(Docking.ToolWindows[0].Visible);
			Assert.Equal(new[] { "Shadowrun Third Edition", "Player's Handbook", "Monster Manual", "Man and Machine", "Magic in the Shadows" }, Texts(Tree.Nodes));
			Call(first, "ReadTables", m_file);
			first.Size = new Size(700, 500);
			// Hides the tree before closing so the next start can show that the hidden state was
			// remembered.
			Click("mimView", "miTableTree");
			first.Close();

			MainFrame second = Start();
			Assert.Equal(new Size(700, 500), second.Size);
			Assert.False(Docking.ToolWindows[0].Visible);
			Assert.Single(Docking.Controls.Cast<Control>(), c => c.Visible); // the documents, no empty pane
			Assert.Equal(m_file, second.FileName);
			Assert.Single(Menu("miRecentTables").MenuItems);
			Assert.Equal(new[] { "Shadowrun Third Edition", "Man and Machine" }, Texts(Tree.Nodes));
		}

		[Fact]
		public void FileCommandsKeepTheTitleAndAskBeforeDroppingChanges()
		{
			MainFrame frame = StartWithFile();
			Assert.Equal("Table Editor - " + m_file, frame.Text);
			TableView view = Open("Damage Levels");
			view.DataTable.Rows[0]["Boxes"] = "2";
			// An unsaved cell edit adds " *" to the title, and saving removes it.
			Assert.Equal("Table Editor - " + m_file + " *", frame.Text);
			Click("miSave");
			Assert.Equal("2", ((XmlElement)Saved("Damage Levels").SelectSingleNode("sr3:Data/sr3:Entry", TableHelpers.NSManager)).GetAttribute("Boxes"));
			Assert.Equal("Table Editor - " + m_file, frame.Text);

			string copy = TempFile("Copy.sr3ta");
			// Saving under a second name makes the copy the most recent file, which pushes the
			// original to menu position 1.
			Call(frame, "SaveTables", copy);
			Click("miNew");
			Assert.Empty(Docking.Documents);
			Assert.Equal("Table Editor", frame.Text);
			Assert.Null(Node("Damage Levels"));
			Call(frame, "ReadTables", copy);
			Menu("miRecentTables").MenuItems[1].PerformClick();
			Assert.Equal(m_file, frame.FileName);

			// Close with changes: Cancel keeps the file, Yes saves it, and exit asks too.
			Table("Damage Levels").SetAttribute("page", "113");
			frame.Modified = true;
			// Cancel at the save prompt leaves the file open; Yes saves the page change, then
			// closes.
			Answer(DialogResult.Cancel);
			Click("miClose");
			Assert.Equal(m_file, frame.FileName);
			Answer(DialogResult.Yes);
			Click("miClose");
			Assert.Equal("", frame.FileName);
			Assert.Equal("113", Saved("Damage Levels").GetAttribute("page"));
			frame.Modified = true;
			Answer(DialogResult.Cancel);
			frame.Close();
			// Cancel at the exit prompt keeps the window alive; No lets it close without saving.
			Assert.False(frame.IsDisposed);
			Answer(DialogResult.No);
			frame.Close();
			Assert.True(frame.IsDisposed);
		}

		[Fact]
		public void TreeGroupsTablesByBookAndOpensEachTableOnce()
		{
			StartWithFile();
			TreeNode book = Tree.Nodes[0];
			Assert.Equal(new[] { "Success Table (p. 38)", "Damage Levels (p. 112)" }, Texts(book.Nodes));
			Assert.Equal(new[] { "Cyberware Grades (p. 9)" }, Texts(Tree.Nodes[1].Nodes));

			TableView success = Open("Success Table");
			Open("Damage Levels");
			// Opening a table that is already open returns the same view rather than a second
			// document.
			Assert.Same(success, Open("Success Table"));
			Assert.Equal(2, Docking.Documents.Length);
			Docking.Documents[1].Activate();
			// Activating a document selects its table's node in the tree.
			Assert.Same(book.Nodes[1], Tree.SelectedNode);
		}

		[Fact]
		public void TableViewEditsMarkTheFileAndAreWrittenBack()
		{
			MainFrame frame = StartWithFile();
			TableView view = Open("Success Table");
			Assert.Equal(new[] { "Target NumberMin (1)", "Target NumberMax (1)", "Difficulty" }, Headers(view));
			Assert.Equal(3, view.DataTable.Rows.Count);

			// Only a column width changes here, yet the file is still marked modified.
			Grid(view).TableStyles[0].GridColumnStyles[2].Width = 180;
			Assert.True(frame.Modified);
			CurrencyManager rows = (CurrencyManager)Grid(view).BindingContext[view.DataTable];
			// The row is added through the grid's CurrencyManager so the grid tracks it.
			// EndCurrentEdit commits it, taking the example's 3 rows to 4.
			rows.AddNew();
			((DataRowView)rows.Current)["Difficulty"] = "Extreme";
			rows.EndCurrentEdit();
			Click("miSave");
			XmlElement saved = Saved("Success Table");
			Assert.Equal("180", ((XmlElement)saved.SelectSingleNode("sr3:Schema/sr3:Column[@name='Difficulty']", TableHelpers.NSManager)).GetAttribute("width"));
			Assert.Equal(4, saved.SelectNodes("sr3:Data/sr3:Entry", TableHelpers.NSManager).Count);

			// Closing the tab writes the view back; so does exit.
			view.DataTable.Rows[0]["Difficulty"] = "Trivial";
			// Closing the tab writes the edit into the in-memory document but does not save the
			// file.
			Docking.ActiveDocument.Close();
			Assert.Contains("Difficulty=\"Trivial\"", Table("Success Table").OuterXml);
			view = Open("Success Table");
			view.DataTable.Rows[1]["Difficulty"] = "Routine";
			// Yes answers the save prompt raised on exit, so the Routine edit reaches the file.
			Answer(DialogResult.Yes);
			frame.Close();
			Assert.Contains("Difficulty=\"Routine\"", Saved("Success Table").OuterXml);
		}

		[Fact]
		public void ARangedColumnNamedWithMinKeepsBothWidths()
		{
			StartWithFile();
			TableView view = Open("Damage Levels");
			Answering(delegate(Form edit)
			{
				Answering(delegate(Form column)
				{
					Find<TextBox>(column, "columnName").Text = "Minutes";
					Find<CheckBox>(column, "ranged").Checked = true;
					Find<Button>(column, "bOK").PerformClick();
				});
				Find<Button>(edit, "bNewColumn").PerformClick();
				Find<Button>(edit, "bOK").PerformClick();
			});
			Find<Button>(view, "editButton").PerformClick();
			// Only the Max half is widened; the saved column keeps the Min default of 100
			// alongside 150 for Max.
			Grid(view).TableStyles[0].GridColumnStyles["MinutesMax"].Width = 150;
			Click("miSave");
			XmlElement column = (XmlElement)Saved("Damage Levels").SelectSingleNode("sr3:Schema/sr3:Column[@name='Minutes']", TableHelpers.NSManager);
			Assert.Equal("100", column.GetAttribute("widthMin"));
			Assert.Equal("150", column.GetAttribute("widthMax"));
		}

		[Fact]
		public void EditDialogChangesTheTableOnOkOnlyAndInsertAddsANewTable()
		{
			MainFrame frame = StartWithFile();
			TableView view = Open("Damage Levels");
			// A snapshot of the table, compared after Cancel, shows that nothing changed without
			// OK.
			string before = Table("Damage Levels").OuterXml;
			Answering(delegate(Form edit)
			{
				Find<TextBox>(edit, "tableName").Text = "Changed";
				Answering(delegate(Form column)
				{
					Find<TextBox>(column, "columnName").Text = "Notes";
					Find<Button>(column, "bOK").PerformClick();
				});
				Find<Button>(edit, "bNewColumn").PerformClick();
				Find<Button>(edit, "bCancel").PerformClick();
			});
			Find<Button>(view, "editButton").PerformClick();
			Assert.Equal(before, Table("Damage Levels").OuterXml);

			Answering(delegate(Form edit)
			{
				Find<TextBox>(edit, "tableName").Text = "Wound Levels";
				Find<TextBox>(edit, "page").Text = "125";
				Find<CheckBox>(edit, "cbWebEnhancement").Checked = true;
				Answering(delegate(Form column)
				{
					Find<TextBox>(column, "columnName").Text = "Modifier";
					Find<ComboBox>(column, "inputType").SelectedIndex = 0;
					Find<CheckBox>(column, "ranged").Checked = true;
					Find<CheckBox>(column, "rollable").Checked = true;
					Find<ComboBox>(column, "dieCount").SelectedIndex = 2;
					Find<Button>(column, "bOK").PerformClick();
				});
				Find<Button>(edit, "bNewColumn").PerformClick();
				// The new column is added third (index 2); moving it up places it between Level
				// and Boxes.
				Find<ListView>(edit, "columns").Items[2].Selected = true;
				Find<Button>(edit, "bMoveUp").PerformClick();
				Find<Button>(edit, "bOK").PerformClick();
			});
			Find<Button>(view, "editButton").PerformClick();
			XmlElement table = Table("Wound Levels");
			Assert.Equal("125", table.GetAttribute("page"));
			Assert.Equal("True", table.GetAttribute("we"));
			Assert.Equal(new[] { "Level", "ModifierMin (2)", "ModifierMax (2)", "Boxes" }, Headers(view));
			// Input type 0 is saved as Boolean, and die count index 2 shows as "(2)" in the
			// headers.
			Assert.Contains("input=\"Boolean\"", table.OuterXml);
			Assert.Equal("Wound Levels", Docking.ActiveDocument.Text);
			// The renamed table replaces Damage Levels in the tree and keeps its new page 125.
			Assert.Equal(new[] { "Success Table (p. 38)", "Wound Levels (p. 125)" }, Texts(Tree.Nodes[0].Nodes));

			// Clearing Modified first proves that the insert sets it again.
			frame.Modified = false;
			InsertTable("Implants", "Man and Machine", "5", "Name");
			// The new page-5 table lands before the page-9 table, not after it.
			Assert.Equal(new[] { "Implants (p. 5)", "Cyberware Grades (p. 9)" }, Texts(Tree.Nodes[1].Nodes));
			Assert.Equal("Implants", Docking.ActiveDocument.Text);
			Assert.Equal("Man and Machine", Table("Implants").GetAttribute("book"));
			Assert.True(frame.Modified);
		}

		[Fact]
		public void EditTableAndDeleteTableMenusWorkOnTheSelectedTable()
		{
			MainFrame frame = StartWithFile();
			Tree.SelectedNode = Node("Cyberware Grades");
			Answering(delegate(Form edit)
			{
				Assert.Equal("Cyberware Grades", Find<TextBox>(edit, "tableName").Text);
				Find<CheckBox>(edit, "cbWebEnhancement").Checked = true;
				Choose(edit, "book", "Shadowrun Third Edition");
				Find<Button>(edit, "bOK").PerformClick();
			});
			Click("miEditTable");
			// Moving the only table of Man and Machine to another book empties that book, and it
			// leaves the tree.
			Assert.Equal(new[] { "Shadowrun Third Edition" }, Texts(Tree.Nodes));
			Assert.Equal("Cyberware Grades (p. 9)", Tree.Nodes[0].Nodes[0].Text);
			Assert.Equal("True", Table("Cyberware Grades").GetAttribute("we"));
			Assert.Equal("Cyberware Grades", Docking.ActiveDocument.Text);
			Assert.True(frame.Modified);

			frame.Modified = false;
			// No at the delete confirmation keeps the table; Yes removes it, closes its document
			// and drops its node.
			Answer(DialogResult.No);
			Click("miDeleteTable");
			Assert.NotNull(Table("Cyberware Grades"));
			Answer(DialogResult.Yes);
			Click("miDeleteTable");
			Assert.Null(Table("Cyberware Grades"));
			Assert.Empty(Docking.Documents);
			Assert.Null(Node("Cyberware Grades"));
			Assert.True(frame.Modified);
		}

		[Fact]
		public void TickingOnlyTheWebEnhancementIsWrittenOnOk()
		{
			StartWithFile();
			Tree.SelectedNode = Node("Damage Levels");
			Answering(delegate(Form edit)
			{
				Find<CheckBox>(edit, "cbWebEnhancement").Checked = true;
				Find<Button>(edit, "bOK").PerformClick();
			});
			Click("miEditTable");
			// A change to the web-enhancement box alone is enough to be written on OK.
			Assert.Equal("True", Table("Damage Levels").GetAttribute("we"));
		}

		[Fact]
		public void GroupByBookAndTableTreeToggleAndAreRemembered()
		{
			MainFrame frame = StartWithFile();
			Open("Success Table");
			Open("Damage Levels");
			Click("miGroupByBook");
			Assert.False(frame.GroupByBook);
			// Ungrouped, the tree lists every table at top level.
			Assert.Equal(new[] { "Success Table (p. 38)", "Damage Levels (p. 112)", "Cyberware Grades (p. 9)" }, Texts(Tree.Nodes));
			Docking.Documents[0].Activate();
			Assert.Same(Tree.Nodes[0], Tree.SelectedNode);

			Click("mimView", "miTableTree");
			// Popup is raised before Checked is read so the menu shows the current tree state.
			Popup("mimView");
			Assert.False(Menu("miTableTree").Checked);
			Click("miTableTree");
			Popup("mimView");
			Assert.True(Menu("miTableTree").Checked);
			frame.Close();

			// After a restart the ungrouped setting is still in force, and grouping again shows
			// only the books from the reopened last file.
			frame = Start();
			Assert.False(Menu("miGroupByBook").Checked);
			Click("miGroupByBook");
			Assert.Equal(new[] { "Shadowrun Third Edition", "Man and Machine" }, Texts(Tree.Nodes));
		}

		[Fact]
		public void HelpAboutShowsTheAboutBox()
		{
			Start();
			string title = null;
			// The handler records the window's type and closes it so the modal window returns.
			Answering(delegate(Form about) { title = about.GetType().Name; about.Close(); });
			Click("miAbout");
			Assert.Equal("About", title);
		}

		[Fact]
		public void DeletingAGridRowMarksTheFileAndSaves()
		{
			MainFrame frame = StartWithFile();
			TableView view = Open("Damage Levels");
			((CurrencyManager)Grid(view).BindingContext[view.DataTable]).RemoveAt(0);
			Assert.True(frame.Modified);
			Click("miSave");
			Assert.DoesNotContain("Light", Saved("Damage Levels").OuterXml);
			Assert.Equal(3, Saved("Damage Levels").SelectNodes("sr3:Data/sr3:Entry", TableHelpers.NSManager).Count);
		}

		[Fact]
		public void EditWithUnsavedCellEditsKeepsTheOrderSetInTheDialog()
		{
			StartWithFile();
			TableView view = Open("Damage Levels");
			// The cell edit is still pending when the dialog reorders columns; both the new order
			// and the edit must survive the save.
			view.DataTable.Rows[0]["Boxes"] = "2";
			Answering(delegate(Form edit)
			{
				Find<ListView>(edit, "columns").Items[1].Selected = true;
				Find<Button>(edit, "bMoveUp").PerformClick();
				Find<Button>(edit, "bOK").PerformClick();
			});
			Find<Button>(view, "editButton").PerformClick();
			Click("miSave");
			Assert.Equal(new[] { "Boxes", "Level" }, Headers(view));
			XmlElement saved = Saved("Damage Levels");
			Assert.Equal("0", ((XmlElement)saved.SelectSingleNode("sr3:Schema/sr3:Column[@name='Boxes']", TableHelpers.NSManager)).GetAttribute("order"));
			Assert.Contains("Boxes=\"2\"", saved.OuterXml);
		}

		[Fact]
		public void ATableInsertedIntoABookWithoutTablesShowsUnderIt()
		{
			StartWithFile();
			InsertTable("Critter Powers", "Monster Manual", null, "Power");
			TreeNode book = Node("Monster Manual");
			Assert.Same(Tree, book.TreeView);
			// A table with no page shows empty brackets.
			Assert.Equal(new[] { "Critter Powers ()" }, Texts(book.Nodes));
		}

		[Fact]
		public void YesToTheSavePromptThenCancellingSaveAsKeepsTheTables()
		{
			InsertTable("Critter Powers", "Monster Manual", null, "Power");
			// Yes at the save prompt leads to Save As, and cancelling that aborts New, so the
			// table and the modified flag stay.
			Answer("Yes");
			Answer(DialogResult.Cancel);
			Click("miNew");
			Assert.True(Frame.Modified);
			Assert.NotNull(Table("Critter Powers"));
		}

		[Fact]
		public void AMissingLastFileOrABrokenRecentFileIsReportedAndChangesNothing()
		{
			StartWithMissingLastFile(TempFile("Missing.sr3ta"), "miRecentTables");

			Call(Frame, "ReadTables", m_file);
			// Overwriting the loaded file with invalid content makes reopening it from the recent
			// list fail; after OK on the report, the current file name and tables are unchanged.
			File.WriteAllText(m_file, "not tables");
			Answer("OK");
			Menu("miRecentTables").MenuItems[0].PerformClick();
			Assert.Equal(m_file, Frame.FileName);
			Assert.NotNull(Table("Damage Levels"));
		}
	}
}
