using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.ReusableCode.Forms;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.Shared
{
	/// <summary>
	/// Static access point for the gear catalogue, Gear.sr3ge next to this assembly, loaded once
	/// per process. The file is in the Gear Editor's format (sr3:Armors/sr3:Armor,
	/// sr3:MeleeWeapons/sr3:MeleeWeapon) plus sr3:Cyberwares/sr3:Cyberware and
	/// sr3:Biowares/sr3:Bioware.
	/// </summary>
	public abstract class Gear
	{
		private static XmlDocument m_doc = null;

		/// <summary>
		/// The gear types, the tree caption and the container and item element of each.
		/// </summary>
		private static readonly string[,] m_gearTypes = new string[,]
		{
			{ "ClothingAndArmor", "Clothing and Armor", "Armors", "Armor" },
			{ "PersonalWeapon", "Personal Weapons", "MeleeWeapons", "MeleeWeapon" },
			{ "Cyberware", "Cyberware", "Cyberwares", "Cyberware" },
			{ "Bioware", "Bioware", "Biowares", "Bioware" }
		};

		static Gear()
		{
			m_doc = new XmlDocument();
			m_doc.Load(FileLocation);
		}

		private static string FileLocation
		{
			get
			{
				return Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(typeof(Gear)).Location), "Gear.sr3ge");
			}
		}

		/// <summary>
		/// The XPath to the items of the gear type at index i of m_gearTypes.
		/// </summary>
		private static string ItemsPath(int i)
		{
			return ".//" + TableHelpers.SR3Prefix + ":" + m_gearTypes[i, 2] + "/" + TableHelpers.SR3Prefix + ":" + m_gearTypes[i, 3];
		}

		/// <summary>
		/// The catalogue element of the given name, book and gear type (ClothingAndArmor,
		/// PersonalWeapon, Cyberware or Bioware, case ignored), or null when there is none.
		/// </summary>
		public static XmlElement FindGearItem(string name, string book, string gearType)
		{
			for (int i = 0; i < m_gearTypes.GetLength(0); i++)
			{
				if (String.Compare(m_gearTypes[i, 0], gearType, true) == 0)
				{
					return (XmlElement)m_doc.SelectSingleNode(
						ItemsPath(i) + "[@name=\"" + name + "\" and @book=\"" + book + "\"]",
						TableHelpers.NSManager);
				}
			}
			return null;
		}

		/// <summary>
		/// Refills the tree with one node per gear type holding a leaf per catalogue item. Leaves
		/// carry the properties "name", "book" and "gearType"; the gear type nodes carry none.
		/// </summary>
		public static void FillGearTree(TreeView tree, bool showBooks)
		{
			tree.BeginUpdate();
			tree.Nodes.Clear();
			for (int i = 0; i < m_gearTypes.GetLength(0); i++)
			{
				PropertyTreeNode typeNode = new PropertyTreeNode(m_gearTypes[i, 1]);
				foreach (XmlElement item in m_doc.SelectNodes(ItemsPath(i), TableHelpers.NSManager))
				{
					PropertyTreeNode leaf = new PropertyTreeNode(item.GetAttribute("name"));
					leaf.SetProperty("name", item.GetAttribute("name"));
					leaf.SetProperty("book", item.GetAttribute("book"));
					leaf.SetProperty("gearType", m_gearTypes[i, 0]);
					typeNode.Nodes.Add(leaf);
				}
				tree.Nodes.Add(typeNode);
			}
			tree.EndUpdate();
		}
	}
}
