/*
 * Drives the magic editor's main frame through its menus, spell tree, docked views and spell list
 * toolbar, then checks the resulting XML spell document, window title, recent-file menu and spell
 * list HTML. Each test begins with a started frame and builds spells with InsertSpell. It saves
 * them to temporary files and reads them back through the frame's ReadSpells, which is called by
 * name through Call. A prompt is answered with Answer before the click that raises it, and some of
 * these calls return a function that reports which dialog appeared. The tree is the TreeView
 * inside Frame.Tree, reached by its control name.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.DockableWindow;
using EvbeTor.SR3.MagicEditor;
using EvbeTor.SR3.MagicEditor.Views.SpellListView;
using Xunit;
using SpellLevelInfoType = EvbeTor.SR3.MagicEditor.Views.SpellLevelInfoType;

namespace EvbeTor.Tests.MagicEditor
{
	public class MainFrameTests : MagicEditorTestBase
	{
		/// <summary>
		/// Finds a spell anywhere in the frame's document by its name attribute, using the frame's
		/// namespace manager for the sr3 prefix. The result is null when no spell has that name,
		/// and the delete test relies on this.
		/// </summary>
		private XmlElement Spell(string name)
		{
			return (XmlElement)Frame.Document.SelectSingleNode("//sr3:Spell[@name='" + name + "']", Frame.NSManager);
		}

		/// <summary>
		/// The tree is looked up again on every access, so after Start opens a new frame it refers
		/// to that frame's control.
		/// </summary>
		private TreeView Tree
		{
			get { return Find<TreeView>(Frame.Tree, "tree"); }
		}

		[Fact]
		public void Start_ShowsTheToolWindowsAndRestoresLayoutRecentFilesAndTheLastFile()
		{
			// A fresh start registers both tool windows and shows an empty Grimoire root with
			// nothing selected.
			Assert.NotEqual(-1, Docking.ToolWindows.IndexOf("Spells"));
			Assert.NotEqual(-1, Docking.ToolWindows.IndexOf("Spell List Control"));
			Assert.Equal("Grimoire", Tree.Nodes[0].Text);
			Assert.Null(Tree.SelectedNode);
			// Double-clicking with no node selected must open no document.
			Call(Tree, "OnDoubleClick", EventArgs.Empty);
			Assert.Empty(Docking.Documents);
			InsertSpell("Fireball", "Player's Handbook", "231");
			Frame.FileName = TempFile("a.sr3ma");
			// Saving, hiding the spell tree and closing the frame store the last file, a
			// recent-file entry and the tool window layout that the restart below must bring back.
			Click("mimFile", "miSave");
			Click("mimView", "miSpellTree");
			Frame.Close();

			// After the restart the tree toolbar is hidden, because miSpellTree switched it off
			// before the close, while the spell list toolbar is still visible.
			Start();
			Assert.Equal(TempFile("a.sr3ma"), Frame.FileName);
			Assert.Equal(1, Frame.SpellCount);
			Assert.Equal(1, Menu("miRecentSpellFiles").MenuItems.Count);
			Assert.False(Get<DWToolWindow>(Frame, "twTreeToolbar").Visible);
			Assert.True(Get<DWToolWindow>(Frame, "twSpellListToolbar").Visible);
		}

		[Fact]
		public void File_NewOpenCloseSaveRecentTitleAndTheSavePrompt()
		{
			InsertSpell("Fireball", "Player's Handbook", "231");
			// An unsaved change with no file name shows an asterisk in the title, and after saving
			// the title shows the path instead.
			Assert.Equal("Magic Editor *", Frame.Text);
			Frame.FileName = TempFile("a.sr3ma");
			Click("mimFile", "miSave");
			Assert.Equal("Magic Editor - " + TempFile("a.sr3ma"), Frame.Text);

			// New, Close and Open close the views of the old document
			Click("mimFile", "miNew");
			Assert.Empty(Docking.Documents);
			Assert.Equal("Magic Editor", Frame.Text);
			// Reading the saved file again fills the tree, so the double-click below can open a
			// view.
			Call(Frame, "ReadSpells", TempFile("a.sr3ma"));
			Assert.NotNull(Spell("Fireball"));
			// The five levels down are the root, the book, the group, the first letter and then
			// the spell node.
			DoubleClick(Tree.Nodes[0].Nodes[0].Nodes[0].Nodes[0].Nodes[0]);
			Assert.Single(Docking.Documents);
			Click("mimFile", "miClose");
			Assert.Empty(Docking.Documents);
			// Close empties everything under the root but keeps the root node itself.
			Assert.Equal(0, Tree.Nodes[0].Nodes.Count);
			// The only recent entry is the file saved above, so clicking it loads its one spell
			// again.
			Menu("miRecentSpellFiles").MenuItems[0].PerformClick();
			Assert.Equal(1, Frame.SpellCount);

			// Cancel keeps the modified document, No discards it
			InsertSpell("Magic Missile", "Player's Handbook", "251");
			// The returned function gives the prompt that appeared, checked here as its caption
			// and form type joined by a bar. Cancel must stop New and leave the document modified.
			Func<string> prompt = Answer("Cancel");
			Click("mimFile", "miNew");
			Assert.Equal("Confirm Save Dirty|MessageBoxForm", prompt());
			Assert.True(Frame.Modified);
			// No discards the change, so the following New goes ahead and leaves an empty,
			// unmodified document.
			Answer("No");
			Click("mimFile", "miNew");
			Assert.False(Frame.Modified);
			Assert.Equal(0, Frame.SpellCount);
		}

		[Fact]
		public void Exit_AsksAndSavesTheOpenViews()
		{
			InsertSpell("Fireball", "Player's Handbook", "231");
			Frame.FileName = TempFile("a.sr3ma");
			Click("mimFile", "miSave");
			// The page is edited only in the open view. Yes to the exit prompt must write the view
			// back into the XML before the file is saved, or the file keeps 231.
			Find<TextBox>(ActiveView, "page").Text = "232";
			Answer("Yes");
			Frame.Close();
			Assert.True(Frame.IsDisposed);
			XmlDocument saved = new XmlDocument();
			saved.Load(TempFile("a.sr3ma"));
			// The file is checked directly: the root element, then its spell collection, then the
			// first spell.
			Assert.Equal("232", ((XmlElement)saved.DocumentElement.FirstChild.FirstChild).GetAttribute("page"));
		}

		[Fact]
		public void Edit_InsertNamesTheSpellInTheTreeAndDeleteRemovesItAndItsView()
		{
			InsertSpell("Fireball", "Player's Handbook", "231");
			// A new spell's tab shows an asterisk until it is written back, and its tree node adds
			// the version in parentheses.
			Assert.Equal("Fireball*", Docking.ActiveDocument.Text);
			TreeNode node = Tree.SelectedNode;
			Assert.Equal("Fireball (v1)", node.Text);
			Assert.Equal(1, Frame.SpellCount);

			// Yes confirms the deletion, which removes the XML element, closes the tab and
			// detaches the tree node.
			Answer("Yes");
			Click("mimEdit", "miDeleteItem");
			Assert.Null(Spell("Fireball"));
			Assert.Null(Docking.ActiveDocument);
			Assert.Null(node.TreeView);
			Assert.Equal(0, Frame.SpellCount);
			// The Edit menu is popped up first so that its items reflect the now-empty selection.
			Popup("mimEdit");
			Assert.False(Menu("miDeleteItem").Enabled);

			// A spell left without a name sits under its group, before the letters, and stays there
			// while others are opened
			InsertSpell("Fireball", "Player's Handbook", "231");
			// This spell is inserted with an empty name.
			InsertSpell("", "Player's Handbook", "232");
			Frame.FileName = TempFile("a.sr3ma");
			Click("mimFile", "miSave");
			Call(Frame, "ReadSpells", TempFile("a.sr3ma"));
			// The unnamed spell sits four levels down, directly under its group and ahead of the
			// letter nodes. Its text is a space followed by the version.
			node = Tree.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
			Assert.Equal(" (v1)", node.Text);
			// Opening Fireball, which sits under the letter node at index 1, must leave the
			// unnamed node in the tree.
			DoubleClick(Tree.Nodes[0].Nodes[0].Nodes[0].Nodes[1].Nodes[0]);
			Assert.NotNull(node.TreeView);
		}

		[Fact]
		public void View_RegroupsTheTreeAndHidesAndShowsTheToolWindows()
		{
			InsertSpell("Fireball", "Player's Handbook", "231");
			InsertSpell("Mana Bolt", "Magic in the Shadows", "12");
			TreeNode root = Tree.Nodes[0];
			// FullPath starts with "Grimoire" and a backslash, 9 characters that Substring drops.
			// By default spells are grouped by book, then group, then letter, and Mana Bolt's book
			// sorts first.
			Assert.Equal(@"Magic in the Shadows\Combat\M\Mana Bolt (v1)", root.Nodes[0].FirstNode.FirstNode.FirstNode.FullPath.Substring(9));
			// Each grouping click removes one more level: first the book, then the group, and
			// finally the letters, which leaves the spells directly under the root.
			Click("mimView", "miGroupByBook");
			Assert.Equal("Combat", Tree.Nodes[0].Nodes[0].Text);
			Click("mimView", "miGroupByGroup");
			Assert.Equal("F", Tree.Nodes[0].Nodes[0].Text);
			Click("mimView", "miGroupAlphabetically");
			Assert.Equal("Fireball (v1)", Tree.Nodes[0].Nodes[0].Text);

			Click("mimView", "miSpellLists");
			// Hiding the spell list toolbar takes it off its parent, and the View menu then shows
			// only the spell tree as checked.
			Assert.Null(Get<DWToolWindow>(Frame, "twSpellListToolbar").Parent);
			Popup("mimView");
			Assert.False(Menu("miSpellLists").Checked);
			Assert.True(Menu("miSpellTree").Checked);
			Click("mimView", "miSpellLists");
			Assert.NotNull(Get<DWToolWindow>(Frame, "twSpellListToolbar").Parent);
		}

		[Fact]
		public void MainInfo_IsSavedIntoTheSpellOnTabSwitchAndTabClose()
		{
			InsertSpell("Fireball", "Player's Handbook", "231");
			DWDocumentWindow spellTab = Docking.ActiveDocument;
			// Group and type are set only in the view. Pressing the display button on the spell
			// list control moves focus away from the tab, and that writes them into the XML and
			// clears the asterisk.
			Choose(ActiveView, "group", "Manipulation");
			Choose(ActiveView, "type", "Mana");
			Find<Button>(ShowSpellListControl(), "bDisplaySpellList").PerformClick();
			XmlElement spell = Spell("Fireball");
			Assert.Equal("Player's Handbook|231|Manipulation|Mana", spell.GetAttribute("book") + "|" + spell.GetAttribute("page") + "|" + spell.GetAttribute("group") + "|" + spell.GetAttribute("type"));
			Assert.Equal("Fireball", spellTab.Text);

			spellTab.Activate();
			Find<TextBox>(ActiveView, "name").Text = "Fire Ball";
			Choose(ActiveView, "book", "Magic in the Shadows");
			// Closing the tab writes back the new name and book, and the selected node is filed
			// again under the new book and letter.
			spellTab.Close();
			Assert.Equal("Fire Ball", spell.GetAttribute("name"));
			Assert.Equal(@"Magic in the Shadows\Manipulation\F\Fire Ball (v1)", Tree.SelectedNode.FullPath.Substring(9));
			// A newly inserted spell starts with the book chosen last.
			Click("mimEdit", "miInsertSpell");
			Assert.Equal("Magic in the Shadows", Find<ComboBox>(ActiveView, "book").Text);

			// A spell read without group and type gets the remembered ones it shows
			File.WriteAllText(TempFile("b.sr3ma"), "<sr3:Spells xmlns=\"http://www.tables.example/Main\" xmlns:sr3=\"http://www.tables.example/Main/Shadowrun\"><sr3:Spells>"
				+ "<sr3:Spell name=\"Light\" book=\"Player's Handbook\" page=\"248\" version=\"1\" /></sr3:Spells></sr3:Spells>");
			Call(Frame, "ReadSpells", TempFile("b.sr3ma"));
			DoubleClick(FindNode(Tree.Nodes, n => n.Text == "Light (v1)"));
			Docking.ActiveDocument.Close();
			Assert.Equal("Manipulation|Mana", Spell("Light").GetAttribute("group") + "|" + Spell("Light").GetAttribute("type"));
		}

		[Fact]
		public void Levels_AreAddedRemovedSavedAndReloaded()
		{
			// The trailing arguments come in triples of level type, item name and level. Here that
			// gives a class level Wizard 3 and a type 2 level Fire 4.
			InsertSpell("Fireball", "Player's Handbook", "231", 0, "Wizard", 3, 2, "Fire", 4);
			Control view = ActiveView;
			Button remove = Find<Button>(view, "bRemoveLevels");
			Assert.True(remove.Enabled);
			Find<TextBox>(view, "classElement").Text = "Evocation";
			Find<TextBox>(view, "notes").Text = "area";
			// The classElement and notes typed before adding are copied into the new level, whose
			// list text shows both in parentheses.
			AddLevel(view, 1, "Assassin", 2);
			ListBox levels = Find<ListBox>(view, "levels");
			Assert.Equal("Assassin  2 (Evocation) (area)", levels.Text);
			// The list is in insertion order (Wizard, Fire, Assassin), so removing index 1 drops
			// the Fire level.
			levels.SelectedIndex = 1;
			remove.PerformClick();
			Docking.ActiveDocument.Close();

			// In the XML the remaining levels keep insertion order, with Wizard first and Assassin
			// second.
			XmlNodeList infos = Spell("Fireball").SelectNodes("sr3:LevelInfos/sr3:LevelInfo", Frame.NSManager);
			Assert.Equal(2, infos.Count);
			Assert.Equal("1|Assassin|2|Evocation|area", ((XmlElement)infos[1]).GetAttribute("type") + "|" + ((XmlElement)infos[1]).GetAttribute("itemName") + "|" + ((XmlElement)infos[1]).GetAttribute("level") + "|" + ((XmlElement)infos[1]).GetAttribute("classElement") + "|" + ((XmlElement)infos[1]).GetAttribute("notes"));

			// Reopened, the list is ordered by item name
			Frame.DoubleClickOnNode(Spell("Fireball"), Tree.SelectedNode);
			levels = Find<ListBox>(ActiveView, "levels");
			Assert.Equal(new object[] { "Assassin  2 (Evocation) (area)", "Wizard  3" }, new object[] { levels.Items[0].ToString(), levels.Items[1].ToString() });
			Assert.False(Find<Button>(ActiveView, "bRemoveLevels").Enabled);
		}

		[Fact]
		public void SpellListControl_FillsTheSelectorsAndChoosingOneClearsTheOthers()
		{
			// By default the class selector shows Bard, the level info type is Class and five
			// books are chosen.
			SpellListToolbar control = ShowSpellListControl();
			Assert.Equal("Bard", Find<ComboBox>(control, "cbClass").Text);
			Assert.Equal(SpellLevelInfoType.Class, control.SpellLevelInfoType);
			Assert.True(Find<ComboBox>(control, "cbPrestigeClass").FindStringExact("Blackguard") > 0);
			Assert.Equal(5, control.ChosenBooks.Count);

			// The class, domain, school and prestige class selectors exclude one another. Choosing
			// one blanks the one chosen before, and ItemName and SpellLevelInfoType follow the
			// latest choice.
			Choose(control, "cbDomain", "Fire");
			Assert.Equal("", Find<ComboBox>(control, "cbClass").Text);
			Assert.Equal("Fire", control.ItemName);
			Choose(control, "cbSSchool", "Sorcery");
			Assert.Equal("", Find<ComboBox>(control, "cbDomain").Text);
			Choose(control, "cbPrestigeClass", "Assassin");
			Assert.Equal("Assassin", control.ItemName);
			Assert.Equal(SpellLevelInfoType.PrestigeClass, control.SpellLevelInfoType);
			// Each selector's last choice is stored in the config. The school entry is returned as
			// empty rather than the default x, so it is written as empty rather than removed.
			Assert.Equal("Assassin", Frame.Config.ReadProfileString("Settings/SpellListControl", "lastPrestigeClass", ""));
			Assert.Equal("", Frame.Config.ReadProfileString("Settings/SpellListControl", "lastSSchool", "x"));
		}

		[Fact]
		public void SpellLists_ShowTheSavedSpellsAtTheirLevelsForClassDomainAndSchool()
		{
			// Each spell gets a Wizard class level, a Fire domain level and a Sorcery school
			// level, so each selector yields a different order.
			InsertSpell("Fireball", "Player's Handbook", "231", 0, "Wizard", 3, 2, "Fire", 3, 3, "Sorcery", 3);
			InsertSpell("Magic Missile", "Player's Handbook", "251", 0, "Wizard", 1, 2, "Fire", 2, 3, "Sorcery", 1);
			InsertSpell("Mana Bolt", "Magic in the Shadows", "12", 0, "Wizard", 2, 2, "Fire", 5, 3, "Sorcery", 4);
			Frame.FileName = TempFile("spells.sr3ma");
			Click("mimFile", "miSave");
			Call(Frame, "ReadSpells", TempFile("spells.sr3ma"));

			SpellListToolbar control = ShowSpellListControl();
			Choose(control, "cbClass", "Wizard");
			Find<Button>(control, "bDisplaySpellList").PerformClick();
			string html = SpellListHTML();
			// The spells are listed by level (1, 2, 3), and each entry gives its level and name.
			Assert.Equal(" 1:Magic Missile, 2:Mana Bolt, 3:Fireball,", Levels(html));
			// The headings count spells per level and in total, using the singular for one spell
			// and the plural otherwise.
			Assert.Contains("3rd-Level Wizard Spells (1 Spell)", html);
			Assert.Contains("Wizard Spells (3 Spells)", html);
			Assert.Contains("(Magic in the Shadows, p.12)", html);
			Choose(control, "cbDomain", "Fire");
			// Changing the selector refreshes the HTML without pressing the display button again.
			Assert.Equal(" 2:Magic Missile, 3:Fireball, 5:Mana Bolt,", Levels(SpellListHTML()));
			Choose(control, "cbSSchool", "Sorcery");
			Assert.Equal(" 1:Magic Missile, 3:Fireball, 4:Mana Bolt,", Levels(SpellListHTML()));

			// Options: books, columns, book and page
			CheckedListBox books = Find<CheckedListBox>(control, "cbBooks");
			// Unchecking a book removes its spells from the list, which here drops Mana Bolt.
			books.SetItemChecked(books.FindStringExact("Magic in the Shadows"), false);
			Assert.Equal(" 1:Magic Missile, 3:Fireball,", Levels(SpellListHTML()));
			Choose(control, "cbClass", "Wizard");
			Find<NumericUpDown>(control, "columns").Value = 3;
			Assert.Contains("colspan=\"7\"", SpellListHTML());
			Find<CheckBox>(control, "cbIncludeBookAndPage").Checked = false;
			Assert.DoesNotContain("p.231", SpellListHTML());

			// A spell without a page shows its book alone
			InsertSpell("Light", "Player's Handbook", "", 0, "Wizard", 0);
			Find<CheckBox>(control, "cbIncludeBookAndPage").Checked = true;
			Find<Button>(control, "bDisplaySpellList").PerformClick();
			html = SpellListHTML();
			Assert.Contains("(Player's Handbook, p.231)", html);
			Assert.Contains("(Player's Handbook)", html);
		}

		[Fact]
		public void SpellLists_PrintPreviewIsOfferedOnlyForTheActiveSpellList()
		{
			Click("mimFile", "miNew");
			// While no spell list is shown, Print Preview is disabled.
			Assert.False(Menu("miPrintPreview").Enabled);
			Find<Button>(ShowSpellListControl(), "bDisplaySpellList").PerformClick();
			SpellListHTML();
			Popup("mimFile");
			Assert.True(Menu("miPrint").Enabled);
			// The returned function reports the dialog that Print Preview opens, whose caption
			// begins with Print Preview.
			Func<string> preview = Answer(null);
			Menu("miPrintPreview").PerformClick();
			Assert.StartsWith("Print Preview|", preview());
		}

		[Fact]
		public void About_ShowsTheProgramsAboutBox()
		{
			Func<string> about = Answer("OK");
			Click("mimHelp", "miAbout");
			Assert.StartsWith("About", about());
		}

		[Fact]
		public void YesToTheSavePromptThenCancellingSaveAsKeepsTheSpells()
		{
			InsertSpell("Fireball", "Player's Handbook", "231");
			// Yes to the save prompt with no file name leads to Save As. Cancelling that must
			// abort New, so the document stays modified and the spell's view stays open.
			Answer("Yes");
			Answer(DialogResult.Cancel);
			Click("mimFile", "miNew");
			Assert.True(Frame.Modified);
			Assert.Equal("Fireball", Find<TextBox>(ActiveView, "name").Text);
		}

		[Fact]
		public void AMissingLastFileOrABrokenRecentFileIsReportedAndChangesNothing()
		{
			string file = TempFile("a.sr3ma");
			// The frame is started with a last file that has not been written yet.
			StartWithMissingLastFile(file, "miRecentSpellFiles");

			InsertSpell("Fireball", "Player's Handbook", "231");
			Frame.FileName = file;
			Click("mimFile", "miSave");
			Call(Frame, "ReadSpells", file);
			// The saved file is overwritten with text that is not spell XML. Opening it from the
			// recent list reports an error, answered with OK, and the loaded spells and file name
			// must stay as they were.
			File.WriteAllText(file, "not spells");
			Answer("OK");
			Menu("miRecentSpellFiles").MenuItems[0].PerformClick();
			Assert.Equal(file, Frame.FileName);
			Assert.NotNull(Spell("Fireball"));
		}
	}
}
