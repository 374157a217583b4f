using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.DockableWindow;
using EvbeTor.SR3.CampaignManager;

namespace EvbeTor.Tests.CampaignManager
{
	/// <summary>
	/// Starts the Campaign Manager's MainFrame as Main does (it is MainFrame.Current) and shows it,
	/// and reaches its menus, tree and views the way a user does.
	/// </summary>
	public abstract class CampaignManagerTestBase : SettingsTestBase
	{
		protected MainFrame Frame;

		protected CampaignManagerTestBase()
		{
			Frame = Start();
		}

		protected MainFrame Start()
		{
			MainFrame frame = new MainFrame();
			typeof(MainFrame).GetField("m_current", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, frame);
			frame.Show();
			Application.DoEvents();
			return frame;
		}

		public override void Dispose()
		{
			if (!Frame.IsDisposed) Frame.Dispose();
			base.Dispose();
		}

		protected string TempFile(string name)
		{
			return Path.Combine(SettingsFolder, name);
		}

		protected static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		protected static object Call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		protected static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		protected MenuItem Menu(string field)
		{
			return Get<MenuItem>(Frame, field);
		}

		/// <summary>Opens a top menu (its Popup handler sets the items' state), then clicks one of its items.</summary>
		protected void Click(string topMenu, string item)
		{
			Call(Menu(topMenu), "OnPopup", EventArgs.Empty);
			Menu(item).PerformClick();
			Application.DoEvents();
		}

		protected DWManager Docking
		{
			get { return Get<DWManager>(Frame, "dwManager"); }
		}

		protected TreeView Tree
		{
			get { return Get<TreeView>(Frame.Tree, "tree"); }
		}

		/// <summary>Selects a tree node and double-clicks it.</summary>
		protected void DoubleClick(TreeNode node)
		{
			Tree.SelectedNode = node;
			Call(Frame.Tree, "Toolbar_DoubleClick", Tree, EventArgs.Empty);
			Application.DoEvents();
		}

		/// <summary>
		/// The next modal window shown (message box, About) is answered by clicking the button with
		/// the given text. Returns the window's title once it has been answered.
		/// </summary>
		protected Func<string> Answer(string text)
		{
			string seen = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form == Frame || !form.Visible || !form.Modal) continue;
					timer.Stop();
					seen = form.Text;
					FindButton(form, text).PerformClick();
					return;
				}
			};
			timer.Start();
			return delegate { return seen; };
		}

		private static Button FindButton(Control parent, string text)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Button && c.Text.Replace("&", "") == text) return (Button)c;
				Button b = FindButton(c, text);
				if (b != null) return b;
			}
			return null;
		}

		/// <summary>Inserts a template through Edit > Insert NPC Template and fills in its Main Info tab.</summary>
		protected Control InsertTemplate(string name, string book, string type)
		{
			Click("mimEdit", "miInsertNPCTemplate");
			Control view = Docking.ActiveDocument.Child;
			Find<TextBox>(view, "name").Text = name;
			ComboBox books = Find<ComboBox>(view, "book");
			books.SelectedIndex = books.FindStringExact(book);
			Find<TextBox>(view, "type").Text = type;
			Application.DoEvents();
			return view;
		}
	}
}
