/*
 * Runs the spell editor's main window. It holds one XML spell document and its namespace manager,
 * a spell tree tool window, a spell-list tool window, and one docked document window per open
 * view. Opening a file parses it into a new XmlDocument, closes the old views and has the tree
 * read the spells. Saving first has each open view that implements ISave write its edits into the
 * document, then writes the document as indented UTF-8. Views report edits through their Modified
 * event, which marks the document dirty and updates the title, and user settings are restored in
 * the constructor and written back on close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using EvbeTor.SR3.Shared.Tables;
using EvbeTor.ReusableCode;
using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Util;
using EvbeTor.ReusableCode.Windows;
using EvbeTor.ReusableCode.Forms;
using EvbeTor.SR3.MagicEditor.Views.SpellListView;
using EvbeTor.SR3.MagicEditor.Views.SpellView;
using ActiproSoftware.DockableWindow;

namespace EvbeTor.SR3.MagicEditor
{
	/// <summary>
	/// The running instance is reachable through Current, and other code calls back into it through
	/// public members such as Document, Tree, DoubleClickOnNode and ReshowSpell.
	/// </summary>
	public class MainFrame : System.Windows.Forms.Form
	{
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
		private System.Windows.Forms.MenuItem miRecentSpellFiles;
		private ActiproSoftware.DockableWindow.DWManager dwManager;
		private System.Windows.Forms.ImageList dwManagerImageList;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Config section that holds the window state, size and position keys; it is virtual, so a
		/// derived frame can read and write them under another section.
		/// </summary>
		protected virtual string WindowStateConfigLocation
			{ get {return "Settings/MainFrame";} }

		/// <summary>
		/// Created in the constructor only outside design mode; LoadState, SaveState and OnClosing
		/// all return early in design mode, before touching it.
		/// </summary>
		protected EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig m_config;
		public virtual EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig Config
			{ get
				{
					return m_config;
				}
			}
		/// <summary>
		/// Binds the Recent Magic Files submenu to miRecentSpell_Click; its list is stored as one
		/// string under Settings/MRU.
		/// </summary>
		protected EvbeTor.ReusableCode.Windows.MRUManager m_mru;
		protected EvbeTor.ReusableCode.Windows.MRUManager MRU
			{ get
				{
					return m_mru;
				}
			}
		/// <summary>
		/// Main assigns this only after the constructor returns, so Current is null while the
		/// constructor runs.
		/// </summary>
		static MainFrame m_current;
		public static MainFrame Current
			{ get
				{
					return m_current;
				}
			}
		private ImageList documentTypeImageList;
		private MenuItem menuItem1;
		private MenuItem miSpellTree;
		private MenuItem miInsertSpell;
		private MenuItem miGroupAlphabetically;
		private MenuItem miSpellLists;
		private MenuItem miPrint;
		private MenuItem menuItem3;
		private MenuItem miPrintPreview;
		private StatusBarPanel spMainPanel;
		private StatusBarPanel spSpellCount;
		private MenuItem miGroupByGroup;

		/// <summary>
		/// Falls back to a normal 800 by 600 window. The position defaults to -32000 for both
		/// coordinates, which fails the -100 test, so with no saved position Windows picks the
		/// location; saved X and Y both at least -100 are applied with a manual start position.
		/// </summary>
		private void LoadSizeAndLocation()
		{
			if (DesignMode)
			{
				return;
			}
			WindowState = (FormWindowState) Config.ReadProfileInt (WindowStateConfigLocation, "windowState", (int) FormWindowState.Normal);
			Width = Config.ReadProfileInt (WindowStateConfigLocation, "width", 800);
			Height = Config.ReadProfileInt (WindowStateConfigLocation, "height", 600);
			Point location = new Point (Config.ReadProfileInt (WindowStateConfigLocation, "x", -32000), Config.ReadProfileInt (WindowStateConfigLocation, "y", -32000));
			if (location.X >= -100 && location.Y >= -100)
			{
				SetDesktopLocation (location.X, location.Y);
				StartPosition = FormStartPosition.Manual;
			}
			else
			{
				StartPosition = FormStartPosition.WindowsDefaultLocation;
			}
		}

		/// <summary>
		/// Restores geometry, then the recent list, the docking layout, the last open file
		/// (reopened later by MainFrame_Load) and the three grouping flags, each defaulting to true
		/// when absent.
		/// </summary>
		protected virtual void LoadState()
		{
			if (DesignMode)
			{
				return;
			}
			LoadSizeAndLocation();
			m_mru.ParseMRU (m_config.ReadProfileString ("Settings/MRU", "RecentSpells", ""));
			m_config.ReadProfile ("LayoutManager", dwManager);
			m_lastOpenFile = m_config.ReadProfileString ("Settings", "LastOpenFile", "");
			miGroupByBook.Checked = m_config.ReadProfileBool ("Settings", "GroupByBook", true);
			miGroupByGroup.Checked = m_config.ReadProfileBool ("Settings", "GroupByGroup", true);
			miGroupAlphabetically.Checked = m_config.ReadProfileBool ("Settings", "GroupAlphabetically", true);
		}

		/// <summary>
		/// A minimized window is stored as Normal, so the next start never opens minimized. Size
		/// and position are written only in the Normal state, so closing while maximized keeps the
		/// last normal bounds. LastOpenFile gets the current FileName, which is empty after New or
		/// Close, and then nothing is reopened.
		/// </summary>
		protected virtual void SaveState()
		{
			if (DesignMode)
			{
				return;
			}
			Config.WriteProfile (WindowStateConfigLocation, "windowState", WindowState != FormWindowState.Minimized ? (int) WindowState : (int) FormWindowState.Normal);
			if (WindowState == FormWindowState.Normal)
			{
				Config.WriteProfile (WindowStateConfigLocation, "width", Width);
				Config.WriteProfile (WindowStateConfigLocation, "height", Height);
				Config.WriteProfile (WindowStateConfigLocation, "x", DesktopLocation.X);
				Config.WriteProfile (WindowStateConfigLocation, "y", DesktopLocation.Y);
			}
			m_config.WriteProfile ("LayoutManager", dwManager);
			m_config.WriteProfile ("Settings/MRU", "RecentSpells", m_mru.CreateMRUString());
			m_config.WriteProfile ("Settings", "LastOpenFile", FileName);
			m_config.WriteProfile ("Settings", "GroupByBook", miGroupByBook.Checked.ToString());
			m_config.WriteProfile ("Settings", "GroupByGroup", miGroupByGroup.Checked.ToString());
			m_config.WriteProfile ("Settings", "GroupAlphabetically", miGroupAlphabetically.Checked.ToString());
		}
		
		/// <summary>
		/// These names are the keys dwManager_LayoutLoaded uses to find the tool windows again;
		/// TreeToolbarName is also the local name of the document's root element.
		/// </summary>
		const string TreeToolbarName = "Spells";
		const string SpellListToolbarName = "Spell List Control";

		public MainFrame()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			if (!DesignMode)
			{
				// Clears any existing layout, then builds both tool windows around m_tree and
				// m_spellList, the same controls miSpellTree_Click and miSpellLists_Click reuse
				// when a window must be recreated.
				dwManager.ClearLayout();
				m_tree = new SpellToolbar();
				twTreeToolbar = dwManager.CreateToolWindow (TreeToolbarName, TreeToolbarName, 0, m_tree);
				m_spellList = new SpellListToolbar();
				twSpellListToolbar = dwManager.CreateToolWindow (SpellListToolbarName, SpellListToolbarName, 0, m_spellList);
				// Default placement before LoadState: the tree docks on the left at 200 by 300,
				// the spell list is attached to it, and the tree is activated.
				twTreeToolbar.DockTo (dwManager, DockStyle.Left, new Size (200, 300));     
				twSpellListToolbar.Attach (twTreeToolbar);   
				twTreeToolbar.Activate();
				m_config = new ApplicationUserConfig();
				m_mru = new MRUManager (miRecentSpellFiles, new System.EventHandler (miRecentSpell_Click));
				// LoadState must come after the tool windows exist and after m_config and m_mru
				// are created. It restores the docking layout over those windows and fills the MRU
				// menu.
				// The size read here was saved after the first show's font scaling, so it is not
				// scaled again (Mono's font differs from the designer's 5x13 base).
				this.AutoScale = false;
				LoadState();
				// Builds an empty document and namespace manager, so Document and NSManager are
				// set before MainFrame_Load tries to reopen the last file.
				ResetSpells();
				// With no file name and no edits the title stays plain "Magic Editor".
				UpdateTitle();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.spSpellCount = new System.Windows.Forms.StatusBarPanel();
			this.miGroupByBook = new System.Windows.Forms.MenuItem();
			this.miNew = new System.Windows.Forms.MenuItem();
			this.miGroupBy = new System.Windows.Forms.MenuItem();
			this.miGroupByGroup = new System.Windows.Forms.MenuItem();
			this.miGroupAlphabetically = new System.Windows.Forms.MenuItem();
			this.mimFile = new System.Windows.Forms.MenuItem();
			this.miOpen = new System.Windows.Forms.MenuItem();
			this.miSeperator1 = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.miPrintPreview = new System.Windows.Forms.MenuItem();
			this.miPrint = new System.Windows.Forms.MenuItem();
			this.miSeperator2 = new System.Windows.Forms.MenuItem();
			this.miRecentSpellFiles = new System.Windows.Forms.MenuItem();
			this.miSeperator3 = new System.Windows.Forms.MenuItem();
			this.mimHelp = new System.Windows.Forms.MenuItem();
			this.mimView = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miSpellTree = new System.Windows.Forms.MenuItem();
			this.miSpellLists = new System.Windows.Forms.MenuItem();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.mimEdit = new System.Windows.Forms.MenuItem();
			this.miInsertSpell = new System.Windows.Forms.MenuItem();
			this.miDeleteItem = new System.Windows.Forms.MenuItem();
			this.dwManager = new ActiproSoftware.DockableWindow.DWManager();
			this.dwManagerImageList = new System.Windows.Forms.ImageList(this.components);
			this.documentTypeImageList = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.spMainPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spSpellCount)).BeginInit();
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
			this.miAbout.Text = "&About Magic Editor...";
			this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 327);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.spMainPanel,
																						  this.spSpellCount});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(576, 20);
			this.statusBar.TabIndex = 0;
			// 
			// spMainPanel
			// 
			this.spMainPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.spMainPanel.Width = 550;
			// 
			// spSpellCount
			// 
			this.spSpellCount.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.spSpellCount.Width = 10;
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
																					  this.miGroupByGroup,
																					  this.miGroupAlphabetically});
			this.miGroupBy.Text = "&Group by";
			// 
			// miGroupByGroup
			// 
			this.miGroupByGroup.Checked = true;
			this.miGroupByGroup.Index = 1;
			this.miGroupByGroup.Text = "&Group";
			this.miGroupByGroup.Click += new System.EventHandler(this.miGroupByGroup_Click);
			// 
			// miGroupAlphabetically
			// 
			this.miGroupAlphabetically.Index = 2;
			this.miGroupAlphabetically.Text = "&Alphabetically";
			this.miGroupAlphabetically.Click += new System.EventHandler(this.miGroupAlphabetically_Click);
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
																					this.menuItem3,
																					this.miPrintPreview,
																					this.miPrint,
																					this.miSeperator2,
																					this.miRecentSpellFiles});
			this.mimFile.Text = "&File";
			this.mimFile.Popup += new System.EventHandler(this.mimFile_Popup);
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
			// menuItem3
			// 
			this.menuItem3.Index = 6;
			this.menuItem3.Text = "-";
			// 
			// miPrintPreview
			// 
			this.miPrintPreview.Index = 7;
			this.miPrintPreview.Text = "Print Preview...";
			this.miPrintPreview.Click += new System.EventHandler(this.miPrintPreview_Click);
			// 
			// miPrint
			// 
			this.miPrint.Index = 8;
			this.miPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.miPrint.Text = "&Print";
			this.miPrint.Click += new System.EventHandler(this.miPrint_Click);
			// 
			// miSeperator2
			// 
			this.miSeperator2.Index = 9;
			this.miSeperator2.Text = "-";
			// 
			// miRecentSpellFiles
			// 
			this.miRecentSpellFiles.Index = 10;
			this.miRecentSpellFiles.Text = "&Recent Magic Files";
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
																					this.miSpellTree,
																					this.miSpellLists});
			this.mimView.Text = "&View";
			this.mimView.Popup += new System.EventHandler(this.mimView_Popup);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// miSpellTree
			// 
			this.miSpellTree.Index = 2;
			this.miSpellTree.Text = "Magic &Tree";
			this.miSpellTree.Click += new System.EventHandler(this.miSpellTree_Click);
			// 
			// miSpellLists
			// 
			this.miSpellLists.Index = 3;
			this.miSpellLists.Text = "&Spell Lists";
			this.miSpellLists.Click += new System.EventHandler(this.miSpellLists_Click);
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
																					this.miInsertSpell,
																					this.miSeperator3,
																					this.miDeleteItem});
			this.mimEdit.Text = "&Edit";
			this.mimEdit.Popup += new System.EventHandler(this.mimEdit_Popup);
			// 
			// miInsertSpell
			// 
			this.miInsertSpell.Index = 0;
			this.miInsertSpell.Text = "Insert New &Spell";
			this.miInsertSpell.Click += new System.EventHandler(this.miInsertSpell_Click);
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
			this.dwManager.Name = "dwManager";
			this.dwManager.Size = new System.Drawing.Size(576, 327);
			this.dwManager.TabIndex = 1;
			this.dwManager.Text = "dwManager";
			this.dwManager.DocumentWindowClosing += new ActiproSoftware.DockableWindow.DWDocumentWindowEventHandler(this.dwManager_DocumentWindowClosing);
			this.dwManager.LayoutLoaded += new System.EventHandler(this.dwManager_LayoutLoaded);
			this.dwManager.DocumentWindowClosed += new ActiproSoftware.DockableWindow.DWDocumentWindowEventHandler(this.dwManager_DocumentWindowClosed);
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
			this.Text = "Magic Editor";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainFrame_Closing);
			this.Load += new System.EventHandler(this.MainFrame_Load);
			((System.ComponentModel.ISupportInitialize)(this.spMainPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spSpellCount)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The views flush their edits and the settings are written before base.OnClosing raises
		/// the Closing event handled by MainFrame_Closing, and this happens whether or not that
		/// handler cancels. SaveAppState is called after SaveState, so it sees the values just
		/// written.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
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
			// Current must be set before Run, so code reached from the message loop can use
			// MainFrame.Current.
			m_current = new MainFrame();
			Application.Run (Current);
		}

		/// <summary>
		/// Changed only through the Modified property, so each change also refreshes the title.
		/// </summary>
		bool m_modified = false;
		public bool Modified
			{ get { return m_modified;}
				set { m_modified = value;
						UpdateTitle();
					}
			}

		/// <summary>
		/// Example: FileName "spells.sr3ma" with unsaved edits gives "Magic Editor - spells.sr3ma
		/// *", and an unnamed document with edits gives "Magic Editor *". The FileName setter does
		/// not call this, so a new name shows only after a later Modified assignment.
		/// </summary>
		public void UpdateTitle()
		{
			string title = "Magic Editor";
			if (FileName.Length > 0)
			{
				title += " - " + FileName;
			}
			if (Modified)
			{
				title += " *";
			}
			Text = title;
		}

		/// <summary>
		/// Empty means the document has no file yet, and miSave_Click then routes to Save As.
		/// </summary>
		string m_fileName = "";
		public string FileName
			{
				get
				{
					return m_fileName;
				}
				set
				{
					m_fileName = value;
				}
			}
		/// <summary>
		/// Filled by LoadState and read by MainFrame_Load.
		/// </summary>
		string m_lastOpenFile = "";
		XmlDocument m_doc;
		public XmlDocument Document
			{ get { return m_doc; }}

		/// <summary>
		/// Rebuilt together with m_doc each time, binding the SR3 prefix to the namespace that
		/// document's root declares for it.
		/// </summary>
		XmlNamespaceManager m_nsManager;
		public XmlNamespaceManager NSManager
			{ get { return m_nsManager;} }
		/// <summary>
		/// Settles unsaved work first, then opens the path m_mru.GetRealMenuText returns for the
		/// clicked item's text.
		/// </summary>
		private void miRecentSpell_Click(object sender, System.EventArgs e)
		{
			if (CheckForDirty())
			{
				ReadSpells (m_mru.GetRealMenuText (((MenuItem) sender).Text));
			}
		}

		int m_spellCount;
		public int SpellCount
			{
				get
				{
					return m_spellCount;
				}
				set
				{
					m_spellCount = value;
					// Example: 1 gives "1 Spell", 0 gives "0 Spells", 3 gives "3 Spells".
					spSpellCount.Text = m_spellCount.ToString() + " Spell" + (m_spellCount == 1 ? "" : "s");
				}
			}

		/// <summary>
		/// Ends with a document whose only node is the SR3-prefixed root, an empty file name, a
		/// cleared tree, a clean flag and a zero count.
		/// </summary>
		private void ResetSpells()
		{
			// Start with clean document views; a closing view saves into the old document and
			// tree, so they are closed before the tree is reset
			foreach (DWDocumentWindow window in dwManager.Documents)
			{
				window.Close();
			}
			FileName = "";
			m_tree.ResetSpells();
			Modified = false;
			m_doc = new XmlDocument();
			XmlElement root = m_doc.CreateElement (TableHelpers.SR3Prefix, TreeToolbarName, TableHelpers.SR3Namespace);
			m_doc.AppendChild (root);
			m_nsManager = new XmlNamespaceManager (m_doc.NameTable);
			m_nsManager.AddNamespace (TableHelpers.SR3Prefix, m_doc.DocumentElement.GetNamespaceOfPrefix (TableHelpers.SR3Prefix));
			SpellCount = 0;
		}

		private void ReadSpells (string fileName)
		{
			XmlDocument doc = new XmlDocument();
			// A null XmlResolver stops the loader from fetching external DTDs or entities the file
			// refers to.
			doc.XmlResolver = null;
			// A missing or unreadable file is reported and leaves the open spells as they are.
			try
			{
				doc.Load (fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show (this, ex.Message, "Open", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Reset runs only after a successful parse; the blank document it builds is replaced
			// by the loaded one straight away.
			ResetSpells();
			FileName = fileName;
			// A path joins the recent list only once it has loaded.
			MRU.AddMRUItem (FileName);
			m_doc = doc;
			m_nsManager = new XmlNamespaceManager (m_doc.NameTable);
			m_nsManager.AddNamespace (TableHelpers.SR3Prefix, m_doc.DocumentElement.GetNamespaceOfPrefix (TableHelpers.SR3Prefix));
			// The tree reads only after m_doc and m_nsManager both refer to the new document.
			m_tree.ReadSpells();
			Modified = false;
		}

		SpellToolbar m_tree;
		public SpellToolbar Tree
			{
				get
				{
					return m_tree;
				}
			}
		SpellListToolbar m_spellList;
		public SpellListToolbar SpellListControl
			{
				get
				{
					return m_spellList;
				}
			}

		/// <summary>
		/// Each open document window whose control implements ISave writes its state into the
		/// document, and other views are skipped. This runs before saving to disk, on close and
		/// whenever the active document changes.
		/// </summary>
		private void SaveViews()
		{
			foreach (DWDocumentWindow window in dwManager.Documents)
			{
				if (window.Child is EvbeTor.ReusableCode.Util.ISave)
				{
					((EvbeTor.ReusableCode.Util.ISave) window.Child).Save();
				}
			}
		}

		/// <summary>
		/// SaveViews runs first, so edits still held in open views reach the file. The writer
		/// creates or overwrites the file and is closed by the using block before Modified is
		/// cleared. If writing throws, Modified stays true.
		/// </summary>
		private void SaveSpells (string fileName)
		{
			SaveViews();
			using (XmlTextWriter writer = new XmlTextWriter (fileName, System.Text.Encoding.UTF8))
			{
				writer.Formatting = Formatting.Indented;
				Document.Save (writer);
			}
			Modified = false;
		}

		/// <summary>
		/// Returns true when the caller may discard the current document: nothing is modified, the
		/// user chose No, or the user chose Yes and the file was saved. Cancel, or cancelling the Save
		/// As that Yes opens, returns false.
		/// </summary>
		private bool CheckForDirty()
		{
			if (Modified)
			{
				DialogResult rc = MessageBox.Show (this, "Do you want to save the current spells file?", "Confirm Save Dirty", MessageBoxButtons.YesNoCancel);
				if (rc == DialogResult.Yes)
				{
					miSave_Click (miSave, new EventArgs());
					// miSave_Click may open Save As, and only a completed write clears Modified,
					// so !Modified tells whether the save really happened.
					return !Modified;
				}
				return rc == DialogResult.No;
			}
			return true;
		}
		/// <summary>
		/// New and Close behave the same: once confirmed, both leave an empty, unnamed document.
		/// </summary>
		private void miNew_Click(object sender, System.EventArgs e)
		{
			if (CheckForDirty())
			{
				ResetSpells();
			}
		}

		private void miClose_Click(object sender, System.EventArgs e)
		{
			if (CheckForDirty())
			{
				ResetSpells();
			}
		}

		/// <summary>
		/// With no file name yet, Save behaves like Save As, which can be cancelled and leave the
		/// document dirty.
		/// </summary>
		private void miSave_Click(object sender, System.EventArgs e)
		{
			if (FileName.Length == 0)
			{
				miSaveAs_Click (miSaveAs, e);
				return;
			}
			SaveSpells (FileName);
		}

		/// <summary>
		/// Unsaved work is settled before the dialog opens; cancelling the dialog afterwards leaves
		/// the current document open.
		/// </summary>
		private void miOpen_Click(object sender, System.EventArgs e)
		{
			if (CheckForDirty())
			{
				OpenFileDialog openDialog = new OpenFileDialog();
				openDialog.AddExtension = true;
				openDialog.CheckPathExists = true;
				openDialog.CheckFileExists = true;
				openDialog.DefaultExt = "sr3ma";
				openDialog.RestoreDirectory = true;
				openDialog.Filter = "Shadowrun Magic Files (*.sr3ma)|*.sr3ma";
				if (openDialog.ShowDialog() == DialogResult.OK)
				{
					ReadSpells (openDialog.FileName);
				}
			}
		}

		/// <summary>
		/// FileName is set before writing, so the title and later plain saves use the new path, and
		/// the path joins the recent list after the write. Cancelling changes nothing.
		/// </summary>
		private void miSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveDialog = new SaveFileDialog();
			saveDialog.AddExtension = true;
			saveDialog.CheckPathExists = true;
			saveDialog.CreatePrompt = false;
			saveDialog.DefaultExt = "sr3ma";
			saveDialog.OverwritePrompt = true;
			saveDialog.RestoreDirectory = true;
			saveDialog.Filter = "Shadowrun Magic Files (*.sr3ma)|*.sr3ma";
			if (saveDialog.ShowDialog() == DialogResult.OK)
			{
				FileName = saveDialog.FileName;
				SaveSpells (m_fileName);
				MRU.AddMRUItem (FileName);
			}
		}

		/// <summary>
		/// Brings forward the first open view for the same tree node; a new view is opened only
		/// when none matches.
		/// </summary>
		public void DoubleClickOnNode (XmlElement node, TreeNode treeNode)
		{
			foreach (DWDocumentWindow window in dwManager.Documents)
			{
				if (window.Child is TreeNodeUserControl)
				{
					TreeNodeUserControl view = (TreeNodeUserControl) window.Child;
					if (view.IsSame (treeNode))
					{
						window.Activate();
						return;
					}
				}
			}
			CreateNewView (node, treeNode);
		}

		/// <summary>
		/// Hides the first view showing the given tree node; nothing happens when no view does.
		/// </summary>
		public void CloseView (XmlElement node, TreeNode treeNode)
		{
			foreach (DWDocumentWindow window in dwManager.Documents)
			{
				if (window.Child is TreeNodeUserControl)
				{
					TreeNodeUserControl view = (TreeNodeUserControl) window.Child;
					if (view.IsSame (treeNode))
					{
						window.Hide();
						return;
					}
				}
			}
		}

		/// <summary>
		/// Only elements whose qualified name is the SR3 prefix plus ":Spell" get a view, and any
		/// other node is ignored. The view's Modified and TextChanged events drive the dirty flag
		/// and the tab caption.
		/// </summary>
		private void CreateNewView (XmlElement node, TreeNode treeNode)
		{
			if (node.Name.Equals (TableHelpers.SR3Prefix + ":Spell"))
			{
				SpellView spellView = new SpellView (node, treeNode);
				DWDocumentWindow spellTab = dwManager.CreateDocumentWindow (spellView.Text, spellView.Text, 0, spellView);
				spellView.Modified += new EventHandler (ViewModified);
				spellView.TextChanged += new EventHandler (View_TextChanged);
				spellTab.Activate();
				spellTab.Text = spellView.Text;
			}
		}

		/// <summary>
		/// Copies the sending view's Text to its tab, keeping the caption in step with the view.
		/// </summary>
		private void View_TextChanged(object sender, EventArgs e)
		{
			foreach (DWDocumentWindow window in dwManager.Documents)
			{
				if (window.Child.Equals (sender))
				{
					window.Text = window.Child.Text;
				}
			}
		}

		/// <summary>
		/// Any edit in any view marks the whole document dirty, adding the trailing * to the title.
		/// </summary>
		private void ViewModified(object sender, EventArgs e)
		{
			Modified = true;
		}

		private void MainFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// If we aren't in the designer, then check if 
			// it's ok to close the spells database
			// (in case the user forgot to save his work).
			if (!DesignMode)
			{
				// Cancel, or a cancelled Save As, keeps the form open.
				e.Cancel = !CheckForDirty();
			}
		}

		private void MainFrame_Load(object sender, System.EventArgs e)
		{
			if (!DesignMode)
			{
				// A file that no longer loads is reported by ReadSpells, and the empty document
				// from the constructor stays.
				if (m_lastOpenFile.Length > 0)
					ReadSpells (m_lastOpenFile);
			}
		}

		/// <summary>
		/// Hands the new name, book and group to the tree so it can show the node again; the
		/// remaining arguments are fixed for spell views.
		/// </summary>
		public void ReshowSpell (XmlNode node, string newName, string newBook, string newGroup, TreeNodeUserControl view)
		{
			m_tree.ShowNode (node, newName, newBook, newGroup, true, view, ViewType.SpellView, true);
		}

		private void mimEdit_Popup(object sender, System.EventArgs e)
		{
			// Delete is enabled only when the tree reports its selection as deletable.
			miDeleteItem.Enabled = m_tree.SelectedDeletableNode;
		}

		XmlDocument m_mainTables = null;
		public XmlDocument MainTables
			{
				get
				{
					// Loaded on first access and then cached; a null result is loaded again on the
					// next access.
					if (m_mainTables == null)
						m_mainTables = TableHelpers.LoadMainTables();
					return m_mainTables;
				}
			}

		/// <summary>
		/// One list view is created with the frame and reused each time ForceShowSpellListView
		/// opens a tab for it.
		/// </summary>
		SpellListView m_spellListView = new SpellListView();

		public bool GroupByBook
			{ get { return miGroupByBook.Checked;}}
		public bool GroupByGroup
			{ get { return miGroupByGroup.Checked;}}
		public bool GroupAlphabetically
			{ get { return miGroupAlphabetically.Checked;}}

		private void miGroupByBook_Click(object sender, System.EventArgs e)
		{
			// The check flips before RereadTree, so the rebuild runs with the new value exposed by
			// GroupByBook. The other two grouping handlers follow the same order.
			miGroupByBook.Checked = !miGroupByBook.Checked;
			m_tree.RereadTree();
		}

		private void miDeleteItem_Click(object sender, System.EventArgs e)
		{
			m_tree.DeleteSelectedItem();
		}

		private void miAbout_Click(object sender, System.EventArgs e)
		{
			// The dialog is shown modally and disposed as soon as it closes.
			About dialog = new About();
			dialog.Icon = Icon;
			dialog.DisplayImage = Icon.ToBitmap();
			dialog.ShowDialog (this);
			dialog.Dispose();
		}

		private void miGroupByGroup_Click(object sender, System.EventArgs e)
		{
			miGroupByGroup.Checked = !miGroupByGroup.Checked;
			m_tree.RereadTree();
		}

		private void miGroupAlphabetically_Click(object sender, System.EventArgs e)
		{
			miGroupAlphabetically.Checked = !miGroupAlphabetically.Checked;
			m_tree.RereadTree();
		}
		// Make sure we have pointers to the tool windows
		private void dwManager_LayoutLoaded(object sender, System.EventArgs e)
		{
			// Looks each tool window up by name after a layout loads. A window missing from the
			// layout makes the lookup throw, the field becomes null, and the View menu recreates
			// that window on demand.
			try
			{
				twTreeToolbar = dwManager.ToolWindows[dwManager.ToolWindows.IndexOf (TreeToolbarName)];
			}
			catch (Exception)
			{
				twTreeToolbar = null;
			}
			try
			{
				twSpellListToolbar = dwManager.ToolWindows[dwManager.ToolWindows.IndexOf (SpellListToolbarName)];
			}
			catch (Exception)
			{
				twSpellListToolbar = null;
			}
		}

		DWToolWindow twTreeToolbar;
		DWToolWindow twSpellListToolbar;

		/// <summary>
		/// Checked is set by mimView_Popup, so it means the tree window is showing and the click
		/// hides it. Otherwise the window is recreated if missing, docked left at 200 by 300, and
		/// activated.
		/// </summary>
		private void miSpellTree_Click(object sender, System.EventArgs e)
		{
			if (miSpellTree.Checked)
			{
				twTreeToolbar.Hide();
			}
			else
			{
				if (twTreeToolbar == null)
				{
					twTreeToolbar = dwManager.CreateToolWindow (TreeToolbarName, TreeToolbarName, 0, m_tree);
					twTreeToolbar.DockTo (dwManager, DockStyle.Left, new Size (200, 300));     
				}
				twTreeToolbar.Activate();
			}
		}

		private void miSpellLists_Click(object sender, System.EventArgs e)
		{
			if (miSpellLists.Checked)
			{
				twSpellListToolbar.Hide();
			}
			else
			{
				// A recreated spell-list window is attached to the tree window when one exists;
				// otherwise it docks on the left alone.
				if (twSpellListToolbar == null)
				{
					twSpellListToolbar = dwManager.CreateToolWindow (SpellListToolbarName, SpellListToolbarName, 0, m_spellList);
					if (twTreeToolbar != null)
					{
						twSpellListToolbar.Attach (twTreeToolbar);   
					}
					else
					{
						twSpellListToolbar.DockTo (dwManager, DockStyle.Left, new Size (200, 300));
					}
				}
				twSpellListToolbar.Activate();
			}
		}

		private void mimView_Popup(object sender, System.EventArgs e)
		{
			// A tool window counts as shown when it exists and has a parent.
			miSpellTree.Checked = twTreeToolbar != null && twTreeToolbar.Parent != null;
			miSpellLists.Checked = twSpellListToolbar != null && twSpellListToolbar.Parent != null;
		}

		private void miInsertSpell_Click(object sender, EventArgs e)
		{
			// Create new spell node
			XmlElement spellElement = m_doc.CreateElement (TableHelpers.SR3Prefix, "Spell", TableHelpers.SR3Namespace);
			// Reuses the Spells container under the root when present and creates it otherwise, so
			// the first insert into a new document builds it.
			XmlElement spellsElement = (XmlElement) m_doc.DocumentElement.SelectSingleNode ("./" + 
				TableHelpers.SR3Prefix + ":Spells", TableHelpers.NSManager);
			if (spellsElement == null)
			{
				spellsElement = m_doc.CreateElement (TableHelpers.SR3Prefix, "Spells", TableHelpers.SR3Namespace);
				m_doc.DocumentElement.AppendChild (spellsElement);
			}
			spellsElement.AppendChild (spellElement);
			// The view opens with no tree node. The dirty flag and the count change at once,
			// before anything is typed.
			CreateNewView (spellElement, null);
			Modified = true;
			SpellCount++;
		}
		private void mimFile_Popup(object sender, System.EventArgs e)
		{
			bool activeViewIsPrintable = false;
			// Print and Print Preview are enabled only while the active document is the spell list
			// view.
			if (dwManager.ActiveDocument != null
				&& dwManager.ActiveDocument.Child is SpellListView)
			{
				activeViewIsPrintable = true;
			}
			miPrint.Enabled = activeViewIsPrintable;
			miPrintPreview.Enabled = activeViewIsPrintable;
		}

		private void miPrint_Click(object sender, EventArgs e)
		{
			if (dwManager.ActiveDocument != null
				&& dwManager.ActiveDocument.Child is SpellListView)
			{
				((SpellListView) dwManager.ActiveDocument.Child).Print();
			}
		}

		private void miPrintPreview_Click(object sender, EventArgs e)
		{
			if (dwManager.ActiveDocument != null
				&& dwManager.ActiveDocument.Child is SpellListView)
			{
				((SpellListView) dwManager.ActiveDocument.Child).PrintPreview();
			}
		}

		/// <summary>
		/// Activates an open spell list tab if there is one; otherwise opens the shared
		/// m_spellListView in a new tab.
		/// </summary>
		public void ForceShowSpellListView()
		{
			foreach (DWDocumentWindow window in dwManager.Documents)
			{
				if (window.Child is SpellListView)
				{
					window.Activate();
					return;
				}
			}
			{
				DWDocumentWindow spellListViewTab = dwManager.CreateDocumentWindow (m_spellListView.Text, m_spellListView.Text, 0, m_spellListView);
				spellListViewTab.Activate();
			}
		}

		/// <summary>
		/// Refreshes the first open spell list view; nothing happens when none is open.
		/// </summary>
		public void UpdateSpellList()
		{
			foreach (DWDocumentWindow window in dwManager.Documents)
			{
				if (window.Child is SpellListView)
				{
					((SpellListView) window.Child).UpdateHTML();
					return;
				}
			}
		}

		private void dwManager_ActiveDocumentChanged(object sender, System.EventArgs e)
		{
			// The view switched away from writes its edits into the document, so the tree and
			// the spell list show them.
			SaveViews();
			if (dwManager.ActiveDocument != null)
			{
				System.Windows.Forms.Control child = dwManager.ActiveDocument.Child;
				if (child is TreeNodeUserControl)
				{
					// A spell view becoming active is passed to the tree, and the spell list view
					// regenerates its HTML. UpdateShowButton runs whether or not any document is
					// active.
					Tree.ActivateView ((TreeNodeUserControl) child);
				}
				else if (child is SpellListView)
				{
					((SpellListView) child).UpdateHTML();
				}
			}
			m_spellList.UpdateShowButton();
		}

		private void dwManager_DocumentWindowClosed(object sender, DWDocumentWindowEventArgs e)
		{
			// Keeps the spell list control's show button in step after a tab closes.
			m_spellList.UpdateShowButton();
		}

		private void dwManager_DocumentWindowClosing(object sender, DWDocumentWindowEventArgs e)
		{
			// A closing view writes its edits into the document first, so closing a tab keeps its
			// changes.
			if (e.DocumentWindow.Child is EvbeTor.ReusableCode.Util.ISave)
			{
				((EvbeTor.ReusableCode.Util.ISave) e.DocumentWindow.Child).Save();
			}
		}

		/// <summary>
		/// The control in the active document window, or null when no document is active.
		/// </summary>
		public System.Windows.Forms.Control ActiveView
		{
			get
			{
				if (dwManager.ActiveDocument != null)
				{
					return dwManager.ActiveDocument.Child;
				}
				return null;
			}
		}
	}
} // namespace
