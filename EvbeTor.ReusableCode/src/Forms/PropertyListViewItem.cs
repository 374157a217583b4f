using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Specialized;

namespace EvbeTor.ReusableCode.Forms
{
	/// <summary>
	/// List view item that carries a set of custom properties.
	/// </summary>
	/// 
	public class PropertyListViewItem : ListViewItem
	{
		// List of custom properties
		private IDictionary m_properties;

		/// <summary>
		/// Properties start null; the get/remove calls treat that as empty and SetProperty creates
		/// the table.
		/// </summary>
		public PropertyListViewItem() : base()
		{
		}

		/// <summary>
		/// The given dictionary is copied into a new table, so later changes to it are not seen.
		/// </summary>
		public PropertyListViewItem(IDictionary properties) : base()
		{
			Properties = properties;
		}

		public PropertyListViewItem(string text) : base (text)
		{
		}

		public PropertyListViewItem(string text, IDictionary properties) : base (text)
		{
			Properties = properties;
		}

		public PropertyListViewItem(string[] items) : base (items)
		{
		}

		public PropertyListViewItem(string[] items, IDictionary properties) : base (items)
		{
			Properties = properties;
		}

		public PropertyListViewItem(ListViewItem.ListViewSubItem[] subItems, int imageIndex) :
			base (subItems, imageIndex)
		{
		}

		public PropertyListViewItem(ListViewItem.ListViewSubItem[] subItems, int imageIndex, IDictionary properties) :
			base (subItems, imageIndex)
		{
			Properties = properties;
		}

		public PropertyListViewItem(string text, int imageIndex) : base (text, imageIndex)
		{
		}

		public PropertyListViewItem(string text, int imageIndex, IDictionary properties) : base (text, imageIndex)
		{
			Properties = properties;
		}

		public PropertyListViewItem(string[] items, int imageIndex) : base (items, imageIndex)
		{
		}

		public PropertyListViewItem(string[] items, int imageIndex, IDictionary properties) : base (items, imageIndex)
		{
			Properties = properties;
		}

		public PropertyListViewItem(string[] items, int imageIndex, Color foreColor, Color backColor, Font font) :
			base (items, imageIndex, foreColor, backColor, font)
		{
		}

		public PropertyListViewItem(string[] items, int imageIndex, 
			Color foreColor, Color backColor, Font font, IDictionary properties) :
			base (items, imageIndex, foreColor, backColor, font)
		{
			Properties = properties;
		}

		/// <summary>
		/// PROPERTIES
		/// </summary>

		public IDictionary Properties 
		{
			// May return null when no properties were ever given or set.
			get 
			{
				return m_properties;
			}
			// Keys are compared ignoring case; assigning null throws, because the copying
			// constructor needs a source.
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
				// An unset table and a missing key both give null, as does a key stored with a
				// null value.
				return null;
			}

			// Return value
			return m_properties[name];
		}
	}
}
