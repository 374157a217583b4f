/*
 * Edits one spell XmlElement: name, book and page through a child control, group and type as
 * attributes, and a list of level entries kept as LevelInfo children under a LevelInfos element.
 * OnLoad first reads the remembered group and type from the user configuration, then the Load
 * handler fills the combo boxes, picks their values and loads the level entries. Edits go through
 * SetModified, which raises Modified so the owning SpellView marks itself unsaved. Save always
 * stores the current group and type in the configuration, and writes the node only when something
 * changed. The m_loading flag keeps selection events fired while filling controls from counting as
 * edits.
 */
using System;

using System.Xml;
using System.Drawing;
using System.Windows.Forms;

namespace EvbeTor.SR3.MagicEditor.Views.SpellView
{
    /// <summary>
    /// One tab of the spell view that edits name, book, page, group and type of a single spell
    /// element and writes them back on Save.
    /// </summary>
    public class MainSpellInfoTab : System.Windows.Forms.UserControl, ReusableCode.Util.ISave
	{
		private System.Windows.Forms.GroupBox divider;
        private EvbeTor.SR3.Shared.Controls.NameBookPageControl nameBookPageControl;
        private System.Windows.Forms.ComboBox group;
        private System.Windows.Forms.Label sGroup;
        private System.Windows.Forms.ComboBox type;
        private System.Windows.Forms.Label sType;
        private System.Windows.Forms.Label sLevels;
        private System.Windows.Forms.ListBox levels;
        private System.Windows.Forms.Label sLevelFor;
        private System.Windows.Forms.ComboBox levelType;
        private System.Windows.Forms.ComboBox levelItem;
        private System.Windows.Forms.Label sLevel;
        private System.Windows.Forms.NumericUpDown level;
        private System.Windows.Forms.Label sClassElement;
        private System.Windows.Forms.TextBox classElement;
        private System.Windows.Forms.Label sNotes;
        private System.Windows.Forms.TextBox notes;
        private System.Windows.Forms.Button bAddLevels;
        private System.Windows.Forms.Button bRemoveLevels;

        /// <summary>
        /// The enumerations the level item is chosen from, indexed by SpellLevelInfoType; the
        /// same lists the Spell List Control offers.
        /// </summary>
        private static readonly string[] LevelItemLists = { "Spell Casting Classes", "Prestige Classes", "Spell Domains", "Class Spell School" };

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// True until the Load handler has filled the lists; while set, selection changes from
        /// filling the combo boxes are not treated as user edits.
        /// </summary>
        private bool m_loading = true;
        /// <summary>
        /// Set by OnModified, or by the Load handler when the shown group or type differs from the
        /// node, and cleared only by Save; Save writes nothing to the node while it is false.
        /// </summary>
        private bool m_modified = false;
        /// <summary>
        /// Remembered choices read by LoadState, used as fallbacks when the node has no group or
        /// type yet.
        /// </summary>
        private string m_lastGroup = "";
        private string m_lastType = "";

        /// <summary>
        /// The spell element edited in place; the tab and its child control both write into it.
        /// </summary>
        private System.Xml.XmlElement m_node;
        /// <summary>
        /// The owning view, asked to redisplay the tree entry after group changes or after a change
        /// detected during loading.
        /// </summary>
        private SpellView m_view;

