/*
 * Tests the book, enumeration and gear lists read from the data files shipped beside the assembly,
 * and the shared edit controls built on them. Each control test follows the same sequence: set
 * Node to an element, call LoadData, change child controls found by name, call SaveData, then read
 * the element's attributes. A counter hooked to Modified shows that loading raises no change
 * event, and that each user edit raises exactly one.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Forms;
using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Controls;
using EvbeTor.SR3.Shared.Tables;
using EvbeTor.SR3.Shared.Util;
using Xunit;

namespace EvbeTor.Tests.SR3Shared
{
	/// <summary>Books, Enumerations and Gear from the shipped data, and the shared controls.</summary>
	public class SharedListTests : SettingsTestBase
	{
		/// <summary>
		/// Each call makes its own XmlDocument, so elements from separate calls never share a
		/// document, and each element is that document's root in the SR3 namespace.
		/// </summary>
		static XmlElement NewElement(string name)
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement(TableHelpers.SR3Prefix, name, TableHelpers.SR3Namespace));
			return doc.DocumentElement;
		}

		/// <summary>
		/// Searches direct children only and takes the first match; an empty result throws
		/// IndexOutOfRangeException, which fails the test.
		/// </summary>
		static T Child<T>(Control c, string name) where T : Control
		{
			return (T)c.Controls.Find(name, false)[0];
		}

		[Fact]
		public void Books_ListEveryBookTheDataNames()
		{
			// Hashtable.Add throws on a duplicate key, so two books with the same name fail the
			// test here.
			Hashtable names = new Hashtable();
			foreach (XmlElement book in Books.AllBooks) names.Add(book.GetAttribute("name"), book);
			XmlDocument doc = new XmlDocument();
			string dir = Path.GetDirectoryName(typeof(Books).Assembly.Location);
			foreach (string file in new string[] { "Gear.sr3ge", "Spells.sr3s", "Skills And Powers.sr3sp", "MainTables.sr3ta" })
			{
				doc.Load(Path.Combine(dir, file));
				// Every book attribute anywhere in the four files must name a known book; the
				// message gives the file and the unknown name.
				foreach (XmlAttribute book in doc.SelectNodes("//@book")) Assert.True(names.ContainsKey(book.Value), file + ": " + book.Value);
			}
			Assert.True(names.ContainsKey("Shadowrun Third Edition"));

			CheckedListBox list = new CheckedListBox();
			// The checked names are given in lower case but come back in the books' own case, so
			// matching them ignores case.
			Books.LoadList(list, true, "monster manual;Player's Handbook");
			Assert.Equal(names.Count, list.Items.Count);
			Assert.Equal("Magic in the Shadows", list.Items[0].ToString());
			Assert.Equal("Monster Manual;Player's Handbook", Utils.GetSelectedItemCollection(list));
			Assert.Equal("Monster Manual", ((XmlNodeListWrapper)list.CheckedItems[0]).Name);
		}

		[Fact]
		public void Enumerations_LoadEveryNamedListIntoCombos()
		{
			// Every named list must have items; the message names the empty list.
			foreach (string name in new string[] { "Time Increment", "Small Time Increment", "Dice", "Clothing and Armor Types",
				"Clothing Lines", "Personal Weapon Types", "Spell Domains", "Class Spell School", "Spell Group", "Spell Type",
				"Run Movement Types", "Required Sex", "Creation Priority", "Effects: Race", "Vision Types", "Base Attribute List",
				"Resistance Types", "Allergy Types", "Allergies/Vulnerabilities", "Senses", "Abilities", "Saves" })
				Assert.True(Enumerations.GetEnumeration(name).Count > 0, name);
			// Each armour type must have its own subtype list, named with the "Clothing and Armor
			// Subtypes: " prefix.
			foreach (EnumerationItem type in Enumerations.GetEnumeration("Clothing and Armor Types"))
				Assert.NotEmpty(Enumerations.GetEnumeration("Clothing and Armor Subtypes: " + type.Item));
			// int.Parse throws on a non-numeric value, so any die value that is not a whole number
			// fails the test.
			foreach (EnumerationItem die in Enumerations.GetEnumeration("Dice")) int.Parse(die.Value);
			// An unknown list name gives an empty collection rather than null or an exception.
			Assert.Empty(Enumerations.GetEnumeration("No Such List"));

			ComboBox c = new ComboBox();
			Enumerations.LoadList(c, "Time Increment", false, true);
			Assert.Equal("Seconds", c.Items[0].ToString());
			// The lower-case "day" still selects "Day", so the lookup ignores case.
			Enumerations.FindDefaultValue(c, "day", "Hour");
			Assert.Equal("Day", Enumerations.GetSelectedItem(c));

			// Reloading replaces the earlier items, since item 0 changes from "Seconds" to
			// "Allergy". Items display their text but keep a separate Value such as
			// "animalEmpathy".
			Enumerations.LoadList(c, "Effects: Race", true);
			Assert.Equal("Allergy", c.Items[0].ToString());
			Assert.Equal("animalEmpathy", ((EnumerationItem)c.Items[1]).Value);
			Enumerations.LoadListWithEmptyValue(c, "Required Sex", false);
			// The empty entry comes first, followed by the list in data order.
			Assert.Equal(new string[] { "", "Either", "Male", "Female" }, Array.ConvertAll(new ArrayList(c.Items).ToArray(), o => o.ToString()));
		}

		[Fact]
		public void Gear_FindsCatalogueItems()
		{
			Assert.Equal("5", Gear.FindGearItem("Armor Jacket", "Shadowrun Third Edition", "clothingandarmor").GetAttribute("ballistic"));
			XmlElement katana = Gear.FindGearItem("Katana", "Shadowrun Third Edition", "PersonalWeapon");
			Assert.Equal("B", ((XmlElement)katana.SelectSingleNode("sr3:Legality", TableHelpers.NSManager)).GetAttribute("code"));
			Assert.NotNull(Gear.FindGearItem("Datajack", "Shadowrun Third Edition", "Cyberware"));
			// The category limits the search: the katana exists under PersonalWeapon but is not
			// found under Cyberware.
			Assert.Null(Gear.FindGearItem("Katana", "Shadowrun Third Edition", "Cyberware"));
		}

		[Fact]
		public void AvailabilityControl_LoadsEditsAndSaves()
		{
			XmlElement node = NewElement("Availability");
			node.SetAttribute("always", "False"); node.SetAttribute("targetToFind", "4"); node.SetAttribute("time", "2"); node.SetAttribute("timeUnits", "Day");
			AvailabilityControl control = new AvailabilityControl();
			int modified = 0;
			control.Modified += delegate { modified++; };
			control.Node = node;
			control.LoadData();
			// LoadData fills the controls without raising Modified.
			Assert.Equal(0, modified);
			// The stored "Day" is shown as "Days".
			Assert.Equal("Days", control.TimeUnits);
			Child<TextBox>(control, "time").Text = "3";
			Child<CheckBox>(control, "cbAlways").Checked = true;
			// The text edit and the tick raise Modified once each.
			Assert.Equal(2, modified);
			control.SaveData();
			Assert.Equal("True", node.GetAttribute("always"));
			// Once "always" is ticked, SaveData drops the time attribute.
			Assert.False(node.HasAttribute("time"));
		}

		[Fact]
		public void NameBookPageControl_NamesANewItemAndRemembersTheBook()
		{
			// The same config object serves both controls, so the book saved by the first is read
			// back by the second.
			ApplicationUserConfig config = new ApplicationUserConfig("EvbeTor", "SR3SharedTests");

			XmlElement item = NewElement("Armor");
			item.SetAttribute("name", "Vest");
			NameBookPageControl control = new NameBookPageControl();
			control.NewItemText = "New Armor";
			control.Node = item;
			Assert.Equal("Vest", control.ItemName);
			control.LoadState(config, "Settings/NBP");
			control.LoadData();
			// The element has no book attribute, so the book defaults to Shadowrun Third Edition.
			Assert.Equal("Shadowrun Third Edition", control.ItemBook);
			Child<ComboBox>(control, "book").SelectedIndex = Child<ComboBox>(control, "book").FindStringExact("Monster Manual");
			Child<TextBox>(control, "page").Text = "12";
			control.SaveData();
			control.SaveState(config, "Settings/NBP");
			Assert.Equal("Monster Manual", item.GetAttribute("book"));
			Assert.Equal("12", item.GetAttribute("page"));

			NameBookPageControl second = new NameBookPageControl();
			second.NewItemText = "New Armor";
			second.Node = NewElement("Armor");
			int modified = 0;
			second.Modified += delegate { modified++; };
			second.LoadState(config, "Settings/NBP");
			second.LoadData();
			// A new element with no name is given NewItemText during LoadData, and that raises
			// Modified once.
			Assert.Equal(1, modified);
			Assert.Equal("New Armor", second.ItemName);
			Assert.Equal("Monster Manual", second.ItemBook);
		}

		[Fact]
		public void LegalityAndDamageControls_LoadEditsAndSave()
		{
			XmlElement legality = NewElement("Legality");
			legality.SetAttribute("legal", "False"); legality.SetAttribute("severity", "5"); legality.SetAttribute("permit", "True"); legality.SetAttribute("code", "A");
			LegalityControl legal = new LegalityControl();
			int modified = 0;
			legal.Modified += delegate { modified++; };
			legal.Node = legality;
			legal.LoadData();
			Assert.Equal(0, modified);
			Assert.True(Child<CheckBox>(legal, "cbPermit").Checked);
			Assert.Equal("5", Child<TextBox>(legal, "severity").Text);
			Child<TextBox>(legal, "code").Text = "B";
			legal.SaveData();
			Assert.Equal("B", legality.GetAttribute("code"));
			Assert.Equal("True", legality.GetAttribute("permit"));
			Child<CheckBox>(legal, "cbLegal").Checked = true;
			// Ticking "legal" disables the code box, and the next SaveData removes severity,
			// permit and code.
			Assert.False(Child<TextBox>(legal, "code").Enabled);
			legal.SaveData();
			Assert.Equal("True", legality.GetAttribute("legal"));
			Assert.False(legality.HasAttribute("severity") || legality.HasAttribute("permit") || legality.HasAttribute("code"));
			// The code edit and the legal tick count once each; the loads count nothing.
			Assert.Equal(2, modified);

			XmlElement damage = NewElement("Damage");
			damage.SetAttribute("damage", "(STR+2)"); damage.SetAttribute("wound", "S");
			DamageControl dc = new DamageControl();
			dc.DamageLabel = "Dama&ge:";
			dc.Modified += delegate { modified++; };
			dc.Node = damage;
			dc.LoadData();
			Assert.Equal("S", Child<ComboBox>(dc, "cbWound").Text);
			Child<CheckBox>(dc, "cbStun").Checked = true;
			dc.SaveData();
			// The counter is shared with the legality control, so the stun tick brings it from 2
			// to 3.
			Assert.Equal(3, modified);
			Assert.Equal("(STR+2)", damage.GetAttribute("damage"));
			Assert.Equal("True", damage.GetAttribute("stun"));
		}
	}
}
