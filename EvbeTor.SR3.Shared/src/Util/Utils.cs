/*
 * Moves values between Windows Forms controls, strings and XML attributes. Booleans and
 * conditional values are saved by writing an attribute or removing it, and a missing attribute
 * loads as false. The FindDefaultValue overloads select the requested item, else the default item,
 * else the first. Checked list box selections are stored as one semicolon-joined string.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;

namespace EvbeTor.SR3.Shared.Util
{
	public abstract class Utils
	{
		/// <summary>
		/// A null or empty value leaves the control unchanged; non-numeric text throws, and a value
		/// outside Minimum..Maximum is rejected by the control.
		/// </summary>
		public static void LoadNumericUpDown(NumericUpDown nud, string val)
		{
			if (val != null && val.Length > 0)
			{
				nud.Value = decimal.Parse(val);
			}			
		}

		/// <summary>
		/// Any parse failure, including null or empty text, returns def: LoadDecimal("abc", 5)
		/// gives 5.
		/// </summary>
		public static decimal LoadDecimal(string val, decimal def)
		{
			try
			{
				return decimal.Parse(val);
			}
			catch (Exception)
			{
			}
			return def;
		}

		/// <summary>
		/// True is stored as "True", and false removes the attribute, which LoadBoolean then reads
		/// back as false.
		/// </summary>
		public static void SaveBoolean(XmlElement node, string attrName, bool val)
		{
			if (val)
				node.SetAttribute(attrName, val.ToString());
			else
				node.RemoveAttribute(attrName);
		}

		public static bool LoadBoolean(XmlElement node, string attrName)
		{
			// Compares without regard to case against "true"; a missing attribute gives the empty
			// string and therefore false.
			return node.GetAttribute(attrName).ToLower().Equals(true.ToString().ToLower());
		}

		public static void SaveConditional(XmlElement node, string attrName, bool save, string val)
		{
			if (save)
				node.SetAttribute(attrName, val);
			else
				node.RemoveAttribute(attrName);
		}

		/// <summary>
		/// Tries find, then defaultValue, then index 0; an empty combo box is left untouched.
		/// </summary>
		public static void FindDefaultValue(ComboBox c, string find, string defaultValue)
		{
			int pos = c.FindStringExact(find);
			if (pos == -1) pos = c.FindStringExact(defaultValue);
			if (pos == -1) pos = 0;
			if (c.Items.Count>0) c.SelectedIndex = pos;
		}

		public static void FindDefaultValue(ListBox l, string find, string defaultValue)
		{
			int pos = l.FindStringExact(find);
			if (pos == -1) pos = l.FindStringExact(defaultValue);
			if (pos == -1) pos = 0;
			if (l.Items.Count>0) l.SelectedIndex = pos;
		}

		/// <summary>
		/// Matches lowercased text by hand; every item must be a string or the cast throws, and
		/// find and defaultValue must not be null.
		/// </summary>
		public static void FindDefaultValue(DomainUpDown d, string find, string defaultValue)
		{
			find = find.ToLower();
			defaultValue = defaultValue.ToLower();
			int selectedIndex = -1;
			for (int x=0; x < d.Items.Count; x++)
			{
				if (((string)(d.Items[x])).ToLower().Equals(find))
				{
					selectedIndex = x;
					break;
				}
			}
			if (selectedIndex == -1)
			{
				for (int x=0; x < d.Items.Count; x++)
				{
					if (((string)(d.Items[x])).ToLower().Equals(defaultValue))
					{
						selectedIndex = x;
						break;
					}
				}
			}
			if (selectedIndex == -1) selectedIndex = 0;
			if (d.Items.Count>0) d.SelectedIndex = selectedIndex;
		}
		/// <summary>
		/// Example: checked items A and C give "A;C"; nothing checked gives "".
		/// </summary>
		public static string GetSelectedItemCollection(CheckedListBox l)
		{
			string attr = "";
			foreach (object item in l.CheckedItems)
			{
				if (attr.Length > 0) attr += ";";
				attr += item.ToString();
			}
			return attr;		
		}

		/// <summary>
		/// Reverse of GetSelectedItemCollection: checks each item found in the string, ignoring
		/// case, and unchecks the rest. A repeated name such as "a;a" is stored once, and an empty
		/// string checks nothing unless an item is itself empty.
		/// </summary>
		public static void SetSelectedItemCollection(CheckedListBox l, string items)
		{
			Hashtable checkItems = CollectionsUtil.CreateCaseInsensitiveHashtable();

			foreach (string coll in items.Split(';')) if (!checkItems.ContainsKey(coll)) checkItems.Add(coll,coll);

			for (int x=0; x < l.Items.Count; x++)
			{
				if (checkItems.ContainsKey(l.Items[x]))
					l.SetItemCheckState(x,CheckState.Checked);
				else
					l.SetItemCheckState(x,CheckState.Unchecked);
			}
		}

	}
}
