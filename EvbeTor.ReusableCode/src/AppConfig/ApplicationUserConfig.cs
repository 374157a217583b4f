using System;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;

using ActiproSoftware.DockableWindow;

namespace EvbeTor.ReusableCode.AppConfig
{
	/// <summary>
	/// A class designed for perisitant settings that are bound to the current application 
	/// AND currently logged on user. The class by default stores the configuration under the personal application data folder
	/// of the current user, under CompanyName\ApplicationName. The CompanyName and ApplicationName are determined from the
	/// assembly attributes AssemblyCompanyAttribute and AssemblyTitleAttribute respectively, and can also be set
	/// via one of the overloads. To configure on a per-machine basis, subclass this class and set the protected property SpecialFolder
	/// to Environment.SpecialFolder.CommonApplicationData.
	/// </summary>
	public partial class ApplicationUserConfig
	{
		protected string	m_companyName;
		protected string	m_applicationName;
		protected string	m_configFile;
		XmlDocument	m_xmlDoc = new XmlDocument();

		/// <summary>
		/// Constructs the instance using the AssemblyCompanyAttribute and AssemblyTitleAttribute attributes
		/// as the Company Name and Application Name to use when finding the correct file handles.
		/// </summary>
		public ApplicationUserConfig()
		{
			// Assembly.GetEntryAssembly returns null when called from unmanaged code, so this
			// constructor needs a managed entry assembly to work.
			Assembly entryAssem = Assembly.GetEntryAssembly();
			object[] attrs = entryAssem.GetCustomAttributes(true);
			// Both names start empty, so an assembly without the company or title attribute puts
			// the config file straight under the special folder, and a missing title leaves the
			// file named just ".config".
			string companyName = "";
			string applicationName = "";
			foreach (object o in attrs)
			{
				if (o is AssemblyCompanyAttribute)
				{
					companyName = ((AssemblyCompanyAttribute)o).Company;
				}
				else if (o is AssemblyTitleAttribute)
				{
					applicationName = ((AssemblyTitleAttribute)o).Title;
				}
			}

			SetNames(companyName, applicationName);
			// The names must be set before loading, because LoadState reads m_configFile, which
			// SetNames builds.
			LoadState();
		}

		/// <summary>
		/// Constructs the instance using the specified Company and Application names as arguments.
		/// </summary>
		public ApplicationUserConfig(string companyName, string applicationName)
		{
			SetNames(companyName, applicationName);
			LoadState();
		}

		/// <summary>
		/// Allows the parent class to override where the "root" folder is for this config file. To make it for each machine, 
		/// just override thus: return Environment.SpecialFolder.CommonApplicationData;
		/// </summary>
		protected virtual Environment.SpecialFolder SpecialFolder
		{
			get
			{
				return Environment.SpecialFolder.ApplicationData;
			}
		}

		void SetNames(string companyName, string applicationName)
		{
			m_companyName = companyName;
			m_applicationName = applicationName;

			// SpecialFolder is virtual and is read here during construction, so a subclass
			// override runs before the subclass's own constructor body.
			m_configFile = Environment.GetFolderPath ( this.SpecialFolder );
			m_configFile = Path.Combine(m_configFile, Path.Combine(m_companyName, m_applicationName));

			// make sure the directory we need is there
			Directory.CreateDirectory(m_configFile);

			// For example, company "Acme" and application "Tool" give
			// <folder>\Acme\Tool\Tool.config.
			m_configFile = Path.Combine(m_configFile, m_applicationName + ".config");
		}

		void LoadState()
		{
			if (File.Exists(m_configFile))
			{
				m_xmlDoc.Load(m_configFile);
			}
			else
			{
				// A missing file is created at once with an empty configuration root, so
				// SaveAppState always has a document element to write.
				m_xmlDoc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?><configuration/>");
				SaveAppState();
			}
		}

		public void SaveAppState()
		{
			// Writes only take effect in memory until this is called; nothing else in this class
			// saves changes.
			m_xmlDoc.Save(m_configFile);
		}

		/// <summary>
		/// Reads a bool value from the profile, specifying a default return value if the key is not found.
		/// To use a standard xml path-based structure to organize profile items, separate keypaths with "\" or "/".
		/// Please see the MSDN documentation for XPath for further explanation of how to select multiple nodes, do matching, etc etc.
		/// </summary>
		public bool ReadProfileBool(string keyPath, string keyName, bool defaultValue)
		{
			string str = ReadProfile(keyPath, keyName);
			if (str == null)  return defaultValue;

			// bool.Parse throws FormatException on anything but "True" or "False" in any letter
			// case. The default is used only when the key is absent, never when a stored value is
			// malformed.
			return bool.Parse(str);
		}
	
		/// <summary>
		/// Reads a string value from the profile, specifying a default return value if the key is not found.
		/// To use a standard xml path-based structure to organize profile items, separate keypaths with "\" or "/".
		/// Please see the MSDN documentation for XPath for further explanation of how to select multiple nodes, do matching, etc etc.
		/// </summary>
		public string ReadProfileString(string keyPath, string keyName, string defaultValue)
		{
			string str = ReadProfile(keyPath, keyName);
			if (str == null)  return defaultValue;
			
			return str;
		}

