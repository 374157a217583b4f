/*
 * Drives the campaign manager's main window through its menus, tree and tabbed views, using the
 * base class's helpers to start it, click menu items and answer prompts. Tests insert NPC
 * templates, save them to temporary files and check the results in several places: the shape of
 * the campaign tree, the open documents, the window title, the Modified flag and the templates in
 * the frame's XML document. Template finds a template element by name. Shape flattens everything
 * below a node into one string, so a whole grouping is compared in a single assertion.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.DockableWindow;
using EvbeTor.SR3.CampaignManager.Views.ItemListView;
using EvbeTor.SR3.CampaignManager.Views.NPCTemplateView;
using Xunit;

namespace EvbeTor.Tests.CampaignManager
{
	public class MainFrameTests : CampaignManagerTestBase
	{
		private const string SR3 = "Shadowrun Third Edition";
		private const string MaM = "Man and Machine";

		private XmlElement Template(string name)
		{
			// The name is placed inside a quoted XPath literal, so names given here contain no
			// apostrophe; the sr3 prefix resolves through the frame's namespace manager.
			return (XmlElement)Frame.Document.SelectSingleNode("//sr3:NPCTemplate[@name='" + name + "']", Frame.NSManager);
		}

		/// <summary>The tree below a node, e.g. "Man and Machine(Street(Rigger (v1)))".</summary>
		private static string Shape(TreeNode node)
		{
			string s = "";
			foreach (TreeNode child in node.Nodes)
				s += (s.Length > 0 ? " " : "") + child.Text + (child.Nodes.Count > 0 ? "(" + Shape(child) + ")" : "");
			return s;
		}

		private string SaveThreeTemplates()
		{
			// Three templates across two books and two types give every grouping something to
			// split or merge.
			InsertTemplate("Ganger", SR3, "Street");
			InsertTemplate("Mage", SR3, "Awakened");
			InsertTemplate("Rigger", MaM, "Street");
			Frame.FileName = TempFile("a.sr3cm");
			Click("mimFile", "miSave");
			return Frame.FileName;
		}

		[Fact]
		public void Start_ShowsTheCampaignTreeAndRestoresWindowLayoutRecentFilesAndTheLastFile()
		{
			Assert.NotEqual(-1, Docking.ToolWindows.IndexOf("Campaign"));
			Assert.Equal("NPC Templates", Tree.Nodes[0].Text);
			InsertTemplate("Ganger", SR3, "Street");
			Frame.FileName = TempFile("a.sr3cm");
			Click("mimFile", "miSave");
			// Hiding the tree and moving the window are the layout changes the restart below must
			// bring back.
			Click("mimView", "miCampaignTree");
			Frame.DesktopLocation = new System.Drawing.Point(40, 30);
			Frame.Close();

			Start();
			// After the restart the last file is open again, its template sits under book and then
			// type, and the recent list holds that one file.
			Assert.Equal(TempFile("a.sr3cm"), Frame.FileName);
			Assert.Equal(SR3 + "(Street(Ganger (v1)))", Shape(Tree.Nodes[0]));
			Assert.Single(Menu("miRecentCampaignFiles").MenuItems);
			Assert.False(Get<DWToolWindow>(Frame, "twTreeToolbar").Visible);
			Assert.Equal(new System.Drawing.Point(40, 30), Frame.DesktopLocation);
		}

		[Fact]
		public void File_NewOpenCloseSaveRecentTitleAndTheSavePrompts()
		{
			InsertTemplate("Ganger", SR3, "Street");
			// A trailing asterisk marks unsaved changes; after Save the title shows the file name
			// instead.
			Assert.Equal("Campaign Manager *", Frame.Text);
			string file = TempFile("a.sr3cm");
			Frame.FileName = file;
			Click("mimFile", "miSave");
			Assert.Equal("Campaign Manager - " + file, Frame.Text);

			// New, Open and Close close the views of the old campaign
			Click("mimFile", "miNew");
			Assert.Empty(Docking.Documents);
			Assert.Equal("Campaign Manager", Frame.Text);
			Assert.Equal("", Shape(Tree.Nodes[0]));
			Call(Frame, "ReadCampaign", file);
			// Three levels below the root sit the book, the type and the template, so this opens
			// Ganger's view.
			DoubleClick(Tree.Nodes[0].Nodes[0].Nodes[0].Nodes[0]);
			Assert.Single(Docking.Documents);
			Click("mimFile", "miClose");
			Assert.Empty(Docking.Documents);
			Assert.Null(Frame.Document.SelectSingleNode("//sr3:NPCTemplate", Frame.NSManager));
			// The first recent entry is the file saved above, so Ganger comes back.
			Menu("miRecentCampaignFiles").MenuItems[0].PerformClick();
			Assert.NotNull(Template("Ganger"));

			// Cancel keeps the modified campaign; No drops it, and its open, edited view goes with it
			DoubleClick(Tree.Nodes[0].Nodes[0].Nodes[0].Nodes[0]);
			Find<TextBox>(ActiveView, "name").Text = "Boss";
			// The reply is set before the action that raises the prompt, and the returned function
			// is read afterwards to check which prompt was shown.
			Func<string> prompt = Answer("Cancel");
			Frame.Close();
			Assert.Equal("Confirm Save Dirty|MessageBoxForm", prompt());
			Assert.False(Frame.IsDisposed);
			Find<TextBox>(ActiveView, "name").Text = "Chief";
			// Cancelling the prompt on New leaves the campaign Modified; answering No then drops
			// the edits. The file keeps the saved Ganger and never receives Boss.
			Answer("Cancel");
			Click("mimFile", "miNew");
			Assert.True(Frame.Modified);
			Answer("No");
			Click("mimFile", "miNew");
			Assert.False(Frame.Modified);
			Assert.Empty(Docking.Documents);
			Assert.Equal("", Shape(Tree.Nodes[0]));
			Assert.Contains("name=\"Ganger\"", System.IO.File.ReadAllText(file));
			Assert.DoesNotContain("Boss", System.IO.File.ReadAllText(file));
		}

		[Fact]
		public void Edit_InsertedTemplateEntersTheTreeOnceNamedAndDeleteRemovesIt()
		{
			Click("mimEdit", "miInsertNPCTemplate");
			Assert.IsType<NPCTemplateView>(ActiveView);
			// The new template's type group has empty text, so Shape shows its children inside
			// double parentheses.
			Assert.Equal(SR3 + "((New NPC Template))", Shape(Tree.Nodes[0]));
			Find<TextBox>(ActiveView, "name").Text = "Ganger";
			Assert.Equal("Ganger*", Docking.ActiveDocument.Text);

			Tree.SelectedNode = Tree.Nodes[0];
			Popup("mimEdit");
			// Delete is disabled while the root is selected.
			Assert.False(Menu("miDeleteItem").Enabled);
			Tree.SelectedNode = Tree.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
			Func<string> prompt = Answer("Yes");
			Click("mimEdit", "miDeleteItem");
			Assert.Equal("Confirm Delete|MessageBoxForm", prompt());
			Assert.Null(Frame.Document.SelectSingleNode("//sr3:NPCTemplate", Frame.NSManager));
			// the emptied book and type groups go too
			Assert.Equal("", Shape(Tree.Nodes[0]));
			Assert.True(Frame.Modified);
		}

		[Fact]
		public void View_GroupsByBookAndTypeTogglesTheTreeAndShowsAbout()
		{
			SaveThreeTemplates();
			// By default the tree groups by book and then by type, in the order shown.
			Assert.Equal(MaM + "(Street(Rigger (v1))) " + SR3 + "(Awakened(Mage (v1)) Street(Ganger (v1)))", Shape(Tree.Nodes[0]));
			// Each menu item toggles one level. Turning book grouping off merges the two Street
			// groups, turning type grouping off as well leaves a flat list, and turning book
			// grouping back on gives books without types.
			Click("mimView", "miGroupByBook");
			Assert.Equal("Awakened(Mage (v1)) Street(Ganger (v1) Rigger (v1))", Shape(Tree.Nodes[0]));
			Click("mimView", "miGroupByType");
			Assert.Equal("Ganger (v1) Mage (v1) Rigger (v1)", Shape(Tree.Nodes[0]));
			Click("mimView", "miGroupByBook");
			Assert.Equal(MaM + "(Rigger (v1)) " + SR3 + "(Ganger (v1) Mage (v1))", Shape(Tree.Nodes[0]));

			Click("mimView", "miCampaignTree");
			Assert.False(Get<DWToolWindow>(Frame, "twTreeToolbar").Visible);
			Click("mimView", "miCampaignTree");
			Assert.True(Get<DWToolWindow>(Frame, "twTreeToolbar").Visible);

			Func<string> about = Answer("OK");
			Click("mimHelp", "miAbout");
			Assert.StartsWith("About ", about());
		}

		[Fact]
		public void DoubleClickOpensOrActivatesTheViewWhoseEditsAreSavedOnTabCloseAndWhoseTabSelectsItsNode()
		{
			Call(Frame, "ReadCampaign", SaveThreeTemplates());
			// Index 1 under the root is the Shadowrun Third Edition book, then Awakened, then
			// Mage.
			TreeNode mage = Tree.Nodes[0].Nodes[1].Nodes[0].Nodes[0];
			DoubleClick(mage);
			DoubleClick(Tree.Nodes[0]);
			DoubleClick(mage);
			// The second double-click on Mage activates its existing view instead of opening
			// another, so only the root's list and Mage's view are open.
			Assert.Equal(2, Docking.Documents.Length);
			NPCTemplateView view = (NPCTemplateView)ActiveView;
			Assert.Equal("Mage", view.Text);

			// Activating a tab selects the tree node that its view was opened from.
			Docking.Documents[1].Activate();
			Assert.Same(Tree.Nodes[0], Tree.SelectedNode);
			Docking.Documents[0].Activate();
			Assert.Same(mage, Tree.SelectedNode);

			Find<TextBox>(view, "type").Text = "Shaman";
			Assert.True(Frame.Modified);
			// Closing the tab saves the edited type into the XML, and the tree regroups Mage under
			// Shaman.
			Docking.ActiveDocument.Close();
			Assert.Equal("Shaman", Template("Mage").GetAttribute("type"));
			Assert.Equal(MaM + "(Street(Rigger (v1))) " + SR3 + "(Shaman(Mage (v1)) Street(Ganger (v1)))", Shape(Tree.Nodes[0]));
		}

		[Fact]
		public void DoubleClickOnTheRootOrAGroupListsItsTemplates()
		{
			Call(Frame, "ReadCampaign", SaveThreeTemplates());
			DoubleClick(Tree.Nodes[0]);
			ItemListView view = (ItemListView)ActiveView;
			Assert.Equal("NPC Templates", Docking.ActiveDocument.Text);
			// The root lists all three templates; the book group lists only its own two.
			Assert.Equal(3, Get<ListView>(view, "list").Items.Count);

			DoubleClick(Tree.Nodes[0].Nodes[1]);
			ListView list = Get<ListView>(ActiveView, "list");
			Assert.Equal("NPC Templates/" + SR3, Docking.ActiveDocument.Text);
			Assert.Equal("Ganger|Street|" + SR3, list.Items[1].Text + "|" + list.Items[1].SubItems[1].Text + "|" + list.Items[1].SubItems[2].Text);
			Assert.Equal(2, list.Items.Count);
		}

		[Fact]
		public void YesToTheSavePromptThenCancellingSaveAsKeepsTheCampaign()
		{
			InsertTemplate("Ganger", SR3, "Street");
			// Yes to the save prompt opens Save As because the campaign has no file yet;
			// cancelling that dialog must leave New undone and the view open.
			Answer("Yes");
			Answer(DialogResult.Cancel);
			Click("mimFile", "miNew");
			Assert.True(Frame.Modified);
			Assert.Equal("Ganger", Find<TextBox>(ActiveView, "name").Text);
		}

		[Fact]
		public void AMissingLastFileOrABrokenRecentFileIsReportedAndChangesNothing()
		{
			string file = TempFile("a.sr3cm");
			StartWithMissingLastFile(file, "miRecentCampaignFiles");

			Call(Frame, "ReadCampaign", SaveThreeTemplates());
			// The recent file is overwritten with text that is not a campaign. Opening it must be
			// reported and must leave the current file name and templates in place.
			System.IO.File.WriteAllText(file, "not a campaign");
			Answer("OK");
			Menu("miRecentCampaignFiles").MenuItems[0].PerformClick();
			Assert.Equal(file, Frame.FileName);
			Assert.NotNull(Template("Ganger"));
		}
	}
}
