using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.DockableWindow;
using Xunit;

namespace EvbeTor.Tests
{
	/// <summary>
	/// Base of the tests of one program: starts its MainFrame as Main does (MainFrame.Current set,
	/// the form shown) in a temp settings folder, reaches its private parts by name, clicks its
	/// menus, and answers the modal windows it opens (DialogAnswers). A test fails when it ends
	/// with an exception kept from an event handler or an answer, or an unexpected dialog.
	/// </summary>
	public abstract class ProgramTestBase<TFrame> : SettingsTestBase where TFrame : Form, new()
	{
		protected const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		private TFrame m_frame;
		private List<TFrame> m_frames = new List<TFrame>();
		private DialogAnswers m_dialogs = new DialogAnswers();

		/// <summary>
		/// The frame started last; the first use starts one.
		/// </summary>
		protected TFrame Frame
		{
			get
			{
				if (m_frame == null) Start();
				return m_frame;
			}
		}

		/// <summary>
		/// Starts a new frame, as Main does, and makes it Frame.
		/// </summary>
		protected TFrame Start()
		{
			TFrame frame = new TFrame();
			typeof(TFrame).GetField("m_current", Any).SetValue(null, frame);
			m_frames.Add(frame);
			m_frame = frame;
			frame.Show();
			Application.DoEvents();
			return frame;
		}

		/// <summary>
		/// What the test's end does to a frame still open.
		/// </summary>
		protected virtual void Drop(TFrame frame)
		{
			frame.Dispose();
		}

		public override void Dispose()
		{
			foreach (TFrame frame in m_frames)
			{
				if (!frame.IsDisposed) Drop(frame);
			}
			typeof(TFrame).GetField("m_current", Any).SetValue(null, null);
			m_dialogs.Dispose();
			base.Dispose();
			Assert.Empty(m_dialogs.Errors);
		}

		protected string TempFile(string name)
		{
			return Path.Combine(SettingsFolder, name);
		}

		/// <summary>
		/// A field, private or not, of the object or its bases; "a.b" follows fields of fields.
		/// </summary>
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

		protected static T Get<T>(object o, string path)
		{
			return (T)Get(o, path);
		}

		protected static object Call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, Any).Invoke(o, args);
		}

		protected static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// The tree node, searched depth first, that match accepts.
		/// </summary>
		protected static TreeNode FindNode(TreeNodeCollection nodes, Predicate<TreeNode> match)
		{
			foreach (TreeNode node in nodes)
			{
				if (match(node)) return node;
				TreeNode found = FindNode(node.Nodes, match);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// Selects a tree node and double-clicks it; returns the active view.
		/// </summary>
		protected Control DoubleClick(TreeNode node)
		{
			node.TreeView.SelectedNode = node;
			Call(node.TreeView, "OnDoubleClick", EventArgs.Empty);
			Application.DoEvents();
			return ActiveView;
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

		/// <summary>Selects the item of the given text in a combo box found by name.</summary>
		protected static void Choose(Control parent, string combo, string item)
		{
			ComboBox c = Find<ComboBox>(parent, combo);
			c.SelectedIndex = c.FindStringExact(item);
			Application.DoEvents();
		}

		protected MenuItem Menu(string field)
		{
			return Get<MenuItem>(Frame, field);
		}

		/// <summary>
		/// Opens a menu as the user does: its Popup handler sets the items' state.
		/// </summary>
		protected void Popup(string menu)
		{
			Call(Menu(menu), "OnPopup", EventArgs.Empty);
		}

		protected void Click(string menuItem)
		{
			Menu(menuItem).PerformClick();
			Application.DoEvents();
		}

		/// <summary>
		/// Opens a top menu, then clicks one of its items.
		/// </summary>
		protected void Click(string topMenu, string item)
		{
			Popup(topMenu);
			Click(item);
		}

		protected DWManager Docking
		{
			get { return Get<DWManager>(Frame, "dwManager"); }
		}

		/// <summary>
		/// The view of the active document, null when none.
		/// </summary>
		protected Control ActiveView
		{
			get
			{
				DWDocumentWindow document = Docking.ActiveDocument;
				return document == null ? null : document.Child;
			}
		}

		/// <summary>
		/// Starts with a last open file that is missing: the start reports it in an "Open" message
		/// box, opens nothing and leaves the recent menu empty, so the next start, which becomes
		/// Frame, opens nothing and asks nothing.
		/// </summary>
		protected void StartWithMissingLastFile(string file, string recentMenu)
		{
			EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig config = new EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig();
			config.WriteProfile("Settings", "LastOpenFile", file);
			config.SaveAppState();
			Func<string> message = Answer("OK");
			Start();
			Assert.Equal("Open|MessageBoxForm", message());
			Assert.Equal("", typeof(TFrame).GetProperty("FileName").GetValue(Frame));
			Assert.Empty(Menu(recentMenu).MenuItems);
			Frame.Close();
			Start();
		}

		#region Answers to modal windows
		/// <summary>
		/// The next modal window shown gets this answer.
		/// </summary>
		protected void Answering(Action<Form> answer)
		{
			m_dialogs.Answer(answer);
		}

		/// <summary>
		/// Runs the action, answering the first modal window it opens by calling answer on it.
		/// </summary>
		protected void Answering(Action<Form> answer, Action action)
		{
			m_dialogs.Answer(answer, action);
		}

		protected void Answer(DialogResult result)
		{
			Answering(delegate(Form form) { form.DialogResult = result; });
		}

		protected void Answer(DialogResult result, Action action)
		{
			Answering(delegate(Form form) { form.DialogResult = result; }, action);
		}

		/// <summary>
		/// The next modal window shown is answered by clicking the button with the given text, or
		/// closed when text is null. Returns the window's "title|type" once it has been answered.
		/// </summary>
		protected Func<string> Answer(string button)
		{
			string seen = null;
			Answering(DialogAnswers.Press(button, delegate(string s) { seen = s; }));
			return delegate { return seen; };
		}

		protected void Answer(string button, Action action)
		{
			Answering(DialogAnswers.Press(button, delegate { }), action);
		}
		#endregion
	}
}
