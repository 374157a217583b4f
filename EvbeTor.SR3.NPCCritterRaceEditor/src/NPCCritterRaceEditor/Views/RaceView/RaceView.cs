using System;
using System.Xml;
using System.Windows.Forms;

using ActiproSoftware.TabStripPanel;

using EvbeTor.ReusableCode.Forms;
using EvbeTor.ReusableCode.TabStrip;
using EvbeTor.ReusableCode.Util;

namespace EvbeTor.SR3.NPCCritterRaceEditor.Views.RaceView
{
	/// <summary>
	/// Editor for one race element. It hosts the race info tab, tracks unsaved changes and keeps
	/// the title and the main window entry in sync.
	/// </summary>
	public class RaceView : TreeNodeUserControl, ISave
	{
		public const string RaceVersion = "1";

		private EvbeTor.ReusableCode.TabStrip.TabStripItemManager tabStripItemManager;
		// tabs
		RaceInfoTab m_rit;

		private System.Xml.XmlElement m_node;

		// non-UI members
		private bool m_modified = false;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RaceView(System.Xml.XmlNode node, System.Windows.Forms.TreeNode treeNode)
		{
			InitializeComponent();

			m_node = (XmlElement) node;
			TreeNode = (PropertyTreeNode) treeNode;
			m_modified = false;

			this.Text = "Race View";
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabStripItemManager = new EvbeTor.ReusableCode.TabStrip.TabStripItemManager();
			this.SuspendLayout();
			// 
			// tabStripItemManager
			// 
			this.tabStripItemManager.Alignment = ActiproSoftware.TabStripPanel.TabStripPanelAlignment.Top;
			this.tabStripItemManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabStripItemManager.Name = "tabStripItemManager";
			this.tabStripItemManager.SelectedIndex = -1;
			this.tabStripItemManager.Size = new System.Drawing.Size(496, 640);
			this.tabStripItemManager.TabIndex = 0;
			this.tabStripItemManager.TabStyle = EvbeTor.ReusableCode.TabStrip.TabStripItemManagerStyle.MsWord;
			// 
			// RaceView
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabStripItemManager});
			this.Name = "RaceView";
			this.Size = new System.Drawing.Size(496, 640);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// When nothing is dirty this does nothing. Otherwise the format version is stamped, every
		/// tab saves into the race node and the main window re-files the race under its name and
		/// book.
		/// </summary>
		public void Save()
		{
			if (m_modified)
			{
				m_node.SetAttribute("version", RaceVersion);
				foreach (TabStripPanelItem item in tabStripItemManager.Items)
				{
					if (item.BoundControl is ISave)
						((ISave) item.BoundControl).Save();
				}
				m_modified = false;
				UpdateText();
				MainFrame.Current.ReshowRace(m_node, m_rit.RaceName, m_rit.RaceBook, "", this);
			}
		}

		/// <summary>
		/// The tab is built here rather than in the constructor; m_rit must exist before
		/// UpdateText, which reads RaceName from it.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			m_rit = new RaceInfoTab(m_node, this);
			m_rit.Text = "Race Info";
			m_rit.Modified += new EventHandler(OnTabModified);
			this.tabStripItemManager.AddTab(m_rit, true);

			UpdateText();
			MainFrame.Current.ReshowRace(m_node, m_rit.RaceName, m_rit.RaceBook, "", this);
		}

		#region Event processing code
		public event EventHandler Modified;

		protected virtual void OnModified(EventArgs args)
		{
			// The flag is set before handlers run and the title is refreshed after, so listeners
			// and the title both see the dirty state.
			m_modified = true;

			EventHandler handler = Modified;
			if (handler != null)
				handler(this, args);
			UpdateText();
		} // OnModified

		protected virtual void SetModified()
		{
			OnModified(new EventArgs());
		} // SetModified

		private void OnTabModified(object sender, EventArgs args)
		{
			SetModified();
		} // OnTabModified
		#endregion

		#region Accessors
		/// <summary>
		/// The title is the race name, plus "*" while unsaved. It is reassigned only when
		/// different, to avoid needless TextChanged events.
		/// </summary>
		private void UpdateText()
		{
			string text = m_rit.RaceName;
			if (m_modified)
				text += "*";
			if (!this.Text.Equals(text))
				this.Text = text;
		} // UpdateText
		#endregion
	}
}
