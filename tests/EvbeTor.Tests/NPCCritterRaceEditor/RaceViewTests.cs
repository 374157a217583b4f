/*
 * Checks the race view and its add-effect dialog. Race fields, the sub-race and shapeshifter
 * settings and the effect list must survive a save and reopen, and every effect kind offered by
 * the dialog must round-trip through EffectInfo's XML with the same text. Effects are added by
 * answering the dialog that the view's add button raises.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Effects;
using Xunit;

namespace EvbeTor.Tests.NPCCritterRaceEditor
{
	public class RaceViewTests : EditorTestBase
	{
		/// <summary>
		/// Selects the entry whose Value matches. If several match, the last one wins, and if none
		/// matches the selection is left as it was.
		/// </summary>
		private static void ChooseEffect(Form dlg, string value)
		{
			ComboBox effect = Get<ComboBox>(dlg, "effect");
			foreach (EnumerationItem item in effect.Items)
				if (item.Value == value) effect.SelectedItem = item;
		}

		/// <summary>
		/// Answers the dialog raised by clicking bAddEffect. It picks the effect and the first
		/// sub-choice when there is one, sets the amount to 2 and then presses OK.
		/// </summary>
		private void AddEffect(Control info, string value)
		{
			Answering(delegate(Form dlg)
			{
				ChooseEffect(dlg, value);
				if (Get<ComboBox>(dlg, "effectSub1").Items.Count > 0) Get<ComboBox>(dlg, "effectSub1").SelectedIndex = 0;
				Get<NumericUpDown>(dlg, "benefitAmount").Value = 2;
				Get<Button>(dlg, "bOK").PerformClick();
			}, delegate { Get<Button>(info, "bAddEffect").PerformClick(); });
		}

		[Fact]
		public void RaceFieldsAnimalFormAndEffectsAreSavedAndReloaded()
		{
			Call(Frame, "ReadFile", WriteFile("a.sr3nc", HandMadeFile));
			Click("miInsertRace");
			Control variant = Tab(Views[0], 0);
			// The second inserted race again has no name yet, like the first: both are listed.
			Click("miInsertRace");
			Control shifter = Tab(Views[1], 0);

			// Making the race a sub-race of Dwarf fills in its latin name.
			Get<CheckBox>(variant, "cbSubRace").Checked = true;
			Get<ComboBox>(variant, "primaryRace").SelectedItem = "Dwarf";
			Assert.Equal("Homo sapiens pumilionis", Get<TextBox>(variant, "latinName").Text);

			Get<TextBox>(Get<Control>(shifter, "nameBookPageControl"), "name").Text = "Shifter";
			Get<CheckBox>(shifter, "cbShapeshifter").Checked = true;
			ComboBox animal = Get<ComboBox>(shifter, "animalRace");
			// Only the critter Bear is offered as an animal form.
			Assert.Equal(new object[] { "Bear" }, new System.Collections.ArrayList(animal.Items).ToArray());
			animal.SelectedIndex = 0;
			Get<NumericUpDown>(shifter, "bodyAF").Value = 4;
			Get<NumericUpDown>(shifter, "creationPointCost").Value = 10;
			Get<TextBox>(shifter, "plural").Text = "Shifters";
			AddEffect(shifter, "vision");
			AddEffect(shifter, "reach");
			AddEffect(shifter, "dermal");
			ListBox effects = Get<ListBox>(shifter, "raceEffects");
			// Index 2 is the dermal effect. Confirming its removal leaves vision and reach.
			effects.SelectedIndex = 2;
			Answer(DialogResult.Yes, delegate { Get<Button>(shifter, "bRemoveEffect").PerformClick(); });
			Assert.Equal(2, effects.Items.Count);

			SaveAndReopen();
			// After reopening there are four races: the two from HandMadeFile and the two inserted
			// here.
			Assert.Equal(4, Frame.RaceCount);
			shifter = Tab(Open("Shifter (v1)"), 0);
			Assert.True(Get<CheckBox>(shifter, "cbShapeshifter").Checked);
			// cbDualBeing comes back checked although only cbShapeshifter was set.
			Assert.True(Get<CheckBox>(shifter, "cbDualBeing").Checked);
			Assert.Equal("Bear", Get<ComboBox>(shifter, "animalRace").Text);
			Assert.Equal(4, Get<NumericUpDown>(shifter, "bodyAF").Value);
			Assert.Equal(10, Get<NumericUpDown>(shifter, "creationPointCost").Value);
			Assert.Equal("Shifters", Get<TextBox>(shifter, "plural").Text);
			effects = Get<ListBox>(shifter, "raceEffects");
			Assert.Equal(2, effects.Items.Count);
			// Vision shows its first sub-choice, and reach shows the amount of 2.
			Assert.Equal("Vision: Low-Light", effects.Items[0].ToString());
			Assert.Equal("Reach: +2", effects.Items[1].ToString());
			variant = Tab(Open("New Race (v1)"), 0);
			Assert.True(Get<CheckBox>(variant, "cbSubRace").Checked);
			Assert.Equal("Dwarf", Get<ComboBox>(variant, "primaryRace").Text);
			Assert.Equal("Homo sapiens pumilionis", Get<TextBox>(variant, "latinName").Text);
		}

		[Fact]
		public void EveryEffectKindOfTheDialogIsShownAndKeptInXml()
		{
			// The dialog is shown on its own and offers ten effect kinds.
			AddEffectDlg dlg = new AddEffectDlg(true);
			dlg.Show();
			ComboBox effect = Get<ComboBox>(dlg, "effect");
			Assert.Equal(10, effect.Items.Count);
			XmlDocument doc = new XmlDocument();
			for (int i = 0; i < effect.Items.Count; i++)
			{
				effect.SelectedIndex = i;
				ComboBox sub1 = Get<ComboBox>(dlg, "effectSub1");
				if (sub1.Enabled && sub1.Items.Count > 0) sub1.SelectedIndex = 0;
				Assert.True(!sub1.Enabled || sub1.Items.Count > 0, effect.Text);
				// Alternating AnimalFormOnly covers both states, and the even indices get the
				// prefix.
				Get<CheckBox>(dlg, "cbAnimalFormOnly").Checked = i % 2 == 0;
				// The private OK handler is called by name so that the dialog's properties carry
				// the current choices for each kind.
				Call(dlg, "bOK_Click", dlg, EventArgs.Empty);

				EffectInfo info = new EffectInfo(dlg.Effect, dlg.EffectSub1, dlg.EffectSub2, dlg.Amount, dlg.EffectActivated, dlg.Description);
				info.AnimalFormOnly = dlg.AnimalFormOnly;
				// For armor kinds, the word Armor is removed from the expected text.
				Assert.StartsWith((i % 2 == 0 ? "Animal Form Only: " : "") + effect.Text.Replace("Armor", ""), info.ToString());
				XmlElement node = doc.CreateElement("Effect");
				info.ToXml(node);
				// Writing the effect to an element and reading it back must give the same text.
				Assert.Equal(info.ToString(), new EffectInfo(node).ToString());
			}
			dlg.Close();
		}
	}
}
