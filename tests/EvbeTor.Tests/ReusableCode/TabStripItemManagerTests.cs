/*
 * Checks TabStripItemManager, which holds one control per tab and shows only the selected one. The
 * tests add, insert, select and remove Page controls and switch through every
 * TabStripItemManagerStyle. They also click the document strip's close button, which saves the
 * selected page through ISave before removing its tab. Page counts its Save calls and can throw
 * SaveException on demand. The manager sits on a shown form, which Dispose closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.TabStripPanel;
using EvbeTor.ReusableCode.TabStrip;
using EvbeTor.ReusableCode.Util;
using Xunit;

namespace EvbeTor.Tests.ReusableCode
{
	public class TabStripItemManagerTests : IDisposable
	{
		private class Page : UserControl, ISave
		{
			/// <summary>
			/// Lets a test tell whether closing tried to save.
			/// </summary>
			public int Saves;
			/// <summary>
			/// When set, Save still counts the call and then throws.
			/// </summary>
			public bool Refuse;

			public Page(string text)
			{
				Text = text;
			}

			public void Save()
			{
				Saves++;
				if (Refuse)
				{
					throw new SaveException("refused");
				}
			}
		}

		private Form m_form = new Form();
		private TabStripItemManager m_manager = new TabStripItemManager();
		private Page m_a = new Page("A");
		private Page m_b = new Page("B");
		private Page m_c = new Page("C");

		public TabStripItemManagerTests()
		{
			m_manager.Dock = DockStyle.Fill;
			m_form.Controls.Add(m_manager);
			m_form.Show();
		}

		public void Dispose()
		{
			m_form.Dispose();
		}

		private string[] Tabs
		{
			get
			{
				// Reads the tab texts in order, which the assertions compare.
				string[] texts = new string[m_manager.Items.Count];
				for (int i = 0; i < texts.Length; i++)
				{
					texts[i] = m_manager.Items[i].Text;
				}
				return texts;
			}
		}

		/// <summary>
		/// Clicks the close button at the end of the document strip, as the user does.
		/// </summary>
		private void ClickCloseButton()
		{
			// Only the Document style has this strip.
			DocumentListTabStripPanel strip = null;
			foreach (Control control in m_manager.Controls)
			{
				if (control is DocumentListTabStripPanel)
				{
					strip = (DocumentListTabStripPanel)control;
				}
			}
			// OnMouseUp is protected on Control, so it is invoked by reflection, at a point 8
			// pixels in from the right edge and halfway down.
			typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strip,
				new object[] { new MouseEventArgs(MouseButtons.Left, 1, strip.Width - 8, strip.Height / 2, 0) });
		}

		[Fact]
		public void TabsAreAddedInsertedSelectedAndRemoved()
		{
			string left = null;
			// Fires before the selection moves, so SelectedIndex still gives the tab being left;
			// with no tab yet, it is -1.
			m_manager.BeforeSelectTabItem += delegate
			{
				left = m_manager.SelectedIndex == -1 ? "none" : m_manager.Items[m_manager.SelectedIndex].Text;
			};
			m_manager.AddTab(m_a, true);
			m_manager.AddTab(m_b, false);
			// Inserting C at index 1 gives A, C, B with C selected; the handler saw A being left.
			m_manager.InsertTab(m_c, 1, true);
			Assert.Equal(new[] { "A", "C", "B" }, Tabs);
			Assert.Equal(1, m_manager.SelectedIndex);
			Assert.Equal("A", left);
			Assert.True(m_c.Visible);
			Assert.False(m_a.Visible || m_b.Visible);

			m_manager.SelectedIndex = 2;
			Assert.Equal("C", left);
			Assert.True(m_b.Visible);

			// The tab text follows the page's Text.
			m_b.Text = "Renamed";
			m_manager.RemoveTab(m_c);
			Assert.Equal(new[] { "A", "Renamed" }, Tabs);
		}

		[Fact]
		public void EveryTabStyleKeepsTheTabsAndTheSelection()
		{
			m_manager.AddTab(m_a, true);
			m_manager.AddTab(m_b, true);
			foreach (TabStripItemManagerStyle style in Enum.GetValues(typeof(TabStripItemManagerStyle)))
			{
				// The strip is the manager's last control; a new style replaces it.
				Control replaced = m_manager.Controls[m_manager.Controls.Count - 1];
				m_manager.TabStyle = style;
				// Every style except Document disposes the previous strip; assigning Document
				// leaves it in place.
				Assert.Equal(style != TabStripItemManagerStyle.Document, replaced.IsDisposed);
				Assert.Equal(style, m_manager.TabStyle);
				Assert.Equal(new[] { "A", "B" }, Tabs);
				// The tabs and the selection, B at index 1, survive every switch.
				Assert.Equal(1, m_manager.SelectedIndex);
				Assert.True(m_b.Visible);
				bool hasCloseButton = false;
				foreach (Control control in m_manager.Controls)
				{
					hasCloseButton |= control is DocumentListTabStripPanel;
				}
				Assert.Equal(style == TabStripItemManagerStyle.Document, hasCloseButton);
			}

			m_b.Text = "Renamed";
			m_manager.RemoveTab(m_a);
			Assert.Equal(new[] { "Renamed" }, Tabs);
		}

		[Fact]
		public void TheCloseButtonSavesThePageBeforeRemovingIt()
		{
			m_manager.AddTab(m_a, true);
			m_manager.AddTab(m_b, true);
			// B is selected, so B is saved once and its tab removed, and A becomes selected and
			// visible.
			ClickCloseButton();
			Assert.Equal(1, m_b.Saves);
			Assert.Equal(new[] { "A" }, Tabs);
			Assert.True(m_a.Visible);
		}

		[Fact]
		public void APageThatRefusesToSaveOrACancelledCloseKeepsItsTab()
		{
			m_manager.AddTab(m_a, true);
			m_a.Refuse = true;
			// A's Save throws, so the call is made once and the tab stays.
			ClickCloseButton();
			Assert.Equal(1, m_a.Saves);

			// Cancelling CloseButtonClick stops the close before any save, so Saves stays at 1.
			m_manager.CloseButtonClick += delegate(object sender, CancelEventArgs e) { e.Cancel = true; };
			m_a.Refuse = false;
			ClickCloseButton();
			Assert.Equal(1, m_a.Saves);
			Assert.Equal(new[] { "A" }, Tabs);
		}
	}
}
