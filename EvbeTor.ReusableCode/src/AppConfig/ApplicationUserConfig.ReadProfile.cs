using System;
using System.Xml;

namespace EvbeTor.ReusableCode.AppConfig
{
	public partial class ApplicationUserConfig
	{
		/// <summary>
		/// Reads the text stored under keyName at keyPath, the attribute WriteProfile sets, or null when
		/// the key is absent. The typed readers parse this text and apply their default only on null.
		/// </summary>
		public string ReadProfile(string keyPath, string keyName)
		{
			XmlElement node = CreateOrGetNode(keyPath);
			if (!node.HasAttribute(keyName))
			{
				return null;
			}
			return node.GetAttribute(keyName);
		}
	}
}
