/*
 * Hosts a tabbed editor for one Critter element, with a Description tab bound to that element
 * created when the view loads. A change reported by a tab marks the view modified and adds an
 * asterisk to its title. Save calls Save on each tab that implements ISave, stamps the element
 * with CritterVersion, clears the flag and asks the main frame to reshow the critter with this
 * view. Before another tab is selected, the tab currently selected is asked to save.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Util;
using EvbeTor.ReusableCode.TabStrip;
using EvbeTor.ReusableCode.Forms;
using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Tables;
using EvbeTor.SR3.GearEditor.Views;

namespace EvbeTor.SR3.NPCCritterRaceEditor.Views.CritterView
{
	public class CritterView : TreeNodeUserControl, ISave
	{
		/// <summary>
		/// Written to the element's version attribute on each save, which the tree then shows as a
		/// "(v1)" suffix.
		/// </summary>
		public const string CritterVersion = "1";

		private TabStripItemManager tabStripItemManager;
		private bool m_modified = false;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private DescriptionTab m_dt;
		/// <summary>
		/// Index compared against the current tab before saving on a tab switch.
		/// </summary>
		private int m_lastSelected = -1;
		private System.Xml.XmlElement m_node;

		public CritterView(System.Xml.XmlNode node, TreeNode treeNode)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_node = (XmlElement)node;

			this.TreeNode = (PropertyTreeNode)treeNode;
			m_modified = false;
			this.Text = "Critter View";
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
			this.tabStripItemManager.TabStyle = EvbeTor.ReusableCode.TabStrip.TabStripItemManagerStyle.Office2003;
			this.tabStripItemManager.BeforeSelectTabItem += new System.EventHandler(this.tabStripItemManager_BeforeSelectTabItem);
			// 
			// CritterView
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabStripItemManager});
			this.Name = "CritterView";
			this.Size = new System.Drawing.Size(376, 360);
			this.ResumeLayout(false);

		}
		#endregion

		#region Save
		/// <summary>
		/// Does nothing unless a tab has reported a change, so an unchanged critter keeps its
		/// version attribute.
		/// </summary>
		public void Save()
		{
			if (!m_modified) return;

			m_node.SetAttribute("version", CritterVersion);
			foreach (ActiproSoftware.TabStripPanel.TabStripPanelItem item in tabStripItemManager.Items)
			{
				if (item.BoundControl is ISave)
				{
					((ISave)item.BoundControl).Save();
				}
			}
			m_modified = false;
			UpdateText();
			//Refresh
			MainFrame.Current.ReshowCritter(m_node, m_node.GetAttribute("name"), m_node.GetAttribute("book"), "", this);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// The tab is built here rather than in the constructor; its Modified event feeds
			// SetModified so edits mark the whole view.
			m_dt = new DescriptionTab(m_node);
			m_dt.Text = "Description";
			m_dt.Modified += new EventHandler(OnTabModified);
			tabStripItemManager.AddTab(m_dt, false);

			UpdateText();
			// Reshowing with this view links it to the critter's tree node and refreshes the
			// node's text.
			MainFrame.Current.ReshowCritter(m_node, m_node.GetAttribute("name"), m_node.GetAttribute("book"), "", this);
		}
		#endregion

		private EventHandler modifiedHandler;
		public event EventHandler Modified
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { modifiedHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { modifiedHandler -= value; }
		}
	
		protected virtual void OnModified(System.EventArgs args)
		{
			// The flag is set before handlers run, so a listener that reads the view already sees
			// it as modified.
			m_modified = true;
			if (modifiedHandler != null) modifiedHandler(this, args);
			UpdateText();
		}
		protected virtual void SetModified()
		{
			this.OnModified(new System.EventArgs());
		}

		private void OnTabModified(object sender, EventArgs args)
		{
			SetModified();
		}

		/// <summary>
		/// Title is "Critter" or "Critter*" when there are unsaved changes; the setter is skipped
		/// when the text already matches.
		/// </summary>
		private void UpdateText()
		{
			string text = "Critter";
			if (m_modified) text += "*";

			if (!this.Text.Equals(text))
				this.Text = text;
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
			// Saves the tab still selected when the switch begins, unless nothing is selected.
			if (tabStripItemManager.SelectedIndex == -1) return;
			if (m_lastSelected == tabStripItemManager.SelectedIndex) return; // it's already saved
			if (tabStripItemManager.Items[tabStripItemManager.SelectedIndex].BoundControl is ISave)
			{
				((ISave)tabStripItemManager.Items[tabStripItemManager.SelectedIndex].BoundControl).Save();
			}
		}
	}
}
