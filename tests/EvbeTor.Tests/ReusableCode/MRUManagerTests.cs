/*
 * Checks MRUManager on a bare MenuItem: the order and size limit of recent files, the menu texts
 * with their hot keys, clicking an item, and writing the list to a string and reading it back. The
 * click handler stores in m_opened the path that GetRealMenuText recovers from the clicked item's
 * text.
 */
using System;
using System.Windows.Forms;
using EvbeTor.ReusableCode.Windows;
using Xunit;

namespace EvbeTor.Tests.ReusableCode
{
	public class MRUManagerTests
	{
		private MenuItem m_root = new MenuItem("Recent Files");
		private MRUManager m_mru;
		private string m_opened;

		public MRUManagerTests()
		{
			m_mru = new MRUManager(m_root, delegate(object sender, EventArgs e)
			{
				m_opened = m_mru.GetRealMenuText(((MenuItem)sender).Text);
			});
		}

		[Fact]
		public void RecentFilesAreKeptNewestFirstWithinTheLimit()
		{
			m_mru.MaxCount = 3;
			m_mru.AddMRUItem("/data/one.sr3ta");
			m_mru.AddMRUItem("/data/two.sr3ta");
			m_mru.AddMRUItem("/data/three.sr3ta");
			m_mru.AddMRUItem("/data/four.sr3ta");
			// This matches "/data/two.sr3ta" when case is ignored, so it moves to the top instead
			// of adding an entry; with MaxCount 3, "one" drops off.
			m_mru.AddMRUItem("/DATA/TWO.sr3ta");

			Assert.Equal(new[] { "/DATA/TWO.sr3ta", "/data/four.sr3ta", "/data/three.sr3ta" }, m_mru.MRU);
			Assert.Equal("&2 /data/four.sr3ta", m_root.MenuItems[1].Text);
			m_root.MenuItems[1].PerformClick();
			Assert.Equal("/data/four.sr3ta", m_opened);

			// A second manager with no click handler reads the string back to the same list.
			MRUManager reread = new MRUManager(new MenuItem(), null);
			reread.ParseMRU(m_mru.CreateMRUString());
			Assert.Equal(m_mru.MRU, reread.MRU);
		}

		[Fact]
		public void AnEmptyStoredListGivesADisabledMenu()
		{
			m_mru.ParseMRU("");
			Assert.Empty(m_mru.MRU);
			Assert.False(m_root.Enabled);
		}

		[Fact]
		public void TheTenthFileGetsHotKeyTenAndLaterOnesNone()
		{
			m_mru.MaxCount = 11;
			// Adds f11 down to f0, so f0 is newest and f11 falls past the limit of 11; f9 ends at
			// index 9 and f10 at index 10.
			for (int i = 11; i >= 0; i--)
			{
				m_mru.AddMRUItem("/my files/f" + i);
			}
			Assert.Equal("1&0 /my files/f9", m_root.MenuItems[9].Text);
			m_root.MenuItems[9].PerformClick();
			Assert.Equal("/my files/f9", m_opened);
			Assert.Equal(11, m_root.MenuItems.Count);
			m_root.MenuItems[10].PerformClick();
			Assert.Equal("/my files/f10", m_opened);

			// Without numeric hot keys the mnemonics are letters, and index 1 gets "b".
			m_mru.NumericHotKey = false;
			Assert.Equal("&b /my files/f1", m_root.MenuItems[1].Text);
		}

		[Fact]
		public void RemovingAFileIgnoresCaseUnlessAskedNotTo()
		{
			m_mru.AddMRUItem("/a");
			m_mru.AddMRUItem("/b");
			m_mru.RemoveMRUItem("/A");
			Assert.Equal(new[] { "/b" }, m_mru.MRU);

			// With CaseIndependent off, "/B" no longer matches "/b".
			m_mru.CaseIndependent = false;
			m_mru.RemoveMRUItem("/B");
			Assert.Equal(new[] { "/b" }, m_mru.MRU);
		}
	}
}