        public MainSpellInfoTab(System.Xml.XmlElement node, SpellView view)
        {
            // Controls must exist before the child control is given the node and its event is
            // wired below.
            InitializeComponent();

            m_node = node;
            // Set before Load so that nameBookPageControl.LoadData in the Load handler reads from
            // this node.
            nameBookPageControl.Node = m_node;
            nameBookPageControl.Modified += new EventHandler(NameBookPageModified);
            m_view = view;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Accessors
        public System.Xml.XmlElement Node
        {
            get { return m_node; }
        }
        #endregion

        #region Saving/loading
        /// <summary>
        /// Replaces rather than merges: any existing LevelInfos element is removed and a fresh one
        /// is appended, with one LevelInfo child per list entry in list order. Entries removed from
        /// the list therefore vanish from the node, and an empty list leaves an empty LevelInfos
        /// element.
        /// </summary>
        private void SaveLevelInfo(System.Xml.XmlElement spell)
        {
            string prefix = EvbeTor.SR3.Shared.Tables.TableHelpers.SR3Prefix;
            string ns = EvbeTor.SR3.Shared.Tables.TableHelpers.SR3Namespace;
            System.Xml.XmlNode levelInfos = spell.SelectSingleNode("./" + prefix + ":LevelInfos", EvbeTor.SR3.Shared.Tables.TableHelpers.NSManager);
            if (levelInfos != null) spell.RemoveChild(levelInfos);
            levelInfos = spell.AppendChild(spell.OwnerDocument.CreateElement(prefix, "LevelInfos", ns));
            foreach (SpellLevelInfo info in levels.Items)
            {
                info.ToXml((System.Xml.XmlElement)levelInfos.AppendChild(spell.OwnerDocument.CreateElement(prefix, "LevelInfo", ns)));
            }
        }
		/// <summary>
		/// State is written first so the current group and type are remembered even when nothing
		/// was modified and the node is left untouched.
		/// </summary>
		public void Save()
		{
			SaveState();
			if (!m_modified) return;
            nameBookPageControl.SaveData();
            // With DropDownList style the text is the selected item, or empty when nothing is
            // selected, and that value is written as is.
            m_node.SetAttribute("group", group.Text);
            m_node.SetAttribute("type", type.Text);
			SaveLevelInfo(m_node);
            m_modified = false;
            UpdateButtons();
		}
        /// <summary>
        /// Entries are copied into an ArrayList so they can be sorted with SpellsLevelInfoComparer;
        /// the list shows them in that order rather than document order, and the next Save writes
        /// them back in it. Each entry starts from placeholder values that FromXml overwrites, so a
        /// LevelInfo with a missing or non-integer type or level makes loading throw. The list is
        /// appended to and not cleared first.
        /// </summary>
        private void LoadLevelInfo(System.Xml.XmlElement spell)
        {
            string prefix = EvbeTor.SR3.Shared.Tables.TableHelpers.SR3Prefix;
            System.Collections.ArrayList nodes = new System.Collections.ArrayList();
            foreach (System.Xml.XmlElement node in spell.SelectNodes("./" + prefix + ":LevelInfos/" + prefix + ":LevelInfo", EvbeTor.SR3.Shared.Tables.TableHelpers.NSManager))
                nodes.Add(node);
            nodes.Sort(new SpellsLevelInfoComparer());
            foreach (System.Xml.XmlElement node in nodes)
            {
                SpellLevelInfo info = new SpellLevelInfo(SpellLevelInfoType.Class, "", 0, "");
                info.FromXml(node);
                levels.Items.Add(info);
            }
        }
        /// <summary>
        /// OnLoad runs LoadState before raising Load, so m_lastGroup and m_lastType are already
        /// read here.
        /// </summary>
        private void MainSpellInfoTab_Load(object sender, System.EventArgs e)
		{
            if (!DesignMode)
            {
                EvbeTor.SR3.Shared.Enumerations.LoadList(group, "Spell Group", true);
                EvbeTor.SR3.Shared.Enumerations.LoadList(type, "Spell Type", true);
                // Selecting the first type fires levelType_SelectedIndexChanged, which fills
                // levelItem from the "Spell Casting Classes" list before UpdateButtons reads it.
                levelType.SelectedIndex = 0;
                nameBookPageControl.LoadData();
                // Picks the node's value, falling back to the remembered one, which marks the tab
                // modified while m_loading is still true.
                EvbeTor.SR3.Shared.Util.Utils.FindDefaultValue(group, m_node.GetAttribute("group"), m_lastGroup);
                EvbeTor.SR3.Shared.Util.Utils.FindDefaultValue(type, m_node.GetAttribute("type"), m_lastType);
                // The comparison ignores case, so a node holding "combat" against a shown "Combat"
                // counts as unchanged. An empty attribute, where the remembered value was shown
                // instead, counts as a change.
                if (string.Compare(group.Text, m_node.GetAttribute("group"), true) != 0 || string.Compare(type.Text, m_node.GetAttribute("type"), true) != 0)
                    m_modified = true;
                // Levels load after the combo boxes, so the ListBox additions happen while
                // m_loading is still true.
                LoadLevelInfo(m_node);
                UpdateButtons();
                // Cleared only after every control is filled so the fills above do not count as
                // edits.
                m_loading = false;
                // A change made during loading, such as applying a remembered default, is reported
                // now that SetModified no longer ignores it.
                if (m_modified)
                {
                    SetModified();
                    m_view.ReshowSpell();
                }
            }
        }
        #endregion

        #region Events
        public event System.EventHandler Modified;
        protected virtual void OnModified(System.EventArgs args)
		{
			// The flag is set even with no subscribers, so Save still writes the node.
			m_modified = true;
			if (Modified != null) Modified(this, args);
		}
		/// <summary>
		/// Does nothing while loading; the Load handler re-raises any pending change afterwards.
		/// </summary>
		protected virtual void SetModified()
		{
			if (!m_loading) 
			{
				OnModified(new System.EventArgs());
                UpdateButtons();
			}
        }
        /// <summary>
        /// Name, book or page edits come straight from the child control, so the tree display is
        /// refreshed with the new values at once.
        /// </summary>
        private void NameBookPageModified(object sender, System.EventArgs args)
        {
            OnModified(new System.EventArgs());
            UpdateButtons();
            // Passes the live control values, not the node's attributes, since the node is not
            // updated until Save.
            MainFrame.Current.ReshowSpell(m_node, SpellName, SpellBook, SpellGroup, m_view);
        }
        #endregion Events

        #region Data access

        /// <summary>
        /// These read from the controls, so they include unsaved edits.
        /// </summary>
        public string SpellName
        {
            get { return nameBookPageControl.ItemName; }
        }
        public string SpellBook
        {
            get { return nameBookPageControl.ItemBook; }
        }
        public string SpellGroup
        {
            get { return group.Text; }
        }
        #endregion Data access

        #region State management
        /// <summary>
        /// Runs on every Save, even when the node is left untouched.
        /// </summary>
        protected virtual void SaveState()
		{
			if (DesignMode) return;

            // The child control keeps its own state under a sub-path of the same shared location.
            nameBookPageControl.SaveState(Config, WindowStateConfigLocation + "/NameBookPageControl");
            Config.WriteProfile(WindowStateConfigLocation, "lastGroup", group.Text);
            Config.WriteProfile(WindowStateConfigLocation, "lastType", type.Text);
		}
		protected virtual void LoadState()
		{
			if (DesignMode) return;
            nameBookPageControl.LoadState(Config, WindowStateConfigLocation + "/NameBookPageControl");
			// Defaults apply only when no setting has been stored yet.
			m_lastGroup = Config.ReadProfileString(WindowStateConfigLocation, "lastGroup", "Combat");
            m_lastType = Config.ReadProfileString(WindowStateConfigLocation, "lastType", "Physical");
		}
		protected virtual string WindowStateConfigLocation
		{
			// Shared by every spell tab, so the remembered choices carry over from one spell to
			// the next.
			get { return "Settings/" + typeof(SpellView).Name; }
		}
		protected virtual ReusableCode.AppConfig.ApplicationUserConfig Config
		{
			get { return MainFrame.Current.Config; }
		}
		protected override void OnLoad(System.EventArgs e)
		{
			// LoadState must come before base.OnLoad, which raises Load; in the other order the
			// Load handler would see the empty initial fallbacks.
			if (!DesignMode) LoadState();
			base.OnLoad(e);
		}
        #endregion State management

        #region Utility methods
        private void UpdateButtons()
        {
            // Add needs a chosen level item; Remove needs a selected entry in the list.
            bAddLevels.Enabled = levelItem.Text.Length > 0;
            bRemoveLevels.Enabled = levels.SelectedIndex != -1;
        }
        #endregion Utility methods
        
        #region Events
        
        private void bAddLevels_Click(object sender, System.EventArgs e)
        {
            // The combo index is cast straight to SpellLevelInfoType, so the order of the
            // levelType items (Class, Prestige Class, Domain, School) must match the enum and
            // LevelItemLists. The level comes from the NumericUpDown, which allows 0 to 9.
            SpellLevelInfo info = new SpellLevelInfo((SpellLevelInfoType)levelType.SelectedIndex, levelItem.Text, (int)level.Value, classElement.Text);
            // Notes are set separately because the constructor takes no notes.
            info.Notes = notes.Text;
            // Selecting the new entry fires levels_SelectedIndexChanged, which enables Remove.
            // Duplicates are accepted, and the list is not re-sorted until the tab is loaded
            // again.
            levels.SelectedIndex = levels.Items.Add(info);
            SetModified();
        }

        private void bRemoveLevels_Click(object sender, System.EventArgs e)
        {
            // Remove is enabled only while an entry is selected, so SelectedIndex is expected to
            // be a valid index here.
            levels.Items.RemoveAt(levels.SelectedIndex);
            SetModified();
        }

        private void levelType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The item list follows the chosen type; changing it edits nothing in the spell.
            EvbeTor.SR3.Shared.Enumerations.LoadList(levelItem, LevelItemLists[levelType.SelectedIndex], true);
            EvbeTor.SR3.Shared.Util.Utils.FindDefaultValue(levelItem, "", "");
            UpdateButtons();
        }

