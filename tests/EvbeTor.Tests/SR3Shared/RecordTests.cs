/*
 * Checks the campaign file round trip, the info records that write themselves to XML elements and
 * print themselves as text, the attribute save and load helpers, and the helpers that build HTML
 * elements. Each record writes into a fresh element from NewElement and reads back into a blank
 * record, after which the printed text is compared.
 */
using System;
using System.IO;
using System.Xml;
using EvbeTor.SR3.Shared.Campaign;
using EvbeTor.SR3.Shared.Info;
using EvbeTor.SR3.Shared.Tables;
using EvbeTor.SR3.Shared.Util;
using Xunit;

namespace EvbeTor.Tests.SR3Shared
{
	/// <summary>Campaign files, info records and the HTML helpers.</summary>
	public class RecordTests
	{
		static XmlElement NewElement()
		{
			XmlDocument doc = new XmlDocument();
			// The root carries the SR3 prefix and namespace from TableHelpers, the element form
			// the records write into.
			doc.AppendChild(doc.CreateElement(TableHelpers.SR3Prefix, "Item", TableHelpers.SR3Namespace));
			return doc.DocumentElement;
		}

		static EncounterObstacle Obstacle(string name, string cr)
		{
			EncounterObstacle o = new EncounterObstacle();
			o.Name = name;
			o.ChallengeRatingString = cr;
			// Every obstacle gets the same number and adjustment; only the name and the rating
			// string differ.
			o.Number = 2;
			o.ExpAdjustment = -10;
			return o;
		}

		[Fact]
		public void CampaignData_SaveThenLoadGivesBackEverything()
		{
			CampaignData campaign = new CampaignData("Seattle");
			PlayerCharacter pc = new PlayerCharacter("Ghost");
			pc.Experience = 1200; pc.Level = 3; pc.Active = true; pc.ExperiencePenalty = 0.5m;
			campaign.AddPC(pc);
			EncounterData fight = new EncounterData();
			fight.Name = "Docks";
			fight.Encountered = false;
			fight.AddPlayerCharacter(pc);
			foreach (string cr in new string[] { "1/8", "1/4", "1/2", "3" }) fight.AddObstacle(Obstacle("Ganger " + cr, cr));
			campaign.AddEncounter(fight);
			EncounterData applied = new EncounterData();
			applied.Name = "Bar";
			campaign.AddAppliedEncounter(applied);

			// A unique temporary file, deleted after loading.
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sr3cm");
			campaign.Save(file);
			CampaignData loaded = new CampaignData("");
			loaded.Load(file);
			// Loading twice into the same object still gives one encounter and one applied
			// encounter, so Load replaces earlier content instead of adding to it.
			loaded.Load(file);
			File.Delete(file);

			Assert.Equal("Seattle", loaded.Name);
			// Names match regardless of case: "ghost" finds "Ghost", and "bar" finds the applied
			// "Bar".
			PlayerCharacter back = loaded.GetPC("ghost");
			Assert.Equal(1200, back.Experience);
			Assert.True(back.Active);
			Assert.Equal(0.5m, back.ExperiencePenalty);
			EncounterData docks = (EncounterData)loaded.GetEncounters()[0];
			Assert.False(docks.Encountered);
			Assert.False(docks.Applied);
			Assert.Equal("Ghost", docks.PlayerCharacters()[0]);
			Assert.Equal(4, docks.Obstacles().Count);
			// Fraction strings parse to numbers, so "1/8" gives 0.125 and "1/2" gives 0.5, while
			// ChallengeRatingString keeps the text.
			Assert.Equal(0.125, ((EncounterObstacle)docks.Obstacles()[0]).ChallengeRating);
			Assert.Equal("1/4", ((EncounterObstacle)docks.Obstacles()[1]).ChallengeRatingString);
			Assert.Equal(0.5, ((EncounterObstacle)docks.Obstacles()[2]).ChallengeRating);
			Assert.Equal(3.0, ((EncounterObstacle)docks.Obstacles()[3]).ChallengeRating);
			Assert.Equal(-10, ((EncounterObstacle)docks.Obstacles()[3]).ExpAdjustment);
			Assert.Single(loaded.GetEncounters());
			Assert.True(loaded.HasAppliedEncounter("bar"));
			Assert.Single(loaded.GetAppliedEncounters());
			// An encounter added through AddAppliedEncounter loads with Applied true, though it
			// was never set; the plain one stays false.
			Assert.True(((EncounterData)loaded.GetAppliedEncounters()[0]).Applied);
		}

