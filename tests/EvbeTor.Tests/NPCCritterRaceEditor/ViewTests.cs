/*
 * Covers the NPC and critter views on the file from HandMadeFile. It checks the derived values on
 * the NPC's main tab, the gear, cyberware and bioware lists with their weight and armor, and the
 * descriptions of an NPC and a critter. Each is checked again after the file is saved and read
 * back. The helpers set and read controls on a view's tab by name.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.ReusableCode.Util;
using Xunit;

namespace EvbeTor.Tests.NPCCritterRaceEditor
{
	public class ViewTests : EditorTestBase
	{
		private static void Set(Control tab, string name, decimal value)
		{
			Get<NumericUpDown>(tab, name).Value = value;
		}

		private static string Text(Control tab, string name)
		{
			return Get<Control>(tab, name).Text;
		}

		[Fact]
		public void NPCMainInfoShowsTheDerivedValuesAndSavesThem()
		{
			Call(Frame, "ReadFile", WriteFile("a.sr3nc", HandMadeFile));
			Control info = Tab(Open("Ganger"), 0);
			Set(info, "quicknessN", 5);
			Set(info, "intelligenceN", 4);
			Set(info, "intelligenceA", 1);
			Set(info, "willpowerN", 4);
			Set(info, "charismaN", 3);
			Set(info, "essence", 5.8m);
			Get<CheckBox>(info, "cbMagicianOrAdept").Checked = true;
			Get<CheckBox>(info, "cbCanAstrallyProject").Checked = true;
			Get<CheckBox>(info, "cbHasSorcerySkill").Checked = true;
			Get<CheckBox>(info, "cbIsDecker").Checked = true;
			Get<ComboBox>(info, "race").SelectedItem = "Dwarf";

			// Intelligence shows 4 + 1 = 5, and the derived values use that 5. Reaction is (5 + 5)
			// / 2 = 5, combat pool is (5 + 5 + 4) / 2 = 7, astral pool is (5 + 3 + 4) / 2 = 6, and
			// essence 5.8 gives magic 5.
			Assert.Equal("5", Text(info, "intelligence"));
			Assert.Equal("5", Text(info, "reactionN"));
			Assert.Equal("5", Text(info, "magic"));
			Assert.Equal("7", Text(info, "combatPool"));
			Assert.Equal("6", Text(info, "astralCombatPool"));
			Assert.Equal("4", Text(info, "spellPool"));
			Assert.Equal("1", Text(info, "hackingPool"));
			// The astral and decking blocks fill the first two stat rows and leave the third
			// hidden. Astral initiative is 5 + 20 = 25.
			Assert.Equal("Astral", Text(info, "sTitle1"));
			Assert.Equal("4", Text(info, "body1"));
			Assert.Equal("25", Text(info, "initiative1"));
			Assert.Equal("Decking", Text(info, "sTitle2"));
			Assert.Equal("4", Text(info, "reaction2"));
			Assert.False(Get<Control>(info, "sTitle3").Visible);

			SaveAndReopen();
			XmlElement npc = Element("sr3:NPCs/sr3:NPC");
			// The magician or adept check is stored as isAwakened, alongside isDecker and the
			// race.
			Assert.Equal("True", npc.GetAttribute("isAwakened"));
			Assert.Equal("True", npc.GetAttribute("isDecker"));
			Assert.Equal("Dwarf", npc.GetAttribute("race"));
			info = Tab(Open("Ganger (v1)"), 0);
			Assert.Equal(5.8m, Get<NumericUpDown>(info, "essence").Value);
			Assert.True(Get<CheckBox>(info, "cbCanAstrallyProject").Checked);
			Assert.Equal("Dwarf", Text(info, "race"));
		}

		/// <summary>
		/// Selects the item with the given name at the second level of the gear tree, under its
		/// type, then adds it through either the double-click handler or the Add button so that
		/// both paths are used.
		/// </summary>
		private static void AddGear(Control gearTab, string name, bool doubleClick)
		{
			TreeView tree = Get<TreeView>(gearTab, "gearTree");
			foreach (TreeNode type in tree.Nodes)
				foreach (TreeNode item in type.Nodes)
					if (item.Text == name) tree.SelectedNode = item;
			if (doubleClick) Call(gearTab, "gearTree_DoubleClick", tree, EventArgs.Empty);
			else Get<Button>(gearTab, "bAddGear").PerformClick();
		}

		[Fact]
		public void NPCGearIsAddedToItsListRemovedAndSavedWithTheArmor()
		{
			Call(Frame, "ReadFile", WriteFile("a.sr3nc", HandMadeFile));
			Control view = Open("Ganger");
			Control gear = Tab(view, 2);
			Assert.Equal("0 kg", Text(gear, "totalWeight"));
			AddGear(gear, "Armor Jacket", false);
			AddGear(gear, "Lined Coat", true);
			AddGear(gear, "Datajack", true);
			AddGear(gear, "Muscle Augmentation (Level 1)", false);
			ListView gearList = Get<ListView>(gear, "gearList"), bioware = Get<ListView>(gear, "biowareList");
			// The two armor items go to the gear list, Datajack to cyberware and Muscle
			// Augmentation to bioware, for 3 kg in all.
			Assert.Equal(2, gearList.Items.Count);
			Assert.Single(Get<ListView>(gear, "cyberwareList").Items);
			Assert.Equal("3 kg", Text(gear, "totalWeight"));

			bioware.Items[0].Selected = true;
			Assert.True(Get<Button>(gear, "bRemoveBioware").Enabled);
			Answer(DialogResult.Yes, delegate { Get<Button>(gear, "bRemoveBioware").PerformClick(); });
			Assert.Empty(bioware.Items);
			// Unchecking the second gear item unequips it, and the armor then shows 5/3.
			gearList.Items[1].Checked = false;

			Control info = Tab(view, 0);
			Assert.Equal("5/3", Text(info, "armor"));
			SaveAndReopen();
			XmlNodeList items = Frame.Document.SelectNodes("//sr3:Gear/sr3:Item", Frame.NSManager);
			// After the bioware is removed three items remain. The unequipped one and the
			// cyberware keep their attributes in the XML.
			Assert.Equal(3, items.Count);
			Assert.Equal("False", ((XmlElement)items[1]).GetAttribute("equipped"));
			Assert.Equal("Cyberware", ((XmlElement)items[2]).GetAttribute("gearType"));
			gear = Tab(Open("Ganger (v1)"), 2);
			Assert.False(Get<ListView>(gear, "gearList").Items[1].Checked);
			ListView cyberware = Get<ListView>(gear, "cyberwareList");
			cyberware.Items[0].Checked = false;
			// Unchecking a cyberware item alone marks the document modified.
			Assert.True(Frame.Modified);
			cyberware.Items[0].Selected = true;
			Answer(DialogResult.Yes, delegate { Get<Button>(gear, "bRemoveCyberware").PerformClick(); });
			Assert.Empty(cyberware.Items);
		}

		[Fact]
		public void DescriptionsOfNPCsAndCrittersAreSaved()
		{
			Call(Frame, "ReadFile", WriteFile("a.sr3nc", HandMadeFile));
			Get<TextBox>(Tab(Open("Ganger"), 3), "description").Text = "Tough.";
			TextBox critter = Get<TextBox>(Tab(Open("Bear"), 0), "description");
			// The critter Bear is filed under its book.
			Assert.Equal("Shadowrun Third Edition", Node("Bear").Parent.Text);
			Assert.Equal("Big.", critter.Text);
			critter.Text = "Bigger.";
			Frame.FileName = TempFile("saved.sr3nc");
			Click("miSave");
			// After saving, the node text gains the version, and the node stays under the same
			// book.
			Assert.Equal("Shadowrun Third Edition", Node("Bear (v1)").Parent.Text);

			Call(Frame, "ReadFile", Frame.FileName);
			// Reading the saved file back shows both descriptions stored as Description child
			// elements.
			Assert.Equal("Tough.", Element("sr3:NPCs/sr3:NPC/sr3:Description").InnerText);
			Assert.Equal("Bigger.", Element("sr3:Critters/sr3:Critter/sr3:Description").InnerText);
			Assert.NotNull(Node("Bear (v1)"));
		}
	}
}
