/*
 * Edits one melee weapon XML element in a scrollable tab. The constructor binds the shared
 * name/book/page, legality, availability and damage controls to that element and fills the
 * drop-down lists. The Load handler copies attributes and child elements into the controls, and
 * Save writes them back. m_loading stays true until the Load handler finishes, so change events
 * raised while controls are being filled do not count as edits. After that, user edits go through
 * SetModified, which raises Modified and re-runs UpdateButtons so that only options fitting the
 * chosen type and checkbox states are enabled. Save always stores window state to the user config,
 * but writes weapon data only when m_modified is set.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.ReusableCode.Util;
using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Controls;
using EvbeTor.SR3.Shared.Util;
using EvbeTor.SR3.Shared.Tables;
#endregion

namespace EvbeTor.SR3.GearEditor.Views.MeleeWeaponView
{
	/// <summary>
	/// Contains the main information for a melee weapon
	/// </summary>
	public class MainMeleeWeaponInfoTab : System.Windows.Forms.UserControl, ISave
	{
		private System.Windows.Forms.GroupBox divider;
		private System.Windows.Forms.ComboBox type;
		private System.Windows.Forms.Label sType;
		private System.Windows.Forms.GroupBox groupBox1;
		private EvbeTor.SR3.Shared.Controls.NameBookPageControl nameBookPageControl;
		/// <summary>
		/// Type name read from the user config by LoadState; the Load handler selects it when the
		/// node's type attribute is empty or not found in the type list.
		/// </summary>
		private string m_lastType = "";
		private System.Windows.Forms.Label sConcealability;
		private System.Windows.Forms.TextBox concealability;
		private System.Windows.Forms.TextBox weight;
		private System.Windows.Forms.Label sWeight;
		private System.Windows.Forms.TextBox cost;
		private System.Windows.Forms.Label sCost;
		private System.Windows.Forms.TextBox streetIndex;
		private System.Windows.Forms.Label sStreetIndex;
		private EvbeTor.SR3.Shared.Controls.LegalityControl legality;
		private System.Windows.Forms.GroupBox gbLegality;
		private System.Windows.Forms.GroupBox groupBox2;
		private EvbeTor.SR3.Shared.Controls.AvailabilityControl availability;
		private System.Windows.Forms.TextBox reach;
		private System.Windows.Forms.Label sReach;
		private EvbeTor.SR3.Shared.Controls.DamageControl damage;
		private System.Windows.Forms.CheckBox cbTwoHandedWeapon;
		private System.Windows.Forms.CheckBox cbIsWhip;
		private System.Windows.Forms.CheckBox cbIsMonoWhip;
		private System.Windows.Forms.CheckBox cbTreatAsFlechette;
		private System.Windows.Forms.CheckBox cbCanSnare;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown minimumStrength;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox cbIsCLCAxe;
		private System.Windows.Forms.CheckBox cbIsMacauitl;
		private System.Windows.Forms.CheckBox cbCanCauseDamageWhenSnaring;
		private System.Windows.Forms.CheckBox cbHasBatteries;
		private System.Windows.Forms.CheckBox cbIsAShockWeapon;
		private System.Windows.Forms.CheckBox cbIsShockGlove;
		private System.Windows.Forms.RadioButton rbPerUse;
		private System.Windows.Forms.RadioButton rbTimed;
		private System.Windows.Forms.GroupBox batteryPanel;
		private System.Windows.Forms.NumericUpDown batteryUses;
		private System.Windows.Forms.Label sUses;
		private System.Windows.Forms.NumericUpDown batteryRechargeTime;
		private System.Windows.Forms.ComboBox cbBatteryRechargeTimeUnits;
		private System.Windows.Forms.NumericUpDown batterUseTime;
		private System.Windows.Forms.Label sUseTime;
		private System.Windows.Forms.ComboBox cbBatteryUseTimeUnits;
		private System.Windows.Forms.CheckBox cbExtraBatteries;
		private System.Windows.Forms.Label sFullRechargeTime;
		private System.Windows.Forms.Label sBatteryCost;
		private System.Windows.Forms.NumericUpDown batteryCost;
		private System.Windows.Forms.Label sNuyen1;
		private System.Windows.Forms.CheckBox cbIsSai;
		private System.Windows.Forms.CheckBox cbIsJavelin;
		private System.Windows.Forms.CheckBox cbExtendable;
		private System.Windows.Forms.NumericUpDown extendedConcealability;
		private System.Windows.Forms.Label sExtendedConcealability;
		/// <summary>
		/// The weapon element being edited. Plain values are attributes on it, while Legality,
		/// Availability, Damage and Batteries are child elements in the SR3 namespace.
		/// </summary>
		private XmlElement m_node;
		/// <summary>
		/// Handed back to MainFrame.Current.ReshowMeleeWeapon whenever name, book or type changes.
		/// </summary>
		private MeleeWeaponView m_view;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True until MainMeleeWeaponInfoTab_Load has filled every control; the change handlers and
		/// SetModified test it so that filling controls from the XML never counts as an edit.
		/// </summary>
		private bool m_loading = true;
		/// <summary>
		/// Set by OnModified and cleared only at the end of Save; while it is false, Save writes no
		/// weapon data.
		/// </summary>
		private bool m_modified = false;
		/// <summary>
		/// Initializes a new instance of <see cref="MainMeleeWeaponInfoTab"/>
		/// </summary>
		public MainMeleeWeaponInfoTab(XmlElement node, MeleeWeaponView view)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The four shared controls get the weapon element before their Modified events are
			// hooked; LoadLegality, LoadAvailability and LoadDamage later rebind three of them to
			// child elements.
			m_node = node;
			nameBookPageControl.Node = m_node;
			// These handlers call OnModified directly rather than SetModified, so they are not
			// filtered by m_loading.
			nameBookPageControl.Modified += new System.EventHandler(NameBookPageModified);
			legality.Node = m_node;
			legality.Modified += new EventHandler(LegalityModified);
			availability.Node = m_node;
			availability.Modified += new EventHandler(AvailabilityModified);
			damage.Node = m_node;
			damage.Modified += new EventHandler(DamageModified);
			m_view = view;

			// Lists are filled here, before the Load event, because the Load handler and
			// LoadBatteries select items in them by value.
			LoadLists();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.divider = new System.Windows.Forms.GroupBox();
			this.type = new System.Windows.Forms.ComboBox();
			this.sType = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.nameBookPageControl = new EvbeTor.SR3.Shared.Controls.NameBookPageControl();
			this.sConcealability = new System.Windows.Forms.Label();
			this.concealability = new System.Windows.Forms.TextBox();
			this.weight = new System.Windows.Forms.TextBox();
			this.sWeight = new System.Windows.Forms.Label();
			this.cost = new System.Windows.Forms.TextBox();
			this.sCost = new System.Windows.Forms.Label();
			this.streetIndex = new System.Windows.Forms.TextBox();
			this.sStreetIndex = new System.Windows.Forms.Label();
			this.legality = new EvbeTor.SR3.Shared.Controls.LegalityControl();
			this.gbLegality = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.availability = new EvbeTor.SR3.Shared.Controls.AvailabilityControl();
			this.reach = new System.Windows.Forms.TextBox();
			this.sReach = new System.Windows.Forms.Label();
			this.damage = new EvbeTor.SR3.Shared.Controls.DamageControl();
			this.cbTwoHandedWeapon = new System.Windows.Forms.CheckBox();
			this.cbIsWhip = new System.Windows.Forms.CheckBox();
			this.cbIsMonoWhip = new System.Windows.Forms.CheckBox();
			this.cbTreatAsFlechette = new System.Windows.Forms.CheckBox();
			this.cbCanSnare = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.minimumStrength = new System.Windows.Forms.NumericUpDown();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.cbIsJavelin = new System.Windows.Forms.CheckBox();
			this.cbIsSai = new System.Windows.Forms.CheckBox();
			this.cbIsShockGlove = new System.Windows.Forms.CheckBox();
			this.cbIsMacauitl = new System.Windows.Forms.CheckBox();
			this.cbIsCLCAxe = new System.Windows.Forms.CheckBox();
			this.cbCanCauseDamageWhenSnaring = new System.Windows.Forms.CheckBox();
			this.cbHasBatteries = new System.Windows.Forms.CheckBox();
			this.cbIsAShockWeapon = new System.Windows.Forms.CheckBox();
			this.rbPerUse = new System.Windows.Forms.RadioButton();
			this.rbTimed = new System.Windows.Forms.RadioButton();
			this.batteryPanel = new System.Windows.Forms.GroupBox();
			this.sNuyen1 = new System.Windows.Forms.Label();
			this.batteryCost = new System.Windows.Forms.NumericUpDown();
			this.sBatteryCost = new System.Windows.Forms.Label();
			this.cbExtraBatteries = new System.Windows.Forms.CheckBox();
			this.cbBatteryUseTimeUnits = new System.Windows.Forms.ComboBox();
			this.batterUseTime = new System.Windows.Forms.NumericUpDown();
			this.sUseTime = new System.Windows.Forms.Label();
			this.cbBatteryRechargeTimeUnits = new System.Windows.Forms.ComboBox();
			this.batteryRechargeTime = new System.Windows.Forms.NumericUpDown();
			this.sFullRechargeTime = new System.Windows.Forms.Label();
			this.batteryUses = new System.Windows.Forms.NumericUpDown();
			this.sUses = new System.Windows.Forms.Label();
			this.cbExtendable = new System.Windows.Forms.CheckBox();
			this.extendedConcealability = new System.Windows.Forms.NumericUpDown();
			this.sExtendedConcealability = new System.Windows.Forms.Label();
			this.gbLegality.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.minimumStrength)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.batteryPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.batteryCost)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.batterUseTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.batteryRechargeTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.batteryUses)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.extendedConcealability)).BeginInit();
			this.SuspendLayout();
			// 
			// divider
			// 
			this.divider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.divider.Location = new System.Drawing.Point(8, 64);
			this.divider.Name = "divider";
			this.divider.Size = new System.Drawing.Size(648, 8);
			this.divider.TabIndex = 12;
			this.divider.TabStop = false;
			// 
			// type
			// 
			this.type.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.type.ItemHeight = 13;
			this.type.Location = new System.Drawing.Point(88, 80);
			this.type.MaxDropDownItems = 20;
			this.type.Name = "type";
			this.type.Size = new System.Drawing.Size(304, 21);
			this.type.TabIndex = 53;
			this.type.SelectedIndexChanged += new System.EventHandler(this.type_SelectedIndexChanged);
			// 
			// sType
			// 
			this.sType.Location = new System.Drawing.Point(8, 80);
			this.sType.Name = "sType";
			this.sType.Size = new System.Drawing.Size(80, 20);
			this.sType.TabIndex = 52;
			this.sType.Text = "&Type:";
			this.sType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Location = new System.Drawing.Point(8, 264);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(648, 8);
			this.groupBox1.TabIndex = 301;
			this.groupBox1.TabStop = false;
			// 
			// nameBookPageControl
			// 
			this.nameBookPageControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.nameBookPageControl.Name = "nameBookPageControl";
			this.nameBookPageControl.NewItemText = "New Melee Weapon";
			this.nameBookPageControl.Node = null;
			this.nameBookPageControl.Size = new System.Drawing.Size(664, 64);
			this.nameBookPageControl.TabIndex = 0;
			// 
			// sConcealability
			// 
			this.sConcealability.Location = new System.Drawing.Point(8, 112);
			this.sConcealability.Name = "sConcealability";
			this.sConcealability.Size = new System.Drawing.Size(80, 20);
			this.sConcealability.TabIndex = 60;
			this.sConcealability.Text = "&Concealability:";
			this.sConcealability.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// concealability
			// 
			this.concealability.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.concealability.Location = new System.Drawing.Point(88, 112);
			this.concealability.Name = "concealability";
			this.concealability.Size = new System.Drawing.Size(304, 20);
			this.concealability.TabIndex = 61;
			this.concealability.Text = "";
			this.concealability.TextChanged += new System.EventHandler(this.concealability_TextChanged);
			// 
			// weight
			// 
			this.weight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.weight.Location = new System.Drawing.Point(88, 144);
			this.weight.Name = "weight";
			this.weight.Size = new System.Drawing.Size(304, 20);
			this.weight.TabIndex = 81;
			this.weight.Text = "";
			this.weight.TextChanged += new System.EventHandler(this.weight_TextChanged);
			// 
			// sWeight
			// 
			this.sWeight.Location = new System.Drawing.Point(8, 144);
			this.sWeight.Name = "sWeight";
			this.sWeight.Size = new System.Drawing.Size(80, 20);
			this.sWeight.TabIndex = 80;
			this.sWeight.Text = "Wei&ght:";
			this.sWeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cost
			// 
			this.cost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cost.Location = new System.Drawing.Point(88, 176);
			this.cost.Name = "cost";
			this.cost.Size = new System.Drawing.Size(304, 20);
			this.cost.TabIndex = 91;
			this.cost.Text = "";
			this.cost.TextChanged += new System.EventHandler(this.cost_TextChanged);
			// 
			// sCost
			// 
			this.sCost.Location = new System.Drawing.Point(8, 176);
			this.sCost.Name = "sCost";
			this.sCost.Size = new System.Drawing.Size(80, 20);
			this.sCost.TabIndex = 90;
			this.sCost.Text = "&Cost:";
			this.sCost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// streetIndex
			// 
			this.streetIndex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.streetIndex.Location = new System.Drawing.Point(88, 208);
			this.streetIndex.Name = "streetIndex";
			this.streetIndex.Size = new System.Drawing.Size(304, 20);
			this.streetIndex.TabIndex = 101;
			this.streetIndex.Text = "";
			this.streetIndex.TextChanged += new System.EventHandler(this.streetIndex_TextChanged);
			// 
			// sStreetIndex
			// 
			this.sStreetIndex.Location = new System.Drawing.Point(8, 208);
			this.sStreetIndex.Name = "sStreetIndex";
			this.sStreetIndex.Size = new System.Drawing.Size(80, 20);
			this.sStreetIndex.TabIndex = 100;
			this.sStreetIndex.Text = "Street inde&x:";
			this.sStreetIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// legality
			// 
			this.legality.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.legality.AutoScroll = true;
			this.legality.Location = new System.Drawing.Point(8, 24);
			this.legality.Name = "legality";
			this.legality.Node = null;
			this.legality.Size = new System.Drawing.Size(232, 64);
			this.legality.TabIndex = 302;
			// 
			// gbLegality
			// 
			this.gbLegality.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.gbLegality.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.legality});
			this.gbLegality.Location = new System.Drawing.Point(408, 80);
			this.gbLegality.Name = "gbLegality";
			this.gbLegality.Size = new System.Drawing.Size(248, 96);
			this.gbLegality.TabIndex = 304;
			this.gbLegality.TabStop = false;
			this.gbLegality.Text = "Legal&ity:";
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.availability});
			this.groupBox2.Location = new System.Drawing.Point(408, 184);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(248, 80);
			this.groupBox2.TabIndex = 305;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "A&vailabilty:";
			// 
			// availability
			// 
			this.availability.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.availability.Location = new System.Drawing.Point(8, 24);
			this.availability.Name = "availability";
			this.availability.Node = null;
			this.availability.Size = new System.Drawing.Size(232, 48);
			this.availability.TabIndex = 0;
			// 
			// reach
			// 
			this.reach.Location = new System.Drawing.Point(88, 280);
			this.reach.Name = "reach";
			this.reach.Size = new System.Drawing.Size(208, 20);
			this.reach.TabIndex = 1001;
			this.reach.Text = "";
			this.reach.TextChanged += new System.EventHandler(this.reach_TextChanged);
			// 
			// sReach
			// 
			this.sReach.Location = new System.Drawing.Point(8, 280);
			this.sReach.Name = "sReach";
			this.sReach.Size = new System.Drawing.Size(80, 20);
			this.sReach.TabIndex = 1000;
			this.sReach.Text = "&Reach:";
			this.sReach.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// damage
			// 
			this.damage.DamageLabel = "Dama&ge:";
			this.damage.Location = new System.Drawing.Point(8, 312);
			this.damage.Name = "damage";
			this.damage.Node = null;
			this.damage.Size = new System.Drawing.Size(288, 24);
			this.damage.TabIndex = 1050;
			// 
			// cbTwoHandedWeapon
			// 
			this.cbTwoHandedWeapon.Location = new System.Drawing.Point(320, 280);
			this.cbTwoHandedWeapon.Name = "cbTwoHandedWeapon";
			this.cbTwoHandedWeapon.Size = new System.Drawing.Size(248, 16);
			this.cbTwoHandedWeapon.TabIndex = 2000;
			this.cbTwoHandedWeapon.Text = "Two-handed weapon";
			this.cbTwoHandedWeapon.CheckedChanged += new System.EventHandler(this.cbTwoHandedWeapon_CheckedChanged);
			// 
			// cbIsWhip
			// 
			this.cbIsWhip.Location = new System.Drawing.Point(8, 16);
			this.cbIsWhip.Name = "cbIsWhip";
			this.cbIsWhip.Size = new System.Drawing.Size(232, 16);
			this.cbIsWhip.TabIndex = 0;
			this.cbIsWhip.Text = "Is a regular whip";
			this.cbIsWhip.CheckedChanged += new System.EventHandler(this.cbIsWhip_CheckedChanged);
			// 
			// cbIsMonoWhip
			// 
			this.cbIsMonoWhip.Location = new System.Drawing.Point(8, 32);
			this.cbIsMonoWhip.Name = "cbIsMonoWhip";
			this.cbIsMonoWhip.Size = new System.Drawing.Size(232, 16);
			this.cbIsMonoWhip.TabIndex = 1;
			this.cbIsMonoWhip.Text = "Is a Monofilament Whip";
			this.cbIsMonoWhip.CheckedChanged += new System.EventHandler(this.cbIsMonoWhip_CheckedChanged);
			// 
			// cbTreatAsFlechette
			// 
			this.cbTreatAsFlechette.Location = new System.Drawing.Point(320, 368);
			this.cbTreatAsFlechette.Name = "cbTreatAsFlechette";
			this.cbTreatAsFlechette.Size = new System.Drawing.Size(248, 32);
			this.cbTreatAsFlechette.TabIndex = 2040;
			this.cbTreatAsFlechette.Text = "Treat as a flechette ammunition when determing damage";
			this.cbTreatAsFlechette.CheckedChanged += new System.EventHandler(this.cbTreatAsFlechette_CheckedChanged);
			// 
			// cbCanSnare
			// 
			this.cbCanSnare.Location = new System.Drawing.Point(320, 328);
			this.cbCanSnare.Name = "cbCanSnare";
			this.cbCanSnare.Size = new System.Drawing.Size(248, 16);
			this.cbCanSnare.TabIndex = 2030;
			this.cbCanSnare.Text = "Can be used to snare opponents";
			this.cbCanSnare.CheckedChanged += new System.EventHandler(this.cbCanSnare_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 344);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 20);
			this.label1.TabIndex = 1060;
			this.label1.Text = "Minimum Strength:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// minimumStrength
			// 
			this.minimumStrength.Location = new System.Drawing.Point(112, 344);
			this.minimumStrength.Maximum = new System.Decimal(new int[] {
																			10,
																			0,
																			0,
																			0});
			this.minimumStrength.Name = "minimumStrength";
			this.minimumStrength.Size = new System.Drawing.Size(48, 20);
			this.minimumStrength.TabIndex = 1061;
			this.minimumStrength.TextChanged += new System.EventHandler(this.minimumStrength_TextChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.cbIsJavelin,
																					this.cbIsSai,
																					this.cbIsShockGlove,
																					this.cbIsMacauitl,
																					this.cbIsCLCAxe,
																					this.cbIsWhip,
																					this.cbIsMonoWhip});
			this.groupBox3.Location = new System.Drawing.Point(320, 408);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(248, 136);
			this.groupBox3.TabIndex = 2060;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Special weapon rules";
			// 
			// cbIsJavelin
			// 
			this.cbIsJavelin.Location = new System.Drawing.Point(8, 112);
			this.cbIsJavelin.Name = "cbIsJavelin";
			this.cbIsJavelin.Size = new System.Drawing.Size(232, 16);
			this.cbIsJavelin.TabIndex = 6;
			this.cbIsJavelin.Text = "Is a Javelin";
			this.cbIsJavelin.CheckedChanged += new System.EventHandler(this.cbIsJavelin_CheckedChanged);
			// 
			// cbIsSai
			// 
			this.cbIsSai.Location = new System.Drawing.Point(8, 96);
			this.cbIsSai.Name = "cbIsSai";
			this.cbIsSai.Size = new System.Drawing.Size(232, 16);
			this.cbIsSai.TabIndex = 5;
			this.cbIsSai.Text = "Is a Sai";
			this.cbIsSai.CheckedChanged += new System.EventHandler(this.cbIsSai_CheckedChanged);
			// 
			// cbIsShockGlove
			// 
			this.cbIsShockGlove.Location = new System.Drawing.Point(8, 80);
			this.cbIsShockGlove.Name = "cbIsShockGlove";
			this.cbIsShockGlove.Size = new System.Drawing.Size(232, 16);
			this.cbIsShockGlove.TabIndex = 4;
			this.cbIsShockGlove.Text = "Is a Shock Glove";
			this.cbIsShockGlove.CheckedChanged += new System.EventHandler(this.cbIsShockGlove_CheckedChanged);
			// 
			// cbIsMacauitl
			// 
			this.cbIsMacauitl.Location = new System.Drawing.Point(8, 64);
			this.cbIsMacauitl.Name = "cbIsMacauitl";
			this.cbIsMacauitl.Size = new System.Drawing.Size(232, 16);
			this.cbIsMacauitl.TabIndex = 3;
			this.cbIsMacauitl.Text = "Is a Macauitl";
			this.cbIsMacauitl.CheckedChanged += new System.EventHandler(this.cbIsMacauitl_CheckedChanged);
			// 
			// cbIsCLCAxe
			// 
			this.cbIsCLCAxe.Location = new System.Drawing.Point(8, 48);
			this.cbIsCLCAxe.Name = "cbIsCLCAxe";
			this.cbIsCLCAxe.Size = new System.Drawing.Size(232, 16);
			this.cbIsCLCAxe.TabIndex = 2;
			this.cbIsCLCAxe.Text = "Is a Centurion Laser Crescent Axe";
			this.cbIsCLCAxe.CheckedChanged += new System.EventHandler(this.cbIsCLCAxe_CheckedChanged);
			// 
			// cbCanCauseDamageWhenSnaring
			// 
			this.cbCanCauseDamageWhenSnaring.Location = new System.Drawing.Point(336, 344);
			this.cbCanCauseDamageWhenSnaring.Name = "cbCanCauseDamageWhenSnaring";
			this.cbCanCauseDamageWhenSnaring.Size = new System.Drawing.Size(232, 16);
			this.cbCanCauseDamageWhenSnaring.TabIndex = 2031;
			this.cbCanCauseDamageWhenSnaring.Text = "Can cause damage when snaring";
			this.cbCanCauseDamageWhenSnaring.CheckedChanged += new System.EventHandler(this.cbCanCauseDamageWhenSnaring_CheckedChanged);
			// 
			// cbHasBatteries
			// 
			this.cbHasBatteries.Location = new System.Drawing.Point(24, 376);
			this.cbHasBatteries.Name = "cbHasBatteries";
			this.cbHasBatteries.Size = new System.Drawing.Size(136, 16);
			this.cbHasBatteries.TabIndex = 1100;
			this.cbHasBatteries.Text = "Weapon has batteries";
			this.cbHasBatteries.CheckedChanged += new System.EventHandler(this.cbHasBatteries_CheckedChanged);
			// 
			// cbIsAShockWeapon
			// 
			this.cbIsAShockWeapon.Location = new System.Drawing.Point(320, 304);
			this.cbIsAShockWeapon.Name = "cbIsAShockWeapon";
			this.cbIsAShockWeapon.Size = new System.Drawing.Size(248, 16);
			this.cbIsAShockWeapon.TabIndex = 2020;
			this.cbIsAShockWeapon.Text = "Is a shock weapon";
			this.cbIsAShockWeapon.CheckedChanged += new System.EventHandler(this.cbIsAShockWeapon_CheckedChanged);
			// 
			// rbPerUse
			// 
			this.rbPerUse.Checked = true;
			this.rbPerUse.Location = new System.Drawing.Point(16, 24);
			this.rbPerUse.Name = "rbPerUse";
			this.rbPerUse.Size = new System.Drawing.Size(256, 16);
			this.rbPerUse.TabIndex = 0;
			this.rbPerUse.TabStop = true;
			this.rbPerUse.Text = "Per use batteries";
			this.rbPerUse.CheckedChanged += new System.EventHandler(this.rbPerUse_CheckedChanged);
			// 
			// rbTimed
			// 
			this.rbTimed.Location = new System.Drawing.Point(16, 64);
			this.rbTimed.Name = "rbTimed";
			this.rbTimed.Size = new System.Drawing.Size(256, 16);
			this.rbTimed.TabIndex = 1;
			this.rbTimed.Text = "Time based batteries";
			this.rbTimed.CheckedChanged += new System.EventHandler(this.rbTimed_CheckedChanged);
			// 
			// batteryPanel
			// 
			this.batteryPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.sNuyen1,
																					   this.batteryCost,
																					   this.sBatteryCost,
																					   this.cbExtraBatteries,
																					   this.cbBatteryUseTimeUnits,
																					   this.batterUseTime,
																					   this.sUseTime,
																					   this.cbBatteryRechargeTimeUnits,
																					   this.batteryRechargeTime,
																					   this.sFullRechargeTime,
																					   this.batteryUses,
																					   this.sUses,
																					   this.rbTimed,
																					   this.rbPerUse});
			this.batteryPanel.Location = new System.Drawing.Point(16, 376);
			this.batteryPanel.Name = "batteryPanel";
			this.batteryPanel.Size = new System.Drawing.Size(280, 208);
			this.batteryPanel.TabIndex = 1101;
			this.batteryPanel.TabStop = false;
			// 
			// sNuyen1
			// 
			this.sNuyen1.Location = new System.Drawing.Point(184, 176);
			this.sNuyen1.Name = "sNuyen1";
			this.sNuyen1.Size = new System.Drawing.Size(16, 20);
			this.sNuyen1.TabIndex = 303;
			this.sNuyen1.Text = "¥";
			this.sNuyen1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// batteryCost
			// 
			this.batteryCost.Location = new System.Drawing.Point(120, 176);
			this.batteryCost.Maximum = new System.Decimal(new int[] {
																		1000,
																		0,
																		0,
																		0});
			this.batteryCost.Minimum = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.batteryCost.Name = "batteryCost";
			this.batteryCost.Size = new System.Drawing.Size(64, 20);
			this.batteryCost.TabIndex = 302;
			this.batteryCost.Value = new System.Decimal(new int[] {
																	  10,
																	  0,
																	  0,
																	  0});
			this.batteryCost.TextChanged += new System.EventHandler(this.batteryCost_TextChanged);
			// 
			// sBatteryCost
			// 
			this.sBatteryCost.Location = new System.Drawing.Point(32, 176);
			this.sBatteryCost.Name = "sBatteryCost";
			this.sBatteryCost.Size = new System.Drawing.Size(88, 20);
			this.sBatteryCost.TabIndex = 301;
			this.sBatteryCost.Text = "Battery cost:";
			this.sBatteryCost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbExtraBatteries
			// 
			this.cbExtraBatteries.Location = new System.Drawing.Point(16, 160);
			this.cbExtraBatteries.Name = "cbExtraBatteries";
			this.cbExtraBatteries.Size = new System.Drawing.Size(232, 16);
			this.cbExtraBatteries.TabIndex = 300;
			this.cbExtraBatteries.Text = "Extra batteries available (exchangable)";
			this.cbExtraBatteries.CheckedChanged += new System.EventHandler(this.cbExtraBatteries_CheckedChanged);
			// 
			// cbBatteryUseTimeUnits
			// 
			this.cbBatteryUseTimeUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBatteryUseTimeUnits.Location = new System.Drawing.Point(160, 80);
			this.cbBatteryUseTimeUnits.MaxDropDownItems = 20;
			this.cbBatteryUseTimeUnits.Name = "cbBatteryUseTimeUnits";
			this.cbBatteryUseTimeUnits.Size = new System.Drawing.Size(72, 21);
			this.cbBatteryUseTimeUnits.TabIndex = 102;
			this.cbBatteryUseTimeUnits.SelectedIndexChanged += new System.EventHandler(this.cbBatteryUseTimeUnits_SelectedIndexChanged);
			// 
			// batterUseTime
			// 
			this.batterUseTime.Location = new System.Drawing.Point(104, 80);
			this.batterUseTime.Maximum = new System.Decimal(new int[] {
																		  120,
																		  0,
																		  0,
																		  0});
			this.batterUseTime.Minimum = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.batterUseTime.Name = "batterUseTime";
			this.batterUseTime.Size = new System.Drawing.Size(48, 20);
			this.batterUseTime.TabIndex = 101;
			this.batterUseTime.Value = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.batterUseTime.TextChanged += new System.EventHandler(this.batterUseTime_TextChanged);
			// 
			// sUseTime
			// 
			this.sUseTime.Location = new System.Drawing.Point(40, 80);
			this.sUseTime.Name = "sUseTime";
			this.sUseTime.Size = new System.Drawing.Size(64, 20);
			this.sUseTime.TabIndex = 100;
			this.sUseTime.Text = "Use time:";
			this.sUseTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbBatteryRechargeTimeUnits
			// 
			this.cbBatteryRechargeTimeUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBatteryRechargeTimeUnits.Location = new System.Drawing.Point(176, 128);
			this.cbBatteryRechargeTimeUnits.MaxDropDownItems = 20;
			this.cbBatteryRechargeTimeUnits.Name = "cbBatteryRechargeTimeUnits";
			this.cbBatteryRechargeTimeUnits.Size = new System.Drawing.Size(72, 21);
			this.cbBatteryRechargeTimeUnits.TabIndex = 202;
			this.cbBatteryRechargeTimeUnits.SelectedIndexChanged += new System.EventHandler(this.cbBatteryRechargeTimeUnits_SelectedIndexChanged);
			// 
			// batteryRechargeTime
			// 
			this.batteryRechargeTime.Location = new System.Drawing.Point(120, 128);
			this.batteryRechargeTime.Maximum = new System.Decimal(new int[] {
																			   120,
																			   0,
																			   0,
																			   0});
			this.batteryRechargeTime.Minimum = new System.Decimal(new int[] {
																				1,
																				0,
																				0,
																				0});
			this.batteryRechargeTime.Name = "batteryRechargeTime";
			this.batteryRechargeTime.Size = new System.Drawing.Size(48, 20);
			this.batteryRechargeTime.TabIndex = 201;
			this.batteryRechargeTime.Value = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  0});
			this.batteryRechargeTime.TextChanged += new System.EventHandler(this.batteryRechargeTime_TextChanged);
			// 
			// sFullRechargeTime
			// 
			this.sFullRechargeTime.Location = new System.Drawing.Point(16, 128);
			this.sFullRechargeTime.Name = "sFullRechargeTime";
			this.sFullRechargeTime.Size = new System.Drawing.Size(104, 20);
			this.sFullRechargeTime.TabIndex = 200;
			this.sFullRechargeTime.Text = "Full recharge time:";
			this.sFullRechargeTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// batteryUses
			// 
			this.batteryUses.Location = new System.Drawing.Point(104, 40);
			this.batteryUses.Minimum = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.batteryUses.Name = "batteryUses";
			this.batteryUses.Size = new System.Drawing.Size(48, 20);
			this.batteryUses.TabIndex = 11;
			this.batteryUses.Value = new System.Decimal(new int[] {
																	  10,
																	  0,
																	  0,
																	  0});
			this.batteryUses.TextChanged += new System.EventHandler(this.batteryUses_TextChanged);
			// 
			// sUses
			// 
			this.sUses.Location = new System.Drawing.Point(40, 40);
			this.sUses.Name = "sUses";
			this.sUses.Size = new System.Drawing.Size(64, 20);
			this.sUses.TabIndex = 10;
			this.sUses.Text = "Uses:";
			this.sUses.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbExtendable
			// 
			this.cbExtendable.Location = new System.Drawing.Point(320, 552);
			this.cbExtendable.Name = "cbExtendable";
			this.cbExtendable.Size = new System.Drawing.Size(248, 16);
			this.cbExtendable.TabIndex = 2100;
			this.cbExtendable.Text = "Extendable";
			this.cbExtendable.CheckedChanged += new System.EventHandler(this.cbExtendable_CheckedChanged);
			// 
			// extendedConcealability
			// 
			this.extendedConcealability.Location = new System.Drawing.Point(464, 568);
			this.extendedConcealability.Maximum = new System.Decimal(new int[] {
																				   15,
																				   0,
																				   0,
																				   0});
			this.extendedConcealability.Minimum = new System.Decimal(new int[] {
																				   2,
																				   0,
																				   0,
																				   0});
			this.extendedConcealability.Name = "extendedConcealability";
			this.extendedConcealability.Size = new System.Drawing.Size(48, 20);
			this.extendedConcealability.TabIndex = 2102;
			this.extendedConcealability.Value = new System.Decimal(new int[] {
																				 2,
																				 0,
																				 0,
																				 0});
			this.extendedConcealability.TextChanged += new System.EventHandler(this.extendedConcealability_TextChanged);
			// 
			// sExtendedConcealability
			// 
			this.sExtendedConcealability.Location = new System.Drawing.Point(336, 568);
			this.sExtendedConcealability.Name = "sExtendedConcealability";
			this.sExtendedConcealability.Size = new System.Drawing.Size(128, 20);
			this.sExtendedConcealability.TabIndex = 2101;
			this.sExtendedConcealability.Text = "Extended concealability:";
			this.sExtendedConcealability.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// MainMeleeWeaponInfoTab
			// 
			this.AutoScroll = true;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.extendedConcealability,
																		  this.sExtendedConcealability,
																		  this.cbExtendable,
																		  this.cbHasBatteries,
																		  this.batteryPanel,
																		  this.cbCanCauseDamageWhenSnaring,
																		  this.groupBox3,
																		  this.minimumStrength,
																		  this.label1,
																		  this.cbCanSnare,
																		  this.cbTreatAsFlechette,
																		  this.cbTwoHandedWeapon,
																		  this.damage,
																		  this.reach,
																		  this.sReach,
																		  this.groupBox2,
																		  this.gbLegality,
																		  this.streetIndex,
																		  this.sStreetIndex,
																		  this.cost,
																		  this.sCost,
																		  this.weight,
																		  this.sWeight,
																		  this.concealability,
																		  this.sConcealability,
																		  this.nameBookPageControl,
																		  this.groupBox1,
																		  this.type,
																		  this.sType,
																		  this.divider,
																		  this.cbIsAShockWeapon});
			this.Name = "MainMeleeWeaponInfoTab";
			this.Size = new System.Drawing.Size(664, 608);
			this.VisibleChanged += new System.EventHandler(this.MainMeleeWeaponInfoTab_VisibleChanged);
			this.Load += new System.EventHandler(this.MainMeleeWeaponInfoTab_Load);
			this.gbLegality.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.minimumStrength)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.batteryPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.batteryCost)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.batterUseTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.batteryRechargeTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.batteryUses)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.extendedConcealability)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The node that this instance of the control displays.
		/// </summary>
		public XmlElement Node
		{
			get { return m_node; }
		}
		/// <summary>
		/// This function is called whenever the visible state of the control changes.
		/// </summary>
		private void MainMeleeWeaponInfoTab_VisibleChanged(object sender, EventArgs e) {
			// Enable states are recomputed each time the tab is shown again.
			if(Visible) {
				UpdateButtons();
			}
		}
		/// <summary>
		/// This function saves the state of this tab and its child controls under the location defined by
		/// the WindowStateConfigLocation property using the instance of the config class defined by the Config property.
		/// </summary>
		protected virtual void SaveState() {
			// Skipped in the designer, where MainFrame.Current and its Config are not used.
			if(DesignMode) {
				return;
			}
			// Each shared control stores its own state under a sub-path of
			// WindowStateConfigLocation; the current type text is kept as lastType so that a later
			// load with no usable type falls back to it.
			nameBookPageControl.SaveState(Config, WindowStateConfigLocation + @"/NameBookPageControl");
			legality.SaveState(Config, WindowStateConfigLocation + @"/LegalityControl");
			availability.SaveState(Config, WindowStateConfigLocation + @"/AvailabilityControl");
			damage.SaveState(Config, WindowStateConfigLocation + @"/DamageControl");
			Config.WriteProfile(WindowStateConfigLocation, @"lastType", type.Text);
		}
		/// <summary>
		/// This method is called on load by OnLoad.
		/// It loads all the state that was saved in the SaveState method from the location defined by
		/// the WindowStateConfigLocation property using the instance of the config class
		/// that is retrieved by the Config property.
		/// </summary>
		protected virtual void LoadState() {
			if(DesignMode) {
				return;
			}
			nameBookPageControl.LoadState(Config, WindowStateConfigLocation + @"/NameBookPageControl");
			legality.LoadState(Config, WindowStateConfigLocation + @"/LegalityControl");
			availability.LoadState(Config, WindowStateConfigLocation + @"/AvailabilityControl");
			damage.LoadState(Config, WindowStateConfigLocation + @"/DamageControl");
			// If no lastType has been stored yet, "Edged Weapon" is used.
			m_lastType = Config.ReadProfileString(WindowStateConfigLocation, @"lastType", "Edged Weapon");
		}
		/// <summary>
		/// <seealso cref="LoadState"/>
		/// <seealso cref="SaveState"/>
		/// <seealso cref="Config"/>
		/// The location where this tabs state will be saved on the next call to SaveState
		/// and where we retrieve the state from on the call to LoadState.
		/// </summary>
		/// <value>The location of the configs stored by this instance</value>
		protected virtual string WindowStateConfigLocation
		{
			get
			{
				// One fixed path, so every instance of this tab reads and writes the same lastType
				// entry.
				return "Settings/MeleeWeaponView";
			}
		}
		/// <summary>
		/// <seealso cref="WindowStateConfigLocation"/>
		/// <seealso cref="LoadState"/>
		/// <seealso cref="SaveState"/>
		/// Gets the instance of the ApplicationUserConfig class that is used to save and load
		/// the state of this tab.
		/// </summary>
		/// <value>Config instance that the configuration is retrieved from and saved to</value>
		protected virtual EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig Config
		{
			get
			{
				return MainFrame.Current.Config;
			}
		}
		/// <summary>
		/// This function is processed when the control is loaded
		/// and is responsible for loading the state information through LoadState.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			// LoadState must run before base.OnLoad, because base.OnLoad raises the Load event
			// whose handler reads m_lastType.
			if(!DesignMode) {
				LoadState();
			}
			base.OnLoad (e);
		}

		private void SaveLegality(XmlElement stats) {
			// Finds the Legality child through TableHelpers.NSManager, or creates and appends one
			// if none exists. The legality control is then rebound to that child and writes into
			// it.
			XmlElement legality = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Legality", TableHelpers.NSManager);
			if(legality == null) {
				legality = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Legality", TableHelpers.SR3Namespace);
				stats.AppendChild(legality);
			}
			this.legality.Node = legality;
			this.legality.SaveData();
		}
		private void SaveAvailability(XmlElement stats) {
			// Same find-or-create pattern as SaveLegality, for the Availability child.
			XmlElement availability = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Availability", TableHelpers.NSManager);
			if(availability == null) {
				availability = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Availability", TableHelpers.SR3Namespace);
				stats.AppendChild(availability);
			}
			this.availability.Node = availability;
			this.availability.SaveData();
		}
		private void SaveDamage(XmlElement stats) {
			// Same find-or-create pattern, for the Damage child.
			XmlElement damage = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Damage", TableHelpers.NSManager);
			if(damage == null) {
				damage = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Damage", TableHelpers.SR3Namespace);
				stats.AppendChild(damage);
			}
			this.damage.Node = damage;
			this.damage.SaveData();
		}
		/// <summary>
		/// The Batteries child exists only while cbHasBatteries is checked. It is created when the
		/// box is checked and the child is missing, and removed when the child is present and the
		/// box is unchecked.
		/// </summary>
		private void SaveBatteries(XmlElement stats) {
			XmlElement batteries = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Batteries", TableHelpers.NSManager);
			if(batteries == null) {
				if(cbHasBatteries.Checked) {
					batteries = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Batteries", TableHelpers.SR3Namespace);
					stats.AppendChild(batteries);
				}
			}
			else {
				if(!cbHasBatteries.Checked) {
					batteries.ParentNode.RemoveChild(batteries);
				}
			}
			// Within this branch batteries is non-null, since the block above created it if it was
			// missing.
			if(cbHasBatteries.Checked) {
				Utils.SaveBoolean(batteries, "perUse", rbPerUse.Checked);
				Utils.SaveBoolean(batteries, "timed", rbTimed.Checked);
				// Uses, use time and use time units are passed to Utils.SaveConditional with the
				// active radio button as the condition.
				Utils.SaveConditional(batteries, "uses", rbPerUse.Checked, batteryUses.Value.ToString());
				Utils.SaveConditional(batteries, "useTime", rbTimed.Checked, batterUseTime.Value.ToString());
				Utils.SaveConditional(batteries, "useTimeUnits", rbTimed.Checked, Enumerations.GetSelectedItem(cbBatteryUseTimeUnits));
				// Recharge time and its units are set unconditionally, whichever battery mode is
				// chosen.
				batteries.SetAttribute("batteryRechargeTime", batteryRechargeTime.Value.ToString());
				batteries.SetAttribute("batteryRechargeTimeUnits", Enumerations.GetSelectedItem(cbBatteryRechargeTimeUnits));
				Utils.SaveBoolean(batteries, "extraBatteries", cbExtraBatteries.Checked);
				// Battery cost is conditioned on the extra-batteries box, the same box that
				// enables its input in UpdateButtons.
				Utils.SaveConditional(batteries, "batteryCost", cbExtraBatteries.Checked, batteryCost.Value.ToString());
			}
		}
		/// <summary>
		/// This method writes pertinent data back to the xml element that define this class.
		/// After calling this method, an outside class may iterate 
		/// <see cref="Node"/> to get the updated Xml that we have edited.
		/// </summary>
		public void Save()
		{
			//Should always save state when saving data
			//Besides, this is the primary reason that a user may request a save
			SaveState();
			// Window state is saved first even when nothing changed. The data writes below run
			// only after an edit, or when the Load handler had to substitute a type.
			if(!m_modified) {
				return;
			}
			nameBookPageControl.SaveData();
			// The stored type comes from Enumerations.GetSelectedItem, the same call the Load
			// handler compares against the node's attribute.
			m_node.SetAttribute("type", Enumerations.GetSelectedItem(type));
			m_node.SetAttribute("concealability", concealability.Text);
			m_node.SetAttribute("reach", reach.Text);
			m_node.SetAttribute("weight", weight.Text);
			m_node.SetAttribute("cost", cost.Text);
			m_node.SetAttribute("streetIndex", streetIndex.Text);
			SaveLegality(m_node);
			SaveAvailability(m_node);
			SaveDamage(m_node);
			m_node.SetAttribute("minStrength", minimumStrength.Value.ToString());
			Utils.SaveBoolean(m_node, "twoHanded", cbTwoHandedWeapon.Checked);
			Utils.SaveBoolean(m_node, "canSnare", cbCanSnare.Checked);
			// Stored as true only when snaring is also checked, so a tick left on the box that
			// UpdateButtons disabled is not written.
			Utils.SaveBoolean(m_node, "cbCanCauseDamageWhenSnaring", cbCanCauseDamageWhenSnaring.Checked && cbCanSnare.Checked);
			Utils.SaveBoolean(m_node, "treatAsFlechette", cbTreatAsFlechette.Checked);
			// Each special-rule flag is ANDed with Enabled. For example, if Sai is checked and the
			// type is then changed from Club to Whip, the Sai box is disabled and isSai is saved
			// as false.
			Utils.SaveBoolean(m_node, "isRegularWhip", cbIsWhip.Checked && cbIsWhip.Enabled);
			Utils.SaveBoolean(m_node, "isMonofilamentWhip", cbIsMonoWhip.Checked && cbIsMonoWhip.Enabled);
			Utils.SaveBoolean(m_node, "isCLCAxe", cbIsCLCAxe.Checked && cbIsCLCAxe.Enabled);
			Utils.SaveBoolean(m_node, "isMacauitl", cbIsMacauitl.Checked && cbIsMacauitl.Enabled);
			Utils.SaveBoolean(m_node, "isShockGlove", cbIsShockGlove.Checked && cbIsShockGlove.Enabled);
			Utils.SaveBoolean(m_node, "isSai", cbIsSai.Checked && cbIsSai.Enabled);
			Utils.SaveBoolean(m_node, "isJavelin", cbIsJavelin.Checked && cbIsJavelin.Enabled);
			// Saved as checked; UpdateButtons forces this box on while an enabled shock glove box
			// is checked.
			Utils.SaveBoolean(m_node, "isAShockWeapon", cbIsAShockWeapon.Checked);
			SaveBatteries(m_node);
			Utils.SaveBoolean(m_node, "extendable", cbExtendable.Checked);
			// Extended concealability is passed to Utils.SaveConditional with the Extendable box
			// as the condition.
			Utils.SaveConditional(m_node, "extendedConcealability", cbExtendable.Checked, extendedConcealability.Value.ToString());
			// Cleared after writing, so a later Save without edits only stores window state;
			// UpdateButtons then refreshes enable states.
			m_modified = false;
			UpdateButtons();
		}

		private void LoadLists() {
			// Type choices come from the "Personal Weapon Types" list, and both battery unit boxes
			// share the "Small Time Increment" list.
			Enumerations.LoadList(type, "Personal Weapon Types", false);
			Enumerations.LoadList(cbBatteryRechargeTimeUnits, "Small Time Increment", false, true);
			Enumerations.LoadList(cbBatteryUseTimeUnits, "Small Time Increment", false, true);
		}

		/// <summary>
		/// A missing Legality child is created and appended during load, so the weapon element
		/// gains it even if the user never edits.
		/// </summary>
		private void LoadLegality(XmlElement stats) {
			XmlElement legality = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Legality", TableHelpers.NSManager);
			if(legality == null) {
				legality = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Legality", TableHelpers.SR3Namespace);
				stats.AppendChild(legality);
			}
			this.legality.Node = legality;
			this.legality.LoadData();
		}
		/// <summary>
		/// Same find-or-create pattern as LoadLegality, so loading can also add an Availability
		/// child.
		/// </summary>
		private void LoadAvailability(XmlElement stats) {
			XmlElement availability = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Availability", TableHelpers.NSManager);
			if(availability == null) {
				availability = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Availability", TableHelpers.SR3Namespace);
				stats.AppendChild(availability);
			}
			this.availability.Node = availability;
			this.availability.LoadData();
		}
		/// <summary>
		/// Same find-or-create pattern, so loading can also add a Damage child.
		/// </summary>
		private void LoadDamage(XmlElement stats) {
			XmlElement damage = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Damage", TableHelpers.NSManager);
			if(damage == null) {
				damage = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Damage", TableHelpers.SR3Namespace);
				stats.AppendChild(damage);
			}
			this.damage.Node = damage;
			this.damage.LoadData();
		}
		/// <summary>
		/// Unlike the three loaders above, this one never creates a Batteries child. Its absence
		/// means no batteries, and the controls reset to per-use mode with Hour units.
		/// </summary>
		private void LoadBatteries(XmlElement stats) {
			XmlElement batteries = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Batteries", TableHelpers.NSManager);
			if(batteries == null) {
				cbHasBatteries.Checked = false;
				rbPerUse.Checked = true;
				rbTimed.Checked = false;
				Enumerations.FindDefaultValue(cbBatteryUseTimeUnits, "Hour", "Hour");
				Enumerations.FindDefaultValue(cbBatteryRechargeTimeUnits, "Hour", "Hour");
			}
			else {
				cbHasBatteries.Checked = true;
				// Booleans are read by case-insensitive comparison with "true"; a missing
				// attribute gives an empty string and so false.
				rbPerUse.Checked = batteries.GetAttribute("perUse").ToLower().Equals(true.ToString().ToLower());
				rbTimed.Checked = batteries.GetAttribute("timed").ToLower().Equals(true.ToString().ToLower());
				// If neither mode flag is true, per-use is chosen so that one radio button is
				// always checked.
				if(!rbPerUse.Checked && !rbTimed.Checked) {
					rbPerUse.Checked = true;
				}
				// Only the value for the active mode is read; the other NumericUpDown keeps its
				// designer default of 10 uses or 1 for use time.
				if(rbPerUse.Checked) {
					Utils.LoadNumericUpDown(batteryUses, batteries.GetAttribute("uses"));
				}
				if(rbTimed.Checked) {
					Utils.LoadNumericUpDown(batterUseTime, batteries.GetAttribute("useTime"));
					Enumerations.FindDefaultValue(cbBatteryUseTimeUnits, batteries.GetAttribute("useTimeUnits"), "Hour");
				}
				else {
					// Use time units fall back to Hour in per-use mode.
					Enumerations.FindDefaultValue(cbBatteryUseTimeUnits, "Hour", "Hour");
				}
				Utils.LoadNumericUpDown(batteryRechargeTime, batteries.GetAttribute("batteryRechargeTime"));
				Enumerations.FindDefaultValue(cbBatteryRechargeTimeUnits, batteries.GetAttribute("batteryRechargeTimeUnits"), "Hour");
				cbExtraBatteries.Checked = batteries.GetAttribute("extraBatteries").ToLower().Equals(true.ToString().ToLower());
				// Battery cost is loaded whether or not extra batteries are checked.
				Utils.LoadNumericUpDown(batteryCost, batteries.GetAttribute("batteryCost"));
			}
		}

		private void MainMeleeWeaponInfoTab_Load(object sender, EventArgs e) {
			// Runs while m_loading is still true, so the change events raised by the assignments
			// below do not mark the tab modified.
			nameBookPageControl.LoadData();
			// When the node has no type, or one not in the list, the last type chosen by the user
			// is selected and the tab marked modified, so Save writes it. That value comes from
			// LoadState, whose fallback is "Edged Weapon".
			Enumerations.FindDefaultValue(type, m_node.GetAttribute("type"), m_lastType);
			// The comparison ignores case, so a node type of "edged weapon" matching the list item
			// "Edged Weapon" is not treated as a change.
			if(String.Compare(Enumerations.GetSelectedItem(type), m_node.GetAttribute("type"), true) != 0) {
				m_modified = true;
			}
			concealability.Text = m_node.GetAttribute("concealability");
			reach.Text = m_node.GetAttribute("reach");
			weight.Text = m_node.GetAttribute("weight");
			cost.Text = m_node.GetAttribute("cost");
			streetIndex.Text = m_node.GetAttribute("streetIndex");
			LoadLegality(m_node);
			LoadAvailability(m_node);
			LoadDamage(m_node);
			Utils.LoadNumericUpDown(minimumStrength, m_node.GetAttribute("minStrength"));
			cbTwoHandedWeapon.Checked = m_node.GetAttribute("twoHanded").ToLower().Equals(true.ToString().ToLower());
			cbCanSnare.Checked = m_node.GetAttribute("canSnare").ToLower().Equals(true.ToString().ToLower());
			cbCanCauseDamageWhenSnaring.Checked = m_node.GetAttribute("cbCanCauseDamageWhenSnaring").ToLower().Equals(true.ToString().ToLower());
			cbTreatAsFlechette.Checked = m_node.GetAttribute("treatAsFlechette").ToLower().Equals(true.ToString().ToLower());
			cbIsWhip.Checked = m_node.GetAttribute("isRegularWhip").ToLower().Equals(true.ToString().ToLower());
			cbIsMonoWhip.Checked = m_node.GetAttribute("isMonofilamentWhip").ToLower().Equals(true.ToString().ToLower());
			cbIsCLCAxe.Checked = m_node.GetAttribute("isCLCAxe").ToLower().Equals(true.ToString().ToLower());
			cbIsMacauitl.Checked = m_node.GetAttribute("isMacauitl").ToLower().Equals(true.ToString().ToLower());
			cbIsShockGlove.Checked = m_node.GetAttribute("isShockGlove").ToLower().Equals(true.ToString().ToLower());
			cbIsSai.Checked = m_node.GetAttribute("isSai").ToLower().Equals(true.ToString().ToLower());
			cbIsJavelin.Checked = m_node.GetAttribute("isJavelin").ToLower().Equals(true.ToString().ToLower());
			cbIsAShockWeapon.Checked = m_node.GetAttribute("isAShockWeapon").ToLower().Equals(true.ToString().ToLower());
			// Runs after the checkbox assignments; it sets the battery controls, whose events are
			// likewise ignored while loading.
			LoadBatteries(m_node);
			cbExtendable.Checked = m_node.GetAttribute("extendable").ToLower().Equals(true.ToString().ToLower());
			Utils.LoadNumericUpDown(extendedConcealability, m_node.GetAttribute("extendedConcealability"));
			// Called before m_loading is cleared. If UpdateButtons checks the shock weapon box for
			// a loaded shock glove, that change is not counted as an edit.
			UpdateButtons();
			m_loading = false;
			// Reached only when the type was substituted. SetModified now passes because m_loading
			// is false, raising Modified, and the weapon is reshown with the new type text.
			if(m_modified) {
				SetModified();
				MainFrame.Current.ReshowMeleeWeapon(m_node, nameBookPageControl.ItemName, nameBookPageControl.ItemBook, type.Text, m_view);
			}
		}
		/// <summary>
		/// Occurs when the user modifies the information in the control.
		/// </summary>
		public event System.EventHandler Modified;
		/// <summary>
		/// Sets the flag that Save checks, then raises Modified to any listeners.
		/// </summary>
		protected virtual void OnModified(EventArgs args) {
			m_modified = true;
			if(Modified != null) {
				Modified(this, args);
			}
		}
		/// <summary>
		/// Ignores calls during loading; otherwise it raises Modified and refreshes enable states.
		/// </summary>
		protected virtual void SetModified() {
			if(!m_loading) {
				OnModified(new EventArgs());
				UpdateButtons();
			}
		}
		private void NameBookPageModified(object sender, EventArgs args) {
			OnModified(args);
			UpdateButtons();
			// Name and book edits are passed to MainFrame.Current.ReshowMeleeWeapon together with
			// the current type text.
			MainFrame.Current.ReshowMeleeWeapon(m_node, nameBookPageControl.ItemName, nameBookPageControl.ItemBook, type.Text, m_view);
		}
		private void LegalityModified(object sender, EventArgs args) {
			OnModified(args);
			UpdateButtons();
		}
		private void AvailabilityModified(object sended, EventArgs args) {
			OnModified(args);
			UpdateButtons();
		}
		private void DamageModified(object sended, EventArgs args) {
			OnModified(args);
			UpdateButtons();
		}
		/// <summary>
		/// Read straight from the name/book control, so the value reflects unsaved edits.
		/// </summary>
		public string WeaponName {
			get {	return nameBookPageControl.ItemName;	}
		}
		public string WeaponBook {
			get { return nameBookPageControl.ItemBook;	}
		}
		/// <summary>
		/// Returns the displayed type text, which is also what UpdateButtons matches against.
		/// </summary>
		public string WeaponType {
			get { return type.Text;	}
		}
		/// <summary>
		/// Derives every enable state from the current control values and writes no XML. Type
		/// matching uses lower-cased display text, so each special rule box is enabled for exactly
		/// one type: with type "Club", for example, only the Sai box is enabled.
		/// </summary>
		private void UpdateButtons() {
			cbIsWhip.Enabled = cbIsMonoWhip.Enabled = type.Text.ToLower().Equals("whip");
			cbIsCLCAxe.Enabled = cbIsMacauitl.Enabled = type.Text.ToLower().Equals("edged weapon");
			cbIsShockGlove.Enabled = type.Text.ToLower().Equals("other");
			cbIsSai.Enabled = type.Text.ToLower().Equals("club");
			cbIsJavelin.Enabled = type.Text.ToLower().Equals("pole arm/staff");
			// The snare-damage box can be changed only while snaring is checked.
			cbCanCauseDamageWhenSnaring.Enabled = cbCanSnare.Checked;
			//We want to check cbIsAShockWeapon when cbIsShockGlove is checked
			//If we check cbIsShockGlove then we don't want a user to
			//be able to uncheck cbIsAShockWeapon
			//In other words, a shock glove is a shock weapon
			if(cbIsShockGlove.Checked && cbIsShockGlove.Enabled) {
				cbIsAShockWeapon.Checked = true;
			}
			//If cbIsShockGlove is checked then we don't want to allow
			//users to be able to check or uncheck cbIsAShockWeapon
			cbIsAShockWeapon.Enabled = !cbIsShockGlove.Checked || !cbIsShockGlove.Enabled;
			// Disabling batteryPanel disables all of its children; the lines below further narrow
			// which children are enabled inside it.
			batteryPanel.Enabled = cbHasBatteries.Checked;
			// Uses can be edited only in per-use mode, and use time with its units only in timed
			// mode; recharge time stays enabled in both modes.
			sUses.Enabled = batteryUses.Enabled = rbPerUse.Checked && rbPerUse.Enabled;
			sUseTime.Enabled = batterUseTime.Enabled = cbBatteryUseTimeUnits.Enabled = rbTimed.Checked && rbTimed.Enabled;
			// Battery cost and its currency label follow the extra-batteries box.
			sBatteryCost.Enabled = batteryCost.Enabled = sNuyen1.Enabled = cbExtraBatteries.Checked;
			// Extended concealability is editable only while Extendable is checked.
			sExtendedConcealability.Enabled = extendedConcealability.Enabled = cbExtendable.Checked;
		}
		#region Save\SetModified\UpdateButtons events
		/// <summary>
		/// After marking the tab modified, the new type text goes to
		/// MainFrame.Current.ReshowMeleeWeapon, while SetModified's UpdateButtons call re-enables
		/// the special rule box for the new type.
		/// </summary>
		private void type_SelectedIndexChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
				MainFrame.Current.ReshowMeleeWeapon(m_node, nameBookPageControl.ItemName, nameBookPageControl.ItemBook, type.Text, m_view);
			}
		}
		/// <summary>
		/// Plain field handlers only mark the tab modified; the m_loading check skips events raised
		/// while the Load handler fills the fields.
		/// </summary>
		private void concealability_TextChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}
		private void weight_TextChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}
		private void cost_TextChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}
		private void streetIndex_TextChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}
		private void reach_TextChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}
		private void cbTwoHandedWeapon_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}
		private void cbIsWhip_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				// Checking one special rule box clears the other six, so at most one is checked
				// after a user edit. Each cleared box raises its own CheckedChanged, which only
				// calls SetModified because its Checked is now false.
				if(cbIsWhip.Checked) {
					cbIsJavelin.Checked = cbIsSai.Checked = cbIsShockGlove.Checked = cbIsMonoWhip.Checked = cbIsCLCAxe.Checked = 
						cbIsMacauitl.Checked = false;
				}
				SetModified();
			}
		}

		private void cbIsMonoWhip_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				// Same exclusivity as cbIsWhip_CheckedChanged, with the regular whip box among
				// those cleared.
				if(cbIsMonoWhip.Checked) {
					cbIsJavelin.Checked = cbIsSai.Checked = cbIsShockGlove.Checked = cbIsWhip.Checked = cbIsCLCAxe.Checked = 
						cbIsMacauitl.Checked = false;
				}
				SetModified();
			}
		}

		private void cbTreatAsFlechette_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		/// <summary>
		/// The UpdateButtons call inside SetModified makes the snare-damage box's Enabled follow
		/// this box.
		/// </summary>
		private void cbCanSnare_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void cbCanCauseDamageWhenSnaring_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void cbIsCLCAxe_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				// Same exclusivity rule, clearing the other six special rule boxes.
				if(cbIsCLCAxe.Checked) {
					cbIsJavelin.Checked = cbIsSai.Checked = cbIsShockGlove.Checked = cbIsWhip.Checked = 
						cbIsMonoWhip.Checked = cbIsMacauitl.Checked = false;
				}
				SetModified();
			}
		}

		private void cbIsMacauitl_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				// Same exclusivity rule, clearing the other six special rule boxes.
				if(cbIsMacauitl.Checked) {
					cbIsJavelin.Checked = cbIsSai.Checked = cbIsShockGlove.Checked = cbIsWhip.Checked = cbIsMonoWhip.Checked = 
						cbIsCLCAxe.Checked = false;
				}
				SetModified();
			}
		}

		/// <summary>
		/// The UpdateButtons call inside SetModified enables or disables the whole battery panel.
		/// </summary>
		private void cbHasBatteries_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void cbIsAShockWeapon_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void cbIsShockGlove_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				// Besides clearing the other rule boxes, the UpdateButtons call that follows
				// checks the shock weapon box and disables it.
				if(cbIsShockGlove.Checked) {
					cbIsJavelin.Checked = cbIsSai.Checked = cbIsMacauitl.Checked = cbIsWhip.Checked = 
						cbIsMonoWhip.Checked = cbIsCLCAxe.Checked = false;
				}
				SetModified();
			}
		}

		/// <summary>
		/// Switching battery mode raises both radio handlers, as one button is checked and the
		/// other cleared; UpdateButtons then swaps which inputs are editable.
		/// </summary>
		private void rbPerUse_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void rbTimed_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void cbBatteryUseTimeUnits_SelectedIndexChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void cbBatteryRechargeTimeUnits_SelectedIndexChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void cbExtraBatteries_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void cbIsSai_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				// Same exclusivity rule, clearing the other six special rule boxes.
				if(cbIsSai.Checked) {
					cbIsJavelin.Checked = cbIsShockGlove.Checked = cbIsMacauitl.Checked = cbIsWhip.Checked = 
						cbIsMonoWhip.Checked = cbIsCLCAxe.Checked = false;
				}
				SetModified();
			}
		}

		private void cbIsJavelin_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				// Same exclusivity rule, clearing the other six special rule boxes.
				if(cbIsJavelin.Checked) {
					cbIsSai.Checked = cbIsShockGlove.Checked = cbIsMacauitl.Checked = cbIsWhip.Checked = 
						cbIsMonoWhip.Checked = cbIsCLCAxe.Checked = false;
				}
				SetModified();
			}
		}

		private void cbExtendable_CheckedChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		/// <summary>
		/// NumericUpDown edits are tracked through TextChanged, which the control raises as its
		/// displayed text changes.
		/// </summary>
		private void batteryCost_TextChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void batteryRechargeTime_TextChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void batterUseTime_TextChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		private void batteryUses_TextChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		/// <summary>
		/// Minimum strength ranges from 0 to 10 in the designer settings; edits are tracked like
		/// the other numeric fields.
		/// </summary>
		private void minimumStrength_TextChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}

		/// <summary>
		/// Extended concealability ranges from 2 to 15 in the designer settings and is written only
		/// when Extendable is checked.
		/// </summary>
		private void extendedConcealability_TextChanged(object sender, System.EventArgs e) {
			if(!m_loading) {
				SetModified();
			}
		}
		#endregion
	}
}
