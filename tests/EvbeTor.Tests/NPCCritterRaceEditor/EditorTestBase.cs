using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.DockableWindow;
using EvbeTor.SR3.NPCCritterRaceEditor;

namespace EvbeTor.Tests.NPCCritterRaceEditor
{
	/// <summary>
	/// Starts the editor's MainFrame when a test first uses it, and reaches its tree and views.
	/// </summary>
	public abstract class EditorTestBase : ProgramTestBase<MainFrame>
	{
		protected const string HandMadeFile =
			"<sr3:NPCsAndCritters xmlns='http://www.tables.example/Main' xmlns:sr3='http://www.tables.example/Main/Shadowrun'>" +
			"<sr3:NPCs><sr3:NPC name='Ganger' book='Shadowrun Third Edition' /></sr3:NPCs>" +
			"<sr3:Critters><sr3:Critter name='Bear' book='Shadowrun Third Edition'><sr3:Description>Big.</sr3:Description></sr3:Critter></sr3:Critters>" +
			"<sr3:Races><sr3:Race name='Human' book='Shadowrun Third Edition' latinName='Homo sapiens sapiens' />" +
			"<sr3:Race name='Dwarf' book='Shadowrun Third Edition' latinName='Homo sapiens pumilionis' /></sr3:Races>" +
			"</sr3:NPCsAndCritters>";

		protected string WriteFile(string name, string xml)
		{
			string path = TempFile(name);
			File.WriteAllText(path, xml);
			return path;
		}

		/// <summary>
		/// Saves the document and reads it back, as File > Save and Open do.
		/// </summary>
		protected void SaveAndReopen()
		{
			string path = TempFile("saved.sr3nc");
			Frame.FileName = path;
			Click("miSave");
			Call(Frame, "ReadFile", path);
		}

		/// <summary>
		/// The open views, in tab order.
		/// </summary>
		protected Control[] Views
		{
			get
			{
				DWDocumentWindow[] docs = Docking.Documents;
				Control[] views = new Control[docs.Length];
				for (int i = 0; i < docs.Length; i++) views[i] = docs[i].Child;
				return views;
			}
		}

		protected TreeView Tree
		{
			get { return Get<TreeView>(Frame.Tree, "tree"); }
		}

		/// <summary>
		/// The tree node of the given text, searched depth first.
		/// </summary>
		protected TreeNode Node(string text)
		{
			return FindNode(Tree.Nodes, delegate(TreeNode node) { return node.Text == text; });
		}

		/// <summary>
		/// Opens the entry's view as a double-click in the tree does and returns it loaded.
		/// </summary>
		protected Control Open(string text)
		{
			return DoubleClick(Node(text));
		}

		protected XmlElement Element(string xpath)
		{
			return (XmlElement)Frame.Document.DocumentElement.SelectSingleNode(xpath, Frame.NSManager);
		}
	}
}
