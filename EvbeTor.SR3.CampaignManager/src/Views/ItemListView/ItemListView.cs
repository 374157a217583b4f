using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.ReusableCode.Forms;
using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Util;
using EvbeTor.SR3.CampaignManager.Toolbars;

namespace EvbeTor.SR3.CampaignManager.Views.ItemListView
{
	/// <summary>
	/// Lists the NPC templates under a tree root or group node.
	/// </summary>
	public class ItemListView : TreeNodeUserControl, ISave
	{
		private System.Windows.Forms.ListView list;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ItemListView(TreeNode treeNode)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.TreeNode = (PropertyTreeNode)treeNode;
			this.Text = "List View";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.list = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// list
			// 
			this.list.Dock = System.Windows.Forms.DockStyle.Fill;
			this.list.FullRowSelect = true;
			this.list.GridLines = true;
			this.list.Name = "list";
			this.list.Size = new System.Drawing.Size(376, 312);
			this.list.TabIndex = 0;
			this.list.View = View.Details;
			this.Controls.AddRange(new Control[] {
				this.list
				});
			// 
			// ItemListView
			// 
			this.Name = "ItemListView";
			this.Size = new System.Drawing.Size(376, 312);
			this.Load += new System.EventHandler(this.ItemListView_Load);
			this.ResumeLayout(false);
		}
		#endregion

		protected string WindowStateConfigLocation
		{
			get
			{
				return "Settings/ItemListView";
			}
		}

		protected ApplicationUserConfig Config
		{
			get
			{
				return MainFrame.Current.Config;
			}
		}

		public void Save()
		{
			// Skipped in the designer, where MainFrame.Current is not available to supply the
			// config.
			if(!this.DesignMode)
			{
				SaveColumnWidths(m_subKey);
			}
		}

		private string m_subKey = "";
		private void LoadColumnWidths(string subKey)
		{
			// Remembered so Save writes back under the same key.
			m_subKey = subKey;
			if(!this.DesignMode)
			{
				int index = 0;
				foreach(ColumnHeader header in this.list.Columns)
				{
					// Widths are keyed by position, e.g. "Settings/ItemListView/NPCTemplate" with
					// "column_0". The width just set by Columns.Add is the fallback.
					header.Width = Config.ReadProfileInt(WindowStateConfigLocation + "/" + subKey, "column_" + index, header.Width);
					++index;
				}	
			}
		}

		private void SaveColumnWidths(string subKey)
		{
			if(!this.DesignMode)
			{
				int index = 0;
				foreach(ColumnHeader header in this.list.Columns)
				{
					Config.WriteProfile(WindowStateConfigLocation + "/" + subKey, "column_" + index, header.Width.ToString());
					++index;
				}	
			}
		}

		private void ItemListView_Load(object sender, System.EventArgs e)
		{
			// Builds the path root-first by prepending each parent's text, e.g. group "Main Book"
			// under "NPC Templates" gives "NPC Templates/Main Book".
			string fullNode = "";
			PropertyTreeNode node = this.TreeNode;
			ViewType viewType = ViewType.RootNPCsView;
			while(node != null)
			{
				if(fullNode.Length > 0)
				{
					fullNode = node.Text + "/" + fullNode;
				}
				else
				{
					fullNode = node.Text;
				}
				// Overwritten on every step up, so once the loop ends this holds the root node's
				// view type, which picks the loader below.
				viewType = (ViewType)node.GetProperty(MainToolbar.viewTypeProperty);
				node = (PropertyTreeNode)node.Parent;
			}

			// set the text
			this.Text = fullNode;

			// Load the data
			switch(viewType)
			{
				case ViewType.RootNPCsView:
					LoadNPCTemplates();
					break;
			}
		}

		private void LoadNPCTemplates()
		{
			// Suspends redrawing while columns and rows are rebuilt. It must be paired with the
			// EndUpdate below.
			this.list.BeginUpdate();
			this.list.Columns.Clear();
			this.list.Columns.Add("Name", 150, HorizontalAlignment.Left);
			this.list.Columns.Add("Type", 150, HorizontalAlignment.Left);
			this.list.Columns.Add("Book", 150, HorizontalAlignment.Left);
			this.list.Columns.Add("Page", 50, HorizontalAlignment.Left);

			// Must follow the Columns.Add calls, since only existing headers are read from the
			// settings.
			LoadColumnWidths("NPCTemplate");
			LoadNPCTemplates(this.TreeNode);
			this.list.EndUpdate();
		}

		/// <summary>
		/// Walks the whole subtree depth-first. Only nodes tagged NPCTemplateView become rows, but
		/// every node is descended into, so templates nested under grouping nodes still appear.
		/// </summary>
		private void LoadNPCTemplates(PropertyTreeNode node)
		{
			foreach(PropertyTreeNode subNode in node.Nodes)
			{
				ViewType viewType = (ViewType)subNode.GetProperty(MainToolbar.viewTypeProperty);
				if(viewType == ViewType.NPCTemplateView)
				{
					XmlElement npcTemplate = (XmlElement)subNode.GetProperty(MainFrame.Current.Tree.GetPropertyName(ViewType.NPCTemplateView));
					PropertyListViewItem item = new PropertyListViewItem(npcTemplate.GetAttribute("name"));
					item.SubItems.Add(npcTemplate.GetAttribute("type"));
					item.SubItems.Add(npcTemplate.GetAttribute("book"));
					item.SubItems.Add(npcTemplate.GetAttribute("page"));
					list.Items.Add(item);
				}
				LoadNPCTemplates(subNode);
			}
		}
	}
}