		[Fact]
		public void InfoRecords_RoundTripThroughXmlAndPrint()
		{
			XmlElement node = NewElement();
			// A "+" as the second field prints right after the first, as "7 +"; a number prints as
			// a range, as in "4 - 6".
			new AdvancementInfo("7", "+", "Large").ToXml(node);
			AdvancementInfo adv = new AdvancementInfo("", "", "");
			adv.FromXml(node);
			Assert.Equal("7 + HD (Large)", adv.ToHTML());
			Assert.Equal("4 - 6 HD (Medium)", new AdvancementInfo("4", "6", "Medium").ToString());

			node = NewElement();
			new AlignmentInfo("neutral", "Usually").ToXml(node);
			AlignmentInfo align = new AlignmentInfo("", "");
			align.FromXml(node);
			Assert.Equal("Usually neutral", align.ToHTML());

			node = NewElement();
			new FeatInfo("Skill Focus", "Hide").ToXml(node);
			FeatInfo feat = new FeatInfo("", "");
			feat.FromXml(node);
			Assert.Equal("Skill Focus (Hide)", feat.ToString());
			// A feat with no sub-choice leaves no subInfo1 attribute, even on the element that
			// held Skill Focus (Hide).
			new FeatInfo("Toughness", "").ToXml(node);
			Assert.False(node.HasAttribute("subInfo1"));

			node = NewElement();
			new MovementInfo("fly", 60, "good", "").ToXml(node);
			MovementInfo move = new MovementInfo("", 0, "", "");
			move.FromXml(node);
			Assert.Equal("fly 60 ft. (good)", move.ToHTML());
			// Reading an element that a second record wrote replaces every field. ToString drops
			// the "(good)" that ToHTML shows, and prints Walk with no mode name.
			new MovementInfo("swim", 20, "good", "").ToXml(node);
			move.FromXml(node);
			Assert.Equal("swim 20 ft.", move.ToString());
			Assert.Equal("30 ft.", new MovementInfo("Walk", 30, "", "").ToString());
			Assert.Equal("swim 20 ft.", new MovementInfo("swim", 20, "good", "").ToString());

			node = NewElement();
			SkillInfo skill = new SkillInfo("Hide", 5, "");
			skill.ChangeKeyAbility("Dexterity");
			skill.AddOrSkill("Move Silently", "");
			skill.AddModifier("in forests", 2, true, "Among trees");
			// The key ability, the alternative skill and the modifier all survive the XML round
			// trip; ToString repeats the modifier after both skills, and a tab separates its
			// description.
			skill.ToXml(node);
			SkillInfo back = new SkillInfo("", 0, "");
			back.FromXml(node);
			Assert.Equal("Hide [Dexterity] +5 (+2 in forests) or Move Silently +5 (+2 in forests)", back.ToString());
			Assert.Equal("in forests +2\tAmong trees", ((SkillModifierInfo)new System.Collections.ArrayList(back.Modifiers.Keys)[0]).ToString());
			SkillInfo lang = new SkillInfo("Speak Language", 0, "Elven");
			// With language attributes on, a Speak Language skill prints as "Understand" followed
			// by its sub-name.
			lang.SetLanguageAttributes(true);
			Assert.Equal("Understand Elven", lang.ToString());
		}

		[Fact]
		public void Utils_SaveAndLoadValues()
		{
			XmlElement node = NewElement();
			Utils.SaveBoolean(node, "a", true);
			Assert.True(Utils.LoadBoolean(node, "a"));
			// False is stored by removing the attribute, so a missing attribute reads as false.
			Utils.SaveBoolean(node, "a", false);
			Assert.False(node.HasAttribute("a"));
			Utils.SaveConditional(node, "b", true, "x");
			Assert.Equal("x", node.GetAttribute("b"));
			Utils.SaveConditional(node, "b", false, "x");
			Assert.False(node.HasAttribute("b"));
			// Text that is no number gives back the supplied default.
			Assert.Equal(7m, Utils.LoadDecimal("seven", 7m));
		}

		[Fact]
		public void HTMLGenerationUtils_BuildNestedElementsAndFindTheSpacer()
		{
			XmlDocument doc = new XmlDocument();
			// Each Insert helper appends a child to the given element and returns it, so the calls
			// nest as the expected OuterXml shows.
			XmlElement table = HTMLGenerationUtils.InsertFullWidthTable((XmlElement)doc.AppendChild(doc.CreateElement("BODY")));
			XmlElement cell = HTMLGenerationUtils.InsertCell(table, "50%");
			HTMLGenerationUtils.InsertBoldTextWithNoBrakes(HTMLGenerationUtils.InsertFont(cell, "8pt", "red"), "Name");
			HTMLGenerationUtils.InsertHorizontalLine(cell, "100%", "blue");
			Assert.Equal("<TABLE width=\"100%\"><TD width=\"50%\"><FONT style=\"font-size: 8pt\" color=\"red\"><NOBR><B>Name</B></NOBR></FONT>" +
				"<HR width=\"100%\" color=\"blue\" /></TD></TABLE>", table.OuterXml);

			// The spacer's src must be a file URI that points at an existing local file.
			string src = HTMLGenerationUtils.InsertSpacerImage(cell, "20px").GetAttribute("src");
			Assert.True(File.Exists(new Uri(src).LocalPath), src);
		}
	}
}
