/*
 * Maintains a tree of the NPC, Critter and Race elements of the editor's XML document under three
 * fixed root nodes, optionally grouped by each element's book attribute. ResetFile recreates the
 * roots and must run before ReadFile or ShowNode, which find the roots through GetRootNode.
 * ShowNode keeps one tree node per XML node in a map, so a later call for the same element moves
 * and renames the existing entry instead of adding a second one. Tree nodes carry their XML
 * element and a ViewType as properties, which double-click, delete and pruning read back to decide
 * what to open, remove or keep.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Collections;
using System.Xml;

using EvbeTor.ReusableCode.Forms;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.NPCCritterRaceEditor.Toolbars
{
	public class MainToolbar : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Property key for a bool; PruneEmptyNodes keeps a childless node only when this value is
		/// true.
		/// </summary>
		public static string leafProperty = "leaf";
		public static string viewTypeProperty = "viewType";
		private System.Windows.Forms.TreeView tree;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ImageList treeImageList;
		/// <summary>
		/// Maps each shown XmlNode to its PropertyTreeNode so ShowNode can find and reposition an
		/// existing entry; ResetFile clears it along with the tree.
		/// </summary>
		private Hashtable m_nodeToTreeItem = new Hashtable();
		private EvbeTor.ReusableCode.Forms.PropertyTreeNode m_npcsNode = null;
		private EvbeTor.ReusableCode.Forms.PropertyTreeNode m_crittersNode = null;
		private EvbeTor.ReusableCode.Forms.PropertyTreeNode m_racesNode = null;

		public MainToolbar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainToolbar));
			this.tree = new System.Windows.Forms.TreeView();
			this.treeImageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// tree
			// 
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.HideSelection = false;
			this.tree.ImageList = this.treeImageList;
			this.tree.Name = "tree";
			this.tree.Size = new System.Drawing.Size(192, 376);
			this.tree.TabIndex = 0;
			this.tree.DoubleClick += new System.EventHandler(this.Toolbar_DoubleClick);
			// 
			// treeImageList
			// 
			this.treeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.treeImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
			this.treeImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// MainToolbar
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tree});
			this.Name = "MainToolbar";
			this.Size = new System.Drawing.Size(192, 376);
			this.ResumeLayout(false);

		}
		#endregion

		private void Toolbar_DoubleClick(object sender, System.EventArgs e)
		{
			if (tree.SelectedNode == null) return;

			XmlElement element = null;
			// Tries the npc, race and critter keys in that order; the first element found is
			// passed with the node to the main frame.
			element = (XmlElement)((PropertyTreeNode)tree.SelectedNode).GetProperty(GetPropertyName(ViewType.NPCView));
			if (element != null)
			{
				MainFrame.Current.DoubleClickOnNode(element, tree.SelectedNode);
				return;
			}

			element = (XmlElement)((PropertyTreeNode)tree.SelectedNode).GetProperty(GetPropertyName(ViewType.RaceView));
			if (element != null)
			{
				MainFrame.Current.DoubleClickOnNode(element, tree.SelectedNode);
				return;
			}

			element = (XmlElement)((PropertyTreeNode)tree.SelectedNode).GetProperty(GetPropertyName(ViewType.CritterView));
			if (element != null)
			{
				MainFrame.Current.DoubleClickOnNode(element, tree.SelectedNode);
				return;
			}
			
			// Every node built in this file stores a view type, so the unboxing cast finds a
			// value; root and grouping nodes do nothing here because only ListView is acted on.
			ViewType viewType = (ViewType)((PropertyTreeNode)tree.SelectedNode).GetProperty(viewTypeProperty);

			if (viewType == ViewType.ListView)
				MainFrame.Current.DoubleClickOnListView(tree.SelectedNode);
		}

		/// <summary>
		/// Rebuilds the empty tree with the three root nodes, marked non-leaf so they stay when
		/// they have no children.
		/// </summary>
		internal void ResetFile()
		{
			m_nodeToTreeItem.Clear();

			tree.Nodes.Clear();
			
			// Image index 0 is used for roots, while items and book groups use index 1.
			m_npcsNode = new PropertyTreeNode("NPCs", 0, 0);
			m_npcsNode.SetProperty(leafProperty, false);
			m_npcsNode.SetProperty(viewTypeProperty, ViewType.RootNPCsView);
			tree.Nodes.Add(m_npcsNode);
						
			m_crittersNode = new PropertyTreeNode("Critters", 0, 0);
			m_crittersNode.SetProperty(leafProperty, false);
			m_crittersNode.SetProperty(viewTypeProperty, ViewType.RootCrittersView);
			tree.Nodes.Add(m_crittersNode);
			
			m_racesNode = new EvbeTor.ReusableCode.Forms.PropertyTreeNode("Races", 0, 0);
			m_racesNode.SetProperty(leafProperty, false);
			m_racesNode.SetProperty(viewTypeProperty, ViewType.RootRacesView);
			tree.Nodes.Add(m_racesNode);
		}

		/// <summary>
		/// Adds every NPC, critter and race in the document under its root and reports each total
		/// to the main frame; expects ResetFile to have run so the roots exist.
		/// </summary>
		internal void ReadFile()
		{			
			tree.BeginUpdate();
			int count = 0;

			// Load everything from the file
			XmlNodeList nodes = MainFrame.Current.Document.DocumentElement.SelectNodes("./"+ TableHelpers.SR3Prefix +":NPCs/"+ TableHelpers.SR3Prefix +":NPC", MainFrame.Current.NSManager);
			// The XPath is relative to the document element and uses the SR3 namespace prefix, so
			// only NPC elements directly inside an NPCs child are found.
			foreach (XmlElement element in nodes)
			{
				LoadNPC(element);
				count++;
			}
			MainFrame.Current.NPCCount = count;

			count = 0;
			nodes = MainFrame.Current.Document.DocumentElement.SelectNodes("./"+ TableHelpers.SR3Prefix +":Critters/"+ TableHelpers.SR3Prefix +":Critter", MainFrame.Current.NSManager);
			foreach (XmlElement element in nodes)
			{
				LoadCritter(element);
				count++;
			}
			MainFrame.Current.CritterCount = count;

			count = 0;
			nodes = MainFrame.Current.Document.DocumentElement.SelectNodes("./"+ TableHelpers.SR3Prefix +":Races/"+ TableHelpers.SR3Prefix +":Race", MainFrame.Current.NSManager);
			foreach (XmlElement element in nodes)
			{
				LoadRace(element);
				count++;
			}
			MainFrame.Current.RaceCount = count;

			// Each load passed pruneEmpty false, so empty groups are pruned once here rather than
			// after every element.
			PruneEmptyNodes();

			tree.EndUpdate();
		}

		internal void RereadTree()
		{
			// Nested BeginUpdate/EndUpdate around ReadFile's own pair keeps the tree from
			// repainting between the reset and the reload.
			tree.BeginUpdate();

			ResetFile();
			ReadFile();

			tree.EndUpdate();
		}

		private void LoadNPC(XmlElement node)
		{
			string name = node.GetAttribute("name");
			string book = node.GetAttribute("book");
			string type = node.GetAttribute("type");
			// No selection, no view to attach and no pruning during bulk loading.
			ShowNode(node, name, book, type, false, null, ViewType.NPCView, false);
		}

		private void LoadCritter(XmlElement node)
		{
			string name = node.GetAttribute("name");
			string book = node.GetAttribute("book");
			string type = node.GetAttribute("type");
			ShowNode(node, name, book, type, false, null, ViewType.CritterView, false);
		}

		private void LoadRace(XmlElement node)
		{
			string name = node.GetAttribute("name");
			string book = node.GetAttribute("book");
			string type = node.GetAttribute("type");
			ShowNode(node, name, book, type, false, null, ViewType.RaceView, false);
		}

		/// <summary>
		/// Returns the property key under which a node stores its XML element; view types other
		/// than the three element kinds get an empty key.
		/// </summary>
		public string GetPropertyName(ViewType viewType)
		{
			switch (viewType)
			{
				case ViewType.NPCView: return "npc";
				case ViewType.CritterView: return "critter";
				case ViewType.RaceView: return "race";
				default: return "";
			}
		}

		/// <summary>
		/// Returns null for other view types, and also before ResetFile has created the roots.
		/// </summary>
		public PropertyTreeNode GetRootNode(ViewType viewType)
		{
			switch (viewType)
			{
				case ViewType.NPCView: return m_npcsNode;
				case ViewType.CritterView: return m_crittersNode;
				case ViewType.RaceView: return m_racesNode;
				default: return null;
			}
		}

		/// <summary>
		/// Adds or moves the tree entry for an element, labelling it with the name plus any
		/// version, placing it in sorted order under its root or book group, and optionally
		/// selecting it, linking it to an editor view and pruning empty groups.
		/// </summary>
		public void ShowNode(System.Xml.XmlNode node, string newName, string newBook, string newType, 
			bool select, TreeNodeUserControl view, ViewType viewType, bool pruneEmpty)
		{			
			PropertyTreeNode treeNode = null;
			string text = newName;
			string version = ((XmlElement)node).GetAttribute("version");
			int imageIndex = 1;

			// A name "Troll" with version "1" is shown as "Troll (v1)"; an empty version leaves
			// the name unchanged.
			if (version.Length > 0)
				text = text +" (v"+ version +")";

			if (m_nodeToTreeItem.Contains(node))
			{
				treeNode = (PropertyTreeNode)m_nodeToTreeItem[node];
				// A known node is detached from wherever it sits so the insert below can place it
				// again, since its book or name may have changed.
				if (treeNode.Parent == null)
				{
					if (tree.Nodes.Contains(treeNode)) tree.Nodes.Remove(treeNode);
				}
				else
					treeNode.Parent.Nodes.Remove(treeNode);
			
				treeNode.Text = text;
			}
			else
			{
				treeNode = new PropertyTreeNode(text, imageIndex, imageIndex);
				treeNode.SetProperty(GetPropertyName(viewType), node);
				treeNode.SetProperty(viewTypeProperty, viewType);
				m_nodeToTreeItem.Add(node, treeNode);
			}
			// The sort position uses the displayed text, including any version suffix, while the
			// book group is matched by the raw book string.
			InsertTreeNode(treeNode, newName, newBook, newType, GetRootNode(viewType));
			if (select) tree.SelectedNode = treeNode;
			if (view != null) view.TreeNode = treeNode;
			if (pruneEmpty) PruneEmptyNodes();
		}

		private void PruneEmptyNodes()
		{
			// Pruning reaches book groups only when grouping by book is on; with maxDepth 0
			// nothing is removed.
			int maxDepth = 0;
			maxDepth += (MainFrame.Current.GroupByBook ? 1 : 0);

			foreach (PropertyTreeNode treeNode in tree.Nodes)
			{		
				PruneEmptyNodes(treeNode, maxDepth, 0);
			}		
		}

		private void PruneEmptyNodes(PropertyTreeNode node, int maxDepth, int curDepth)
		{
			// With maxDepth 1, a root (depth 0) recurses into its book groups (depth 1), which are
			// removed when childless; roots themselves have no parent and are never removed, and
			// items at depth 2 are never visited.
			if (maxDepth == 0 || maxDepth < curDepth) return;
			if (maxDepth > curDepth)
			{
				foreach (PropertyTreeNode treeNode in node.Nodes)
				{		
					PruneEmptyNodes(treeNode, maxDepth, curDepth + 1);
				}
			}
			if (node.Nodes.Count == 0) 
			{
				object leaf = node.GetProperty(leafProperty);
				if (leaf == null || (bool)leaf == false)			
					if (node.Parent != null) node.Parent.Nodes.Remove(node);
			}
		}

		/// <summary>
		/// Places an item under its root, or under the child of the root whose text equals the
		/// book, creating that group on first use.
		/// </summary>
		private void InsertTreeNode(PropertyTreeNode currentNode, string name, string book, string type, PropertyTreeNode rootNode)
		{
			PropertyTreeNode bookNode = null;

			if (MainFrame.Current.GroupByBook)
			{
				foreach (PropertyTreeNode node in rootNode.Nodes)
				{
					// Book names are compared case-sensitively, so books that differ only in case
					// get separate groups.
					if (node.Text.Equals(book))
					{
						bookNode = node;
						break;
					}
				}
				if (bookNode == null)
				{
					bookNode = new PropertyTreeNode(book, 1, 1);
					InsertTreeNode(rootNode.Nodes, bookNode, false);
					// The grouping view type lets double-click recognise the group node and do
					// nothing.
					bookNode.SetProperty(viewTypeProperty, ViewType.GroupingView);
				}
			}

			if (bookNode != null)
			{
				InsertTreeNode(bookNode.Nodes, currentNode, true);
			}
			else
			{
				InsertTreeNode(rootNode.Nodes, currentNode, true);
			}
		}
		
		/// <summary>
		/// Inserts before the first sibling whose lower-cased text sorts after the new text; with
		/// siblings "alpha" and "Gamma", "Beta" goes to index 1, and equal texts go after existing
		/// ones.
		/// </summary>
		private void InsertTreeNode(TreeNodeCollection nodes, PropertyTreeNode node, bool leaf)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				TreeNode curNode = nodes[i] as TreeNode;

				if (curNode.Text.ToLower().CompareTo(node.Text.ToLower()) > 0)
				{
					nodes.Insert(i, node);
					return;
				}
			}
			nodes.Add(node);
			node.SetProperty(leafProperty, leaf);
		}

		/// <summary>
		/// True only for nodes holding an NPC or critter element; races and grouping nodes cannot
		/// be deleted through this.
		/// </summary>
		public bool SelectedDeletableNode
		{
			get
			{
				if (tree.SelectedNode == null) return false;

				PropertyTreeNode node = (PropertyTreeNode)tree.SelectedNode;
				if (node.GetProperty(GetPropertyName(ViewType.NPCView)) != null)
					return true;
				if (node.GetProperty(GetPropertyName(ViewType.CritterView)) != null)
					return true;

				return false;				
			}
		}

		/// <summary>
		/// After confirmation, removes the element from the XML document, lowers the matching
		/// count, removes the tree node, flags the document modified and prunes groups left empty.
		/// </summary>
		public void DeleteSelectedItem()
		{
			if (!SelectedDeletableNode) return;

			DialogResult result = MessageBox.Show (this, "Are you sure you want to delete the selected item?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Yes)
			{
				PropertyTreeNode node = (PropertyTreeNode)tree.SelectedNode;
				XmlElement element;

				element = (XmlElement)node.GetProperty(GetPropertyName(ViewType.NPCView));
				if (element != null)
				{
					element.ParentNode.RemoveChild(element);
					// Checked in the same order as SelectedDeletableNode, so exactly one count is
					// lowered.
					MainFrame.Current.NPCCount--;
				}
				else
				{
					element = (XmlElement)node.GetProperty(GetPropertyName(ViewType.CritterView));
					if (element != null)
					{
						element.ParentNode.RemoveChild(element);
						MainFrame.Current.CritterCount--;
					}
				}
				
				node.Parent.Nodes.Remove(node);
				MainFrame.Current.Modified = true;
				PruneEmptyNodes();
			}
		}

		public void ActivateView(TreeNodeUserControl view)
		{
			// Selecting the view's tree node keeps the tree in step with the editor view that was
			// activated.
			tree.SelectedNode = view.TreeNode;
		}
	}

}
