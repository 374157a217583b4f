/*
 * A tree panel listing the melee weapons and armor of the loaded gear document, each under a fixed
 * root node and optionally grouped by book and then by type. ReadGear walks the XML and sends
 * every element through ShowNode. ShowNode keeps a map from XML element to tree node, so a later
 * call for the same element moves and renames the existing node instead of adding a second one.
 * After edits or deletions, PruneEmptyNodes removes grouping nodes that have no children left.
 * Double-clicks and deletions are passed to MainFrame.Current, and deletions also change the XML
 * document directly.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using EvbeTor.SR3.GearEditor.Views.MeleeWeaponView;
using EvbeTor.SR3.GearEditor.Views.ArmorView;
using EvbeTor.SR3.Shared.Tables;
using EvbeTor.ReusableCode.Util;
using EvbeTor.ReusableCode.Forms;

namespace EvbeTor.SR3.GearEditor.Toolbars
{
	public class GearToolbar : UserControl
	{
		private System.Windows.Forms.TreeView tree;
		/// <summary>
		/// Maps each XML element to the tree node showing it; ShowNode reads and adds entries, and
		/// ResetGear clears it.
		/// </summary>
		private Hashtable m_nodeToTreeItem = new Hashtable();
		private System.Windows.Forms.ImageList treeImageList;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Tree node property keys; grouping and root nodes get leaf false, and PruneEmptyNodes
		/// removes a childless node unless its leaf value is true.
		/// </summary>
		public static string leafProperty = "leaf";
		public static string viewTypeProperty = "viewType";

		/// <summary>
		/// Root nodes rebuilt by ResetGear and returned by GetRootNode for each item view type.
		/// </summary>
		private PropertyTreeNode m_meleeWeaponNode = null;
		private PropertyTreeNode m_armorNode = null;

		public GearToolbar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GearToolbar));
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
			// GearToolbar
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tree});
			this.Name = "GearToolbar";
			this.Size = new System.Drawing.Size(192, 376);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Item nodes are checked first, through the XML element stored under their property name,
		/// and are opened as items; grouping and root nodes are opened as lists.
		/// </summary>
		private void Toolbar_DoubleClick(object sender, EventArgs e)
		{
			if (tree.SelectedNode == null)
				return;

			XmlElement itemNode = (XmlElement)((PropertyTreeNode)tree.SelectedNode).GetProperty("meleeWeapon");
			if (itemNode != null)
			{
				MainFrame.Current.DoubleClickOnNode(itemNode, tree.SelectedNode);
				return;
			}

			itemNode = (XmlElement)((PropertyTreeNode)tree.SelectedNode).GetProperty("armor");
			if (itemNode != null)
			{
				MainFrame.Current.DoubleClickOnNode(itemNode, tree.SelectedNode);
				return;
			}

			// Reached only when the node holds no item element, so it is a root or grouping node,
			// and both kinds carry a view type.
			ViewType viewType = (ViewType)((PropertyTreeNode)tree.SelectedNode).GetProperty(viewTypeProperty);
			if (viewType == ViewType.GroupingView)
			{
				MainFrame.Current.DoubleClickOnListView(tree.SelectedNode);
				return;
			}

			if (viewType == ViewType.RootArmorView ||
				viewType == ViewType.RootMeleeWeaponView)
			{
				MainFrame.Current.DoubleClickOnListView(tree.SelectedNode);
				return;
			}
		}

		/// <summary>
		/// Rebuilds the empty tree with the two root nodes and drops every element mapping, so
		/// ReadGear must follow before items show again.
		/// </summary>
		internal void ResetGear()
		{
			m_nodeToTreeItem.Clear();
			tree.Nodes.Clear();
			m_meleeWeaponNode = new PropertyTreeNode("Melee Weapons", 3, 3);
			m_meleeWeaponNode.SetProperty(leafProperty, false);
			m_meleeWeaponNode.SetProperty(viewTypeProperty, ViewType.RootMeleeWeaponView);
			m_armorNode = new PropertyTreeNode("Armor", 2, 2);
			m_armorNode.SetProperty(leafProperty, false);
			m_armorNode.SetProperty(viewTypeProperty, ViewType.RootArmorView);
			tree.Nodes.Add(m_armorNode);
			tree.Nodes.Add(m_meleeWeaponNode);
		}

		internal void ReadGear()
		{
			// Batches the many inserts into a single redraw.
			tree.BeginUpdate();
			int parsedNum = 0;
			// Selects the MeleeWeapon children of the MeleeWeapons element under the document
			// root, using the namespace manager to resolve the SR3 prefix.
			XmlNodeList nodes = MainFrame.Current.Document.DocumentElement.SelectNodes("./" +TableHelpers.SR3Prefix+ ":MeleeWeapons/" +TableHelpers.SR3Prefix+ ":MeleeWeapon", MainFrame.Current.NSManager);
			foreach (XmlElement node in nodes)
			{
				LoadMeleeWeapon(node);
				parsedNum ++;
			}
			// The count is the number of elements parsed, so it is right only after a full reset.
			MainFrame.Current.MeleeWeaponCount = parsedNum;

			parsedNum = 0;
			nodes = MainFrame.Current.Document.DocumentElement.SelectNodes("./" +TableHelpers.SR3Prefix+ ":Armors/" +TableHelpers.SR3Prefix+ ":Armor", MainFrame.Current.NSManager);
			foreach (XmlElement node in nodes)
			{
				LoadArmor(node);
				parsedNum ++;
			}
			MainFrame.Current.ArmorCount = parsedNum;

			// Cleans up grouping nodes once, after all items are placed.
			PruneEmptyNodes();
			tree.EndUpdate();
		}

		/// <summary>
		/// Throws away the whole tree and rebuilds it from the current document; ReadGear's own
		/// BeginUpdate and EndUpdate calls are nested inside these.
		/// </summary>
		internal void RereadTree()
		{
			tree.BeginUpdate();
			ResetGear();
			ReadGear();
			tree.EndUpdate();
		}
		
		private void LoadMeleeWeapon(XmlElement node)
		{
			string name = node.GetAttribute("name");
			string book = node.GetAttribute("book");
			string type = node.GetAttribute("type");
			// No selection, no view and no pruning during the bulk load; ReadGear prunes once at
			// the end.
			ShowNode(node, name, book, type, false, null, ViewType.MeleeWeaponView, false);
		}

		private void LoadArmor(XmlElement node)
		{
			string name = node.GetAttribute("name");
			string book = node.GetAttribute("book");
			string type = node.GetAttribute("type");
			ShowNode(node, name, book, type, false, null, ViewType.ArmorView, false);
		}

		/// <summary>
		/// The returned key is where an item node stores its XML element; other view types get an
		/// empty string.
		/// </summary>
		public string GetPropertyName(ViewType viewType)
		{
			switch (viewType)
			{
				case ViewType.MeleeWeaponView:
					return "meleeWeapon";
				case ViewType.ArmorView:
					return "armor";
				default:
					return "";
			}
		}

		public PropertyTreeNode GetRootNode(ViewType viewType)
		{
			switch (viewType)
			{
				case ViewType.MeleeWeaponView:
					return m_meleeWeaponNode;
				case ViewType.ArmorView:
					return m_armorNode;
				default:
					return null;
			}
		}

		/// <summary>
		/// For example, name "Knife" with version attribute "1" shows as "Knife (v1)". Image 2 is
		/// used for armor, 3 for melee weapons and 1 for anything else.
		/// </summary>
		public void ShowNode(XmlNode node, string newName, string newBook, string newType, bool select, TreeNodeUserControl view, ViewType viewType, bool pruneEmpty)
		{
			PropertyTreeNode treeNode = null;
			string displayName = newName;
			string version = ((XmlElement)node).GetAttribute("version");
			int imageNum = 1;
			if (viewType == ViewType.ArmorView)
				imageNum = 2;
			else if (viewType == ViewType.MeleeWeaponView)
				imageNum = 3;
			if (version.Length > 0)
				displayName += " (v"+version+")";
			// An element that is already shown is detached from its current parent so that a
			// changed name, book or type can move it to a new group and a new sorted position.
			if (m_nodeToTreeItem.Contains(node))
			{
				treeNode = (PropertyTreeNode)m_nodeToTreeItem[node];

				if (treeNode.Parent == null)
				{
					if (tree.Nodes.Contains(treeNode))
						tree.Nodes.Remove(treeNode);
				}
				else
					treeNode.Parent.Nodes.Remove(treeNode);

				treeNode.Text = displayName;
			}
			else
			{
				// A new item node stores its XML element under its property name, which is how
				// double-click, delete and SelectedDeletableNode recognise it.
				treeNode = new PropertyTreeNode(displayName, imageNum, imageNum);
				treeNode.SetProperty(GetPropertyName(viewType), node);
				treeNode.SetProperty(viewTypeProperty, viewType);
				m_nodeToTreeItem.Add(node, treeNode);
			}
			// GetRootNode returns null for view types other than armor and melee weapon.
			InsertTreeNode(treeNode, newName, newBook, newType, GetRootNode(viewType));
			if (select)
				tree.SelectedNode = treeNode;
			if (view != null)
				view.TreeNode = treeNode;
			// Optional because moving a node can leave its old book or type group empty.
			if (pruneEmpty)
				PruneEmptyNodes();
		}

		/// <summary>
		/// Depth counts the active grouping levels: with both type and book grouping on, maxDepth
		/// is 2, so roots (0), book groups (1) and type groups (2) are checked, and item nodes
		/// below them are not.
		/// </summary>
		private void PruneEmptyNodes()
		{
			int maxDepth = 0;
			maxDepth += (MainFrame.Current.GroupByType) ? 1 : 0;
			maxDepth += (MainFrame.Current.GroupByBook) ? 1 : 0;

			foreach (PropertyTreeNode node in tree.Nodes)
			{
				// Root nodes have no parent, so the recursive step never removes them.
				PruneEmptyNodes(node, maxDepth, 0);
			}
		}

		private void PruneEmptyNodes(PropertyTreeNode node, int maxDepth, int curDepth)
		{
			// With no grouping there are no grouping nodes to remove.
			if (maxDepth == 0 || maxDepth < curDepth)
				return;
			if (maxDepth > curDepth)
			{
				// Children are checked before their parent, so a book group whose only type group
				// is removed can itself be removed in the same pass.
				foreach (PropertyTreeNode childNode in node.Nodes)
					PruneEmptyNodes(childNode, maxDepth, curDepth + 1);
			}
			if (node.Nodes.Count == 0)
			{
				object nleaf = node.GetProperty(leafProperty);
				// If it's a leaf that hasn't been populated or isn't one at all, remove it.
				if (nleaf == null || !(bool)nleaf)
				{
					if (node.Parent != null)
						node.Parent.Nodes.Remove(node);
				}
			}
		}

		/// <summary>
		/// Finds or creates the book group under the root, then finds or creates the type group
		/// inside it, or inside the root when book grouping is off, and places the item in the
		/// deepest group.
		/// </summary>
		private void InsertTreeNode(PropertyTreeNode currentNode, string name, string book, string type, PropertyTreeNode rootNode)
		{
			PropertyTreeNode parentNode = null;
			if (MainFrame.Current.GroupByBook)
			{
				foreach (PropertyTreeNode node in rootNode.Nodes)
				{
					if (node.Text.Equals(book))
					{
						parentNode = node;
						break;
					}
				}

				if (parentNode == null)
				{
					parentNode = new PropertyTreeNode(book, 1, 1);
					InsertTreeNode(rootNode.Nodes, parentNode, false);
					parentNode.SetProperty(viewTypeProperty, ViewType.GroupingView);
				}
			}

			if (MainFrame.Current.GroupByType)
			{
				// Type groups sit inside the book group when one was chosen, otherwise directly
				// under the root.
				TreeNodeCollection collectionToCheck = (parentNode == null) ? rootNode.Nodes : parentNode.Nodes;

				parentNode = null;
                foreach (PropertyTreeNode node in collectionToCheck)
				{
                    if (node.Text.Equals(type))
					{
						parentNode = node;
						break;
					}
				}

				if (parentNode == null)
				{
					parentNode = new PropertyTreeNode(type, 0, 0);
                    InsertTreeNode(collectionToCheck, parentNode, false);
					parentNode.SetProperty(viewTypeProperty, ViewType.GroupingView);
				}
			}

			// Insert the element at a location that satisfies the sorted list.
			if (parentNode != null)
				InsertTreeNode(parentNode.Nodes, currentNode, true);
			else
			{
				InsertTreeNode(rootNode.Nodes, currentNode, true);
			}
		}

		/// <summary>
		/// Case-insensitive sorted insert before the first node whose lowercased text compares
		/// greater. With "Axe" and "Sword" present, "katana" goes to index 1; a name equal to an
		/// existing one goes after it.
		/// </summary>
		private void InsertTreeNode(TreeNodeCollection nodes, PropertyTreeNode node, bool leaf)
		{
            for (int i = 0; i < nodes.Count; i++)
            {
                TreeNode treeNode = nodes[i];

                if (treeNode.Text.ToLower().CompareTo(node.Text.ToLower()) > 0)
                {
                    nodes.Insert(i, node);
                    return;
                }
            }

            nodes.Add(node);

			node.SetProperty(leafProperty, leaf);
		}

		/// <summary>
		/// True only when the selected node carries a melee weapon or armor element.
		/// </summary>
		public bool SelectedDeletableNode
		{
			get
			{
				if (tree.SelectedNode == null)
					return false;
				PropertyTreeNode curNode = (PropertyTreeNode)tree.SelectedNode;
				if (curNode.GetProperty("meleeWeapon") != null)
					return true;
				if (curNode.GetProperty("armor") != null)
					return true;

				return false;
			}
		}

		public void DeleteSelectedItem()
		{
			if (!SelectedDeletableNode)
				return;

			// Removes the element from the XML document and decrements the matching count. The
			// tree node is removed from its parent, which item nodes have because they are placed
			// under a root or grouping node.
			if (MessageBox.Show(this, "Are you sure you want to delete the selected item?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				PropertyTreeNode curNode = (PropertyTreeNode)tree.SelectedNode;

				XmlElement nodeToRemove = (XmlElement)curNode.GetProperty("meleeWeapon");
				if (nodeToRemove != null)
				{
					nodeToRemove.ParentNode.RemoveChild(nodeToRemove);
					MainFrame.Current.MeleeWeaponCount --;
				}
				else
				{
					nodeToRemove = (XmlElement)curNode.GetProperty("armor");
					if (nodeToRemove != null)
					{
						nodeToRemove.ParentNode.RemoveChild(nodeToRemove);
						MainFrame.Current.ArmorCount --;
					}
				}
				
				curNode.Parent.Nodes.Remove(curNode);
				MainFrame.Current.Modified = true;
				// The removed item may have been the last child of its book or type group.
				PruneEmptyNodes();
			}
		}

		/// <summary>
		/// Selects the tree node bound to the given view.
		/// </summary>
		public void ActivateView(TreeNodeUserControl view)
		{
			tree.SelectedNode = view.TreeNode;
		}
	}
}
