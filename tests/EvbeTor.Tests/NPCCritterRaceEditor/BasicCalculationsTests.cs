/*
 * Checks the static formulas of BasicCalculations with small worked numbers, passing null for the
 * last argument each time, and checks how Armor layers equipped clothing and armor from a gear
 * element.
 */
using System.Xml;
using EvbeTor.SR3.NPCCritterRaceEditor.Views.NPCView;
using Xunit;

namespace EvbeTor.Tests.NPCCritterRaceEditor
{
	public class BasicCalculationsTests
	{
		[Fact]
		public void ReactionIsHalfOfQuicknessAndIntelligenceRoundedDown()
		{
			// The sum 5 + 4 is 9, and half of that is 4.5, which rounds down to 4.
			Assert.Equal(4, BasicCalculations.ReactionN(5, 4, null));
		}

		[Fact]
		public void CombatPoolsAreHalvesRoundedDown()
		{
			// Halving the sum of the three arguments and rounding down fits both results: 13 / 2 =
			// 6.5 gives 6, and 11 / 2 = 5.5 gives 5.
			Assert.Equal(6, BasicCalculations.CombatPool(5, 4, 4, null));
			Assert.Equal(5, BasicCalculations.AstralCombatPool(4, 3, 4, null));
		}

		[Theory]
		[InlineData(6, 6)]
		[InlineData(5.8, 5)]
		public void MagicFallsAPointForEachPointOrFractionOfEssenceLost(decimal essence, int magic)
		{
			Assert.Equal(magic, BasicCalculations.Magic(essence, null));
		}

		[Fact]
		public void AstralInitiativeAddsTwenty()
		{
			decimal mod;
			// 5 plus 20 gives 25. The modifier written to mod is not checked.
			Assert.Equal(25, BasicCalculations.InitiativeAstral(5, null, out mod));
		}

		[Fact]
		public void ArmorLayersTheEquippedClothingAndArmorOfTheCatalogue()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<sr3:Gear xmlns:sr3='http://www.tables.example/Main/Shadowrun'>" +
				"<sr3:Item name='Lined Coat' book='Shadowrun Third Edition' gearType='ClothingAndArmor' equipped='True' />" +
				"<sr3:Item name='Light Security Armor' book='Shadowrun Third Edition' gearType='ClothingAndArmor' equipped='False' />" +
				"<sr3:Item name='Armor Clothing' book='Shadowrun Third Edition' gearType='ClothingAndArmor' equipped='True' />" +
				"<sr3:Item name='Armor Jacket' book='Shadowrun Third Edition' gearType='ClothingAndArmor' equipped='True' />" +
				"<sr3:Item name='Knife' book='Shadowrun Third Edition' gearType='PersonalWeapon' equipped='True' />" +
				"<sr3:Item name='Unknown' book='Shadowrun Third Edition' gearType='ClothingAndArmor' equipped='True' /></sr3:Gear>");
			decimal ballistic, impact;
			// 5/3 in full, then half of the next highest rating of each kind: 4 and 2.
			BasicCalculations.Armor(doc.DocumentElement, out ballistic, out impact);
			// 5 + 4 / 2 = 7 and 3 + 2 / 2 = 4. The unequipped armor, the knife and the unknown
			// item add nothing.
			Assert.Equal(7, ballistic);
			Assert.Equal(4, impact);
			// A null gear element gives zero for both ratings.
			BasicCalculations.Armor(null, out ballistic, out impact);
			Assert.Equal(0, ballistic + impact);
		}
	}
}
