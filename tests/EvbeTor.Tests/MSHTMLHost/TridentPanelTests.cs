using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EvbeTor.ReusableCode.MSHTMLHost;
using Xunit;

namespace EvbeTor.Tests.MSHTMLHost
{
	public class TridentPanelTests : IDisposable
	{
		private const string Page = "<html><head><title>Spells</title></head><body><p>Fireball</p></body></html>";

		private Form m_form = new Form();
		private TridentPanel m_panel = new TridentPanel();
		private DialogAnswers m_dialogs = new DialogAnswers();

		public TridentPanelTests()
		{
			m_panel.Dock = DockStyle.Fill;
			m_form.Controls.Add(m_panel);
			m_form.Show();
		}

		public void Dispose()
		{
			m_form.Dispose();
			m_dialogs.Dispose();
			Assert.Empty(m_dialogs.Errors);
		}

		/// <summary>
		/// Runs the action and returns the title of the modal window it opened (closed again at
		/// once), or null when it opened none.
		/// </summary>
		private string ModalWindowOpenedBy(Action action)
		{
			string title = null;
			m_dialogs.Answer(delegate(Form form) { title = form.Text; form.Close(); }, action);
			return title;
		}

		[Fact]
		public void LoadsHtmlAndUrlsAndRaisesHTMLLoadedEachTime()
		{
			int loaded = 0;
			m_panel.HTMLLoaded += delegate { loaded++; };

			m_panel.LoadHTMLIntoTrident(Page);
			Assert.Equal(Page, m_panel.GetHTMLFromTrident());

			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file, "<html><head></head><body>Sleep \u00e9</body></html>");
				m_panel.LoadUrlIntoTrident(new Uri(file).AbsoluteUri);
				Assert.Equal("<html><head></head><body>Sleep \u00e9</body></html>", m_panel.GetHTMLFromTrident());
			}
			finally
			{
				File.Delete(file);
			}
			// Each load hooks the element events up again, dropping the last load's connection.
			Assert.Equal(2, loaded);
		}

		[Fact]
		public void SwitchingDesignModeRecreatesTheSiteWithANewDocument()
		{
			m_panel.LoadHTMLIntoTrident(Page);
			TridentSite browseSite = m_panel.GetSite();

			m_panel.TridentDesignMode = true;
			Assert.NotSame(browseSite, m_panel.GetSite());
			Assert.Null(browseSite.GetTrident());
			Assert.Equal("On", m_panel.GetDocument2().designMode);
			// The old engine instance went with its document: the page has to be loaded again.
			Assert.Equal("<html><head></head><body></body></html>", m_panel.GetHTMLFromTrident());
			m_panel.LoadHTMLIntoTrident(Page);
			Assert.Equal(Page, m_panel.GetHTMLFromTrident());
			// A click reaches the page as the mouse's button messages, and lets the user type there.
			Control page = m_panel.Controls[0];
			MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (int msg in new int[] { 0x0201, 0x0202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP
				wndProc.Invoke(page, new object[] { Message.Create(page.Handle, msg, (IntPtr)1, IntPtr.Zero) });
			Assert.True(page.Focused);

			m_panel.TridentDesignMode = false;
			Assert.NotEqual("On", m_panel.GetDocument2().designMode);
			// Only the new document's view is left on the panel.
			Assert.Single(m_panel.Controls);
		}

		[Fact]
		public void EditingCommandsChangeTheDocumentAndTheirState()
		{
			bool enabled = false, latched = false, ninched = false;
			m_panel.TridentDesignMode = true;
			m_panel.LoadHTMLIntoTrident(Page);
			m_panel.SelectElement((mshtml.IHTMLElement)m_panel.GetDocument2().body, false);
			Assert.Equal(2, m_panel.GetElementFromCurrentSelection().sourceIndex);
			m_panel.TridentCommands.CmdStateCut(ref enabled, ref latched, ref ninched);
			Assert.True(enabled);
			m_panel.TridentCommands.CmdCut();
			Assert.Equal("<html><head><title>Spells</title></head><body></body></html>", m_panel.GetHTMLFromTrident());
		}

		[Fact]
		public void PrintPreviewOpensItsWindow()
		{
			m_panel.LoadHTMLIntoTrident(Page);
			Assert.Equal("Print Preview", ModalWindowOpenedBy(m_panel.TridentCommands.CmdPrintPreview));
		}

		[Fact]
		public void DisposingThePanelClosesItsSiteAndDocument()
		{
			m_panel.LoadHTMLIntoTrident(Page);
			TridentSite site = m_panel.GetSite();
			Assert.NotEmpty(m_panel.Controls);

			m_panel.Dispose();
			Assert.Null(site.GetTrident());
			Assert.Null(m_panel.GetSite());
			Assert.Empty(m_panel.Controls);
			Assert.Empty(m_form.Controls);
			// A second Dispose finds nothing left to close.
			m_panel.Dispose();
		}

		[Fact]
		public void AKeyReachesThePanelOnceAfterADesignModeSwitchAndNoMoreOnceItIsDisposed()
		{
			KeyCountingPanel panel = new KeyCountingPanel();
			m_form.Controls.Add(panel);
			int keyDowns = 0;
			panel.KeyDown += delegate { keyDowns++; };
			panel.TridentDesignMode = true;
			// A key pressed on the panel, as the message loop hands it to the application's filters.
			Message key = Message.Create(panel.Handle, 0x0100, (IntPtr)Keys.A, IntPtr.Zero); // WM_KEYDOWN
			Application.FilterMessage(ref key);
			Assert.Equal(1, keyDowns);

			panel.Dispose();
			Application.FilterMessage(ref key);
			Assert.Equal(1, panel.Filtered);
		}

		private class KeyCountingPanel : TridentPanel
		{
			public int Filtered;

			public override bool PreFilterMessage(ref Message m)
			{
				Filtered++;
				return base.PreFilterMessage(ref m);
			}
		}

		[Fact]
		public void ElementFromPointTakesAScreenPoint()
		{
			m_form.Location = new System.Drawing.Point(400, 300);
			m_panel.LoadHTMLIntoTrident(Page);
			// The page's text starts with its html element's tag, at the panel's top left corner.
			Assert.Same(m_panel.GetDocument3().documentElement, m_panel.ElementFromPoint(m_panel.PointToScreen(new System.Drawing.Point(2, 2))));
		}
	}
}
