/*
 * Edits one NPC's attributes, pools, flags and race held in an XML element, and shows the figures
 * derived from them. The constructor fills the race list, the Load handler reads the element into
 * the controls while m_loading keeps change handlers quiet, and every later edit goes through
 * SetModified, which sets m_modified, raises Modified and calls UpdateButtons. UpdateButtons
 * recomputes totals, pools, armor and initiative and hands the three side columns to the astral,
 * decking and rigging modes, keeping each mode's dice and reaction adjustment in backing fields
 * between layouts. Save writes the controls back to the element only when m_modified is set, then
 * clears it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using EvbeTor.ReusableCode;
using EvbeTor.ReusableCode.Util;
using EvbeTor.ReusableCode.AppConfig;

using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Controls;
using EvbeTor.SR3.Shared.Tables;
using EvbeTor.SR3.Shared.Util;

namespace EvbeTor.SR3.NPCCritterRaceEditor.Views.NPCView
{
	/// <summary>
	/// Tab for the main stats of an NPC. It loads from and saves to one XML element and recomputes
	/// derived values on every edit.
	/// </summary>
	public class MainNPCInfoTab: System.Windows.Forms.UserControl, ISave
	{
		private System.Windows.Forms.GroupBox divider;
		private System.Windows.Forms.Label sBody;
		private System.Windows.Forms.Label sNatural;
		private System.Windows.Forms.Label sAltered;
		private System.Windows.Forms.Label sQuickness;
		private System.Windows.Forms.Label sStrength;
		private System.Windows.Forms.Label sIntelligence;
		private System.Windows.Forms.Label sWillpower;
		private System.Windows.Forms.Label sCharisma;
		private System.Windows.Forms.Label sEssence;
		private System.Windows.Forms.Label sMagic;
		private System.Windows.Forms.Label sReaction;
		/// <summary>
		/// The controls with an A suffix sit under the Adjustment header and range from -20 to 20;
		/// each total label shows the natural value plus this adjustment.
		/// </summary>
		private System.Windows.Forms.NumericUpDown bodyA;
		private System.Windows.Forms.NumericUpDown quicknessA;
		private System.Windows.Forms.NumericUpDown strengthA;
		private System.Windows.Forms.NumericUpDown charismaA;
		private System.Windows.Forms.NumericUpDown intelligenceA;
		private System.Windows.Forms.NumericUpDown willpowerA;
		/// <summary>
		/// Essence has two decimal places, steps by 0.01 and runs from 0 to 50; it starts at 6 and
		/// feeds both the magic figure and the spell pool.
		/// </summary>
		private System.Windows.Forms.NumericUpDown essence;
		/// <summary>
		/// Read-only label that UpdateButtons fills from essence and gear and shows only while the
		/// awakened box is checked.
		/// </summary>
		private System.Windows.Forms.Label magic;
		/// <summary>
		/// Shows reaction before the main reaction adjustment, while the reaction label shows it
		/// after.
		/// </summary>
		private System.Windows.Forms.Label reactionN;
		private System.Windows.Forms.Label sReactionMod;
		private System.Windows.Forms.Label sInitiative;
		private System.Windows.Forms.Label initiative;
		private System.Windows.Forms.Label sInitiative2;
		/// <summary>
		/// Dice count for the main initiative, 1 to 9; it is saved as it stands and takes no part
		/// in the arithmetic of UpdateButtons.
		/// </summary>
		private System.Windows.Forms.NumericUpDown initiativeDice;
		private System.Windows.Forms.Label sInitiative3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label sCombatPool;
		private System.Windows.Forms.Label combatPool;
		private System.Windows.Forms.Label astralCombatPool;
		private System.Windows.Forms.Label sAstralCombatPool;
		private System.Windows.Forms.Label controlPool;
		private System.Windows.Forms.Label sControlPool;
		private System.Windows.Forms.Label hackingPool;
		private System.Windows.Forms.Label sHackingPool;
		private System.Windows.Forms.Label spellPool;
		private System.Windows.Forms.Label sSpellPool;
		private System.Windows.Forms.Label sKarmaPool;
		private System.Windows.Forms.NumericUpDown karmaPool;
		private System.Windows.Forms.Label sProfessionalRating;
		private System.Windows.Forms.NumericUpDown professionalRating;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox cbCanAstrallyProject;
		private System.Windows.Forms.Label sBody1;
		private System.Windows.Forms.Label sQuickness1;
		private System.Windows.Forms.Label sStrength1;
		private System.Windows.Forms.Label sCharisma1;
		private System.Windows.Forms.Label sIntelligence1;
		private System.Windows.Forms.Label sWillpower1;
		private System.Windows.Forms.Label sTotal;
		/// <summary>
		/// Natural values start at 6 and have a minimum of 1; no Maximum is set, so the
		/// NumericUpDown default of 100 applies.
		/// </summary>
		private System.Windows.Forms.NumericUpDown bodyN;
		private System.Windows.Forms.NumericUpDown quicknessN;
		private System.Windows.Forms.NumericUpDown strengthN;
		private System.Windows.Forms.NumericUpDown charismaN;
		private System.Windows.Forms.NumericUpDown intelligenceN;
		private System.Windows.Forms.NumericUpDown willpowerN;
		/// <summary>
		/// Total labels, natural plus adjustment, rewritten by UpdateButtons on every refresh.
		/// </summary>
		private System.Windows.Forms.Label body;
		private System.Windows.Forms.Label quickness;
		private System.Windows.Forms.Label strength;
		private System.Windows.Forms.Label charisma;
		private System.Windows.Forms.Label intelligence;
		private System.Windows.Forms.Label willpower;
		private System.Windows.Forms.NumericUpDown reactionA;
        private System.Windows.Forms.CheckBox cbMagicianOrAdept;
        private System.Windows.Forms.CheckBox cbHasSorcerySkill;
        private System.Windows.Forms.CheckBox cbIsDecker;
        private System.Windows.Forms.CheckBox cbIsRigger;
        private System.Windows.Forms.CheckBox cbPCTemplate;
		private System.Windows.Forms.Label reaction;
        private System.Windows.Forms.Label sArmor;
        private System.Windows.Forms.Label armor;
		private System.Windows.Forms.Label sTitle1;
		private System.Windows.Forms.Label sTitle2;
		private System.Windows.Forms.Label sTitle3;
		/// <summary>
		/// Labels for side column 1; the ones ending in 2 and 3 belong to columns 2 and 3. Which
		/// mode a column shows depends on which modes are on, so UpdateButtons sets their text and
		/// visibility anew each time.
		/// </summary>
		private System.Windows.Forms.Label body1;
		private System.Windows.Forms.Label quickness1;
		private System.Windows.Forms.Label strength1;
		private System.Windows.Forms.Label charisma1;
		private System.Windows.Forms.Label intelligence1;
		private System.Windows.Forms.Label willpower1;
		private System.Windows.Forms.Label reaction1;
		private System.Windows.Forms.Label initiative1;
		private System.Windows.Forms.Label sInitiative21;
		/// <summary>
		/// The dice controls of columns 1 to 3 belong to no mode of their own; UpdateButtons points
		/// a mode's link field at one of them and copies that mode's backing value into it.
		/// </summary>
		private System.Windows.Forms.NumericUpDown initiativeDice1;
		private System.Windows.Forms.Label sInitiative11;
		private System.Windows.Forms.Label initiative2;
		private System.Windows.Forms.Label reaction2;
		private System.Windows.Forms.Label initiative3;
		private System.Windows.Forms.Label reaction3;
		private System.Windows.Forms.Label willpower2;
		private System.Windows.Forms.Label intelligence2;
		private System.Windows.Forms.Label charisma2;
		private System.Windows.Forms.Label strength2;
		private System.Windows.Forms.Label quickness2;
		private System.Windows.Forms.Label body2;
		private System.Windows.Forms.Label willpower3;
		private System.Windows.Forms.Label intelligence3;
		private System.Windows.Forms.Label charisma3;
		private System.Windows.Forms.Label strength3;
		private System.Windows.Forms.Label quickness3;
		private System.Windows.Forms.Label body3;
		private System.Windows.Forms.Label sInitiative22;
		private System.Windows.Forms.NumericUpDown initiativeDice2;
		private System.Windows.Forms.Label sInitiative12;
		private System.Windows.Forms.Label sInitiative23;
		private System.Windows.Forms.NumericUpDown initiativeDice3;
		private System.Windows.Forms.Label sInitiative13;
		private System.Windows.Forms.GroupBox groupBox3;
		/// <summary>
		/// Reaction adjustments for columns 1 to 3, shared between modes in the same way as the
		/// column dice controls.
		/// </summary>
		private System.Windows.Forms.NumericUpDown reactionA1;
		private System.Windows.Forms.NumericUpDown reactionA2;
		private System.Windows.Forms.NumericUpDown reactionA3;
		private System.Windows.Forms.Label sReactionMod1;
		private System.Windows.Forms.Label sReactionMod2;
		private System.Windows.Forms.Label sReactionMod3;
		private System.Windows.Forms.Label sRace;
		/// <summary>
		/// Sorted drop-down list, so races appear alphabetically whatever their order in the
		/// document, and only names listed here can be chosen.
		/// </summary>
		private System.Windows.Forms.ComboBox race;
		private NameBookPageControl nameBookPageControl;
		/// <summary>
		/// The NPC element being edited. Save writes attributes onto it and into its Attributes and
		/// Pools children, and UpdateButtons reads its Gear child.
		/// </summary>
		private XmlElement m_node;
		/// <summary>
		/// Passed unchanged to MainFrame.Current.ReshowNPC whenever the NPC's entry is redisplayed.
		/// </summary>
		private NPCView m_view;
		/// <summary>
		/// Links to the column control each mode holds in the current layout. They are null for a
		/// mode that is off and are rebuilt on every UpdateButtons.
		/// </summary>
		private NumericUpDown reactionDiceSNUD;
		private NumericUpDown reactionDiceRNUD;
		private NumericUpDown reactionDiceDNUD;
		private NumericUpDown reactionASNUD;
		private NumericUpDown reactionARNUD;
		private NumericUpDown reactionADNUD;

		/// <summary>
		/// InitializeComponent never assigns this, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Starts true so that the designer and load-time value changes do not count as edits. It
		/// is cleared at the end of the Load handler.
		/// </summary>
		private bool m_loading = true;

		/// <summary>
		/// Backing values for the mode columns. The dice counts start at 1 and the reaction
		/// adjustments at 0, which are the same defaults LoadAttributes uses for missing
		/// attributes.
		/// </summary>
		private decimal reactionDiceS = 1;
		private decimal reactionDiceR = 1;
		private decimal reactionDiceD = 1;
		private decimal reactionAS = 0;
		private decimal reactionAR = 0;
		private decimal reactionAD = 0;

		/// <summary>
		/// True once anything has been edited since the last Save. Save returns early without
		/// writing when this is false.
		/// </summary>
		private bool m_modified = false;

		/// <summary>
		/// The node is owned by the caller. This tab reads it on Load and writes it only in Save.
		/// LoadAttributes and LoadPools may also add empty Attributes and Pools children.
		/// </summary>
		public MainNPCInfoTab(XmlElement node, NPCView view) : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_node = node;

			// The name control gets the node before its Modified handler is attached, so setting
			// the node does not go through NameBookPageModified.
			nameBookPageControl.Node = m_node;
			nameBookPageControl.Modified += new EventHandler(NameBookPageModified);

			m_view = view;

			// The race list must be filled before Load runs, because loading selects a race from
			// it.
			LoadLists();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.nameBookPageControl = new EvbeTor.SR3.Shared.Controls.NameBookPageControl();
            this.sBody = new System.Windows.Forms.Label();
            this.divider = new System.Windows.Forms.GroupBox();
            this.sNatural = new System.Windows.Forms.Label();
            this.sAltered = new System.Windows.Forms.Label();
            this.sQuickness = new System.Windows.Forms.Label();
            this.sStrength = new System.Windows.Forms.Label();
            this.sIntelligence = new System.Windows.Forms.Label();
            this.sWillpower = new System.Windows.Forms.Label();
            this.sCharisma = new System.Windows.Forms.Label();
            this.sEssence = new System.Windows.Forms.Label();
            this.sMagic = new System.Windows.Forms.Label();
            this.sReaction = new System.Windows.Forms.Label();

            this.bodyN = new System.Windows.Forms.NumericUpDown();
            this.bodyA = new System.Windows.Forms.NumericUpDown();

            this.quicknessA = new System.Windows.Forms.NumericUpDown();
            this.quicknessN = new System.Windows.Forms.NumericUpDown();

            this.strengthA = new System.Windows.Forms.NumericUpDown();
            this.strengthN = new System.Windows.Forms.NumericUpDown();

            this.charismaA = new System.Windows.Forms.NumericUpDown();
            this.charismaN = new System.Windows.Forms.NumericUpDown();

            this.intelligenceA = new System.Windows.Forms.NumericUpDown();
            this.intelligenceN = new System.Windows.Forms.NumericUpDown();

            this.willpowerA = new System.Windows.Forms.NumericUpDown();
            this.willpowerN = new System.Windows.Forms.NumericUpDown();

            this.essence = new System.Windows.Forms.NumericUpDown();
            this.magic = new System.Windows.Forms.Label();

            this.reactionN = new System.Windows.Forms.Label();
            this.reactionA = new System.Windows.Forms.NumericUpDown();
            this.sReactionMod = new System.Windows.Forms.Label();

            this.cbMagicianOrAdept = new System.Windows.Forms.CheckBox();
            this.sInitiative = new System.Windows.Forms.Label();
            this.initiative = new System.Windows.Forms.Label();
            this.sInitiative2 = new System.Windows.Forms.Label();
            this.initiativeDice = new System.Windows.Forms.NumericUpDown();
            this.sInitiative3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.sTitle1 = new System.Windows.Forms.Label();
            this.body1 = new System.Windows.Forms.Label();
            this.quickness1 = new System.Windows.Forms.Label();
            this.strength1 = new System.Windows.Forms.Label();
            this.charisma1 = new System.Windows.Forms.Label();
            this.intelligence1 = new System.Windows.Forms.Label();
            this.willpower1 = new System.Windows.Forms.Label();
            this.sCombatPool = new System.Windows.Forms.Label();
            this.combatPool = new System.Windows.Forms.Label();
            this.astralCombatPool = new System.Windows.Forms.Label();
            this.sAstralCombatPool = new System.Windows.Forms.Label();
            this.controlPool = new System.Windows.Forms.Label();
            this.sControlPool = new System.Windows.Forms.Label();
            this.hackingPool = new System.Windows.Forms.Label();
            this.sHackingPool = new System.Windows.Forms.Label();
            this.spellPool = new System.Windows.Forms.Label();
            this.sSpellPool = new System.Windows.Forms.Label();
            this.sKarmaPool = new System.Windows.Forms.Label();
            this.karmaPool = new System.Windows.Forms.NumericUpDown();
            this.sProfessionalRating = new System.Windows.Forms.Label();
            this.professionalRating = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.reaction1 = new System.Windows.Forms.Label();
            this.initiative1 = new System.Windows.Forms.Label();
            this.sInitiative21 = new System.Windows.Forms.Label();
            this.initiativeDice1 = new System.Windows.Forms.NumericUpDown();
            this.sInitiative11 = new System.Windows.Forms.Label();
            this.cbCanAstrallyProject = new System.Windows.Forms.CheckBox();
            this.sBody1 = new System.Windows.Forms.Label();
            this.sQuickness1 = new System.Windows.Forms.Label();
            this.sStrength1 = new System.Windows.Forms.Label();
            this.sCharisma1 = new System.Windows.Forms.Label();
            this.sIntelligence1 = new System.Windows.Forms.Label();
            this.sWillpower1 = new System.Windows.Forms.Label();
            this.sTotal = new System.Windows.Forms.Label();
            this.body = new System.Windows.Forms.Label();
            this.quickness = new System.Windows.Forms.Label();
            this.strength = new System.Windows.Forms.Label();
            this.charisma = new System.Windows.Forms.Label();
            this.intelligence = new System.Windows.Forms.Label();
            this.willpower = new System.Windows.Forms.Label();
            this.cbHasSorcerySkill = new System.Windows.Forms.CheckBox();
            this.cbIsDecker = new System.Windows.Forms.CheckBox();
            this.cbIsRigger = new System.Windows.Forms.CheckBox();
            this.cbPCTemplate = new System.Windows.Forms.CheckBox();
            this.reaction = new System.Windows.Forms.Label();
            this.sArmor = new System.Windows.Forms.Label();
            this.armor = new System.Windows.Forms.Label();
            this.sInitiative22 = new System.Windows.Forms.Label();
            this.initiativeDice2 = new System.Windows.Forms.NumericUpDown();
            this.sInitiative12 = new System.Windows.Forms.Label();
            this.initiative2 = new System.Windows.Forms.Label();
            this.reaction2 = new System.Windows.Forms.Label();
            this.sInitiative23 = new System.Windows.Forms.Label();
            this.initiativeDice3 = new System.Windows.Forms.NumericUpDown();
            this.sInitiative13 = new System.Windows.Forms.Label();
            this.initiative3 = new System.Windows.Forms.Label();
            this.reaction3 = new System.Windows.Forms.Label();
            this.willpower2 = new System.Windows.Forms.Label();
            this.intelligence2 = new System.Windows.Forms.Label();
            this.charisma2 = new System.Windows.Forms.Label();
            this.strength2 = new System.Windows.Forms.Label();
            this.quickness2 = new System.Windows.Forms.Label();
            this.body2 = new System.Windows.Forms.Label();
            this.sTitle2 = new System.Windows.Forms.Label();
            this.willpower3 = new System.Windows.Forms.Label();
            this.intelligence3 = new System.Windows.Forms.Label();
            this.charisma3 = new System.Windows.Forms.Label();
            this.strength3 = new System.Windows.Forms.Label();
            this.quickness3 = new System.Windows.Forms.Label();
            this.body3 = new System.Windows.Forms.Label();
            this.sTitle3 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.sReactionMod1 = new System.Windows.Forms.Label();
            this.reactionA1 = new System.Windows.Forms.NumericUpDown();
            this.sReactionMod2 = new System.Windows.Forms.Label();
            this.reactionA2 = new System.Windows.Forms.NumericUpDown();
            this.sReactionMod3 = new System.Windows.Forms.Label();
            this.reactionA3 = new System.Windows.Forms.NumericUpDown();
            this.sRace = new System.Windows.Forms.Label();
            this.race = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.bodyN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bodyA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.quicknessA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.quicknessN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.strengthA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.strengthN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.charismaA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.charismaN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.intelligenceA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.intelligenceN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.willpowerA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.willpowerN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.essence)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeDice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.karmaPool)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.professionalRating)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeDice1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeDice2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeDice3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionA1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionA2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionA3)).BeginInit();
            this.SuspendLayout();
            // 
            // nameBookPageControl
            // 
            this.nameBookPageControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameBookPageControl.Name = "nameBookPageControl";
            this.nameBookPageControl.NewItemText = "New NPC";
            this.nameBookPageControl.Node = null;
            this.nameBookPageControl.Size = new System.Drawing.Size(624, 72);
            this.nameBookPageControl.TabIndex = 0;
            // 
            // sBody
            // 
            this.sBody.Location = new System.Drawing.Point(8, 96);
            this.sBody.Name = "sBody";
            this.sBody.Size = new System.Drawing.Size(72, 20);
            this.sBody.TabIndex = 100;
            this.sBody.Text = "Body:";
            this.sBody.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // divider
            // 
            this.divider.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.divider.Location = new System.Drawing.Point(0, 64);
            this.divider.Name = "divider";
            this.divider.Size = new System.Drawing.Size(616, 8);
            this.divider.TabIndex = 1;
            this.divider.TabStop = false;
            // 
            // sNatural
            // 
            this.sNatural.Location = new System.Drawing.Point(80, 72);
            this.sNatural.Name = "sNatural";
            this.sNatural.Size = new System.Drawing.Size(56, 20);
            this.sNatural.TabIndex = 1;
            this.sNatural.Text = "Natural";
            this.sNatural.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sAltered
            // 
            this.sAltered.Location = new System.Drawing.Point(136, 72);
            this.sAltered.Name = "sAltered";
            this.sAltered.Size = new System.Drawing.Size(64, 20);
            this.sAltered.TabIndex = 2;
            this.sAltered.Text = "Adjustment";
            this.sAltered.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sQuickness
            // 
            this.sQuickness.Location = new System.Drawing.Point(8, 120);
            this.sQuickness.Name = "sQuickness";
            this.sQuickness.Size = new System.Drawing.Size(72, 20);
            this.sQuickness.TabIndex = 200;
            this.sQuickness.Text = "Quickness:";
            this.sQuickness.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sStrength
            // 
            this.sStrength.Location = new System.Drawing.Point(8, 144);
            this.sStrength.Name = "sStrength";
            this.sStrength.Size = new System.Drawing.Size(72, 20);
            this.sStrength.TabIndex = 300;
            this.sStrength.Text = "Strength:";
            this.sStrength.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sIntelligence
            // 
            this.sIntelligence.Location = new System.Drawing.Point(8, 192);
            this.sIntelligence.Name = "sIntelligence";
            this.sIntelligence.Size = new System.Drawing.Size(72, 20);
            this.sIntelligence.TabIndex = 500;
            this.sIntelligence.Text = "Intelligence:";
            this.sIntelligence.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sWillpower
            // 
            this.sWillpower.Location = new System.Drawing.Point(8, 216);
            this.sWillpower.Name = "sWillpower";
            this.sWillpower.Size = new System.Drawing.Size(72, 20);
            this.sWillpower.TabIndex = 600;
            this.sWillpower.Text = "Willpower:";
            this.sWillpower.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sCharisma
            // 
            this.sCharisma.Location = new System.Drawing.Point(8, 168);
            this.sCharisma.Name = "sCharisma";
            this.sCharisma.Size = new System.Drawing.Size(72, 20);
            this.sCharisma.TabIndex = 400;
            this.sCharisma.Text = "Charisma:";
            this.sCharisma.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sEssence
            // 
            this.sEssence.Location = new System.Drawing.Point(8, 304);
            this.sEssence.Name = "sEssence";
            this.sEssence.Size = new System.Drawing.Size(72, 20);
            this.sEssence.TabIndex = 900;
            this.sEssence.Text = "Essence:";
            this.sEssence.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sMagic
            // 
            this.sMagic.Location = new System.Drawing.Point(8, 328);
            this.sMagic.Name = "sMagic";
            this.sMagic.Size = new System.Drawing.Size(72, 20);
            this.sMagic.TabIndex = 1000;
            this.sMagic.Text = "Magic:";
            this.sMagic.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sReaction
            // 
            this.sReaction.Location = new System.Drawing.Point(8, 256);
            this.sReaction.Name = "sReaction";
            this.sReaction.Size = new System.Drawing.Size(72, 20);
            this.sReaction.TabIndex = 700;
            this.sReaction.Text = "Reaction:";
            this.sReaction.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // bodyN
            // 
            this.bodyN.Location = new System.Drawing.Point(80, 96);
            this.bodyN.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.bodyN.Name = "bodyN";
            this.bodyN.Size = new System.Drawing.Size(48, 20);
            this.bodyN.TabIndex = 101;
            this.bodyN.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.bodyN.TextChanged += new System.EventHandler(this.bodyN_TextChanged);
            // 
            // bodyA
            // 
            this.bodyA.Location = new System.Drawing.Point(152, 96);
            this.bodyA.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.bodyA.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.bodyA.Name = "bodyA";
            this.bodyA.Size = new System.Drawing.Size(40, 20);
            this.bodyA.TabIndex = 102;
            this.bodyA.TextChanged += new System.EventHandler(this.bodyA_TextChanged);
            // 
            // quicknessA
            // 
            this.quicknessA.Location = new System.Drawing.Point(152, 120);
            this.quicknessA.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.quicknessA.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.quicknessA.Name = "quicknessA";
            this.quicknessA.Size = new System.Drawing.Size(40, 20);
            this.quicknessA.TabIndex = 202;
            this.quicknessA.TextChanged += new System.EventHandler(this.quicknessA_TextChanged);
            // 
            // quicknessN
            // 
            this.quicknessN.Location = new System.Drawing.Point(80, 120);
            this.quicknessN.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.quicknessN.Name = "quicknessN";
            this.quicknessN.Size = new System.Drawing.Size(48, 20);
            this.quicknessN.TabIndex = 201;
            this.quicknessN.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.quicknessN.TextChanged += new System.EventHandler(this.quicknessN_TextChanged);
            // 
            // strengthA
            // 
            this.strengthA.Location = new System.Drawing.Point(152, 144);
            this.strengthA.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.strengthA.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.strengthA.Name = "strengthA";
            this.strengthA.Size = new System.Drawing.Size(40, 20);
            this.strengthA.TabIndex = 302;
            this.strengthA.TextChanged += new System.EventHandler(this.strengthA_TextChanged);
            // 
            // strengthN
            // 
            this.strengthN.Location = new System.Drawing.Point(80, 144);
            this.strengthN.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.strengthN.Name = "strengthN";
            this.strengthN.Size = new System.Drawing.Size(48, 20);
            this.strengthN.TabIndex = 301;
            this.strengthN.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.strengthN.TextChanged += new System.EventHandler(this.strengthN_TextChanged);
            // 
            // charismaA
            // 
            this.charismaA.Location = new System.Drawing.Point(152, 168);
            this.charismaA.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.charismaA.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.charismaA.Name = "charismaA";
            this.charismaA.Size = new System.Drawing.Size(40, 20);
            this.charismaA.TabIndex = 402;
            this.charismaA.TextChanged += new System.EventHandler(this.charismaA_TextChanged);
            // 
            // charismaN
            // 
            this.charismaN.Location = new System.Drawing.Point(80, 168);
            this.charismaN.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.charismaN.Name = "charismaN";
            this.charismaN.Size = new System.Drawing.Size(48, 20);
            this.charismaN.TabIndex = 401;
            this.charismaN.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.charismaN.TextChanged += new System.EventHandler(this.charismaN_TextChanged);
            // 
            // intelligenceA
            // 
            this.intelligenceA.Location = new System.Drawing.Point(152, 192);
            this.intelligenceA.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.intelligenceA.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.intelligenceA.Name = "intelligenceA";
            this.intelligenceA.Size = new System.Drawing.Size(40, 20);
            this.intelligenceA.TabIndex = 502;
            this.intelligenceA.TextChanged += new System.EventHandler(this.intelligenceA_TextChanged);
            // 
            // intelligenceN
            // 
            this.intelligenceN.Location = new System.Drawing.Point(80, 192);
            this.intelligenceN.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.intelligenceN.Name = "intelligenceN";
            this.intelligenceN.Size = new System.Drawing.Size(48, 20);
            this.intelligenceN.TabIndex = 501;
            this.intelligenceN.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.intelligenceN.TextChanged += new System.EventHandler(this.intelligenceN_TextChanged);
            // 
            // willpowerA
            // 
            this.willpowerA.Location = new System.Drawing.Point(152, 216);
            this.willpowerA.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.willpowerA.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.willpowerA.Name = "willpowerA";
            this.willpowerA.Size = new System.Drawing.Size(40, 20);
            this.willpowerA.TabIndex = 602;
            this.willpowerA.TextChanged += new System.EventHandler(this.willpowerA_TextChanged);
            // 
            // willpowerN
            // 
            this.willpowerN.Location = new System.Drawing.Point(80, 216);
            this.willpowerN.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.willpowerN.Name = "willpowerN";
            this.willpowerN.Size = new System.Drawing.Size(48, 20);
            this.willpowerN.TabIndex = 601;
            this.willpowerN.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.willpowerN.TextChanged += new System.EventHandler(this.willpowerN_TextChanged);
            // 
            // essence
            // 
            this.essence.DecimalPlaces = 2;
            this.essence.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.essence.Location = new System.Drawing.Point(80, 304);
            this.essence.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.essence.Name = "essence";
            this.essence.Size = new System.Drawing.Size(56, 20);
            this.essence.TabIndex = 901;
            this.essence.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.essence.TextChanged += new System.EventHandler(this.essence_TextChanged);
            // 
            // magic
            // 
            this.magic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.magic.Location = new System.Drawing.Point(80, 328);
            this.magic.Name = "magic";
            this.magic.Size = new System.Drawing.Size(32, 20);
            this.magic.TabIndex = 1001;
            this.magic.Text = "120";
            this.magic.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // reactionN
            // 
            this.reactionN.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.reactionN.Location = new System.Drawing.Point(80, 256);
            this.reactionN.Name = "reactionN";
            this.reactionN.Size = new System.Drawing.Size(32, 20);
            this.reactionN.TabIndex = 701;
            this.reactionN.Text = "120";
            this.reactionN.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // reactionA
            // 
            this.reactionA.Location = new System.Drawing.Point(152, 256);
            this.reactionA.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.reactionA.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.reactionA.Name = "reactionA";
            this.reactionA.Size = new System.Drawing.Size(40, 20);
            this.reactionA.TabIndex = 703;
            this.reactionA.TextChanged += new System.EventHandler(this.reactionMod_TextChanged);
            // 
            // sReactionMod
            // 
            this.sReactionMod.Location = new System.Drawing.Point(128, 256);
            this.sReactionMod.Name = "sReactionMod";
            this.sReactionMod.Size = new System.Drawing.Size(24, 20);
            this.sReactionMod.TabIndex = 702;
            this.sReactionMod.Text = "+/-";
            this.sReactionMod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbMagicianOrAdept
            // 
            this.cbMagicianOrAdept.Location = new System.Drawing.Point(152, 328);
            this.cbMagicianOrAdept.Name = "cbMagicianOrAdept";
            this.cbMagicianOrAdept.Size = new System.Drawing.Size(88, 20);
            this.cbMagicianOrAdept.TabIndex = 1002;
            this.cbMagicianOrAdept.Text = "Is awakened";
            this.cbMagicianOrAdept.CheckedChanged += new System.EventHandler(this.cbMagicianOrAdept_CheckedChanged);
            // 
            // sInitiative
            // 
            this.sInitiative.Location = new System.Drawing.Point(8, 280);
            this.sInitiative.Name = "sInitiative";
            this.sInitiative.Size = new System.Drawing.Size(72, 20);
            this.sInitiative.TabIndex = 800;
            this.sInitiative.Text = "Initiative:";
            this.sInitiative.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // initiative
            // 
            this.initiative.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.initiative.Location = new System.Drawing.Point(200, 280);
            this.initiative.Name = "initiative";
            this.initiative.Size = new System.Drawing.Size(32, 20);
            this.initiative.TabIndex = 801;
            this.initiative.Text = "120";
            this.initiative.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sInitiative2
            // 
            this.sInitiative2.Location = new System.Drawing.Point(232, 280);
            this.sInitiative2.Name = "sInitiative2";
            this.sInitiative2.Size = new System.Drawing.Size(8, 20);
            this.sInitiative2.TabIndex = 802;
            this.sInitiative2.Text = "+";
            this.sInitiative2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // initiativeDice
            // 
            this.initiativeDice.Location = new System.Drawing.Point(240, 280);
            this.initiativeDice.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.initiativeDice.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.initiativeDice.Name = "initiativeDice";
            this.initiativeDice.Size = new System.Drawing.Size(32, 20);
            this.initiativeDice.TabIndex = 803;
            this.initiativeDice.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.initiativeDice.TextChanged += new System.EventHandler(this.initiativeDice_TextChanged);
            // 
            // sInitiative3
            // 
            this.sInitiative3.Location = new System.Drawing.Point(272, 280);
            this.sInitiative3.Name = "sInitiative3";
            this.sInitiative3.Size = new System.Drawing.Size(24, 20);
            this.sInitiative3.TabIndex = 804;
            this.sInitiative3.Text = "D6";
            this.sInitiative3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(0, 240);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(616, 8);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // sTitle1
            // 
            this.sTitle1.Location = new System.Drawing.Point(288, 72);
            this.sTitle1.Name = "sTitle1";
            this.sTitle1.Size = new System.Drawing.Size(48, 20);
            this.sTitle1.TabIndex = 3;
            this.sTitle1.Text = "#1";
            this.sTitle1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // body1
            // 
            this.body1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.body1.Location = new System.Drawing.Point(296, 96);
            this.body1.Name = "body1";
            this.body1.Size = new System.Drawing.Size(32, 20);
            this.body1.TabIndex = 3;
            this.body1.Text = "120";
            this.body1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // quickness1
            // 
            this.quickness1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.quickness1.Location = new System.Drawing.Point(296, 120);
            this.quickness1.Name = "quickness1";
            this.quickness1.Size = new System.Drawing.Size(32, 20);
            this.quickness1.TabIndex = 3;
            this.quickness1.Text = "120";
            this.quickness1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // strength1
            // 
            this.strength1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.strength1.Location = new System.Drawing.Point(296, 144);
            this.strength1.Name = "strength1";
            this.strength1.Size = new System.Drawing.Size(32, 20);
            this.strength1.TabIndex = 3;
            this.strength1.Text = "120";
            this.strength1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // charisma1
            // 
            this.charisma1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.charisma1.Location = new System.Drawing.Point(296, 168);
            this.charisma1.Name = "charisma1";
            this.charisma1.Size = new System.Drawing.Size(32, 20);
            this.charisma1.TabIndex = 3;
            this.charisma1.Text = "120";
            this.charisma1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // intelligence1
            // 
            this.intelligence1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.intelligence1.Location = new System.Drawing.Point(296, 192);
            this.intelligence1.Name = "intelligence1";
            this.intelligence1.Size = new System.Drawing.Size(32, 20);
            this.intelligence1.TabIndex = 3;
            this.intelligence1.Text = "120";
            this.intelligence1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // willpower1
            // 
            this.willpower1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.willpower1.Location = new System.Drawing.Point(296, 216);
            this.willpower1.Name = "willpower1";
            this.willpower1.Size = new System.Drawing.Size(32, 20);
            this.willpower1.TabIndex = 3;
            this.willpower1.Text = "120";
            this.willpower1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sCombatPool
            // 
            this.sCombatPool.Location = new System.Drawing.Point(8, 416);
            this.sCombatPool.Name = "sCombatPool";
            this.sCombatPool.Size = new System.Drawing.Size(112, 20);
            this.sCombatPool.TabIndex = 2000;
            this.sCombatPool.Text = "Combat Pool:";
            this.sCombatPool.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // combatPool
            // 
            this.combatPool.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.combatPool.Location = new System.Drawing.Point(120, 416);
            this.combatPool.Name = "combatPool";
            this.combatPool.Size = new System.Drawing.Size(40, 20);
            this.combatPool.TabIndex = 2001;
            this.combatPool.Text = "120";
            this.combatPool.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // astralCombatPool
            // 
            this.astralCombatPool.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.astralCombatPool.Location = new System.Drawing.Point(120, 488);
            this.astralCombatPool.Name = "astralCombatPool";
            this.astralCombatPool.Size = new System.Drawing.Size(40, 20);
            this.astralCombatPool.TabIndex = 2171;
            this.astralCombatPool.Text = "120";
            this.astralCombatPool.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sAstralCombatPool
            // 
            this.sAstralCombatPool.Location = new System.Drawing.Point(8, 488);
            this.sAstralCombatPool.Name = "sAstralCombatPool";
            this.sAstralCombatPool.Size = new System.Drawing.Size(112, 20);
            this.sAstralCombatPool.TabIndex = 2170;
            this.sAstralCombatPool.Text = "Astral Combat Pool:";
            this.sAstralCombatPool.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // controlPool
            // 
            this.controlPool.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.controlPool.Location = new System.Drawing.Point(120, 440);
            this.controlPool.Name = "controlPool";
            this.controlPool.Size = new System.Drawing.Size(40, 20);
            this.controlPool.TabIndex = 2101;
            this.controlPool.Text = "120";
            this.controlPool.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sControlPool
            // 
            this.sControlPool.Location = new System.Drawing.Point(8, 440);
            this.sControlPool.Name = "sControlPool";
            this.sControlPool.Size = new System.Drawing.Size(112, 20);
            this.sControlPool.TabIndex = 2100;
            this.sControlPool.Text = "Control Pool:";
            this.sControlPool.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // hackingPool
            // 
            this.hackingPool.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.hackingPool.Location = new System.Drawing.Point(120, 464);
            this.hackingPool.Name = "hackingPool";
            this.hackingPool.Size = new System.Drawing.Size(40, 20);
            this.hackingPool.TabIndex = 2151;
            this.hackingPool.Text = "120";
            this.hackingPool.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sHackingPool
            // 
            this.sHackingPool.Location = new System.Drawing.Point(8, 464);
            this.sHackingPool.Name = "sHackingPool";
            this.sHackingPool.Size = new System.Drawing.Size(112, 20);
            this.sHackingPool.TabIndex = 2150;
            this.sHackingPool.Text = "Hacking Pool:";
            this.sHackingPool.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // spellPool
            // 
            this.spellPool.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.spellPool.Location = new System.Drawing.Point(120, 512);
            this.spellPool.Name = "spellPool";
            this.spellPool.Size = new System.Drawing.Size(40, 20);
            this.spellPool.TabIndex = 2201;
            this.spellPool.Text = "120";
            this.spellPool.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sSpellPool
            // 
            this.sSpellPool.Location = new System.Drawing.Point(8, 512);
            this.sSpellPool.Name = "sSpellPool";
            this.sSpellPool.Size = new System.Drawing.Size(112, 20);
            this.sSpellPool.TabIndex = 2200;
            this.sSpellPool.Text = "Spell Pool:";
            this.sSpellPool.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sKarmaPool
            // 
            this.sKarmaPool.Location = new System.Drawing.Point(8, 368);
            this.sKarmaPool.Name = "sKarmaPool";
            this.sKarmaPool.Size = new System.Drawing.Size(112, 20);
            this.sKarmaPool.TabIndex = 1100;
            this.sKarmaPool.Text = "Karma Pool:";
            this.sKarmaPool.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // karmaPool
            // 
            this.karmaPool.Location = new System.Drawing.Point(120, 368);
            this.karmaPool.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.karmaPool.Name = "karmaPool";
            this.karmaPool.Size = new System.Drawing.Size(40, 20);
            this.karmaPool.TabIndex = 1101;
            this.karmaPool.TextChanged += new System.EventHandler(this.karmaPool_TextChanged);
            // 
            // sProfessionalRating
            // 
            this.sProfessionalRating.Location = new System.Drawing.Point(8, 392);
            this.sProfessionalRating.Name = "sProfessionalRating";
            this.sProfessionalRating.Size = new System.Drawing.Size(112, 20);
            this.sProfessionalRating.TabIndex = 1200;
            this.sProfessionalRating.Text = "Professional Rating:";
            this.sProfessionalRating.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // professionalRating
            // 
            this.professionalRating.Location = new System.Drawing.Point(120, 392);
            this.professionalRating.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.professionalRating.Name = "professionalRating";
            this.professionalRating.Size = new System.Drawing.Size(40, 20);
            this.professionalRating.TabIndex = 1201;
            this.professionalRating.TextChanged += new System.EventHandler(this.professionalRating_TextChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Location = new System.Drawing.Point(0, 352);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(616, 8);
            this.groupBox2.TabIndex = 3000;
            this.groupBox2.TabStop = false;
            // 
            // reaction1
            // 
            this.reaction1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.reaction1.Location = new System.Drawing.Point(296, 256);
            this.reaction1.Name = "reaction1";
            this.reaction1.Size = new System.Drawing.Size(32, 20);
            this.reaction1.TabIndex = 3;
            this.reaction1.Text = "120";
            this.reaction1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // initiative1
            // 
            this.initiative1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.initiative1.Location = new System.Drawing.Point(296, 280);
            this.initiative1.Name = "initiative1";
            this.initiative1.Size = new System.Drawing.Size(32, 20);
            this.initiative1.TabIndex = 805;
            this.initiative1.Text = "120";
            this.initiative1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sInitiative21
            // 
            this.sInitiative21.Location = new System.Drawing.Point(368, 280);
            this.sInitiative21.Name = "sInitiative21";
            this.sInitiative21.Size = new System.Drawing.Size(24, 20);
            this.sInitiative21.TabIndex = 808;
            this.sInitiative21.Text = "D6";
            this.sInitiative21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // initiativeDice1
            // 
            this.initiativeDice1.Location = new System.Drawing.Point(336, 280);
            this.initiativeDice1.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.initiativeDice1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.initiativeDice1.Name = "initiativeDice1";
            this.initiativeDice1.Size = new System.Drawing.Size(32, 20);
            this.initiativeDice1.TabIndex = 807;
            this.initiativeDice1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.initiativeDice1.TextChanged += new System.EventHandler(this.initiativeDiceS_TextChanged);
            // 
            // sInitiative11
            // 
            this.sInitiative11.Location = new System.Drawing.Point(328, 280);
            this.sInitiative11.Name = "sInitiative11";
            this.sInitiative11.Size = new System.Drawing.Size(8, 20);
            this.sInitiative11.TabIndex = 806;
            this.sInitiative11.Text = "+";
            this.sInitiative11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbCanAstrallyProject
            // 
            this.cbCanAstrallyProject.Location = new System.Drawing.Point(368, 328);
            this.cbCanAstrallyProject.Name = "cbCanAstrallyProject";
            this.cbCanAstrallyProject.Size = new System.Drawing.Size(120, 20);
            this.cbCanAstrallyProject.TabIndex = 1004;
            this.cbCanAstrallyProject.Text = "Can astrally project";
            this.cbCanAstrallyProject.CheckedChanged += new System.EventHandler(this.cbCanAstrallyProject_CheckedChanged);
            // 
            // sBody1
            // 
            this.sBody1.Location = new System.Drawing.Point(128, 96);
            this.sBody1.Name = "sBody1";
            this.sBody1.Size = new System.Drawing.Size(24, 20);
            this.sBody1.TabIndex = 101;
            this.sBody1.Text = "+/-";
            this.sBody1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sQuickness1
            // 
            this.sQuickness1.Location = new System.Drawing.Point(128, 120);
            this.sQuickness1.Name = "sQuickness1";
            this.sQuickness1.Size = new System.Drawing.Size(24, 20);
            this.sQuickness1.TabIndex = 201;
            this.sQuickness1.Text = "+/-";
            this.sQuickness1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sStrength1
            // 
            this.sStrength1.Location = new System.Drawing.Point(128, 144);
            this.sStrength1.Name = "sStrength1";
            this.sStrength1.Size = new System.Drawing.Size(24, 20);
            this.sStrength1.TabIndex = 301;
            this.sStrength1.Text = "+/-";
            this.sStrength1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sCharisma1
            // 
            this.sCharisma1.Location = new System.Drawing.Point(128, 168);
            this.sCharisma1.Name = "sCharisma1";
            this.sCharisma1.Size = new System.Drawing.Size(24, 20);
            this.sCharisma1.TabIndex = 401;
            this.sCharisma1.Text = "+/-";
            this.sCharisma1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sIntelligence1
            // 
            this.sIntelligence1.Location = new System.Drawing.Point(128, 192);
            this.sIntelligence1.Name = "sIntelligence1";
            this.sIntelligence1.Size = new System.Drawing.Size(24, 20);
            this.sIntelligence1.TabIndex = 501;
            this.sIntelligence1.Text = "+/-";
            this.sIntelligence1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sWillpower1
            // 
            this.sWillpower1.Location = new System.Drawing.Point(128, 216);
            this.sWillpower1.Name = "sWillpower1";
            this.sWillpower1.Size = new System.Drawing.Size(24, 20);
            this.sWillpower1.TabIndex = 601;
            this.sWillpower1.Text = "+/-";
            this.sWillpower1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sTotal
            // 
            this.sTotal.Location = new System.Drawing.Point(200, 72);
            this.sTotal.Name = "sTotal";
            this.sTotal.Size = new System.Drawing.Size(32, 20);
            this.sTotal.TabIndex = 3;
            this.sTotal.Text = "Total";
            this.sTotal.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // body
            // 
            this.body.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.body.Location = new System.Drawing.Point(200, 96);
            this.body.Name = "body";
            this.body.Size = new System.Drawing.Size(32, 20);
            this.body.TabIndex = 103;
            this.body.Text = "120";
            this.body.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // quickness
            // 
            this.quickness.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.quickness.Location = new System.Drawing.Point(200, 120);
            this.quickness.Name = "quickness";
            this.quickness.Size = new System.Drawing.Size(32, 20);
            this.quickness.TabIndex = 203;
            this.quickness.Text = "120";
            this.quickness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // strength
            // 
            this.strength.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.strength.Location = new System.Drawing.Point(200, 144);
            this.strength.Name = "strength";
            this.strength.Size = new System.Drawing.Size(32, 20);
            this.strength.TabIndex = 303;
            this.strength.Text = "120";
            this.strength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // charisma
            // 
            this.charisma.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.charisma.Location = new System.Drawing.Point(200, 168);
            this.charisma.Name = "charisma";
            this.charisma.Size = new System.Drawing.Size(32, 20);
            this.charisma.TabIndex = 403;
            this.charisma.Text = "120";
            this.charisma.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // intelligence
            // 
            this.intelligence.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.intelligence.Location = new System.Drawing.Point(200, 192);
            this.intelligence.Name = "intelligence";
            this.intelligence.Size = new System.Drawing.Size(32, 20);
            this.intelligence.TabIndex = 503;
            this.intelligence.Text = "120";
            this.intelligence.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // willpower
            // 
            this.willpower.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.willpower.Location = new System.Drawing.Point(200, 216);
            this.willpower.Name = "willpower";
            this.willpower.Size = new System.Drawing.Size(32, 20);
            this.willpower.TabIndex = 603;
            this.willpower.Text = "120";
            this.willpower.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbHasSorcerySkill
            // 
            this.cbHasSorcerySkill.Location = new System.Drawing.Point(248, 328);
            this.cbHasSorcerySkill.Name = "cbHasSorcerySkill";
            this.cbHasSorcerySkill.Size = new System.Drawing.Size(112, 20);
            this.cbHasSorcerySkill.TabIndex = 1003;
            this.cbHasSorcerySkill.Text = "Has sorcery skill";
            this.cbHasSorcerySkill.CheckedChanged += new System.EventHandler(this.cbHasSorcerySkill_CheckedChanged);
            // 
            // cbIsDecker
            // 
            this.cbIsDecker.Location = new System.Drawing.Point(8, 552);
            this.cbIsDecker.Name = "cbIsDecker";
            this.cbIsDecker.Size = new System.Drawing.Size(80, 16);
            this.cbIsDecker.TabIndex = 7000;
            this.cbIsDecker.Text = "Is a decker";
            this.cbIsDecker.CheckedChanged += new System.EventHandler(this.cbIsDecker_CheckedChanged);
            // 
            // cbIsRigger
            // 
            this.cbIsRigger.Location = new System.Drawing.Point(8, 576);
            this.cbIsRigger.Name = "cbIsRigger";
            this.cbIsRigger.Size = new System.Drawing.Size(80, 16);
            this.cbIsRigger.TabIndex = 7010;
            this.cbIsRigger.Text = "Is a rigger";
            this.cbIsRigger.CheckedChanged += new System.EventHandler(this.cbIsRigger_CheckedChanged);
            // 
            // cbPCTemplate
            // 
            this.cbPCTemplate.Location = new System.Drawing.Point(200, 552);
            this.cbPCTemplate.Name = "cbPCTemplate";
            this.cbPCTemplate.Size = new System.Drawing.Size(136, 32);
            this.cbPCTemplate.TabIndex = 8000;
            this.cbPCTemplate.Text = "Can be used as a PC starting template";
            this.cbPCTemplate.CheckedChanged += new System.EventHandler(this.cbPCTemplate_CheckedChanged);
            // 
            // reaction
            // 
            this.reaction.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.reaction.Location = new System.Drawing.Point(200, 256);
            this.reaction.Name = "reaction";
            this.reaction.Size = new System.Drawing.Size(32, 20);
            this.reaction.TabIndex = 703;
            this.reaction.Text = "120";
            this.reaction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sArmor
            // 
            this.sArmor.Location = new System.Drawing.Point(200, 368);
            this.sArmor.Name = "sArmor";
            this.sArmor.Size = new System.Drawing.Size(64, 20);
            this.sArmor.TabIndex = 6000;
            this.sArmor.Text = "Armor (B/I):";
            this.sArmor.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // armor
            // 
            this.armor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.armor.Location = new System.Drawing.Point(264, 368);
            this.armor.Name = "armor";
            this.armor.Size = new System.Drawing.Size(128, 20);
            this.armor.TabIndex = 6001;
            this.armor.Text = "0/0";
            this.armor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sInitiative22
            // 
            this.sInitiative22.Location = new System.Drawing.Point(472, 280);
            this.sInitiative22.Name = "sInitiative22";
            this.sInitiative22.Size = new System.Drawing.Size(24, 20);
            this.sInitiative22.TabIndex = 811;
            this.sInitiative22.Text = "D6";
            this.sInitiative22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // initiativeDice2
            // 
            this.initiativeDice2.Location = new System.Drawing.Point(440, 280);
            this.initiativeDice2.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.initiativeDice2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.initiativeDice2.Name = "initiativeDice2";
            this.initiativeDice2.Size = new System.Drawing.Size(32, 20);
            this.initiativeDice2.TabIndex = 810;
            this.initiativeDice2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.initiativeDice2.TextChanged += new System.EventHandler(this.initiativeDice2_TextChanged);
            // 
            // sInitiative12
            // 
            this.sInitiative12.Location = new System.Drawing.Point(432, 280);
            this.sInitiative12.Name = "sInitiative12";
            this.sInitiative12.Size = new System.Drawing.Size(8, 20);
            this.sInitiative12.TabIndex = 809;
            this.sInitiative12.Text = "+";
            this.sInitiative12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // initiative2
            // 
            this.initiative2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.initiative2.Location = new System.Drawing.Point(400, 280);
            this.initiative2.Name = "initiative2";
            this.initiative2.Size = new System.Drawing.Size(32, 20);
            this.initiative2.TabIndex = 808;
            this.initiative2.Text = "120";
            this.initiative2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // reaction2
            // 
            this.reaction2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.reaction2.Location = new System.Drawing.Point(400, 256);
            this.reaction2.Name = "reaction2";
            this.reaction2.Size = new System.Drawing.Size(32, 20);
            this.reaction2.TabIndex = 3;
            this.reaction2.Text = "120";
            this.reaction2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sInitiative23
            // 
            this.sInitiative23.Location = new System.Drawing.Point(576, 280);
            this.sInitiative23.Name = "sInitiative23";
            this.sInitiative23.Size = new System.Drawing.Size(24, 20);
            this.sInitiative23.TabIndex = 815;
            this.sInitiative23.Text = "D6";
            this.sInitiative23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // initiativeDice3
            // 
            this.initiativeDice3.Location = new System.Drawing.Point(544, 280);
            this.initiativeDice3.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.initiativeDice3.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.initiativeDice3.Name = "initiativeDice3";
            this.initiativeDice3.Size = new System.Drawing.Size(32, 20);
            this.initiativeDice3.TabIndex = 814;
            this.initiativeDice3.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.initiativeDice3.TextChanged += new System.EventHandler(this.initiativeDice3_TextChanged);
            // 
            // sInitiative13
            // 
            this.sInitiative13.Location = new System.Drawing.Point(536, 280);
            this.sInitiative13.Name = "sInitiative13";
            this.sInitiative13.Size = new System.Drawing.Size(8, 20);
            this.sInitiative13.TabIndex = 813;
            this.sInitiative13.Text = "+";
            this.sInitiative13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // initiative3
            // 
            this.initiative3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.initiative3.Location = new System.Drawing.Point(504, 280);
            this.initiative3.Name = "initiative3";
            this.initiative3.Size = new System.Drawing.Size(32, 20);
            this.initiative3.TabIndex = 812;
            this.initiative3.Text = "120";
            this.initiative3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // reaction3
            // 
            this.reaction3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.reaction3.Location = new System.Drawing.Point(504, 256);
            this.reaction3.Name = "reaction3";
            this.reaction3.Size = new System.Drawing.Size(32, 20);
            this.reaction3.TabIndex = 3;
            this.reaction3.Text = "120";
            this.reaction3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // willpower2
            // 
            this.willpower2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.willpower2.Location = new System.Drawing.Point(400, 216);
            this.willpower2.Name = "willpower2";
            this.willpower2.Size = new System.Drawing.Size(32, 20);
            this.willpower2.TabIndex = 3;
            this.willpower2.Text = "120";
            this.willpower2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // intelligence2
            // 
            this.intelligence2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.intelligence2.Location = new System.Drawing.Point(400, 192);
            this.intelligence2.Name = "intelligence2";
            this.intelligence2.Size = new System.Drawing.Size(32, 20);
            this.intelligence2.TabIndex = 3;
            this.intelligence2.Text = "120";
            this.intelligence2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // charisma2
            // 
            this.charisma2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.charisma2.Location = new System.Drawing.Point(400, 168);
            this.charisma2.Name = "charisma2";
            this.charisma2.Size = new System.Drawing.Size(32, 20);
            this.charisma2.TabIndex = 3;
            this.charisma2.Text = "120";
            this.charisma2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // strength2
            // 
            this.strength2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.strength2.Location = new System.Drawing.Point(400, 144);
            this.strength2.Name = "strength2";
            this.strength2.Size = new System.Drawing.Size(32, 20);
            this.strength2.TabIndex = 3;
            this.strength2.Text = "120";
            this.strength2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // quickness2
            // 
            this.quickness2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.quickness2.Location = new System.Drawing.Point(400, 120);
            this.quickness2.Name = "quickness2";
            this.quickness2.Size = new System.Drawing.Size(32, 20);
            this.quickness2.TabIndex = 3;
            this.quickness2.Text = "120";
            this.quickness2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // body2
            // 
            this.body2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.body2.Location = new System.Drawing.Point(400, 96);
            this.body2.Name = "body2";
            this.body2.Size = new System.Drawing.Size(32, 20);
            this.body2.TabIndex = 3;
            this.body2.Text = "120";
            this.body2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sTitle2
            // 
            this.sTitle2.Location = new System.Drawing.Point(392, 72);
            this.sTitle2.Name = "sTitle2";
            this.sTitle2.Size = new System.Drawing.Size(48, 20);
            this.sTitle2.TabIndex = 3;
            this.sTitle2.Text = "#2";
            this.sTitle2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // willpower3
            // 
            this.willpower3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.willpower3.Location = new System.Drawing.Point(504, 216);
            this.willpower3.Name = "willpower3";
            this.willpower3.Size = new System.Drawing.Size(32, 20);
            this.willpower3.TabIndex = 3;
            this.willpower3.Text = "120";
            this.willpower3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // intelligence3
            // 
            this.intelligence3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.intelligence3.Location = new System.Drawing.Point(504, 192);
            this.intelligence3.Name = "intelligence3";
            this.intelligence3.Size = new System.Drawing.Size(32, 20);
            this.intelligence3.TabIndex = 3;
            this.intelligence3.Text = "120";
            this.intelligence3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // charisma3
            // 
            this.charisma3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.charisma3.Location = new System.Drawing.Point(504, 168);
            this.charisma3.Name = "charisma3";
            this.charisma3.Size = new System.Drawing.Size(32, 20);
            this.charisma3.TabIndex = 3;
            this.charisma3.Text = "120";
            this.charisma3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // strength3
            // 
            this.strength3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.strength3.Location = new System.Drawing.Point(504, 144);
            this.strength3.Name = "strength3";
            this.strength3.Size = new System.Drawing.Size(32, 20);
            this.strength3.TabIndex = 3;
            this.strength3.Text = "120";
            this.strength3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // quickness3
            // 
            this.quickness3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.quickness3.Location = new System.Drawing.Point(504, 120);
            this.quickness3.Name = "quickness3";
            this.quickness3.Size = new System.Drawing.Size(32, 20);
            this.quickness3.TabIndex = 3;
            this.quickness3.Text = "120";
            this.quickness3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // body3
            // 
            this.body3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.body3.Location = new System.Drawing.Point(504, 96);
            this.body3.Name = "body3";
            this.body3.Size = new System.Drawing.Size(32, 20);
            this.body3.TabIndex = 3;
            this.body3.Text = "120";
            this.body3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sTitle3
            // 
            this.sTitle3.Location = new System.Drawing.Point(496, 72);
            this.sTitle3.Name = "sTitle3";
            this.sTitle3.Size = new System.Drawing.Size(48, 20);
            this.sTitle3.TabIndex = 3;
            this.sTitle3.Text = "#3";
            this.sTitle3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Location = new System.Drawing.Point(0, 536);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(616, 8);
            this.groupBox3.TabIndex = 6002;
            this.groupBox3.TabStop = false;
            // 
            // sReactionMod1
            // 
            this.sReactionMod1.Location = new System.Drawing.Point(328, 256);
            this.sReactionMod1.Name = "sReactionMod1";
            this.sReactionMod1.Size = new System.Drawing.Size(24, 20);
            this.sReactionMod1.TabIndex = 3;
            this.sReactionMod1.Text = "+/-";
            this.sReactionMod1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // reactionA1
            // 
            this.reactionA1.Location = new System.Drawing.Point(352, 256);
            this.reactionA1.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.reactionA1.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.reactionA1.Name = "reactionA1";
            this.reactionA1.Size = new System.Drawing.Size(40, 20);
            this.reactionA1.TabIndex = 704;
            this.reactionA1.TextChanged += new System.EventHandler(this.reactionA1_TextChanged);
            // 
            // sReactionMod2
            // 
            this.sReactionMod2.Location = new System.Drawing.Point(432, 256);
            this.sReactionMod2.Name = "sReactionMod2";
            this.sReactionMod2.Size = new System.Drawing.Size(24, 20);
            this.sReactionMod2.TabIndex = 3;
            this.sReactionMod2.Text = "+/-";
            this.sReactionMod2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // reactionA2
            // 
            this.reactionA2.Location = new System.Drawing.Point(456, 256);
            this.reactionA2.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.reactionA2.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.reactionA2.Name = "reactionA2";
            this.reactionA2.Size = new System.Drawing.Size(40, 20);
            this.reactionA2.TabIndex = 705;
            this.reactionA2.TextChanged += new System.EventHandler(this.reactionA2_TextChanged);
            // 
            // sReactionMod3
            // 
            this.sReactionMod3.Location = new System.Drawing.Point(536, 256);
            this.sReactionMod3.Name = "sReactionMod3";
            this.sReactionMod3.Size = new System.Drawing.Size(24, 20);
            this.sReactionMod3.TabIndex = 3;
            this.sReactionMod3.Text = "+/-";
            this.sReactionMod3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // reactionA3
            // 
            this.reactionA3.Location = new System.Drawing.Point(560, 256);
            this.reactionA3.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.reactionA3.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.reactionA3.Name = "reactionA3";
            this.reactionA3.Size = new System.Drawing.Size(40, 20);
            this.reactionA3.TabIndex = 706;
            this.reactionA3.TextChanged += new System.EventHandler(this.reactionA3_TextChanged);
            // 
            // sRace
            // 
            this.sRace.Location = new System.Drawing.Point(200, 392);
            this.sRace.Name = "sRace";
            this.sRace.Size = new System.Drawing.Size(64, 20);
            this.sRace.TabIndex = 6100;
            this.sRace.Text = "Race:";
            this.sRace.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // race
            // 
            this.race.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.race.Location = new System.Drawing.Point(264, 392);
            this.race.MaxDropDownItems = 20;
            this.race.Name = "race";
            this.race.Size = new System.Drawing.Size(128, 21);
            this.race.Sorted = true;
            this.race.TabIndex = 6101;
            this.race.SelectedIndexChanged += new System.EventHandler(this.race_SelectedIndexChanged);
            // 
            // MainNPCInfoTab
            // 
            this.AutoScroll = true;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.race,
            this.sRace,
            this.sReactionMod3,
            this.reactionA3,
            this.sReactionMod2,
            this.reactionA2,
            this.sReactionMod1,
            this.reactionA1,
            this.groupBox3,
            this.willpower3,
            this.intelligence3,
            this.charisma3,
            this.strength3,
            this.quickness3,
            this.body3,
            this.sTitle3,
            this.willpower2,
            this.intelligence2,
            this.charisma2,
            this.strength2,
            this.quickness2,
            this.body2,
            this.sTitle2,
            this.sInitiative23,
            this.initiativeDice3,
            this.sInitiative13,
            this.initiative3,
            this.reaction3,
            this.sInitiative22,
            this.initiativeDice2,
            this.sInitiative12,
            this.initiative2,
            this.reaction2,
            this.armor,
            this.sArmor,
            this.reaction,
            this.cbPCTemplate,
            this.cbIsRigger,
            this.cbIsDecker,
            this.cbHasSorcerySkill,
            this.willpower,
            this.intelligence,
            this.charisma,
            this.strength,
            this.quickness,
            this.body,
            this.sTotal,
            this.sWillpower1,
            this.sIntelligence1,
            this.sCharisma1,
            this.sStrength1,
            this.sQuickness1,
            this.sBody1,
            this.cbCanAstrallyProject,
            this.sInitiative21,
            this.initiativeDice1,
            this.sInitiative11,
            this.initiative1,
            this.reaction1,
            this.groupBox2,
            this.professionalRating,
            this.sProfessionalRating,
            this.karmaPool,
            this.sKarmaPool,
            this.spellPool,
            this.sSpellPool,
            this.hackingPool,
            this.sHackingPool,
            this.controlPool,
            this.sControlPool,
            this.astralCombatPool,
            this.sAstralCombatPool,
            this.combatPool,
            this.sCombatPool,
            this.willpower1,
            this.intelligence1,
            this.charisma1,
            this.strength1,
            this.quickness1,
            this.body1,
            this.sTitle1,
            this.groupBox1,
            this.sInitiative3,
            this.initiativeDice,
            this.sInitiative2,
            this.initiative,
            this.sInitiative,
            this.cbMagicianOrAdept,
            this.sReactionMod,
            this.reactionA,
            this.reactionN,
            this.magic,
            this.essence,
            this.willpowerA,
            this.willpowerN,
            this.intelligenceA,
            this.intelligenceN,
            this.charismaA,
            this.charismaN,
            this.strengthA,
            this.strengthN,
            this.quicknessA,
            this.quicknessN,
            this.bodyA,
            this.bodyN,
            this.sReaction,
            this.sMagic,
            this.sEssence,
            this.sCharisma,
            this.sWillpower,
            this.sIntelligence,
            this.sStrength,
            this.sQuickness,
            this.sAltered,
            this.sNatural,
            this.divider,
            this.sBody,
            this.nameBookPageControl});
            this.Name = "MainNPCInfoTab";
            this.Size = new System.Drawing.Size(624, 608);
            this.VisibleChanged += new System.EventHandler(this.MainNPCInfoTab_VisibleChanged);
            this.Load += new System.EventHandler(this.MainNPCInfoTab_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bodyN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bodyA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.quicknessA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.quicknessN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.strengthA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.strengthN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.charismaA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.charismaN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.intelligenceA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.intelligenceN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.willpowerA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.willpowerN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.essence)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeDice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.karmaPool)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.professionalRating)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeDice1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeDice2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeDice3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionA1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionA2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionA3)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Gives the same element passed to the constructor, so anything Save has written is
		/// already on the caller's node.
		/// </summary>
		public XmlElement Node 
		{
			get
			{
				return m_node;
			}
		}

		/// <summary>
		/// Refreshes the derived values each time the tab is shown again.
		/// </summary>
		private void MainNPCInfoTab_VisibleChanged(object sender, System.EventArgs e)
		{
            // Nothing happens on hide. On show the refresh also copies the current column values
            // into the backing fields before laying the columns out again.
            if (Visible)
                UpdateButtons();
		}

		/// <summary>
		/// Save calls this on every call, before it checks m_modified, so the name control's window
		/// state is stored even when no data changed.
		/// </summary>
		protected virtual void SaveState()
		{
            // In the designer there is no frame config to write to.
            if (DesignMode)
                return;
            
            // With the default location the path is Settings/NPCView/NameBookPageControl.
            nameBookPageControl.SaveState(Config, WindowStateConfigLocation + "/NameBookPageControl");
		}

		/// <summary>
		/// OnLoad already skips this in the designer; the check here also covers a subclass that
		/// calls it directly.
		/// </summary>
		protected virtual void LoadState()
		{
            if (DesignMode)
                return;
            
            nameBookPageControl.LoadState(Config, WindowStateConfigLocation + "/NameBookPageControl");
		}

        /// <summary>
        /// Settings path under which the name control keeps its window state. Subclasses may point
        /// it elsewhere.
        /// </summary>
        protected virtual string WindowStateConfigLocation
        {
            get
            {
                return "Settings/NPCView";
            }
        }

        /// <summary>
        /// The config of the running main frame, read in the shown code only through SaveState and
        /// LoadState, both of which return early in the designer.
        /// </summary>
        protected virtual ApplicationUserConfig Config
        {
            get
            {
                return MainFrame.Current.Config;
            }
        }
        
        /// <summary>
        /// LoadState is skipped in the designer, where MainFrame.Current is not used.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
            {
                // Runs before base.OnLoad, which raises Load, so the name control's state is
                // restored before MainNPCInfoTab_Load reads the NPC data.
                LoadState();
            }
            
            base.OnLoad(e);
        }

		/// <summary>
		/// Finds or creates the Attributes child and writes each control value as an attribute
		/// string. Attributes on that child not named here are left in place.
		/// </summary>
		private void SaveAttributes(XmlElement stats)
		{
			// The lookup uses the SR3 prefix through TableHelpers.NSManager, so that prefix must
			// map to TableHelpers.SR3Namespace, the namespace used when the element is created
			// below.
			XmlElement attributes = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Attributes", TableHelpers.NSManager);

			if (attributes == null)
			{
				attributes = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Attributes", TableHelpers.SR3Namespace);
				stats.AppendChild(attributes);
			}

			// Each natural value goes under the bare attribute name and its adjustment under the
			// same name with an A suffix; LoadAttributes reads the same names back.
			attributes.SetAttribute("body", bodyN.Value.ToString());
			attributes.SetAttribute("bodyA", bodyA.Value.ToString());

			attributes.SetAttribute("quickness", quicknessN.Value.ToString());
			attributes.SetAttribute("quicknessA", quicknessA.Value.ToString());

			attributes.SetAttribute("strength", strengthN.Value.ToString());
			attributes.SetAttribute("strengthA", strengthA.Value.ToString());

			attributes.SetAttribute("charisma", charismaN.Value.ToString());
			attributes.SetAttribute("charismaA", charismaA.Value.ToString());

			attributes.SetAttribute("intelligence", intelligenceN.Value.ToString());
			attributes.SetAttribute("intelligenceA", intelligenceA.Value.ToString());

			attributes.SetAttribute("willpower", willpowerN.Value.ToString());
			attributes.SetAttribute("willpowerA", willpowerA.Value.ToString());

			attributes.SetAttribute("essence", essence.Value.ToString());
			attributes.SetAttribute("reactionA", reactionA.Value.ToString());

			// The astral values are written only for an awakened NPC that can project. This
			// matches the astral condition used in UpdateButtons.
			bool astral = cbMagicianOrAdept.Checked && cbCanAstrallyProject.Checked;

			// The main dice count has a fixed control, so it is read from the control directly.
			attributes.SetAttribute("initiativeDice", initiativeDice.Value.ToString());
			// The per-mode values come from the backing fields, not the column controls.
			// UpdateButtons keeps those fields current, because it is called on every change
			// through SetModified.
			Utils.SaveConditional(attributes, "initiativeDiceS", astral, reactionDiceS.ToString());
			// Decking and rigging values depend only on their own checkbox, unlike the astral
			// ones, which need two boxes checked.
			Utils.SaveConditional(attributes, "initiativeDiceD", cbIsDecker.Checked, reactionDiceD.ToString());
			Utils.SaveConditional(attributes, "initiativeDiceR", cbIsRigger.Checked, reactionDiceR.ToString());

			Utils.SaveConditional(attributes, "reactionAS", astral, reactionAS.ToString());
			Utils.SaveConditional(attributes, "reactionAD", cbIsDecker.Checked, reactionAD.ToString());
			Utils.SaveConditional(attributes, "reactionAR", cbIsRigger.Checked, reactionAR.ToString());
		}

		/// <summary>
		/// Same find-or-create pattern as SaveAttributes, for the Pools child.
		/// </summary>
		private void SavePools(XmlElement stats)
		{
			XmlElement pools = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Pools", TableHelpers.NSManager);

			if (pools == null)
			{
				pools = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Pools", TableHelpers.SR3Namespace);
				stats.AppendChild(pools);
			}

			pools.SetAttribute("karmaPool", karmaPool.Value.ToString());
			pools.SetAttribute("professionalRating", professionalRating.Value.ToString());
		}

		/// <summary>
		/// Saves the data
		/// </summary>
		public void Save()
		{
			SaveState();

			// With nothing edited the element is left untouched.
			if (!m_modified)
				return;

            // The name control writes its own part first; this tab's values follow.
            nameBookPageControl.SaveData();

            // Both helpers add an Attributes or Pools child if the node lacks one.
            SaveAttributes(m_node);
			SavePools(m_node);

            // The awakened flag is written whatever its state, through Utils.SaveBoolean.
            Utils.SaveBoolean(m_node, "isAwakened", cbMagicianOrAdept.Checked);
			// These two flags are written only for awakened NPCs. Otherwise their stored value
			// depends on what SaveConditional does when the condition is false.
			Utils.SaveConditional(m_node, "canAstrallyProject", cbMagicianOrAdept.Checked, cbCanAstrallyProject.Checked.ToString());
			Utils.SaveConditional(m_node, "hasSorcerySkill", cbMagicianOrAdept.Checked, cbHasSorcerySkill.Checked.ToString());

            // The decker, rigger and template flags are likewise written in every case.
            Utils.SaveBoolean(m_node, "isDecker", cbIsDecker.Checked);
			Utils.SaveBoolean(m_node, "isRigger", cbIsRigger.Checked);
            Utils.SaveBoolean(m_node, "pcTemplate", cbPCTemplate.Checked);

			// The race is stored by its shown name, so it must match a Race name in the main
			// document for FindDefaultValue to select it on the next load.
			m_node.SetAttribute("race", race.Text);

			// Clearing the flag before the refresh means a second Save with no edits writes
			// nothing.
			m_modified = false;
			// The refresh after clearing m_modified lays the columns out again from the backing
			// fields without marking anything modified, since it calls UpdateButtons directly and
			// forces m_loading on while setting column values.
			UpdateButtons();
		}

		/// <summary>
		/// Called from the constructor, before the Load event, so the race list is filled before
		/// FindDefaultValue picks an entry.
		/// </summary>
		private void LoadLists()
		{
			// Example: with prefix p the path is ./p:Races/p:Race, taken from the root of the main
			// frame's document, not from the NPC node.
			string xpath = "./" + TableHelpers.SR3Prefix + ":Races/" + TableHelpers.SR3Prefix + ":Race";

			XmlNodeList list = MainFrame.Current.Document.DocumentElement.SelectNodes(xpath, TableHelpers.NSManager);

			foreach (XmlElement node in list)
			{
				// Races that carry any addOnTemplate value are left out. Only races with the
				// attribute missing or empty are offered.
				if (node.GetAttribute("addOnTemplate").Length != 0)
					continue;
                
				// Names go in as plain strings; the combo box sorts them, and a name carried by
				// two Race elements is listed twice.
				race.Items.Add(node.GetAttribute("name"));
			}
		}

		/// <summary>
		/// Mirrors SaveAttributes attribute for attribute. A missing Attributes child is created
		/// here, so merely loading an NPC can add an empty child to its node without setting
		/// m_modified.
		/// </summary>
		private void LoadAttributes(XmlElement stats)
		{
			XmlElement attributes = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Attributes", TableHelpers.NSManager);

			if (attributes == null)
			{
				attributes = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Attributes", TableHelpers.SR3Namespace);
				stats.AppendChild(attributes);
			}

			// GetAttribute returns an empty string for a missing attribute, and
			// Utils.LoadNumericUpDown decides what the control shows then. Setting a value here
			// raises TextChanged, which m_loading keeps from counting as an edit.
			Utils.LoadNumericUpDown(bodyN, attributes.GetAttribute("body"));
			Utils.LoadNumericUpDown(bodyA, attributes.GetAttribute("bodyA"));

			Utils.LoadNumericUpDown(quicknessN, attributes.GetAttribute("quickness"));
			Utils.LoadNumericUpDown(quicknessA, attributes.GetAttribute("quicknessA"));

			Utils.LoadNumericUpDown(strengthN, attributes.GetAttribute("strength"));
			Utils.LoadNumericUpDown(strengthA, attributes.GetAttribute("strengthA"));

			Utils.LoadNumericUpDown(charismaN, attributes.GetAttribute("charisma"));
			Utils.LoadNumericUpDown(charismaA, attributes.GetAttribute("charismaA"));

			Utils.LoadNumericUpDown(intelligenceN, attributes.GetAttribute("intelligence"));
			Utils.LoadNumericUpDown(intelligenceA, attributes.GetAttribute("intelligenceA"));

			Utils.LoadNumericUpDown(willpowerN, attributes.GetAttribute("willpower"));
			Utils.LoadNumericUpDown(willpowerA, attributes.GetAttribute("willpowerA"));

			Utils.LoadNumericUpDown(essence, attributes.GetAttribute("essence"));
			Utils.LoadNumericUpDown(reactionA, attributes.GetAttribute("reactionA"));

			Utils.LoadNumericUpDown(initiativeDice, attributes.GetAttribute("initiativeDice"));

			// These values have no controls of their own until a mode takes a column. Missing
			// values default to 1 die and no adjustment.
			reactionDiceS = Utils.LoadDecimal(attributes.GetAttribute("initiativeDiceS"), 1);
			reactionDiceD = Utils.LoadDecimal(attributes.GetAttribute("initiativeDiceD"), 1);
			reactionDiceR = Utils.LoadDecimal(attributes.GetAttribute("initiativeDiceR"), 1);

			reactionAS = Utils.LoadDecimal(attributes.GetAttribute("reactionAS"), 0);
			reactionAD = Utils.LoadDecimal(attributes.GetAttribute("reactionAD"), 0);
			reactionAR = Utils.LoadDecimal(attributes.GetAttribute("reactionAR"), 0);
		}

		/// <summary>
		/// Same pattern as LoadAttributes for the karma pool and professional rating; a missing
		/// Pools child is added to the node.
		/// </summary>
		private void LoadPools(XmlElement stats)
		{
			XmlElement pools = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Pools", TableHelpers.NSManager);

			if (pools == null)
			{
				pools = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Pools", TableHelpers.SR3Namespace);
				stats.AppendChild(pools);
			}
            
			Utils.LoadNumericUpDown(karmaPool, pools.GetAttribute("karmaPool"));
			Utils.LoadNumericUpDown(professionalRating, pools.GetAttribute("professionalRating"));
		}

		/// <summary>
		/// Load order is name data, attributes and pools, flags, race, one refresh, then m_loading
		/// is cleared. Anything that should count as an edit must come after the flag is cleared.
		/// </summary>
		private void MainNPCInfoTab_Load(object sender, System.EventArgs e)
		{
            // Runs first, so any Modified the name control raises here reaches
            // NameBookPageModified while m_loading is still true.
            nameBookPageControl.LoadData();

			LoadAttributes(m_node);
			LoadPools(m_node);

			// A flag counts as set only when the attribute reads "true" in any letter case. A
			// missing attribute reads as an empty string and so gives false.
			cbMagicianOrAdept.Checked = m_node.GetAttribute("isAwakened").ToLower().Equals(true.ToString().ToLower());
			// The two awakened-only flags are read whatever the awakened flag says; UpdateButtons
			// disables their boxes when the NPC is not awakened but leaves their checked state as
			// loaded.
			cbCanAstrallyProject.Checked = m_node.GetAttribute("canAstrallyProject").ToLower().Equals(true.ToString().ToLower());
			cbHasSorcerySkill.Checked = m_node.GetAttribute("hasSorcerySkill").ToLower().Equals(true.ToString().ToLower());

			cbIsDecker.Checked = m_node.GetAttribute("isDecker").ToLower().Equals(true.ToString().ToLower());
			cbIsRigger.Checked = m_node.GetAttribute("isRigger").ToLower().Equals(true.ToString().ToLower());
            cbPCTemplate.Checked = m_node.GetAttribute("pcTemplate").ToLower().Equals(true.ToString().ToLower());

			// Runs while m_loading is still true, so selecting the race does not mark the NPC
			// modified.
			Utils.FindDefaultValue(race, m_node.GetAttribute("race"), "Human");
			// This first layout copies the loaded backing values into the side columns; m_loading
			// is still true, so the TextChanged this causes is ignored.
			UpdateButtons();

			// Change handlers count as edits only after this point. Every handler below checks
			// m_loading, and SetModified checks it again.
			m_loading = false;

			// For updating NPC name
			if (m_modified)
			{
				// m_modified can already be true here, because NameBookPageModified calls
				// OnModified directly and never checks m_loading.
				SetModified();

				// Refreshes the NPC's entry in the main frame with the name and book the name
				// control now holds.
				MainFrame.Current.ReshowNPC(m_node, nameBookPageControl.ItemName, nameBookPageControl.ItemBook, "", m_view);
			}
		}
        
        /// <summary>
        /// Raised by OnModified on every edit, not only the first one after a save.
        /// </summary>
        public event EventHandler Modified;

        /// <summary>
        /// The only place m_modified is set to true. Save clears it.
        /// </summary>
        protected virtual void OnModified(EventArgs args)
        {
            m_modified = true;
			
            // Guards against raising the event with no subscribers.
            if (Modified != null)
				Modified(this, args);
		}

        /// <summary>
        /// Ignored while loading. Otherwise it sets the modified flag, raises Modified and
        /// refreshes the derived values.
        /// </summary>
        protected virtual void SetModified()
        {
			if (m_loading)
				return;
            
            // OnModified comes before UpdateButtons, so listeners see the flag set before the
            // figures are refreshed.
            OnModified(new EventArgs());
			// This refresh is what copies column edits into the backing fields that Save writes.
			UpdateButtons();
		}

        /// <summary>
        /// Unlike the other handlers this one runs even while loading. It marks the NPC modified
        /// and redisplays its name and book in the main frame.
        /// </summary>
        private void NameBookPageModified(
            object sender,
            EventArgs args)
        {
            // OnModified is called directly here, skipping the m_loading check in SetModified.
            OnModified(args);
            UpdateButtons();
            MainFrame.Current.ReshowNPC(m_node, nameBookPageControl.ItemName,
                nameBookPageControl.ItemBook, "", m_view);
        }

        public string NPCName
        {
            get
            {
                // Reads the name control, not the node.
                return nameBookPageControl.ItemName;
            }
        }
        public string NPCBook
        {
            get
            {
                return nameBookPageControl.ItemBook;
            }
        }

		/// <summary>
		/// Marks the control in column loc visible and returns it. For a loc outside 1 to 3 it
		/// returns null and shows nothing.
		/// </summary>
		private void AssignNUD(NumericUpDown c1, NumericUpDown c2, NumericUpDown c3, int loc, out NumericUpDown assignTo)
		{
			// Starts as null so the out parameter is set on every path. Inside UpdateButtons loc
			// is 1 to 3, since only three modes can take a column, so it is never null there.
			assignTo = null;

			switch (loc)
			{
				case 1:
					c1.Visible = true;
					assignTo = c1;
					break;

				case 2:
					c2.Visible = true;
					assignTo = c2;
					break;

				case 3:
					c3.Visible = true;
					assignTo = c3;
					break;
			}
		}

		/// <summary>
		/// Puts text in the column at loc and shows it. A loc outside 1 to 3 changes nothing.
		/// </summary>
		private void SetText(Control c1, Control c2, Control c3, int loc, string text)
		{
			// Example: loc 2 sets and shows c2 and leaves c1 and c3 as they are.
			switch (loc)
			{
				case 1:
					c1.Visible = true;
					c1.Text = text;
					break;

				case 2:
					c2.Visible = true;
					c2.Text = text;
					break;

				case 3:
					c3.Visible = true;
					c3.Text = text;
					break;
			}
		}

		/// <summary>
		/// Shows the control in column loc without changing its value.
		/// </summary>
		private void ShowControl(Control c1, Control c2, Control c3, int loc)
		{
			switch (loc)
			{
				case 1:
					c1.Visible = true;
					break;

				case 2:
					c2.Visible = true;
					break;

				case 3:
					c3.Visible = true;
					break;
			}
		}

		/// <summary>
		/// Hides the columns past loc. It never hides the column at loc or any before it.
		/// </summary>
		private void HideControls(Control c1, Control c2, Control c3, int loc)
		{
			// Example: loc 1 keeps column 1 and hides columns 2 and 3; loc 3 or more hides
			// nothing.
			if (loc == 0)
				c1.Visible = false;

			if (loc <= 1)
				c2.Visible = false;

			if (loc <= 2)
				c3.Visible = false;
		}

		/// <summary>
		/// Recomputes every derived figure and lays out the three shared side columns, numbered 1
		/// to 3. Each enabled mode takes the next free column in the fixed order astral, decking,
		/// rigging. With only decker and rigger checked, decking gets column 1 and rigging column
		/// 2. Columns beyond the last used one are hidden at the end.
		/// </summary>
		private void UpdateButtons()
		{
			// The side columns are reused by whichever mode owns them, so each mode's dice and
			// reaction values are copied from the control it had last time into its backing field
			// before the columns are handed out again. Reassigning first would lose the user's
			// edits or give them to another mode.
			if (reactionDiceSNUD != null)
				reactionDiceS = reactionDiceSNUD.Value;

			// Same save-back for the rigging and decking dice counts.
			if (reactionDiceRNUD != null)
				reactionDiceR = reactionDiceRNUD.Value;

			if (reactionDiceDNUD != null)
				reactionDiceD = reactionDiceDNUD.Value;

			// The mode-to-control links are cleared here and rebuilt below. A mode that is
			// switched off keeps its last value only in the backing field.
			reactionDiceSNUD = reactionDiceRNUD = reactionDiceDNUD = null;

			// The reaction adjustments are saved back the same way before their links are cleared.
			if (reactionASNUD != null)
				reactionAS = reactionASNUD.Value;

			if (reactionARNUD != null)
				reactionAR = reactionARNUD.Value;

			if (reactionADNUD != null)
				reactionAD = reactionADNUD.Value;

			reactionASNUD = reactionARNUD = reactionADNUD = null;

			// gear is null when the node has no Gear child; it is passed as it is to every
			// BasicCalculations call below.
			XmlElement gear = (XmlElement)m_node.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Gear", TableHelpers.NSManager);

			// Magic is shown only for awakened NPCs, but its value is computed either way.
			sMagic.Visible = magic.Visible = cbMagicianOrAdept.Checked;

			// Unchecking awakened disables these two boxes without clearing them, so tests below
			// look at Enabled as well as Checked.
			cbCanAstrallyProject.Enabled = cbHasSorcerySkill.Enabled = cbMagicianOrAdept.Checked;
            
			magic.Text = BasicCalculations.Magic(essence.Value, gear).ToString();

			// Enabled mirrors the awakened box as set two lines up. Astral therefore needs both
			// awakened and can-project checked, the same test Save uses for the astral attributes.
			bool astral = cbCanAstrallyProject.Enabled && cbCanAstrallyProject.Checked;
			bool decker = cbIsDecker.Checked;
			bool rigger = cbIsRigger.Checked;

			// Reaction for the main column is taken from the totals: natural plus adjustment.
			decimal reactionN = BasicCalculations.ReactionN(quicknessN.Value + quicknessA.Value, intelligenceN.Value + intelligenceA.Value, gear);
			// Example: a ReactionN result of 5 with a main adjustment of 2 shows 5 in reactionN
			// and 7 in reaction.
			decimal reaction = reactionN + this.reactionA.Value;
			// The local reactionA shadows the control field, hence this. on the control. It is the
			// gear-aware reaction plus the main adjustment, and it is the value fed to Initiative.
			decimal reactionA = BasicCalculations.ReactionAWithGear(quicknessN.Value + quicknessA.Value, intelligenceN.Value + intelligenceA.Value, gear) + this.reactionA.Value;

			// Example: body natural 6 and adjustment -2 show 4.
			body.Text = (bodyN.Value + bodyA.Value).ToString();
			quickness.Text = (quicknessN.Value + quicknessA.Value).ToString();
			strength.Text = (strengthN.Value + strengthA.Value).ToString();
			charisma.Text = (charismaN.Value + charismaA.Value).ToString();
			intelligence.Text = (intelligenceN.Value + intelligenceA.Value).ToString();
			willpower.Text = (willpowerN.Value + willpowerA.Value).ToString();

			this.reaction.Text = reaction.ToString();
			this.reactionN.Text = reactionN.ToString();
			decimal reactionMod;
			// The initiative label shows the base that Initiative returns; the dice count stays in
			// its own control.
			this.initiative.Text = BasicCalculations.Initiative(reactionA, gear, out reactionMod).ToString();

			// Counts the side columns taken so far; each enabled mode adds one before using it as
			// its column number.
			int nudCount = 0;

			if (astral)
			{
				// Astral is tested first, so when it is on it always takes column 1.
				nudCount++;

				SetText(sTitle1, sTitle2, sTitle3, nudCount, "Astral");
				// Links the astral dice and adjustment to this column's controls; the next
				// UpdateButtons reads them back through these links.
				AssignNUD(initiativeDice1, initiativeDice2, initiativeDice3, nudCount, out reactionDiceSNUD);
				AssignNUD(reactionA1, reactionA2, reactionA3, nudCount, out reactionASNUD);

				// Setting the column controls here raises TextChanged. Forcing m_loading on keeps
				// that from marking the NPC modified. The earlier flag is restored, not cleared,
				// so a refresh during load stays quiet.
				bool loading = m_loading;
				m_loading = true;

				if (reactionDiceSNUD != null)
					reactionDiceSNUD.Value = reactionDiceS;

				if (reactionASNUD != null)
					reactionASNUD.Value = reactionAS;

				m_loading = loading;

				// Each astral figure comes from one total as coded here: body and willpower from
				// willpower, quickness and intelligence from intelligence, strength and charisma
				// from charisma.
				SetText(body1, body2, body3, nudCount, "" + BasicCalculations.BodyAstral(willpowerN.Value + willpowerA.Value, gear));
				SetText(quickness1, quickness2, quickness3, nudCount, "" + BasicCalculations.QuicknessAstral(intelligenceN.Value + intelligenceA.Value, gear));
				SetText(strength1, strength2, strength3, nudCount, "" + BasicCalculations.StrengthAstral(charismaN.Value + charismaA.Value, gear));
				SetText(charisma1, charisma2, charisma3, nudCount, "" + BasicCalculations.CharismaAstral(charismaN.Value + charismaA.Value, gear));
				SetText(intelligence1, intelligence2, intelligence3, nudCount, "" + BasicCalculations.IntelligenceAstral(intelligenceN.Value + intelligenceA.Value, gear));
				SetText(willpower1, willpower2, willpower3, nudCount, "" + BasicCalculations.WillpowerAstral(willpowerN.Value + willpowerA.Value, gear));

				decimal astralReaction = BasicCalculations.ReactionAstral(intelligenceN.Value + intelligenceA.Value, gear);
				SetText(reaction1, reaction2, reaction3, nudCount, "" + astralReaction);
				// Astral initiative is worked from the astral reaction plus the column's
				// adjustment; the link was set above with a column number of 1 to 3, so it is not
				// null here.
				SetText(initiative1, initiative2, initiative3, nudCount, "" + BasicCalculations.InitiativeAstral(astralReaction + reactionASNUD.Value, gear, out reactionMod));
				// The plus, D6 and +/- labels of the column are shown without changing their text.
				ShowControl(sInitiative11, sInitiative12, sInitiative13, nudCount);
				ShowControl(sInitiative21, sInitiative22, sInitiative23, nudCount);
				ShowControl(sReactionMod1, sReactionMod2, sReactionMod3, nudCount);
			}

			// Decking starts at column 2 when astral is on, otherwise at column 1.
			if (decker)
			{
				nudCount++;

				SetText(sTitle1, sTitle2, sTitle3, nudCount, "Decking");
				// Same linking as for astral, for the decking dice and adjustment.
				AssignNUD(initiativeDice1, initiativeDice2, initiativeDice3, nudCount, out reactionDiceDNUD);
				AssignNUD(reactionA1, reactionA2, reactionA3, nudCount, out reactionADNUD);

				bool loading = m_loading;
				m_loading = true;

				if (reactionDiceDNUD != null)
					reactionDiceDNUD.Value = reactionDiceD;

				if (reactionADNUD != null)
					reactionADNUD.Value = reactionAD;

				m_loading = loading;

				// Decking attributes use the totals, unlike the decking reaction below.
				SetText(body1, body2, body3, nudCount, "" + BasicCalculations.BodyDecking(bodyN.Value + bodyA.Value, gear));
				SetText(quickness1, quickness2, quickness3, nudCount, "" + BasicCalculations.QuicknessDecking(quicknessN.Value + quicknessA.Value, gear));
				SetText(strength1, strength2, strength3, nudCount, "" + BasicCalculations.StrengthDecking(strengthN.Value + strengthA.Value, gear));
				SetText(charisma1, charisma2, charisma3, nudCount, "" + BasicCalculations.CharismaDecking(charismaN.Value + charismaA.Value, gear));
				SetText(intelligence1, intelligence2, intelligence3, nudCount, "" + BasicCalculations.IntelligenceDecking(intelligenceN.Value + intelligenceA.Value, gear));
				SetText(willpower1, willpower2, willpower3, nudCount, "" + BasicCalculations.WillpowerDecking(willpowerN.Value + willpowerA.Value, gear));

				// Decking reaction is worked out from natural quickness and intelligence only,
				// with no adjustment added.
				decimal deckingReaction = BasicCalculations.ReactionDecking(quicknessN.Value, intelligenceN.Value, gear);
				SetText(reaction1, reaction2, reaction3, nudCount, "" + deckingReaction);
				SetText(initiative1, initiative2, initiative3, nudCount, "" + BasicCalculations.InitiativeDecking(deckingReaction + reactionADNUD.Value, gear, out reactionMod));
				ShowControl(sInitiative11, sInitiative12, sInitiative13, nudCount);
				ShowControl(sInitiative21, sInitiative22, sInitiative23, nudCount);
				ShowControl(sReactionMod1, sReactionMod2, sReactionMod3, nudCount);
			}

			if (rigger)
			{
				// Rigging takes column 3 with both other modes on, column 2 with one of them, and
				// column 1 alone.
				nudCount++;

				SetText(sTitle1, sTitle2, sTitle3, nudCount, "Rigging");
				AssignNUD(initiativeDice1, initiativeDice2, initiativeDice3, nudCount, out reactionDiceRNUD);
				AssignNUD(reactionA1, reactionA2, reactionA3, nudCount, out reactionARNUD);

				bool loading = m_loading;
				m_loading = true;

				if (reactionDiceRNUD != null)
					reactionDiceRNUD.Value = reactionDiceR;

				if (reactionARNUD != null)
					reactionARNUD.Value = reactionAR;

				m_loading = loading;

				SetText(body1, body2, body3, nudCount, "" + BasicCalculations.BodyRigging(bodyN.Value + bodyA.Value, gear));
				SetText(quickness1, quickness2, quickness3, nudCount, "" + BasicCalculations.QuicknessRigging(quicknessN.Value + quicknessA.Value, gear));
				SetText(strength1, strength2, strength3, nudCount, "" + BasicCalculations.StrengthRigging(strengthN.Value + strengthA.Value, gear));
				SetText(charisma1, charisma2, charisma3, nudCount, "" + BasicCalculations.CharismaRigging(charismaN.Value + charismaA.Value, gear));
				SetText(intelligence1, intelligence2, intelligence3, nudCount, "" + BasicCalculations.IntelligenceRigging(intelligenceN.Value + intelligenceA.Value, gear));
				SetText(willpower1, willpower2, willpower3, nudCount, "" + BasicCalculations.WillpowerRigging(willpowerN.Value + willpowerA.Value, gear));

				// Rigging reaction likewise uses the natural values only.
				decimal riggingReaction = BasicCalculations.ReactionRigging(quicknessN.Value, intelligenceN.Value, gear);
				SetText(reaction1, reaction2, reaction3, nudCount, "" + riggingReaction);
				// As with the other modes, the column's adjustment is added before the initiative
				// is worked out.
				SetText(initiative1, initiative2, initiative3, nudCount, "" + BasicCalculations.InitiativeRigging(riggingReaction + reactionARNUD.Value, gear, out reactionMod));
				ShowControl(sInitiative11, sInitiative12, sInitiative13, nudCount);
				ShowControl(sInitiative21, sInitiative22, sInitiative23, nudCount);
				ShowControl(sReactionMod1, sReactionMod2, sReactionMod3, nudCount);
			}

			// The argument is the number of columns in use. With 0 all three columns are hidden,
			// with 1 columns 2 and 3, with 2 only column 3, and with 3 none.
			HideControls(sTitle1, sTitle2, sTitle3, nudCount);

			// Every row of the columns is hidden with the same count, so a column is either fully
			// shown or fully hidden.
			HideControls(body1, body2, body3, nudCount);
			HideControls(quickness1, quickness2, quickness3, nudCount);
			HideControls(strength1, strength2, strength3, nudCount);
			HideControls(charisma1, charisma2, charisma3, nudCount);
			HideControls(intelligence1, intelligence2, intelligence3, nudCount);
			HideControls(willpower1, willpower2, willpower3, nudCount);

			HideControls(reaction1, reaction2, reaction3, nudCount);
			HideControls(reactionA1, reactionA2, reactionA3, nudCount);
			HideControls(initiative1, initiative2, initiative3, nudCount);
			HideControls(sInitiative11, sInitiative12, sInitiative13, nudCount);
			HideControls(sInitiative21, sInitiative22, sInitiative23, nudCount);
			HideControls(initiativeDice1, initiativeDice2, initiativeDice3, nudCount);
			HideControls(sReactionMod1, sReactionMod2, sReactionMod3, nudCount);

			// Each extra pool is shown only when its mode is on. The value is still computed below
			// either way.
			sAstralCombatPool.Visible = astralCombatPool.Visible = astral;

			// Same rule as the sorcery box itself: awakened and checked.
			sSpellPool.Visible = spellPool.Visible = cbHasSorcerySkill.Enabled && cbHasSorcerySkill.Checked;
			sControlPool.Visible = controlPool.Visible = cbIsRigger.Checked;
			sHackingPool.Visible = hackingPool.Visible = cbIsDecker.Checked;

			combatPool.Text = BasicCalculations.CombatPool(quicknessN.Value + quicknessA.Value, intelligenceN.Value + intelligenceA.Value, willpowerN.Value + willpowerA.Value, gear).ToString();
			astralCombatPool.Text = BasicCalculations.AstralCombatPool(intelligenceN.Value + intelligenceA.Value, charismaN.Value + charismaA.Value, willpowerN.Value + willpowerA.Value, gear).ToString();
			// The control pool takes natural quickness and intelligence, like the rigging
			// reaction; the other pools use totals.
			controlPool.Text = BasicCalculations.ControlPool(quicknessN.Value, intelligenceN.Value, gear).ToString();
			hackingPool.Text = BasicCalculations.HackingPool(intelligenceN.Value + intelligenceA.Value, gear).ToString();
			spellPool.Text = BasicCalculations.SpellPool(intelligenceN.Value + intelligenceA.Value, willpowerN.Value + willpowerA.Value, essence.Value, gear).ToString();

			decimal ballisticArmor = 0, impactArmor = 0;

			BasicCalculations.Armor(gear, out ballisticArmor, out impactArmor);
			// Example: ballistic 3 and impact 5 show as 3/5.
			armor.Text = "" + ballisticArmor + "/" + impactArmor;
		}

		/// <summary>
		/// Each handler below has the same shape, so edits count only after loading. SetModified
		/// repeats the m_loading test, so the check here only saves a call.
		/// </summary>
		private void bodyN_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void bodyA_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void quicknessN_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void quicknessA_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void strengthA_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void strengthN_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void charismaN_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void charismaA_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void intelligenceN_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void intelligenceA_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void willpowerN_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void willpowerA_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void essence_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void reactionMod_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void initiativeDice_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void karmaPool_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		private void professionalRating_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		/// <summary>
		/// Wired to the column 1 dice control, whichever mode owns it; the handlers for columns 2
		/// and 3 follow further down.
		/// </summary>
		private void initiativeDiceS_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				SetModified();
		}

		/// <summary>
		/// Checking or unchecking a mode box leads through SetModified to UpdateButtons, which
		/// hands the side columns out again.
		/// </summary>
		private void cbCanAstrallyProject_CheckedChanged(object sender, System.EventArgs e)
		{
            if (!m_loading)
				SetModified();
		}

		private void cbMagicianOrAdept_CheckedChanged(object sender, System.EventArgs e)
		{
            if (!m_loading)
				SetModified();
		}

		private void cbHasSorcerySkill_CheckedChanged(object sender, System.EventArgs e)
		{
            if (!m_loading)
				SetModified();
		}

		private void cbIsDecker_CheckedChanged(object sender, System.EventArgs e)
		{
            if (!m_loading)
				SetModified();
		}

		private void cbIsRigger_CheckedChanged(object sender, System.EventArgs e)
		{
            if (!m_loading)
				SetModified();
		}

        private void cbPCTemplate_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
				SetModified();
		}

		private void initiativeDice2_TextChanged(object sender, System.EventArgs e)
		{
            if (!m_loading)
				SetModified();
		}

		private void initiativeDice3_TextChanged(object sender, System.EventArgs e)
		{
            if (!m_loading)
				SetModified();
		}

		/// <summary>
		/// Column adjustment changes do not touch the backing fields here; the refresh in
		/// SetModified copies them back.
		/// </summary>
		private void reactionA1_TextChanged(object sender, System.EventArgs e)
		{
            if (!m_loading)
				SetModified();
		}

		private void reactionA2_TextChanged(object sender, System.EventArgs e)
		{
            if (!m_loading)
				SetModified();
		}

		private void reactionA3_TextChanged(object sender, System.EventArgs e)
		{
            if (!m_loading)
				SetModified();
		}

		/// <summary>
		/// Only the selection change is marked; Save reads the race name from the box's text.
		/// </summary>
		private void race_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (!m_loading)
				SetModified();
		}
	}
}
