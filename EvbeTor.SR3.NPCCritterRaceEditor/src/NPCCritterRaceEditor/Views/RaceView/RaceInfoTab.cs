/*
 * Edits one race element of the loaded XML document. Spin boxes, text boxes, combo boxes and check
 * boxes show the race's attribute adjustments, animal-form values, naming data, variant flags and
 * effect list. The constructor fills the combo boxes from enumeration lists and from the
 * document's races and critters. When the control loads, RaceInfoTab_Load copies the element's
 * attributes into the controls while m_loading keeps change tracking off. Every later edit goes
 * through SetModified, which sets m_modified, raises Modified and recomputes which controls are
 * shown or enabled. Save, reached through ISave, writes the controls back into the same element
 * only while m_modified is set, and hands the name and book part to the embedded
 * NameBookPageControl.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using EvbeTor.ReusableCode.Util;

using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Controls;
using EvbeTor.SR3.Shared.Effects;
using EvbeTor.SR3.Shared.Tables;
using EvbeTor.SR3.Shared.Util;

namespace EvbeTor.SR3.NPCCritterRaceEditor.Views.RaceView
{
    /// <summary>
    /// Keeps the XmlElement reference it was given and edits that element in place. The document
    /// sees the new values after Save, except for an empty Attributes element that loading may
    /// append.
    /// </summary>
    public class RaceInfoTab : System.Windows.Forms.UserControl, ISave
    {
        #region fields

        /// <summary>
        /// The three group boxes (divider, groupBox1 and groupBox2) are 8 pixels tall, hold no
        /// child controls and have TabStop off. They act as horizontal rules between the sections
        /// of the tab.
        /// </summary>
        private System.Windows.Forms.GroupBox divider;
        /// <summary>
        /// Fields whose names start with s are labels. An ampersand in a label's text sets an Alt
        /// access key that moves focus to the next control in tab order, so each label's TabIndex
        /// is one below the TabIndex of its input.
        /// </summary>
        private System.Windows.Forms.Label sBody;
        private System.Windows.Forms.Label sAltered;
        private System.Windows.Forms.Label sQuickness;
        private System.Windows.Forms.Label sStrength;
        private System.Windows.Forms.Label sIntelligence;
        private System.Windows.Forms.Label sWillpower;
        private System.Windows.Forms.Label sCharisma;
        /// <summary>
        /// Spin boxes ending in A hold the normal form's adjustments, and those ending in AF hold
        /// the animal form's. InitializeComponent gives each a range of -20 to 20; the last int of
        /// each Decimal constructor array carries only the sign bit.
        /// </summary>
        private System.Windows.Forms.NumericUpDown bodyA;
        private System.Windows.Forms.NumericUpDown quicknessA;
        private System.Windows.Forms.NumericUpDown strengthA;
        private System.Windows.Forms.NumericUpDown charismaA;
        private System.Windows.Forms.NumericUpDown intelligenceA;
        private System.Windows.Forms.NumericUpDown willpowerA;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label sLatinName;
        private System.Windows.Forms.TextBox latinName;
        private System.Windows.Forms.TextBox plural;
        private System.Windows.Forms.Label sPlural;
        /// <summary>
        /// Ranges from 1 to 10 and shows 3 until RaceInfoTab_Load sets it. For an add-on template
        /// it is saved as runningMultiplierA instead of runningMultiplier.
        /// </summary>
        private System.Windows.Forms.NumericUpDown runningMult;
        private System.Windows.Forms.Label sRunningMult;
        /// <summary>
        /// Checking this enables primaryRace, and primaryRace is saved only while this box is
        /// checked.
        /// </summary>
        private System.Windows.Forms.CheckBox cbSubRace;
        /// <summary>
        /// A drop-down list of the document's races that have no metahumanVariant attribute, filled
        /// in LoadLists.
        /// </summary>
        private System.Windows.Forms.ComboBox primaryRace;
        private System.Windows.Forms.Label sPrimaryRace;
        /// <summary>
        /// Checking this shows every animal-form control and enables animalRace through
        /// UpdateButtons.
        /// </summary>
        private System.Windows.Forms.CheckBox cbShapeshifter;
        private System.Windows.Forms.NumericUpDown strengthAF;
        private System.Windows.Forms.NumericUpDown quicknessAF;
        private System.Windows.Forms.NumericUpDown bodyAF;
        private System.Windows.Forms.Label sAnimalForm;
        private System.Windows.Forms.NumericUpDown magicA;
        /// <summary>
        /// Has two decimal places and steps by 0.01, unlike the other attribute spin boxes, which
        /// step by whole numbers.
        /// </summary>
        private System.Windows.Forms.NumericUpDown essenceA;
        private System.Windows.Forms.NumericUpDown reactionA;
        private System.Windows.Forms.Label sReaction;
        private System.Windows.Forms.Label sMagic;
        private System.Windows.Forms.Label sEssence;
        private System.Windows.Forms.NumericUpDown reactionAF;
        private System.Windows.Forms.NumericUpDown runningMultAF;
        /// <summary>
        /// Ranges from -3 to 3. The label sInitDice1 next to it shows the dice type.
        /// </summary>
        private System.Windows.Forms.NumericUpDown initDiceA;
        private System.Windows.Forms.Label sInitDice;
        private System.Windows.Forms.NumericUpDown initDiceAF;
        /// <summary>
        /// The animal form's movement type, taken from the "Run Movement Types" enumeration and
        /// saved as movementAF.
        /// </summary>
        private System.Windows.Forms.ComboBox movement;
        private System.Windows.Forms.Label sMovement;
        private System.Windows.Forms.Label sInitDice1;
        private System.Windows.Forms.Label sInitDice1AF;
        private System.Windows.Forms.CheckBox cbDualBeing;
        private System.Windows.Forms.CheckBox cbAddOnTemplate;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label sRunningMultAF;
        /// <summary>
        /// Holds EffectInfo objects, not strings. The list is the working copy of the race's
        /// effects, and SaveEffects rebuilds the XML from it.
        /// </summary>
        private System.Windows.Forms.ListBox raceEffects;
        private System.Windows.Forms.Label sRaceEffects;
        private System.Windows.Forms.Button bRemoveEffect;
        private System.Windows.Forms.Button bAddEffect;
        private System.Windows.Forms.Label sRequiredSex;
        private System.Windows.Forms.ComboBox requiredSex;
        private System.Windows.Forms.Label sAFAAPower;
        private System.Windows.Forms.Label sAnimalFormAttackAdjustment;
        /// <summary>
        /// afaaPower and afaaDamageLevel both range from -5 to 5 and are saved as powerAF and
        /// damageLevelAF.
        /// </summary>
        private System.Windows.Forms.NumericUpDown afaaDamageLevel;
        private System.Windows.Forms.Label sAFAADamageLevel;
        private System.Windows.Forms.NumericUpDown afaaPower;
        private System.Windows.Forms.Label sAnimalRace;
        /// <summary>
        /// Lists the names of the document's critters and is saved as raceAF for shapeshifters.
        /// </summary>
        private System.Windows.Forms.ComboBox animalRace;
        /// <summary>
        /// No range is set, so this box keeps the NumericUpDown defaults of 0 to 100. Its label
        /// reads as a modifier for add-on templates, but it is still saved under the same
        /// creationPointCost attribute.
        /// </summary>
        private System.Windows.Forms.NumericUpDown creationPointCost;
        private System.Windows.Forms.Label sCreationPointCost;
        private System.Windows.Forms.Label sCreationPriority;
        /// <summary>
        /// Filled with a blank first entry, which Save treats as "no priority". UpdateButtons
        /// disables it for add-on templates.
        /// </summary>
        private System.Windows.Forms.ComboBox creationPriority;
        /// <summary>
        /// Handles the race's name and book. It shares m_node with this tab, and this tab calls its
        /// LoadData and SaveData and relays its Modified event.
        /// </summary>
        private NameBookPageControl nameBookPageControl;

        private XmlElement m_node;
        /// <summary>
        /// Used only as the last argument to MainFrame.Current.ReshowRace.
        /// </summary>
        private RaceView m_view;
        /// <summary>
        /// Maps each primary-race name to its Latin name, ignoring letter case. LoadLists fills it,
        /// and primaryRace_SelectedIndexChanged reads it.
        /// </summary>
        private Hashtable latinNames = CollectionsUtil.CreateCaseInsensitiveHashtable();

        /// <summary>
        /// Starts true so that events raised while InitializeComponent, LoadLists and
        /// RaceInfoTab_Load fill the controls are ignored. It is set to false once, at the end of
        /// RaceInfoTab_Load, and is never set back.
        /// </summary>
        private bool m_loading = true;
        /// <summary>
        /// Set by OnModified and cleared at the end of Save. While it is false, Save writes only
        /// window state.
        /// </summary>
        private bool m_modified = false;

        /// <summary>
        /// The designer's left edge of raceEffects, 232 pixels. It is saved so that UpdateButtons
        /// can put the list back after sliding it left.
        /// </summary>
        private int listLeftX = 0;
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The race's values are not read here. The controls get them only when the Load event runs
        /// RaceInfoTab_Load.
        /// </summary>
        public RaceInfoTab(XmlElement node, RaceView view)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The name control gets the node before anything calls its LoadData, which happens in
            // RaceInfoTab_Load.
            m_node = node;
            nameBookPageControl.Node = m_node;
            nameBookPageControl.Modified += new EventHandler(NameBookPageModified);

            m_view = view;

            // Fills the combo boxes now, so they already hold their items when RaceInfoTab_Load
            // picks values in them.
            LoadLists();

            // Captured before any call to UpdateButtons, because UpdateButtons moves raceEffects
            // and later calls need the original position.
            listLeftX = raceEffects.Left;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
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
            this.sAltered = new System.Windows.Forms.Label();
            this.sQuickness = new System.Windows.Forms.Label();
            this.sStrength = new System.Windows.Forms.Label();
            this.sIntelligence = new System.Windows.Forms.Label();
            this.sWillpower = new System.Windows.Forms.Label();
            this.sCharisma = new System.Windows.Forms.Label();
            this.bodyA = new System.Windows.Forms.NumericUpDown();
            this.quicknessA = new System.Windows.Forms.NumericUpDown();
            this.strengthA = new System.Windows.Forms.NumericUpDown();
            this.charismaA = new System.Windows.Forms.NumericUpDown();
            this.intelligenceA = new System.Windows.Forms.NumericUpDown();
            this.willpowerA = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.sLatinName = new System.Windows.Forms.Label();
            this.latinName = new System.Windows.Forms.TextBox();
            this.plural = new System.Windows.Forms.TextBox();
            this.sPlural = new System.Windows.Forms.Label();
            this.cbSubRace = new System.Windows.Forms.CheckBox();
            this.runningMult = new System.Windows.Forms.NumericUpDown();
            this.sRunningMult = new System.Windows.Forms.Label();
            this.primaryRace = new System.Windows.Forms.ComboBox();
            this.sPrimaryRace = new System.Windows.Forms.Label();
            this.cbShapeshifter = new System.Windows.Forms.CheckBox();
            this.strengthAF = new System.Windows.Forms.NumericUpDown();
            this.quicknessAF = new System.Windows.Forms.NumericUpDown();
            this.bodyAF = new System.Windows.Forms.NumericUpDown();
            this.sAnimalForm = new System.Windows.Forms.Label();
            this.magicA = new System.Windows.Forms.NumericUpDown();
            this.essenceA = new System.Windows.Forms.NumericUpDown();
            this.reactionA = new System.Windows.Forms.NumericUpDown();
            this.sReaction = new System.Windows.Forms.Label();
            this.sMagic = new System.Windows.Forms.Label();
            this.sEssence = new System.Windows.Forms.Label();
            this.reactionAF = new System.Windows.Forms.NumericUpDown();
            this.runningMultAF = new System.Windows.Forms.NumericUpDown();
            this.initDiceA = new System.Windows.Forms.NumericUpDown();
            this.sInitDice = new System.Windows.Forms.Label();
            this.initDiceAF = new System.Windows.Forms.NumericUpDown();
            this.movement = new System.Windows.Forms.ComboBox();
            this.sMovement = new System.Windows.Forms.Label();
            this.sInitDice1 = new System.Windows.Forms.Label();
            this.sInitDice1AF = new System.Windows.Forms.Label();
            this.cbDualBeing = new System.Windows.Forms.CheckBox();
            this.cbAddOnTemplate = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.sRunningMultAF = new System.Windows.Forms.Label();
            this.raceEffects = new System.Windows.Forms.ListBox();
            this.sRaceEffects = new System.Windows.Forms.Label();
            this.bRemoveEffect = new System.Windows.Forms.Button();
            this.bAddEffect = new System.Windows.Forms.Button();
            this.sRequiredSex = new System.Windows.Forms.Label();
            this.requiredSex = new System.Windows.Forms.ComboBox();
            this.afaaDamageLevel = new System.Windows.Forms.NumericUpDown();
            this.sAFAADamageLevel = new System.Windows.Forms.Label();
            this.afaaPower = new System.Windows.Forms.NumericUpDown();
            this.sAFAAPower = new System.Windows.Forms.Label();
            this.sAnimalFormAttackAdjustment = new System.Windows.Forms.Label();
            this.sAnimalRace = new System.Windows.Forms.Label();
            this.animalRace = new System.Windows.Forms.ComboBox();
            this.creationPointCost = new System.Windows.Forms.NumericUpDown();
            this.sCreationPointCost = new System.Windows.Forms.Label();
            this.sCreationPriority = new System.Windows.Forms.Label();
            this.creationPriority = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.bodyA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.quicknessA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.strengthA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.charismaA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.intelligenceA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.willpowerA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.runningMult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.strengthAF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.quicknessAF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bodyAF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.magicA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.essenceA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionAF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.runningMultAF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initDiceA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initDiceAF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.afaaDamageLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.afaaPower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.creationPointCost)).BeginInit();
            this.SuspendLayout();
            // 
            // nameBookPageControl
            // 
            this.nameBookPageControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.nameBookPageControl.Name = "nameBookPageControl";
            this.nameBookPageControl.NewItemText = "New Race";
            this.nameBookPageControl.Node = null;
            this.nameBookPageControl.Size = new System.Drawing.Size(488, 72);
            this.nameBookPageControl.TabIndex = 0;
            // 
            // sBody
            // 
            this.sBody.Location = new System.Drawing.Point(8, 112);
            this.sBody.Name = "sBody";
            this.sBody.Size = new System.Drawing.Size(80, 20);
            this.sBody.TabIndex = 100;
            this.sBody.Text = "Bod&y:";
            this.sBody.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // divider
            // 
            this.divider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.divider.Location = new System.Drawing.Point(0, 64);
            this.divider.Name = "divider";
            this.divider.Size = new System.Drawing.Size(480, 8);
            this.divider.TabIndex = 1;
            this.divider.TabStop = false;
            // 
            // sAltered
            // 
            this.sAltered.Location = new System.Drawing.Point(64, 80);
            this.sAltered.Name = "sAltered";
            this.sAltered.Size = new System.Drawing.Size(64, 24);
            this.sAltered.TabIndex = 2;
            this.sAltered.Text = "Attribute adjustment";
            this.sAltered.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // sQuickness
            // 
            this.sQuickness.Location = new System.Drawing.Point(8, 136);
            this.sQuickness.Name = "sQuickness";
            this.sQuickness.Size = new System.Drawing.Size(80, 20);
            this.sQuickness.TabIndex = 150;
            this.sQuickness.Text = "&Quickness:";
            this.sQuickness.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sStrength
            // 
            this.sStrength.Location = new System.Drawing.Point(8, 160);
            this.sStrength.Name = "sStrength";
            this.sStrength.Size = new System.Drawing.Size(80, 20);
            this.sStrength.TabIndex = 200;
            this.sStrength.Text = "Streng&th:";
            this.sStrength.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sIntelligence
            // 
            this.sIntelligence.Location = new System.Drawing.Point(8, 208);
            this.sIntelligence.Name = "sIntelligence";
            this.sIntelligence.Size = new System.Drawing.Size(80, 20);
            this.sIntelligence.TabIndex = 300;
            this.sIntelligence.Text = "&Intelligence:";
            this.sIntelligence.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sWillpower
            // 
            this.sWillpower.Location = new System.Drawing.Point(8, 232);
            this.sWillpower.Name = "sWillpower";
            this.sWillpower.Size = new System.Drawing.Size(80, 20);
            this.sWillpower.TabIndex = 350;
            this.sWillpower.Text = "Wi&llpower:";
            this.sWillpower.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sCharisma
            // 
            this.sCharisma.Location = new System.Drawing.Point(8, 184);
            this.sCharisma.Name = "sCharisma";
            this.sCharisma.Size = new System.Drawing.Size(80, 20);
            this.sCharisma.TabIndex = 250;
            this.sCharisma.Text = "C&harisma:";
            this.sCharisma.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // bodyA
            // 
            this.bodyA.Location = new System.Drawing.Point(88, 112);
            this.bodyA.Maximum = new System.Decimal(new int[] {
                                                                  20,
                                                                  0,
                                                                  0,
                                                                  0});
            this.bodyA.Minimum = new System.Decimal(new int[] {
                                                                  20,
                                                                  0,
                                                                  0,
                                                                  -2147483648});
            this.bodyA.Name = "bodyA";
            this.bodyA.Size = new System.Drawing.Size(40, 20);
            this.bodyA.TabIndex = 101;
            this.bodyA.TextChanged += new System.EventHandler(this.bodyA_TextChanged);
            // 
            // quicknessA
            // 
            this.quicknessA.Location = new System.Drawing.Point(88, 136);
            this.quicknessA.Maximum = new System.Decimal(new int[] {
                                                                       20,
                                                                       0,
                                                                       0,
                                                                       0});
            this.quicknessA.Minimum = new System.Decimal(new int[] {
                                                                       20,
                                                                       0,
                                                                       0,
                                                                       -2147483648});
            this.quicknessA.Name = "quicknessA";
            this.quicknessA.Size = new System.Drawing.Size(40, 20);
            this.quicknessA.TabIndex = 151;
            this.quicknessA.TextChanged += new System.EventHandler(this.quicknessA_TextChanged);
            // 
            // strengthA
            // 
            this.strengthA.Location = new System.Drawing.Point(88, 160);
            this.strengthA.Maximum = new System.Decimal(new int[] {
                                                                      20,
                                                                      0,
                                                                      0,
                                                                      0});
            this.strengthA.Minimum = new System.Decimal(new int[] {
                                                                      20,
                                                                      0,
                                                                      0,
                                                                      -2147483648});
            this.strengthA.Name = "strengthA";
            this.strengthA.Size = new System.Drawing.Size(40, 20);
            this.strengthA.TabIndex = 201;
            this.strengthA.TextChanged += new System.EventHandler(this.strengthA_TextChanged);
            // 
            // charismaA
            // 
            this.charismaA.Location = new System.Drawing.Point(88, 184);
            this.charismaA.Maximum = new System.Decimal(new int[] {
                                                                      20,
                                                                      0,
                                                                      0,
                                                                      0});
            this.charismaA.Minimum = new System.Decimal(new int[] {
                                                                      20,
                                                                      0,
                                                                      0,
                                                                      -2147483648});
            this.charismaA.Name = "charismaA";
            this.charismaA.Size = new System.Drawing.Size(40, 20);
            this.charismaA.TabIndex = 251;
            this.charismaA.TextChanged += new System.EventHandler(this.charismaA_TextChanged);
            // 
            // intelligenceA
            // 
            this.intelligenceA.Location = new System.Drawing.Point(88, 208);
            this.intelligenceA.Maximum = new System.Decimal(new int[] {
                                                                          20,
                                                                          0,
                                                                          0,
                                                                          0});
            this.intelligenceA.Minimum = new System.Decimal(new int[] {
                                                                          20,
                                                                          0,
                                                                          0,
                                                                          -2147483648});
            this.intelligenceA.Name = "intelligenceA";
            this.intelligenceA.Size = new System.Drawing.Size(40, 20);
            this.intelligenceA.TabIndex = 301;
            this.intelligenceA.TextChanged += new System.EventHandler(this.intelligenceA_TextChanged);
            // 
            // willpowerA
            // 
            this.willpowerA.Location = new System.Drawing.Point(88, 232);
            this.willpowerA.Maximum = new System.Decimal(new int[] {
                                                                       20,
                                                                       0,
                                                                       0,
                                                                       0});
            this.willpowerA.Minimum = new System.Decimal(new int[] {
                                                                       20,
                                                                       0,
                                                                       0,
                                                                       -2147483648});
            this.willpowerA.Name = "willpowerA";
            this.willpowerA.Size = new System.Drawing.Size(40, 20);
            this.willpowerA.TabIndex = 351;
            this.willpowerA.TextChanged += new System.EventHandler(this.willpowerA_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Location = new System.Drawing.Point(0, 392);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(480, 8);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // sLatinName
            // 
            this.sLatinName.Location = new System.Drawing.Point(8, 432);
            this.sLatinName.Name = "sLatinName";
            this.sLatinName.Size = new System.Drawing.Size(80, 20);
            this.sLatinName.TabIndex = 1010;
            this.sLatinName.Text = "Latin name:";
            this.sLatinName.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // latinName
            // 
            this.latinName.Location = new System.Drawing.Point(88, 432);
            this.latinName.Name = "latinName";
            this.latinName.Size = new System.Drawing.Size(152, 20);
            this.latinName.TabIndex = 1011;
            this.latinName.Text = "";
            this.latinName.TextChanged += new System.EventHandler(this.latinName_TextChanged);
            // 
            // plural
            // 
            this.plural.Location = new System.Drawing.Point(88, 408);
            this.plural.Name = "plural";
            this.plural.Size = new System.Drawing.Size(152, 20);
            this.plural.TabIndex = 1000;
            this.plural.Text = "";
            this.plural.TextChanged += new System.EventHandler(this.plural_TextChanged);
            // 
            // sPlural
            // 
            this.sPlural.Location = new System.Drawing.Point(8, 408);
            this.sPlural.Name = "sPlural";
            this.sPlural.Size = new System.Drawing.Size(80, 20);
            this.sPlural.TabIndex = 1000;
            this.sPlural.Text = "Plural name:";
            this.sPlural.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // cbSubRace
            // 
            this.cbSubRace.Location = new System.Drawing.Point(264, 408);
            this.cbSubRace.Name = "cbSubRace";
            this.cbSubRace.Size = new System.Drawing.Size(120, 16);
            this.cbSubRace.TabIndex = 2000;
            this.cbSubRace.Text = "Metahuman variant";
            this.cbSubRace.CheckedChanged += new System.EventHandler(this.cbSubRace_CheckedChanged);
            // 
            // runningMult
            // 
            this.runningMult.Location = new System.Drawing.Point(120, 368);
            this.runningMult.Maximum = new System.Decimal(new int[] {
                                                                        10,
                                                                        0,
                                                                        0,
                                                                        0});
            this.runningMult.Minimum = new System.Decimal(new int[] {
                                                                        1,
                                                                        0,
                                                                        0,
                                                                        0});
            this.runningMult.Name = "runningMult";
            this.runningMult.Size = new System.Drawing.Size(40, 20);
            this.runningMult.TabIndex = 701;
            this.runningMult.Value = new System.Decimal(new int[] {
                                                                      3,
                                                                      0,
                                                                      0,
                                                                      0});
            this.runningMult.TextChanged += new System.EventHandler(this.runningMult_TextChanged);
            // 
            // sRunningMult
            // 
            this.sRunningMult.Location = new System.Drawing.Point(8, 368);
            this.sRunningMult.Name = "sRunningMult";
            this.sRunningMult.Size = new System.Drawing.Size(112, 20);
            this.sRunningMult.TabIndex = 700;
            this.sRunningMult.Text = "Running m&ultiplier:";
            this.sRunningMult.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // primaryRace
            // 
            this.primaryRace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.primaryRace.Location = new System.Drawing.Point(352, 432);
            this.primaryRace.Name = "primaryRace";
            this.primaryRace.Size = new System.Drawing.Size(128, 21);
            this.primaryRace.TabIndex = 2001;
            this.primaryRace.SelectedIndexChanged += new System.EventHandler(this.primaryRace_SelectedIndexChanged);
            // 
            // sPrimaryRace
            // 
            this.sPrimaryRace.Location = new System.Drawing.Point(280, 432);
            this.sPrimaryRace.Name = "sPrimaryRace";
            this.sPrimaryRace.Size = new System.Drawing.Size(72, 20);
            this.sPrimaryRace.TabIndex = 2001;
            this.sPrimaryRace.Text = "Primary race:";
            this.sPrimaryRace.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // cbShapeshifter
            // 
            this.cbShapeshifter.Location = new System.Drawing.Point(264, 464);
            this.cbShapeshifter.Name = "cbShapeshifter";
            this.cbShapeshifter.Size = new System.Drawing.Size(120, 16);
            this.cbShapeshifter.TabIndex = 2100;
            this.cbShapeshifter.Text = "Shapeshifter";
            this.cbShapeshifter.CheckedChanged += new System.EventHandler(this.cbShapeshifter_CheckedChanged);
            // 
            // strengthAF
            // 
            this.strengthAF.Location = new System.Drawing.Point(160, 160);
            this.strengthAF.Maximum = new System.Decimal(new int[] {
                                                                       20,
                                                                       0,
                                                                       0,
                                                                       0});
            this.strengthAF.Minimum = new System.Decimal(new int[] {
                                                                       20,
                                                                       0,
                                                                       0,
                                                                       -2147483648});
            this.strengthAF.Name = "strengthAF";
            this.strengthAF.Size = new System.Drawing.Size(40, 20);
            this.strengthAF.TabIndex = 202;
            this.strengthAF.TextChanged += new System.EventHandler(this.strengthAF_TextChanged);
            // 
            // quicknessAF
            // 
            this.quicknessAF.Location = new System.Drawing.Point(160, 136);
            this.quicknessAF.Maximum = new System.Decimal(new int[] {
                                                                        20,
                                                                        0,
                                                                        0,
                                                                        0});
            this.quicknessAF.Minimum = new System.Decimal(new int[] {
                                                                        20,
                                                                        0,
                                                                        0,
                                                                        -2147483648});
            this.quicknessAF.Name = "quicknessAF";
            this.quicknessAF.Size = new System.Drawing.Size(40, 20);
            this.quicknessAF.TabIndex = 152;
            this.quicknessAF.TextChanged += new System.EventHandler(this.quicknessAF_TextChanged);
            // 
            // bodyAF
            // 
            this.bodyAF.Location = new System.Drawing.Point(160, 112);
            this.bodyAF.Maximum = new System.Decimal(new int[] {
                                                                   20,
                                                                   0,
                                                                   0,
                                                                   0});
            this.bodyAF.Minimum = new System.Decimal(new int[] {
                                                                   20,
                                                                   0,
                                                                   0,
                                                                   -2147483648});
            this.bodyAF.Name = "bodyAF";
            this.bodyAF.Size = new System.Drawing.Size(40, 20);
            this.bodyAF.TabIndex = 102;
            this.bodyAF.TextChanged += new System.EventHandler(this.bodyAF_TextChanged);
            // 
            // sAnimalForm
            // 
            this.sAnimalForm.Location = new System.Drawing.Point(128, 80);
            this.sAnimalForm.Name = "sAnimalForm";
            this.sAnimalForm.Size = new System.Drawing.Size(72, 24);
            this.sAnimalForm.TabIndex = 2;
            this.sAnimalForm.Text = "Animal form adjustment";
            this.sAnimalForm.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // magicA
            // 
            this.magicA.Location = new System.Drawing.Point(88, 304);
            this.magicA.Maximum = new System.Decimal(new int[] {
                                                                   20,
                                                                   0,
                                                                   0,
                                                                   0});
            this.magicA.Minimum = new System.Decimal(new int[] {
                                                                   20,
                                                                   0,
                                                                   0,
                                                                   -2147483648});
            this.magicA.Name = "magicA";
            this.magicA.Size = new System.Drawing.Size(40, 20);
            this.magicA.TabIndex = 501;
            this.magicA.TextChanged += new System.EventHandler(this.magicA_TextChanged);
            // 
            // essenceA
            // 
            this.essenceA.DecimalPlaces = 2;
            this.essenceA.Increment = new System.Decimal(new int[] {
                                                                       1,
                                                                       0,
                                                                       0,
                                                                       131072});
            this.essenceA.Location = new System.Drawing.Point(88, 280);
            this.essenceA.Maximum = new System.Decimal(new int[] {
                                                                     20,
                                                                     0,
                                                                     0,
                                                                     0});
            this.essenceA.Minimum = new System.Decimal(new int[] {
                                                                     20,
                                                                     0,
                                                                     0,
                                                                     -2147483648});
            this.essenceA.Name = "essenceA";
            this.essenceA.Size = new System.Drawing.Size(56, 20);
            this.essenceA.TabIndex = 451;
            this.essenceA.TextChanged += new System.EventHandler(this.essenceA_TextChanged);
            // 
            // reactionA
            // 
            this.reactionA.Location = new System.Drawing.Point(88, 256);
            this.reactionA.Maximum = new System.Decimal(new int[] {
                                                                      20,
                                                                      0,
                                                                      0,
                                                                      0});
            this.reactionA.Minimum = new System.Decimal(new int[] {
                                                                      20,
                                                                      0,
                                                                      0,
                                                                      -2147483648});
            this.reactionA.Name = "reactionA";
            this.reactionA.Size = new System.Drawing.Size(40, 20);
            this.reactionA.TabIndex = 401;
            this.reactionA.TextChanged += new System.EventHandler(this.reactionA_TextChanged);
            // 
            // sReaction
            // 
            this.sReaction.Location = new System.Drawing.Point(8, 256);
            this.sReaction.Name = "sReaction";
            this.sReaction.Size = new System.Drawing.Size(80, 20);
            this.sReaction.TabIndex = 400;
            this.sReaction.Text = "&Reaction:";
            this.sReaction.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sMagic
            // 
            this.sMagic.Location = new System.Drawing.Point(8, 304);
            this.sMagic.Name = "sMagic";
            this.sMagic.Size = new System.Drawing.Size(80, 20);
            this.sMagic.TabIndex = 500;
            this.sMagic.Text = "Ma&gic:";
            this.sMagic.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sEssence
            // 
            this.sEssence.Location = new System.Drawing.Point(8, 280);
            this.sEssence.Name = "sEssence";
            this.sEssence.Size = new System.Drawing.Size(80, 20);
            this.sEssence.TabIndex = 450;
            this.sEssence.Text = "E&ssence:";
            this.sEssence.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // reactionAF
            // 
            this.reactionAF.Location = new System.Drawing.Point(160, 256);
            this.reactionAF.Maximum = new System.Decimal(new int[] {
                                                                       20,
                                                                       0,
                                                                       0,
                                                                       0});
            this.reactionAF.Minimum = new System.Decimal(new int[] {
                                                                       20,
                                                                       0,
                                                                       0,
                                                                       -2147483648});
            this.reactionAF.Name = "reactionAF";
            this.reactionAF.Size = new System.Drawing.Size(40, 20);
            this.reactionAF.TabIndex = 402;
            this.reactionAF.TextChanged += new System.EventHandler(this.reactionAF_TextChanged);
            // 
            // runningMultAF
            // 
            this.runningMultAF.Location = new System.Drawing.Point(296, 368);
            this.runningMultAF.Maximum = new System.Decimal(new int[] {
                                                                          10,
                                                                          0,
                                                                          0,
                                                                          0});
            this.runningMultAF.Minimum = new System.Decimal(new int[] {
                                                                          1,
                                                                          0,
                                                                          0,
                                                                          0});
            this.runningMultAF.Name = "runningMultAF";
            this.runningMultAF.Size = new System.Drawing.Size(40, 20);
            this.runningMultAF.TabIndex = 703;
            this.runningMultAF.Value = new System.Decimal(new int[] {
                                                                        3,
                                                                        0,
                                                                        0,
                                                                        0});
            this.runningMultAF.TextChanged += new System.EventHandler(this.runningMultAF_TextChanged);
            // 
            // initDiceA
            // 
            this.initDiceA.Location = new System.Drawing.Point(88, 328);
            this.initDiceA.Maximum = new System.Decimal(new int[] {
                                                                      3,
                                                                      0,
                                                                      0,
                                                                      0});
            this.initDiceA.Minimum = new System.Decimal(new int[] {
                                                                      3,
                                                                      0,
                                                                      0,
                                                                      -2147483648});
            this.initDiceA.Name = "initDiceA";
            this.initDiceA.Size = new System.Drawing.Size(40, 20);
            this.initDiceA.TabIndex = 551;
            this.initDiceA.TextChanged += new System.EventHandler(this.initDiceA_TextChanged);
            // 
            // sInitDice
            // 
            this.sInitDice.Location = new System.Drawing.Point(8, 328);
            this.sInitDice.Name = "sInitDice";
            this.sInitDice.Size = new System.Drawing.Size(80, 20);
            this.sInitDice.TabIndex = 550;
            this.sInitDice.Text = "Initiative &dice:";
            this.sInitDice.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // initDiceAF
            // 
            this.initDiceAF.Location = new System.Drawing.Point(160, 328);
            this.initDiceAF.Maximum = new System.Decimal(new int[] {
                                                                       3,
                                                                       0,
                                                                       0,
                                                                       0});
            this.initDiceAF.Minimum = new System.Decimal(new int[] {
                                                                       3,
                                                                       0,
                                                                       0,
                                                                       -2147483648});
            this.initDiceAF.Name = "initDiceAF";
            this.initDiceAF.Size = new System.Drawing.Size(40, 20);
            this.initDiceAF.TabIndex = 553;
            this.initDiceAF.TextChanged += new System.EventHandler(this.initDiceAF_TextChanged);
            // 
            // movement
            // 
            this.movement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.movement.Location = new System.Drawing.Point(408, 368);
            this.movement.Name = "movement";
            this.movement.Size = new System.Drawing.Size(72, 21);
            this.movement.TabIndex = 705;
            this.movement.SelectedIndexChanged += new System.EventHandler(this.movement_SelectedIndexChanged);
            // 
            // sMovement
            // 
            this.sMovement.Location = new System.Drawing.Point(344, 368);
            this.sMovement.Name = "sMovement";
            this.sMovement.Size = new System.Drawing.Size(64, 20);
            this.sMovement.TabIndex = 704;
            this.sMovement.Text = "Mo&vement:";
            this.sMovement.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sInitDice1
            // 
            this.sInitDice1.Location = new System.Drawing.Point(128, 328);
            this.sInitDice1.Name = "sInitDice1";
            this.sInitDice1.Size = new System.Drawing.Size(24, 20);
            this.sInitDice1.TabIndex = 552;
            this.sInitDice1.Text = "D6";
            this.sInitDice1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sInitDice1AF
            // 
            this.sInitDice1AF.Location = new System.Drawing.Point(200, 328);
            this.sInitDice1AF.Name = "sInitDice1AF";
            this.sInitDice1AF.Size = new System.Drawing.Size(24, 20);
            this.sInitDice1AF.TabIndex = 554;
            this.sInitDice1AF.Text = "D6";
            this.sInitDice1AF.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbDualBeing
            // 
            this.cbDualBeing.Location = new System.Drawing.Point(264, 552);
            this.cbDualBeing.Name = "cbDualBeing";
            this.cbDualBeing.Size = new System.Drawing.Size(120, 16);
            this.cbDualBeing.TabIndex = 2120;
            this.cbDualBeing.Text = "Dual being";
            this.cbDualBeing.CheckedChanged += new System.EventHandler(this.cbDualBeing_CheckedChanged);
            // 
            // cbAddOnTemplate
            // 
            this.cbAddOnTemplate.Location = new System.Drawing.Point(264, 520);
            this.cbAddOnTemplate.Name = "cbAddOnTemplate";
            this.cbAddOnTemplate.Size = new System.Drawing.Size(120, 16);
            this.cbAddOnTemplate.TabIndex = 2110;
            this.cbAddOnTemplate.Text = "Add-on template";
            this.cbAddOnTemplate.CheckedChanged += new System.EventHandler(this.cbAddOnTemplate_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox2.Location = new System.Drawing.Point(4, 352);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(480, 8);
            this.groupBox2.TabIndex = 2121;
            this.groupBox2.TabStop = false;
            // 
            // sRunningMultAF
            // 
            this.sRunningMultAF.Location = new System.Drawing.Point(176, 368);
            this.sRunningMultAF.Name = "sRunningMultAF";
            this.sRunningMultAF.Size = new System.Drawing.Size(120, 20);
            this.sRunningMultAF.TabIndex = 702;
            this.sRunningMultAF.Text = "Animal for&m multiplier:";
            this.sRunningMultAF.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // raceEffects
            // 
            this.raceEffects.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.raceEffects.IntegralHeight = false;
            this.raceEffects.Location = new System.Drawing.Point(232, 96);
            this.raceEffects.Name = "raceEffects";
            this.raceEffects.Size = new System.Drawing.Size(248, 224);
            this.raceEffects.TabIndex = 601;
            this.raceEffects.SelectedIndexChanged += new System.EventHandler(this.raceEffects_SelectedIndexChanged);
            // 
            // sRaceEffects
            // 
            this.sRaceEffects.Location = new System.Drawing.Point(232, 80);
            this.sRaceEffects.Name = "sRaceEffects";
            this.sRaceEffects.Size = new System.Drawing.Size(104, 14);
            this.sRaceEffects.TabIndex = 600;
            this.sRaceEffects.Text = "Other race effects:";
            this.sRaceEffects.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // bRemoveEffect
            // 
            this.bRemoveEffect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.bRemoveEffect.Location = new System.Drawing.Point(408, 328);
            this.bRemoveEffect.Name = "bRemoveEffect";
            this.bRemoveEffect.TabIndex = 611;
            this.bRemoveEffect.Text = "Remove...";
            this.bRemoveEffect.Click += new System.EventHandler(this.bRemoveEffect_Click);
            // 
            // bAddEffect
            // 
            this.bAddEffect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.bAddEffect.Location = new System.Drawing.Point(328, 328);
            this.bAddEffect.Name = "bAddEffect";
            this.bAddEffect.TabIndex = 610;
            this.bAddEffect.Text = "Add...";
            this.bAddEffect.Click += new System.EventHandler(this.bAddEffect_Click);
            // 
            // sRequiredSex
            // 
            this.sRequiredSex.Location = new System.Drawing.Point(8, 456);
            this.sRequiredSex.Name = "sRequiredSex";
            this.sRequiredSex.Size = new System.Drawing.Size(80, 20);
            this.sRequiredSex.TabIndex = 1050;
            this.sRequiredSex.Text = "Required sex:";
            this.sRequiredSex.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // requiredSex
            // 
            this.requiredSex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.requiredSex.Location = new System.Drawing.Point(88, 456);
            this.requiredSex.Name = "requiredSex";
            this.requiredSex.Size = new System.Drawing.Size(152, 21);
            this.requiredSex.TabIndex = 1051;
            this.requiredSex.SelectedIndexChanged += new System.EventHandler(this.requiredSex_SelectedIndexChanged);
            // 
            // afaaDamageLevel
            // 
            this.afaaDamageLevel.Location = new System.Drawing.Point(200, 568);
            this.afaaDamageLevel.Maximum = new System.Decimal(new int[] {
                                                                            5,
                                                                            0,
                                                                            0,
                                                                            0});
            this.afaaDamageLevel.Minimum = new System.Decimal(new int[] {
                                                                            5,
                                                                            0,
                                                                            0,
                                                                            -2147483648});
            this.afaaDamageLevel.Name = "afaaDamageLevel";
            this.afaaDamageLevel.Size = new System.Drawing.Size(40, 20);
            this.afaaDamageLevel.TabIndex = 1204;
            this.afaaDamageLevel.TextChanged += new System.EventHandler(this.afaaDamageLevel_TextChanged);
            // 
            // sAFAADamageLevel
            // 
            this.sAFAADamageLevel.Location = new System.Drawing.Point(120, 568);
            this.sAFAADamageLevel.Name = "sAFAADamageLevel";
            this.sAFAADamageLevel.Size = new System.Drawing.Size(80, 20);
            this.sAFAADamageLevel.TabIndex = 1203;
            this.sAFAADamageLevel.Text = "Damage level:";
            this.sAFAADamageLevel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // afaaPower
            // 
            this.afaaPower.Location = new System.Drawing.Point(72, 568);
            this.afaaPower.Maximum = new System.Decimal(new int[] {
                                                                      5,
                                                                      0,
                                                                      0,
                                                                      0});
            this.afaaPower.Minimum = new System.Decimal(new int[] {
                                                                      5,
                                                                      0,
                                                                      0,
                                                                      -2147483648});
            this.afaaPower.Name = "afaaPower";
            this.afaaPower.Size = new System.Drawing.Size(40, 20);
            this.afaaPower.TabIndex = 1202;
            this.afaaPower.TextChanged += new System.EventHandler(this.afaaPower_TextChanged);
            // 
            // sAFAAPower
            // 
            this.sAFAAPower.Location = new System.Drawing.Point(24, 568);
            this.sAFAAPower.Name = "sAFAAPower";
            this.sAFAAPower.Size = new System.Drawing.Size(48, 20);
            this.sAFAAPower.TabIndex = 1201;
            this.sAFAAPower.Text = "Power:";
            this.sAFAAPower.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sAnimalFormAttackAdjustment
            // 
            this.sAnimalFormAttackAdjustment.Location = new System.Drawing.Point(8, 544);
            this.sAnimalFormAttackAdjustment.Name = "sAnimalFormAttackAdjustment";
            this.sAnimalFormAttackAdjustment.Size = new System.Drawing.Size(160, 20);
            this.sAnimalFormAttackAdjustment.TabIndex = 1200;
            this.sAnimalFormAttackAdjustment.Text = "Animal form attack adjustment:";
            this.sAnimalFormAttackAdjustment.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sAnimalRace
            // 
            this.sAnimalRace.Location = new System.Drawing.Point(280, 488);
            this.sAnimalRace.Name = "sAnimalRace";
            this.sAnimalRace.Size = new System.Drawing.Size(72, 20);
            this.sAnimalRace.TabIndex = 2101;
            this.sAnimalRace.Text = "Animal race:";
            this.sAnimalRace.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // animalRace
            // 
            this.animalRace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.animalRace.Location = new System.Drawing.Point(352, 488);
            this.animalRace.Name = "animalRace";
            this.animalRace.Size = new System.Drawing.Size(128, 21);
            this.animalRace.TabIndex = 2102;
            this.animalRace.SelectedIndexChanged += new System.EventHandler(this.animalRace_SelectedIndexChanged);
            // 
            // creationPointCost
            // 
            this.creationPointCost.Location = new System.Drawing.Point(144, 488);
            this.creationPointCost.Name = "creationPointCost";
            this.creationPointCost.Size = new System.Drawing.Size(40, 20);
            this.creationPointCost.TabIndex = 1101;
            this.creationPointCost.TextChanged += new System.EventHandler(this.creationPointCost_TextChanged);
            // 
            // sCreationPointCost
            // 
            this.sCreationPointCost.Location = new System.Drawing.Point(8, 488);
            this.sCreationPointCost.Name = "sCreationPointCost";
            this.sCreationPointCost.Size = new System.Drawing.Size(136, 20);
            this.sCreationPointCost.TabIndex = 1100;
            this.sCreationPointCost.Text = "Creation point cost:";
            this.sCreationPointCost.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sCreationPriority
            // 
            this.sCreationPriority.Location = new System.Drawing.Point(8, 512);
            this.sCreationPriority.Name = "sCreationPriority";
            this.sCreationPriority.Size = new System.Drawing.Size(136, 20);
            this.sCreationPriority.TabIndex = 1110;
            this.sCreationPriority.Text = "Creation minimum priority:";
            this.sCreationPriority.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // creationPriority
            // 
            this.creationPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.creationPriority.Location = new System.Drawing.Point(144, 512);
            this.creationPriority.Name = "creationPriority";
            this.creationPriority.Size = new System.Drawing.Size(40, 21);
            this.creationPriority.TabIndex = 1111;
            this.creationPriority.SelectedIndexChanged += new System.EventHandler(this.creationPriority_SelectedIndexChanged);
            // 
            // RaceInfoTab
            // 
            this.AutoScroll = true;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.creationPriority,
                                                                          this.sCreationPriority,
                                                                          this.creationPointCost,
                                                                          this.sCreationPointCost,
                                                                          this.sAnimalRace,
                                                                          this.animalRace,
                                                                          this.afaaDamageLevel,
                                                                          this.sAFAADamageLevel,
                                                                          this.afaaPower,
                                                                          this.sAFAAPower,
                                                                          this.sAnimalFormAttackAdjustment,
                                                                          this.requiredSex,
                                                                          this.sRequiredSex,
                                                                          this.bAddEffect,
                                                                          this.bRemoveEffect,
                                                                          this.sRaceEffects,
                                                                          this.raceEffects,
                                                                          this.sRunningMultAF,
                                                                          this.groupBox2,
                                                                          this.cbAddOnTemplate,
                                                                          this.cbDualBeing,
                                                                          this.sInitDice1AF,
                                                                          this.sInitDice1,
                                                                          this.sMovement,
                                                                          this.movement,
                                                                          this.initDiceAF,
                                                                          this.initDiceA,
                                                                          this.sInitDice,
                                                                          this.runningMultAF,
                                                                          this.reactionAF,
                                                                          this.magicA,
                                                                          this.essenceA,
                                                                          this.reactionA,
                                                                          this.sReaction,
                                                                          this.sMagic,
                                                                          this.sEssence,
                                                                          this.strengthAF,
                                                                          this.quicknessAF,
                                                                          this.bodyAF,
                                                                          this.sAnimalForm,
                                                                          this.cbShapeshifter,
                                                                          this.sPrimaryRace,
                                                                          this.primaryRace,
                                                                          this.runningMult,
                                                                          this.sRunningMult,
                                                                          this.cbSubRace,
                                                                          this.plural,
                                                                          this.sPlural,
                                                                          this.latinName,
                                                                          this.sLatinName,
                                                                          this.groupBox1,
                                                                          this.willpowerA,
                                                                          this.intelligenceA,
                                                                          this.charismaA,
                                                                          this.strengthA,
                                                                          this.quicknessA,
                                                                          this.bodyA,
                                                                          this.sCharisma,
                                                                          this.sWillpower,
                                                                          this.sIntelligence,
                                                                          this.sStrength,
                                                                          this.sQuickness,
                                                                          this.sAltered,
                                                                          this.divider,
                                                                          this.sBody,
                                                                          this.nameBookPageControl});
            this.Name = "RaceInfoTab";
            this.Size = new System.Drawing.Size(488, 600);
            this.VisibleChanged += new System.EventHandler(this.RaceInfoTab_VisibleChanged);
            this.Load += new System.EventHandler(this.RaceInfoTab_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bodyA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.quicknessA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.strengthA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.charismaA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.intelligenceA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.willpowerA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.runningMult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.strengthAF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.quicknessAF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bodyAF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.magicA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.essenceA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reactionAF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.runningMultAF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initDiceA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initDiceAF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.afaaDamageLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.afaaPower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.creationPointCost)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The race element being edited.
        /// </summary>
        public XmlElement Node
        {
            get { return m_node; }
        }

        #region UI control

        private void RaceInfoTab_VisibleChanged(object sender, System.EventArgs e) 
        {
            if (Visible) 
            {
                // The enabled and visible states are recomputed whenever the tab becomes visible.
                UpdateButtons();
            }
        }

        protected virtual void SaveState() 
        {
            if (DesignMode)
            {
                return;
            }

            // The name and book control's layout is stored under this tab's settings path, and
            // LoadState reads it back from the same path.
            nameBookPageControl.SaveState(Config, WindowStateConfigLocation + "/NameBookPageControl");
        }

        /// <summary>
        /// Reads the name control's layout from the path that SaveState writes to.
        /// </summary>
        protected virtual void LoadState() 
        {
            if (DesignMode)
            {
                return;
            }

            nameBookPageControl.LoadState(Config, WindowStateConfigLocation + "/NameBookPageControl");
        }

        /// <summary>
        /// A constant path, so every race tab stores and restores one shared layout for its name
        /// control, unless a subclass overrides this property.
        /// </summary>
        protected virtual string WindowStateConfigLocation 
        {
            get 
            {
                return "Settings/RaceView";
            }
        }

        /// <summary>
        /// Reads the application's user configuration from the running main frame on each access.
        /// </summary>
        protected virtual EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig Config 
        {
            get 
            {
                return MainFrame.Current.Config;
            }
        }

        /// <summary>
        /// LoadState runs before base.OnLoad. base.OnLoad raises the Load event and so runs
        /// RaceInfoTab_Load, which means the saved layout is in place before the race data fills
        /// the controls.
        /// </summary>
        protected override void OnLoad(EventArgs e) 
        {
            if (!DesignMode) 
            {
                LoadState();
            }
            base.OnLoad(e);
        }
        #endregion

        #region ISave members

        /// <summary>
        /// Normal-form adjustments are written on every Save, whatever the variant flags. Values go
        /// out through decimal.ToString(), which formats with the current culture.
        /// </summary>
        private void SaveAttributes(XmlElement stats) 
        {
            // A missing Attributes element is created so that Save works on a race that has never
            // been saved.
            XmlElement data = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Attributes", TableHelpers.NSManager);
			if (data == null) 
			{
				data = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Attributes", TableHelpers.SR3Namespace);
				stats.AppendChild(data);
			}
            
            data.SetAttribute("bodyA", this.bodyA.Value.ToString());
            data.SetAttribute("quicknessA", this.quicknessA.Value.ToString());
            data.SetAttribute("strengthA", this.strengthA.Value.ToString());
            data.SetAttribute("charismaA", this.charismaA.Value.ToString());
            data.SetAttribute("intelligenceA", this.intelligenceA.Value.ToString());
            data.SetAttribute("willpowerA", this.willpowerA.Value.ToString());
            data.SetAttribute("reactionA", this.reactionA.Value.ToString());
            data.SetAttribute("essenceA", this.essenceA.Value.ToString());
            data.SetAttribute("magicA", this.magicA.Value.ToString());
            data.SetAttribute("initiativeDiceA", this.initDiceA.Value.ToString());

            // Animal-form values are written only for shapeshifters; the condition is passed to
            // Utils.SaveConditional with each value.
            Utils.SaveConditional(data, "bodyAF", cbShapeshifter.Checked, this.bodyAF.Value.ToString());
            Utils.SaveConditional(data, "quicknessAF", cbShapeshifter.Checked, this.quicknessAF.Value.ToString());
            Utils.SaveConditional(data, "strengthAF", cbShapeshifter.Checked, this.strengthAF.Value.ToString());
            Utils.SaveConditional(data, "reactionAF", cbShapeshifter.Checked, this.reactionAF.Value.ToString());
            Utils.SaveConditional(data, "initiativeDiceAF", cbShapeshifter.Checked, this.initDiceAF.Value.ToString());
        }

        /// <summary>
        /// Replaces the whole Effects content on each Save. The XML then holds the list's effects
        /// in list order, and an effect removed from the list also disappears from the XML.
        /// </summary>
        private void SaveEffects(XmlElement stats)
        {
            XmlElement data = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Effects", TableHelpers.NSManager);
			if (data == null) 
			{
				data = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Effects", TableHelpers.SR3Namespace);
				stats.AppendChild(data);
			}

            // delete all existing effects
            while (data.ChildNodes.Count > 0) 
            {
                // Removes the first child each time, because ChildNodes is a live list and its
                // indices shift after every removal.
                data.RemoveChild(data.ChildNodes[0]);
            }

            // add all effects in the list
            foreach (EffectInfo info in raceEffects.Items) 
            {
                // Each effect gets its own Effect element, which EffectInfo fills in; LoadEffects
                // reads them back through the Effects/Effect path.
                XmlElement effect = data.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Effect", TableHelpers.SR3Namespace);
                data.AppendChild(effect);

                // EffectInfo writes its own fields into the new element. The element is appended
                // first, so it already belongs to the document when ToXml runs.
                info.ToXml(effect);
            }
        }

        /// <summary>
        /// The public save entry point. It always stores window state and stores race data only
        /// after an edit.
        /// </summary>
        public void Save() 
        {
            SaveState();

            // SaveState runs first, so window state for the name and book control is stored even
            // when there is no data to write.
            if (!m_modified) 
            {
                return;
            }

            // The name and book are written before the other attributes.
            nameBookPageControl.SaveData();

            SaveAttributes(m_node);
            SaveEffects(m_node);

            // For an add-on template the value is an adjustment to the base race's multiplier, so
            // it goes under a separate attribute name. Whichever attribute is not written keeps
            // its old value in the XML; RaceInfoTab_Load reads the matching one back using the
            // same test.
            if (cbAddOnTemplate.Checked)
            {
                m_node.SetAttribute("runningMultiplierA", this.runningMult.Value.ToString());
            }
            else 
            {
                m_node.SetAttribute("runningMultiplier", this.runningMult.Value.ToString());
            }

            // animal data
            Utils.SaveConditional(m_node, "raceAF", cbShapeshifter.Checked, this.animalRace.Text);
            Utils.SaveConditional(m_node, "runningMultiplierAF", cbShapeshifter.Checked, this.runningMultAF.Value.ToString());
            Utils.SaveConditional(m_node, "movementAF", cbShapeshifter.Checked, this.movement.Text);
            Utils.SaveConditional(m_node, "powerAF", cbShapeshifter.Checked, this.afaaPower.Value.ToString());
            Utils.SaveConditional(m_node, "damageLevelAF", cbShapeshifter.Checked, this.afaaDamageLevel.Value.ToString());

            // naming data
            m_node.SetAttribute("plural", this.plural.Text);
            m_node.SetAttribute("latinName", this.latinName.Text);
            m_node.SetAttribute("requiredSex", this.requiredSex.Text);

            // variants
            Utils.SaveBoolean(m_node, "metahumanVariant", cbSubRace.Checked);
            Utils.SaveConditional(m_node, "primaryRace", cbSubRace.Checked, this.primaryRace.Text);
            Utils.SaveBoolean(m_node, "shapeshifter", cbShapeshifter.Checked);
            Utils.SaveBoolean(m_node, "addOnTemplate", cbAddOnTemplate.Checked);
            Utils.SaveBoolean(m_node, "dualBeing", cbDualBeing.Checked);

            // The same attribute holds a cost or, for an add-on template, a modifier. Only the
            // label changes between the two.
            m_node.SetAttribute("creationPointCost", this.creationPointCost.Value.ToString());
            // An empty priority is the blank entry added by LoadListWithEmptyValue; it is passed
            // to SaveConditional as false.
            Utils.SaveConditional(m_node, "creationPriority", (creationPriority.Text.Length > 0), this.creationPriority.Text);

            // Cleared only after every attribute has been written, so a later Save with no edits
            // writes nothing.
            m_modified = false;

            // Refreshes the enabled and visible states after saving, in the same way as after an
            // edit.
            UpdateButtons();
        }
        #endregion

        #region load 
        /// <summary>
        /// Populate the various combo boxes.
        /// </summary>
        private void LoadLists()
        {
            // The third argument is passed as true to all three enumeration loads.
            Enumerations.LoadList(this.movement, "Run Movement Types", true);
            Enumerations.LoadList(this.requiredSex, "Required Sex", true);
            Enumerations.LoadListWithEmptyValue(this.creationPriority, "Creation Priority", true);

            // load subrace data
            string query="./" + TableHelpers.SR3Prefix + ":Races/" + TableHelpers.SR3Prefix + ":Race";
            // Reads the top-level Races/Race elements of the main document, not the element being
            // edited.
            XmlNodeList races = MainFrame.Current.Document.DocumentElement.SelectNodes(query, TableHelpers.NSManager);
            foreach (XmlElement race in races) 
            {
                // Only races without a metahumanVariant attribute are listed as possible primary
                // races. Races of the same name, in any letter case, share the last one's Latin
                // name.
                if (race.GetAttribute("metahumanVariant").Length == 0) 
                {
                    primaryRace.Items.Add(race.GetAttribute("name"));
                    latinNames[race.GetAttribute("name")] = race.GetAttribute("latinName");
                }
            }

            // A shapeshifter's animal form is one of the file's critters.
            query = "./" + TableHelpers.SR3Prefix + ":Critters/" + TableHelpers.SR3Prefix + ":Critter";
            // Each critter's name attribute becomes one entry, in document order.
            foreach (XmlElement critter in MainFrame.Current.Document.DocumentElement.SelectNodes(query, TableHelpers.NSManager)) 
            {
                animalRace.Items.Add(critter.GetAttribute("name"));
            }
        }

        #endregion

        #region Load
        /// <summary>
        /// Load the attributes table data for the race.
        /// </summary>
        /// <param name="stats"></param>
        private void LoadAttributes(XmlElement stats)
        {
            XmlElement data = (XmlElement)stats.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Attributes", TableHelpers.NSManager);
			// Loading creates an empty Attributes element when none exists, so the race node is
			// changed even before any edit; the missing attributes reach LoadNumericUpDown as
			// empty strings.
			if (data == null) 
			{
				data = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Attributes", TableHelpers.SR3Namespace);
				stats.AppendChild(data);
			}

            // Normal-form values; an attribute missing from the XML arrives as an empty string.
            Utils.LoadNumericUpDown(this.bodyA, data.GetAttribute("bodyA"));
            Utils.LoadNumericUpDown(this.quicknessA, data.GetAttribute("quicknessA"));
            Utils.LoadNumericUpDown(this.strengthA, data.GetAttribute("strengthA"));
            Utils.LoadNumericUpDown(this.charismaA, data.GetAttribute("charismaA"));
            Utils.LoadNumericUpDown(this.intelligenceA, data.GetAttribute("intelligenceA"));
            Utils.LoadNumericUpDown(this.willpowerA, data.GetAttribute("willpowerA"));
            Utils.LoadNumericUpDown(this.reactionA, data.GetAttribute("reactionA"));
            Utils.LoadNumericUpDown(this.essenceA, data.GetAttribute("essenceA"));
            Utils.LoadNumericUpDown(this.magicA, data.GetAttribute("magicA"));
            Utils.LoadNumericUpDown(this.initDiceA, data.GetAttribute("initiativeDiceA"));

            // Animal-form values are loaded even for races that are not shapeshifters.
            // UpdateButtons then hides their controls, and SaveAttributes saves them only for
            // shapeshifters.
            Utils.LoadNumericUpDown(this.bodyAF, data.GetAttribute("bodyAF"));
            Utils.LoadNumericUpDown(this.quicknessAF, data.GetAttribute("quicknessAF"));
            Utils.LoadNumericUpDown(this.strengthAF, data.GetAttribute("strengthAF"));
            Utils.LoadNumericUpDown(this.reactionAF, data.GetAttribute("reactionAF"));
            Utils.LoadNumericUpDown(this.initDiceAF, data.GetAttribute("initiativeDiceAF"));
        }

        /// <summary>
        /// Clears the list first, so a repeated call does not duplicate effects. The ListBox shows
        /// each EffectInfo through its ToString, because no DisplayMember is set.
        /// </summary>
        private void LoadEffects(XmlElement stats)
        {
            raceEffects.Items.Clear();

			XmlNodeList list = stats.SelectNodes("./" + TableHelpers.SR3Prefix + ":Effects/" + TableHelpers.SR3Prefix + ":Effect", TableHelpers.NSManager);
			foreach (XmlElement effect in list) 
			{
                EffectInfo info = new EffectInfo(effect);
                raceEffects.Items.Add(info);
			}
		}

        /// <summary>
        /// Handles the Load event after LoadState has run. Name and book data are loaded first,
        /// because the plural default below uses ItemName.
        /// </summary>
        private void RaceInfoTab_Load(object sender, System.EventArgs e)
        {
            nameBookPageControl.LoadData();

            LoadAttributes(m_node);
            LoadEffects(m_node);

            this.plural.Text = m_node.GetAttribute("plural");
            // A race with no stored plural gets its name plus "s" as a default. m_loading is still
            // true here, so this default does not mark the race as modified.
            if (plural.Text.Length == 0) 
            {
                // For example, a race named Troll with no plural attribute gets the plural Trolls.
                plural.Text = nameBookPageControl.ItemName + "s";
            }
            this.latinName.Text = m_node.GetAttribute("latinName");
            // "Either" is passed as the fallback for a missing or unknown requiredSex value.
            Utils.FindDefaultValue(requiredSex, m_node.GetAttribute("requiredSex"), "Either");

            // Booleans are compared with bool.ToString in lower case, "true"; a missing attribute
            // is empty, so the box ends up unchecked.
            this.cbSubRace.Checked = m_node.GetAttribute("metahumanVariant").ToLower().Equals(true.ToString().ToLower());
            // Dwarf is passed as the fallback primary race. The value is loaded even when the
            // variant box is clear, and the combo box then stays disabled.
            Utils.FindDefaultValue(primaryRace, m_node.GetAttribute("primaryRace"), "Dwarf");

            this.cbShapeshifter.Checked = m_node.GetAttribute("shapeshifter").ToLower().Equals(true.ToString().ToLower());
            // Bear is passed as the fallback animal race for races without raceAF.
            Utils.FindDefaultValue(this.animalRace, m_node.GetAttribute("raceAF"), "Bear");

            this.cbAddOnTemplate.Checked = m_node.GetAttribute("addOnTemplate").ToLower().Equals(true.ToString().ToLower());
            this.cbDualBeing.Checked = m_node.GetAttribute("dualBeing").ToLower().Equals(true.ToString().ToLower());

            // The same add-on test that Save uses picks the attribute name, so the flag has to be
            // loaded before the multiplier.
            if (cbAddOnTemplate.Checked)
            {
                Utils.LoadNumericUpDown(this.runningMult, m_node.GetAttribute("runningMultiplierA"));
            }
            else 
            {
                Utils.LoadNumericUpDown(this.runningMult, m_node.GetAttribute("runningMultiplier"));
            }
            // The animal-form multiplier has no add-on variant and always uses
            // runningMultiplierAF.
            Utils.LoadNumericUpDown(this.runningMultAF, m_node.GetAttribute("runningMultiplierAF"));
            Utils.FindDefaultValue(this.movement, m_node.GetAttribute("movementAF"), "Run");

            Utils.LoadNumericUpDown(this.afaaPower, m_node.GetAttribute("powerAF"));
            Utils.LoadNumericUpDown(this.afaaDamageLevel, m_node.GetAttribute("damageLevelAF"));

            Utils.LoadNumericUpDown(this.creationPointCost, m_node.GetAttribute("creationPointCost"));
            // An empty fallback matches the blank entry in creationPriority, so a race without a
            // priority shows that blank.
            Utils.FindDefaultValue(this.creationPriority, m_node.GetAttribute("creationPriority"), "");

            // UpdateButtons is called here because the check boxes changed while m_loading was
            // true, and their handlers skipped it.
            UpdateButtons();

            // Cleared only after every control has been filled; the TextChanged and CheckedChanged
            // handlers check this flag, so loading values into the controls never marks the race
            // as modified.
            m_loading = false;
            if (m_modified) 
            {
                SetModified();
                // m_modified can only be true here if something raised OnModified while loading,
                // such as NameBookPageModified, which bypasses the m_loading guard; SetModified
                // now runs unguarded so listeners hear of it, and the race is reshown under its
                // possibly changed name and book.
                MainFrame.Current.ReshowRace(m_node, this.nameBookPageControl.ItemName, this.nameBookPageControl.ItemBook, "", m_view);
            }
        }

        #endregion

        #region events, methods
        
        /// <summary>
        /// Raised each time an edit is recorded, not only on the first one. No event is raised when
        /// Save clears the flag.
        /// </summary>
        public event EventHandler Modified;

        /// <summary>
        /// The only place that sets m_modified to true.
        /// </summary>
        protected virtual void OnModified(EventArgs args)
        {
            // Set before the event is raised, so handlers already see the tab as modified.
            m_modified = true;

            // Skips the call when nothing has subscribed.
            if (Modified != null)
                Modified(this, args);
        }

        protected virtual void SetModified()
        {
            // Edits made during loading are ignored, so filling the controls never raises
            // Modified.
            if (m_loading)
            {
                return;
            }

            OnModified(new EventArgs());
            // Recomputes the controls after each recorded edit, because the edit may have been a
            // check box that changes the layout.
            UpdateButtons();
        }

        /// <summary>
        /// Handles the name control's Modified event, which was subscribed in the constructor.
        /// </summary>
        private void NameBookPageModified(object sender, EventArgs args) 
        {
            // This path does not check m_loading, so a change raised by the name and book control
            // during LoadData still sets m_modified; RaceInfoTab_Load picks that up when loading
            // finishes.
            OnModified(args);
            UpdateButtons();

            // A name or book change alters how the race is listed, so the view is refreshed right
            // away instead of waiting for Save.
            MainFrame.Current.ReshowRace(m_node, this.nameBookPageControl.ItemName, this.nameBookPageControl.ItemBook, "", m_view);
        }

        /// <summary>
        /// Return the name that should appear in the DefinitionView tree control.
        /// </summary>
        public string RaceName
        {
            // Read straight from the name control, so it reflects unsaved edits to the name.
            get { return nameBookPageControl.ItemName; }
        }

        /// <summary>
        /// The book the race comes from.
        /// </summary>
        public string RaceBook
        {
            get { return nameBookPageControl.ItemBook; }
        }

        #endregion

        #region UI
        /// <summary>
        /// Based on the current value of the check boxes, enable or disable
        /// other input controls.
        /// </summary>
        private void UpdateButtons()
        {
            // Changing only Enabled keeps the primary race visible but read-only when the race is
            // not a variant.
            primaryRace.Enabled = cbSubRace.Checked;
            
            // animal form buttons
            sAnimalForm.Visible = bodyAF.Visible = quicknessAF.Visible = strengthAF.Visible = reactionAF.Visible = cbShapeshifter.Checked;
            sInitDice1AF.Visible = initDiceAF.Visible = sRunningMultAF.Visible = runningMultAF.Visible = cbShapeshifter.Checked;
            sMovement.Visible = movement.Visible = cbShapeshifter.Checked;
            sAnimalFormAttackAdjustment.Visible = sAFAAPower.Visible = afaaPower.Visible = sAFAADamageLevel.Visible = afaaDamageLevel.Visible = cbShapeshifter.Checked;
            // Animal race stays visible and is only disabled, like primaryRace.
            sAnimalRace.Enabled = animalRace.Enabled = cbShapeshifter.Checked;

            // dual being
            cbDualBeing.Enabled = !cbShapeshifter.Checked;
            // A shapeshifter is always a dual being; the box is also disabled just above, so the
            // user cannot clear it while shapeshifter stays checked.
            if (cbShapeshifter.Checked)
            {
                // After loading, this assignment fires cbDualBeing_CheckedChanged, which calls
                // SetModified and so runs UpdateButtons again inside this call. The nested call
                // finds the box already checked, so the recursion stops there.
                cbDualBeing.Checked = true;
            }

            // Add-on template has different meaning for running multiplier and creation point cost
            if (cbAddOnTemplate.Checked)
            {
                sRunningMult.Text = "Run multiplier adj.:";
                sCreationPointCost.Text = "Creation point modifier:";
            }
            else
            {
                sRunningMult.Text = "Running multiplier:";
                sCreationPointCost.Text = "Creation point cost:";
            }

            // Add-on template has no creation priority
            sCreationPriority.Enabled = creationPriority.Enabled = !cbAddOnTemplate.Checked;

            // The number of pixels the list moves, computed before Left changes.
            int changeX;

            // raceEffects location
            if (!cbShapeshifter.Checked)
            {
                // move controls left (animal form attributes hidden)
                changeX = raceEffects.Left - bodyAF.Left;
                // When the animal-form column is hidden, the effects list slides left to where
                // that column starts and widens by the same amount, keeping its right edge fixed.
                // With the designer layout, bodyAF.Left is 160 and listLeftX is 232, so the list
                // moves 72 pixels left and grows 72 pixels wider.
                sRaceEffects.Left = raceEffects.Left = bodyAF.Left;
                raceEffects.Width = raceEffects.Width + changeX;
            }
            else
            {
                // keep where it was
                changeX = raceEffects.Left - listLeftX;
                // Puts the list back at its designer position listLeftX, which was captured in the
                // constructor. The width changes by the opposite amount, so hiding and then
                // showing the column is a round trip with no drift.
                sRaceEffects.Left = raceEffects.Left = listLeftX;
                raceEffects.Width = raceEffects.Width + changeX;
            }
            
            // buttons
            bRemoveEffect.Enabled = raceEffects.SelectedItems.Count > 0;
        }

        #endregion

        #region UI events
        /// <summary>
        /// The dialog is shown modally and disposed at the end in both branches, because a form
        /// shown with ShowDialog is not disposed when it closes.
        /// </summary>
        private void bAddEffect_Click(object sender, EventArgs e)
        {
            // The dialog is told whether this is a shapeshifter; the AnimalFormOnly value it
            // returns is copied onto the new effect.
            AddEffectDlg dlg = new AddEffectDlg(cbShapeshifter.Checked);
            
            // add new effect
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The new effect is built from the dialog's properties, not from XML. It reaches
                // the document only through SaveEffects on the next Save.
                EffectInfo info = new EffectInfo(dlg.Effect, dlg.EffectSub1, dlg.EffectSub2, dlg.Amount, dlg.EffectActivated, dlg.Description);
                info.AnimalFormOnly = dlg.AnimalFormOnly;
               
                raceEffects.Items.Add(info);
                // Adding an effect counts as an edit, even though no XML has changed yet.
                SetModified();
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Asks for confirmation before removing the selected effects. Answering No leaves both the
        /// list and the modified state unchanged.
        /// </summary>
        private void bRemoveEffect_Click(object sender, EventArgs e)
        {
            // confirm deletion
            if (MessageBox.Show(this, "Are you sure you want to deleted the selected race effect(s)?", "Confirm Delete", MessageBoxButtons.YesNo,  MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // copy selected items array (as selected items array would be changed durin deleting row)
                ArrayList selectedCols = new ArrayList(raceEffects.SelectedItems);
                // Removal iterates over a copy because removing an item changes SelectedItems
                // while it is being enumerated.
                foreach (object item in selectedCols)
                {
                    raceEffects.Items.Remove(item);
                }

                // The edit is recorded after all selected items are gone. SaveEffects later drops
                // their elements from the XML.
                SetModified();
            }
        }


        /// <summary>
        /// The numeric handlers listen to TextChanged rather than ValueChanged, so typing in a spin
        /// box marks the race as modified at the first keystroke.
        /// </summary>
        private void bodyA_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }
        }

        private void quicknessA_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void strengthA_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void charismaA_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void intelligenceA_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void willpowerA_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        /// <summary>
        /// Also fires when primaryRace_SelectedIndexChanged overwrites the Latin name, so that
        /// change is recorded as an edit on its own.
        /// </summary>
        private void latinName_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        /// <summary>
        /// Ignores the plural default set during RaceInfoTab_Load, because m_loading is still true
        /// at that point.
        /// </summary>
        private void plural_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        /// <summary>
        /// The same control serves both the runningMultiplier and runningMultiplierA attributes, so
        /// one handler covers both meanings.
        /// </summary>
        private void runningMult_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        /// <summary>
        /// Unchecking the box only records the edit. Checking it also clears the other two
        /// variants.
        /// </summary>
        private void cbSubRace_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                // unset mutually exclusive variants
                if (cbSubRace.Checked) 
                {
                    // Variant, shapeshifter and add-on template are mutually exclusive. Clearing
                    // the other two boxes fires their CheckedChanged handlers, but those only
                    // clear boxes when their own box becomes checked, so the chain stops after one
                    // step.
                    cbShapeshifter.Checked = cbAddOnTemplate.Checked = false;
                }

                // Clearing a box that was checked has already called SetModified through that
                // box's handler, so one click can raise Modified more than once.
                SetModified();
            }
        }

        /// <summary>
        /// For example, picking a race listed in latinNames with a stored Latin name copies that
        /// name into the Latin name box, which raises latinName_TextChanged as well.
        /// </summary>
        private void primaryRace_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                if (latinNames.ContainsKey(primaryRace.Text)) 
                {
                    // Picking a primary race overwrites the Latin name with that race's Latin
                    // name, looked up case-insensitively; if the race is not in the table, the
                    // typed Latin name is kept.
                    latinName.Text = (string)latinNames[primaryRace.Text];
                }

                SetModified();
            }
        }

        /// <summary>
        /// Checking this box also forces dual being on through UpdateButtons, which happens after
        /// the other variants have been cleared.
        /// </summary>
        private void cbShapeshifter_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                // unset mutually exclusive variants
                if (cbShapeshifter.Checked) 
                {
                    // Same exclusivity rule as in cbSubRace_CheckedChanged, seen from the
                    // shapeshifter side.
                    cbAddOnTemplate.Checked = cbSubRace.Checked = false;
                }

                SetModified();
            }
        }

        /// <summary>
        /// The animal-form handlers record edits exactly like the normal-form ones, even though
        /// their controls are hidden for races that are not shapeshifters.
        /// </summary>
        private void bodyAF_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void quicknessAF_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void strengthAF_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void reactionA_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void essenceA_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void magicA_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void reactionAF_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void runningMultAF_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void initDiceA_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void initDiceAF_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        /// <summary>
        /// Changing the selection in a DropDownList raises SelectedIndexChanged, which is recorded
        /// like a typed edit.
        /// </summary>
        private void movement_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }
        }

        /// <summary>
        /// Also fires when UpdateButtons forces the box on for a shapeshifter, which counts as an
        /// edit once loading has finished.
        /// </summary>
        private void cbDualBeing_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }


        /// <summary>
        /// Checking the box also changes the labels of the running multiplier and the creation
        /// cost, and disables the creation priority, through the SetModified call below.
        /// </summary>
        private void cbAddOnTemplate_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                // unset mutually exclusive variants
                if (cbAddOnTemplate.Checked) 
                {
                    // Same exclusivity rule as in cbSubRace_CheckedChanged, seen from the add-on
                    // template side.
                    cbShapeshifter.Checked = cbSubRace.Checked = false;
                }

                SetModified();
            }
        }

        /// <summary>
        /// Calls UpdateButtons directly rather than SetModified, so Modified is not raised.
        /// </summary>
        private void raceEffects_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Selection changes only affect the Remove button state; they never mark the race as
            // modified.
            if (m_loading)
            {
                return;
            }

            UpdateButtons();
        }

        /// <summary>
        /// The new text is written as requiredSex on the next Save.
        /// </summary>
        private void requiredSex_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }
        }

        private void afaaPower_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        private void afaaDamageLevel_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        /// <summary>
        /// The selected name is written as raceAF, and only for shapeshifters.
        /// </summary>
        private void animalRace_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        /// <summary>
        /// Edits here count the same whether the value is a cost or an add-on modifier.
        /// </summary>
        private void creationPointCost_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }

        /// <summary>
        /// Picking the blank entry counts as an edit, and Save then passes false to SaveConditional
        /// for creationPriority.
        /// </summary>
        private void creationPriority_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }

        }
        #endregion
    }
}
