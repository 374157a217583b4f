using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.ReusableCode.Forms;

namespace EvbeTor.SR3.TableEditor
{
	public class TableToolbar : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TreeView tableTree;
		private System.Windows.Forms.ImageList treeImageList;
		private System.ComponentModel.IContainer components;
		private Hashtable m_bookToNode = new Hashtable();
		private Hashtable m_tableToNode = new Hashtable();

        public TableToolbar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) 
			{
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TableToolbar));
			this.tableTree = new System.Windows.Forms.TreeView();
			this.treeImageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// tableTree
			// 
			this.tableTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableTree.HideSelection = false;
			this.tableTree.ImageList = this.treeImageList;
			this.tableTree.Name = "tableTree";
			this.tableTree.Size = new System.Drawing.Size(192, 376);
			this.tableTree.TabIndex = 0;
			this.tableTree.DoubleClick += new System.EventHandler(this.TableToolbar_DoubleClick);
			// 
			// treeImageList
			// 
			this.treeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.treeImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
			this.treeImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// TableToolbar
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.tableTree});
			this.Name = "TableToolbar";
			this.Size = new System.Drawing.Size(192, 376);
			this.DoubleClick += new System.EventHandler(this.TableToolbar_DoubleClick);
			this.ResumeLayout(false);

		}
		#endregion

		private void TableToolbar_DoubleClick(object sender, EventArgs e)
		{
			PropertyTreeNode selected=tableTree.SelectedNode as PropertyTreeNode;
			if(selected==null)
				return;
			XmlElement table=(XmlElement)selected.GetProperty("table");
			if(table!=null)
				MainFrame.Current.DoubleClickOnTable(table,tableTree.SelectedNode);
		}

		internal void ResetTables()
		{
			tableTree.Nodes.Clear();
			m_bookToNode.Clear();
			m_tableToNode.Clear();
			PropertyTreeNode node;
			foreach(XmlElement book in Shared.Books.AllBooks)
			{
				node=new PropertyTreeNode(book.GetAttribute("name"));
				// Hashtable.Add throws if two books share a name.
				m_bookToNode.Add(book.GetAttribute("name"),node);
				tableTree.Nodes.Add(node);
			}
		}

		private string GetTableNameInTree(XmlElement table)
		{
			// A table with no page still shows empty parentheses, e.g. "Name ()".
			string name=table.GetAttribute("name")+" (";
			string page=table.GetAttribute("page");
			if(page.Length>0)
				name+="p. "+page;
			return name+")";
		}

		internal PropertyTreeNode AddTableToTree(XmlElement table)
		{
			PropertyTreeNode newNode = new PropertyTreeNode(GetTableNameInTree(table));
			newNode.SetProperty("table",table);
			newNode.ImageIndex=newNode.SelectedImageIndex=1;
			m_tableToNode[table]=newNode;
			// Not grouped by book, the tables are listed at the top level in file order.
			if(!MainFrame.Current.GroupByBook)
			{
				tableTree.Nodes.Add(newNode);
				return newNode;
			}
			string bookName=table.GetAttribute("book");
			// A table whose book has no node from ResetTables still gets a node, but the node is
			// never attached to the tree.
			PropertyTreeNode node=(PropertyTreeNode)m_bookToNode[bookName];
			if(node!=null)
			{
				// A book pruned for having no tables goes back into the tree with its first table.
				if(node.TreeView==null)
					tableTree.Nodes.Add(node);
				node.Expand();
				AddTableToTree(node,newNode);
			}
			return newNode;
		}

		/// <summary>
		/// Only the leading digits count, so "12a" gives 12. An empty or non-numeric page gives
		/// int.MaxValue, which sorts those tables last.
		/// </summary>
		internal int GetPageOrChapter(string str)
		{
			int i=0;
			while(i<str.Length && char.IsDigit(str[i]))
				i++;
			str=str.Substring(0,i);
			if(str.Length<=0)
				return int.MaxValue;
			return int.Parse(str);
		}

		/// <summary>
		/// The leading digits plus one optional fractional part count, so "3.14b" gives 3.14. A
		/// string with no leading digits gives decimal.MaxValue.
		/// </summary>
		internal decimal GetNumber(string str)
		{
			int i=0;
			while(i<str.Length && char.IsDigit(str[i]))
				i++;
			if(i<str.Length && str[i]=='.')
				i++;
			while(i<str.Length && char.IsDigit(str[i]))
				i++;
			str=str.Substring(0,i);
			if(str.Length<=0)
				return decimal.MaxValue;
			return decimal.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal void AddTableToTree(PropertyTreeNode parent,PropertyTreeNode tableNode)
		{
			XmlElement table=(XmlElement)tableNode.GetProperty("table");
			int page=GetPageOrChapter(table.GetAttribute("page"));
			// The children are kept sorted by page, and the new node goes before the first sibling
			// with a higher page. On equal pages it lands after the existing ones, so file order
			// is kept.
			foreach(PropertyTreeNode node in parent.Nodes)
			{
				XmlElement compareTable=(XmlElement)node.GetProperty("table");
				int comparePage=GetPageOrChapter(compareTable.GetAttribute("page"));
				if(page<comparePage)
				{
					parent.Nodes.Insert(node.Index,tableNode);
					return;
				}
			}
			parent.Nodes.Add(tableNode);
		}

        internal void ReadTables()
		{
			tableTree.BeginUpdate();
			XmlNodeList tables= MainFrame.Current.Document.DocumentElement.SelectNodes("./sr3:Table",
                MainFrame.Current.NSManager);
            foreach (XmlElement table in tables)
            {
                AddTableToTree(table);
            }
			PruneEmptyBooks();
			tableTree.EndUpdate();
		}

		internal void RereadTree()
		{
			tableTree.BeginUpdate();
			// The book list is rebuilt too, so the tree follows the current grouping.
			ResetTables();
			ReadTables();
			tableTree.EndUpdate();
		}

		/// <summary>
		/// An edited name or page shows in the table's node. Grouped by book, a node whose name,
		/// page or book changed is placed again as a new one, under its book and by page.
		/// </summary>
		internal void ReshowTable(Shared.Tables.TableView view)
		{
			XmlElement table=view.TableNode;
			TreeNode node=(TreeNode)m_tableToNode[table];
			if(node.Parent==null)
				node.Text=GetTableNameInTree(table);
			else if(node.Text!=GetTableNameInTree(table) || node.Parent.Text!=table.GetAttribute("book"))
			{
				node.Remove();
				view.TreeNode=tableTree.SelectedNode=AddTableToTree(table);
				PruneEmptyBooks();
			}
		}

		private void PruneEmptyBooks()
		{
			// Copy the root nodes first, because removing from tableTree.Nodes while enumerating
			// it would invalidate the enumeration.
			ArrayList list=new ArrayList(tableTree.Nodes);
			foreach(TreeNode node in list)
			{
				// A book node is empty here only if no table was added under it, so books without
				// tables are hidden. Tables listed at the top level are kept.
				if(node.Nodes.Count==0 && ((PropertyTreeNode)node).GetProperty("table")==null)
				{
					tableTree.Nodes.Remove(node);
				}
			}
		}

		/// <summary>
		/// The node is looked up by the view's table, since a regrouped tree holds new nodes.
		/// </summary>
		public void ActivateView(Shared.Tables.TableView view)
		{
			tableTree.SelectedNode=(TreeNode)m_tableToNode[view.TableNode];
		}

		/// <summary>
		/// The selected tree node when it is a table (not a book), else null.
		/// </summary>
		internal PropertyTreeNode SelectedTableNode
		{
			get
			{
				PropertyTreeNode selected=tableTree.SelectedNode as PropertyTreeNode;
				if(selected==null || selected.GetProperty("table")==null)
					return null;
				return selected;
			}
		}
	}
}
