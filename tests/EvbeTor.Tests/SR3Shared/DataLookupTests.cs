/*
 * Checks lookups against the main tables and the bundled skill, feat and spell data. It covers
 * finding a table by book and name or by number, matching rows by exact value or by an open-ended
 * range, ability modifiers, and the fixed amounts that feats add to saves, skills, attributes,
 * initiative and hit points. The expected counts and attribute values come from the data files, so
 * changing those files changes these expectations.
 */
using System.Collections;
using System.Xml;
using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Info;
using EvbeTor.SR3.Shared.Tables;
using Xunit;

namespace EvbeTor.Tests.SR3Shared
{
	/// <summary>Table, skill/feat and spell lookups against the shipped data files.</summary>
	public class DataLookupTests
	{
		/// <summary>
		/// Loaded once for the class and only read by the tests.
		/// </summary>
		static XmlDocument Tables = TableHelpers.LoadMainTables();

		/// <summary>
		/// Parses a literal XML string and returns its root, for small tables built inline.
		/// </summary>
		static XmlElement Doc(string xml)
		{
			XmlDocument d = new XmlDocument();
			d.LoadXml(xml);
			return d.DocumentElement;
		}

		[Fact]
		public void TableLookups_FindTablesRowsAndAbilityModifiers()
		{
			XmlElement byName = TableHelpers.FindTableData(Tables, "Player's Handbook", "Ability Modifiers and Bonus Spells");
			// The lookup by table number returns the very same element as the lookup by name.
			Assert.Same(byName, TableHelpers.FindTableData(Tables, "Player's Handbook", 1, "1-1"));
			XmlElement size = TableHelpers.FindTableData(Tables, "Player's Handbook", "PersonalWeapon Size Adjustment");
			// A column name and a text value match the row whose attribute equals that value.
			Assert.Equal("5", TableHelpers.FindTableRow(size, "Size", "Large").GetAttribute("order"));
			Assert.NotNull(TableHelpers.FindTableRow(TableHelpers.FindTableData(Tables, "Monster Manual", "Damage Increases"), "Old Damage", "1d6"));
			Assert.Null(TableHelpers.FindTableData(Tables, "Monster Manual", "No Such Table"));

			// The score can be a string or an int; the flag turns the result for 0 from 0 into -5.
			Assert.Equal(2, TableHelpers.FindAbilityModifier(Tables, "15", false));
			Assert.Equal(0, TableHelpers.FindAbilityModifier(Tables, 0, false));
			Assert.Equal(-5, TableHelpers.FindAbilityModifier(Tables, 0, true));
			// 47 and 45 are above the table; 43 gives 16, plus one a step down.
			Assert.Equal(18, TableHelpers.FindAbilityModifier(Tables, 47, false));
		}

		[Fact]
		public void FindTableRow_RangedOpenEndsAndExactNumbers()
		{
			// Row attributes use the XML-name form of a column, so "Score (Min)" becomes ScoreMin.
			// A "-" minimum or "+" maximum leaves that end open, so -100 falls in the first row
			// and 1000 in the third.
			XmlElement data = Doc("<Data><E ScoreMin='-' ScoreMax='3' R='low'/><E ScoreMin='4' ScoreMax='9' R='mid'/>" +
				"<E ScoreMin='10' ScoreMax='+' R='high'/><E Level='7' R='seven'/></Data>");
			Assert.Equal("low", TableHelpers.FindTableRow(data, "Score", true, -100).GetAttribute("R"));
			Assert.Equal("mid", TableHelpers.FindTableRow(data, "Score", true, 4).GetAttribute("R"));
			Assert.Equal("high", TableHelpers.FindTableRow(data, "Score", true, 1000).GetAttribute("R"));
			// With the range flag false, only an exact Level match counts, and 8 finds nothing.
			Assert.Equal("seven", TableHelpers.FindTableRow(data, "Level", false, 7).GetAttribute("R"));
			Assert.Null(TableHelpers.FindTableRow(data, "Level", false, 8));
			Assert.Equal("ScoreMin", TableHelpers.ConvertToXmlName("Score (Min)"));
		}

