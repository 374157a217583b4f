/*
 * Prints console lines worked out by the shared game library from its shipped data. It shows
 * ability modifiers for a range of scores, and a Hide total built from a rank, a Dexterity
 * modifier and the adjustments two feats give. It looks up a spell and an armor by name and book.
 * Last, it saves a campaign with one character and one encounter to a temporary file, reads it
 * into a fresh object, deletes the file and prints what came back.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Campaign;
using EvbeTor.SR3.Shared.Info;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.SharedExample
{
	/// <summary>
	/// Shows the jobs of the shared library that no program reaches, computed from the data files
	/// shipped beside it: ability modifiers, a skill with its feats applied, a spell and a gear
	/// item looked up, and a campaign saved and read back.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			XmlDocument tables = TableHelpers.LoadMainTables();
			Console.WriteLine("Ability modifiers (Player's Handbook table):");
			// The format gives positive values and zero a plus sign and negatives a minus sign,
			// for example +0 or -1.
			foreach (int score in new int[] { 1, 8, 10, 15, 18, 47 })
				Console.WriteLine("  score " + score + ": " + TableHelpers.FindAbilityModifier(tables, score, false).ToString("+0;-0"));

			XmlElement hide = SkillsAndPowers.GetSkill("Hide");
			ArrayList feats = new ArrayList();
			feats.Add(new FeatInfo("Skill Focus", "Hide"));
			feats.Add(new FeatInfo("Alertness", ""));
			ArrayList skills = new ArrayList(), amounts = new ArrayList();
			// The two lists are filled in step: skills[i] names a skill and amounts[i] holds its
			// FeatAdjustmentInfo.
			SkillsAndPowers.ApplyFeatsToSkills(feats, skills, amounts);
			// The total starts at rank 4 plus the modifier for a Dexterity score of 15.
			int rank = 4, total = rank + TableHelpers.FindAbilityModifier(tables, 15, false);
			string from = "";
			for (int i = 0; i < skills.Count; i++)
			{
				// Entries for other skills are skipped. Each Hide entry adds its amount to the
				// total and appends the feat name and signed amount to the text printed below.
				if (!skills[i].Equals("Hide")) continue;
				FeatAdjustmentInfo adjustment = (FeatAdjustmentInfo)amounts[i];
				total += adjustment.Amount;
				from += ", " + adjustment.FeatName + " " + adjustment.Amount.ToString("+0;-0");
			}
			SkillInfo skill = new SkillInfo("Hide", total, "");
			// The SkillInfo is built with an empty key ability, so the key ability is taken from
			// the skill's XML element.
			skill.ChangeKeyAbility(hide.GetAttribute("keyAbility"));
			Console.WriteLine("Skill with feats (rank 4, Dexterity 15" + from + "): " + skill);

			XmlElement spell = Spells.GetSpell("Heal", "Magic in the Shadows");
			Console.WriteLine("Spell: " + spell.GetAttribute("name") + " (" + spell.GetAttribute("book") + " p. " + spell.GetAttribute("page") +
				"): " + spell.GetAttribute("group") + ", " + spell.GetAttribute("type"));

			XmlElement armor = Gear.FindGearItem("Armor Jacket", "Shadowrun Third Edition", "ClothingAndArmor");
			Console.WriteLine("Gear: Armor Jacket [" + armor.GetAttribute("ballistic") + "/" + armor.GetAttribute("impact") + "]");

			CampaignData campaign = new CampaignData("Seattle Nights");
			PlayerCharacter pc = new PlayerCharacter("Ghost");
			pc.Level = 3;
			pc.Experience = 3200;
			pc.Active = true;
			campaign.AddPC(pc);
			EncounterData encounter = new EncounterData();
			encounter.Name = "Docks";
			encounter.AddPlayerCharacter(pc);
			EncounterObstacle gangers = new EncounterObstacle();
			gangers.Name = "Ganger";
			gangers.Number = 4;
			gangers.ChallengeRatingString = "1/2";
			encounter.AddObstacle(gangers);
			campaign.AddEncounter(encounter);
			string file = Path.Combine(Path.GetTempPath(), "SR3SharedExample.sr3cm");
			// The file is deleted right after Load, so from then on only the loaded object holds
			// the saved data.
			campaign.Save(file);
			CampaignData loaded = new CampaignData("");
			loaded.Load(file);
			File.Delete(file);
			// Only one encounter and one obstacle were saved, so index 0 is the one added above in
			// both lists.
			EncounterData back = (EncounterData)loaded.GetEncounters()[0];
			EncounterObstacle obstacle = (EncounterObstacle)back.Obstacles()[0];
			Console.WriteLine("Campaign read back: " + loaded.Name + ", PC " + loaded.GetPC("Ghost").Name + " (level " + loaded.GetPC("Ghost").Level +
				"), encounter " + back.Name + ": " + obstacle.Number + " x " + obstacle.Name + " CR " + obstacle.ChallengeRatingString);
		}
	}
}
