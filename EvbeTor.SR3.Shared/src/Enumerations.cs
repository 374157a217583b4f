using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.Shared
{
	/// <summary>
	/// Static access point for the named lists of Enumerations.xml (next to this assembly),
	/// loaded once per process. Each list is an sr3:Enumeration element with a name, holding
	/// sr3:Item elements with a name and an optional plural and value.
	/// </summary>
	public abstract class Enumerations
	{
		private static XmlDocument m_doc = null;

		static Enumerations()
		{
			m_doc = new XmlDocument();
			m_doc.Load(FileLocation);
		}

		private static string FileLocation
		{
			get
			{
				return Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(typeof(Enumerations)).Location), "Enumerations.xml");
			}
		}

		/// <summary>
		/// The items of the named list in file order; an unknown name gives an empty list. A
		/// missing plural or value reads as the item itself.
		/// </summary>
		public static IList GetEnumeration(string name)
		{
			return GetItems(name, false, false);
		}

		/// <summary>
		/// Refills the combo box with the EnumerationItem objects of the named list, sorted by
		/// display text when sorted is set, otherwise in file order.
		/// </summary>
		public static void LoadList(ComboBox c, string name, bool sorted)
		{
			LoadList(c, name, sorted, false);
		}

		/// <summary>
		/// As LoadList, but with showPlural set the items are shown by their plurals (for a unit
		/// that follows a number). GetSelectedItem and FindDefaultValue still work on the items.
		/// </summary>
		public static void LoadList(ComboBox c, string name, bool sorted, bool showPlural)
		{
			c.Items.Clear();
			foreach (EnumerationItem item in GetItems(name, sorted, showPlural))
			{
				c.Items.Add(item);
			}
		}

		/// <summary>
		/// As LoadList, with an empty entry at index 0 ahead of the list's items.
		/// </summary>
		public static void LoadListWithEmptyValue(ComboBox c, string name, bool sorted)
		{
			c.Items.Clear();
			c.Items.Add(new EnumerationItem("", "", ""));
			foreach (EnumerationItem item in GetItems(name, sorted, false))
			{
				c.Items.Add(item);
			}
		}

		private static ArrayList GetItems(string name, bool sorted, bool showPlural)
		{
			ArrayList items = new ArrayList();
			foreach (XmlElement item in m_doc.SelectNodes(
				".//" + TableHelpers.SR3Prefix + ":Enumeration[@name=\"" + name + "\"]/" + TableHelpers.SR3Prefix + ":Item",
				TableHelpers.NSManager))
			{
				string itemName = item.GetAttribute("name");
				string plural = item.HasAttribute("plural") ? item.GetAttribute("plural") : itemName;
				string val = item.HasAttribute("value") ? item.GetAttribute("value") : itemName;
				items.Add(new EnumerationItem(itemName, plural, val, showPlural));
			}
			if (sorted)
			{
				items.Sort(new DisplayTextComparer());
			}
			return items;
		}

		/// <summary>
		/// Selects the entry whose item is find, else the one whose item is defaultValue, else the
		/// first entry (case is ignored); an empty list is left with nothing selected. This is the
		/// contract of Utils.FindDefaultValue, matched on the stored item rather than the display
		/// text.
		/// </summary>
		public static void FindDefaultValue(ComboBox c, string find, string defaultValue)
		{
			int pos = IndexOfItem(c, find);
			if (pos == -1) pos = IndexOfItem(c, defaultValue);
			if (pos == -1) pos = 0;
			if (c.Items.Count > 0) c.SelectedIndex = pos;
		}

		private static int IndexOfItem(ComboBox c, string find)
		{
			for (int x = 0; x < c.Items.Count; x++)
			{
				if (String.Compare(((EnumerationItem) c.Items[x]).Item, find, true) == 0) return x;
			}
			return -1;
		}

		/// <summary>
		/// The stored item of the selected entry (for example "Hour" even when "Hours" is shown).
		/// </summary>
		public static string GetSelectedItem(ComboBox c)
		{
			return ((EnumerationItem) c.SelectedItem).Item;
		}
	}
}
