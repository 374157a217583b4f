using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.DockableWindow;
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
	public class TableEditorTests : SettingsTestBase
	{
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		private string m_file;
		private List<MainFrame> m_frames = new List<MainFrame>();
		private Queue<Action<Form>> m_answers = new Queue<Action<Form>>();
		private List<Form> m_answered = new List<Form>();
		private List<string> m_errors = new List<string>();
		private Timer m_timer = new Timer();

		public TableEditorTests()
		{
			string dir = Path.GetDirectoryName(typeof(TableEditorTests).Assembly.Location);
			while (!Directory.Exists(Path.Combine(dir, "009_EvbeTorSR3TableEditor")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			m_file = Path.Combine(SettingsFolder, "Example.sr3ta");
			File.Copy(Path.Combine(dir, "009_EvbeTorSR3TableEditor/examples/Example.sr3ta"), m_file);
			m_timer.Interval = 50;
			m_timer.Tick += AnswerDialogs;
			m_timer.Start();
		}

		public override void Dispose()
		{
			m_timer.Dispose();
			foreach (MainFrame frame in m_frames)
				frame.Dispose();
			base.Dispose();
			Assert.Empty(m_errors);
		}

		#region Helpers
		/// <summary>
		/// Each modal dialog that opens gets the next queued answer; one with none left is cancelled
		/// and reported.
		/// </summary>
		private void AnswerDialogs(object sender, EventArgs e)
		{
			foreach (Form form in new ArrayList(Application.OpenForms))
			{
				if (!form.Modal || !form.Visible || m_answered.Contains(form))
					continue;
				m_answered.Add(form);
				if (m_answers.Count == 0)
				{
					m_errors.Add("unexpected dialog " + form.Text);
					form.DialogResult = DialogResult.Cancel;
					return;
				}
				Action<Form> answer = m_answers.Dequeue();
				form.BeginInvoke(new MethodInvoker(delegate
				{
					try { answer(form); }
					catch (Exception ex) { m_errors.Add(ex.ToString()); form.DialogResult = DialogResult.Cancel; }
				}));
				return;
			}
		}

		private void Answer(Action<Form> answer)
		{
			m_answers.Enqueue(answer);
		}

		private void Answer(DialogResult result)
		{
			Answer(delegate(Form form) { form.DialogResult = result; });
		}

		private static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, Any).Invoke(target, args);
		}

		private MainFrame Start()
		{
			MainFrame frame = new MainFrame();
			typeof(MainFrame).GetField("m_current", Any).SetValue(null, frame);
			m_frames.Add(frame);
			frame.Show();
			Application.DoEvents();
			return frame;
		}

		private MainFrame StartWithFile()
		{
			MainFrame frame = Start();
			Call(frame, "ReadTables", m_file);
			return frame;
		}

		private static MenuItem Item(MainFrame frame, params string[] path)
		{
			Menu menu = frame.Menu;
			foreach (string text in path)
			{
				Menu parent = menu;
				foreach (MenuItem item in parent.MenuItems)
				{
					if (item.Text.Replace("&", "") == text)
						menu = item;
				}
				Assert.NotSame(parent, menu);
			}
			return (MenuItem)menu;
		}

		private static DWManager Docking(MainFrame frame)
		{
			foreach (Control control in frame.Controls)
			{
				if (control is DWManager)
					return (DWManager)control;
			}
			return null;
		}

		private static TreeView Tree(MainFrame frame)
		{
			return (TreeView)frame.Tables.Controls[0];
		}

		private static List<string> Texts(TreeNodeCollection nodes)
		{
			List<string> texts = new List<string>();
			foreach (TreeNode node in nodes)
				texts.Add(node.Text);
			return texts;
		}

		private static TreeNode Node(TreeNodeCollection nodes, string text)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Text.StartsWith(text))
					return node;
				TreeNode found = Node(node.Nodes, text);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Selects the table in the tree and double-clicks it.
		/// </summary>
		private static TableView Open(MainFrame frame, string table)
		{
			Tree(frame).SelectedNode = Node(Tree(frame).Nodes, table);
			Call(frame.Tables, "TableToolbar_DoubleClick", Tree(frame), EventArgs.Empty);
			Application.DoEvents();
			return (TableView)Docking(frame).ActiveDocument.Child;
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		private static DataGrid Grid(TableView view)
		{
			return Find<DataGrid>(view, "tableData");
		}

		private static List<string> Headers(TableView view)
		{
			List<string> headers = new List<string>();
			foreach (DataGridColumnStyle style in Grid(view).TableStyles[0].GridColumnStyles)
				headers.Add(style.HeaderText);
			return headers;
		}

		private static XmlElement Table(MainFrame frame, string name)
		{
			return (XmlElement)frame.Document.SelectSingleNode("//sr3:Table[@name='" + name + "']", frame.NSManager);
		}

		private XmlElement Saved(string name)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(m_file);
			return (XmlElement)doc.SelectSingleNode("//sr3:Table[@name='" + name + "']", TableHelpers.NSManager);
		}
		#endregion

		[Fact]
		public void StartListsBooksThenRestoresSizeLayoutRecentFilesAndTheLastFile()
		{
			MainFrame first = Start();
			Assert.Equal(0, Docking(first).ToolWindows.IndexOf("Tables"));
			Assert.True(Docking(first).ToolWindows[0].Visible);
			Assert.Equal(new[] { "Shadowrun Third Edition", "Player's Handbook", "Monster Manual", "Man and Machine", "Magic in the Shadows" }, Texts(Tree(first).Nodes));
			Call(first, "ReadTables", m_file);
			first.Size = new Size(700, 500);
			Call(first, "mimView_Popup", null, EventArgs.Empty);
			Item(first, "View", "Table Tree").PerformClick();
			first.Close();

			MainFrame second = Start();
			Assert.Equal(new Size(700, 500), second.Size);
			Assert.False(Docking(second).ToolWindows[0].Visible);
			Assert.Equal(m_file, second.FileName);
			Assert.Single(Item(second, "File", "Recent Table Files").MenuItems);
			Assert.Equal(new[] { "Shadowrun Third Edition", "Man and Machine" }, Texts(Tree(second).Nodes));
		}

		[Fact]
		public void FileCommandsKeepTheTitleAndAskBeforeDroppingChanges()
		{
			MainFrame frame = StartWithFile();
			Assert.Equal("Table Editor - " + m_file, frame.Text);
			TableView view = Open(frame, "Damage Levels");
			view.DataTable.Rows[0]["Boxes"] = "2";
			Assert.Equal("Table Editor - " + m_file + " *", frame.Text);
			Item(frame, "File", "Save").PerformClick();
			Assert.Equal("2", ((XmlElement)Saved("Damage Levels").SelectSingleNode("sr3:Data/sr3:Entry", TableHelpers.NSManager)).GetAttribute("Boxes"));
			Assert.Equal("Table Editor - " + m_file, frame.Text);

			string copy = Path.Combine(SettingsFolder, "Copy.sr3ta");
			Call(frame, "SaveTables", copy);
			Item(frame, "File", "New").PerformClick();
			Assert.Equal("Table Editor", frame.Text);
			Assert.Null(Node(Tree(frame).Nodes, "Damage Levels"));
			Call(frame, "ReadTables", copy);
			Item(frame, "File", "Recent Table Files").MenuItems[1].PerformClick();
			Assert.Equal(m_file, frame.FileName);

			// Close with changes: Cancel keeps the file, Yes saves it, and exit asks too.
			Table(frame, "Damage Levels").SetAttribute("page", "113");
			frame.Modified = true;
			Answer(DialogResult.Cancel);
			Item(frame, "File", "Close").PerformClick();
			Assert.Equal(m_file, frame.FileName);
			Answer(DialogResult.Yes);
			Item(frame, "File", "Close").PerformClick();
			Assert.Equal("", frame.FileName);
			Assert.Equal("113", Saved("Damage Levels").GetAttribute("page"));
			frame.Modified = true;
			Answer(DialogResult.Cancel);
			frame.Close();
			Assert.False(frame.IsDisposed);
			Answer(DialogResult.No);
			frame.Close();
			Assert.True(frame.IsDisposed);
		}

		[Fact]
		public void TreeGroupsTablesByBookAndOpensEachTableOnce()
		{
			MainFrame frame = StartWithFile();
			TreeNode book = Tree(frame).Nodes[0];
			Assert.Equal(new[] { "Success Table (p. 38)", "Damage Levels (p. 112)" }, Texts(book.Nodes));
			Assert.Equal(new[] { "Cyberware Grades (p. 9)" }, Texts(Tree(frame).Nodes[1].Nodes));

			TableView success = Open(frame, "Success Table");
			Open(frame, "Damage Levels");
			Assert.Same(success, Open(frame, "Success Table"));
			Assert.Equal(2, Docking(frame).Documents.Length);
			Docking(frame).Documents[1].Activate();
			Assert.Same(book.Nodes[1], Tree(frame).SelectedNode);
		}

		[Fact]
		public void TableViewEditsMarkTheFileAndAreWrittenBack()
		{
			MainFrame frame = StartWithFile();
			TableView view = Open(frame, "Success Table");
			Assert.Equal(new[] { "Target NumberMin (1)", "Target NumberMax (1)", "Difficulty" }, Headers(view));
			Assert.Equal(3, view.DataTable.Rows.Count);

			Grid(view).TableStyles[0].GridColumnStyles[2].Width = 180;
			Assert.True(frame.Modified);
			CurrencyManager rows = (CurrencyManager)Grid(view).BindingContext[view.DataTable];
			rows.AddNew();
			((DataRowView)rows.Current)["Difficulty"] = "Extreme";
			rows.EndCurrentEdit();
			Item(frame, "File", "Save").PerformClick();
			XmlElement saved = Saved("Success Table");
			Assert.Equal("180", ((XmlElement)saved.SelectSingleNode("sr3:Schema/sr3:Column[@name='Difficulty']", TableHelpers.NSManager)).GetAttribute("width"));
			Assert.Equal(4, saved.SelectNodes("sr3:Data/sr3:Entry", TableHelpers.NSManager).Count);

			// Closing the tab writes the view back; so does exit.
			view.DataTable.Rows[0]["Difficulty"] = "Trivial";
			Docking(frame).ActiveDocument.Close();
			Assert.Contains("Difficulty=\"Trivial\"", Table(frame, "Success Table").OuterXml);
			view = Open(frame, "Success Table");
			view.DataTable.Rows[1]["Difficulty"] = "Routine";
			Answer(DialogResult.Yes);
			frame.Close();
			Assert.Contains("Difficulty=\"Routine\"", Saved("Success Table").OuterXml);
		}

		[Fact]
		public void EditDialogChangesTheTableOnOkOnlyAndInsertAddsANewTable()
		{
			MainFrame frame = StartWithFile();
			TableView view = Open(frame, "Damage Levels");
			string before = Table(frame, "Damage Levels").OuterXml;
			Answer(delegate(Form edit)
			{
				Find<TextBox>(edit, "tableName").Text = "Changed";
				Answer(delegate(Form column)
				{
					Find<TextBox>(column, "columnName").Text = "Notes";
					Find<Button>(column, "bOK").PerformClick();
				});
				Find<Button>(edit, "bNewColumn").PerformClick();
				Find<Button>(edit, "bCancel").PerformClick();
			});
			Find<Button>(view, "editButton").PerformClick();
			Assert.Equal(before, Table(frame, "Damage Levels").OuterXml);

			Answer(delegate(Form edit)
			{
				Find<TextBox>(edit, "tableName").Text = "Wound Levels";
				Find<TextBox>(edit, "page").Text = "125";
				Find<CheckBox>(edit, "cbWebEnhancement").Checked = true;
				Answer(delegate(Form column)
				{
					Find<TextBox>(column, "columnName").Text = "Modifier";
					Find<ComboBox>(column, "inputType").SelectedIndex = 0;
					Find<CheckBox>(column, "ranged").Checked = true;
					Find<CheckBox>(column, "rollable").Checked = true;
					Find<ComboBox>(column, "dieCount").SelectedIndex = 2;
					Find<Button>(column, "bOK").PerformClick();
				});
				Find<Button>(edit, "bNewColumn").PerformClick();
				Find<ListView>(edit, "columns").Items[2].Selected = true;
				Find<Button>(edit, "bMoveUp").PerformClick();
				Find<Button>(edit, "bOK").PerformClick();
			});
			Find<Button>(view, "editButton").PerformClick();
			XmlElement table = Table(frame, "Wound Levels");
			Assert.Equal("125", table.GetAttribute("page"));
			Assert.Equal("True", table.GetAttribute("we"));
			Assert.Equal(new[] { "Level", "ModifierMin (2)", "ModifierMax (2)", "Boxes" }, Headers(view));
			Assert.Contains("input=\"Boolean\"", table.OuterXml);
			Assert.Equal("Wound Levels", Docking(frame).ActiveDocument.Text);

			frame.Modified = false;
			Answer(delegate(Form edit)
			{
				Find<TextBox>(edit, "tableName").Text = "Implants";
				ComboBox book = Find<ComboBox>(edit, "book");
				book.SelectedIndex = book.FindStringExact("Man and Machine");
				Find<TextBox>(edit, "page").Text = "5";
				Answer(delegate(Form column)
				{
					Find<TextBox>(column, "columnName").Text = "Name";
					Find<Button>(column, "bOK").PerformClick();
				});
				Find<Button>(edit, "bNewColumn").PerformClick();
				Find<Button>(edit, "bOK").PerformClick();
			});
			Item(frame, "Edit", "Insert New Table...").PerformClick();
			Assert.Equal(new[] { "Implants (p. 5)", "Cyberware Grades (p. 9)" }, Texts(Tree(frame).Nodes[1].Nodes));
			Assert.Equal("Implants", Docking(frame).ActiveDocument.Text);
			Assert.Equal("Man and Machine", Table(frame, "Implants").GetAttribute("book"));
			Assert.True(frame.Modified);
		}

		[Fact]
		public void EditTableAndDeleteTableMenusWorkOnTheSelectedTable()
		{
			MainFrame frame = StartWithFile();
			Tree(frame).SelectedNode = Node(Tree(frame).Nodes, "Cyberware Grades");
			Answer(delegate(Form edit)
			{
				Assert.Equal("Cyberware Grades", Find<TextBox>(edit, "tableName").Text);
				Find<CheckBox>(edit, "cbWebEnhancement").Checked = true;
				Find<Button>(edit, "bOK").PerformClick();
			});
			Item(frame, "Edit", "Edit Table...").PerformClick();
			Assert.Equal("True", Table(frame, "Cyberware Grades").GetAttribute("we"));
			Assert.Equal("Cyberware Grades", Docking(frame).ActiveDocument.Text);
			Assert.True(frame.Modified);

			frame.Modified = false;
			Answer(DialogResult.No);
			Item(frame, "Edit", "Delete Table...").PerformClick();
			Assert.NotNull(Table(frame, "Cyberware Grades"));
			Answer(DialogResult.Yes);
			Item(frame, "Edit", "Delete Table...").PerformClick();
			Assert.Null(Table(frame, "Cyberware Grades"));
			Assert.Empty(Docking(frame).Documents);
			Assert.Null(Node(Tree(frame).Nodes, "Cyberware Grades"));
			Assert.True(frame.Modified);
		}

		[Fact]
		public void GroupByBookAndTableTreeToggleAndAreRemembered()
		{
			MainFrame frame = StartWithFile();
			Open(frame, "Success Table");
			Open(frame, "Damage Levels");
			Item(frame, "View", "Group by", "Book").PerformClick();
			Assert.False(frame.GroupByBook);
			Assert.Equal(new[] { "Success Table (p. 38)", "Damage Levels (p. 112)", "Cyberware Grades (p. 9)" }, Texts(Tree(frame).Nodes));
			Docking(frame).Documents[0].Activate();
			Assert.Same(Tree(frame).Nodes[0], Tree(frame).SelectedNode);

			Call(frame, "mimView_Popup", null, EventArgs.Empty);
			Item(frame, "View", "Table Tree").PerformClick();
			Call(frame, "mimView_Popup", null, EventArgs.Empty);
			Assert.False(Item(frame, "View", "Table Tree").Checked);
			Item(frame, "View", "Table Tree").PerformClick();
			Call(frame, "mimView_Popup", null, EventArgs.Empty);
			Assert.True(Item(frame, "View", "Table Tree").Checked);
			frame.Close();

			frame = Start();
			Assert.False(Item(frame, "View", "Group by", "Book").Checked);
			Item(frame, "View", "Group by", "Book").PerformClick();
			Assert.Equal(new[] { "Shadowrun Third Edition", "Man and Machine" }, Texts(Tree(frame).Nodes));
		}

		[Fact]
		public void HelpAboutShowsTheAboutBox()
		{
			MainFrame frame = Start();
			string title = null;
			Answer(delegate(Form about) { title = about.GetType().Name; about.Close(); });
			Item(frame, "Help", "About Table Editor...").PerformClick();
			Assert.Equal("About", title);
		}

		[Fact]
		public void DeletingAGridRowMarksTheFileAndSaves()
		{
			MainFrame frame = StartWithFile();
			TableView view = Open(frame, "Damage Levels");
			((CurrencyManager)Grid(view).BindingContext[view.DataTable]).RemoveAt(0);
			Assert.True(frame.Modified);
			Item(frame, "File", "Save").PerformClick();
			Assert.DoesNotContain("Light", Saved("Damage Levels").OuterXml);
			Assert.Equal(3, Saved("Damage Levels").SelectNodes("sr3:Data/sr3:Entry", TableHelpers.NSManager).Count);
		}

		[Fact]
		public void EditWithUnsavedCellEditsKeepsTheOrderSetInTheDialog()
		{
			MainFrame frame = StartWithFile();
			TableView view = Open(frame, "Damage Levels");
			view.DataTable.Rows[0]["Boxes"] = "2";
			Answer(delegate(Form edit)
			{
				Find<ListView>(edit, "columns").Items[1].Selected = true;
				Find<Button>(edit, "bMoveUp").PerformClick();
				Find<Button>(edit, "bOK").PerformClick();
			});
			Find<Button>(view, "editButton").PerformClick();
			Item(frame, "File", "Save").PerformClick();
			Assert.Equal(new[] { "Boxes", "Level" }, Headers(view));
			XmlElement saved = Saved("Damage Levels");
			Assert.Equal("0", ((XmlElement)saved.SelectSingleNode("sr3:Schema/sr3:Column[@name='Boxes']", TableHelpers.NSManager)).GetAttribute("order"));
			Assert.Contains("Boxes=\"2\"", saved.OuterXml);
		}

		[Fact]
		public void NewOpenAndCloseCloseTheOldViews()
		{
			MainFrame frame = StartWithFile();
			Open(frame, "Damage Levels");
			Item(frame, "File", "New").PerformClick();
			Assert.Empty(Docking(frame).Documents);
			Call(frame, "ReadTables", m_file);
			Open(frame, "Damage Levels");
			Call(frame, "ReadTables", m_file);
			Assert.Empty(Docking(frame).Documents);
			Open(frame, "Damage Levels");
			Item(frame, "File", "Close").PerformClick();
			Assert.Empty(Docking(frame).Documents);
			Assert.Null(Docking(frame).ActiveDocument);
		}

		[Fact]
		public void ATableInsertedIntoABookWithoutTablesShowsUnderIt()
		{
			MainFrame frame = StartWithFile();
			Answer(delegate(Form edit)
			{
				Find<TextBox>(edit, "tableName").Text = "Critter Powers";
				ComboBox book = Find<ComboBox>(edit, "book");
				book.SelectedIndex = book.FindStringExact("Monster Manual");
				Answer(delegate(Form column)
				{
					Find<TextBox>(column, "columnName").Text = "Power";
					Find<Button>(column, "bOK").PerformClick();
				});
				Find<Button>(edit, "bNewColumn").PerformClick();
				Find<Button>(edit, "bOK").PerformClick();
			});
			Item(frame, "Edit", "Insert New Table...").PerformClick();
			TreeNode book = Node(Tree(frame).Nodes, "Monster Manual");
			Assert.Same(Tree(frame), book.TreeView);
			Assert.Equal(new[] { "Critter Powers ()" }, Texts(book.Nodes));
		}
	}
}
