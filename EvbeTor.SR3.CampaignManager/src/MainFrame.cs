/*
 * Main window of a campaign editor that keeps one campaign as an XmlDocument plus a namespace
 * manager, shows it in a docked tree tool window, and opens tabbed document windows for NPC
 * templates and item lists. Campaigns enter through ReadCampaign and leave through SaveCampaign,
 * and the New, Close, Open, recent-file and window-closing paths first call CheckForDirty, which
 * may save. Open views write their edits back into the document through ISave before every save
 * and when their window closes, and the Modified flag drives the title bar. Window size, dock
 * layout, recent files and the last open file persist through ApplicationUserConfig: LoadState
 * runs in the constructor, SaveState on closing, and Load reopens the last file.
 */
namespace EvbeTor.SR3.CampaignManager {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Resources;
	using System.Xml;
	using System.IO;
	using System.Windows.Forms;
	using EvbeTor.ReusableCode.Windows;
	using EvbeTor.ReusableCode.AppConfig;
	using EvbeTor.ReusableCode.Forms;
	using EvbeTor.ReusableCode.Util;
	using EvbeTor.SR3.Shared.Tables;
	using EvbeTor.SR3.CampaignManager.Views.ItemListView;
	using EvbeTor.SR3.CampaignManager.Views.NPCTemplateView;
	using EvbeTor.SR3.CampaignManager.Toolbars;
	using ActiproSoftware.DockableWindow;

	/// <summary>
	/// Summary description for MainFrame.
	/// </summary>
	public class MainFrame : Form {
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.MenuItem mimFile;
		private System.Windows.Forms.MenuItem mimHelp;
		private System.Windows.Forms.MenuItem miOpen;
		private System.Windows.Forms.MenuItem miSave;
		private System.Windows.Forms.MenuItem miSaveAs;
		private System.Windows.Forms.MenuItem miSeperator2;
		private System.Windows.Forms.MenuItem miNew;
		private System.Windows.Forms.MenuItem miClose;
		private System.Windows.Forms.MenuItem miSeperator1;
		private System.Windows.Forms.MenuItem mimEdit;
		private System.Windows.Forms.MenuItem miSeperator3;
		private System.Windows.Forms.MenuItem miAbout;
		private System.Windows.Forms.MenuItem mimView;
		private System.Windows.Forms.MenuItem miGroupBy;
		private System.Windows.Forms.MenuItem miGroupByBook;
		private System.Windows.Forms.MenuItem miDeleteItem;
		private System.Windows.Forms.MenuItem miInsertNPCTemplate;
		private System.Windows.Forms.MenuItem miGroupByType;
		private ActiproSoftware.DockableWindow.DWManager dwManager;
		private System.Windows.Forms.ImageList dwManagerImageList;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList documentTypeImageList;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.StatusBarPanel spMainPanel;
		private System.Windows.Forms.StatusBarPanel spArmorCount;
		private System.Windows.Forms.StatusBarPanel spMeleeWeaponCount;
		private System.Windows.Forms.MenuItem miRecentCampaignFiles;
		private System.Windows.Forms.MenuItem miCampaignTree;
		private ActiproSoftware.DockableWindow.DWToolWindow twTreeToolbar;
		private EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig m_config;
		private EvbeTor.ReusableCode.Windows.MRUManager m_mru;
		/// <summary>
		/// Assigned only in Main after the constructor returns, so it is still null while the
		/// constructor runs.
		/// </summary>
		private static MainFrame m_current;
		private XmlDocument m_doc;
		private XmlNamespaceManager m_nsManager;
		private MainToolbar m_tree;
		private int m_meleeWeaponCount;
		private int m_armorCount;
		/// <summary>
		/// Set through Modified, whose setter also refreshes the title.
		/// </summary>
		bool m_modified = false;
		string m_fileName = "";
		/// <summary>
		/// Read by LoadState and opened by MainFrame_Load; empty means nothing is reopened.
		/// </summary>
		string m_lastOpenFile = "";

		const string TreeToolbarName = "Campaign";

