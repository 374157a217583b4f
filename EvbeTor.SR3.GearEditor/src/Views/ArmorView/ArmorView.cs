/*
 * An editor control for a single armor XML element. It shows two tabs, Main Info and Description,
 * which are created in OnLoad. A change reported by either tab sets the modified flag, raises
 * Modified and adds an asterisk to the title. Save stamps the element's version, lets each tab
 * that implements ISave write its fields, clears the flag and asks the main frame to reshow the
 * armor in the tree.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using System.Resources;

using EvbeTor.ReusableCode.Util;
using EvbeTor.ReusableCode.Forms;
using EvbeTor.ReusableCode.TabStrip;
using EvbeTor.SR3.Shared.Tables;


namespace EvbeTor.SR3.GearEditor.Views.ArmorView
{
	public class ArmorView : TreeNodeUserControl, ISave
	{
		/// <summary>
		/// Written to the element's version attribute on save, so the tree shows it as "(v1)".
		/// </summary>
		public const string ArmorVersion = "1";

		private EventHandler modifiedDelegate;
		
		private EvbeTor.ReusableCode.TabStrip.TabStripItemManager tabStripItemManager;
		
		private System.ComponentModel.Container components = null;

		private MainArmorInfoTab m_mait;
		private DescriptionTab m_dt;

		private XmlElement m_node;
		private bool m_modified = false;
		/// <summary>
		/// Compared with the selected tab index before a tab switch.
		/// </summary>
		private int m_lastSelected = -1;

		public ArmorView(XmlNode node, TreeNode treeNode)
		{
			InitializeComponent();
			m_node = (XmlElement)node;
			TreeNode = (PropertyTreeNode)treeNode;
			m_modified = false;
			this.Text = "Armor View";
		}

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
			this.tabStripItemManager.TabStyle = EvbeTor.ReusableCode.TabStrip.TabStripItemManagerStyle.Flat;
			this.tabStripItemManager.BeforeSelectTabItem += new EventHandler(tabStripItemManager_BeforeSelectTabItem);
			// 
			// ArmorView
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabStripItemManager});
			this.Name = "ArmorView";
			this.Size = new System.Drawing.Size(376, 360);
			this.ResumeLayout(false);
		}
		
		#region ISave Members

		/// <summary>
		/// Does nothing unless a tab has reported a change.
		/// </summary>
		public void Save()
		{
			if (!m_modified)
				return;

			m_node.SetAttribute("version", ArmorVersion);

			foreach (ActiproSoftware.TabStripPanel.TabStripPanelItem tabItem in tabStripItemManager.Items)
			{
				if (tabItem.BoundControl is ISave)
					((ISave)tabItem.BoundControl).Save();
			}

			m_modified = false;
			UpdateText();

			// Passes the edited name, book and type so the tree node can be renamed and moved to
			// its new group.
			MainFrame.Current.ReshowArmor(m_node, m_mait.ArmorName, m_mait.ArmorBook, m_mait.ArmorType, this);
		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// The tabs are built here rather than in the constructor. UpdateText reads m_mait, so
			// it can run only after this point.
			m_mait = new MainArmorInfoTab(m_node, this);
			m_mait.Text = "Main Info";
			m_mait.Modified += new EventHandler(OnTabModified);
			this.tabStripItemManager.AddTab(m_mait, true);

			m_dt = new DescriptionTab(m_node);
			m_dt.Text = "Description";
			m_dt.Modified += new EventHandler(OnTabModified);
			this.tabStripItemManager.AddTab(m_dt, false);
			UpdateText();
		}

		#region Events

		public event EventHandler Modified
		{
			// The Synchronized attribute takes a lock on this instance while a handler is added or
			// removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				modifiedDelegate += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				modifiedDelegate -= value;
			}
		}

		protected virtual void OnModified(EventArgs args)
		{
			m_modified = true;
			if(modifiedDelegate != null)
			{
				modifiedDelegate(this, args);
			}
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

		#endregion

		/// <summary>
		/// The title is the armor name plus "*" while there are unsaved changes; it is assigned
		/// only when the text changes.
		/// </summary>
		private void UpdateText()
		{
			string newText = m_mait.ArmorName;
			if (m_modified)
				newText += "*";
			if (!Text.Equals(newText))
				Text = newText;
		}

		public XmlElement Node
		{
			get
			{
				return m_node;
			}
		}

		private void tabStripItemManager_BeforeSelectTabItem(object sender, EventArgs e)
		{
			// Before the selection moves, the tab being left is saved if it implements ISave, so
			// its edits reach the element.
			if (tabStripItemManager.SelectedIndex != -1
				&& m_lastSelected != tabStripItemManager.SelectedIndex)
			{
				// Perform save
				if (tabStripItemManager.Items[tabStripItemManager.SelectedIndex].BoundControl is ISave)
					((ISave)tabStripItemManager.Items[tabStripItemManager.SelectedIndex].BoundControl).Save();
			}
		}
	}
}
