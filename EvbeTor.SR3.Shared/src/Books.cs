using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.Shared
{
	/// <summary>
	/// Static access point for the list of books (Books.xml next to this assembly), loaded once
	/// per process. Each sr3:Book element has a unique name attribute.
	/// </summary>
	public abstract class Books
	{
		private static XmlDocument m_doc = null;

		static Books()
		{
			m_doc = new XmlDocument();
			m_doc.Load(FileLocation);
		}

		private static string FileLocation
		{
			get
			{
				return Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(typeof(Books)).Location), "Books.xml");
			}
		}

		/// <summary>
		/// Every sr3:Book element, in file order.
		/// </summary>
		public static XmlNodeList AllBooks
		{
			get
			{
				return m_doc.SelectNodes(".//" + TableHelpers.SR3Prefix + ":Books/" + TableHelpers.SR3Prefix + ":Book", TableHelpers.NSManager);
			}
		}

		/// <summary>
		/// The books wrapped for a list control, sorted by name when sorted is set.
		/// </summary>
		private static ArrayList GetItems(bool sorted)
		{
			ArrayList items = new ArrayList();
			foreach (XmlElement book in AllBooks)
			{
				items.Add(new XmlNodeListWrapper(book));
			}
			if (sorted)
			{
				items.Sort(new DisplayTextComparer());
			}
			return items;
		}

		/// <summary>
		/// Refills the combo box with the books; its items are XmlNodeListWrapper objects shown by
		/// name.
		/// </summary>
		public static void LoadList(ComboBox c, bool sorted)
		{
			c.Items.Clear();
			foreach (XmlNodeListWrapper item in GetItems(sorted))
			{
				c.Items.Add(item);
			}
		}

		/// <summary>
		/// Refills the list with the books and checks those named in checkedBooks, a ';'-joined
		/// list of names (case is ignored), as Utils.GetSelectedItemCollection writes it.
		/// </summary>
		public static void LoadList(CheckedListBox l, bool sorted, string checkedBooks)
		{
			Hashtable checkItems = CollectionsUtil.CreateCaseInsensitiveHashtable();
			foreach (string name in checkedBooks.Split(';'))
			{
				if (!checkItems.ContainsKey(name)) checkItems.Add(name, name);
			}

			l.Items.Clear();
			foreach (XmlNodeListWrapper item in GetItems(sorted))
			{
				l.Items.Add(item, checkItems.ContainsKey(item.Name));
			}
		}
	}

	/// <summary>
	/// Orders list items by the text a list control shows for them, ignoring case.
	/// </summary>
	internal class DisplayTextComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return String.Compare(x.ToString(), y.ToString(), true);
		}
	}
}