		/// <summary>
		/// Reads a integer value from the profile, specifying a default return value if the key is not found.
		/// To use a standard xml path-based structure to organize profile items, separate keypaths with "\" or "/".
		/// Please see the MSDN documentation for XPath for further explanation of how to select multiple nodes, do matching, etc etc.
		/// </summary>
		public int ReadProfileInt(string keyPath, string keyName, int defaultValue)
		{
			string str = ReadProfile(keyPath, keyName);
			if (str == null)  return defaultValue;

			// The parse uses the current culture, so a file written under one culture's number
			// format can fail to parse under another. The same holds for the decimal, float and
			// uint readers.
			return int.Parse(str);
		}

		/// <summary>
		/// Reads a decimal value from the profile, specifying a default return value if the key is not found.
		/// To use a standard xml path-based structure to organize profile items, separate keypaths with "\" or "/".
		/// Please see the MSDN documentation for XPath for further explanation of how to select multiple nodes, do matching, etc etc.
		/// </summary>
		public decimal ReadProfileDecimal(string keyPath, string keyName, decimal defaultValue)
		{
			string str = ReadProfile(keyPath, keyName);
			if (str == null)  return defaultValue;

			return decimal.Parse(str);
		}
					
		/// <summary>
		/// Reads a float value from the profile, specifying a default return value if the key is not found.
		/// To use a standard xml path-based structure to organize profile items, separate keypaths with "\" or "/".
		/// Please see the MSDN documentation for XPath for further explanation of how to select multiple nodes, do matching, etc etc.
		/// </summary>
		public float ReadProfileFloat(string keyPath, string keyName, float defaultValue)
		{
			string str = ReadProfile(keyPath, keyName);
			if (str == null)  return defaultValue;

			return float.Parse(str);
		}

		/// <summary>
		/// Reads a unsigned value from the profile, specifying a default return value if the key is not found.
		/// To use a standard xml path-based structure to organize profile items, separate keypaths with "\" or "/".
		/// Please see the MSDN documentation for XPath for further explanation of how to select multiple nodes, do matching, etc etc.
		/// </summary>
		public uint ReadProfileUInt(string keyPath, string keyName, uint defaultValue)
		{
			string str = ReadProfile(keyPath, keyName);
			if (str == null)  return defaultValue;

			return uint.Parse(str);
		}

		/// <summary>
		/// This restores a layout from the first child of the key node, the element that
		/// WriteProfile stores there. An empty node leaves the layout manager unchanged.
		/// </summary>
		public void ReadProfile(string keyPath, DWManager layoutManager)
		{
			XmlElement node = CreateOrGetNode(keyPath);
			XmlDocument doc = new XmlDocument();

			if (node.ChildNodes.Count > 0)
			{//we have something to import
				XmlNode newNode = doc.ImportNode(node.ChildNodes[0], true);
				doc.AppendChild(newNode);
				try
				{
					layoutManager.LayoutData = doc;
				}
				catch (Exception ex)
				{
					// A layout that cannot be applied is reported in a message box instead of
					// being thrown, so startup carries on with the current layout.
					MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
				}
			}
		}

		/// <summary>
		/// Each segment of keyPath is used as an XPath against the current node, and any element
		/// that is missing gets created. Reads therefore add nodes to the in-memory document too.
		/// </summary>
		XmlElement CreateOrGetNode(string keyPath)
		{
			string[] splits;
			XmlNode curNode;
			int count;

			splits = keyPath.Split(new char[] {'/', '\\'});
			curNode = m_xmlDoc.DocumentElement;

			for (count = 0; count < splits.Length; count++)
			{
				// An empty segment, from a doubled or trailing separator, is skipped and the walk
				// continues from the same node; a segment that is not valid XPath, or not a valid
				// element name, throws.
				try
				{
					XmlNode child = curNode.SelectSingleNode(splits[count]);

					if (child == null)
					{//not found
						child = m_xmlDoc.CreateElement(splits[count]);
						curNode.AppendChild(child);
					}

					curNode = child;
				}
				catch
				{
					if (splits[count].Length > 0)
					{
						throw;
					}
				}
			}

			// An empty keyPath gives one empty segment, which is skipped, so the document element
			// itself is returned.
			return (XmlElement)curNode;
		}

		public void WriteProfile(string keyPath, string keyName, object val)
		{
			XmlElement node = CreateOrGetNode(keyPath);
			// The value is stored with ToString(), so the typed readers must be able to parse that
			// same text back.
			node.SetAttribute(keyName, val.ToString());
		}

		public void WriteProfile(string keyPath, DWManager layoutManager)
		{
			XmlElement node = CreateOrGetNode(keyPath);
			XmlDocument doc = layoutManager.LayoutData;
			XmlNode newNode = node.OwnerDocument.ImportNode(doc.DocumentElement, true);
			//need to clear the node first
			node.RemoveAll();
			node.AppendChild(newNode);
		}
	}
}
