using System;
using System.Collections;
using System.Xml;

using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.NPCCritterRaceEditor.Views.NPCView
{
	/// <summary>
	/// The derived values of an NPC by the SR3 rules. Every method takes the NPC's sr3:Gear
	/// element (null when the NPC has none); gear adds only what its catalogue entries carry,
	/// which is the ballistic and impact rating of equipped clothing and armor. Fractions are
	/// rounded down.
	/// </summary>
	public abstract class BasicCalculations
	{
		/// <summary>
		/// Essence and Magic both start at 6; each point of Essence lost, or fraction of one,
		/// costs a point of Magic. For example Essence 5.8 gives Magic 5.
		/// </summary>
		public static decimal Magic(decimal essence, XmlElement g)
		{
			decimal lost = Math.Max(0, 6 - essence);
			return Math.Max(0, 6 - Math.Ceiling(lost));
		}

		/// <summary>
		/// Reaction = (Quickness + Intelligence) / 2.
		/// </summary>
		public static decimal ReactionN(decimal quickness, decimal intelligence, XmlElement g)
		{
			return Math.Floor((quickness + intelligence) / 2);
		}

		/// <summary>
		/// Reaction with what the gear adds; the catalogue carries no reaction bonus, so this is
		/// the Reaction of the given attributes.
		/// </summary>
		public static decimal ReactionAWithGear(decimal quickness, decimal intelligence, XmlElement g)
		{
			return ReactionN(quickness, intelligence, g);
		}

		/// <summary>
		/// The fixed part of Initiative (Reaction; the dice are entered apart). reactionMod is
		/// what the gear adds to it, none from the catalogue.
		/// </summary>
		public static decimal Initiative(decimal reaction, XmlElement g, out decimal reactionMod)
		{
			reactionMod = 0;
			return reaction + reactionMod;
		}

		#region Astral
		// On the astral plane the physical attributes are replaced by the mental ones: Body by
		// Willpower, Quickness by Intelligence, Strength by Charisma.
		public static decimal BodyAstral(decimal willpower, XmlElement g)
		{
			return willpower;
		}

		public static decimal QuicknessAstral(decimal intelligence, XmlElement g)
		{
			return intelligence;
		}

		public static decimal StrengthAstral(decimal charisma, XmlElement g)
		{
			return charisma;
		}

		public static decimal CharismaAstral(decimal charisma, XmlElement g)
		{
			return charisma;
		}

		public static decimal IntelligenceAstral(decimal intelligence, XmlElement g)
		{
			return intelligence;
		}

		public static decimal WillpowerAstral(decimal willpower, XmlElement g)
		{
			return willpower;
		}

		/// <summary>
		/// Astral Reaction = Intelligence.
		/// </summary>
		public static decimal ReactionAstral(decimal intelligence, XmlElement g)
		{
			return intelligence;
		}

		/// <summary>
		/// A projecting character's Initiative is astral Reaction + 20 (+ 1D6).
		/// </summary>
		public static decimal InitiativeAstral(decimal reaction, XmlElement g, out decimal reactionMod)
		{
			reactionMod = 20;
			return reaction + reactionMod;
		}
		#endregion

		#region Decking and rigging
		// Decking and rigging leave the attributes as they are.
		public static decimal BodyDecking(decimal body, XmlElement g)
		{
			return body;
		}

		public static decimal QuicknessDecking(decimal quickness, XmlElement g)
		{
			return quickness;
		}

		public static decimal StrengthDecking(decimal strength, XmlElement g)
		{
			return strength;
		}

		public static decimal CharismaDecking(decimal charisma, XmlElement g)
		{
			return charisma;
		}

		public static decimal IntelligenceDecking(decimal intelligence, XmlElement g)
		{
			return intelligence;
		}

		public static decimal WillpowerDecking(decimal willpower, XmlElement g)
		{
			return willpower;
		}

		public static decimal BodyRigging(decimal body, XmlElement g)
		{
			return body;
		}

		public static decimal QuicknessRigging(decimal quickness, XmlElement g)
		{
			return quickness;
		}

		public static decimal StrengthRigging(decimal strength, XmlElement g)
		{
			return strength;
		}

		public static decimal CharismaRigging(decimal charisma, XmlElement g)
		{
			return charisma;
		}

		public static decimal IntelligenceRigging(decimal intelligence, XmlElement g)
		{
			return intelligence;
		}

		public static decimal WillpowerRigging(decimal willpower, XmlElement g)
		{
			return willpower;
		}

		/// <summary>
		/// Matrix Reaction is the unaugmented Reaction (the deck's response increase would add
		/// to it, but the catalogue carries no decks).
		/// </summary>
		public static decimal ReactionDecking(decimal quickness, decimal intelligence, XmlElement g)
		{
			return ReactionN(quickness, intelligence, g);
		}

		public static decimal InitiativeDecking(decimal reaction, XmlElement g, out decimal reactionMod)
		{
			reactionMod = 0;
			return reaction + reactionMod;
		}

		/// <summary>
		/// A rigger's Reaction is the unaugmented Reaction (a control rig would add to it, but the
		/// catalogue carries no rating for one).
		/// </summary>
		public static decimal ReactionRigging(decimal quickness, decimal intelligence, XmlElement g)
		{
			return ReactionN(quickness, intelligence, g);
		}

		public static decimal InitiativeRigging(decimal reaction, XmlElement g, out decimal reactionMod)
		{
			reactionMod = 0;
			return reaction + reactionMod;
		}
		#endregion

		#region Pools
		/// <summary>
		/// Combat Pool = (Quickness + Intelligence + Willpower) / 2.
		/// </summary>
		public static decimal CombatPool(decimal quickness, decimal intelligence, decimal willpower, XmlElement g)
		{
			return Math.Floor((quickness + intelligence + willpower) / 2);
		}

		/// <summary>
		/// Astral Combat Pool = (Intelligence + Charisma + Willpower) / 2.
		/// </summary>
		public static decimal AstralCombatPool(decimal intelligence, decimal charisma, decimal willpower, XmlElement g)
		{
			return Math.Floor((intelligence + charisma + willpower) / 2);
		}

		/// <summary>
		/// Control Pool = the rigger's Reaction.
		/// </summary>
		public static decimal ControlPool(decimal quickness, decimal intelligence, XmlElement g)
		{
			return ReactionRigging(quickness, intelligence, g);
		}

		/// <summary>
		/// Hacking Pool = (Intelligence + MPCP) / 3; no deck, so no MPCP, comes from the catalogue.
		/// </summary>
		public static decimal HackingPool(decimal intelligence, XmlElement g)
		{
			return Math.Floor(intelligence / 3);
		}

		/// <summary>
		/// Spell Pool = (Intelligence + Willpower + Magic) / 3.
		/// </summary>
		public static decimal SpellPool(decimal intelligence, decimal willpower, decimal essence, XmlElement g)
		{
			return Math.Floor((intelligence + willpower + Magic(essence, g)) / 3);
		}
		#endregion

		/// <summary>
		/// Ballistic and impact armor of the equipped clothing and armor. Layered armor counts the
		/// highest rating in full and the second highest at half; further layers add nothing. Each
		/// rating is layered on its own, so 4/3 over 4/2 gives 6/4.
		/// </summary>
		public static void Armor(XmlElement g, out decimal ballistic, out decimal impact)
		{
			ArrayList ballistics = new ArrayList();
			ArrayList impacts = new ArrayList();
			if (g != null)
			{
				foreach (XmlElement item in g.SelectNodes("./" + TableHelpers.SR3Prefix + ":Item", TableHelpers.NSManager))
				{
					string gearType = item.GetAttribute("gearType");
					if (!gearType.ToLower().Equals("clothingandarmor")
						|| !item.GetAttribute("equipped").ToLower().Equals(true.ToString().ToLower()))
						continue;
					XmlElement armor = Gear.FindGearItem(item.GetAttribute("name"), item.GetAttribute("book"), gearType);
					if (armor == null)
						continue;
					ballistics.Add(EvbeTor.SR3.Shared.Util.Utils.LoadDecimal(armor.GetAttribute("ballistic"), 0));
					impacts.Add(EvbeTor.SR3.Shared.Util.Utils.LoadDecimal(armor.GetAttribute("impact"), 0));
				}
			}
			ballistic = Layer(ballistics);
			impact = Layer(impacts);
		}

		private static decimal Layer(ArrayList ratings)
		{
			ratings.Sort();
			ratings.Reverse();
			decimal total = 0;
			if (ratings.Count > 0)
				total += (decimal) ratings[0];
			if (ratings.Count > 1)
				total += Math.Floor((decimal) ratings[1] / 2);
			return total;
		}
	}
}
