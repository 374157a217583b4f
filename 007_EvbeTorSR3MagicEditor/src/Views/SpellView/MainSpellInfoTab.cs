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

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// True until the Load handler has filled the lists; while set, selection changes from
        /// filling the combo boxes are not treated as user edits.
        /// </summary>
        private bool m_loading = true;
        private bool m_modified = false;
        /// <summary>
        /// Remembered choices read by LoadState, used as fallbacks when the node has no group or
        /// type yet.
        /// </summary>
        private string m_lastGroup = "";
        private string m_lastType = "";

        private System.Xml.XmlElement m_node;
        private SpellView m_view;

        public MainSpellInfoTab(System.Xml.XmlElement node, SpellView view)
        {
            InitializeComponent();

            m_node = node;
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
        private void SaveLevelInfo(System.Xml.XmlElement stats)
        {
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
            m_node.SetAttribute("group", group.Text);
            m_node.SetAttribute("type", type.Text);
			SaveLevelInfo(m_node);
            m_modified = false;
            UpdateButtons();
		}
        private void LoadLevelInfo(System.Xml.XmlElement stats)
        {
        }
        /// <summary>
        /// OnLoad runs LoadState before raising Load, so m_lastGroup and m_lastType are already
        /// read here.
        /// </summary>
        private void MainWeaponInfoTab_Load(object sender, System.EventArgs e)
		{
            if (!DesignMode)
            {
                EvbeTor.SR3.Shared.Enumerations.LoadList(group, "Spell Group", true);
                EvbeTor.SR3.Shared.Enumerations.LoadList(type, "Spell Type", true);
                nameBookPageControl.LoadData();
                // Picks the node's value, falling back to the remembered one, which may mark the
                // tab modified while m_loading is still true.
                EvbeTor.SR3.Shared.Util.Utils.FindDefaultValue(group, m_node.GetAttribute("group"), m_lastGroup);
                EvbeTor.SR3.Shared.Util.Utils.FindDefaultValue(type, m_node.GetAttribute("type"), m_lastType);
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
            MainFrame.Current.ReshowSpell(m_node, SpellName, SpellBook, SpellGroup, m_view);
        }
        #endregion Events

        #region Data access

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
        protected virtual void SaveState()
		{
			if (DesignMode) return;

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
			if (!DesignMode) LoadState();
			base.OnLoad(e);
		}
        #endregion State management

        #region Utility methods
        private void UpdateButtons()
        {
        }
        #endregion Utility methods
        
        #region Events
        
        private void bAddLevels_Click(object sender, System.EventArgs e)
        {
        }

        private void bRemoveLevels_Click(object sender, System.EventArgs e)
        {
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
            // MainSpellInfoTab
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.type);
            this.Controls.Add(this.sType);
            this.Controls.Add(this.group);
            this.Controls.Add(this.sGroup);
            this.Controls.Add(this.nameBookPageControl);
            this.Controls.Add(this.divider);
            this.Name = "MainSpellInfoTab";
            this.Size = new System.Drawing.Size(520, 536);
            this.Load += new System.EventHandler(this.MainWeaponInfoTab_Load);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
