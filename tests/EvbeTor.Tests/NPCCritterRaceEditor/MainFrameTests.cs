/*
 * Exercises the NPC, critter and race editor's main frame: restoring the last file and window
 * placement at start, the file menu with its save prompt and recent files, inserting and deleting
 * entries, regrouping and toggling the tree, and the about box. Most tests write HandMadeFile to a
 * temporary path and load it through the frame's ReadFile, called by name. They then watch the
 * status bar counts, the title and the tree nodes. Dialogs are answered with Answer or Answering,
 * given either before the action that raises them or wrapped around it as a delegate.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ActiproSoftware.DockableWindow;
using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Forms;
using Xunit;

namespace EvbeTor.Tests.NPCCritterRaceEditor
{
	public class MainFrameTests : EditorTestBase
	{
		[Fact]
		public void StartReopensTheLastFileWithTheSavedWindowAndCounts()
		{
			string path = WriteFile("a.sr3nc", HandMadeFile);
			ApplicationUserConfig config = new ApplicationUserConfig();
			// The last open file and the window bounds saved here are what the frame must show:
			// the file, the location 30,40 and the size 700×500.
			config.WriteProfile("Settings", "LastOpenFile", path);
			config.WriteProfile("Settings/MainFrame", "x", 30);
			config.WriteProfile("Settings/MainFrame", "y", 40);
			config.WriteProfile("Settings/MainFrame", "width", 700);
			config.WriteProfile("Settings/MainFrame", "height", 500);
			config.SaveAppState();

			Assert.Equal(path, Frame.FileName);
			Assert.Equal(new System.Drawing.Point(30, 40), Frame.DesktopLocation);
			Assert.Equal(new System.Drawing.Size(700, 500), Frame.Size);
			Assert.True(Get<DWToolWindow>(Frame, "twTreeToolbar").Visible);
			// HandMadeFile holds one NPC, one critter and two races. Each count uses the singular
			// for one and the plural otherwise.
			Assert.Equal("1 NPC", Get<StatusBarPanel>(Frame, "spNPCCount").Text);
			Assert.Equal("1 Critter", Get<StatusBarPanel>(Frame, "spCritterCount").Text);
			Assert.Equal("2 Races", Get<StatusBarPanel>(Frame, "spRaceCount").Text);
			Assert.NotNull(Node("Ganger"));
			Assert.Single(Menu("miRecentFiles").MenuItems);
		}

		[Fact]
		public void FileCommandsSaveReopenAndCloseTheViewsOfTheOldDocument()
		{
			string path = WriteFile("a.sr3nc", HandMadeFile);
			Call(Frame, "ReadFile", path);
			// The title ends with the path, and it gains " *" after any change.
			Assert.EndsWith(" - " + path, Frame.Text);
			Open("Ganger");
			Click("miInsertNPC");
			Assert.EndsWith(" *", Frame.Text);

			string saved = TempFile("b.sr3nc");
			Frame.FileName = saved;
			Click("miSave");
			Assert.DoesNotContain("*", Frame.Text);
			// The saved file contains the default name of the inserted NPC.
			Assert.Contains("New NPC", File.ReadAllText(saved));

			Click("miClose");
			// Close removes every view, zeroes the counts, clears the file name and empties the
			// tree.
			Assert.Empty(Views);
			Assert.Equal(0, Frame.NPCCount);
			Assert.Equal("", Frame.FileName);
			Assert.Null(Node("Ganger"));

			Call(Frame, "ReadFile", saved);
			Open("New NPC (v1)");
			// New must close the view of the NPC that was opened from the old document.
			Click("miNew");
			Assert.Empty(Views);
			Menu("miRecentFiles").MenuItems[0].PerformClick();
			Assert.Equal(saved, Frame.FileName);
			Assert.Equal(2, Frame.NPCCount);

			Frame.Modified = true;
			// Cancel on the save prompt stops the close, so the frame stays visible.
			Answer(DialogResult.Cancel, delegate { Frame.Close(); });
			Assert.True(Frame.Visible);
		}

		[Fact]
		public void EditInsertsNPCsAndRacesAndDeletesACritter()
		{
			Call(Frame, "ReadFile", WriteFile("a.sr3nc", HandMadeFile));
			Click("miInsertNPC");
			Click("miInsertRace");
			Assert.NotNull(Node("New NPC"));
			Assert.NotNull(Node("New Race"));
			Assert.Equal(2, Views.Length);
			Assert.Equal(2, Frame.NPCCount);
			Assert.Equal(3, Frame.RaceCount);

			// Human cannot be deleted while Bear can. The menu is popped up after each selection
			// so that its items reflect that node.
			Tree.SelectedNode = Node("Human");
			Popup("mimEdit");
			Assert.False(Menu("miDeleteItem").Enabled);
			Tree.SelectedNode = Node("Bear");
			Popup("mimEdit");
			Assert.True(Menu("miDeleteItem").Enabled);
			Answer(DialogResult.Yes, delegate { Click("miDeleteItem"); });
			Assert.Null(Node("Bear"));
			// The critter element is gone from the XML as well as from the tree.
			Assert.Null(Element("sr3:Critters/sr3:Critter"));
			Assert.Equal(0, Frame.CritterCount);
		}

		[Fact]
		public void ViewRegroupsTheTreeTogglesItAndShowsAbout()
		{
			Call(Frame, "ReadFile", WriteFile("a.sr3nc", HandMadeFile));
			// By default nodes sit under their book. After miGroupByBook they sit under their kind
			// instead.
			Assert.Equal("Shadowrun Third Edition", Node("Ganger").Parent.Text);
			Click("miGroupByBook");
			Assert.Equal("NPCs", Node("Ganger").Parent.Text);

			Popup("mimView");
			// Each click on miMainTree toggles the tree tool window.
			Click("miMainTree");
			Assert.False(Get<DWToolWindow>(Frame, "twTreeToolbar").Visible);
			Popup("mimView");
			Click("miMainTree");
			Assert.True(Get<DWToolWindow>(Frame, "twTreeToolbar").Visible);

			Form shown = null;
			// The handler records the form that is shown and closes it, so the test can check its
			// type afterwards.
			Answering(delegate(Form f) { shown = f; f.Close(); }, delegate { Click("miAbout"); });
			Assert.IsType<About>(shown);
		}

		[Fact]
		public void YesToTheSavePromptThenCancellingSaveAsKeepsTheFile()
		{
			Click("miInsertNPC");
			Answer("Yes");
			// Yes to save with no file name leads to Save As. Cancelling it must abort New and
			// keep the inserted NPC.
			Answer(DialogResult.Cancel);
			Click("miNew");
			Assert.True(Frame.Modified);
			Assert.Equal(1, Frame.NPCCount);
		}

		[Fact]
		public void AMissingLastFileOrABrokenRecentFileIsReportedAndChangesNothing()
		{
			string path = TempFile("a.sr3nc");
			StartWithMissingLastFile(path, "miRecentFiles");

			// The file is loaded and then overwritten with text that is not an NPC file. Reopening
			// it from the recent list reports an error, and the loaded document and file name stay
			// as they were and still accept inserts.
			Call(Frame, "ReadFile", WriteFile("a.sr3nc", HandMadeFile));
			WriteFile("a.sr3nc", "not an NPC file");
			Answer("OK");
			Menu("miRecentFiles").MenuItems[0].PerformClick();
			Assert.Equal(path, Frame.FileName);
			Assert.NotNull(Node("Ganger"));
			Click("miInsertNPC");
			Assert.Equal(2, Frame.NPCCount);
		}
	}
}
