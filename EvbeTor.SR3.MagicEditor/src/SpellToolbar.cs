using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using EvbeTor.ReusableCode.Forms;
using System.Xml;
using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.MagicEditor
{
	/// <summary>
	/// Side panel that shows the spells of the current document in a tree under one "Grimoire"
	/// root, grouped by book, group and first letter as the main frame's settings ask.
	/// </summary>
	public class SpellToolbar : System.Windows.Forms.UserControl
	{
		private static string leafProperty = "leaf";

		/// <summary>
		/// Maps each spell XmlElement to its tree node, so a spell shown again is moved rather than
		/// duplicated.
		/// </summary>
		private Hashtable m_nodeToTreeItem = new Hashtable();
		private PropertyTreeNode m_spellNode = null;

		private System.Windows.Forms.TreeView tree;
		private System.Windows.Forms.ImageList treeImageList;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public SpellToolbar()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing ) 
			{
				if ( components != null ) 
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SpellToolbar));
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
			this.tree.Size = new System.Drawing.Size(200, 384);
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
			// SpellToolbar
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tree});
			this.Name = "SpellToolbar";
			this.Size = new System.Drawing.Size(200, 384);
			this.ResumeLayout(false);

		}
		#endregion

		private void Toolbar_DoubleClick(object sender, System.EventArgs e)
		{
			if (tree.SelectedNode == null)
				return;

			// The cast assumes every node in the tree is a PropertyTreeNode; group and root nodes
			// carry no "spell" property and are ignored.
			XmlElement node = (XmlElement)((PropertyTreeNode)tree.SelectedNode).GetProperty("spell");
			if (node != null)
				MainFrame.Current.DoubleClickOnNode(node, tree.SelectedNode);
		}

        internal void ResetSpells()
        {
            // The map must be cleared together with the tree, or ShowNode would find stale nodes
            // no longer in the tree.
            m_nodeToTreeItem.Clear();
            tree.Nodes.Clear();
            m_spellNode = new PropertyTreeNode("Grimoire", 0, 0);
            // The root is marked as a non-leaf so pruning may treat it like a group; it has no
            // parent, so it is never removed.
            m_spellNode.SetProperty(leafProperty, false);
            tree.Nodes.Add(m_spellNode);
        }

        internal void ReadSpells()
		{		
			tree.BeginUpdate();

			int spellCount = 0;
			XmlElement header = MainFrame.Current.Document.DocumentElement;

            // Only Spell elements directly under the Spells element of the document root are read;
            // the count becomes the frame's spell count.
            XmlNodeList spellNodes = header.SelectNodes("./" + TableHelpers.SR3Prefix + ":Spells/" + TableHelpers.SR3Prefix + ":Spell", MainFrame.Current.NSManager);
			foreach (XmlElement node in spellNodes)
			{
				LoadSpell(node);
				spellCount++;
			}

			tree.EndUpdate();

			MainFrame.Current.SpellCount = spellCount;
		}

		internal void RereadTree()
		{
			// ReadSpells calls BeginUpdate and EndUpdate itself; this outer pair keeps the tree
			// from redrawing between the clear and the refill.
			tree.BeginUpdate();
			
			ResetSpells();
			ReadSpells();

			tree.EndUpdate();
		}

		private void LoadSpell(XmlElement node)
		{
			string name = node.GetAttribute("name");
			string book = node.GetAttribute("book");
			string group = node.GetAttribute("group");
			ShowNode(node, name, book, group, false, null, ViewType.SpellView, false);
		}

		public string GetPropertyName(ViewType viewType)
		{
			switch (viewType)
			{
				case ViewType.SpellView:
					return "spell";
				default:
					// Any other view type gets an empty property name.
					return "";
			}
		}

		public PropertyTreeNode GetRootNode(ViewType viewType)
		{
			switch (viewType)
			{
				case ViewType.SpellView:
					return m_spellNode;
				default:
					return null;
			}
		}

		public void ShowNode(XmlNode node, string newName, string newBook, string newGroup, bool select, TreeNodeUserControl view, ViewType viewType, bool pruneEmpty)
		{
			PropertyTreeNode tNode = null;
			string text = newName;
			// A non-empty version attribute is shown after the name, e.g. "Fireball" with version
			// 2 becomes "Fireball (v2)".
			string edition = ((XmlElement)node).GetAttribute("version");
			int imageIndex = 0;

			switch (viewType)
			{
				case ViewType.SpellView:
					imageIndex = 0;
					break;
			}

			//Add edition to name
			if (edition.Length > 0)
				text += " (v" + edition + ")";

			//Is this node already listed in the tree?
			if (m_nodeToTreeItem.Contains(node))
			{
				// An existing node is detached first and then re-inserted below, so a changed
				// name, book or group moves it to its new place.
				tNode = (PropertyTreeNode)m_nodeToTreeItem[node];

				//Remove it from it's parent (or from the tree, if
				//it's a root node).
				if (tNode.Parent == null)
				{				
					if (tree.Nodes.Contains(tNode))
						tree.Nodes.Remove(tNode);
				}
				else
					tNode.Parent.Nodes.Remove(tNode);

				//Make changes.
				tNode.Text = text;

				//Re-add the node to the tree below.
			}
			else
			{
				//Not already listed in the tree, add
				tNode = new PropertyTreeNode(text, imageIndex, imageIndex);
				tNode.SetProperty(GetPropertyName(viewType), node);
				m_nodeToTreeItem.Add(node, tNode);
			}

			//Insert the node in the tree at the right place
			InsertTreeNode(tNode, newName, newBook, newGroup, GetRootNode(viewType));

			//Select only if requested
			if (select)
				tree.SelectedNode = tNode;

			//Connect the TreeNode with the view
			if (view != null)
				view.TreeNode = tNode;

			//Prune empty nodes, if requested
			if (pruneEmpty)
				PruneEmptyNodes();
		}

		/// <summary>
		/// The grouping depth is the number of grouping settings turned on, 0 to 3; with none on
		/// there are no group nodes to prune.
		/// </summary>
		private void PruneEmptyNodes()
		{
			//Compute the depth of nodes
			int maxDepth = 0;
			maxDepth += MainFrame.Current.GroupAlphabetically ? 1 : 0;
			maxDepth += MainFrame.Current.GroupByBook ? 1 : 0;
			maxDepth += MainFrame.Current.GroupByGroup ? 1 : 0;

			foreach (PropertyTreeNode node in tree.Nodes)
				PruneEmptyNodes(node, maxDepth, 0);
		}

		private void PruneEmptyNodes(PropertyTreeNode node, int maxDepth, int curDepth)
		{
			//No pruning if we're not showing enough groupings
			if ((maxDepth == 0) || (maxDepth < curDepth))
				return;

			//Recurse if not yet at the max depth
			if (maxDepth > curDepth)
			{
				// Children are pruned first, so a group whose children all went empty can be
				// removed in the same pass.
				foreach (PropertyTreeNode nextNode in node.Nodes)
					PruneEmptyNodes(nextNode, maxDepth, curDepth + 1);
			}

			//Can't prune if there are still children left
			if (node.Nodes.Count > 0)
				return;

			//We don't prune leaves
			object leafProp = node.GetProperty(leafProperty);
			if ((leafProp != null) && ((bool)leafProp == true))
				return;

			// Root nodes have no parent and are never removed here.
			if (node.Parent != null)
				node.Parent.Nodes.Remove(node);
		}

		private void InsertTreeNode(PropertyTreeNode currentNode, string name, string book, string group, PropertyTreeNode rootNode)
		{
			PropertyTreeNode bookNode = null;

			//Do we group by book?
			if (MainFrame.Current.GroupByBook)
			{
				//Is there an existing node for the book?
				foreach (PropertyTreeNode subNode in rootNode.Nodes)
				{
					// Matching is exact and case-sensitive on the book text, while sorting ignores
					// case.
					if (subNode.Text.Equals(book))
					{
						bookNode = subNode;
						break;
					}
				}

				//If we got no hit, create one
				if (bookNode == null)
				{
					bookNode = new PropertyTreeNode(book, 0, 0);
					InsertTreeNode(rootNode.Nodes, bookNode, false);
				}
			}

			PropertyTreeNode groupNode = null;

			//Do we group by group?
			if (MainFrame.Current.GroupByGroup)
			{
				TreeNodeCollection parentNodes = (bookNode == null ? rootNode.Nodes : bookNode.Nodes);

				//Is there an existing node for the group?
				foreach (PropertyTreeNode subNode in parentNodes)
				{
					if (subNode.Text.Equals(group))
					{
						groupNode = subNode;
						break;
					}
				}

				//If we got no hit, create one
				if (groupNode == null)
				{
					groupNode = new PropertyTreeNode(group, 0, 0);
					InsertTreeNode(parentNodes, groupNode, false);
				}
			}


			PropertyTreeNode nameNode = null;
			PropertyTreeNode parentNode = (groupNode != null ? groupNode : bookNode);

			// A spell with an empty name gets no letter node and goes straight under its book,
			// group or root.
			if (MainFrame.Current.GroupAlphabetically && name.Length > 0)
			{
				TreeNodeCollection parentNodes = (parentNode == null ? rootNode.Nodes : parentNode.Nodes);

				//Is there an existing node for the letter?
				string letter = name.Substring(0, 1).ToUpper();
				foreach (PropertyTreeNode subNode in parentNodes)
				{
					if  (subNode.Text.Equals(letter))
					{
						nameNode = subNode;
						break;
					}
				}

				//If we got no hit, create one
				if (nameNode == null)
				{
					nameNode = new PropertyTreeNode(letter, 0, 0);
					InsertTreeNode(parentNodes, nameNode, false);
				}
			}

			//Finally, our node!
			if (nameNode != null)
				InsertTreeNode(nameNode.Nodes, currentNode, true);
			else if (parentNode != null)
				InsertTreeNode(parentNode.Nodes, currentNode, true);
			else
				InsertTreeNode(rootNode.Nodes, currentNode, true);
		}

		/// <summary>
		/// Keeps siblings ordered by case-insensitive text, inserting before the first sibling that
		/// sorts after the node; equal texts keep insertion order.
		/// </summary>
		private void InsertTreeNode(TreeNodeCollection nodes, PropertyTreeNode node, bool leaf)
		{
			node.SetProperty(leafProperty, leaf);
			for (int insertPos = 0; insertPos < nodes.Count; ++insertPos)
			{
				TreeNode nextNode = nodes[insertPos];
				if (nextNode.Text.ToLower().CompareTo(node.Text.ToLower()) > 0)
				{
					nodes.Insert(insertPos, node);
					return;
				}
			}

			//Wasn't inserted, just add it
			nodes.Add(node);
		}

		public bool SelectedDeletableNode
		{
            get
            {
                if (tree.SelectedNode == null)
                    return false;
                PropertyTreeNode node = (PropertyTreeNode)tree.SelectedNode;
                if (node.GetProperty("spell") != null)
                    return true;
                return false;
            }
		}

		public void DeleteSelectedItem()
		{
			if (!SelectedDeletableNode)
				return;

			if (MessageBox.Show(this, "Are you sure you want to delete the selected item?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				PropertyTreeNode tNode = (PropertyTreeNode)tree.SelectedNode;
                XmlElement node = (XmlElement)tNode.GetProperty("spell");
				if (node != null)
				{
					// The open view is closed before the element is removed from the document and
					// the tree node detached.
					MainFrame.Current.CloseView(node, tNode);
					node.ParentNode.RemoveChild(node);
					MainFrame.Current.SpellCount--;
					// A spell node always sits below the root at least, so Parent is not null
					// here.
					tNode.Parent.Nodes.Remove(tNode);
					MainFrame.Current.Modified = true;
					// Removing a spell can leave its letter, group or book node empty, so those
					// are pruned.
					PruneEmptyNodes();
				}
			}
		}

		public void ActivateView(TreeNodeUserControl view)
		{
			tree.SelectedNode = view.TreeNode;
		}
	}

	public enum ViewType
	{
		SpellView = 0,
	}
}
