/*
 * Collects one damage entry (dice, bonus, subdual flag, critical multiplier and range, damage
 * types, description, ammo flag) and turns it into a WeaponDamageInfo. The caller sets ammo mode
 * with SetStartingState, shows the dialog, then reads the WeaponDamageInfo property. Load fills
 * the die list from the "Dice" enumeration and selects d6. The three damage-type boxes each rerun
 * UpdateButtons, keeping OK disabled until at least one is checked. After the Click handler runs,
 * OK's DialogResult closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using EvbeTor.SR3.Shared;
using EvbeTor.SR3.GearEditor.Views;

namespace EvbeTor.SR3.GearEditor.Dialogs {
	/// <summary>
	/// Builds a WeaponDamageInfo from the controls when OK is clicked. The WeaponDamageInfo
	/// property stays null after Cancel.
	/// </summary>
	public class AddDamageDlg : Form {
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.NumericUpDown dieCount;
		private System.Windows.Forms.Label sDamage;
		private System.Windows.Forms.NumericUpDown damageBonus;
		private System.Windows.Forms.DomainUpDown dieType;
		private System.Windows.Forms.Label sPlus;
		private System.Windows.Forms.CheckBox cbSubdual;
		private System.Windows.Forms.Label sCriticalMultiplier;
		private System.Windows.Forms.NumericUpDown criticalMultiplier;
		private System.Windows.Forms.Label sCriticalRange;
		private System.Windows.Forms.Label sCriticalRangeTop;
		private System.Windows.Forms.Label sDamageType;
		private System.Windows.Forms.CheckBox cbBludgeoning;
		private System.Windows.Forms.CheckBox cbPiercing;
		private System.Windows.Forms.CheckBox cbSlashing;
		private System.Windows.Forms.CheckBox cbAmmoUsedAsHandWeapon;
		private System.Windows.Forms.Label sDescription;
		private System.Windows.Forms.TextBox description;
		private System.Windows.Forms.NumericUpDown critRangeBottom;
		/// <summary>
		/// Set only by SetStartingState and read only by UpdateButtons. It defaults to false, so if
		/// SetStartingState is never called the hand-weapon box stays disabled.
		/// </summary>
		private bool m_isAmmo;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private WeaponDamageInfo m_wdi = null;

		public AddDamageDlg() {
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				if (components != null) {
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
		private void InitializeComponent() {
			this.bOK = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.dieCount = new System.Windows.Forms.NumericUpDown();
			this.sDamage = new System.Windows.Forms.Label();
			this.damageBonus = new System.Windows.Forms.NumericUpDown();
			this.dieType = new System.Windows.Forms.DomainUpDown();
			this.sPlus = new System.Windows.Forms.Label();
			this.cbSubdual = new System.Windows.Forms.CheckBox();
			this.sCriticalMultiplier = new System.Windows.Forms.Label();
			this.criticalMultiplier = new System.Windows.Forms.NumericUpDown();
			this.critRangeBottom = new System.Windows.Forms.NumericUpDown();
			this.sCriticalRange = new System.Windows.Forms.Label();
			this.sCriticalRangeTop = new System.Windows.Forms.Label();
			this.sDamageType = new System.Windows.Forms.Label();
			this.cbBludgeoning = new System.Windows.Forms.CheckBox();
			this.cbPiercing = new System.Windows.Forms.CheckBox();
			this.cbSlashing = new System.Windows.Forms.CheckBox();
			this.cbAmmoUsedAsHandWeapon = new System.Windows.Forms.CheckBox();
			this.sDescription = new System.Windows.Forms.Label();
			this.description = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.dieCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.damageBonus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.criticalMultiplier)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.critRangeBottom)).BeginInit();
			this.SuspendLayout();
			// 
			// bOK
			// 
			this.bOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Right;
			this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOK.Location = new System.Drawing.Point(224, 208);
			this.bOK.Name = "bOK";
			this.bOK.TabIndex = 300;
			this.bOK.Text = "&OK";
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// bCancel
			// 
			this.bCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Right;
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(312, 208);
			this.bCancel.Name = "bCancel";
			this.bCancel.TabIndex = 301;
			this.bCancel.Text = "&Cancel";
			// 
			// dieCount
			// 
			this.dieCount.Location = new System.Drawing.Point(80, 16);
			this.dieCount.Maximum = new System.Decimal(new int[] {
																	 10,
																	 0,
																	 0,
																	 0});
			this.dieCount.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.dieCount.Name = "dieCount";
			this.dieCount.Size = new System.Drawing.Size(48, 20);
			this.dieCount.TabIndex = 101;
			this.dieCount.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			// 
			// sDamage
			// 
			this.sDamage.Location = new System.Drawing.Point(16, 16);
			this.sDamage.Name = "sDamage";
			this.sDamage.Size = new System.Drawing.Size(64, 20);
			this.sDamage.TabIndex = 100;
			this.sDamage.Text = "&Damage:";
			this.sDamage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// damageBonus
			// 
			this.damageBonus.Location = new System.Drawing.Point(192, 16);
			this.damageBonus.Maximum = new System.Decimal(new int[] {
																		10,
																		0,
																		0,
																		0});
			this.damageBonus.Minimum = new System.Decimal(new int[] {
																		10,
																		0,
																		0,
																		-2147483648});
			this.damageBonus.Name = "damageBonus";
			this.damageBonus.Size = new System.Drawing.Size(48, 20);
			this.damageBonus.TabIndex = 110;
			// 
			// dieType
			// 
			this.dieType.Location = new System.Drawing.Point(128, 16);
			this.dieType.Name = "dieType";
			this.dieType.Size = new System.Drawing.Size(48, 20);
			this.dieType.TabIndex = 103;
			// 
			// sPlus
			// 
			this.sPlus.Location = new System.Drawing.Point(176, 16);
			this.sPlus.Name = "sPlus";
			this.sPlus.Size = new System.Drawing.Size(16, 24);
			this.sPlus.TabIndex = 106;
			this.sPlus.Text = "+";
			this.sPlus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// cbSubdual
			// 
			this.cbSubdual.Location = new System.Drawing.Point(256, 16);
			this.cbSubdual.Name = "cbSubdual";
			this.cbSubdual.Size = new System.Drawing.Size(120, 20);
			this.cbSubdual.TabIndex = 112;
			this.cbSubdual.Text = "&Subdual damage";
			// 
			// sCriticalMultiplier
			// 
			this.sCriticalMultiplier.Location = new System.Drawing.Point(16, 48);
			this.sCriticalMultiplier.Name = "sCriticalMultiplier";
			this.sCriticalMultiplier.Size = new System.Drawing.Size(96, 20);
			this.sCriticalMultiplier.TabIndex = 113;
			this.sCriticalMultiplier.Text = "Critical &multiplier:";
			this.sCriticalMultiplier.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// criticalMultiplier
			// 
			this.criticalMultiplier.Location = new System.Drawing.Point(112, 48);
			this.criticalMultiplier.Maximum = new System.Decimal(new int[] {
																			   10,
																			   0,
																			   0,
																			   0});
			this.criticalMultiplier.Minimum = new System.Decimal(new int[] {
																			   2,
																			   0,
																			   0,
																			   0});
			this.criticalMultiplier.Name = "criticalMultiplier";
			this.criticalMultiplier.Size = new System.Drawing.Size(48, 20);
			this.criticalMultiplier.TabIndex = 114;
			this.criticalMultiplier.Value = new System.Decimal(new int[] {
																			 2,
																			 0,
																			 0,
																			 0});
			// 
			// critRangeBottom
			// 
			this.critRangeBottom.Location = new System.Drawing.Point(112, 80);
			this.critRangeBottom.Maximum = new System.Decimal(new int[] {
																			20,
																			0,
																			0,
																			0});
			this.critRangeBottom.Minimum = new System.Decimal(new int[] {
																			15,
																			0,
																			0,
																			0});
			this.critRangeBottom.Name = "critRangeBottom";
			this.critRangeBottom.Size = new System.Drawing.Size(48, 20);
			this.critRangeBottom.TabIndex = 116;
			this.critRangeBottom.Value = new System.Decimal(new int[] {
																		  20,
																		  0,
																		  0,
																		  0});
			// 
			// sCriticalRange
			// 
			this.sCriticalRange.Location = new System.Drawing.Point(16, 80);
			this.sCriticalRange.Name = "sCriticalRange";
			this.sCriticalRange.Size = new System.Drawing.Size(96, 20);
			this.sCriticalRange.TabIndex = 115;
			this.sCriticalRange.Text = "Critical &range:";
			this.sCriticalRange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// sCriticalRangeTop
			// 
			this.sCriticalRangeTop.Location = new System.Drawing.Point(160, 80);
			this.sCriticalRangeTop.Name = "sCriticalRangeTop";
			this.sCriticalRangeTop.Size = new System.Drawing.Size(32, 20);
			this.sCriticalRangeTop.TabIndex = 117;
			this.sCriticalRangeTop.Text = "- 20";
			this.sCriticalRangeTop.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// sDamageType
			// 
			this.sDamageType.Location = new System.Drawing.Point(16, 112);
			this.sDamageType.Name = "sDamageType";
			this.sDamageType.Size = new System.Drawing.Size(96, 20);
			this.sDamageType.TabIndex = 118;
			this.sDamageType.Text = "Damage &type:";
			this.sDamageType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbBludgeoning
			// 
			this.cbBludgeoning.Location = new System.Drawing.Point(24, 144);
			this.cbBludgeoning.Name = "cbBludgeoning";
			this.cbBludgeoning.Size = new System.Drawing.Size(120, 20);
			this.cbBludgeoning.TabIndex = 119;
			this.cbBludgeoning.Text = "&Bludgeoning";
			this.cbBludgeoning.CheckedChanged += new System.EventHandler(this.cbBludgeoning_CheckedChanged);
			// 
			// cbPiercing
			// 
			this.cbPiercing.Location = new System.Drawing.Point(24, 160);
			this.cbPiercing.Name = "cbPiercing";
			this.cbPiercing.Size = new System.Drawing.Size(120, 20);
			this.cbPiercing.TabIndex = 120;
			this.cbPiercing.Text = "&Piercing";
			this.cbPiercing.CheckedChanged += new System.EventHandler(this.cbPiercing_CheckedChanged);
			// 
			// cbSlashing
			// 
			this.cbSlashing.Location = new System.Drawing.Point(24, 176);
			this.cbSlashing.Name = "cbSlashing";
			this.cbSlashing.Size = new System.Drawing.Size(120, 20);
			this.cbSlashing.TabIndex = 121;
			this.cbSlashing.Text = "S&lashing";
			this.cbSlashing.CheckedChanged += new System.EventHandler(this.cbSlashing_CheckedChanged);
			// 
			// cbAmmoUsedAsHandWeapon
			// 
			this.cbAmmoUsedAsHandWeapon.Location = new System.Drawing.Point(208, 160);
			this.cbAmmoUsedAsHandWeapon.Name = "cbAmmoUsedAsHandWeapon";
			this.cbAmmoUsedAsHandWeapon.Size = new System.Drawing.Size(176, 32);
			this.cbAmmoUsedAsHandWeapon.TabIndex = 230;
			this.cbAmmoUsedAsHandWeapon.Text = "&Ammo used as a hand weapon";
			// 
			// sDescription
			// 
			this.sDescription.Location = new System.Drawing.Point(208, 48);
			this.sDescription.Name = "sDescription";
			this.sDescription.Size = new System.Drawing.Size(96, 20);
			this.sDescription.TabIndex = 200;
			this.sDescription.Text = "D&escription:";
			this.sDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// description
			// 
			this.description.Location = new System.Drawing.Point(208, 72);
			this.description.Name = "description";
			this.description.Size = new System.Drawing.Size(176, 20);
			this.description.TabIndex = 201;
			this.description.Text = "";
			// 
			// AddDamageDlg
			// 
			this.AcceptButton = this.bOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(400, 245);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.description,
																		  this.sDescription,
																		  this.cbAmmoUsedAsHandWeapon,
																		  this.cbSlashing,
																		  this.cbPiercing,
																		  this.cbBludgeoning,
																		  this.sDamageType,
																		  this.sCriticalRangeTop,
																		  this.critRangeBottom,
																		  this.sCriticalRange,
																		  this.criticalMultiplier,
																		  this.sCriticalMultiplier,
																		  this.cbSubdual,
																		  this.sPlus,
																		  this.dieType,
																		  this.damageBonus,
																		  this.sDamage,
																		  this.dieCount,
																		  this.bOK,
																		  this.bCancel});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(408, 272);
			this.Name = "AddDamageDlg";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Damage";
			this.Load += new System.EventHandler(this.AddDamageDlg_Load);
			((System.ComponentModel.ISupportInitialize)(this.dieCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.damageBonus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.criticalMultiplier)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.critRangeBottom)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		//-------------------------------------------------------------------
		public void SetStartingState(bool isAmmo) {
			// Call before showing. UpdateButtons, first run from Load, enables the hand-weapon box
			// only for ammo.
			m_isAmmo = isAmmo;
		}

		//-------------------------------------------------------------------
		public WeaponDamageInfo WeaponDamageInfo {
			get {
				return m_wdi;
			}
		}

		//-------------------------------------------------------------------
		private void bOK_Click(object sender, System.EventArgs e) {
			// The cast holds because Load adds only EnumerationItem objects to dieType. int.Parse
			// below throws FormatException if the item's Value is not integer text.
			EnumerationItem item = (EnumerationItem) dieType.SelectedItem;
			// The die size is parsed from the selected item's Value. damageBonus runs from -10 to
			// 10. With 2 dice, an item Value of 6 and a bonus of 1, this gives 2d6+1.
			m_wdi = new WeaponDamageInfo((int) dieCount.Value, int.Parse(item.Value), (int) damageBonus.Value,
				cbSubdual.Checked, description.Text);

			// The top of the range is fixed at 20, so a bottom of 19 means 19-20. The control
			// limits the bottom to 15-20.
			m_wdi.SetCriticalInfo((int) criticalMultiplier.Value, (int) critRangeBottom.Value);
			// At least one of these is true here, since UpdateButtons disables OK when all three
			// are clear.
			m_wdi.SetDamageType(cbBludgeoning.Checked, cbPiercing.Checked, cbSlashing.Checked);
			// When the dialog is not for ammo the box is disabled, so the user cannot check it and
			// it passes false.
			m_wdi.SetFlags(cbAmmoUsedAsHandWeapon.Checked);
		}

		//-------------------------------------------------------------------
		private void UpdateButtons() {
			// Rerun on every damage-type change, so unchecking the last checked type disables OK
			// again.
			bOK.Enabled = cbBludgeoning.Checked || cbPiercing.Checked || cbSlashing.Checked;
			cbAmmoUsedAsHandWeapon.Enabled = m_isAmmo;
		}

		//-------------------------------------------------------------------
		private void cbBludgeoning_CheckedChanged(object sender, System.EventArgs e) {
			// All three checkbox handlers share UpdateButtons, so the rule lives in one place.
			this.UpdateButtons();
		}

		//-------------------------------------------------------------------
		private void cbPiercing_CheckedChanged(object sender, System.EventArgs e) {
			this.UpdateButtons();
		}

		//-------------------------------------------------------------------
		private void cbSlashing_CheckedChanged(object sender, System.EventArgs e) {
			this.UpdateButtons();
		}

		//-------------------------------------------------------------------
		private void AddDamageDlg_Load(object sender, System.EventArgs e) {
			int d6Index = 0;

			// Select the 'd6' die type by default
			foreach (EnumerationItem item in Enumerations.GetEnumeration("Dice")) {
				// Items with an empty name are skipped, so d6Index indexes the added items, not the
				// enumeration.
				if (item.Item.Length > 0) {
					dieType.Items.Add(item);
					if (item.Item.Equals("d6")) {
						// Count - 1 is the index of the item just added. If more than one item is
						// named d6, the last one wins.
						d6Index = dieType.Items.Count - 1;
					}
				}
			}

			// Stays 0, the first added item, when there is no d6.
			dieType.SelectedIndex = d6Index;

			// No CheckedChanged has fired yet, so this sets the initial state: OK is disabled
			// until a damage type is checked.
			UpdateButtons();
		}
	}
}