		/// <summary>
		/// Order matters here: the tree control and its tool window must exist before LoadState
		/// reads the dock layout and before ResetCampaign calls m_tree, and m_config and m_mru must
		/// exist before LoadState reads them.
		/// </summary>
		public MainFrame() {
			InitializeComponent();

			if (!DesignMode) {
				dwManager.ClearLayout();
				m_tree=new MainToolbar();
				twTreeToolbar = dwManager.CreateToolWindow(TreeToolbarName,TreeToolbarName,0,m_tree);
				twTreeToolbar.DockTo(dwManager, DockStyle.Left, new Size(200, 300));
				twTreeToolbar.Activate();

				//Used to record any state or changes to the layout through the config system
				m_config = new EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig();
		
				m_mru = new MRUManager(miRecentCampaignFiles, new System.EventHandler(miRecentCampaign_Click));
				// The size read here was saved after the first show's font scaling, so it is not
				// scaled again (Mono's font differs from the designer's 5x13 base).
				this.AutoScale = false;
				LoadState();

				ResetCampaign();
				
				UpdateTitle();
			}
		}

		protected virtual string WindowStateConfigLocation {
			get { return "Settings/MainFrame"; }
		}

		///<summary>
		///Used to store and retrieve key-value pairs.
		///</summary>
		public virtual EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig Config {
			get { return m_config;}
		}

		protected MRUManager MRU {
			get { return m_mru; }
		}

		public static MainFrame Current {
			get { return m_current;}
		}


		private void LoadSizeAndLocation() {
			if (DesignMode)
				return;
			this.WindowState = (FormWindowState) Config.ReadProfileInt(WindowStateConfigLocation, "windowState", (int)FormWindowState.Normal);
			this.Width = Config.ReadProfileInt(WindowStateConfigLocation, "width", 800);
			this.Height = Config.ReadProfileInt(WindowStateConfigLocation, "height", 600);
			// -32000 is the default when no position was saved; it fails the check below, so the
			// window is centered, while a saved x=120, y=-50 passes and is placed manually.
			Point p = new System.Drawing.Point(Config.ReadProfileInt(WindowStateConfigLocation, "x", -32000), Config.ReadProfileInt(WindowStateConfigLocation, "y", -32000));
			if (p.X >= -100 && p.Y >= -100) {
				this.SetDesktopLocation(p.X, p.Y);
				this.StartPosition = FormStartPosition.Manual;
			}
			else
				this.StartPosition = FormStartPosition.CenterScreen;
		}

		///<summary>
		///Loads any state information throug the config system. Override this
		///if you want to load additional state information.
		///</summary>
		protected virtual void LoadState() {
			if (DesignMode)
				return;
			LoadSizeAndLocation();
			// The recent-files menu is rebuilt from the single string that SaveState wrote with
			// CreateMRUString.
			m_mru.ParseMRU(m_config.ReadProfileString("Settings/MRU", "RecentCampaigns", ""));
			m_config.ReadProfile("LayoutManager", this.dwManager);
			m_lastOpenFile = m_config.ReadProfileString("Settings", "LastOpenFile", "");
		}

