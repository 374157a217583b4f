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
	/// Starts the Magic Editor's MainFrame, and reaches its tool windows and views the way a user
	/// does.
	/// </summary>
	public abstract class MagicEditorTestBase : ProgramTestBase<MainFrame>
	{
		/// <summary>Inserts a spell through Edit > Insert New Spell and fills in its Main Info tab.</summary>
		protected void InsertSpell(string name, string book, string page, params object[] levels)
		{
			Click("mimEdit", "miInsertSpell");
			Control view = ActiveView;
			Find<TextBox>(view, "name").Text = name;
			Choose(view, "book", book);
			Find<TextBox>(view, "page").Text = page;
			for (int i = 0; i < levels.Length; i += 3)
				AddLevel(view, (int)levels[i], (string)levels[i + 1], (int)levels[i + 2]);
		}

		protected static void AddLevel(Control view, int type, string item, int level)
		{
			Find<ComboBox>(view, "levelType").SelectedIndex = type;
			Choose(view, "levelItem", item);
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
