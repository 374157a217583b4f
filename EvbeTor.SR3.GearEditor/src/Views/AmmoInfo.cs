/*
 * Holds an ammunition name and source book, shows them as "name (book)", and copies both to and
 * from the name and book attributes of an XML element.
 */
using System.Xml;
namespace EvbeTor.SR3.GearEditor.Views
{
	public class AmmoInfo
	{
		private string m_name;
		private string m_book;
		public string Name
		{
			get
			{
				return m_name;
			}
		}
		public string Book
		{
			get
			{
				return m_book;
			}
		}
		public AmmoInfo(string ammoName, string ammoBook)
		{
			m_name = ammoName;
			m_book = ammoBook;
		}
		public override string ToString()
		{
			return m_name +" (" +m_book +")";
		}
		public string ToHTML()
		{
			return ToString();
		}
		public void ToXml(XmlElement node)
		{
			node.SetAttribute("name", m_name);
			node.SetAttribute("book", m_book);
		}
		public void FromXml(XmlElement node)
		{
			// A missing attribute reads back as an empty string, not null.
			m_name = node.GetAttribute("name");
			m_book = node.GetAttribute("book");
		}
	}
}