		///<summary>
		///Saves any state information throug the config system. Override this
		///if you want to save additional state information.
		///</summary>
		protected virtual void SaveState() {
			if (DesignMode)
				return;
			// A minimized window is stored as Normal so the next start is not minimized.
			Config.WriteProfile(WindowStateConfigLocation, "windowState", (int) ((WindowState == FormWindowState.Minimized)?FormWindowState.Normal:WindowState));
			// Bounds are written only in the Normal state, so a maximized window keeps the restore
			// bounds of its last normal session.
			if (WindowState == FormWindowState.Normal) {
				Config.WriteProfile(WindowStateConfigLocation, "width", Width);
				Config.WriteProfile(WindowStateConfigLocation, "height", Height);
				Config.WriteProfile(WindowStateConfigLocation, "x", DesktopLocation.X);
				Config.WriteProfile(WindowStateConfigLocation, "y", DesktopLocation.Y);
			}

			m_config.WriteProfile("LayoutManager", this.dwManager);
			m_config.WriteProfile("Settings/MRU", "RecentCampaigns", m_mru.CreateMRUString());
			// After New or Close FileName is empty, so nothing is reopened on the next start.
			m_config.WriteProfile("Settings", "LastOpenFile", FileName);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainFrame));
			this.miClose = new System.Windows.Forms.MenuItem();
			this.miSaveAs = new System.Windows.Forms.MenuItem();
			this.miAbout = new System.Windows.Forms.MenuItem();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.spMainPanel = new System.Windows.Forms.StatusBarPanel();
			this.spMeleeWeaponCount = new System.Windows.Forms.StatusBarPanel();
			this.spArmorCount = new System.Windows.Forms.StatusBarPanel();
			this.miGroupByBook = new System.Windows.Forms.MenuItem();
			this.miNew = new System.Windows.Forms.MenuItem();
			this.miGroupBy = new System.Windows.Forms.MenuItem();
			this.miGroupByType = new System.Windows.Forms.MenuItem();
			this.mimFile = new System.Windows.Forms.MenuItem();
			this.miOpen = new System.Windows.Forms.MenuItem();
			this.miSeperator1 = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.miSeperator2 = new System.Windows.Forms.MenuItem();
			this.miRecentCampaignFiles = new System.Windows.Forms.MenuItem();
			this.miSeperator3 = new System.Windows.Forms.MenuItem();
			this.mimHelp = new System.Windows.Forms.MenuItem();
			this.mimView = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miCampaignTree = new System.Windows.Forms.MenuItem();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.mimEdit = new System.Windows.Forms.MenuItem();
			this.miDeleteItem = new System.Windows.Forms.MenuItem();
			this.miInsertNPCTemplate = new System.Windows.Forms.MenuItem();
			this.dwManager = new ActiproSoftware.DockableWindow.DWManager();
			this.dwManagerImageList = new System.Windows.Forms.ImageList(this.components);
			this.documentTypeImageList = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.spMainPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spMeleeWeaponCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spArmorCount)).BeginInit();
			this.SuspendLayout();
			// 
			// miClose
			// 
			this.miClose.Index = 2;
			this.miClose.Text = "&Close";
			this.miClose.Click += new System.EventHandler(this.miClose_Click);
			// 
			// miSaveAs
			// 
			this.miSaveAs.Index = 5;
			this.miSaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.miSaveAs.Text = "Save &as...";
			this.miSaveAs.Click += new System.EventHandler(this.miSaveAs_Click);
			// 
			// miAbout
			// 
			this.miAbout.Index = 0;
			this.miAbout.Text = "&About Campaign Manager...";
			this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 327);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.spMainPanel,
            this.spMeleeWeaponCount,
            this.spArmorCount});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(576, 20);
			this.statusBar.TabIndex = 0;
			// 
			// spMainPanel
			// 
			this.spMainPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.spMainPanel.Width = 540;
			// 
			// spMeleeWeaponCount
			// 
			this.spMeleeWeaponCount.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.spMeleeWeaponCount.Width = 10;
			// 
			// spArmorCount
			// 
			this.spArmorCount.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.spArmorCount.Width = 10;
			// 
			// miGroupByBook
			// 
			this.miGroupByBook.Checked = true;
			this.miGroupByBook.Index = 0;
			this.miGroupByBook.Shortcut = System.Windows.Forms.Shortcut.CtrlB;
			this.miGroupByBook.Text = "&Book";
			this.miGroupByBook.Click += new System.EventHandler(this.miGroupByBook_Click);
			// 
			// miNew
			// 
			this.miNew.Index = 0;
			this.miNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.miNew.Text = "&New";
			this.miNew.Click += new System.EventHandler(this.miNew_Click);
			// 
			// miGroupBy
			// 
			this.miGroupBy.Index = 0;
			this.miGroupBy.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miGroupByBook,
            this.miGroupByType});
			this.miGroupBy.Text = "&Group by";
			// 
			// miGroupByType
			// 
			this.miGroupByType.Checked = true;
			this.miGroupByType.Index = 1;
			this.miGroupByType.Text = "&Type";
			this.miGroupByType.Click += new System.EventHandler(this.miGroupByType_Click);
			// 
			// mimFile
			// 
			this.mimFile.Index = 0;
			this.mimFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miNew,
            this.miOpen,
            this.miClose,
            this.miSeperator1,
            this.miSave,
            this.miSaveAs,
            this.miSeperator2,
            this.miRecentCampaignFiles});
			this.mimFile.Text = "&File";
			// 
			// miOpen
			// 
			this.miOpen.Index = 1;
			this.miOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.miOpen.Text = "&Open...";
			this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
			// 
			// miSeperator1
			// 
			this.miSeperator1.Index = 3;
			this.miSeperator1.Text = "-";
			// 
			// miSave
			// 
			this.miSave.Index = 4;
			this.miSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.miSave.Text = "&Save";
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			// 
			// miSeperator2
			// 
			this.miSeperator2.Index = 6;
			this.miSeperator2.Text = "-";
			// 
			// miRecentCampaignFiles
			// 
			this.miRecentCampaignFiles.Index = 7;
			this.miRecentCampaignFiles.Text = "&Recent Campaign Files";
			// 
			// miSeperator3
			// 
			this.miSeperator3.Index = 1;
			this.miSeperator3.Text = "-";
			// 
			// mimHelp
			// 
			this.mimHelp.Index = 3;
			this.mimHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miAbout});
			this.mimHelp.Text = "&Help";
			// 
			// mimView
			// 
			this.mimView.Index = 2;
			this.mimView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miGroupBy,
            this.menuItem1,
            this.miCampaignTree});
			this.mimView.Text = "&View";
			this.mimView.Popup += new System.EventHandler(this.mimView_Popup);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// miCampaignTree
			// 
			this.miCampaignTree.Index = 2;
			this.miCampaignTree.Text = "Campaign &Tree";
			this.miCampaignTree.Click += new System.EventHandler(this.miCampaignTree_Click);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mimFile,
            this.mimEdit,
            this.mimView,
            this.mimHelp});
			// 
			// mimEdit
			// 
			this.mimEdit.Index = 1;
			this.mimEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miInsertNPCTemplate,
            this.miSeperator3,
            this.miDeleteItem});
			this.mimEdit.Text = "&Edit";
			this.mimEdit.Popup += new System.EventHandler(this.mimEdit_Popup);
			// 
			// miInsertNPCTemplate
			// 
			this.miInsertNPCTemplate.Index = 0;
			this.miInsertNPCTemplate.Text = "Insert &NPC Template";
			this.miInsertNPCTemplate.Click += new System.EventHandler(this.miInsertNPCTemplate_Click);
			// 
			// miDeleteItem
			// 
			this.miDeleteItem.Index = 2;
			this.miDeleteItem.Text = "&Delete Item...";
			this.miDeleteItem.Click += new System.EventHandler(this.miDeleteItem_Click);
			// 
			// dwManager
			// 
			this.dwManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dwManager.ImageList = this.dwManagerImageList;
			this.dwManager.MaximumDocumentAreaTabLength = 400;
			this.dwManager.Name = "dwManager";
			this.dwManager.Size = new System.Drawing.Size(576, 327);
			this.dwManager.TabIndex = 1;
			this.dwManager.Text = "dwManager";
			this.dwManager.DocumentWindowClosing += new ActiproSoftware.DockableWindow.DWDocumentWindowEventHandler(this.dwManager_DocumentWindowClosing);
			this.dwManager.LayoutLoaded += new System.EventHandler(this.dwManager_LayoutLoaded);
			this.dwManager.ActiveDocumentChanged += new System.EventHandler(this.dwManager_ActiveDocumentChanged);
			// 
			// dwManagerImageList
			// 
			this.dwManagerImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.dwManagerImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.dwManagerImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("dwManagerImageList.ImageStream")));
			this.dwManagerImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// documentTypeImageList
			// 
			this.documentTypeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.documentTypeImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.documentTypeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("documentTypeImageList.ImageStream")));
			this.documentTypeImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// MainFrame
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(576, 347);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.dwManager,
            this.statusBar});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.Name = "MainFrame";
			this.Text = "Campaign Manager";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainFrame_Closing);
			this.Load += new System.EventHandler(this.MainFrame_Load);
			((System.ComponentModel.ISupportInitialize)(this.spMainPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spMeleeWeaponCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spArmorCount)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Views are flushed into the document before base.OnClosing raises Closing, so the save
		/// prompt in MainFrame_Closing sees their edits; layout and settings are written here even
		/// if that handler then cancels the close.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e) {
			if (!DesignMode) {
				SaveViews();
				SaveState();
				m_config.SaveAppState();
			}
			base.OnClosing (e);
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() {
			// Stored before Run so that Current is available to other classes while the form is
			// running.
			m_current = new MainFrame();
			System.Windows.Forms.Application.Run (Current);
		}
		public bool Modified {
			get {return m_modified;}
			set {m_modified=value; UpdateTitle();}
		}
		/// <summary>
		/// For example, with FileName "camp.sr3cm" and unsaved changes the title becomes "Campaign
		/// Manager - camp.sr3cm *".
		/// </summary>
		public void UpdateTitle() {
			string title="Campaign Manager";
			if (FileName.Length>0)
				title=title+" - "+FileName;
			if (Modified)
				title+=" *";
			Text=title;

		}
		public string FileName {
			get {return m_fileName;}
			// Setting this does not refresh the title; callers set Modified afterwards, which
			// does.
			set {m_fileName=value;}
		}

		public XmlDocument Document {
			get {return m_doc;}
		}
		public XmlNamespaceManager NSManager {
			get {return m_nsManager;}
		}

		/// <summary>
		/// The MRU manager turns the displayed menu text back into the file path before it is
		/// opened.
		/// </summary>
		private void miRecentCampaign_Click(object sender, System.EventArgs e) {
			if (CheckForDirty())
				ReadCampaign(m_mru.GetRealMenuText(((MenuItem)sender).Text));
		}

		private void ResetCampaign() {
			// Closing a view saves it into the old document and re-shows it in the tree, so the
			// views are closed before the tree is reset.
			foreach (DWDocumentWindow obj in this.dwManager.Documents)
				obj.Close();
			// Cleared before Modified is set so the refreshed title shows no file name.
			FileName="";
			m_tree.ResetCampaign();
			Modified=false;

			m_doc=new XmlDocument();
			// The root element reuses the tool window name "Campaign" as its local name, in the
			// SR3 namespace with the SR3 prefix.
			XmlElement node=m_doc.CreateElement(EvbeTor.SR3.Shared.Tables.TableHelpers.SR3Prefix, TreeToolbarName, EvbeTor.SR3.Shared.Tables.TableHelpers.SR3Namespace);
			m_doc.AppendChild(node);
			// Declares the main namespace as the default namespace on the root, beside the SR3
			// prefix.
			m_doc.DocumentElement.SetAttribute("xmlns",EvbeTor.SR3.Shared.Tables.TableHelpers.MainNamespace);
			XmlElement world=m_doc.CreateElement(EvbeTor.SR3.Shared.Tables.TableHelpers.SR3Prefix, "World", EvbeTor.SR3.Shared.Tables.TableHelpers.SR3Namespace);
			node.AppendChild(world);
			XmlElement NPCTemplates=m_doc.CreateElement(EvbeTor.SR3.Shared.Tables.TableHelpers.SR3Prefix, "NPCTemplates", EvbeTor.SR3.Shared.Tables.TableHelpers.SR3Namespace);
			node.AppendChild(NPCTemplates);
			m_nsManager = new XmlNamespaceManager(m_doc.NameTable);
			// Maps the SR3 prefix to the namespace URI declared on the root, for XPath queries
			// against this document.
			m_nsManager.AddNamespace(TableHelpers.SR3Prefix, m_doc.DocumentElement.GetNamespaceOfPrefix(TableHelpers.SR3Prefix));

			// Also rewrites both status bar panels, for example to "0 Melee Weapons" and "0
			// Armors".
			MeleeWeaponCount=ArmorCount=0;
		}

		private void ReadCampaign(string fileName) {
			XmlDocument doc=new XmlDocument();
			// No resolver is set, so external references in the file, such as a DTD, are not
			// fetched during Load.
			doc.XmlResolver=null;
			// A missing or unreadable file is reported and leaves the open campaign as it is.
			try {
				doc.Load(fileName);
			}
			catch (Exception ex) {
				MessageBox.Show(this, ex.Message, "Open", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Views are closed here, saving into the old document, before that document is
			// replaced.
			ResetCampaign();
			FileName=fileName;
			// Added to the recent list only after the file has loaded.
			m_mru.AddMRUItem(FileName);
			m_doc=doc;
			m_nsManager = new XmlNamespaceManager(m_doc.NameTable);
			// The manager is rebuilt from the loaded root, since the one made by ResetCampaign
			// belongs to the discarded document's name table.
			m_nsManager.AddNamespace(TableHelpers.SR3Prefix, m_doc.DocumentElement.GetNamespaceOfPrefix(TableHelpers.SR3Prefix));
			// The tree is built only after m_doc and m_nsManager point at the loaded file.
			m_tree.ReadCampaign();
			Modified=false;
		}

		///<summary>The tree toolbar</summary>
		public EvbeTor.SR3.CampaignManager.Toolbars.MainToolbar Tree {
			get { return this.m_tree; }
		}

		/// <summary>
		/// Only hosted controls that implement ISave are asked to write their data back into m_doc.
		/// </summary>
		private void SaveViews() {
			// Save all the data in all the windows
			foreach (DWDocumentWindow obj in this.dwManager.Documents)
				if (obj.Child is ISave)
					((ISave) obj.Child).Save();
		}
		/// <summary>
		/// The XmlTextWriter is disposed by the using block, and Modified is cleared only if
		/// writing succeeds without an exception.
		/// </summary>
		private void SaveCampaign(string fileName) {
			SaveViews();
			using (XmlTextWriter xtw=new XmlTextWriter(fileName, System.Text.Encoding.UTF8)) {
				xtw.Formatting = Formatting.Indented;
				m_doc.Save(xtw);
			}
			Modified=false;
		}

		/// <summary>
		/// Returns true when the caller may discard the open campaign: no unsaved changes, No, or
		/// Yes with a completed save; Cancel returns false.
		/// </summary>
		private bool CheckForDirty() {
			if (Modified) {
				DialogResult result = MessageBox.Show(this, "Do you want to save the current campaign file?", "Confirm Save Dirty", MessageBoxButtons.YesNoCancel);
				if (result == DialogResult.Yes) {
					// With Yes, this saves, going through Save As when there is no file name yet,
					// and the caller goes on only once it is saved (Save As may be cancelled).
					miSave_Click(miSave, new EventArgs());
					return !Modified;
				}
				else if (result == DialogResult.No)
					return true;
				else
					return false;
			}
			return true;
		}

		private void miNew_Click(object sender, System.EventArgs e) {
			if (CheckForDirty())
				ResetCampaign();
		}
		private void miClose_Click(object sender, System.EventArgs e) {
			if (CheckForDirty())
				ResetCampaign();
		}

		/// <summary>
		/// Without a file name the save goes through Save As, whose cancellation leaves Modified
		/// set.
		/// </summary>
		private void miSave_Click(object sender, System.EventArgs e) {
			if (FileName.Length==0)
				miSaveAs_Click(miSaveAs, e);
			else
				SaveCampaign(FileName);
		}

		private void miOpen_Click(object sender, System.EventArgs e) {
			if (CheckForDirty()) {
				OpenFileDialog fd=new OpenFileDialog();
				fd.AddExtension=true;
				fd.CheckPathExists=true;
				fd.CheckFileExists=true;
				fd.DefaultExt="sr3cm";
				fd.RestoreDirectory=true;
				fd.Filter="Shadowrun Campaign Files (*.sr3cm)|*.sr3cm";
				// CheckFileExists makes the dialog reject names that do not exist before
				// ReadCampaign sees them.
				if (fd.ShowDialog()==DialogResult.OK)
					ReadCampaign(fd.FileName);
			}
		}

		private void miSaveAs_Click(object sender, System.EventArgs e) {
			SaveFileDialog fd=new SaveFileDialog();
			fd.AddExtension=true;
			fd.CheckPathExists=true;
			fd.CreatePrompt=false;
			fd.DefaultExt="sr3cm";
			fd.OverwritePrompt=true;
			fd.RestoreDirectory=true;
			fd.Filter="Shadowrun Campaign Files (*.sr3cm)|*.sr3cm";
			// FileName is set before saving, so a failed write still leaves the new name in place.
			if (fd.ShowDialog()==DialogResult.OK) {
				FileName = fd.FileName;
				SaveCampaign(m_fileName);
				// Recorded in the recent list only after SaveCampaign returns.
				m_mru.AddMRUItem(FileName);
			}
		}

		/// <summary>
		/// Activates an already open window whose control reports IsSame for this tree node;
		/// otherwise it opens a new view.
		/// </summary>
		public void DoubleClickOnNode(XmlElement node, TreeNode treeNode) {
			foreach (DWDocumentWindow obj in this.dwManager.Documents)
				if (obj.Child is TreeNodeUserControl && ((TreeNodeUserControl) obj.Child).IsSame(treeNode)) {
					obj.Activate();
					return;
				}

			CreateNewView(node, treeNode);
		}

		private void CreateNewView(XmlElement node, TreeNode treeNode) {
			// Name includes the prefix, so only an element written with the SR3 prefix and local
			// name NPCTemplate gets a view; any other node opens nothing.
			if (node.Name.Equals (TableHelpers.SR3Prefix + ":NPCTemplate")) {
				NPCTemplateView view = new NPCTemplateView(node, treeNode);
				DWDocumentWindow tabDoc = this.dwManager.CreateDocumentWindow(view.Text,view.Text,0,view);
				// Edits in the view mark the whole campaign as modified.
				view.Modified += new EventHandler(ViewModified);
				view.TextChanged += new System.EventHandler(View_TextChanged);
				tabDoc.Activate();
				tabDoc.Text = view.Text;
			}
		}
	
		/// <summary>
		/// Finds the window hosting the control whose text changed and copies that text to its tab.
		/// </summary>
		private void View_TextChanged(object sender, EventArgs e) {
			foreach (DWDocumentWindow tabDoc in this.dwManager.Documents)
				if (tabDoc.Child.Equals(sender))
					tabDoc.Text=tabDoc.Child.Text;
		}
		private void ViewModified(object sender, EventArgs e) {
			Modified=true;
		}

		/// <summary>
		/// Cancels the close when the user cancels the save prompt or the Save As dialog.
		/// </summary>
		private void MainFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (!DesignMode)
				e.Cancel = !CheckForDirty();
		}

		/// <summary>
		/// A last file that no longer loads is reported by ReadCampaign and the empty campaign
		/// stays open.
		/// </summary>
		private void MainFrame_Load(object sender, System.EventArgs e) {
			if (!DesignMode && m_lastOpenFile.Length>0)
				ReadCampaign(m_lastOpenFile);
		}

		public void ReshowNPCTemplate(XmlNode node, string newName, string newBook, string newType, NPCTemplateView view) {
			m_tree.ShowNode(node, newName, newBook, newType, true, view, ViewType.NPCTemplateView, true);
		}

		private void mimEdit_Popup(object sender, System.EventArgs e) {
			// Delete is enabled only when the tree reports a deletable node selected.
			miDeleteItem.Enabled = m_tree.SelectedDeletableNode;
		}

		private XmlDocument m_mainTables = null;
		/// <summary>
		/// The main tables are loaded on first access and cached for the life of the form.
		/// </summary>
		public XmlDocument MainTables {
			get {
				if (m_mainTables==null)
					m_mainTables = EvbeTor.SR3.Shared.Tables.TableHelpers.LoadMainTables();
				return m_mainTables;
			}
		}

		/// <summary>
		/// Both grouping options start checked in the designer.
		/// </summary>
		public bool GroupByBook {
			get {return this.miGroupByBook.Checked;}
		}
		public bool GroupByType {
			get {return this.miGroupByType.Checked;}
		}

		/// <summary>
		/// The tree is rebuilt after each toggle so it reflects the new grouping choice.
		/// </summary>
		private void miGroupByBook_Click(object sender, System.EventArgs e) {
			miGroupByBook.Checked = !miGroupByBook.Checked;
			m_tree.RereadTree();
		}

		private void miDeleteItem_Click(object sender, System.EventArgs e) {
			m_tree.DeleteSelectedItem();
		}

		private void miAbout_Click(object sender, System.EventArgs e) {
			About about = new EvbeTor.ReusableCode.Forms.About();
			about.Icon = this.Icon;
			about.DisplayImage = this.Icon.ToBitmap();
			about.ShowDialog(this);
			about.Dispose();
		}

		private void miGroupByType_Click(object sender, System.EventArgs e) {
			miGroupByType.Checked = !miGroupByType.Checked;
			m_tree.RereadTree();
		}

		/// <summary>
		/// Re-points twTreeToolbar at the tool window named TreeToolbarName in the layout just
		/// loaded, so later Hide, Activate and Visible calls act on it.
		/// </summary>
		private void dwManager_LayoutLoaded(object sender, System.EventArgs e) {
			twTreeToolbar = this.dwManager.ToolWindows[this.dwManager.ToolWindows.IndexOf(TreeToolbarName)];
		}

		/// <summary>
		/// The check mark mirrors the tool window's visibility each time the menu opens.
		/// </summary>
		private void mimView_Popup(object sender, System.EventArgs e) {
			miCampaignTree.Checked = twTreeToolbar.Visible;
		}

		public int MeleeWeaponCount {
			get {return m_meleeWeaponCount;}
			set {
				m_meleeWeaponCount=value; 
				// For example, 1 gives "1 Melee Weapon" and 3 gives "3 Melee Weapons".
				spMeleeWeaponCount.Text = m_meleeWeaponCount.ToString() + " Melee Weapon" + (m_meleeWeaponCount==1?"":"s");
			}
		}

		public int ArmorCount {
			get {return m_armorCount;}
			set {
				m_armorCount=value; 
				// For example, 0 gives "0 Armors" and 1 gives "1 Armor".
				spArmorCount.Text = m_armorCount.ToString() + " Armor" + (m_armorCount==1?"":"s");
			}
		}

		/// <summary>
		/// A closing window writes its data into m_doc first, so edits survive closing a tab.
		/// </summary>
		private void dwManager_DocumentWindowClosing(object sender, ActiproSoftware.DockableWindow.DWDocumentWindowEventArgs e) {
			if (e.DocumentWindow.Child is ISave)
				((ISave) e.DocumentWindow.Child).Save();
		}

		/// <summary>
		/// Keeps the tree selection in step with the active tab; windows whose child is not a
		/// TreeNodeUserControl are ignored.
		/// </summary>
		private void dwManager_ActiveDocumentChanged(object sender, System.EventArgs e) {
			if (this.dwManager.ActiveDocument!=null) {
				Control child = this.dwManager.ActiveDocument.Child;
				if (child is TreeNodeUserControl)
					this.Tree.ActivateView((TreeNodeUserControl) child);
			}
		}

		public void DoubleClickOnListView(TreeNode treeNode) {
			foreach (DWDocumentWindow obj in this.dwManager.Documents)
				if (obj.Child is TreeNodeUserControl && ((TreeNodeUserControl) obj.Child).IsSame(treeNode)) {
					obj.Activate();
					return;
				}

			CreateNewListView(treeNode);
		}
		
		/// <summary>
		/// List views subscribe only to TextChanged, not to Modified, so they never set the
		/// campaign's modified flag.
		/// </summary>
		private void CreateNewListView(TreeNode treeNode) {
			ItemListView view = new ItemListView(treeNode);

			DWDocumentWindow tabDoc = this.dwManager.CreateDocumentWindow(view.Text,view.Text,0,view);
			view.TextChanged += new System.EventHandler(View_TextChanged);
			tabDoc.Activate();
			tabDoc.Text = view.Text;
		}

		/// <summary>
		/// Checked reflects visibility, set in mimView_Popup, so this hides a visible tree and
		/// shows a hidden one.
		/// </summary>
		private void miCampaignTree_Click(object sender, System.EventArgs e) {
			if (this.miCampaignTree.Checked)
				this.twTreeToolbar.Hide();
			else
				this.twTreeToolbar.Activate();
		}

		private void miInsertNPCTemplate_Click(object sender, System.EventArgs e) {
			XmlElement node = m_doc.CreateElement(TableHelpers.SR3Prefix, "NPCTemplate", TableHelpers.SR3Namespace);
			// The lookup uses TableHelpers.NSManager rather than this document's m_nsManager; a
			// missing NPCTemplates element is created below.
			XmlElement NPCTemplates = (XmlElement) m_doc.DocumentElement.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":NPCTemplates", TableHelpers.NSManager);
			if (NPCTemplates==null) {
				NPCTemplates = m_doc.CreateElement(TableHelpers.SR3Prefix, "NPCTemplates", TableHelpers.SR3Namespace);
				m_doc.DocumentElement.AppendChild(NPCTemplates);
			}
			NPCTemplates.AppendChild(node);
			// The new template has no tree node yet, so its view is opened with a null tree node.
			CreateNewView(node, null);
			Modified=true;
		}
	}
}
