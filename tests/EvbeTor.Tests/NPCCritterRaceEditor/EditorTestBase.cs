using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.DockableWindow;
using EvbeTor.SR3.NPCCritterRaceEditor;

namespace EvbeTor.Tests.NPCCritterRaceEditor
{
	/// <summary>
	/// Starts the editor's MainFrame as Main does (MainFrame.Current set, the form shown) in a
	/// temp settings folder, and reaches its private parts by name.
	/// </summary>
	public abstract class EditorTestBase : SettingsTestBase
	{
		protected const string HandMadeFile =
			"<sr3:NPCsAndCritters xmlns='http://www.tables.example/Main' xmlns:sr3='http://www.tables.example/Main/Shadowrun'>" +
			"<sr3:NPCs><sr3:NPC name='Ganger' book='Shadowrun Third Edition' /></sr3:NPCs>" +
			"<sr3:Critters><sr3:Critter name='Bear' book='Shadowrun Third Edition'><sr3:Description>Big.</sr3:Description></sr3:Critter></sr3:Critters>" +
			"<sr3:Races><sr3:Race name='Human' book='Shadowrun Third Edition' latinName='Homo sapiens sapiens' />" +
			"<sr3:Race name='Dwarf' book='Shadowrun Third Edition' latinName='Homo sapiens pumilionis' /></sr3:Races>" +
			"</sr3:NPCsAndCritters>";

		private MainFrame m_frame;
		private static Exception s_error;

		static EditorTestBase()
		{
			// An exception in an event handler would otherwise open Mono's error dialog and hold
			// the test; it is kept and fails the test when it ends.
			Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { s_error = e.Exception; };
		}

		protected MainFrame Frame
		{
			get
			{
				if (m_frame == null)
				{
					m_frame = new MainFrame();
					typeof(MainFrame).GetField("m_current", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, m_frame);
					m_frame.Show();
					Application.DoEvents();
				}
				return m_frame;
			}
		}

		protected string WriteFile(string name, string xml)
		{
			string path = Path.Combine(SettingsFolder, name);
			File.WriteAllText(path, xml);
			return path;
		}

		protected static object Get(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		protected static T Get<T>(object o, string name)
		{
			return (T)Get(o, name);
		}

		protected static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(o, args);
		}

		protected void Click(string menuItem)
		{
			Get<MenuItem>(Frame, menuItem).PerformClick();
			Application.DoEvents();
		}

		protected void Popup(string menu)
		{
			Call(Frame, menu + "_Popup", Get(Frame, menu), EventArgs.Empty);
		}

		/// <summary>
		/// The open views, in tab order.
		/// </summary>
		protected Control[] Views
		{
			get
			{
				DWDocumentWindow[] docs = Get<DWManager>(Frame, "dwManager").Documents;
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
			return Find(Tree.Nodes, text);
		}

		private static TreeNode Find(TreeNodeCollection nodes, string text)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Text == text) return node;
				TreeNode found = Find(node.Nodes, text);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// Opens the entry's view as a double-click in the tree does and returns it loaded.
		/// </summary>
		protected Control Open(string text)
		{
			Tree.SelectedNode = Node(text);
			Call(Frame.Tree, "Toolbar_DoubleClick", Tree, EventArgs.Empty);
			Application.DoEvents();
			return Get<DWManager>(Frame, "dwManager").ActiveDocument.Child;
		}

		/// <summary>
		/// The control a view shows on its tab of the given index.
		/// </summary>
		protected static Control Tab(Control view, int index)
		{
			EvbeTor.ReusableCode.TabStrip.TabStripItemManager tabs = Get<EvbeTor.ReusableCode.TabStrip.TabStripItemManager>(view, "tabStripItemManager");
			tabs.SelectedIndex = index;
			Application.DoEvents();
			return tabs.Items[index].BoundControl;
		}

		/// <summary>
		/// Runs action, answering the first modal window it opens (a message box or dialog) by
		/// calling answer on it.
		/// </summary>
		protected static void Answering(Action<Form> answer, Action action)
		{
			int before = Application.OpenForms.Count;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				if (Application.OpenForms.Count > before)
				{
					timer.Stop();
					answer(Application.OpenForms[Application.OpenForms.Count - 1]);
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			Application.DoEvents();
		}

		protected static void Answer(DialogResult result, Action action)
		{
			Answering(delegate(Form f) { f.DialogResult = result; }, action);
		}

		protected XmlElement Element(string xpath)
		{
			return (XmlElement)Frame.Document.DocumentElement.SelectSingleNode(xpath, Frame.NSManager);
		}

		public override void Dispose()
		{
			if (m_frame != null)
			{
				m_frame.Modified = false;
				m_frame.Close();
				m_frame.Dispose();
			}
			base.Dispose();
			Exception error = s_error;
			s_error = null;
			if (error != null)
				throw new InvalidOperationException("An event handler threw.", error);
		}
	}
}
