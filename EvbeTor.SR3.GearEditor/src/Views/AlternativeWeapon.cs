/*
 * Wraps an XML element naming an alternative weapon and exposes its name and book attributes;
 * every accessor returns an empty string when no element was given.
 */
using System.Xml;

namespace EvbeTor.SR3.GearEditor.Views
{
	public class AlternativeWeapon
	{
		private XmlElement m_node;

		public AlternativeWeapon(XmlElement node)
		{
			m_node = node;
		}

		public override string ToString()
		{
			if(m_node == null)
				return "";
			return MakeString(Name, Book);
		}

		public static string MakeString(string name, string book)
		{
			// Example: name "Sword" and book "Core" give "Sword (Core)".
			return name+ " (" + book +")";
		}
		public string Name
		{
			get
			{
				if(m_node == null)
					return "";
				return m_node.GetAttribute("name");
			}
		}
		public string Book
		{
			get
			{
				if(m_node == null)
					return "";
				return m_node.GetAttribute("book");
			}
		}
	}
}
