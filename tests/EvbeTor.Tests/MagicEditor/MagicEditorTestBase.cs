using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ActiproSoftware.DockableWindow;
using EvbeTor.SR3.MagicEditor;
using EvbeTor.SR3.MagicEditor.Views.SpellListView;

namespace EvbeTor.Tests.MagicEditor
{
	/// <summary>
	/// Starts the Magic Editor's MainFrame as Main does (it is MainFrame.Current) and shows it, and
	/// reaches its menus, tool windows and views the way a user does.
	/// </summary>
	public abstract class MagicEditorTestBase : SettingsTestBase
	{
		protected MainFrame Frame;
		private System.Windows.Forms.Timer m_answer;

		protected MagicEditorTestBase()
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

		protected Control ActiveView
		{
			get { return Frame.ActiveView; }
		}

		/// <summary>
		/// The next modal window shown (message box, preview, About) is answered by clicking the
		/// button with the given text, or closed when text is null. Returns the window's title once
		/// it has been answered.
		/// </summary>
		protected Func<string> Answer(string text)
		{
			string seen = null;
			m_answer = new System.Windows.Forms.Timer();
			m_answer.Interval = 100;
			m_answer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form == Frame || !form.Visible || !form.Modal) continue;
					m_answer.Stop();
					seen = form.Text + "|" + form.GetType().Name;
					Button button = text == null ? null : FindButton(form, text);
					if (button != null) button.PerformClick();
					else form.Close();
					return;
				}
			};
			m_answer.Start();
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

		/// <summary>Inserts a spell through Edit > Insert New Spell and fills in its Main Info tab.</summary>
		protected void InsertSpell(string name, string book, string page, params object[] levels)
		{
			Click("mimEdit", "miInsertSpell");
			Control view = ActiveView;
			Find<TextBox>(view, "name").Text = name;
			ComboBox books = Find<ComboBox>(view, "book");
			books.SelectedIndex = books.FindStringExact(book);
			Find<TextBox>(view, "page").Text = page;
			for (int i = 0; i < levels.Length; i += 3)
				AddLevel(view, (int)levels[i], (string)levels[i + 1], (int)levels[i + 2]);
		}

		protected static void AddLevel(Control view, int type, string item, int level)
		{
			Find<ComboBox>(view, "levelType").SelectedIndex = type;
			ComboBox items = Find<ComboBox>(view, "levelItem");
			items.SelectedIndex = items.FindStringExact(item);
			Find<NumericUpDown>(view, "level").Value = level;
			Find<Button>(view, "bAddLevels").PerformClick();
		}

		/// <summary>Shows the Spell List Control tool window, as clicking its tab does.</summary>
		protected SpellListToolbar ShowSpellListControl()
		{
			Get<DWToolWindow>(Frame, "twSpellListToolbar").Activate();
			Application.DoEvents();
			return Frame.SpellListControl;
		}

		protected static void Choose(SpellListToolbar control, string combo, string item)
		{
			ComboBox c = Find<ComboBox>(control, combo);
			c.SelectedIndex = c.FindStringExact(item);
			Application.DoEvents();
		}

		/// <summary>The spell list's HTML once its generation thread is done and has posted it.</summary>
		protected string SpellListHTML()
		{
			SpellListView view = Get<SpellListView>(Frame, "m_spellListView");
			for (int i = 0; i < 200; i++)
			{
				Application.DoEvents();
				Thread t = Get<Thread>(view, "m_thread");
				if (t == null || !t.IsAlive) break;
				Thread.Sleep(20);
			}
			Application.DoEvents();
			return Get<EvbeTor.ReusableCode.MSHTMLHost.TridentPanel>(view, "displayPanel").GetHTMLFromTrident();
		}

		/// <summary>
		/// The list's levels and spells in the order shown, e.g. " 1:Magic Missile, 3:Fireball,":
		/// level headers ("3rd-Level ...") and bold level cells start a level, bold names follow.
		/// </summary>
		protected static string Levels(string html)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Match m in Regex.Matches(html, @"(\d)(?:st|nd|rd|th)?-Level|<B>(\d)</B>|<B>([^<(]+)</B>"))
			{
				if (m.Groups[3].Success) sb.Append(m.Groups[3].Value + ",");
				else sb.Append(" " + m.Groups[1].Value + m.Groups[2].Value + ":");
			}
			return sb.ToString();
		}
	}
}
