using System;
using System.Xml;

namespace EvbeTor.SR3.Shared
{
	/// <summary>
	/// Wraps one named element of a data file so it can sit in a list control, which shows it
	/// by its name.
	/// </summary>
	public class XmlNodeListWrapper
	{
		private XmlElement m_node;

		public XmlNodeListWrapper(XmlElement node)
		{
			m_node = node;
		}

		/// <summary>
		/// The element's name attribute.
		/// </summary>
		public string Name
		{
			get
			{
				return m_node.GetAttribute("name");
			}
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
