/*
 * Hosts the editing tabs for one NPC XML element and tracks whether any of them has unsaved edits.
 * The Main Info, Skills, Gear and Description tabs are built in OnLoad, and their Modified events
 * all feed SetModified. That sets the dirty flag, raises this view's own Modified event and adds a
 * trailing star to the caption. Save stamps the element's version, lets each ISave tab write its
 * changes, clears the flag and asks the main frame to redisplay the NPC.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

using ActiproSoftware.TabStripPanel;

using EvbeTor.ReusableCode.Forms;
using EvbeTor.ReusableCode.TabStrip;
using EvbeTor.ReusableCode.Util;
using EvbeTor.SR3;
using EvbeTor.SR3.GearEditor.Views;
using EvbeTor.SR3.NPCCritterRaceEditor.Views.NPCView;

namespace EvbeTor.SR3.NPCCritterRaceEditor.Views.NPCView
{
	public class NPCView : TreeNodeUserControl, ISave
	{
		public const string NPCVersion = "1";

		private EvbeTor.ReusableCode.TabStrip.TabStripItemManager tabStripItemManager;
		// tabs
		MainNPCInfoTab m_mnit;
		NPCSkillTab m_nst;
		NPCGearTab m_ngt;
		DescriptionTab m_dt;
		 	
		private System.Xml.XmlElement m_node;
		
		// non-UI members
		private bool m_modified = false;
		private int m_lastSelected = -1;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NPCView(System.Xml.XmlNode node, System.Windows.Forms.TreeNode treeNode)
		{
			InitializeComponent();

			m_node = (XmlElement) node;
			TreeNode = (PropertyTreeNode) treeNode;
			m_modified = false;

			this.Text = "NPC View";
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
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
			this.tabStripItemManager.Alignment = ActiproSoftware.TabStripPanel.TabStripPanelAlignment.Top;
			this.tabStripItemManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabStripItemManager.Name = "tabStripItemManager";
			this.tabStripItemManager.SelectedIndex = -1;
			this.tabStripItemManager.Size = new System.Drawing.Size(376, 360);
			this.tabStripItemManager.TabIndex = 0;
			this.tabStripItemManager.TabStyle = EvbeTor.ReusableCode.TabStrip.TabStripItemManagerStyle.MsWord;
			this.tabStripItemManager.BeforeSelectTabItem += new System.EventHandler(this.tabStripItemManager_BeforeSelectTabItem);
			// 
			// NPCView
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabStripItemManager});
			this.Name = "NPCView";
			this.Size = new System.Drawing.Size(376, 360);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Does nothing unless some tab has reported a change since the last save.
		/// </summary>
		public void Save()
		{
			if (m_modified)
			{
				m_node.SetAttribute("version", NPCVersion);
				// Each tab holds the same element, so every ISave tab writes its own part into one
				// shared node.
				foreach (TabStripPanelItem item in tabStripItemManager.Items)
				{
					if (item.BoundControl is ISave)
						((ISave) item.BoundControl).Save();
				}
				m_modified = false;
				// Runs after the flag is cleared, so the star is dropped and the caption is just
				// the NPC name.
				UpdateText();
				MainFrame.Current.ReshowNPC(m_node, this.Text, m_mnit.NPCBook, "", this);
			} 
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// Tabs are created here rather than in the constructor. UpdateText and ReshowNPC read
			// the name and book from m_mnit, so the Main Info tab must exist before either runs.
			m_mnit = new MainNPCInfoTab(m_node, this);
			m_mnit.Text = "Main Info";
			// Every tab uses this same handler, so an edit on any tab marks the whole view as
			// modified.
			m_mnit.Modified += new EventHandler(OnTabModified);
			this.tabStripItemManager.AddTab(m_mnit, true);

			m_nst = new NPCSkillTab(m_node);
			m_nst.Text = "Skills";
			m_nst.Modified += new EventHandler(OnTabModified);
			this.tabStripItemManager.AddTab(m_nst, false);

			m_ngt = new NPCGearTab(m_node);
			m_ngt.Text = "Gear";
			m_ngt.Modified += new EventHandler(OnTabModified);
			this.tabStripItemManager.AddTab(m_ngt, false);					

			m_dt = new DescriptionTab(m_node);
			m_dt.Text = "Description";
			m_dt.Modified += new EventHandler(OnTabModified);
			this.tabStripItemManager.AddTab(m_dt, false);

			UpdateText();
			MainFrame.Current.ReshowNPC(m_node, m_mnit.NPCName, m_mnit.NPCBook, "", this);
		}

		#region Event processing code
		// ref http://www.codeproject.com/csharp/delegatesandevents.asp

		public event EventHandler Modified;

		// Wrap event invocations inside a protected virtual method
		// to allow derived classes to override the event invocation behavior
		protected virtual void OnModified(EventArgs args)
		{
			m_modified = true;

			// Invoke the event.  It is best to make  a local copy
			// of the event delegate before checking for null.
			EventHandler handler = Modified;
			if (handler != null)
				handler(this, args);
			UpdateText();
		} // OnModified

		protected virtual void SetModified()
		{
			OnModified(new EventArgs());
		} // SetModified

		private void OnTabModified(object sender, EventArgs args)
		{
			SetModified();
		} // OnTabModified
		#endregion

		#region Accessors
		/// <summary>
		/// Builds the caption from the Main Info tab's name: an NPC named Bob with unsaved edits
		/// shows "Bob*". Text is only assigned when it differs from the current caption.
		/// </summary>
		private void UpdateText()
		{
			string text = m_mnit.NPCName;
			if (m_modified)
				text += "*";
			if (!this.Text.Equals(text))
				this.Text = text;
		} // UpdateText

		public XmlElement Node
		{
			get { return m_node; }
		} // Node
		#endregion
		
		/// <summary>
		/// Saves the tab that is selected when this fires, provided one is selected and it
		/// implements ISave.
		/// </summary>
		private void tabStripItemManager_BeforeSelectTabItem(object sender, System.EventArgs e)
		{
			if (tabStripItemManager.SelectedIndex != -1
				&& m_lastSelected != tabStripItemManager.SelectedIndex
				&& tabStripItemManager.Items[tabStripItemManager.SelectedIndex].BoundControl is ISave)
			{
				((ISave) tabStripItemManager.Items[tabStripItemManager.SelectedIndex].BoundControl).Save();
			}
		} // tabStripItemManager_BeforeSelectTabItem
	}
}
