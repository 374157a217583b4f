using System.Windows.Forms;
using EvbeTor.SR3.GearEditor;
using Xunit;

namespace EvbeTor.Tests.GearEditor
{
	/// <summary>
	/// Starts the Gear Editor's MainFrame, and reaches its tree and views through their designer
	/// fields.
	/// </summary>
	public abstract class GearEditorTestBase : ProgramTestBase<MainFrame>
	{
		protected string m_file;

		protected GearEditorTestBase()
		{
			m_file = TempFile("gear.sr3ge");
		}

		/// <summary>What File > Save as... does once its dialog gives the file.</summary>
		protected void Save(string file)
		{
			Frame.FileName = file;
			Call(Frame, "SaveGear", file);
			Get<EvbeTor.ReusableCode.Windows.MRUManager>(Frame, "m_mru").AddMRUItem(file);
		}

		protected void Open(string file) { Call(Frame, "ReadGear", file); }

		protected TreeView Tree { get { return Get<TreeView>(Frame, "m_tree.tree"); } }
		protected StatusBar StatusBar { get { return Get<StatusBar>(Frame, "statusBar"); } }

		/// <summary>The tree node at a path of texts, e.g. "Armor/Man and Machine/General".</summary>
		protected TreeNode Node(string path)
		{
			TreeNodeCollection nodes = Tree.Nodes;
			TreeNode found = null;
			foreach (string text in path.Split('/'))
			{
				found = null;
				foreach (TreeNode node in nodes)
					if (node.Text == text)
						found = node;
				if (found == null)
					return null;
				nodes = found.Nodes;
			}
			return found;
		}

		/// <summary>
		/// Sets the controls of a view tab in order: pairs of a field path and a value (text for
		/// text boxes, list text for combo boxes, bool for check and radio boxes, decimal for
		/// numbers, ';'-joined items for checked lists).
		/// </summary>
		protected static void Fill(Control tab, object[] values)
		{
			for (int i = 0; i < values.Length; i += 2)
			{
				object c = Get(tab, (string)values[i]);
				object v = values[i + 1];
				if (c is ComboBox)
					((ComboBox)c).SelectedIndex = ((ComboBox)c).FindStringExact((string)v);
				else if (c is CheckedListBox)
				{
					CheckedListBox list = (CheckedListBox)c;
					foreach (string item in ((string)v).Split(';'))
						list.SetItemChecked(list.FindStringExact(item), true);
				}
				else if (c is CheckBox)
					((CheckBox)c).Checked = (bool)v;
				else if (c is RadioButton)
					((RadioButton)c).Checked = (bool)v;
				else if (c is NumericUpDown)
					((NumericUpDown)c).Value = (decimal)v;
				else
					((Control)c).Text = (string)v;
			}
		}

		/// <summary>Asserts the controls hold the values Fill was given.</summary>
		protected static void AssertFilled(Control tab, object[] values)
		{
			for (int i = 0; i < values.Length; i += 2)
			{
				object c = Get(tab, (string)values[i]);
				object shown;
				if (c is CheckedListBox)
					shown = EvbeTor.SR3.Shared.Util.Utils.GetSelectedItemCollection((CheckedListBox)c);
				else if (c is CheckBox)
					shown = ((CheckBox)c).Checked;
				else if (c is RadioButton)
					shown = ((RadioButton)c).Checked;
				else if (c is NumericUpDown)
					shown = ((NumericUpDown)c).Value;
				else
					shown = ((Control)c).Text;
				Assert.True(values[i + 1].Equals(shown), values[i] + ": " + values[i + 1] + " expected, " + shown + " shown");
			}
		}
	}
}