        /// <summary>
        /// Selection only affects which buttons are enabled; it edits nothing.
        /// </summary>
        private void levels_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateButtons();
        }

        private void group_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The tree entry shows the group, so a group change needs a redisplay; a type change
            // does not.
            if (!m_loading)
            {
                SetModified();
                m_view.ReshowSpell();
            }
        }

        private void type_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!m_loading)
            {
                SetModified();
            }
        }

        #endregion Events

        #region Win Form Designer Generated Code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.divider = new System.Windows.Forms.GroupBox();
            this.nameBookPageControl = new EvbeTor.SR3.Shared.Controls.NameBookPageControl();
            this.group = new System.Windows.Forms.ComboBox();
            this.sGroup = new System.Windows.Forms.Label();
            this.type = new System.Windows.Forms.ComboBox();
            this.sType = new System.Windows.Forms.Label();
            this.sLevels = new System.Windows.Forms.Label();
            this.levels = new System.Windows.Forms.ListBox();
            this.sLevelFor = new System.Windows.Forms.Label();
            this.levelType = new System.Windows.Forms.ComboBox();
            this.levelItem = new System.Windows.Forms.ComboBox();
            this.sLevel = new System.Windows.Forms.Label();
            this.level = new System.Windows.Forms.NumericUpDown();
            this.sClassElement = new System.Windows.Forms.Label();
            this.classElement = new System.Windows.Forms.TextBox();
            this.sNotes = new System.Windows.Forms.Label();
            this.notes = new System.Windows.Forms.TextBox();
            this.bAddLevels = new System.Windows.Forms.Button();
            this.bRemoveLevels = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.level)).BeginInit();
            this.SuspendLayout();
            // 
            // divider
            // 
            this.divider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.divider.Location = new System.Drawing.Point(8, 64);
            this.divider.Name = "divider";
            this.divider.Size = new System.Drawing.Size(504, 8);
            this.divider.TabIndex = 10;
            this.divider.TabStop = false;
            // 
            // nameBookPageControl
            // 
            this.nameBookPageControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.nameBookPageControl.Name = "nameBookPageControl";
            this.nameBookPageControl.NewItemText = "New Spell";
            this.nameBookPageControl.Node = null;
            this.nameBookPageControl.Size = new System.Drawing.Size(520, 64);
            this.nameBookPageControl.TabIndex = 0;
            // 
            // group
            // 
            this.group.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.group.ItemHeight = 13;
            this.group.Location = new System.Drawing.Point(8, 104);
            this.group.MaxDropDownItems = 20;
            this.group.Name = "group";
            this.group.Size = new System.Drawing.Size(176, 21);
            this.group.TabIndex = 101;
            this.group.SelectedIndexChanged += new System.EventHandler(this.group_SelectedIndexChanged);
            // 
            // sGroup
            // 
            this.sGroup.Location = new System.Drawing.Point(8, 88);
            this.sGroup.Name = "sGroup";
            this.sGroup.Size = new System.Drawing.Size(72, 16);
            this.sGroup.TabIndex = 100;
            this.sGroup.Text = "&Group:";
            this.sGroup.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // type
            // 
            this.type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.type.ItemHeight = 13;
            this.type.Location = new System.Drawing.Point(8, 152);
            this.type.MaxDropDownItems = 20;
            this.type.Name = "type";
            this.type.Size = new System.Drawing.Size(176, 21);
            this.type.TabIndex = 201;
            this.type.SelectedIndexChanged += new System.EventHandler(this.type_SelectedIndexChanged);
            // 
            // sType
            // 
            this.sType.Location = new System.Drawing.Point(8, 136);
            this.sType.Name = "sType";
            this.sType.Size = new System.Drawing.Size(72, 16);
            this.sType.TabIndex = 200;
            this.sType.Text = "&Type:";
            this.sType.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sLevels
            // 
            this.sLevels.Location = new System.Drawing.Point(8, 184);
            this.sLevels.Name = "sLevels";
            this.sLevels.Size = new System.Drawing.Size(72, 16);
            this.sLevels.TabIndex = 300;
            this.sLevels.Text = "&Levels:";
            this.sLevels.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // levels
            // 
            this.levels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.levels.IntegralHeight = false;
            this.levels.Location = new System.Drawing.Point(8, 200);
            this.levels.Name = "levels";
            this.levels.Size = new System.Drawing.Size(504, 108);
            this.levels.TabIndex = 301;
            this.levels.SelectedIndexChanged += new System.EventHandler(this.levels_SelectedIndexChanged);
            // 
            // sLevelFor
            // 
            this.sLevelFor.Location = new System.Drawing.Point(8, 316);
            this.sLevelFor.Name = "sLevelFor";
            this.sLevelFor.Size = new System.Drawing.Size(72, 16);
            this.sLevelFor.TabIndex = 302;
            this.sLevelFor.Text = "&For:";
            this.sLevelFor.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // levelType
            // 
            this.levelType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.levelType.Items.AddRange(new object[] {
                                                            "Class",
                                                            "Prestige Class",
                                                            "Domain",
                                                            "School"});
            this.levelType.Location = new System.Drawing.Point(8, 332);
            this.levelType.Name = "levelType";
            this.levelType.Size = new System.Drawing.Size(120, 21);
            this.levelType.TabIndex = 303;
            this.levelType.SelectedIndexChanged += new System.EventHandler(this.levelType_SelectedIndexChanged);
            // 
            // levelItem
            // 
            this.levelItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.levelItem.Location = new System.Drawing.Point(136, 332);
            this.levelItem.MaxDropDownItems = 20;
            this.levelItem.Name = "levelItem";
            this.levelItem.Size = new System.Drawing.Size(176, 21);
            this.levelItem.TabIndex = 304;
            // 
            // sLevel
            // 
            this.sLevel.Location = new System.Drawing.Point(320, 316);
            this.sLevel.Name = "sLevel";
            this.sLevel.Size = new System.Drawing.Size(48, 16);
            this.sLevel.TabIndex = 305;
            this.sLevel.Text = "Le&vel:";
            this.sLevel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // level
            // 
            this.level.Location = new System.Drawing.Point(320, 332);
            this.level.Maximum = new System.Decimal(new int[] {
                                                                  9,
                                                                  0,
                                                                  0,
                                                                  0});
            this.level.Name = "level";
            this.level.Size = new System.Drawing.Size(48, 20);
            this.level.TabIndex = 306;
            // 
            // sClassElement
            // 
            this.sClassElement.Location = new System.Drawing.Point(8, 360);
            this.sClassElement.Name = "sClassElement";
            this.sClassElement.Size = new System.Drawing.Size(120, 16);
            this.sClassElement.TabIndex = 307;
            this.sClassElement.Text = "Class &element:";
            this.sClassElement.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // classElement
            // 
            this.classElement.Location = new System.Drawing.Point(8, 376);
            this.classElement.Name = "classElement";
            this.classElement.Size = new System.Drawing.Size(120, 20);
            this.classElement.TabIndex = 308;
            // 
            // sNotes
            // 
            this.sNotes.Location = new System.Drawing.Point(136, 360);
            this.sNotes.Name = "sNotes";
            this.sNotes.Size = new System.Drawing.Size(72, 16);
            this.sNotes.TabIndex = 309;
            this.sNotes.Text = "N&otes:";
            this.sNotes.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // notes
            // 
            this.notes.Location = new System.Drawing.Point(136, 376);
            this.notes.Name = "notes";
            this.notes.Size = new System.Drawing.Size(232, 20);
            this.notes.TabIndex = 310;
            // 
            // bAddLevels
            // 
            this.bAddLevels.Location = new System.Drawing.Point(376, 374);
            this.bAddLevels.Name = "bAddLevels";
            this.bAddLevels.Size = new System.Drawing.Size(64, 23);
            this.bAddLevels.TabIndex = 311;
            this.bAddLevels.Text = "&Add";
            this.bAddLevels.Click += new System.EventHandler(this.bAddLevels_Click);
            // 
            // bRemoveLevels
            // 
            this.bRemoveLevels.Location = new System.Drawing.Point(448, 374);
            this.bRemoveLevels.Name = "bRemoveLevels";
            this.bRemoveLevels.Size = new System.Drawing.Size(64, 23);
            this.bRemoveLevels.TabIndex = 312;
            this.bRemoveLevels.Text = "&Remove";
            this.bRemoveLevels.Click += new System.EventHandler(this.bRemoveLevels_Click);
            // 
            // MainSpellInfoTab
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.bRemoveLevels);
            this.Controls.Add(this.bAddLevels);
            this.Controls.Add(this.notes);
            this.Controls.Add(this.sNotes);
            this.Controls.Add(this.classElement);
            this.Controls.Add(this.sClassElement);
            this.Controls.Add(this.level);
            this.Controls.Add(this.sLevel);
            this.Controls.Add(this.levelItem);
            this.Controls.Add(this.levelType);
            this.Controls.Add(this.sLevelFor);
            this.Controls.Add(this.levels);
            this.Controls.Add(this.sLevels);
            this.Controls.Add(this.type);
            this.Controls.Add(this.sType);
            this.Controls.Add(this.group);
            this.Controls.Add(this.sGroup);
            this.Controls.Add(this.nameBookPageControl);
            this.Controls.Add(this.divider);
            this.Name = "MainSpellInfoTab";
            this.Size = new System.Drawing.Size(520, 536);
            this.Load += new System.EventHandler(this.MainSpellInfoTab_Load);
            ((System.ComponentModel.ISupportInitialize)(this.level)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
