/*
 * Edits one Armor XML element through a form of WinForms controls. On Load it fills the controls
 * from the element's attributes and its Legality, Availability and ClothingLine children, and Save
 * writes them back. The m_loading flag makes every change handler ignore the events raised while
 * controls are filled. m_modified, which OnModified sets and Save clears, decides whether Save
 * rewrites the node. The type choice drives the manufacturer list, and the clothing line choice
 * drives a list of other component outfits found across the whole document. The last type, the
 * last manufacturer and the child controls' layout are kept in the user config: OnLoad reads them
 * and every Save writes them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Xml;

using EvbeTor.SR3.Shared.Tables;
using EvbeTor.SR3.Shared.Util;

namespace EvbeTor.SR3.GearEditor.Views.ArmorView
{
	/// <summary>
	/// Implements the Armor Editor's main info tab.
	/// </summary>
	public class MainArmorInfoTab : System.Windows.Forms.UserControl, EvbeTor.ReusableCode.Util.ISave
	{
		#region User Interface Elements
		#region Controls
		private System.Windows.Forms.GroupBox divider;
		private System.Windows.Forms.ComboBox type;
		private System.Windows.Forms.Label sType;
		private System.Windows.Forms.GroupBox groupBox1;
		private EvbeTor.SR3.Shared.Controls.NameBookPageControl nameBookPageControl;
		private System.Windows.Forms.ComboBox subType;
		private System.Windows.Forms.Label sSubType;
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
		private System.Windows.Forms.TextBox ballistic;
		private System.Windows.Forms.Label sBallistic;
		private System.Windows.Forms.TextBox impact;
		private System.Windows.Forms.Label sImpact;
		private System.Windows.Forms.NumericUpDown addToConcealAmount;
		private System.Windows.Forms.CheckBox cbAddToConceal;
		private System.Windows.Forms.CheckBox cbShield;
		private System.Windows.Forms.CheckBox cbHelmet;
		private System.Windows.Forms.CheckBox cbGoodAgainstMeleeOnly;
		private System.Windows.Forms.CheckBox cbGauntlet;
		private System.Windows.Forms.CheckBox cbNoCombatPoolLoss;
		private System.Windows.Forms.CheckBox cbCannotBeWornWithOtherArmor;
		private System.Windows.Forms.CheckBox cbHardened;
		private System.Windows.Forms.GroupBox gbClotingLines;
		private System.Windows.Forms.Label sClothingLine;
		private System.Windows.Forms.ComboBox cbClothingLine;
		private System.Windows.Forms.CheckBox cbComponentOutfit;
		private System.Windows.Forms.CheckedListBox clbCannotBeCombinedWith;
		private System.Windows.Forms.Label sCannotBeCombinedWith;
		private System.Windows.Forms.CheckBox cbFreeResizingIncluded;
		private System.Windows.Forms.CheckBox cbCamouflage;
		private System.Windows.Forms.CheckBox cbNotSeperateForLayering;
		#endregion
		#endregion
		
		#region Data Members

		#region Private
		/// <summary>
		/// The armor element being edited, set once in the constructor. The name/book control works
		/// on it directly, while legality and availability are later pointed at its child elements.
		/// </summary>
		private System.Xml.XmlElement m_node;
		/// <summary>
		/// Used only as the last argument when asking the main frame to refresh this armor's
		/// listing.
		/// </summary>
		private ArmorView m_view;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Remembered type from the config. It is the fallback when the node has no type of its
		/// own, and stays empty until LoadState runs.
		/// </summary>
		private string m_lastType = "";
		/// <summary>
		/// Remembered manufacturer. It is used the same way as m_lastType, after the manufacturer
		/// list has been rebuilt for the chosen type.
		/// </summary>
		private string m_lastSubType = "";
		
		/// <summary>
		/// Starts true so that events raised while the designer code and the Load handler set
		/// control values are ignored. MainArmorInfoTab_Load clears it as its last step before the
		/// modified check.
		/// </summary>
		private bool m_loading = true;
		/// <summary>
		/// Set by OnModified and cleared at the end of Save. Save returns early while it is false.
		/// </summary>
		private bool m_modified = false;
		/// <summary>
		/// The exclusions string as read from the node's ClothingLine element. LoadExclusionList
		/// applies it to every rebuilt list, so it always reflects the stored value and never the
		/// user's unsaved checks.
		/// </summary>
		private string m_currentExlusionList = "";
		#endregion

		#endregion
		
		#region Constructors and Destructor
		/// <summary>
		/// Constructs and initializes the component.
		/// </summary>
		public MainArmorInfoTab(System.Xml.XmlElement node, ArmorView view)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// The node must be stored before the child controls are given it below.
			m_node = node;
			
			nameBookPageControl.Node = m_node;
			nameBookPageControl.Modified +=new EventHandler(NameBookPageModified);
			// Legality and availability are first bound to the armor element itself. LoadLegality
			// and LoadAvailability re-point them to the Legality and Availability children before
			// any data is loaded.
			legality.Node = m_node;
			legality.Modified +=new EventHandler(LegalityModified);
			availability.Node = m_node;
			availability.Modified +=new EventHandler(AvailabilityModified);
			
			m_view = view;
			
			// Filling the type and clothing line lists here means they hold items before the Load
			// handler tries to match the stored values against them.
			LoadLists();
		}

		/// <summary>
		/// Disposes of the component.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.divider = new System.Windows.Forms.GroupBox();
			this.type = new System.Windows.Forms.ComboBox();
			this.sType = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.nameBookPageControl = new EvbeTor.SR3.Shared.Controls.NameBookPageControl();
			this.subType = new System.Windows.Forms.ComboBox();
			this.sSubType = new System.Windows.Forms.Label();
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
			this.ballistic = new System.Windows.Forms.TextBox();
			this.sBallistic = new System.Windows.Forms.Label();
			this.impact = new System.Windows.Forms.TextBox();
			this.sImpact = new System.Windows.Forms.Label();
			this.addToConcealAmount = new System.Windows.Forms.NumericUpDown();
			this.cbAddToConceal = new System.Windows.Forms.CheckBox();
			this.cbShield = new System.Windows.Forms.CheckBox();
			this.cbHelmet = new System.Windows.Forms.CheckBox();
			this.cbGoodAgainstMeleeOnly = new System.Windows.Forms.CheckBox();
			this.cbGauntlet = new System.Windows.Forms.CheckBox();
			this.cbNoCombatPoolLoss = new System.Windows.Forms.CheckBox();
			this.cbCannotBeWornWithOtherArmor = new System.Windows.Forms.CheckBox();
			this.cbHardened = new System.Windows.Forms.CheckBox();
			this.gbClotingLines = new System.Windows.Forms.GroupBox();
			this.sCannotBeCombinedWith = new System.Windows.Forms.Label();
			this.clbCannotBeCombinedWith = new System.Windows.Forms.CheckedListBox();
			this.sClothingLine = new System.Windows.Forms.Label();
			this.cbClothingLine = new System.Windows.Forms.ComboBox();
			this.cbComponentOutfit = new System.Windows.Forms.CheckBox();
			this.cbFreeResizingIncluded = new System.Windows.Forms.CheckBox();
			this.cbCamouflage = new System.Windows.Forms.CheckBox();
			this.cbNotSeperateForLayering = new System.Windows.Forms.CheckBox();
			this.gbLegality.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.addToConcealAmount)).BeginInit();
			this.gbClotingLines.SuspendLayout();
			this.SuspendLayout();
			// 
			// divider
			// 
			this.divider.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.divider.Location = new System.Drawing.Point(8, 64);
			this.divider.Name = "divider";
			this.divider.Size = new System.Drawing.Size(656, 8);
			this.divider.TabIndex = 12;
			this.divider.TabStop = false;
			// 
			// type
			// 
			this.type.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.type.ItemHeight = 13;
			this.type.Location = new System.Drawing.Point(88, 80);
			this.type.MaxDropDownItems = 20;
			this.type.Name = "type";
			this.type.Size = new System.Drawing.Size(312, 21);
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
			this.sType.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.groupBox1.Location = new System.Drawing.Point(8, 264);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(656, 8);
			this.groupBox1.TabIndex = 301;
			this.groupBox1.TabStop = false;
			// 
			// nameBookPageControl
			// 
			this.nameBookPageControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.nameBookPageControl.Name = "nameBookPageControl";
			this.nameBookPageControl.NewItemText = "New Armor";
			this.nameBookPageControl.Node = null;
			this.nameBookPageControl.Size = new System.Drawing.Size(672, 64);
			this.nameBookPageControl.TabIndex = 0;
			// 
			// subType
			// 
			this.subType.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.subType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.subType.ItemHeight = 13;
			this.subType.Location = new System.Drawing.Point(88, 112);
			this.subType.MaxDropDownItems = 20;
			this.subType.Name = "subType";
			this.subType.Size = new System.Drawing.Size(312, 21);
			this.subType.TabIndex = 61;
			this.subType.SelectedIndexChanged += new System.EventHandler(this.subType_SelectedIndexChanged);
			// 
			// sSubType
			// 
			this.sSubType.Location = new System.Drawing.Point(8, 112);
			this.sSubType.Name = "sSubType";
			this.sSubType.Size = new System.Drawing.Size(80, 20);
			this.sSubType.TabIndex = 60;
			this.sSubType.Text = "&Manufacturer:";
			this.sSubType.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// sConcealability
			// 
			this.sConcealability.Location = new System.Drawing.Point(8, 144);
			this.sConcealability.Name = "sConcealability";
			this.sConcealability.Size = new System.Drawing.Size(80, 20);
			this.sConcealability.TabIndex = 70;
			this.sConcealability.Text = "&Concealability:";
			this.sConcealability.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// concealability
			// 
			this.concealability.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.concealability.Location = new System.Drawing.Point(88, 144);
			this.concealability.Name = "concealability";
			this.concealability.Size = new System.Drawing.Size(312, 20);
			this.concealability.TabIndex = 71;
			this.concealability.Text = "";
			this.concealability.TextChanged += new System.EventHandler(this.concealability_TextChanged);
			// 
			// weight
			// 
			this.weight.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.weight.Location = new System.Drawing.Point(88, 176);
			this.weight.Name = "weight";
			this.weight.Size = new System.Drawing.Size(312, 20);
			this.weight.TabIndex = 81;
			this.weight.Text = "";
			this.weight.TextChanged += new System.EventHandler(this.weight_TextChanged);
			// 
			// sWeight
			// 
			this.sWeight.Location = new System.Drawing.Point(8, 176);
			this.sWeight.Name = "sWeight";
			this.sWeight.Size = new System.Drawing.Size(80, 20);
			this.sWeight.TabIndex = 80;
			this.sWeight.Text = "Wei&ght:";
			this.sWeight.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// cost
			// 
			this.cost.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.cost.Location = new System.Drawing.Point(88, 208);
			this.cost.Name = "cost";
			this.cost.Size = new System.Drawing.Size(312, 20);
			this.cost.TabIndex = 91;
			this.cost.Text = "";
			this.cost.TextChanged += new System.EventHandler(this.cost_TextChanged);
			// 
			// sCost
			// 
			this.sCost.Location = new System.Drawing.Point(8, 208);
			this.sCost.Name = "sCost";
			this.sCost.Size = new System.Drawing.Size(80, 20);
			this.sCost.TabIndex = 90;
			this.sCost.Text = "&Cost:";
			this.sCost.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// streetIndex
			// 
			this.streetIndex.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.streetIndex.Location = new System.Drawing.Point(88, 240);
			this.streetIndex.Name = "streetIndex";
			this.streetIndex.Size = new System.Drawing.Size(312, 20);
			this.streetIndex.TabIndex = 101;
			this.streetIndex.Text = "";
			this.streetIndex.TextChanged += new System.EventHandler(this.streetIndex_TextChanged);
			// 
			// sStreetIndex
			// 
			this.sStreetIndex.Location = new System.Drawing.Point(8, 240);
			this.sStreetIndex.Name = "sStreetIndex";
			this.sStreetIndex.Size = new System.Drawing.Size(80, 20);
			this.sStreetIndex.TabIndex = 100;
			this.sStreetIndex.Text = "Street inde&x:";
			this.sStreetIndex.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// legality
			// 
			this.legality.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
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
			this.gbLegality.Location = new System.Drawing.Point(416, 80);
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
			this.groupBox2.Location = new System.Drawing.Point(416, 184);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(248, 80);
			this.groupBox2.TabIndex = 305;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "A&vailabilty:";
			// 
			// availability
			// 
			this.availability.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.availability.Location = new System.Drawing.Point(8, 24);
			this.availability.Name = "availability";
			this.availability.Node = null;
			this.availability.Size = new System.Drawing.Size(232, 48);
			this.availability.TabIndex = 0;
			// 
			// ballistic
			// 
			this.ballistic.Location = new System.Drawing.Point(88, 280);
			this.ballistic.Name = "ballistic";
			this.ballistic.Size = new System.Drawing.Size(56, 20);
			this.ballistic.TabIndex = 1001;
			this.ballistic.Text = "";
			this.ballistic.TextChanged += new System.EventHandler(this.ballistic_TextChanged);
			// 
			// sBallistic
			// 
			this.sBallistic.Location = new System.Drawing.Point(8, 280);
			this.sBallistic.Name = "sBallistic";
			this.sBallistic.Size = new System.Drawing.Size(80, 20);
			this.sBallistic.TabIndex = 1000;
			this.sBallistic.Text = "&Ballistic:";
			this.sBallistic.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// impact
			// 
			this.impact.Location = new System.Drawing.Point(88, 312);
			this.impact.Name = "impact";
			this.impact.Size = new System.Drawing.Size(56, 20);
			this.impact.TabIndex = 1003;
			this.impact.Text = "";
			this.impact.TextChanged += new System.EventHandler(this.impact_TextChanged);
			// 
			// sImpact
			// 
			this.sImpact.Location = new System.Drawing.Point(8, 312);
			this.sImpact.Name = "sImpact";
			this.sImpact.Size = new System.Drawing.Size(80, 20);
			this.sImpact.TabIndex = 1002;
			this.sImpact.Text = "&Impact:";
			this.sImpact.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// addToConcealAmount
			// 
			this.addToConcealAmount.Location = new System.Drawing.Point(360, 288);
			this.addToConcealAmount.Minimum = new System.Decimal(new int[] {
																			   1,
																			   0,
																			   0,
																			   0});
			this.addToConcealAmount.Name = "addToConcealAmount";
			this.addToConcealAmount.Size = new System.Drawing.Size(48, 20);
			this.addToConcealAmount.TabIndex = 2001;
			this.addToConcealAmount.Value = new System.Decimal(new int[] {
																			 50,
																			 0,
																			 0,
																			 0});
			this.addToConcealAmount.TextChanged += new System.EventHandler(this.addToConcealAmount_TextChanged);
			// 
			// cbAddToConceal
			// 
			this.cbAddToConceal.Location = new System.Drawing.Point(160, 288);
			this.cbAddToConceal.Name = "cbAddToConceal";
			this.cbAddToConceal.Size = new System.Drawing.Size(200, 32);
			this.cbAddToConceal.TabIndex = 2000;
			this.cbAddToConceal.Text = "Increase the Concealability of any item hidden under it by this percent";
			this.cbAddToConceal.CheckedChanged += new System.EventHandler(this.cbAddToConceal_CheckedChanged);
			// 
			// cbShield
			// 
			this.cbShield.Location = new System.Drawing.Point(8, 352);
			this.cbShield.Name = "cbShield";
			this.cbShield.Size = new System.Drawing.Size(136, 16);
			this.cbShield.TabIndex = 1010;
			this.cbShield.Text = "Armor is a shield";
			this.cbShield.CheckedChanged += new System.EventHandler(this.cbShield_CheckedChanged);
			// 
			// cbHelmet
			// 
			this.cbHelmet.Location = new System.Drawing.Point(8, 368);
			this.cbHelmet.Name = "cbHelmet";
			this.cbHelmet.Size = new System.Drawing.Size(136, 16);
			this.cbHelmet.TabIndex = 1011;
			this.cbHelmet.Text = "Armor is a helmet";
			this.cbHelmet.CheckedChanged += new System.EventHandler(this.cbHelmet_CheckedChanged);
			// 
			// cbGoodAgainstMeleeOnly
			// 
			this.cbGoodAgainstMeleeOnly.Location = new System.Drawing.Point(160, 328);
			this.cbGoodAgainstMeleeOnly.Name = "cbGoodAgainstMeleeOnly";
			this.cbGoodAgainstMeleeOnly.Size = new System.Drawing.Size(248, 16);
			this.cbGoodAgainstMeleeOnly.TabIndex = 2010;
			this.cbGoodAgainstMeleeOnly.Text = "Good against melee attacks only";
			this.cbGoodAgainstMeleeOnly.CheckedChanged += new System.EventHandler(this.cbGoodAgainstMeleeOnly_CheckedChanged);
			// 
			// cbGauntlet
			// 
			this.cbGauntlet.Location = new System.Drawing.Point(8, 384);
			this.cbGauntlet.Name = "cbGauntlet";
			this.cbGauntlet.Size = new System.Drawing.Size(136, 16);
			this.cbGauntlet.TabIndex = 1020;
			this.cbGauntlet.Text = "Armor is a gauntlet";
			this.cbGauntlet.CheckedChanged += new System.EventHandler(this.cbGauntlet_CheckedChanged);
			// 
			// cbNoCombatPoolLoss
			// 
			this.cbNoCombatPoolLoss.Location = new System.Drawing.Point(160, 352);
			this.cbNoCombatPoolLoss.Name = "cbNoCombatPoolLoss";
			this.cbNoCombatPoolLoss.Size = new System.Drawing.Size(248, 32);
			this.cbNoCombatPoolLoss.TabIndex = 2020;
			this.cbNoCombatPoolLoss.Text = "Not considered when calculating Combat Pool loss";
			this.cbNoCombatPoolLoss.CheckedChanged += new System.EventHandler(this.cbNoCombatPoolLoss_CheckedChanged);
			// 
			// cbCannotBeWornWithOtherArmor
			// 
			this.cbCannotBeWornWithOtherArmor.Location = new System.Drawing.Point(160, 424);
			this.cbCannotBeWornWithOtherArmor.Name = "cbCannotBeWornWithOtherArmor";
			this.cbCannotBeWornWithOtherArmor.Size = new System.Drawing.Size(248, 16);
			this.cbCannotBeWornWithOtherArmor.TabIndex = 2040;
			this.cbCannotBeWornWithOtherArmor.Text = "Cannot be worn with any other kind of armor";
			this.cbCannotBeWornWithOtherArmor.CheckedChanged += new System.EventHandler(this.cbCannotBeWornWithOtherArmor_CheckedChanged);
			// 
			// cbHardened
			// 
			this.cbHardened.Location = new System.Drawing.Point(8, 408);
			this.cbHardened.Name = "cbHardened";
			this.cbHardened.Size = new System.Drawing.Size(136, 16);
			this.cbHardened.TabIndex = 1030;
			this.cbHardened.Text = "Armor is hardened";
			this.cbHardened.CheckedChanged += new System.EventHandler(this.cbHardened_CheckedChanged);
			// 
			// gbClotingLines
			// 
			this.gbClotingLines.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.sCannotBeCombinedWith,
																						 this.clbCannotBeCombinedWith,
																						 this.sClothingLine,
																						 this.cbClothingLine,
																						 this.cbComponentOutfit});
			this.gbClotingLines.Location = new System.Drawing.Point(424, 288);
			this.gbClotingLines.Name = "gbClotingLines";
			this.gbClotingLines.Size = new System.Drawing.Size(240, 200);
			this.gbClotingLines.TabIndex = 3000;
			this.gbClotingLines.TabStop = false;
			this.gbClotingLines.Text = "Clothing lines:";
			// 
			// sCannotBeCombinedWith
			// 
			this.sCannotBeCombinedWith.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.sCannotBeCombinedWith.Location = new System.Drawing.Point(24, 80);
			this.sCannotBeCombinedWith.Name = "sCannotBeCombinedWith";
			this.sCannotBeCombinedWith.Size = new System.Drawing.Size(208, 16);
			this.sCannotBeCombinedWith.TabIndex = 10;
			this.sCannotBeCombinedWith.Text = "Cannot be worn with:";
			// 
			// clbCannotBeCombinedWith
			// 
			this.clbCannotBeCombinedWith.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.clbCannotBeCombinedWith.HorizontalScrollbar = true;
			this.clbCannotBeCombinedWith.IntegralHeight = false;
			this.clbCannotBeCombinedWith.Location = new System.Drawing.Point(24, 96);
			this.clbCannotBeCombinedWith.Name = "clbCannotBeCombinedWith";
			this.clbCannotBeCombinedWith.ScrollAlwaysVisible = true;
			this.clbCannotBeCombinedWith.Size = new System.Drawing.Size(208, 96);
			this.clbCannotBeCombinedWith.TabIndex = 20;
			this.clbCannotBeCombinedWith.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbCannotBeCombinedWith_ItemCheck);
			// 
			// sClothingLine
			// 
			this.sClothingLine.Location = new System.Drawing.Point(8, 32);
			this.sClothingLine.Name = "sClothingLine";
			this.sClothingLine.Size = new System.Drawing.Size(32, 16);
			this.sClothingLine.TabIndex = 0;
			this.sClothingLine.Text = "Line:";
			// 
			// cbClothingLine
			// 
			this.cbClothingLine.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.cbClothingLine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbClothingLine.ItemHeight = 13;
			this.cbClothingLine.Location = new System.Drawing.Point(40, 24);
			this.cbClothingLine.MaxDropDownItems = 20;
			this.cbClothingLine.Name = "cbClothingLine";
			this.cbClothingLine.Size = new System.Drawing.Size(192, 21);
			this.cbClothingLine.TabIndex = 1;
			this.cbClothingLine.SelectedIndexChanged += new System.EventHandler(this.cbClothingLine_SelectedIndexChanged);
			// 
			// cbComponentOutfit
			// 
			this.cbComponentOutfit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.cbComponentOutfit.Location = new System.Drawing.Point(8, 56);
			this.cbComponentOutfit.Name = "cbComponentOutfit";
			this.cbComponentOutfit.Size = new System.Drawing.Size(224, 16);
			this.cbComponentOutfit.TabIndex = 2;
			this.cbComponentOutfit.Text = "Component outfit";
			this.cbComponentOutfit.CheckedChanged += new System.EventHandler(this.cbComponentOutfit_CheckedChanged);
			// 
			// cbFreeResizingIncluded
			// 
			this.cbFreeResizingIncluded.Location = new System.Drawing.Point(160, 448);
			this.cbFreeResizingIncluded.Name = "cbFreeResizingIncluded";
			this.cbFreeResizingIncluded.Size = new System.Drawing.Size(248, 16);
			this.cbFreeResizingIncluded.TabIndex = 2050;
			this.cbFreeResizingIncluded.Text = "Free resizing included in price";
			this.cbFreeResizingIncluded.CheckedChanged += new System.EventHandler(this.cbFreeResizingIncluded_CheckedChanged);
			// 
			// cbCamouflage
			// 
			this.cbCamouflage.Location = new System.Drawing.Point(8, 432);
			this.cbCamouflage.Name = "cbCamouflage";
			this.cbCamouflage.Size = new System.Drawing.Size(136, 16);
			this.cbCamouflage.TabIndex = 1040;
			this.cbCamouflage.Text = "Armor is camouflage";
			this.cbCamouflage.CheckedChanged += new System.EventHandler(this.cbCamouflage_CheckedChanged);
			// 
			// cbNotSeperateForLayering
			// 
			this.cbNotSeperateForLayering.Location = new System.Drawing.Point(160, 384);
			this.cbNotSeperateForLayering.Name = "cbNotSeperateForLayering";
			this.cbNotSeperateForLayering.Size = new System.Drawing.Size(248, 32);
			this.cbNotSeperateForLayering.TabIndex = 2030;
			this.cbNotSeperateForLayering.Text = "Does not count as a seperate item when layering armor";
			this.cbNotSeperateForLayering.CheckedChanged += new System.EventHandler(this.cbNotSeperateForLayering_CheckedChanged);
			// 
			// MainArmorInfoTab
			// 
			this.AutoScroll = true;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cbNotSeperateForLayering,
																		  this.cbCamouflage,
																		  this.cbFreeResizingIncluded,
																		  this.gbClotingLines,
																		  this.cbHardened,
																		  this.cbCannotBeWornWithOtherArmor,
																		  this.cbNoCombatPoolLoss,
																		  this.cbGauntlet,
																		  this.cbGoodAgainstMeleeOnly,
																		  this.cbHelmet,
																		  this.cbShield,
																		  this.addToConcealAmount,
																		  this.cbAddToConceal,
																		  this.impact,
																		  this.sImpact,
																		  this.ballistic,
																		  this.sBallistic,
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
																		  this.subType,
																		  this.sSubType,
																		  this.nameBookPageControl,
																		  this.groupBox1,
																		  this.type,
																		  this.sType,
																		  this.divider});
			this.Name = "MainArmorInfoTab";
			this.Size = new System.Drawing.Size(672, 600);
			this.VisibleChanged += new System.EventHandler(this.MainArmorInfoTab_VisibleChanged);
			this.Load += new System.EventHandler(this.MainArmorInfoTab_Load);
			this.gbLegality.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.addToConcealAmount)).EndInit();
			this.gbClotingLines.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		/// <summary>
		/// Returns the same element that was passed to the constructor.
		/// </summary>
		public System.Xml.XmlElement Node
		{
			get
			{
				return m_node;
			}
		}
		#endregion

		#region Implementation
		
		/// <summary>
		/// Enable states are recomputed each time the tab is shown. Hiding it does nothing.
		/// </summary>
		private void MainArmorInfoTab_VisibleChanged(object sender, System.EventArgs e)
		{
			if(Visible)
			{
				UpdateButtons();			
			}
		}
	
		/// <summary>
		/// Saves the state of the NameBookPageControl, the Legality Control, and the Armor
		/// type and manufacturer.
		/// </summary>
		protected virtual void SaveState()
		{
			if(DesignMode == true)
			{
				return;
			}
			
			// Save namebookpage control state
			nameBookPageControl.SaveState(Config, WindowStateConfigLocation + "/NameBookPageControl");
			
			// Save legality control state
			legality.SaveState(Config, WindowStateConfigLocation + "/LegalityControl");
			
			// Save availability control state
			availability.SaveState(Config, WindowStateConfigLocation + "/AvailabilityControl");
			
			// The displayed texts of both combos are stored. LoadState reads them back as the
			// fallbacks m_lastType and m_lastSubType.
			Config.WriteProfile(WindowStateConfigLocation, "lastType", type.Text);
			Config.WriteProfile(WindowStateConfigLocation, "lastSubType", subType.Text);
		}
		
		/// <summary>
		/// Reads the child controls' window state and the fallback type and manufacturer. It is
		/// called from OnLoad, ahead of the Load handler that uses the fallbacks.
		/// </summary>
		protected virtual void LoadState()
		{
			if(DesignMode == true)
			{
				return;
			}
			
			// Load namebookpage control state
			nameBookPageControl.LoadState(Config, WindowStateConfigLocation + "/NameBookPageControl");
			
			// Load legality control state
			legality.LoadState(Config, WindowStateConfigLocation + "/LegalityControl");

			// Load availability control state
			availability.LoadState(Config, WindowStateConfigLocation + "/AvailabilityControl");

			// With no saved profile the type defaults to "General" and the manufacturer to empty.
			// These apply only when the node has no value of its own.
			m_lastType			= Config.ReadProfileString(WindowStateConfigLocation, "lastType", "General");
			m_lastSubType		= Config.ReadProfileString(WindowStateConfigLocation, "lastSubType", "");
		}
		
		/// <summary>
		/// Base config path. Child controls store their state under sub-paths, for example
		/// "Settings/ArmorView" + "/LegalityControl" gives "Settings/ArmorView/LegalityControl".
		/// </summary>
		protected virtual string WindowStateConfigLocation
		{
			get
			{
				return "Settings/ArmorView";
			}
		}
		
		/// <summary>
		/// Fetched from the running main frame on every access, so nothing is cached in this
		/// control.
		/// </summary>
		protected virtual EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig Config
		{
			get
			{
				return MainFrame.Current.Config;
			}
		}

		/// <summary>
		/// LoadState runs before base.OnLoad, which raises Load and so runs MainArmorInfoTab_Load.
		/// This order puts the remembered type and manufacturer in place before they are used as
		/// defaults.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if(DesignMode == false)
			{
				LoadState();
			}
			
			base.OnLoad (e);
		}
		
		/// <summary>
		/// Finds the Legality child of stats or creates it, re-points the legality control to it,
		/// and has the control write its values there.
		/// </summary>
		private void SaveLegality(XmlElement stats)
		{
			// Get legality
			XmlElement legalityNode = (XmlElement) stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Legality", TableHelpers.NSManager);
			
			// Save legality in a temp element
			if(legalityNode == null)
			{
				// The child element is created on demand so the legality control always has a node
				// to write to.
				legalityNode = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Legality", TableHelpers.SR3Namespace);
				stats.AppendChild(legalityNode);
			}
			
			legality.Node = legalityNode;
			// The control writes into the child element, not into stats.
			legality.SaveData();
		}

		/// <summary>
		/// Uses the same find-or-create pattern as SaveLegality, for the Availability child.
		/// </summary>
		private void SaveAvailability(XmlElement stats)
		{
			// Get availability
			XmlElement availabilityNode = (XmlElement) stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Availability", TableHelpers.NSManager);
			
			// Save availability in a temp element
			if(availabilityNode == null)
			{
				availabilityNode = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Availability", TableHelpers.SR3Namespace);
				stats.AppendChild(availabilityNode);
			}
			
			availability.Node = availabilityNode;
			availability.SaveData();
		}

		/// <summary>
		/// Writes the line name, the component outfit flag and the checked exclusions as attributes
		/// of a ClothingLine child, or removes that child when no line is chosen.
		/// </summary>
		private void SaveClothingLine(XmlElement stats)
		{
			// Get clothing line
			XmlElement clothingLine = (XmlElement) stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":ClothingLine", TableHelpers.NSManager);
			
			// An empty line selection removes the ClothingLine element entirely, so
			// component-outfit and exclusion settings do not stay behind on an entry that is not
			// part of a line.
			if(this.cbClothingLine.Text.Length == 0)
			{
				// remove clothingLine line node
				if(clothingLine != null)
				{
					clothingLine.ParentNode.RemoveChild(clothingLine);
				}
				return;
			}

			// Save clothingLine in a temp element
			if(clothingLine == null)
			{
				clothingLine = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "ClothingLine", TableHelpers.SR3Namespace);
				stats.AppendChild(clothingLine);
			}

			clothingLine.SetAttribute("clothingLine", this.cbClothingLine.Text);
			// This is written as bool.ToString() ("True"/"False"). The loader compares
			// case-insensitively, but the exclusion query matches only "True".
			clothingLine.SetAttribute("componentOutfit", this.cbComponentOutfit.Checked.ToString());
			// The checked names of the exclusion list are joined by the shared helper.
			// LoadExclusionList passes the same string form back to SetSelectedItemCollection.
			clothingLine.SetAttribute("exclusions", Utils.GetSelectedItemCollection(this.clbCannotBeCombinedWith));
		}

		/// <summary>
		/// Order matters. The window state is saved first, then name and book, then the plain
		/// attributes, the Legality and Availability children, the flags, and finally the
		/// ClothingLine child.
		/// </summary>
		public void Save()
		{
			SaveState();

			// The window state is saved even when nothing changed. The node is rewritten only
			// after an edit.
			if(m_modified == false)
			{
				return;
			}
			
			nameBookPageControl.SaveData();
			// The combos store the selected item's value through GetSelectedItem, while SaveState
			// and ArmorType use the displayed text.
			m_node.SetAttribute("type", EvbeTor.SR3.Shared.Enumerations.GetSelectedItem(type));
			m_node.SetAttribute("manufacturer", EvbeTor.SR3.Shared.Enumerations.GetSelectedItem(subType));
			// The text boxes are stored exactly as typed. An empty box writes an empty attribute
			// and does not remove it.
			m_node.SetAttribute("concealability", concealability.Text);
			m_node.SetAttribute("weight", weight.Text);
			m_node.SetAttribute("cost", cost.Text);
			m_node.SetAttribute("streetIndex", streetIndex.Text);
			m_node.SetAttribute("ballistic", ballistic.Text);
			m_node.SetAttribute("impact", impact.Text);

			SaveLegality(m_node);
			SaveAvailability(m_node);

			// This is always written as "True" or "False", and the load side compares
			// case-insensitively with "true".
			m_node.SetAttribute("increaseConcealOfHiddenItems", this.cbAddToConceal.Checked.ToString());
			
			// The percent is passed together with the checkbox state, so it is stored only when
			// the increase applies.
			Utils.SaveConditional(m_node, "increaseConcealPercent", this.cbAddToConceal.Checked, this.addToConcealAmount.Value.ToString());
			Utils.SaveBoolean(m_node, "isShield", this.cbShield.Checked);
			Utils.SaveBoolean(m_node, "isHelmet", this.cbHelmet.Checked);
			Utils.SaveBoolean(m_node, "isGauntlet", this.cbGauntlet.Checked);
			Utils.SaveBoolean(m_node, "goodAgainstMeleeAttacksOnly", this.cbGoodAgainstMeleeOnly.Checked);
			Utils.SaveBoolean(m_node, "noCombatPoolLoss", this.cbNoCombatPoolLoss.Checked);
			Utils.SaveBoolean(m_node, "cannotBeWornWithOtherArmor", this.cbCannotBeWornWithOtherArmor.Checked);
			Utils.SaveBoolean(m_node, "isHardened", this.cbHardened.Checked);
			Utils.SaveBoolean(m_node, "freeResizing", this.cbFreeResizingIncluded.Checked);
			Utils.SaveBoolean(m_node, "isCamouflage", this.cbCamouflage.Checked);
			Utils.SaveBoolean(m_node, "dontCountWhenLayering", this.cbNotSeperateForLayering.Checked);
			
			SaveClothingLine(m_node);
			
			// The flag is cleared before UpdateButtons so that the refreshed state reflects a
			// saved entry.
			m_modified = false;
			UpdateButtons();
		}
		
		/// <summary>
		/// The type list is loaded without the empty-value variant. The clothing line list uses
		/// LoadListWithEmptyValue, and an empty line selection is what SaveClothingLine treats as
		/// no line.
		/// </summary>
		private void LoadLists()
		{
			EvbeTor.SR3.Shared.Enumerations.LoadList(type, "Clothing and Armor Types", false);
			EvbeTor.SR3.Shared.Enumerations.LoadListWithEmptyValue(cbClothingLine, "Clothing Lines", true);
		}

		/// <summary>
		/// Points the legality control at the Legality child, creating it if missing, then has the
		/// control read from it.
		/// </summary>
		private void LoadLegality(XmlElement stats)
		{
			XmlElement legalityNode = (XmlElement) stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Legality", TableHelpers.NSManager);
			
			// Save legality in a temp element
			if(legalityNode == null)
			{
				// Loading also appends an empty Legality element when none exists, so even an
				// entry that is never saved gains this child in the document.
				legalityNode = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Legality", TableHelpers.SR3Namespace);
				stats.AppendChild(legalityNode);
			}
			
			legality.Node = legalityNode;
			legality.LoadData();
		}

		private void LoadAvailability(XmlElement stats)
		{
			XmlElement availabilityNode = (XmlElement) stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Availability", TableHelpers.NSManager);
			
			// Save availability in a temp element
			if(availabilityNode == null)
			{
				// As with legality, a missing Availability element is created while loading, which
				// changes the document before any edit.
				availabilityNode = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Availability", TableHelpers.SR3Namespace);
				stats.AppendChild(availabilityNode);
			}
			
			availability.Node = availabilityNode;
			availability.LoadData();
		}

		/// <summary>
		/// Copies the line name, the component outfit flag and the stored exclusions from the
		/// ClothingLine child into the controls and m_currentExlusionList.
		/// </summary>
		private void LoadClothingLine(XmlElement stats)
		{
			XmlElement clothingLine = (XmlElement) stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":ClothingLine", TableHelpers.NSManager);
			// The line is cleared first so that an entry without a ClothingLine element does not
			// keep a value shown earlier. The component outfit flag and the exclusion list are not
			// reset here.
			this.cbClothingLine.Text = "";
			
			if(clothingLine != null)
			{
				this.cbClothingLine.Text = clothingLine.GetAttribute("clothingLine");
				// Any casing of "true" counts as checked. A missing attribute gives an empty
				// string, so the box is unchecked.
				this.cbComponentOutfit.Checked = clothingLine.GetAttribute("componentOutfit").ToLower().Equals(true.ToString().ToLower());
				this.m_currentExlusionList = clothingLine.GetAttribute("exclusions");
			}
		}

		/// <summary>
		/// Runs with m_loading still true, so none of the control handlers fire edits while the
		/// form is filled.
		/// </summary>
		private void MainArmorInfoTab_Load(object sender, System.EventArgs e)
		{
			nameBookPageControl.LoadData();
			// The node's own type wins. m_lastType is used only when the node's value is not
			// matched.
			EvbeTor.SR3.Shared.Enumerations.FindDefaultValue(type, m_node.GetAttribute("type"), m_lastType);
			// The manufacturer list depends on the selected type, so the type must be chosen
			// before the subtype list is filled and its default value looked up.
			UpdateSubType();
			EvbeTor.SR3.Shared.Enumerations.FindDefaultValue(subType, m_node.GetAttribute("manufacturer"), m_lastSubType);
			// A type or manufacturer that falls back to the remembered one marks the tab modified,
			// so Save writes what is shown.
			if(String.Compare(EvbeTor.SR3.Shared.Enumerations.GetSelectedItem(type), m_node.GetAttribute("type"), true) != 0 ||
				String.Compare(EvbeTor.SR3.Shared.Enumerations.GetSelectedItem(subType), m_node.GetAttribute("manufacturer"), true) != 0)
			{
				m_modified = true;
			}
			// These text boxes are filled straight from the attributes. A missing attribute gives
			// an empty box.
			concealability.Text = m_node.GetAttribute("concealability");
			weight.Text = m_node.GetAttribute("weight");
			cost.Text = m_node.GetAttribute("cost");
			streetIndex.Text = m_node.GetAttribute("streetIndex");
			ballistic.Text = m_node.GetAttribute("ballistic");
			impact.Text = m_node.GetAttribute("impact");
			
			// Load legality
			LoadLegality(m_node);

			// Load availability
			LoadAvailability(m_node);

			// The checkboxes below use the same rule: a case-insensitive match with "true".
			// Missing or other values leave the box unchecked.
			this.cbAddToConceal.Checked = m_node.GetAttribute("increaseConcealOfHiddenItems").ToLower().Equals(true.ToString().ToLower());
			// The percent box is filled from the attribute whatever the state of the checkbox
			// above.
			Utils.LoadNumericUpDown(this.addToConcealAmount, m_node.GetAttribute("increaseConcealPercent"));
			// Because the handlers are ignored during loading, the shield, helmet and gauntlet
			// boxes are not cleared against each other here. A node marking two of them true shows
			// both ticked.
			this.cbShield.Checked = m_node.GetAttribute("isShield").ToLower().Equals(true.ToString().ToLower());
			this.cbHelmet.Checked = m_node.GetAttribute("isHelmet").ToLower().Equals(true.ToString().ToLower());
			this.cbGauntlet.Checked = m_node.GetAttribute("isGauntlet").ToLower().Equals(true.ToString().ToLower());
			this.cbGoodAgainstMeleeOnly.Checked = m_node.GetAttribute("goodAgainstMeleeAttacksOnly").ToLower().Equals(true.ToString().ToLower());
			this.cbNoCombatPoolLoss.Checked = m_node.GetAttribute("noCombatPoolLoss").ToLower().Equals(true.ToString().ToLower());
			this.cbCannotBeWornWithOtherArmor.Checked = m_node.GetAttribute("cannotBeWornWithOtherArmor").ToLower().Equals(true.ToString().ToLower());
			this.cbHardened.Checked = m_node.GetAttribute("isHardened").ToLower().Equals(true.ToString().ToLower());
			this.cbCamouflage.Checked = m_node.GetAttribute("isCamouflage").ToLower().Equals(true.ToString().ToLower());
			this.cbFreeResizingIncluded.Checked = m_node.GetAttribute("freeResizing").ToLower().Equals(true.ToString().ToLower());
			this.cbNotSeperateForLayering.Checked = m_node.GetAttribute("dontCountWhenLayering").ToLower().Equals(true.ToString().ToLower());
			// Runs after the name/book control has loaded, since LoadExclusionList compares names
			// against its ItemName.
			LoadClothingLine(m_node);
			// Passing m_loading, which is still true here, keeps the flag set after the rebuild,
			// so the checks it restores do not count as edits.
			LoadExclusionList(this.m_loading);
			// Enable states are set from the freshly loaded values before editing is allowed.
			UpdateButtons();
			// Loading ends only after every control has been filled. Until then the change
			// handlers ignore the events raised by setting control values.
			m_loading = false;
			
			// m_modified can already be true here, because the child controls' Modified handlers
			// call OnModified directly and do not check m_loading.
			if(m_modified)
			{
				// Save the changes
				SetModified();
				
				// The listing is refreshed with the type that was actually chosen, which may be
				// the fallback rather than the node's value.
				MainFrame.Current.ReshowArmor(m_node, nameBookPageControl.ItemName, nameBookPageControl.ItemBook, this.type.Text, m_view);
			}
		}
		
		/// <summary>
		/// Raised by OnModified for every edit, including those reported by the child controls.
		/// </summary>
		public event EventHandler Modified;
		/// <summary>
		/// The flag is set before subscribers are called, so they already see the entry as
		/// modified.
		/// </summary>
		protected virtual void OnModified(EventArgs args)
		{
			m_modified = true;
			
			if(Modified != null)
			{
				Modified(this, args);
			}
		}
		
		/// <summary>
		/// The path the control handlers use. It marks the entry modified and refreshes enable
		/// states, but only outside loading.
		/// </summary>
		protected virtual void SetModified()
		{
			// If we're loading skip this processing so we don't
			// have to save when loading.
			if(!m_loading)
			{
				// While loading, control events are ignored so that filling the form does not
				// count as an edit.
				OnModified(new EventArgs());
				// This keeps the enable states in step after each edit, for example enabling the
				// percent box when its checkbox is ticked.
				UpdateButtons();
			}
		}

		private void NameBookPageModified(object sender, EventArgs args)
		{
			// Name and book edits refresh the entry's listing immediately, since they change how
			// it is shown.
			OnModified(args);
				
			UpdateButtons();
			
			// The current type text is passed along so that the listing is redrawn with it.
			MainFrame.Current.ReshowArmor(m_node, nameBookPageControl.ItemName, nameBookPageControl.ItemBook, this.type.Text, m_view);
		}

		/// <summary>
		/// Legality edits only mark the entry modified and do not refresh the listing.
		/// </summary>
		private void LegalityModified(object sender, EventArgs args)
		{
			OnModified(args);
			UpdateButtons();
		}
		
		/// <summary>
		/// This handler works the same way as LegalityModified.
		/// </summary>
		private void AvailabilityModified(object sended, EventArgs args)
		{
			OnModified(args);
			UpdateButtons();
		}
		
		
		/// <summary>
		/// This and ArmorBook return the name/book control's current values, which may not be saved
		/// yet.
		/// </summary>
		public string ArmorName
		{
			get
			{
				return nameBookPageControl.ItemName;
			}
		}
		
		public string ArmorBook
		{
			get
			{
				return nameBookPageControl.ItemBook;
			}
		}
		
		/// <summary>
		/// Returns the displayed type text, not the value stored in the node.
		/// </summary>
		public string ArmorType
		{
			get
			{
				return type.Text;
			}
		}

		/// <summary>
		/// Derives enable states only from the current control values and never changes data.
		/// </summary>
		private void UpdateButtons()
		{	
			// A type with no manufacturers leaves the combo and its label disabled.
			sSubType.Enabled = subType.Enabled = subType.Items.Count > 0;
			// The percent is editable only while the increase is ticked. Save also stores it only
			// in that case.
			addToConcealAmount.Enabled = this.cbAddToConceal.Checked;
			
			// A component outfit needs a line, so the flag is disabled while the line is empty.
			this.cbComponentOutfit.Enabled = this.cbClothingLine.Text.Length > 0;
			// The exclusion list is usable only when a line is chosen and the item is a component
			// outfit.
			this.sCannotBeCombinedWith.Enabled = this.clbCannotBeCombinedWith.Enabled = this.cbComponentOutfit.Enabled && this.cbComponentOutfit.Checked;
		}
		
		/// <summary>
		/// Rebuilds the manufacturer list for the current type text. For example, type "Helmets"
		/// loads the list named "Clothing and Armor Subtypes: Helmets".
		/// </summary>
		private void UpdateSubType()
		{
			// Captured before the reload, which would otherwise lose it.
			string lastSubTypeValue = subType.Text;
			// Reloading the list clears the selection. The previous manufacturer is kept if the
			// new list holds it by exact text; otherwise the first item is selected.
			EvbeTor.SR3.Shared.Enumerations.LoadListWithEmptyValue(subType, "Clothing and Armor Subtypes: " + type.Text, true);
			int foundItem = subType.FindStringExact(lastSubTypeValue);

			if(foundItem == -1)
			{
				foundItem = 0;
			}
			
			// Setting SelectedIndex on an empty list would throw, so no selection is made when the
			// type has no subtypes.
			if(subType.Items.Count > 0)
			{
				// Setting the index raises subType_SelectedIndexChanged, which the m_loading check
				// filters out during loading.
				subType.SelectedIndex = foundItem;
			}						
		}

		// Builds an XPath string literal that is safe for any value.
		private static string ToXPathLiteral(string value)
		{
			// XPath 1.0 has no escape sequence inside a string literal, so the quote character
			// used to delimit the value must not appear in it.
			if(value.IndexOf('"') == -1)
			{
				// For example O'Neil contains no double quote, so it is returned as "O'Neil".
				return "\"" + value + "\"";
			}
			
			// For example 5" contains a double quote but no apostrophe, so it is returned as '5"'.
			if(value.IndexOf('\'') == -1)
			{
				return "'" + value + "'";
			}
			
			// When the value holds both quote kinds, split it at each double quote and join the
			// pieces with concat, quoting each double quote in single quotes. Example: a"b'c
			// becomes concat("a", '"', "b'c").
			return "concat(\"" + value.Replace("\"", "\", '\"', \"") + "\")";
		}

		// Clears list and reloads it
		private void LoadExclusionList(bool curLoadingState)
		{
			// m_loading is forced true while the list is rebuilt so that the ItemCheck events
			// raised by SetSelectedItemCollection do not mark the entry modified. The caller's
			// state is restored at the end.
			m_loading = true;
			
			// Drawing is suspended while the list is cleared and refilled, and resumed by
			// EndUpdate below.
			clbCannotBeCombinedWith.BeginUpdate();
			clbCannotBeCombinedWith.Items.Clear();
			// The query is a document-wide search for every armour whose ClothingLine has the
			// selected line and componentOutfit exactly "True". That spelling matches what
			// bool.ToString() writes in SaveClothingLine; any other casing would not be found
			// here.
			string componentOutfitQuery							= ".//" + TableHelpers.SR3Prefix + ":Armors/" + TableHelpers.SR3Prefix + ":Armor/" + TableHelpers.SR3Prefix + ":ClothingLine[@clothingLine=" + ToXPathLiteral(this.cbClothingLine.Text) + " and @componentOutfit=\"True\"]";
			// The search covers MainFrame.Current.Document with the frame's namespace manager, not
			// only the node being edited.
			System.Xml.XmlNodeList restrictions										= MainFrame.Current.Document.SelectNodes(componentOutfitQuery, MainFrame.Current.NSManager);
			
			// Each match is a ClothingLine element, and its parent is the Armor element whose name
			// is listed.
			foreach(System.Xml.XmlElement restriction in restrictions)
			{
				System.Xml.XmlElement parent = (XmlElement) restriction.ParentNode;
				
				string name = parent.GetAttribute("name");
				
				// The entry being edited is left out by a case-insensitive name match, so any
				// other entry that shares its name, in any casing, is left out as well.
				if(!name.ToLower().Equals(this.nameBookPageControl.ItemName.ToLower()))
				{
					// Names are added as found. Two other entries with the same name both appear.
					clbCannotBeCombinedWith.Items.Add(parent.GetAttribute("name"));
				}
			}
			
			// Previously stored exclusions are re-checked by name. Names no longer in the rebuilt
			// list cannot be checked, so they are dropped at the next save.
			Utils.SetSelectedItemCollection(clbCannotBeCombinedWith, m_currentExlusionList);
			
			clbCannotBeCombinedWith.EndUpdate();
			
			// The caller's state is restored here. Passing false re-enables the handlers after a
			// user-driven rebuild.
			m_loading = curLoadingState;
		}
		
		private void bAddDamage_Click(object sender, System.EventArgs e)
		{
		}

		private void bRemoveDamage_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// UpdateSubType may change the manufacturer index, which runs subType_SelectedIndexChanged
		/// too. A type change can therefore mark modified and refresh the listing twice.
		/// </summary>
		private void type_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				UpdateSubType();
				SetModified();
				
				MainFrame.Current.ReshowArmor(m_node, nameBookPageControl.ItemName, nameBookPageControl.ItemBook, this.type.Text, m_view);
			}
		}

		/// <summary>
		/// A manufacturer change refreshes the listing just as a type change does.
		/// </summary>
		private void subType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
				MainFrame.Current.ReshowArmor(m_node, nameBookPageControl.ItemName, nameBookPageControl.ItemBook, this.type.Text, m_view);
			}
		}

		/// <summary>
		/// The text handlers only mark the entry modified. Values are read from the boxes when Save
		/// runs.
		/// </summary>
		private void concealability_TextChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		private void weight_TextChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		private void cost_TextChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		private void streetIndex_TextChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		private void ballistic_TextChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		private void impact_TextChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		/// <summary>
		/// SetModified calls UpdateButtons, which enables or disables the percent box to match this
		/// checkbox.
		/// </summary>
		private void cbAddToConceal_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		/// <summary>
		/// Ticking the shield box clears the helmet and gauntlet boxes, and each of those clearings
		/// runs its own handler and marks modified again.
		/// </summary>
		private void cbShield_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
				// The shield, helmet and gauntlet boxes clear one another. Clearing raises these
				// handlers again, but a box clears the others only when it becomes ticked, so the
				// chain stops.
				if(cbShield.Checked)
					cbHelmet.Checked = cbGauntlet.Checked = false;
			}
		}

		private void cbHelmet_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
				if(cbHelmet.Checked)
					cbShield.Checked = cbGauntlet.Checked = false;
			}
		}

		private void cbGoodAgainstMeleeOnly_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		private void cbGauntlet_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
				if(cbGauntlet.Checked)
					cbShield.Checked = cbHelmet.Checked = false;
			}
		}

		private void cbNoCombatPoolLoss_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}			
		}

		private void cbCannotBeWornWithOtherArmor_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}			
		}

		private void cbHardened_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}			
		}

		/// <summary>
		/// The rebuilt list re-checks names from the stored m_currentExlusionList. Checks the user
		/// made before switching lines are replaced, not carried over.
		/// </summary>
		private void cbClothingLine_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				// m_loading is always false here, so the list is rebuilt and the flag is restored
				// to false afterwards.
				LoadExclusionList(this.m_loading);
				SetModified();
			}
		}

		/// <summary>
		/// SetModified calls UpdateButtons, which enables the exclusion list when a line is chosen
		/// and this box is ticked.
		/// </summary>
		private void cbComponentOutfit_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		/// <summary>
		/// ItemCheck is raised before the new state applies. Only the flag is set here, and Save
		/// reads the checks later.
		/// </summary>
		private void clbCannotBeCombinedWith_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		private void cbFreeResizingIncluded_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		private void cbCamouflage_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		private void cbNotSeperateForLayering_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}

		/// <summary>
		/// The designer sets a minimum of 1 and an initial value of 50. The Load handler then
		/// refills the value from the stored percent attribute.
		/// </summary>
		private void addToConcealAmount_TextChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
			{
				SetModified();
			}
		}
		#endregion
	}
}
