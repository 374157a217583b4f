using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.DockableWindow;
using EvbeTor.SR3.GearEditor;
using Xunit;

namespace EvbeTor.Tests.GearEditor
{
	/// <summary>
	/// Starts the Gear Editor's MainFrame as Main does (MainFrame.Current set, form shown) and
	/// reaches its menus, tree and views through their designer fields.
	/// </summary>
	public abstract class GearEditorTestBase : SettingsTestBase
	{
		private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		protected MainFrame m_frame;
		protected string m_file;

		protected GearEditorTestBase()
		{
			m_file = Path.Combine(SettingsFolder, "gear.sr3ge");
			m_frame = Start();
		}

		public override void Dispose()
		{
			m_frame.Modified = false;
			m_frame.Dispose();
			typeof(MainFrame).GetField("m_current", Any).SetValue(null, null);
			base.Dispose();
		}

		protected static MainFrame Start()
		{
			MainFrame frame = new MainFrame();
			typeof(MainFrame).GetField("m_current", Any).SetValue(null, frame);
			frame.Show();
			Application.DoEvents();
			return frame;
		}

		/// <summary>A private field; "a.b" follows fields of fields.</summary>
		protected static object Get(object o, string path)
		{
			foreach (string name in path.Split('.'))
			{
				FieldInfo field = null;
				for (Type t = o.GetType(); field == null; t = t.BaseType)
					field = t.GetField(name, Any);
				o = field.GetValue(o);
			}
			return o;
		}

		protected static object Call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, Any).Invoke(o, args);
		}

		protected void Click(string menuItem)
		{
			((MenuItem)Get(m_frame, menuItem)).PerformClick();
			Application.DoEvents();
		}

		protected void Popup(string menu)
		{
			Call(Get(m_frame, menu), "OnPopup", EventArgs.Empty);
		}

		/// <summary>What File > Save as... does once its dialog gives the file.</summary>
		protected void Save(string file)
		{
			m_frame.FileName = file;
			Call(m_frame, "SaveGear", file);
			((EvbeTor.ReusableCode.Windows.MRUManager)Get(m_frame, "m_mru")).AddMRUItem(file);
		}

		protected void Open(string file) { Call(m_frame, "ReadGear", file); }

		protected TreeView Tree { get { return (TreeView)Get(m_frame.Tree, "tree"); } }
		protected DWDocumentWindow[] Documents { get { return ((DWManager)Get(m_frame, "dwManager")).Documents; } }
		protected Control ActiveView { get { return ((DWManager)Get(m_frame, "dwManager")).ActiveDocument.Child; } }
		protected StatusBar StatusBar { get { return (StatusBar)Get(m_frame, "statusBar"); } }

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
		/// Runs the action and clicks the given button of the modal window it opens (a message
		/// box), or closes that window when button is null.
		/// </summary>
		protected static void Answer(string button, Action action)
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (!form.Modal)
						continue;
					timer.Stop();
					foreach (Control c in form.Controls)
						if (c is Button && c.Text.Replace("&", "") == button)
						{
							((Button)c).PerformClick();
							return;
						}
					form.Close();
					return;
				}
			};
			timer.Start();
			action();
			timer.Dispose();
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
						list.SetItemChecked(list.Items.IndexOf(FindItem(list, item)), true);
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

		private static object FindItem(CheckedListBox list, string text)
		{
			foreach (object item in list.Items)
				if (item.ToString() == text)
					return item;
			return null;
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
