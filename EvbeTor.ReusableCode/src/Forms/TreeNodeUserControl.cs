using System;
using System.Windows.Forms;

namespace EvbeTor.ReusableCode.Forms
{
	/// <summary>
	/// A view bound to one node of a program's tree, so that the tree and the open views can find
	/// each other.
	/// </summary>
	public class TreeNodeUserControl : System.Windows.Forms.UserControl
	{
		private PropertyTreeNode m_treeNode = null;

		public PropertyTreeNode TreeNode
		{
			get
			{
				return m_treeNode;
			}
			set
			{
				m_treeNode = value;
			}
		}

		/// <summary>
		/// True when this view shows the given tree node.
		/// </summary>
		public bool IsSame(System.Windows.Forms.TreeNode treeNode)
		{
			return treeNode.Equals(TreeNode);
		}
	}
}
