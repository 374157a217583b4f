/*
 * Exercises ApplicationUserConfig and ApplicationGlobalConfig: typed values written under
 * slash-separated key paths, and SaveAppState writing them to one .config file that a new instance
 * reads back. It also covers defaults for missing keys and the exceptions for bad paths and
 * malformed values. The last two tests store a DWManager dock layout under a key and restore it
 * into a freshly built manager. The files are expected under SettingsFolder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ActiproSoftware.DockableWindow;
using EvbeTor.ReusableCode.AppConfig;
using Xunit;

namespace EvbeTor.Tests.ReusableCode
{
	public class SettingsTests : SettingsTestBase
	{
		[Fact]
		public void UserSettingsAreReadBackWithTheirTypesAndDefaults()
		{
			ApplicationUserConfig config = new ApplicationUserConfig();
			config.WriteProfile("Settings/MainFrame", "width", 640);
			config.WriteProfile("Settings", "flag", true);
			config.WriteProfile("Settings", "price", 12.5m);
			config.WriteProfile("Settings", "ratio", 0.25f);
			config.WriteProfile("Settings", "count", 7u);
			config.WriteProfile("Settings/MRU", "files", "a;b");
			// A new instance reads only the file, so without this call reread would see none of
			// the values.
			config.SaveAppState();

			ApplicationUserConfig reread = new ApplicationUserConfig();
			Assert.Equal(640, reread.ReadProfileInt("Settings/MainFrame", "width", 0));
			Assert.True(reread.ReadProfileBool("Settings", "flag", false));
			Assert.Equal(12.5m, reread.ReadProfileDecimal("Settings", "price", 0));
			Assert.Equal(0.25f, reread.ReadProfileFloat("Settings", "ratio", 0));
			Assert.Equal(7u, reread.ReadProfileUInt("Settings", "count", 0));
			Assert.Equal("a;b", reread.ReadProfileString("Settings/MRU", "files", ""));
			// A missing value gives back the caller's default, and an unknown key path makes
			// ReadProfile return null.
			Assert.Equal(-3, reread.ReadProfileInt("Settings/MainFrame", "height", -3));
			Assert.Null(reread.ReadProfile("Other", "width"));
			// Every key path, nested or not, lands in the same single file.
			Assert.Single(Directory.GetFiles(SettingsFolder, "*.config", SearchOption.AllDirectories));
		}

		[Fact]
		public void MachineSettingsAreKeptByApplicationGlobalConfig()
		{
			// Mono's machine-wide folder is /usr/share; an absolute company folder keeps the file
			// in the test's folder.
			string company = Path.Combine(SettingsFolder, "Machine");
			ApplicationGlobalConfig config = new ApplicationGlobalConfig(company, "Example");
			config.WriteProfile("Settings", "value", "kept");
			config.SaveAppState();

			// The application name serves as both the folder and the file name under the company
			// folder.
			Assert.True(File.Exists(Path.Combine(company, "Example/Example.config")));
			Assert.Equal("kept", new ApplicationGlobalConfig(company, "Example").ReadProfileString("Settings", "value", ""));
		}

		[Fact]
		public void OnlySavedChangesReachTheFile()
		{
			ApplicationUserConfig config = new ApplicationUserConfig();
			config.WriteProfile("Settings", "width", 1);
			config.SaveAppState();
			// This write stays in memory only, so a new instance still reads 1.
			config.WriteProfile("Settings", "width", 2);

			Assert.Equal(1, new ApplicationUserConfig().ReadProfileInt("Settings", "width", 0));
		}

		[Fact]
		public void SlashAndBackslashKeyPathsNameTheSameKey()
		{
			ApplicationUserConfig config = new ApplicationUserConfig();
			config.WriteProfile(@"Settings\MainFrame", "x", 5);
			// A backslash path reaches the same key as the slash path.
			Assert.Equal(5, config.ReadProfileInt("Settings/MainFrame", "x", 0));
		}

		[Fact]
		public void AKeyPathSegmentThatIsNoElementNameIsNotWrittenToItsParent()
		{
			ApplicationUserConfig config = new ApplicationUserConfig();
			// "Main Frame" contains a space, so it is not a valid XML element name; the write
			// throws, and the valid "Settings" parent gets no "x" either.
			Assert.Throws<System.Xml.XPath.XPathException>(() => config.WriteProfile("Settings/Main Frame", "x", 5));
			Assert.Null(config.ReadProfile("Settings", "x"));
		}

		[Fact]
		public void AMalformedStoredValueThrowsInsteadOfGivingTheDefault()
		{
			ApplicationUserConfig config = new ApplicationUserConfig();
			config.WriteProfile("Settings", "flag", "yes");
			config.WriteProfile("Settings", "count", -1);
			// "yes" doesn't parse as a bool, and -1 overflows a uint; both throw instead of
			// returning the default.
			Assert.Throws<FormatException>(() => config.ReadProfileBool("Settings", "flag", true));
			Assert.Throws<OverflowException>(() => config.ReadProfileUInt("Settings", "count", 0));
		}

		[Fact]
		public void TheDockLayoutIsSavedAndRestoredByWindowKey()
		{
			DWManager manager = new DWManager();
			DWToolWindow tree = manager.CreateToolWindow("Tree", "Tree", 0, new Panel());
			DWToolWindow list = manager.CreateToolWindow("List", "List", 0, new Panel());
			// Tree is docked 150 wide and List 120, then List is hidden, so the saved layout has
			// it hidden.
			tree.DockTo(manager, DockStyle.Left, new Size(150, 300));
			list.DockTo(manager, DockStyle.Left, new Size(120, 300));
			list.Hide();
			ApplicationUserConfig config = new ApplicationUserConfig();
			// This overload stores the manager's whole layout under one key.
			config.WriteProfile("LayoutManager", manager);
			config.SaveAppState();

			DWManager restored = new DWManager();
			int loaded = 0;
			restored.LayoutLoaded += delegate { loaded++; };
			DWToolWindow tree2 = restored.CreateToolWindow("Tree", "Tree", 0, new Panel());
			DWToolWindow list2 = restored.CreateToolWindow("List", "List", 0, new Panel());
			// The new manager starts out arranged differently, with Tree at 200 and List attached
			// to it, so the checks show the stored layout replaces that arrangement.
			tree2.DockTo(restored, DockStyle.Left, new Size(200, 300));
			list2.Attach(tree2);
			new ApplicationUserConfig().ReadProfile("LayoutManager", restored);

			// The event fires once for one restore.
			Assert.Equal(1, loaded);
			Assert.Equal(150, tree2.Parent.Width);
			Assert.False(list2.Visible);
			// The hidden List has no parent until it is activated, and then it comes back at its
			// saved width of 120.
			Assert.Null(list2.Parent);
			list2.Activate();
			Assert.Equal(120, list2.Parent.Width);
		}

		[Fact]
		public void NoStoredLayoutLeavesTheWindowsAsTheyAre()
		{
			DWManager manager = new DWManager();
			int loaded = 0;
			manager.LayoutLoaded += delegate { loaded++; };
			DWToolWindow tree = manager.CreateToolWindow("Tree", "Tree", 0, new Panel());
			tree.DockTo(manager, DockStyle.Left, new Size(200, 300));

			// With no layout stored, the read leaves the 200 width alone and LayoutLoaded doesn't
			// fire.
			new ApplicationUserConfig().ReadProfile("LayoutManager", manager);

			Assert.Equal(0, loaded);
			Assert.Equal(200, tree.Parent.Width);
		}
	}
}
