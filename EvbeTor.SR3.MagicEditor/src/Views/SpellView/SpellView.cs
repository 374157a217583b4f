/*
 * A user control for editing one spell XML element through tabs. OnLoad creates the main info tab
 * bound to the node and subscribes to its Modified event. A change then sets the modified flag,
 * raises this view's Modified event, adds "*" to the title and asks MainFrame to redisplay the
 * spell. Save writes the version, has each ISave tab save itself, then clears the flag and
 * refreshes. Selecting another tab first saves the tab being left. UpdateText and ReshowSpell read
 * the main tab, so they need OnLoad to have run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace EvbeTor.SR3.MagicEditor.Views.SpellView
{
    public class SpellView : ReusableCode.Forms.TreeNodeUserControl, ReusableCode.Util.ISave
    {
        /// <summary>
        /// Written to the node's "version" attribute on every save that does any work.
        /// </summary>
        public const string SpellVersion = "1";

        private EvbeTor.ReusableCode.TabStrip.TabStripItemManager tabStripItemManager;

        private System.ComponentModel.Container components = null;

        private bool m_modified = false;
        private MainSpellInfoTab m_msit;

        private System.Xml.XmlElement m_node;
        private int m_lastSelected = -1;

        public SpellView(System.Xml.XmlNode node, System.Windows.Forms.TreeNode treeNode)
        {
            InitializeComponent();

            m_node = (System.Xml.XmlElement)node;
            // The cast requires a PropertyTreeNode; any other TreeNode throws
            // InvalidCastException.
            TreeNode = (EvbeTor.ReusableCode.Forms.PropertyTreeNode)treeNode;
            m_modified = false;
            this.Text = "Spell View";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void ReshowSpell()
        {
            // Passes the current name, book and group from the main tab. m_msit is null before
            // OnLoad, so a call made earlier throws NullReferenceException.
            MainFrame.Current.ReshowSpell(m_node, m_msit.SpellName, m_msit.SpellBook, m_msit.SpellGroup, this);
        }

        public void Save()
        {
            // An unmodified view writes nothing and does not refresh.
            if (!m_modified) return;
            m_node.SetAttribute("version", SpellVersion);
            // Each tab control that implements ISave writes its own fields back into the XML.
            foreach (ActiproSoftware.TabStripPanel.TabStripPanelItem tsi in this.tabStripItemManager.Items)
            {
                if (tsi.BoundControl is ReusableCode.Util.ISave)
                {
                    (tsi.BoundControl as ReusableCode.Util.ISave).Save();
                }
            }
            // The flag is cleared only after all tabs have saved, so UpdateText then drops the
            // "*".
            m_modified = false;
            UpdateText();
            ReshowSpell();
        }
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            this.m_msit = new MainSpellInfoTab(m_node, this);
            this.m_msit.Text = "Main Info";
            this.m_msit.Modified += new System.EventHandler(OnTabModified);
            this.tabStripItemManager.AddTab(this.m_msit, true);
            UpdateText();
            ReshowSpell();
        }
        public event System.EventHandler Modified;
        protected virtual void OnModified(System.EventArgs args)
        {
            // The flag is set first so that UpdateText adds the "*" marker.
            m_modified = true;
            if (Modified != null)
            {
                Modified(this, args);
            }
            UpdateText();
            ReshowSpell();
        }
        protected virtual void SetModified()
        {
            OnModified(new System.EventArgs());
        }
        private void OnTabModified(object sender, System.EventArgs args)
        {
            SetModified();
        }
        private void UpdateText()
        {
            string text = m_msit.SpellName;
            if (m_modified) text += "*";
            // Text is assigned only when it differs, so an unchanged title is not set again.
            if (!this.Text.Equals(text)) this.Text = text;
        }

        #region Accessors
        public System.Xml.XmlElement Node
        {
            get { return m_node; }
        }
        #endregion 

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabStripItemManager = new EvbeTor.ReusableCode.TabStrip.TabStripItemManager();
            this.SuspendLayout();
            // 
            // tabStripItemManager
            // 
            this.tabStripItemManager.Alignment = ActiproSoftware.TabStripPanel.TabStripPanelAlignment.Top;
            this.tabStripItemManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabStripItemManager.Location = new System.Drawing.Point(0, 0);
            this.tabStripItemManager.Name = "tabStripItemManager";
            this.tabStripItemManager.SelectedIndex = -1;
            this.tabStripItemManager.Size = new System.Drawing.Size(376, 360);
            this.tabStripItemManager.TabIndex = 0;
            this.tabStripItemManager.TabStyle = EvbeTor.ReusableCode.TabStrip.TabStripItemManagerStyle.HorizontalLeftToRight;
            this.tabStripItemManager.BeforeSelectTabItem += new EventHandler(tabStripItemManager_BeforeSelectTabItem);
            // 
            // SpellView
            // 
            this.Controls.Add(this.tabStripItemManager);
            this.Name = "SpellView";
            this.Size = new System.Drawing.Size(376, 360);
            this.ResumeLayout(false);

        }
        #endregion

        private void tabStripItemManager_BeforeSelectTabItem(object sender, System.EventArgs e)
        {
            // Runs before another tab is selected and saves the currently selected tab's control
            // if it implements ISave. Nothing happens when no tab is selected or the index equals
            // m_lastSelected.
            if ((tabStripItemManager.SelectedIndex != -1) && (m_lastSelected != tabStripItemManager.SelectedIndex) &&
                (tabStripItemManager.Items[tabStripItemManager.SelectedIndex].BoundControl is ReusableCode.Util.ISave))
                (tabStripItemManager.Items[tabStripItemManager.SelectedIndex].BoundControl as ReusableCode.Util.ISave).Save();
        }
    }
}