		[Fact]
		public void SkillsAndPowers_LookUpSkillsFeatsAndSubskills()
		{
			Assert.Equal(6, SkillsAndPowers.GetAllSkills().Count);
			Assert.Equal(11, SkillsAndPowers.GetAllFeats().Count);
			Assert.Equal("Craft Wondrous Item", ((XmlElement)SkillsAndPowers.GetAllItemCreationFeats()[0]).GetAttribute("name"));
			Assert.Equal("Player's Handbook", SkillsAndPowers.GetSkill("Knowledge").GetAttribute("book"));
			// Given a book, the lookup returns that book's entry for the skill or subskill.
			Assert.Equal("40", SkillsAndPowers.GetSkill("Knowledge", "Magic in the Shadows").GetAttribute("page"));
			Assert.Equal(1, SkillsAndPowers.GetSubSkills("Knowledge", "Magic in the Shadows").Count);
			Assert.Equal(3, SkillsAndPowers.GetSubSkills("Craft").Count);
			Assert.Equal(0, SkillsAndPowers.GetSubSkills("Listen").Count);
			Assert.NotNull(SkillsAndPowers.GetFeat("Toughness"));
			// Toughness exists, but not in that book, so the book-qualified lookup gives null.
			Assert.Null(SkillsAndPowers.GetFeat("Toughness", "Monster Manual"));
		}

		static ArrayList Feats(params string[] names)
		{
			ArrayList l = new ArrayList();
			// Only Skill Focus gets a sub-choice, Hide; every other feat gets an empty one.
			foreach (string n in names) l.Add(new FeatInfo(n, n == "Skill Focus" ? "Hide" : ""));
			return l;
		}

		static string Sum(ArrayList adjustments)
		{
			string s = "";
			// Flattens the adjustments to "Feat:amount;" text, so a whole list compares as one
			// string.
			foreach (FeatAdjustmentInfo a in adjustments) s += a.FeatName + ":" + a.Amount + ";";
			return s;
		}

		[Fact]
		public void ApplyFeats_AddsPassiveBenefitsOnly()
		{
			ArrayList feats = Feats("Great Fortitude", "Iron Will", "Battle Fury", "Mighty Frame", "Alertness", "Skill Focus",
				"Improved Initiative", "Toughness", "Improved Toughness", "No Such Feat");
			// fort starts with a stale entry, yet ends holding only Great Fortitude, so
			// ApplyFeatsToSaves clears the lists before filling them.
			ArrayList fort = new ArrayList(new object[] { "stale" }), refl = new ArrayList(), will = new ArrayList();
			// Feats with no passive bonus, and the unknown name, add nothing.
			SkillsAndPowers.ApplyFeatsToSaves(feats, fort, refl, will);
			Assert.Equal("Great Fortitude:2;", Sum(fort));
			Assert.Empty(refl);
			Assert.Equal("Iron Will:2;", Sum(will));

			ArrayList skills = new ArrayList(), amounts = new ArrayList();
			SkillsAndPowers.ApplyFeatsToSkills(feats, skills, amounts);
			// Alertness adds to two skills, so it appears twice in amounts, which runs parallel to
			// skills by index.
			Assert.Equal(new object[] { "Listen", "Spot", "Hide" }, skills.ToArray());
			Assert.Equal("Alertness:2;Alertness:2;Skill Focus:3;", Sum(amounts));

			ArrayList str = new ArrayList(), dex = new ArrayList(), con = new ArrayList(), intl = new ArrayList(),
				wis = new ArrayList(), cha = new ArrayList();
			// Mighty Frame adds to str and con and subtracts from dex.
			SkillsAndPowers.ApplyFeatsToAttributes(feats, str, dex, con, intl, wis, cha);
			Assert.Equal("Mighty Frame:2;", Sum(str));
			Assert.Equal("Mighty Frame:-2;", Sum(dex));
			Assert.Equal("Mighty Frame:2;", Sum(con));
			Assert.Empty(intl);

			ArrayList init = new ArrayList(), hp = new ArrayList(), hpPerHD = new ArrayList();
			SkillsAndPowers.ApplyFeatsToInitiative(feats, init);
			// Toughness adds a flat amount to hp, while Improved Toughness adds an amount per hit
			// die to hpPerHD.
			SkillsAndPowers.ApplyFeatsToHitPoints(feats, hp, hpPerHD);
			Assert.Equal("Improved Initiative:4;", Sum(init));
			Assert.Equal("Toughness:3;", Sum(hp));
			Assert.Equal("Improved Toughness:1;", Sum(hpPerHD));
		}

		[Fact]
		public void Spells_LookUpByNameAndBook()
		{
			Assert.Equal(5, Spells.GetAllSpells().Count);
			Assert.Equal("Shadowrun Third Edition", Spells.GetSpell("Heal").GetAttribute("book"));
			// A book-qualified lookup returns that book's entry, whose attributes can differ; a
			// book without the spell gives null.
			Assert.Equal("Physical", Spells.GetSpell("Heal", "Magic in the Shadows").GetAttribute("type"));
			Assert.Null(Spells.GetSpell("Heal", "Monster Manual"));
		}
	}
}
