/*
 * Lets the user describe one race effect: the effect kind, up to two sub-options, a signed amount,
 * an activated flag with a description, and for shapeshifters an animal-form-only flag. On load
 * the effect list is filled and its first entry selected. That selection runs
 * effect_SelectedIndexChanged, which resets every input and then enables, fills and limits only
 * the ones the chosen effect uses. A text box shares the slot of the first sub-option list, and
 * two handlers keep it there. The OK click copies the controls into private fields, which the
 * read-only properties return.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace EvbeTor.SR3.Shared.Effects
{
	/// <summary>
	/// Modal dialog for one race or creature effect. The public properties are filled only by the
	/// OK click. After Cancel they stay null, 0 or false.
	/// </summary>
	public class AddEffectDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label sEffect;
		private System.Windows.Forms.ComboBox effect;
		private System.Windows.Forms.ComboBox effectSub1;
		private System.Windows.Forms.Label sAmount;
		private System.Windows.Forms.NumericUpDown benefitAmount;
		private System.Windows.Forms.CheckBox activated;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.TextBox effectSubToText;
		private System.Windows.Forms.TextBox description;
		private System.Windows.Forms.ComboBox effectSub2;
		private System.Windows.Forms.CheckBox cbAnimalFormOnly;
		private bool m_shapeshifter;
		private string m_effect;
		private string m_effectSub1;
		private string m_effectSub2;
		private int m_amount;
		private bool m_activated;
		private string m_desc;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private ArrayList m_skillList = null;
		private bool m_animalFormOnly = false;

		/// <summary>
		/// The shapeshifter flag is only stored here; the load handler uses it to decide whether
		/// the animal-form checkbox stays visible.
		/// </summary>
		public AddEffectDlg(bool shapeshifter)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The text box sits exactly over effectSub1 so the two can swap in one slot. The
			// LocationChanged and SizeChanged handlers keep it aligned after layout changes.
			effectSubToText.Location = effectSub1.Location;
			m_shapeshifter = shapeshifter;
		}

		/// <summary>
		/// The designer container is disposed only on explicit disposal; the base call runs in both
		/// cases.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.sEffect = new System.Windows.Forms.Label();
			this.effect = new System.Windows.Forms.ComboBox();
			this.effectSub1 = new System.Windows.Forms.ComboBox();
			this.sAmount = new System.Windows.Forms.Label();
			this.benefitAmount = new System.Windows.Forms.NumericUpDown();
			this.activated = new System.Windows.Forms.CheckBox();
			this.bCancel = new System.Windows.Forms.Button();
			this.bOK = new System.Windows.Forms.Button();
			this.effectSubToText = new System.Windows.Forms.TextBox();
			this.description = new System.Windows.Forms.TextBox();
			this.effectSub2 = new System.Windows.Forms.ComboBox();
			this.cbAnimalFormOnly = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.benefitAmount)).BeginInit();
			this.SuspendLayout();
			// 
			// sEffect
			// 
			this.sEffect.Location = new System.Drawing.Point(16, 16);
			this.sEffect.Name = "sEffect";
			this.sEffect.Size = new System.Drawing.Size(120, 23);
			this.sEffect.TabIndex = 0;
			this.sEffect.Text = "&Effect:";
			this.sEffect.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// effect
			// 
			this.effect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.effect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.effect.Location = new System.Drawing.Point(136, 16);
			this.effect.MaxDropDownItems = 20;
			this.effect.Name = "effect";
			this.effect.Size = new System.Drawing.Size(296, 21);
			this.effect.TabIndex = 1;
			this.effect.SelectedIndexChanged += new System.EventHandler(this.effect_SelectedIndexChanged);
			// 
			// effectSub1
			// 
			this.effectSub1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.effectSub1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.effectSub1.Location = new System.Drawing.Point(136, 48);
			this.effectSub1.MaxDropDownItems = 20;
			this.effectSub1.Name = "effectSub1";
			this.effectSub1.Size = new System.Drawing.Size(296, 21);
			this.effectSub1.TabIndex = 10;
			this.effectSub1.SizeChanged += new System.EventHandler(this.effectSub1_SizeChanged);
			this.effectSub1.LocationChanged += new System.EventHandler(this.effectSub1_LocationChanged);
			// 
			// sAmount
			// 
			this.sAmount.Location = new System.Drawing.Point(16, 112);
			this.sAmount.Name = "sAmount";
			this.sAmount.Size = new System.Drawing.Size(120, 23);
			this.sAmount.TabIndex = 30;
			this.sAmount.Text = "Effect &amount:";
			this.sAmount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// benefitAmount
			// 
			this.benefitAmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.benefitAmount.Location = new System.Drawing.Point(136, 112);
			this.benefitAmount.Minimum = new System.Decimal(new int[] {
																		  100,
																		  0,
																		  0,
																		  -2147483648});
			this.benefitAmount.Name = "benefitAmount";
			this.benefitAmount.Size = new System.Drawing.Size(296, 20);
			this.benefitAmount.TabIndex = 31;
			this.benefitAmount.Enter += new System.EventHandler(this.benefitAmount_Enter);
			// 
			// activated
			// 
			this.activated.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.activated.Location = new System.Drawing.Point(16, 160);
			this.activated.Name = "activated";
			this.activated.Size = new System.Drawing.Size(416, 16);
			this.activated.TabIndex = 40;
			this.activated.Text = "Effect is acti&ved or specific (description below)";
			this.activated.CheckedChanged += new System.EventHandler(this.activated_CheckedChanged);
			// 
			// bCancel
			// 
			this.bCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(360, 240);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(72, 23);
			this.bCancel.TabIndex = 1001;
			this.bCancel.Text = "&Cancel";
			// 
			// bOK
			// 
			this.bOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOK.Location = new System.Drawing.Point(272, 240);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(72, 23);
			this.bOK.TabIndex = 1000;
			this.bOK.Text = "&OK";
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// effectSubToText
			// 
			this.effectSubToText.Enabled = false;
			this.effectSubToText.Location = new System.Drawing.Point(32, 48);
			this.effectSubToText.Name = "effectSubToText";
			this.effectSubToText.Size = new System.Drawing.Size(56, 20);
			this.effectSubToText.TabIndex = 10;
			this.effectSubToText.Text = "";
			this.effectSubToText.Visible = false;
			// 
			// description
			// 
			this.description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.description.Location = new System.Drawing.Point(104, 184);
			this.description.Name = "description";
			this.description.Size = new System.Drawing.Size(328, 20);
			this.description.TabIndex = 41;
			this.description.Text = "";
			// 
			// effectSub2
			// 
			this.effectSub2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.effectSub2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.effectSub2.Location = new System.Drawing.Point(136, 80);
			this.effectSub2.MaxDropDownItems = 20;
			this.effectSub2.Name = "effectSub2";
			this.effectSub2.Size = new System.Drawing.Size(296, 21);
			this.effectSub2.TabIndex = 20;
			// 
			// cbAnimalFormOnly
			// 
			this.cbAnimalFormOnly.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbAnimalFormOnly.Location = new System.Drawing.Point(16, 224);
			this.cbAnimalFormOnly.Name = "cbAnimalFormOnly";
			this.cbAnimalFormOnly.Size = new System.Drawing.Size(416, 16);
			this.cbAnimalFormOnly.TabIndex = 100;
			this.cbAnimalFormOnly.Text = "Animal &form only";
			// 
			// AddEffectDlg
			// 
			this.AcceptButton = this.bOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(448, 277);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cbAnimalFormOnly,
																		  this.effectSub2,
																		  this.description,
																		  this.effectSubToText,
																		  this.bOK,
																		  this.bCancel,
																		  this.activated,
																		  this.benefitAmount,
																		  this.sAmount,
																		  this.effectSub1,
																		  this.effect,
																		  this.sEffect});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(360, 240);
			this.Name = "AddEffectDlg";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Effect";
			this.Load += new System.EventHandler(this.AddEffectDlg_Load);
			((System.ComponentModel.ISupportInitialize)(this.benefitAmount)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void effectSub1_LocationChanged(object sender, System.EventArgs e)
		{
			effectSubToText.Location = effectSub1.Location;
		}

		/// <summary>
		/// effectSub1 is anchored left and right, so it widens with the form; copying its size
		/// keeps the text box covering the same slot.
		/// </summary>
		private void effectSub1_SizeChanged(object sender, System.EventArgs e)
		{
			effectSubToText.Size = effectSub1.Size;
		}

		private void AddEffectDlg_Load(object sender, System.EventArgs e)
		{
			Enumerations.LoadList(effect, "Effects: Race", true);
			// Selecting the first effect fires effect_SelectedIndexChanged, which fills the
			// sub-option lists. This needs at least one loaded effect.
			effect.SelectedIndex = 0;
			// The checkbox is visible by default and hidden only here, so the OK click's
			// visibility test is decided by the constructor argument.
			if (m_shapeshifter == false)
				cbAnimalFormOnly.Visible = false;
		}

		private void LoadSkills()
		{
		}

		/// <summary>
		/// Switches the first sub-option slot from the text box back to the combo and fills it from
		/// the "Abilities" enumeration. Selecting index 0 throws if the enumeration loads no items.
		/// </summary>
		private void LoadAttributes()
		{
			effectSub1.Items.Clear();

			effectSubToText.Enabled = effectSubToText.Visible = false;
			effectSub1.Enabled = effectSub1.Visible = true;

			Enumerations.LoadList(effectSub1, "Abilities", true);
			effectSub1.SelectedIndex = 0;
		}

		/// <summary>
		/// Same steps as LoadAttributes, using the "Saves" enumeration.
		/// </summary>
		private void LoadSaves()
		{
			effectSub1.Items.Clear();

			effectSubToText.Enabled = effectSubToText.Visible = false;
			effectSub1.Enabled = effectSub1.Visible = true;

			Enumerations.LoadList(effectSub1, "Saves", true);
			effectSub1.SelectedIndex = 0;
		}

		private void effect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The effect list is filled only with EnumerationItem entries, so the cast holds.
			EnumerationItem item = (EnumerationItem)effect.SelectedItem;
			// The value is the key the branches below compare. A value matching no branch leaves
			// every input enabled, both lists empty and the -100 to 100 range.
			string val = item.Value;

			effectSubToText.Enabled = effectSubToText.Visible = false;
			// Every change starts with all inputs enabled. Each branch below then disables the
			// ones its effect does not use.
			effectSub1.Enabled = effectSub2.Enabled = benefitAmount.Enabled = true;
			// The label stays blank for effects that take no amount.
			sAmount.Text = "";
			// Reset to the widest range first, then zero the value. NumericUpDown pulls Value
			// inside any new Minimum or Maximum, so a branch that sets Minimum to 1 moves the
			// value from 0 to 1.
			benefitAmount.Minimum = new Decimal(-100);
			benefitAmount.Maximum = new Decimal(100);
			benefitAmount.Value = new Decimal(0);

			// Clearing before the branches refill the lists drops stale entries. For example,
			// switching from "allergy" to "reach" leaves effectSub2 empty, so OK reads an empty
			// EffectSub2.
			effectSub1.Items.Clear();
			effectSub2.Items.Clear();
			
			if (val.Equals("reach"))
			{
				sAmount.Text = "Re&ach amount:";
				effectSub1.Enabled = effectSub2.Enabled = false;	

				benefitAmount.Minimum = new Decimal(1);
				benefitAmount.Maximum = new Decimal(10);
			}
			else if (val.Equals("vision"))
			{
				effectSub2.Enabled = benefitAmount.Enabled = false;
				// Vision uses only the first list; the amount is disabled, so OK reports 0.
				Enumerations.LoadList(effectSub1, "Vision Types", true);
			}
			else if (val.Equals("dermal"))
			{
				sAmount.Text = "Derm&al amount:";
				effectSub1.Enabled = effectSub2.Enabled = false;
				benefitAmount.Minimum = new Decimal(1);
				benefitAmount.Maximum = new Decimal(10);
			}
			else if (val.Equals("resistance"))
			{
				// Resistance uses both lists and a modifier from -10 to 10, so the reset value 0
				// stays in range.
				Enumerations.LoadList(effectSub1, "Base Attribute List", false);
				Enumerations.LoadList(effectSub2, "Resistance Types", true);
				sAmount.Text = "&Attribute modifier:";
				benefitAmount.Minimum = new Decimal(-10);
				benefitAmount.Maximum = new Decimal(10);
			}
			else if (val.Equals("rangedAttackTargetModifier"))
			{
				sAmount.Text = "T&arget modifier:";
				effectSub1.Enabled = effectSub2.Enabled = false;
				benefitAmount.Minimum = new Decimal(-10);
				benefitAmount.Maximum = new Decimal(10);
			}
			else if (val.Equals("animalEmpathy"))
			{
				sAmount.Text = "&Animal control mod:";
				effectSub1.Enabled = effectSub2.Enabled = false;
				benefitAmount.Minimum = new Decimal(-10);
				benefitAmount.Maximum = new Decimal(10);
			}
			else if (val.Equals("allergy"))
			{
				// Allergy pairs a type with an allergen and takes no amount, so OK reports 0.
				Enumerations.LoadList(effectSub1, "Allergy Types", false);
				Enumerations.LoadList(effectSub2, "Allergies/Vulnerabilities", true);
				benefitAmount.Enabled = false;
			}
			else if (val.Equals("regeneration"))
			{
				// Regeneration uses neither list nor the amount; OK reports an empty first
				// sub-option and amount 0.
				effectSub1.Enabled = effectSub2.Enabled = false;
				benefitAmount.Enabled = false;
			}
			else if (val.Equals("vulnerability"))
			{
				// Vulnerability loads the same list that allergy puts in the second slot, but here
				// it goes in the first slot.
				Enumerations.LoadList(effectSub1, "Allergies/Vulnerabilities", true);
				effectSub2.Enabled = benefitAmount.Enabled = false;
			}
			else if (val.Equals("enhancedSense"))
			{
				// The sense list fills the first slot, and the perception modifier ranges from -10
				// to 10.
				sAmount.Text = "&Perception test mod:";
				effectSub2.Enabled = false;

				Enumerations.LoadList(effectSub1, "Senses", true);
				benefitAmount.Minimum = new Decimal(-10);
				benefitAmount.Maximum = new Decimal(10);
			}
		}

		/// <summary>
		/// Holds the enumeration Value of the chosen effect, not the text shown in the list.
		/// </summary>
		public string Effect
		{
			get { return m_effect; }
		}

		/// <summary>
		/// Empty when neither the first list nor the text box was enabled for the chosen effect, as
		/// with "reach".
		/// </summary>
		public string EffectSub1
		{
			get { return m_effectSub1; }
		}

		public string EffectSub2
		{
			get { return m_effectSub2; }
		}

		/// <summary>
		/// A disabled amount still reports the reset value, 0.
		/// </summary>
		public int Amount
		{
			get { return m_amount; }
		}

		public bool EffectActivated
		{
			get { return m_activated; }
		}

		public string Description
		{
			get { return m_desc; }
		}

		public bool AnimalFormOnly
		{
			get { return m_animalFormOnly; }
		}

		private void bOK_Click(object sender, System.EventArgs e)
		{
			// Like the change handler, this cast needs an effect to be selected.
			m_effect = ((EnumerationItem)effect.SelectedItem).Value;
			// Note that we use the Text on the combo, NOT the selected item!
			m_effectSub1 = effectSub1.Enabled == true ? effectSub1.Text : effectSubToText.Enabled ? effectSubToText.Text : "";
			// Used for resistance types and allergies/vulnerabilities - uses Text and not SelectedItem,
			// as these are listed as-is and are not converted.
			m_effectSub2 = effectSub2.Text;
			// The spinner range never goes beyond -100 to 100, so the value always fits an int.
			m_amount = (int)benefitAmount.Value;
			m_activated = activated.Checked;
			// The text is read even while the box is disabled, so text typed before unchecking
			// activated is still returned.
			m_desc = description.Text;
			// The checkbox is visible only for shapeshifters. Otherwise AnimalFormOnly keeps its
			// initial false, whatever the box holds.
			if (cbAnimalFormOnly.Visible == true)
				m_animalFormOnly = cbAnimalFormOnly.Checked;
		}

		private void benefitAmount_Enter(object sender, System.EventArgs e)
		{
			// Selecting all the text lets typing replace the old amount.
			benefitAmount.Select(0, benefitAmount.Text.Length);
		}

		private void activated_CheckedChanged(object sender, System.EventArgs e)
		{
			// After each toggle, the description is editable only while the effect is marked
			// activated or specific.
			description.Enabled = activated.Checked;
		}
	}
}
