/*
 * A Windows Forms control that edits the gear list of a character held in an XML element, with a
 * catalog tree on the left and three lists on the right: gear, cyberware and bioware. On Load it
 * fills the tree through Gear.FillGearTree and reads each Item under the element's Gear child.
 * Each item goes to one list according to its gearType. Adding from the tree, removing rows or
 * toggling a checkbox marks the tab modified and raises Modified, but only once loading has
 * finished. Save rebuilds the Gear child from all three lists, and only when something changed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

using EvbeTor.ReusableCode.Forms;
using EvbeTor.ReusableCode.Util;
using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.NPCCritterRaceEditor.Views.NPCView
{
	/// <summary>
	/// Handles editing of gear and cyberware for Critters.  Might be reused for NPCs in the
	/// future.
	/// </summary>
	public class NPCGearTab : System.Windows.Forms.UserControl, ISave
	{
		private System.Windows.Forms.Panel leftPanel;
		private System.Windows.Forms.Splitter leftSplitter;
		private System.Windows.Forms.Panel centerPanel;
		private System.Windows.Forms.TreeView gearTree;
		private System.Windows.Forms.Button bAddGear;
		private System.Windows.Forms.Panel gearPanel;
		private System.Windows.Forms.Label sGear;
		private System.Windows.Forms.ListView gearList;
		private System.Windows.Forms.Button bRemoveGear;
		private System.Windows.Forms.Splitter gearSplitter;
		private System.Windows.Forms.ColumnHeader chGearName;
		private System.Windows.Forms.Panel outerLowerPanel;
		private System.Windows.Forms.Panel cyberwarePanel;
		private System.Windows.Forms.Button bRemoveCyberware;
		private System.Windows.Forms.ListView cyberwareList;
		private System.Windows.Forms.Label sCyberware;
		private System.Windows.Forms.Splitter cyberwareSplitter;
		private System.Windows.Forms.Panel bodywarePanel;
		private System.Windows.Forms.ListView biowareList;
		private System.Windows.Forms.Label sBioware;
		private System.Windows.Forms.Button bRemoveBioware;
		private ColumnHeader chBiowareName;
		private ColumnHeader chCyberwareName;
		private ColumnHeader chGearWeight;
		private ColumnHeader chCyberwareEssence;
		private ColumnHeader chGearConcealability;
		private ColumnHeader chGearLegality;
		private ColumnHeader chGearNotes;
		private ColumnHeader chCyberwareLegality;
		private ColumnHeader chCyberwareNotes;
		private ColumnHeader chBiowareBodyIndex;
		private ColumnHeader chBiowareLegality;
		private ColumnHeader chBiowareNotes;
		private ColumnHeader chGearCount;
		private Label totalWeight;
		private Label sTotalWeight;

		/// <summary>
		/// Container handed to the base Dispose; nothing in this file adds to it.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Character element; its Gear child is looked up here, and its OwnerDocument is used to
		/// create new elements.
		/// </summary>
		private XmlElement m_node;
		/// <summary>
		/// Stays true until the Load handler has filled the lists, so SetModified and the selection
		/// handlers ignore events raised while rows are being added.
		/// </summary>
		private bool m_loading = true;
		/// <summary>
		/// Set by OnModified and cleared by Save; Save does nothing while it is false.
		/// </summary>
		private bool m_modified = false;

		/// <summary>
		/// Constructs the gear tab using the given XmlElement for the character's gear.
		/// </summary>
		/// <param name="node">The Character:Gear node</param>
		public NPCGearTab(XmlElement node)
		{
			InitializeComponent();
			// Only stored here; nothing reads it until the Load handler runs.
			m_node = node;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.leftPanel = new System.Windows.Forms.Panel();
            this.bAddGear = new System.Windows.Forms.Button();
            this.gearTree = new System.Windows.Forms.TreeView();
            this.leftSplitter = new System.Windows.Forms.Splitter();
            this.centerPanel = new System.Windows.Forms.Panel();
            this.outerLowerPanel = new System.Windows.Forms.Panel();
            this.bodywarePanel = new System.Windows.Forms.Panel();
            this.bRemoveBioware = new System.Windows.Forms.Button();
            this.biowareList = new System.Windows.Forms.ListView();
            this.chBiowareName = new System.Windows.Forms.ColumnHeader();
            this.chBiowareBodyIndex = new System.Windows.Forms.ColumnHeader();
            this.chBiowareLegality = new System.Windows.Forms.ColumnHeader();
            this.chBiowareNotes = new System.Windows.Forms.ColumnHeader();
            this.sBioware = new System.Windows.Forms.Label();
            this.cyberwareSplitter = new System.Windows.Forms.Splitter();
            this.cyberwarePanel = new System.Windows.Forms.Panel();
            this.bRemoveCyberware = new System.Windows.Forms.Button();
            this.cyberwareList = new System.Windows.Forms.ListView();
            this.chCyberwareName = new System.Windows.Forms.ColumnHeader();
            this.chCyberwareEssence = new System.Windows.Forms.ColumnHeader();
            this.chCyberwareLegality = new System.Windows.Forms.ColumnHeader();
            this.chCyberwareNotes = new System.Windows.Forms.ColumnHeader();
            this.sCyberware = new System.Windows.Forms.Label();
            this.gearSplitter = new System.Windows.Forms.Splitter();
            this.gearPanel = new System.Windows.Forms.Panel();
            this.totalWeight = new System.Windows.Forms.Label();
            this.sTotalWeight = new System.Windows.Forms.Label();
            this.bRemoveGear = new System.Windows.Forms.Button();
            this.gearList = new System.Windows.Forms.ListView();
            this.chGearName = new System.Windows.Forms.ColumnHeader();
            this.chGearCount = new System.Windows.Forms.ColumnHeader();
            this.chGearConcealability = new System.Windows.Forms.ColumnHeader();
            this.chGearWeight = new System.Windows.Forms.ColumnHeader();
            this.chGearLegality = new System.Windows.Forms.ColumnHeader();
            this.chGearNotes = new System.Windows.Forms.ColumnHeader();
            this.sGear = new System.Windows.Forms.Label();
            this.leftPanel.SuspendLayout();
            this.centerPanel.SuspendLayout();
            this.outerLowerPanel.SuspendLayout();
            this.bodywarePanel.SuspendLayout();
            this.cyberwarePanel.SuspendLayout();
            this.gearPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // leftPanel
            // 
            this.leftPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.bAddGear,
            this.gearTree});
            this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(216, 600);
            this.leftPanel.TabIndex = 0;
            // 
            // bAddGear
            // 
            this.bAddGear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bAddGear.Location = new System.Drawing.Point(80, 568);
            this.bAddGear.Name = "bAddGear";
            this.bAddGear.Size = new System.Drawing.Size(136, 23);
            this.bAddGear.TabIndex = 1;
            this.bAddGear.Text = "&Add Gear -->";
            this.bAddGear.Click += new System.EventHandler(this.bAddGear_Click);
            // 
            // gearTree
            // 
            this.gearTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gearTree.FullRowSelect = true;
            this.gearTree.HideSelection = false;
            this.gearTree.ImageIndex = -1;
            this.gearTree.Name = "gearTree";
            this.gearTree.SelectedImageIndex = -1;
            this.gearTree.Size = new System.Drawing.Size(216, 560);
            this.gearTree.Sorted = true;
            this.gearTree.TabIndex = 0;
            this.gearTree.DoubleClick += new System.EventHandler(this.gearTree_DoubleClick);
            this.gearTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.gearTree_AfterSelect);
            // 
            // leftSplitter
            // 
            this.leftSplitter.Location = new System.Drawing.Point(216, 0);
            this.leftSplitter.Name = "leftSplitter";
            this.leftSplitter.Size = new System.Drawing.Size(3, 600);
            this.leftSplitter.TabIndex = 1;
            this.leftSplitter.TabStop = false;
            // 
            // centerPanel
            // 
            this.centerPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.outerLowerPanel,
            this.gearSplitter,
            this.gearPanel});
            this.centerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.centerPanel.Location = new System.Drawing.Point(219, 0);
            this.centerPanel.Name = "centerPanel";
            this.centerPanel.Size = new System.Drawing.Size(581, 600);
            this.centerPanel.TabIndex = 2;
            // 
            // outerLowerPanel
            // 
            this.outerLowerPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.bodywarePanel,
            this.cyberwareSplitter,
            this.cyberwarePanel});
            this.outerLowerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outerLowerPanel.Location = new System.Drawing.Point(0, 195);
            this.outerLowerPanel.Name = "outerLowerPanel";
            this.outerLowerPanel.Size = new System.Drawing.Size(581, 405);
            this.outerLowerPanel.TabIndex = 3;
            // 
            // bodywarePanel
            // 
            this.bodywarePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.bRemoveBioware,
            this.biowareList,
            this.sBioware});
            this.bodywarePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bodywarePanel.Location = new System.Drawing.Point(0, 195);
            this.bodywarePanel.Name = "bodywarePanel";
            this.bodywarePanel.Size = new System.Drawing.Size(581, 210);
            this.bodywarePanel.TabIndex = 5;
            // 
            // bRemoveBioware
            // 
            this.bRemoveBioware.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bRemoveBioware.Location = new System.Drawing.Point(8, 178);
            this.bRemoveBioware.Name = "bRemoveBioware";
            this.bRemoveBioware.Size = new System.Drawing.Size(136, 23);
            this.bRemoveBioware.TabIndex = 2;
            this.bRemoveBioware.Text = "<-- Remove &Bioware";
            this.bRemoveBioware.Click += new System.EventHandler(this.bRemoveBioware_Click);
            // 
            // biowareList
            // 
            this.biowareList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.biowareList.CheckBoxes = true;
            this.biowareList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chBiowareName,
            this.chBiowareBodyIndex,
            this.chBiowareLegality,
            this.chBiowareNotes});
            this.biowareList.FullRowSelect = true;
            this.biowareList.GridLines = true;
            this.biowareList.HideSelection = false;
            this.biowareList.Location = new System.Drawing.Point(8, 16);
            this.biowareList.Name = "biowareList";
            this.biowareList.Size = new System.Drawing.Size(568, 154);
            this.biowareList.TabIndex = 1;
            this.biowareList.View = System.Windows.Forms.View.Details;
            this.biowareList.SelectedIndexChanged += new System.EventHandler(this.biowareList_SelectedIndexChanged);
            this.biowareList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.gearList_ItemCheck);
            // 
            // chBiowareName
            // 
            this.chBiowareName.Text = "Name";
            this.chBiowareName.Width = 200;
            // 
            // chBiowareBodyIndex
            // 
            this.chBiowareBodyIndex.Text = "Body Index";
            this.chBiowareBodyIndex.Width = 70;
            // 
            // chBiowareLegality
            // 
            this.chBiowareLegality.Text = "Legality";
            // 
            // chBiowareNotes
            // 
            this.chBiowareNotes.Text = "Notes";
            this.chBiowareNotes.Width = 220;
            // 
            // sBioware
            // 
            this.sBioware.Location = new System.Drawing.Point(8, 0);
            this.sBioware.Name = "sBioware";
            this.sBioware.Size = new System.Drawing.Size(72, 16);
            this.sBioware.TabIndex = 0;
            this.sBioware.Text = "Bioware:";
            // 
            // cyberwareSplitter
            // 
            this.cyberwareSplitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.cyberwareSplitter.Location = new System.Drawing.Point(0, 192);
            this.cyberwareSplitter.Name = "cyberwareSplitter";
            this.cyberwareSplitter.Size = new System.Drawing.Size(581, 3);
            this.cyberwareSplitter.TabIndex = 4;
            this.cyberwareSplitter.TabStop = false;
            // 
            // cyberwarePanel
            // 
            this.cyberwarePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.bRemoveCyberware,
            this.cyberwareList,
            this.sCyberware});
            this.cyberwarePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cyberwarePanel.Name = "cyberwarePanel";
            this.cyberwarePanel.Size = new System.Drawing.Size(581, 192);
            this.cyberwarePanel.TabIndex = 3;
            // 
            // bRemoveCyberware
            // 
            this.bRemoveCyberware.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bRemoveCyberware.Location = new System.Drawing.Point(8, 160);
            this.bRemoveCyberware.Name = "bRemoveCyberware";
            this.bRemoveCyberware.Size = new System.Drawing.Size(136, 23);
            this.bRemoveCyberware.TabIndex = 2;
            this.bRemoveCyberware.Text = "<-- Remove &Cyberware";
            this.bRemoveCyberware.Click += new System.EventHandler(this.bRemoveCyberware_Click);
            // 
            // cyberwareList
            // 
            this.cyberwareList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cyberwareList.CheckBoxes = true;
            this.cyberwareList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chCyberwareName,
            this.chCyberwareEssence,
            this.chCyberwareLegality,
            this.chCyberwareNotes});
            this.cyberwareList.FullRowSelect = true;
            this.cyberwareList.GridLines = true;
            this.cyberwareList.HideSelection = false;
            this.cyberwareList.Location = new System.Drawing.Point(8, 16);
            this.cyberwareList.Name = "cyberwareList";
            this.cyberwareList.Size = new System.Drawing.Size(568, 136);
            this.cyberwareList.TabIndex = 1;
            this.cyberwareList.View = System.Windows.Forms.View.Details;
            this.cyberwareList.SelectedIndexChanged += new System.EventHandler(this.cyberwareList_SelectedIndexChanged);
            this.cyberwareList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.gearList_ItemCheck);
            // 
            // chCyberwareName
            // 
            this.chCyberwareName.Text = "Name";
            this.chCyberwareName.Width = 200;
            // 
            // chCyberwareEssence
            // 
            this.chCyberwareEssence.Text = "Essence";
            this.chCyberwareEssence.Width = 70;
            // 
            // chCyberwareLegality
            // 
            this.chCyberwareLegality.Text = "Legality";
            // 
            // chCyberwareNotes
            // 
            this.chCyberwareNotes.Text = "Notes";
            this.chCyberwareNotes.Width = 220;
            // 
            // sCyberware
            // 
            this.sCyberware.Location = new System.Drawing.Point(8, 0);
            this.sCyberware.Name = "sCyberware";
            this.sCyberware.Size = new System.Drawing.Size(72, 16);
            this.sCyberware.TabIndex = 0;
            this.sCyberware.Text = "Cyberware:";
            // 
            // gearSplitter
            // 
            this.gearSplitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.gearSplitter.Location = new System.Drawing.Point(0, 192);
            this.gearSplitter.Name = "gearSplitter";
            this.gearSplitter.Size = new System.Drawing.Size(581, 3);
            this.gearSplitter.TabIndex = 1;
            this.gearSplitter.TabStop = false;
            // 
            // gearPanel
            // 
            this.gearPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.totalWeight,
            this.sTotalWeight,
            this.bRemoveGear,
            this.gearList,
            this.sGear});
            this.gearPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.gearPanel.Name = "gearPanel";
            this.gearPanel.Size = new System.Drawing.Size(581, 192);
            this.gearPanel.TabIndex = 0;
            // 
            // totalWeight
            // 
            this.totalWeight.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.totalWeight.Location = new System.Drawing.Point(232, 160);
            this.totalWeight.Name = "totalWeight";
            this.totalWeight.Size = new System.Drawing.Size(80, 20);
            this.totalWeight.TabIndex = 803;
            this.totalWeight.Text = "120";
            this.totalWeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sTotalWeight
            // 
            this.sTotalWeight.Location = new System.Drawing.Point(160, 160);
            this.sTotalWeight.Name = "sTotalWeight";
            this.sTotalWeight.Size = new System.Drawing.Size(72, 20);
            this.sTotalWeight.TabIndex = 802;
            this.sTotalWeight.Text = "Total weight:";
            this.sTotalWeight.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // bRemoveGear
            // 
            this.bRemoveGear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bRemoveGear.Location = new System.Drawing.Point(8, 160);
            this.bRemoveGear.Name = "bRemoveGear";
            this.bRemoveGear.Size = new System.Drawing.Size(136, 23);
            this.bRemoveGear.TabIndex = 2;
            this.bRemoveGear.Text = "<-- Remove &Gear";
            this.bRemoveGear.Click += new System.EventHandler(this.bRemoveGear_Click);
            // 
            // gearList
            // 
            this.gearList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gearList.CheckBoxes = true;
            this.gearList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chGearName,
            this.chGearCount,
            this.chGearConcealability,
            this.chGearWeight,
            this.chGearLegality,
            this.chGearNotes});
            this.gearList.FullRowSelect = true;
            this.gearList.GridLines = true;
            this.gearList.HideSelection = false;
            this.gearList.Location = new System.Drawing.Point(8, 16);
            this.gearList.Name = "gearList";
            this.gearList.Size = new System.Drawing.Size(568, 136);
            this.gearList.TabIndex = 1;
            this.gearList.View = System.Windows.Forms.View.Details;
            this.gearList.SelectedIndexChanged += new System.EventHandler(this.gearList_SelectedIndexChanged);
            this.gearList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.gearList_ItemCheck);
            // 
            // chGearName
            // 
            this.chGearName.Text = "Name";
            this.chGearName.Width = 200;
            // 
            // chGearCount
            // 
            this.chGearCount.Text = "#";
            this.chGearCount.Width = 20;
            // 
            // chGearConcealability
            // 
            this.chGearConcealability.Text = "Concealibility";
            this.chGearConcealability.Width = 80;
            // 
            // chGearWeight
            // 
            this.chGearWeight.Text = "Weight (kg)";
            this.chGearWeight.Width = 80;
            // 
            // chGearLegality
            // 
            this.chGearLegality.Text = "Legality";
            // 
            // chGearNotes
            // 
            this.chGearNotes.Text = "Notes";
            this.chGearNotes.Width = 110;
            // 
            // sGear
            // 
            this.sGear.Location = new System.Drawing.Point(8, 0);
            this.sGear.Name = "sGear";
            this.sGear.Size = new System.Drawing.Size(72, 16);
            this.sGear.TabIndex = 0;
            this.sGear.Text = "Gear:";
            // 
            // NPCGearTab
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.centerPanel,
            this.leftSplitter,
            this.leftPanel});
            this.Name = "NPCGearTab";
            this.Size = new System.Drawing.Size(800, 600);
            this.Load += new System.EventHandler(this.NPCGearTab_Load);
            this.leftPanel.ResumeLayout(false);
            this.centerPanel.ResumeLayout(false);
            this.outerLowerPanel.ResumeLayout(false);
            this.bodywarePanel.ResumeLayout(false);
            this.cyberwarePanel.ResumeLayout(false);
            this.gearPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns the important node
		/// </summary>
		public XmlElement Node 
		{
			get { return m_node; }
		}

		/// <summary>
		/// Writes one Item per row in list order, using the properties set in AddGearItem; Checked
		/// becomes "True" or "False", which the loader matches case-insensitively.
		/// </summary>
		private void SaveGear(ListView view, XmlElement gearNode)
		{
			foreach (PropertyListViewItem item in view.Items) 
			{
				XmlElement itemElem = m_node.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Item", 
					TableHelpers.SR3Namespace);
				gearNode.AppendChild(itemElem);
				itemElem.SetAttribute("name", (string) item.GetProperty("name"));
				itemElem.SetAttribute("book", (string) item.GetProperty("book"));
				itemElem.SetAttribute("gearType", (string) item.GetProperty("gearType"));
				itemElem.SetAttribute("equipped", item.Checked.ToString());
			}
		}

		/// <summary>
		/// Saves the gear list to Character:Gear
		/// </summary>
		public void Save()
		{
			// An unmodified tab leaves the XML untouched, so an existing Gear child keeps its
			// original content.
			if (!m_modified) 
			{
				return;
			}

			XmlElement gearNode = (XmlElement) m_node.SelectSingleNode("./" + TableHelpers.SR3Prefix + 
				":Gear", TableHelpers.NSManager);
			if (gearNode == null) 
			{
				gearNode = m_node.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Gear",
					TableHelpers.SR3Namespace);
				m_node.AppendChild(gearNode);
			}

			// RemoveAll drops the Gear child's children and attributes, so the lists become the
			// only source of truth; the saved order is gear, then cyberware, then bioware,
			// whatever the original order was.
			gearNode.RemoveAll();
				
			SaveGear(gearList, gearNode);
			SaveGear(cyberwareList, gearNode);
			SaveGear(biowareList, gearNode);

			m_modified = false;
			UpdateButtons();
		}

		private void NPCGearTab_Load(object sender, System.EventArgs e)
		{
			Gear.FillGearTree(gearTree, false);

			XmlElement gearNode = (XmlElement) m_node.SelectSingleNode("./" + TableHelpers.SR3Prefix + 
				":Gear", TableHelpers.NSManager);
			if (gearNode != null) 
			{
				XmlNodeList items = gearNode.SelectNodes("./" + TableHelpers.SR3Prefix + 
					":Item", TableHelpers.NSManager);
				foreach (XmlElement item in items) 
				{
					// Passing false keeps loaded rows from marking the tab modified.
					AddGearItem(item, false);
				}
			}

			// Replaces the designer's placeholder total when the gear list stays empty.
			UpdateWeight();
			UpdateButtons();
			// Cleared only after the lists and buttons are set, so later user actions count as
			// modifications.
			m_loading = false;

			// m_modified is set only through OnModified; if it is already true here, SetModified
			// raises Modified now that m_loading is false.
			if (m_modified) 
			{
				SetModified();
			}
		}

		private void AddGearItem(XmlElement element, bool setModifiedIfNeeded)
		{
			if (element == null) 
			{
				return;
			}

			// A missing attribute yields an empty string, so the item loads unequipped; "TRUE" or
			// "True" both load as equipped.
			bool equipped = element.GetAttribute("equipped").ToLower().Equals(
				true.ToString().ToLower());

			AddGearItem(element.GetAttribute("name"), element.GetAttribute("book"), 
				element.GetAttribute("gearType"), equipped, setModifiedIfNeeded);
		}

		private void AddGearItem(PropertyTreeNode node, bool equipped, bool setModifiedIfNeeded)
		{
			if (node == null) 
			{
				return;
			}

			AddGearItem((string) node.GetProperty("name"), (string) node.GetProperty("book"), 
				(string) node.GetProperty("gearType"), equipped, setModifiedIfNeeded);
		}

		private void AddGearItem(string name, string book, string gearType, bool 
			equipped, bool setModifiedIfNeeded)
		{
			// The row is built only when the catalog has a matching entry; otherwise the item is
			// skipped, and a later Save won't write it.
			XmlElement node = Gear.FindGearItem(name, book, gearType);
			if (node == null) 
			{
				return;
			}

			PropertyListViewItem item = new PropertyListViewItem(name);
			item.SetProperty("name", name);
			item.SetProperty("book", book);
			item.SetProperty("gearType", gearType);
			item.SetProperty("xml", node);
			item.Checked = equipped;

			// Routing ignores case, so "Cyberware" and "cyberware" both go to the cyberware list;
			// cyberware and bioware rows get only the name column.
			if (gearType.ToLower().Equals("cyberware")) 
			{
				cyberwareList.Items.Add(item);
			}
			else if (gearType.ToLower().Equals("bioware")) 
			{
				biowareList.Items.Add(item);
			}
			else 
			{
				gearList.Items.Add(item);
				// SubItems must follow the column order Name, #, Concealability, Weight, Legality,
				// Notes; UpdateWeight reads the weight at index 3. The count is always "1".
				item.SubItems.Add("1");
				item.SubItems.Add(node.GetAttribute("concealability"));
				item.SubItems.Add(node.GetAttribute("weight"));
				item.SubItems.Add(GetLegality(node));
				item.SubItems.Add(GetOtherData(node, gearType));

				// Only the gear-list path changes the total, so cyberware and bioware never affect
				// it.
				UpdateWeight();
			}

			if (setModifiedIfNeeded) 
			{
				SetModified();
			}
		}

		private string GetOtherData(XmlElement element, string gearType) 
		{
			string retVal = "";

			// For example, ballistic "4" and impact "2" give "[4/2]"; personal weapons and every
			// other type get an empty note.
			if (gearType.ToLower().Equals("clothingandarmor")) 
			{
				retVal = "[" + element.GetAttribute("ballistic") + "/" + 
					element.GetAttribute("impact") + "]";
			}
			else if (gearType.ToLower().Equals("personalweapon")) 
			{
				retVal = "";
			}
			
			return retVal;
		}

		private string GetLegality(XmlElement element) 
		{
			string path = "./" + TableHelpers.SR3Prefix + ":Legality";
			// This lookup uses MainFrame.Current.NSManager, while the Gear and Item lookups use
			// TableHelpers.NSManager.
			XmlElement legalityElem = (XmlElement) element.SelectSingleNode(path,
				MainFrame.Current.NSManager);
			if (legalityElem == null) 
			{
				return "";
			}
			else if (legalityElem.GetAttribute("legal").ToLower().Equals(
				true.ToString().ToLower())) 
			{
				return "Legal";
			}
			else 
			{
				// For example, severity "5" with permit "true" and code "A" gives "5P-A"; without
				// the permit it gives "5-A".
				string retVal = legalityElem.GetAttribute("severity");
				if (legalityElem.GetAttribute("permit").ToLower().Equals(
					true.ToString().ToLower()))
				{
					retVal = retVal + "P";
				}
				retVal = retVal + "-" + legalityElem.GetAttribute("code");
				return retVal;
			}
		}

		private void UpdateWeight() 
		{
			decimal totWeight = 0;

			// Only handle clothing + armor and personal weapons here.  Others
			// have weight zero and no count and trying to do math on it won't
			// help us.
			foreach (PropertyListViewItem item in gearList.Items) 
			{
				string gearType = (string) item.GetProperty("gearType");
				if (gearType != null) 
				{
					gearType = gearType.ToLower();
					if (gearType.Equals("clothingandarmor") || 
						gearType.Equals("personalweapon")) 
					{
						try 
						{
							// Index 3 is the weight column; an empty or non-numeric weight makes
							// Parse throw, and that row is left out. Parse follows the current
							// culture's number format.
							totWeight += decimal.Parse(item.SubItems[3].Text);
						}
						catch (Exception) 
						{
							// Do nothing - just don't add the value
						}
					}
				}
			}

			// Two counted rows weighing 3.5 and 1 give "4.5 kg"; an empty list gives "0 kg".
			totalWeight.Text = "" + totWeight + " kg";
		}

		/// <summary>
		/// Occurs when the tab's data has been modified.
		/// </summary>
		public event EventHandler Modified;

		/// <summary>
		/// Cause Modified to fire.
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnModified(EventArgs args) 
		{
			// The flag is set before handlers run, so a handler that calls Save will write.
			m_modified = true;

			if (Modified != null) 
			{
				Modified(this, args);
			}
		}

		/// <summary>
		/// Marks the tab as modified, setting other properties as needed.
		/// </summary>
		protected virtual void SetModified() 
		{
			// While loading, neither the flag nor the event changes.
			if (!m_loading) 
			{
				OnModified(new EventArgs());
				UpdateButtons();
			}
		}

		private void UpdateButtons() 
		{
			// The cast assumes every tree node is a PropertyTreeNode; with no selection,
			// SelectedNode is null and Add is disabled.
			PropertyTreeNode node = (PropertyTreeNode) this.gearTree.SelectedNode;

			// Nodes whose name property is null can't be added.
			this.bAddGear.Enabled = (node != null) && (node.GetProperty("name") != null);
			this.bRemoveGear.Enabled = gearList.SelectedItems.Count > 0;
			this.bRemoveCyberware.Enabled = cyberwareList.SelectedItems.Count > 0;
			this.bRemoveBioware.Enabled = biowareList.SelectedItems.Count > 0;
		}

		private void bAddGear_Click(object sender, System.EventArgs e)
		{
			// Items added from the tree start checked and mark the tab modified; a null selection
			// returns early in the overload.
			AddGearItem((PropertyTreeNode) this.gearTree.SelectedNode, true, true);
		}

		private void gearTree_DoubleClick(object sender, System.EventArgs e)
		{
			AddGearItem((PropertyTreeNode) this.gearTree.SelectedNode, true, true);
		}

		private void bRemoveGear_Click(object sender, System.EventArgs e)
		{
			RemoveSelectedItems(gearList, "gear");
		}

		private void bRemoveCyberware_Click(object sender, System.EventArgs e)
		{
			RemoveSelectedItems(cyberwareList, "cyberware");
		}

		private void bRemoveBioware_Click(object sender, System.EventArgs e)
		{
			RemoveSelectedItems(biowareList, "bioware");
		}

		/// <summary>
		/// Removes the selected rows of a list (gear, cyberware or bioware) after the user confirms.
		/// </summary>
		private void RemoveSelectedItems(ListView list, string what)
		{
			DialogResult result = MessageBox.Show(this, 
				"Are you sure you want to remove the selected " + what + "?", "Confirm Remove", 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Yes) 
			{
				// The selection is copied first because removing rows changes the live
				// SelectedItems collection during the loop.
				ArrayList remList = new ArrayList(list.SelectedItems);
				foreach (PropertyListViewItem item in remList) 
				{
					list.Items.Remove(item);
				}

				// Choosing No, or confirming with nothing selected, leaves the modified state
				// alone.
				if (remList.Count > 0) 
				{
					SetModified();
					// The gear total has to be recomputed after removal, because rows are only
					// summed when UpdateWeight runs.
					UpdateWeight();
				}
			}
		}

		private void gearTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (!m_loading) 
			{
				UpdateButtons();
			}
		}

		private void gearList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_loading) 
			{
				UpdateButtons();
			}
		}

		private void cyberwareList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_loading) 
			{
				UpdateButtons();
			}
		}

		private void biowareList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_loading) 
			{
				UpdateButtons();
			}
		}

		/// <summary>
		/// Shared by all three lists. ItemCheck fires before Checked changes, but Save reads
		/// Checked later, so the new state is what gets written.
		/// </summary>
		private void gearList_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!m_loading) 
			{
				SetModified();
			}
		}
	}
}
