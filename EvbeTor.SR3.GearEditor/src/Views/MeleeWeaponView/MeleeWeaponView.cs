/*
 * Edits one melee weapon XML element through two tabs, a main info tab and a description tab,
 * built when the control loads. A Modified event from either tab marks the view modified, raises
 * the view's own Modified event and adds an asterisk to its title. Save stamps the element's
 * version, saves every tab that implements ISave, clears the flag and asks the main frame to
 * redisplay the weapon with the main tab's name, book and type. Changing tabs also saves the tab
 * being left.
 */
using System;
using EvbeTor.ReusableCode.Util;
using EvbeTor.ReusableCode.Forms;
using EvbeTor.ReusableCode.TabStrip;
using System.Windows.Forms;
using System.Xml;

namespace EvbeTor.SR3.GearEditor.Views.MeleeWeaponView
{
	/// <summary>
	/// Summary description for MeleeWeaponView.
	/// </summary>
	public class MeleeWeaponView : TreeNodeUserControl, ISave
	{
		private TabStripItemManager tabStripItemManager;
		private MainMeleeWeaponInfoTab m_mmwit;
		private DescriptionTab m_dt;
		public const string WeaponVersion = "2";
		private XmlElement m_node;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool m_modified = false;
		private int m_lastSelected = -1;

		public MeleeWeaponView(XmlNode node, TreeNode treeNode)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The casts throw if node is not an XmlElement or treeNode is not a PropertyTreeNode.
			m_node = (XmlElement)node;
			TreeNode = (PropertyTreeNode)treeNode;
			m_modified = false;
			Text = "Melee Weapon View";
		}

		/// <summary>
		/// Clean up any resources being used.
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
			this.tabStripItemManager.Alignment = ActiproSoftware.TabStripPanel.TabStripPanelAlignment.Bottom;
			this.tabStripItemManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabStripItemManager.Name = "tabStripItemManager";
			this.tabStripItemManager.SelectedIndex = -1;
			this.tabStripItemManager.Size = new System.Drawing.Size(376, 360);
			this.tabStripItemManager.TabIndex = 0;
			this.tabStripItemManager.TabStyle = EvbeTor.ReusableCode.TabStrip.TabStripItemManagerStyle.Outlook2003;
			this.tabStripItemManager.BeforeSelectTabItem += new System.EventHandler(this.tabStripItemManager_BeforeSelectTabItem);
			// 
			// MeleeWeaponView
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabStripItemManager});
			this.Name = "MeleeWeaponView";
			this.Size = new System.Drawing.Size(376, 360);
			this.ResumeLayout(false);

		}
		#endregion

		#region Implementation of ISave
		public void Save()
		{
			// The view flag is set whenever a tab reports a change, so this check also covers tab
			// edits.
			if(!m_modified)
				return;
			m_node.SetAttribute("version", WeaponVersion);

			foreach(ActiproSoftware.TabStripPanel.TabStripPanelItem tspi in tabStripItemManager.Items)
			{
				if(tspi.BoundControl is ISave)
					((ISave)tspi.BoundControl).Save();
			}

			m_modified = false;
			// Runs after the flag is cleared so the trailing asterisk is dropped.
			UpdateText();	// just in case...

			MainFrame.Current.ReshowMeleeWeapon(m_node, m_mmwit.WeaponName, m_mmwit.WeaponBook, m_mmwit.WeaponType, this);
		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// Tabs are built here rather than in the constructor; UpdateText reads m_mmwit, so it
			// must exist before any title update.
			m_mmwit = new MainMeleeWeaponInfoTab(m_node, this);
			m_mmwit.Text = "Main Info";
			m_mmwit.Modified += new EventHandler(OnTabModified);
			tabStripItemManager.AddTab(m_mmwit, true);

			m_dt = new DescriptionTab(m_node);
			m_dt.Text = "Description";
			m_dt.Modified += new EventHandler(OnTabModified);
			tabStripItemManager.AddTab(m_dt, false);

			UpdateText();	//just to set it

		}

		public event System.EventHandler Modified;

		/// <param name="args">Event arguments</param>
		protected virtual void OnModified(System.EventArgs args)
		{
			m_modified = true;
			if(Modified != null)
				Modified(this, args);
			UpdateText();
		}
		protected virtual void SetModified()
		{
			OnModified(new EventArgs());
		}
		private void OnTabModified(object sender, EventArgs args)
		{
			SetModified();
		}
		private void UpdateText()
		{
			// Example: weapon name "Club" while modified gives "Club*"; Text is assigned only when
			// it differs.
			string newText = m_mmwit.WeaponName;
			if(m_modified)
				newText += "*";
			if(!Text.Equals(newText))
				Text = newText;
		}

		public XmlElement Node
		{
			get
			{
				return m_node;
			}
		}

		private void tabStripItemManager_BeforeSelectTabItem(object sender, System.EventArgs e)
		{
			// Saves the currently selected tab before the selection changes, unless nothing is
			// selected or the index equals m_lastSelected.
			if(tabStripItemManager.SelectedIndex != -1 && m_lastSelected != tabStripItemManager.SelectedIndex &&
				tabStripItemManager.Items[tabStripItemManager.SelectedIndex].BoundControl is ISave)
				((ISave)tabStripItemManager.Items[tabStripItemManager.SelectedIndex].BoundControl).Save();
		}
	}
}
