using System;
using System.Windows.Forms;
using EvbeTor.SR3.CampaignManager;

namespace EvbeTor.Tests.CampaignManager
{
	/// <summary>
	/// Starts the Campaign Manager's MainFrame, and reaches its tree and views the way a user does.
	/// </summary>
	public abstract class CampaignManagerTestBase : ProgramTestBase<MainFrame>
	{
		protected TreeView Tree
		{
			get { return Get<TreeView>(Frame.Tree, "tree"); }
		}

		/// <summary>Inserts a template through Edit > Insert NPC Template and fills in its Main Info tab.</summary>
		protected Control InsertTemplate(string name, string book, string type)
		{
			Click("mimEdit", "miInsertNPCTemplate");
			Control view = ActiveView;
			Find<TextBox>(view, "name").Text = name;
			Choose(view, "book", book);
			Find<TextBox>(view, "type").Text = type;
			Application.DoEvents();
			return view;
		}
	}
}
