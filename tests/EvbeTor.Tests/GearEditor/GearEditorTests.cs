/*
 * Exercises the gear editor through its menus, tree, tabbed views and status bar. Four value
 * tables describe two armors and two melee weapons as control-name and value pairs, where dotted
 * names reach into nested controls. Insert fills a new view from a table, MakeFile builds the
 * shared test file from all four, and AssertView reopens an item by its tree path and checks the
 * same pairs. The tests check node paths, status bar counts, the title and Modified flag, the XML
 * written, list rows, and that a saved file can stand in for the shared library's gear catalogue.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.DockableWindow;
using EvbeTor.ReusableCode.TabStrip;
using EvbeTor.SR3.GearEditor;
using EvbeTor.SR3.GearEditor.Views.ArmorView;
using EvbeTor.SR3.GearEditor.Views.ItemListView;
using EvbeTor.SR3.GearEditor.Views.MeleeWeaponView;
using EvbeTor.SR3.Shared;
using Xunit;

namespace EvbeTor.Tests.GearEditor
{
	public class GearEditorTests : GearEditorTestBase
	{
		private const string SR3 = "Shadowrun Third Edition";
		private const string MM = "Man and Machine";

		/// <summary>
		/// Names and values alternate. Each value's type matches its control: string for text and
		/// choices, bool for check boxes and radio buttons, decimal for numeric boxes.
		/// </summary>
		private static readonly object[] Vest = {
			"nameBookPageControl.name", "Urban Vest", "nameBookPageControl.book", SR3, "nameBookPageControl.page", "280",
			"type", "Armor Clothing", "subType", "Vest", "concealability", "10", "weight", "1", "cost", "500",
			"streetIndex", "0.8", "ballistic", "4", "impact", "2", "cbAddToConceal", true, "addToConcealAmount", 30m,
			"cbHardened", true, "cbCamouflage", true, "cbNotSeperateForLayering", true,
			"legality.cbLegal", false, "legality.severity", "5", "legality.cbPermit", true, "legality.code", "A",
			"availability.cbAlways", false, "availability.target", "4", "availability.time", "2", "availability.cbTimeUnits", "Days",
			"cbClothingLine", "Urban Explorer", "cbComponentOutfit", true };
		/// <summary>
		/// Pants lists Urban Vest in clbCannotBeCombinedWith, which gives the file its pair of
		/// armors where one excludes the other.
		/// </summary>
		private static readonly object[] Pants = {
			"nameBookPageControl.name", "Urban Pants", "nameBookPageControl.book", MM, "nameBookPageControl.page", "12",
			"type", "General", "subType", "Street", "concealability", "8", "weight", "0.5", "cost", "300",
			"streetIndex", "1", "ballistic", "1", "impact", "1", "cbNoCombatPoolLoss", true,
			"legality.cbLegal", true, "availability.cbAlways", true,
			"cbClothingLine", "Urban Explorer", "cbComponentOutfit", true, "clbCannotBeCombinedWith", "Urban Vest" };
		/// <summary>
		/// Sword and Glove between them cover physical and stun damage, the extendable fields and
		/// the battery times with their units.
		/// </summary>
		private static readonly object[] Sword = {
			"nameBookPageControl.name", "Mono Sword", "nameBookPageControl.book", SR3, "nameBookPageControl.page", "279",
			"type", "Edged Weapon", "concealability", "3", "reach", "1", "weight", "2", "cost", "1500", "streetIndex", "1.5",
			"minimumStrength", 2m, "damage.damage", "(STR+3)", "damage.cbWound", "S", "damage.cbStun", false,
			"cbTwoHandedWeapon", true, "cbIsCLCAxe", true, "cbExtendable", true, "extendedConcealability", 5m,
			"legality.cbLegal", false, "legality.severity", "4", "legality.cbPermit", false, "legality.code", "B",
			"availability.cbAlways", false, "availability.target", "6", "availability.time", "3", "availability.cbTimeUnits", "Days",
			"cbHasBatteries", true, "rbTimed", true, "batterUseTime", 2m, "cbBatteryUseTimeUnits", "Minutes",
			"batteryRechargeTime", 1m, "cbBatteryRechargeTimeUnits", "Hours", "cbExtraBatteries", true, "batteryCost", 50m };
		private static readonly object[] Glove = {
			"nameBookPageControl.name", "Shock Glove", "nameBookPageControl.book", MM, "nameBookPageControl.page", "30",
			"type", "Other", "concealability", "9", "reach", "0", "weight", "0.5", "cost", "200", "streetIndex", "1",
			"damage.damage", "6", "damage.cbWound", "S", "damage.cbStun", true, "cbIsShockGlove", true, "cbIsAShockWeapon", true,
			"legality.cbLegal", true, "availability.cbAlways", true };

		/// <summary>Edit > Insert Armor or Melee Weapon, filled in, with a description.</summary>
		private Control Insert(string menuItem, object[] values, string description)
		{
			// Tab 0 takes the values and tab 1 the description. The view is then saved through
			// ISave, so the XML holds the item before the caller goes on.
			Click(menuItem);
			Control view = ActiveView;
			Fill(Tab(view, 0), values);
			Fill(Tab(view, 1), new object[] { "description", description });
			((EvbeTor.ReusableCode.Util.ISave)view).Save();
			return view;
		}

		/// <summary>The Done-when file: two armors, one excluding the other's component outfit, and two melee weapons, in two books.</summary>
		private void MakeFile()
		{
			Insert("miInsertArmor", Vest, "Layered vest.");
			Insert("miInsertArmor", Pants, "Cargo pants.");
			Insert("miInsertMeleeWeapon", Sword, "Humming blade.");
			Insert("miInsertMeleeWeapon", Glove, "Zaps.");
			Save(m_file);
		}

		private void AssertView(string path, object[] values, string description)
		{
			// DoubleClick returns the view opened for the node at the path.
			Control view = DoubleClick(Node(path));
			AssertFilled(Tab(view, 0), values);
			AssertFilled(Tab(view, 1), new object[] { "description", description });
		}

		[Fact]
		public void Job1_StartsWithTheGearTreeCountsAndRestoresWindowLayoutRecentAndLastFile()
		{
			// A fresh start shows both categories with zero counts and no selected node.
			Assert.Equal(new[] { "Armor", "Melee Weapons" }, new[] { Tree.Nodes[0].Text, Tree.Nodes[1].Text });
			Assert.Equal("0 Melee Weapons", StatusBar.Panels[1].Text);
			Assert.Equal("0 Armors", StatusBar.Panels[2].Text);
			Assert.Equal("Gear Editor", Frame.Text);
			Assert.Null(Tree.SelectedNode);
			// Raises the tree's double-click by name while nothing is selected; no view must open.
			Call(Tree, "OnDoubleClick", EventArgs.Empty);
			Assert.Empty(Docking.Documents);

			Click("miInsertArmor");
			// Saving and reading the file back makes it the file that the restart must reopen.
			Save(m_file);
			Call(Frame, "ReadGear", m_file);
			Assert.Equal("1 Armor", StatusBar.Panels[2].Text);
			// The width and the hidden tree are the layout the restart must restore.
			Frame.Width = 700;
			Popup("mimView");
			Click("miGearTree");
			Frame.Close();

			Start();
			Assert.Equal(700, Frame.Width);
			Assert.False(Get<DWToolWindow>(Frame, "twTreeToolbar").Visible);
			Assert.Equal(m_file, Frame.FileName);
			// A new armor is named New Armor with book Shadowrun Third Edition and type General,
			// and its node carries the label (v1).
			Assert.NotNull(Node("Armor/" + SR3 + "/General/New Armor (v1)"));
			Assert.Contains(m_file, Menu("miRecentGearFiles").MenuItems[0].Text);
		}

		[Fact]
		public void Job2_FileCommandsTitleRecentFilesAndTheSavePrompt()
		{
			Click("miInsertMeleeWeapon");
			Assert.Equal("Gear Editor *", Frame.Text);
			Save(m_file);
			Assert.Equal("Gear Editor - " + m_file, Frame.Text);

			Click("miNew");
			Assert.Empty(Docking.Documents);
			Assert.Equal("Gear Editor", Frame.Text);
			// New clears the tree, so the book group is gone.
			Assert.Null(Node("Melee Weapons/" + SR3));

			Menu("miRecentGearFiles").MenuItems[0].PerformClick();
			// The count uses the singular for one item and the plural otherwise, as in "0 Melee
			// Weapons" and "2 Armors".
			Assert.Equal("1 Melee Weapon", StatusBar.Panels[1].Text);
			DoubleClick(Node("Melee Weapons"));
			Click("miClose");
			Assert.Empty(Docking.Documents);
			Assert.Equal("0 Melee Weapons", StatusBar.Panels[1].Text);

			// Open reads a file over unsaved changes only after the prompt; Cancel keeps them.
			Click("miInsertArmor");
			// This overload runs the action that raises the prompt. Cancel keeps the unsaved armor
			// instead of reading the file.
			Answer("Cancel", () => Menu("miRecentGearFiles").MenuItems[0].PerformClick());
			Assert.Equal("1 Armor", StatusBar.Panels[2].Text);
			Answer("Cancel", () => Frame.Close());
			Assert.True(Frame.Visible);
			// No closes the window without saving.
			Answer("No", () => Frame.Close());
			Assert.False(Frame.Visible);
		}

		[Fact]
		public void Job3_InsertsAndDeletesItemsWithTheirNodesAndCounts()
		{
			Click("miInsertArmor");
			Assert.IsType<ArmorView>(ActiveView);
			Click("miInsertMeleeWeapon");
			Assert.IsType<MeleeWeaponView>(ActiveView);
			// Inserting a melee weapon leaves exactly one armor element under Gear/Armors.
			Assert.Equal(1, Frame.Document.SelectNodes("/sr3:Gear/sr3:Armors/sr3:Armor", Frame.NSManager).Count);
			Assert.Equal("1 Melee Weapon", StatusBar.Panels[1].Text);

			Tree.SelectedNode = Node("Armor");
			Popup("mimEdit");
			Assert.False(Menu("miDeleteItem").Enabled);

			Tree.SelectedNode = Node("Armor/" + SR3 + "/General/New Armor");
			Popup("mimEdit");
			// No keeps the armor. Yes removes it from the XML, removes its emptied book group from
			// the tree and brings the count to zero.
			Answer("No", () => Click("miDeleteItem"));
			Assert.Equal(1, Frame.ArmorCount);
			Answer("Yes", () => Click("miDeleteItem"));
			Assert.Equal(0, Frame.Document.SelectNodes("//sr3:Armor", Frame.NSManager).Count);
			Assert.Null(Node("Armor/" + SR3));
			Assert.Equal("0 Armors", StatusBar.Panels[2].Text);
		}

		[Fact]
		public void Job4_GroupingTreeToggleAndAbout()
		{
			MakeFile();
			Assert.NotNull(Node("Armor/" + MM + "/General/Urban Pants (v1)"));

			// Armor nodes are labelled (v1) and melee weapon nodes (v2). Each click toggles one
			// grouping level, following the same pattern as the campaign tree.
			Click("miGroupByBook");
			Assert.NotNull(Node("Armor/General/Urban Pants (v1)"));
			Click("miGroupByType");
			Assert.NotNull(Node("Melee Weapons/Mono Sword (v2)"));
			Click("miGroupByBook");
			Assert.NotNull(Node("Melee Weapons/" + MM + "/Shock Glove (v2)"));

			Popup("mimView");
			Click("miGearTree");
			Assert.False(Get<DWToolWindow>(Frame, "twTreeToolbar").Visible);
			Popup("mimView");
			Click("miGearTree");
			Assert.True(Get<DWToolWindow>(Frame, "twTreeToolbar").Visible);

			// The About box only has to open and be dismissed.
			Answer(null, () => Click("miAbout"));
		}

		[Fact]
		public void Job5And6_ArmorAndMeleeWeaponViewsSaveEveryFieldAndReopen()
		{
			MakeFile();
			// The last subtype used is kept in the config. Pants, inserted after Vest, leaves
			// Street.
			Assert.Equal("Street", Frame.Config.ReadProfileString("Settings/ArmorView", "lastSubType", ""));
			XmlElement vest = (XmlElement)Frame.Document.SelectSingleNode("//sr3:Armor[@name='Urban Vest']", Frame.NSManager);
			// Check boxes are written as the string True, and the battery unit chosen as Minutes
			// is stored as Minute.
			Assert.Equal("True", vest.GetAttribute("isHardened"));
			Assert.Equal("True", ((XmlElement)vest.SelectSingleNode("sr3:ClothingLine", Frame.NSManager)).GetAttribute("componentOutfit"));
			XmlElement sword = (XmlElement)Frame.Document.SelectSingleNode("//sr3:MeleeWeapon[@name='Mono Sword']", Frame.NSManager);
			Assert.Equal("Minute", ((XmlElement)sword.SelectSingleNode("sr3:Batteries", Frame.NSManager)).GetAttribute("useTimeUnits"));

			Click("miClose");
			Open(m_file);
			Assert.Equal("2 Armors", StatusBar.Panels[2].Text);
			Assert.Equal("2 Melee Weapons", StatusBar.Panels[1].Text);
			// Each reopened item shows every filled value again, under the book and type groups
			// taken from those values.
			AssertView("Armor/" + SR3 + "/Armor Clothing/Urban Vest (v1)", Vest, "Layered vest.");
			AssertView("Armor/" + MM + "/General/Urban Pants (v1)", Pants, "Cargo pants.");
			AssertView("Melee Weapons/" + SR3 + "/Edged Weapon/Mono Sword (v2)", Sword, "Humming blade.");
			AssertView("Melee Weapons/" + MM + "/Other/Shock Glove (v2)", Glove, "Zaps.");

			// Items read without a type keep the type their tab shows once it closes
			Click("miClose");
			// Writes a file whose two items have a name and a book but no type. Their nodes sit
			// under a type group with empty text, hence the double slash in the paths below.
			File.WriteAllText(m_file, "<sr3:Gear xmlns=\"http://www.tables.example/Main\" xmlns:sr3=\"http://www.tables.example/Main/Shadowrun\">"
				+ "<sr3:Armors><sr3:Armor name=\"Vest\" book=\"" + SR3 + "\" /></sr3:Armors><sr3:MeleeWeapons><sr3:MeleeWeapon name=\"Knife\" book=\"" + SR3 + "\" /></sr3:MeleeWeapons></sr3:Gear>");
			Open(m_file);
			foreach (string path in new[] { "Armor/" + SR3 + "//Vest", "Melee Weapons/" + SR3 + "//Knife" })
			{
				Control view = DoubleClick(Node(path));
				string type = ((Control)Get(Tab(view, 0), "type")).Text;
				Docking.ActiveDocument.Close();
				// Whatever type the view shows when it opens is written into the item's element
				// when its tab closes.
				Assert.Equal(type, ((XmlElement)Frame.Document.SelectSingleNode("//*[@name='" + path.Substring(path.LastIndexOf('/') + 1) + "']")).GetAttribute("type"));
			}
		}

		[Fact]
		public void Job7_ItemListsShowOneRowAnItemAndKeepColumnWidths()
		{
			MakeFile();
			DoubleClick(Node("Armor"));
			ListView list = (ListView)Get(ActiveView, "list");
			Assert.Equal("Armor", ActiveView.Text);
			// Row 1 is Urban Vest and row 0 is Urban Pants. The cells show the subtype with its
			// clothing line, availability as target/time units, cost with a yen sign, and legality
			// as severity, P when a permit is set, a dash and the code: severity 5, permit and
			// code A give 5P-A.
			Assert.Equal(new[] { "Urban Vest", "Armor Clothing", "Vest (Urban Explorer)", "10", "4", "2", "1", "4/2 Days", "500¥", "0.8", "5P-A" }, Row(list, 1));
			Assert.Equal("Always", Row(list, 0)[7]);
			Assert.Equal("Legal", Row(list, 0)[10]);
			list.Columns[0].Width = 222;
			((ItemListView)ActiveView).Save();

			DoubleClick(Node("Melee Weapons/" + SR3));
			list = (ListView)Get(ActiveView, "list");
			Assert.Equal("Melee Weapons/" + SR3, ActiveView.Text);
			// Concealability 3 and extended concealability 5 show as 3/5, and damage (STR+3) with
			// wound S shows as (STR+3)S. Severity 4 with no permit and code B gives 4-B.
			Assert.Equal(new[] { "Mono Sword", "Edged Weapon", "3/5", "1", "(STR+3)S", "2", "6/3 Days", "1500¥", "1.5", "4-B" }, Row(list, 0));
			Assert.Single(list.Items);

			DoubleClick(Node("Melee Weapons/" + MM));
			// Stun damage appends " Stun": 6 with wound S gives 6S Stun.
			Assert.Equal("6S Stun", Row((ListView)Get(ActiveView, "list"), 0)[4]);
			DoubleClick(Node("Armor/" + MM + "/General"));
			// The width set on the Armor list and saved is picked up by a later armor list view.
			Assert.Equal(222, ((ListView)Get(ActiveView, "list")).Columns[0].Width);
		}

		private static string[] Row(ListView list, int i)
		{
			// Copies the text of every cell in one row, starting with the item's own text.
			string[] row = new string[list.Items[i].SubItems.Count];
			for (int c = 0; c < row.Length; c++)
				row[c] = list.Items[i].SubItems[c].Text;
			return row;
		}

		[Fact]
		public void Job8_ASavedGearFileServesAsTheSharedCatalogue()
		{
			MakeFile();
			// Gear keeps its catalogue in the private static m_doc. Running the class constructor
			// first loads the shipped document before it is read and replaced, and the finally
			// block puts it back for other tests.
			FieldInfo doc = typeof(Gear).GetField("m_doc", BindingFlags.NonPublic | BindingFlags.Static);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Gear).TypeHandle);
			object shipped = doc.GetValue(null);
			XmlDocument saved = new XmlDocument();
			saved.Load(m_file);
			doc.SetValue(null, saved);
			try
			{
				Assert.Equal("4", Gear.FindGearItem("Urban Vest", SR3, "ClothingAndArmor").GetAttribute("ballistic"));
				Assert.Equal("0.5", Gear.FindGearItem("Shock Glove", MM, "PersonalWeapon").GetAttribute("weight"));
				TreeView tree = new TreeView();
				Gear.FillGearTree(tree, false);
				// Each of the saved file's two top-level categories yields a node with two
				// children.
				Assert.Equal(2, tree.Nodes[0].Nodes.Count);
				Assert.Equal(2, tree.Nodes[1].Nodes.Count);
			}
			finally
			{
				doc.SetValue(null, shipped);
			}
		}
		[Fact]
		public void AnOpenViewIsReusedFollowsTheTreeAndIsSavedWhenItsTabCloses()
		{
			Control view = Insert("miInsertArmor", new object[] { "nameBookPageControl.name", "Vest" }, "");
			TreeNode node = Node("Armor/" + SR3 + "/General/Vest (v1)");
			DoubleClick(node);
			Assert.Single(Docking.Documents);

			DoubleClick(Node("Armor"));
			Docking.Documents[0].Activate();
			Assert.Same(node, Tree.SelectedNode);

			// Fill and AssertFilled work on the view's m_mait control directly.
			Control tab = (Control)Get(view, "m_mait");
			Fill(tab, new object[] { "type", "Security Armor", "cost", "900", "cbShield", true, "cbHelmet", true });
			// Checking Shield and then Helmet leaves Shield unchecked, so the two exclude each
			// other and the later choice wins.
			AssertFilled(tab, new object[] { "cbShield", false, "cbHelmet", true });
			// Changing the type moves the node at once, before the tab closes.
			Assert.NotNull(Node("Armor/" + SR3 + "/Security Armor/Vest (v1)"));
			// Closing the tab saves the cost of 900 into the XML and marks the frame modified.
			Docking.Documents[0].Close();
			XmlElement vest = (XmlElement)Frame.Document.SelectSingleNode("//sr3:Armor", Frame.NSManager);
			Assert.Equal("900", vest.GetAttribute("cost"));
			Assert.Equal("Gear Editor *", Frame.Text);
		}

		[Fact]
		public void InsertingIntoAFileWithoutContainersCreatesThem()
		{
			// A Gear root with no Armors or MeleeWeapons container elements.
			File.WriteAllText(m_file, "<sr3:Gear xmlns=\"http://www.tables.example/Main\" xmlns:sr3=\"http://www.tables.example/Main/Shadowrun\" />");
			Open(m_file);
			Click("miInsertArmor");
			Click("miInsertMeleeWeapon");
			Assert.NotNull(Frame.Document.SelectSingleNode("/sr3:Gear/sr3:Armors/sr3:Armor", Frame.NSManager));
			Assert.NotNull(Frame.Document.SelectSingleNode("/sr3:Gear/sr3:MeleeWeapons/sr3:MeleeWeapon", Frame.NSManager));
		}

		[Fact]
		public void YesToTheSavePromptThenCancellingSaveAsKeepsTheGear()
		{
			Click("miInsertArmor");
			// Yes to the save prompt opens Save As because there is no file yet; cancelling that
			// dialog leaves New undone and the armor in place.
			Answer("Yes");
			Answer(DialogResult.Cancel);
			Click("miNew");
			Assert.True(Frame.Modified);
			Assert.Equal(1, Frame.ArmorCount);
		}

		[Fact]
		public void AMissingLastFileOrABrokenRecentFileIsReportedAndChangesNothing()
		{
			StartWithMissingLastFile(m_file, "miRecentGearFiles");

			Click("miInsertArmor");
			Save(m_file);
			// Overwrites the recent file with text that is not gear. Opening it must be reported,
			// and the file name and the single armor must stay.
			File.WriteAllText(m_file, "not gear");
			Answer("OK");
			Menu("miRecentGearFiles").MenuItems[0].PerformClick();
			Assert.Equal(m_file, Frame.FileName);
			Assert.Equal(1, Frame.ArmorCount);
		}
	}
}
