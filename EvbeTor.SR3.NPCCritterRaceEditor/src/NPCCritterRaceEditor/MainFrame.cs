/*
 * Main window of an editor for an XML file of NPC, critter and race templates. It owns the
 * in-memory XmlDocument and its namespace manager, a tree tool window docked on the left, and
 * document windows that each edit one element or show a list. File commands run CheckForDirty
 * before ResetFile or ReadFile replace the document. Views report edits through their Modified
 * events, which raise the frame's Modified flag and update the title, and their Save is called
 * before each file write and whenever a view window closes. Window bounds, layout, recent files,
 * the last open file and grouping are read from user config at construction and written back on
 * closing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EvbeTor.SR3.NPCCritterRaceEditor.Views.ItemListView;
using ActiproSoftware.DockableWindow;
using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Forms;
using EvbeTor.ReusableCode.Util;
using EvbeTor.ReusableCode.Windows;
using EvbeTor.SR3.Shared.Tables;
using EvbeTor.SR3.NPCCritterRaceEditor.Toolbars;
using System.Xml;
using EvbeTor.SR3.NPCCritterRaceEditor.Views.NPCView;
using EvbeTor.SR3.NPCCritterRaceEditor.Views.CritterView;
using EvbeTor.SR3.NPCCritterRaceEditor.Views.RaceView;
using System.IO;

namespace EvbeTor.SR3.NPCCritterRaceEditor
{
	public class MainFrame : System.Windows.Forms.Form
	{
		/// <summary>
		/// Serves as both the key and the title of the tree tool window when the constructor
		/// creates it, and as the key dwManager_LayoutLoaded looks up after a layout loads, so both
		/// uses must agree.
		/// </summary>
		private const string TreeToolbarName = "NPCs, Critters, and Races";

		#region Private Member Variables

		#region UserInterface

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
		/// <summary>
		/// Docking host for the tree tool window and every document window; its Documents
		/// collection is what SaveViews, ResetFile and the open-view lookups walk.
		/// </summary>
		private DWManager dwManager;
		private System.Windows.Forms.ImageList dwManagerImageList;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusBarPanel spMainPanel;
		private System.Windows.Forms.MenuItem miRecentFiles;
		private System.Windows.Forms.MenuItem miMainTree;
		private System.Windows.Forms.ImageList documentTypeImageList;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.StatusBarPanel spNPCCount;
		private System.Windows.Forms.StatusBarPanel spCritterCount;
		private System.Windows.Forms.MenuItem miInsertNPC;
		private System.Windows.Forms.StatusBarPanel spRaceCount;
		private System.Windows.Forms.MenuItem miInsertRace;
		/// <summary>
		/// Reassigned by dwManager_LayoutLoaded to the window the loaded layout holds under
		/// TreeToolbarName; mimView_Popup and miMainTree_Click act on whichever instance it holds.
		/// </summary>
		private DWToolWindow twTreeToolbar;

		#endregion //UserInterface

		private ApplicationUserConfig m_config;
		private MRUManager m_mru;
		/// <summary>
		/// Assigned in Main only after the constructor returns, so Current is null while the
		/// constructor runs.
		/// </summary>
		private static MainFrame m_current;

		#endregion //Private Member Variables

		public MainFrame()
		{
			InitializeComponent();
			if (!DesignMode)
			{
				dwManager.ClearLayout();
				m_tree = new MainToolbar();
				twTreeToolbar = dwManager.CreateToolWindow(TreeToolbarName, TreeToolbarName, 0, m_tree);
				twTreeToolbar.DockTo(dwManager, DockStyle.Left, new System.Drawing.Size(200, 300));
				twTreeToolbar.Activate();

				m_config = new ApplicationUserConfig();
				m_mru = new MRUManager(miRecentFiles, new System.EventHandler(this.miRecentFile_Click));

				// LoadState needs m_config and m_mru, and loading the layout raises LayoutLoaded,
				// which looks up the tree tool window, so that window and these objects must exist
				// first.
				// The size read here was saved after the first show's font scaling, so it is not
				// scaled again (Mono's font differs from the designer's 5x13 base).
				this.AutoScale = false;
				LoadState();
                // Builds an empty document so m_doc and m_nsManager are set before any menu
                // handler runs; MainFrame_Load may replace it with the last open file.
                ResetFile();
				UpdateTitle();
			}
		}

		/// <summary>
		/// Being virtual, a derived form can change the config section that both
		/// LoadSizeAndLocation and SaveState use.
		/// </summary>
		protected virtual string WindowStateConfigLocation {get{return "Settings/MainFrame";}}
		public virtual ApplicationUserConfig Config {get{return this.m_config;}}
		protected MRUManager MRU {get{return this.m_mru;}}
		public static MainFrame Current {get{return m_current;}}

		private void LoadSizeAndLocation()
		{
			if (DesignMode) return;
			
			WindowState = (FormWindowState)Config.ReadProfileInt( WindowStateConfigLocation, "windowState", (int)FormWindowState.Normal );
			Width = Config.ReadProfileInt( WindowStateConfigLocation, "width", 800 );
			Height = Config.ReadProfileInt( WindowStateConfigLocation, "height", 600 );
			// The default of -32000 marks a missing saved position.
			System.Drawing.Point p = new System.Drawing.Point( Config.ReadProfileInt( WindowStateConfigLocation, "x", -32000), Config.ReadProfileInt( WindowStateConfigLocation, "y", -32000 ));
			// Positions slightly off screen are accepted, while the default is not: saved (-8, 20)
			// is placed manually, and unsaved (-32000, -32000) falls to CenterScreen.
			if (p.X >= -100 && p.Y >= -100)
			{
				this.SetDesktopLocation( p.X, p.Y );
				// Manual start position keeps the location just set when the form is first shown.
				StartPosition = FormStartPosition.Manual;
			} else StartPosition = FormStartPosition.CenterScreen;
		}
		protected virtual void LoadState()
		{
			if (DesignMode) return;
			
			LoadSizeAndLocation();
			m_mru.ParseMRU( m_config.ReadProfileString( "Settings/MRU", "RecentFiles", "" ) );
			Config.ReadProfile( "LayoutManager", dwManager );
			// Only stored here; MainFrame_Load opens it once the form has loaded.
			m_lastOpenFile = Config.ReadProfileString("Settings", "LastOpenFile", "");
			// The default of true matches the designer's initial check state.
			this.miGroupByBook.Checked = Config.ReadProfileBool( "Settings", "GroupByBook", true );
		}
		protected virtual void SaveState()
		{
			if (DesignMode) return;

			// A minimized window is stored as Normal so the next start does not open minimized;
			// Maximized is kept as is.
			Config.WriteProfile( WindowStateConfigLocation, "windowState", (int)(WindowState == FormWindowState.Minimized ? FormWindowState.Normal : WindowState) );
			// Bounds are written only in the Normal state, so closing while maximized keeps the
			// last normal size and position for restoring.
			if (WindowState == FormWindowState.Normal)
			{
				Config.WriteProfile( WindowStateConfigLocation, "width", Width );
				Config.WriteProfile( WindowStateConfigLocation, "height", Height );
				Config.WriteProfile( WindowStateConfigLocation, "x", DesktopLocation.X );
				Config.WriteProfile( WindowStateConfigLocation, "y", DesktopLocation.Y );
			}
			Config.WriteProfile( "LayoutManager", dwManager );
			Config.WriteProfile( "Settings/MRU", "RecentFiles", m_mru.CreateMRUString() );
            // After New or Close, FileName is empty, which clears the stored last file so the next
            // start opens nothing.
            Config.WriteProfile("Settings", "LastOpenFile", FileName);
			Config.WriteProfile("Settings", "GroupByBook", this.miGroupByBook.Checked.ToString());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainFrame));
			this.miClose = new System.Windows.Forms.MenuItem();
			this.miSaveAs = new System.Windows.Forms.MenuItem();
			this.miAbout = new System.Windows.Forms.MenuItem();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.spMainPanel = new System.Windows.Forms.StatusBarPanel();
			this.spNPCCount = new System.Windows.Forms.StatusBarPanel();
			this.spCritterCount = new System.Windows.Forms.StatusBarPanel();
			this.spRaceCount = new System.Windows.Forms.StatusBarPanel();
			this.miGroupByBook = new System.Windows.Forms.MenuItem();
			this.miNew = new System.Windows.Forms.MenuItem();
			this.miGroupBy = new System.Windows.Forms.MenuItem();
			this.mimFile = new System.Windows.Forms.MenuItem();
			this.miOpen = new System.Windows.Forms.MenuItem();
			this.miSeperator1 = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.miSeperator2 = new System.Windows.Forms.MenuItem();
			this.miRecentFiles = new System.Windows.Forms.MenuItem();
			this.miSeperator3 = new System.Windows.Forms.MenuItem();
			this.mimHelp = new System.Windows.Forms.MenuItem();
			this.mimView = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miMainTree = new System.Windows.Forms.MenuItem();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.mimEdit = new System.Windows.Forms.MenuItem();
			this.miInsertNPC = new System.Windows.Forms.MenuItem();
			this.miDeleteItem = new System.Windows.Forms.MenuItem();
			this.dwManager = new ActiproSoftware.DockableWindow.DWManager();
			this.dwManagerImageList = new System.Windows.Forms.ImageList(this.components);
			this.documentTypeImageList = new System.Windows.Forms.ImageList(this.components);
			this.miInsertRace = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.spMainPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spNPCCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spCritterCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spRaceCount)).BeginInit();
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
			this.miAbout.Text = "&About NPC and Critter Editor...";
			this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 327);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.spMainPanel,
																						 this.spNPCCount,
																						 this.spCritterCount,
																						 this.spRaceCount});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(576, 20);
			this.statusBar.TabIndex = 0;
			// 
			// spMainPanel
			// 
			this.spMainPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.spMainPanel.Width = 530;
			// 
			// spNPCCount
			// 
			this.spNPCCount.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.spNPCCount.Width = 10;
			// 
			// spCritterCount
			// 
			this.spCritterCount.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.spCritterCount.Width = 10;
			// 
			// spRaceCount
			// 
			this.spRaceCount.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.spRaceCount.Width = 10;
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
																					   this.miGroupByBook});
			this.miGroupBy.Text = "&Group by";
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
																					this.miRecentFiles});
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
			// miRecentFiles
			// 
			this.miRecentFiles.Index = 7;
			this.miRecentFiles.Text = "&Recent NPC and Critter Files";
			// 
			// miSeperator3
			// 
			this.miSeperator3.Index = 2;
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
																					this.miMainTree});
			this.mimView.Text = "&View";
			this.mimView.Popup += new System.EventHandler(this.mimView_Popup);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// miMainTree
			// 
			this.miMainTree.Index = 2;
			this.miMainTree.Text = "NPC and Critter &Tree";
			this.miMainTree.Click += new System.EventHandler(this.miMainTree_Click);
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
																					this.miInsertNPC,
																					this.miInsertRace,
																					this.miSeperator3,
																					this.miDeleteItem});
			this.mimEdit.Text = "&Edit";
			this.mimEdit.Popup += new System.EventHandler(this.mimEdit_Popup);
			// 
			// miInsertNPC
			// 
			this.miInsertNPC.Index = 0;
			this.miInsertNPC.Text = "Insert &NPC";
			this.miInsertNPC.Click += new System.EventHandler(this.miInsertNPC_Click);
			// 
			// miDeleteItem
			// 
			this.miDeleteItem.Index = 3;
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
			// miInsertRace
			// 
			this.miInsertRace.Index = 1;
			this.miInsertRace.Text = "Insert &Race";
			this.miInsertRace.Click += new System.EventHandler(this.miInsertRace_Click);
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
			this.Text = "NPC, Critter, and Race Template Editor";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainFrame_Closing);
			this.Load += new System.EventHandler(this.MainFrame_Load);
			((System.ComponentModel.ISupportInitialize)(this.spMainPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spNPCCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spCritterCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spRaceCount)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Open views are saved into the document first, so their pending edits are in the document
		/// the save prompt may write. Window state and config are also written here, before
		/// base.OnClosing raises Closing and MainFrame_Closing can still cancel the close.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (!DesignMode)
			{
				SaveViews();
				SaveState();
				m_config.SaveAppState();
			}

			base.OnClosing (e);
		}

		[STAThread]
		static void Main()
		{
			m_current = new MainFrame();
			Application.Run(MainFrame.Current);
		}

		private bool m_modified = false;
		public bool Modified
		{
			get{return m_modified;}
			// Every assignment refreshes the title, including assigning the same value.
			set
			{
				m_modified = value;
				UpdateTitle();
			}
		}

		/// <summary>
		/// Example: FileName "a.sr3nc" with Modified true gives "NPC, Critter, and Race Template
		/// Editor - a.sr3nc *"; an empty name and no changes give the bare title.
		/// </summary>
		public void UpdateTitle()
		{
			string text = "NPC, Critter, and Race Template Editor";
			if (FileName.Length > 0)
			{
				text += " - " + FileName;
			}
			if (Modified)
			{
				text += " *";
			}
			this.Text = text;
		}

		private string m_fileName = "";

		/// <summary>
		/// The setter does not refresh the title; callers set Modified afterwards, which does.
		/// </summary>
		public string FileName
		{
			get{return m_fileName;}
			set{m_fileName = value;}
		}

		/// <summary>
		/// Null only until the constructor's ResetFile runs; ResetFile and ReadFile replace the
		/// whole document rather than editing it.
		/// </summary>
		private XmlDocument m_doc = null;

		public XmlDocument Document
		{
			get
			{
				return m_doc;
			}
		}

		/// <summary>
		/// Maps SR3Prefix to whatever namespace the current document's root declares for that
		/// prefix.
		/// </summary>
		private XmlNamespaceManager m_nsManager = null;

		public XmlNamespaceManager NSManager
		{
			get
			{
				return m_nsManager;
			}
		}

		private void miRecentFile_Click(object sender, System.EventArgs e)
		{
			if (CheckForDirty())
			{
				// The clicked item's text is turned back into a path by GetRealMenuText before
				// reading.
				ReadFile(MRU.GetRealMenuText(((MenuItem)sender).Text));
			}
		}
		
		private void ResetFile()
		{
			// The views are closed first, as a user closes them: a view saving on close re-files
			// its item in the tree, which is cleared after.
			foreach (DWDocumentWindow window in dwManager.Documents)
				window.Close();
			FileName = "";
			m_tree.ResetFile();
			Modified = false;
			this.m_doc = new System.Xml.XmlDocument();
			XmlElement docElem = m_doc.CreateElement( TableHelpers.SR3Prefix, "NPCsAndCritters", TableHelpers.SR3Namespace );
			m_doc.AppendChild( docElem );
			// Declares the default namespace as a plain attribute on the root, while every element
			// created here uses the prefixed SR3 namespace.
			m_doc.DocumentElement.SetAttribute( "xmlns", TableHelpers.MainNamespace );
			XmlElement npcs = m_doc.CreateElement( TableHelpers.SR3Prefix, "NPCs", TableHelpers.SR3Namespace );
			docElem.AppendChild( npcs );
			XmlElement critters = m_doc.CreateElement( TableHelpers.SR3Prefix, "Critters", TableHelpers.SR3Namespace );
			docElem.AppendChild( critters );
			XmlElement races = m_doc.CreateElement( TableHelpers.SR3Prefix, "Races", TableHelpers.SR3Namespace );
			docElem.AppendChild( races );
			m_nsManager = new XmlNamespaceManager( m_doc.NameTable );
			// For this new document the prefix resolves to TableHelpers.SR3Namespace, set on the
			// root just above.
			m_nsManager.AddNamespace( TableHelpers.SR3Prefix, m_doc.DocumentElement.GetNamespaceOfPrefix(TableHelpers.SR3Prefix) );
			// Assigning each count property also resets its status bar text, here to "0 NPCs", "0
			// Critters" and "0 Races".
			NPCCount = CritterCount = RaceCount = 0;
		}

		private void ReadFile( string fileName )
		{
			XmlDocument doc = new System.Xml.XmlDocument();
			// With no resolver, Load does not fetch external DTDs or entities the file refers to.
			doc.XmlResolver = null;
			// A missing or unreadable file is reported and leaves the open file, its name and the
			// recent list as they are.
			try
			{
				doc.Load( fileName );
			}
			catch (Exception ex)
			{
				MessageBox.Show( this, ex.Message, "Open", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}
			// Runs only after a successful load: views close and the tree clears before the loaded
			// document replaces the empty one ResetFile builds.
			ResetFile();
			this.FileName = fileName;
			m_mru.AddMRUItem( FileName );

			this.m_doc = doc;
			m_nsManager = new XmlNamespaceManager( m_doc.NameTable );
			m_nsManager.AddNamespace( TableHelpers.SR3Prefix, m_doc.DocumentElement.GetNamespaceOfPrefix(TableHelpers.SR3Prefix) );

			// Called only after m_doc and m_nsManager hold the loaded document.
			m_tree.ReadFile();
			// Clearing Modified also refreshes the title with the new file name.
			Modified = false;
		}

		private MainToolbar m_tree;

		public MainToolbar Tree
		{
			get
			{
				return m_tree;
			}
		}

		private void SaveViews()
		{
			foreach (DWDocumentWindow window in dwManager.Documents)
			{
				// Only document windows whose child implements ISave are asked to save.
				if (window.Child is ISave)
				{
					((ISave)window.Child).Save();
				}
			}
		}
		private void SaveFile( string fileName )
		{
            // Views write their edits into m_doc before it is serialized.
            SaveViews();
			// The using block closes the file even if Save throws.
			using (XmlTextWriter writer = new System.Xml.XmlTextWriter( fileName, System.Text.Encoding.UTF8 ))
			{
				writer.Formatting = Formatting.Indented;
				m_doc.Save( writer );
			}
            // Reached only when the write did not throw.
            Modified = false;
		}

		/// <summary>
		/// Returns true when the caller may discard the current document: on no changes, on No, and
		/// after Yes has saved. Cancel, or cancelling the Save As that Yes opens, returns false.
		/// </summary>
		private bool CheckForDirty()
		{
			if (Modified)
			{
				DialogResult result = MessageBox.Show(this, "Do you want to save the current npc and critter template file?", "Confirm Save Dirty", MessageBoxButtons.YesNoCancel);
				if (result == DialogResult.Yes)
				{
					miSave_Click(miSave, new System.EventArgs());
					// If Save went to Save As and the dialog was cancelled, Modified is still true
					// and the caller is told not to discard.
					return !Modified;
				}
				else if (result == DialogResult.No)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}

		private void miNew_Click(object sender, System.EventArgs e)
		{
			if (CheckForDirty())
			{
				ResetFile();
			}
		}

		private void miClose_Click(object sender, System.EventArgs e)
		{
			if (CheckForDirty())
			{
				ResetFile();
			}
		}

		private void miSave_Click(object sender, System.EventArgs e)
		{
			// A document that has never been saved has no name, so Save falls through to Save As.
			if (FileName.Length == 0)
			{
				miSaveAs_Click(miSaveAs, e);
				return;
			}
			SaveFile( FileName );
		}

		private void miOpen_Click(object sender, System.EventArgs e)
		{
			if (CheckForDirty())
			{
				OpenFileDialog fileDialog = new OpenFileDialog();
				fileDialog.AddExtension = true;
				fileDialog.CheckPathExists = true;
				fileDialog.CheckFileExists = true;
				fileDialog.DefaultExt = "sr3nc";
				fileDialog.RestoreDirectory = true;
				fileDialog.Filter = "Shadowrun NPC And Critter Template Files (*.sr3nc)|*.sr3nc";
				if (fileDialog.ShowDialog() == DialogResult.OK)
				{
					ReadFile( fileDialog.FileName );
				}
			}
		}

		/// <summary>
		/// Save As does not go through CheckForDirty; it writes the current document under a new
		/// name.
		/// </summary>
		private void miSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog fileDialog = new SaveFileDialog();
			fileDialog.AddExtension = true;
			fileDialog.CheckPathExists = true;
			fileDialog.CreatePrompt = false;
			fileDialog.DefaultExt = "sr3nc";
			fileDialog.OverwritePrompt = true;
			fileDialog.RestoreDirectory = true;
			fileDialog.Filter = "Shadowrun NPC And Critter Template Files (*.sr3nc)|*.sr3nc";
			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				FileName = fileDialog.FileName;
				SaveFile( m_fileName );
				// The new name joins the recent list only after the write returns.
				m_mru.AddMRUItem( FileName );
			}
		}

		/// <summary>
		/// An open window whose control IsSame as the tree node is brought forward instead of
		/// opening a second view of the same item.
		/// </summary>
		public void DoubleClickOnNode( XmlElement node, TreeNode treeNode )
		{
			foreach (DWDocumentWindow window in dwManager.Documents)
			{
				if (window.Child is TreeNodeUserControl &&
					((TreeNodeUserControl)window.Child).IsSame( treeNode ))
				{
					window.Activate();
					return;
				}
			}

			CreateNewView( node, treeNode );
		}

		private void CreateNewView( XmlElement node, TreeNode treeNode )
		{
			// Matching is on the prefixed name, so the element's prefix must be
			// TableHelpers.SR3Prefix; an element with any other name opens no window.
			if (node.Name.Equals(TableHelpers.SR3Prefix + ":NPC"))
			{
				NPCView view = new NPCView( node, treeNode );
				DWDocumentWindow window = dwManager.CreateDocumentWindow( view.Text, view.Text, 0, view );
				// Edits in the view raise the frame's Modified flag, and title changes rename the
				// window tab.
				view.Modified += new EventHandler(ViewModified);
				view.TextChanged += new EventHandler(View_TextChanged);
				window.Activate();
				window.Text = view.Text;
			}
			else if (node.Name.Equals(TableHelpers.SR3Prefix + ":Critter"))
			{
				CritterView view = new CritterView( node, treeNode );
				DWDocumentWindow window = dwManager.CreateDocumentWindow( view.Text, view.Text, 0, view );
				view.Modified += new EventHandler(ViewModified);
				view.TextChanged += new EventHandler(View_TextChanged);
				window.Activate();
				window.Text = view.Text;
			}
			else if (node.Name.Equals(TableHelpers.SR3Prefix + ":Race"))
			{
				RaceView view = new RaceView( node, treeNode );
				DWDocumentWindow window = dwManager.CreateDocumentWindow( view.Text, view.Text, 0, view );
				view.Modified += new EventHandler(ViewModified);
				view.TextChanged += new EventHandler(View_TextChanged);
				window.Activate();
				window.Text = view.Text;
			}
		}

		private void View_TextChanged(object sender, System.EventArgs e)
		{
			foreach (DWDocumentWindow window in dwManager.Documents)
			{
				// The window is found by its child control being the view that raised the event.
				if (window.Child.Equals(sender))
				{
					window.Text = window.Child.Text;
				}
			}
		}

		private void ViewModified(object sender, System.EventArgs e)
		{
			Modified = true;
		}

		private void MainFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!DesignMode)
			{
				// Cancelling the save prompt, or the Save As it opens, cancels the close.
				e.Cancel = !CheckForDirty();
			}
		}

		private string m_lastOpenFile = "";

		private void MainFrame_Load(object sender, System.EventArgs e)
		{
			// A failed read is reported by ReadFile and leaves the empty document the constructor
			// made.
			if (!DesignMode && m_lastOpenFile.Length > 0)
			{
				ReadFile(m_lastOpenFile);
			}
		}

		public void ReshowNPC( XmlNode node, string newName, string newBook, string newType, NPCView view )
		{
			// The three Reshow methods differ only in the ViewType passed with the calling view.
			m_tree.ShowNode( node, newName, newBook, newType, true, view, ViewType.NPCView, true );
		}

		public void ReshowCritter( XmlNode node, string newName, string newBook, string newType, CritterView view )
		{
			m_tree.ShowNode( node, newName, newBook, newType, true, view, ViewType.CritterView, true );
		}

		public void ReshowRace( XmlNode node, string newName, string newBook, string newType, RaceView view )
		{
			m_tree.ShowNode( node, newName, newBook, newType, true, view, ViewType.RaceView, true );
		}

		private void mimEdit_Popup(object sender, System.EventArgs e)
		{
			// Re-evaluated each time the Edit menu opens, from the tree's current selection.
			miDeleteItem.Enabled = m_tree.SelectedDeletableNode;
		}

		private XmlDocument m_mainTables = null;

		public XmlDocument MainTables
		{
			get
			{
				// Loaded on first access and then cached for the life of the form.
				if (m_mainTables == null)
				{
					m_mainTables = TableHelpers.LoadMainTables();
				}
				return m_mainTables;
			}
		}

		public bool GroupByBook
		{
			get
			{
				return this.miGroupByBook.Checked;
			}
		}

		private void miGroupByBook_Click(object sender, System.EventArgs e)
		{
			// The check is toggled before the rebuild, so GroupByBook already returns the new
			// value when RereadTree runs.
			this.miGroupByBook.Checked = !this.miGroupByBook.Checked;
			m_tree.RereadTree();
		}

		private void miDeleteItem_Click(object sender, System.EventArgs e)
		{
			m_tree.DeleteSelectedItem();
		}

		private void miAbout_Click(object sender, System.EventArgs e)
		{
			EvbeTor.ReusableCode.Forms.About box = new EvbeTor.ReusableCode.Forms.About();
			box.Icon = this.Icon;
			box.DisplayImage = this.Icon.ToBitmap();
			box.ShowDialog( this );
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
			box.Dispose();
		}

		private void dwManager_LayoutLoaded(object sender, System.EventArgs e)
		{
			// Looks up the tool window by the same key the constructor used.
			this.twTreeToolbar = this.dwManager.ToolWindows[this.dwManager.ToolWindows.IndexOf(TreeToolbarName)];
		}

		private void mimView_Popup(object sender, System.EventArgs e)
		{
			// Keeps the check mark in step with the tool window's visibility, which
			// miMainTree_Click relies on.
			this.miMainTree.Checked = this.twTreeToolbar.Visible;
		}

		private int m_critterCount = 0;

		public int CritterCount
		{
			get
			{
				return m_critterCount;
			}
			set
			{
				m_critterCount = value;
				// Example: 1 gives "1 Critter" and 0 gives "0 Critters"; NPCCount and RaceCount
				// follow the same rule.
				spCritterCount.Text = m_critterCount.ToString() + " Critter" + (m_critterCount == 1 ? "" : "s");
			}
		}

		private int m_npcCount = 0;

		public int NPCCount
		{
			get
			{
				return m_npcCount;
			}
			set
			{
				m_npcCount = value;
				spNPCCount.Text = m_npcCount.ToString() + " NPC" + (m_npcCount == 1 ? "" : "s");
			}
		}

		private int m_raceCount = 0;

		public int RaceCount
		{
			get
			{
				return m_raceCount;
			}
			set
			{
				m_raceCount = value;
				spRaceCount.Text = m_raceCount.ToString() + " Race" + (m_raceCount == 1 ? "" : "s");
			}
		}

		private void dwManager_DocumentWindowClosing(object sender, ActiproSoftware.DockableWindow.DWDocumentWindowEventArgs e)
		{
			// Saves a single view into the document as it closes, using the same ISave check as
			// SaveViews.
			if (e.DocumentWindow.Child is ISave)
			{
				((ISave)e.DocumentWindow.Child).Save();
			}
		}

		private void dwManager_ActiveDocumentChanged(object sender, System.EventArgs e)
		{
			// ActiveDocument is null when no document window is active, and then nothing is passed
			// to the tree.
			if (dwManager.ActiveDocument != null)
			{
				System.Windows.Forms.Control control = dwManager.ActiveDocument.Child;
				// Only TreeNodeUserControl children are passed to the tree's ActivateView.
				if (control is TreeNodeUserControl)
					this.Tree.ActivateView( (TreeNodeUserControl)control);
			}
		}

		public void DoubleClickOnListView( TreeNode treeNode )
		{
			foreach (DWDocumentWindow window in dwManager.Documents)
			{
				if (window.Child is TreeNodeUserControl &&
					((TreeNodeUserControl)window.Child).IsSame( treeNode ))
				{
					window.Activate();
					return;
				}
			}

			CreateNewListView( treeNode );
		}

		private void CreateNewListView( TreeNode treeNode )
		{
			ItemListView view = new ItemListView( treeNode );
			DWDocumentWindow window = dwManager.CreateDocumentWindow( view.Text, view.Text, 0, view );
			// List views subscribe only to TextChanged, so they do not raise the frame's Modified
			// flag.
			view.TextChanged += new EventHandler(View_TextChanged);
			window.Activate();
			window.Text = view.Text;
		}

		private void miMainTree_Click(object sender, System.EventArgs e)
		{
			// The check mark set by mimView_Popup decides between hiding and showing the tree
			// window.
			if (miMainTree.Checked)
			{
				twTreeToolbar.Hide();
			}
			else
			{
				twTreeToolbar.Activate();
			}
		}

		private void miInsertNPC_Click(object sender, System.EventArgs e)
		{
			XmlElement newNode = m_doc.CreateElement(TableHelpers.SR3Prefix, "NPC", TableHelpers.SR3Namespace);
			// The lookup uses TableHelpers.NSManager rather than this form's NSManager.
			XmlElement npcs = (XmlElement)m_doc.DocumentElement.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":NPCs", TableHelpers.NSManager);
			// A document without an NPCs container gets one appended to its root.
			if (npcs == null)
			{
				npcs = m_doc.CreateElement(TableHelpers.SR3Prefix, "NPCs", TableHelpers.SR3Namespace);
				m_doc.DocumentElement.AppendChild(npcs);
			}
			npcs.AppendChild(newNode);
			// The new element is opened with no tree node.
			CreateNewView( newNode, null);
			Modified = true;
			// Incrementing through the property also updates the status bar count.
			++NPCCount;
		}

		private void miInsertRace_Click(object sender, System.EventArgs e)
		{
			XmlElement newNode = m_doc.CreateElement(TableHelpers.SR3Prefix, "Race", TableHelpers.SR3Namespace);
			// Same steps as miInsertNPC_Click, under a Races container.
			XmlElement races = (XmlElement)m_doc.DocumentElement.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Races", TableHelpers.NSManager);
			if (races == null)
			{
				races = m_doc.CreateElement(TableHelpers.SR3Prefix, "Races", TableHelpers.SR3Namespace);
				m_doc.DocumentElement.AppendChild(races);
			}
			races.AppendChild(newNode);
			CreateNewView( newNode, null);
			Modified = true;
			// Incrementing through the property also updates the status bar count.
			++RaceCount;
		}
	}
}
