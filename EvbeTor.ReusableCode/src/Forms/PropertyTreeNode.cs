using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Specialized;

namespace EvbeTor.ReusableCode.Forms
{
	/// <summary>
	/// Tree node that carries a set of custom properties.
	/// </summary>
	/// 
	public class PropertyTreeNode : TreeNode
	{
		// List of custom properties
		private IDictionary m_properties;

		/// <summary>
		/// Properties start null; SetProperty creates the table on first use.
		/// </summary>
		public PropertyTreeNode() : base()
		{
		}

		/// <summary>
		/// The given dictionary is copied, so the node holds its own case insensitive table.
		/// </summary>
		public PropertyTreeNode(IDictionary properties) : base()
		{
			Properties = properties;
		}

		public PropertyTreeNode(string text) : base (text)
		{
		}

		public PropertyTreeNode(string text, IDictionary properties) : base (text)
		{
			Properties = properties;
		}

		public PropertyTreeNode(string text, TreeNode[] children) : base (text, children)
		{
		}

		public PropertyTreeNode(string text, TreeNode[] children, IDictionary properties) : base (text, children)
		{
			Properties = properties;
		}

		public PropertyTreeNode(string text, int imageIndex, int selectedImageIndex) : base (text, imageIndex, selectedImageIndex)
		{
		}

		public PropertyTreeNode(string text, int imageIndex, int selectedImageIndex, IDictionary properties) : 
			base (text, imageIndex, selectedImageIndex)
		{
			Properties = properties;
		}

		public PropertyTreeNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children) :
			base (text, imageIndex, selectedImageIndex, children)
		{
		}

		public PropertyTreeNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children,
			IDictionary properties) : 
			base (text, imageIndex, selectedImageIndex, children)
		{
			Properties = properties;
		}

		/// <summary>
		/// PROPERTIES
		/// </summary>

		public IDictionary Properties 
		{
			// May return null when nothing was ever set.
			get 
			{
				return m_properties;
			}
			// Keys ignore case, so "Name" and "name" are one property; a null value throws in the
			// copy.
			set 
			{
				// Create a new case insensitive hashtable with values
				m_properties = CollectionsUtil.CreateCaseInsensitiveHashtable(value);
			}
		}

		/// <summary>
		/// METHODS
		/// </summary>

		/// <summary>
		/// Sets the specified property
		/// </summary>
		/// <param name="name">property name</param>
		/// <param name="value">property value</param>
		public void SetProperty(String name, Object value)
		{
			// Check if we have no hashtable
			if ( m_properties == null ) {

				// Create a case insensitive hashtable
				m_properties = CollectionsUtil.CreateCaseInsensitiveHashtable();
			}
			
			// Save the property
			m_properties[name] = value;
		}

		/// <summary>
		/// Removes the specified property
		/// </summary>
		/// <param name="name">the property name</param>
		public void RemoveProperty(String name)
		{
			// Check if we have a hashtable
			if ( m_properties != null ) {
			
				// Remove if exists
				m_properties.Remove(name);
			}
		}

		/// <summary>
		/// Removes all the properties
		/// </summary>
		public void RemoveAllProperties()
		{
			// Check if we have a hashtable
			if ( m_properties != null ) {
			
				// Clear them
				m_properties.Clear();
			}
		}

		/// <summary>
		/// Gets the specified property value
		/// </summary>
		/// <param name="name">the property name</param>
		/// <returns>the property value or null</returns>
		public object GetProperty(String name)
		{
			// Check if we have a hashtable
			if ( m_properties == null ) {
				// Callers cannot tell a missing property from one stored as null.
				return null;
			}

			// Return value
			return m_properties[name];
		}
	}
}
