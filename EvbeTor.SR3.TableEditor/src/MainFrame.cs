/*
 * Runs the table editor's main window: a dockable-window frame with a table tree tool window on
 * the left and one document window per open table, all editing a single in-memory XmlDocument.
 * File commands go through CheckForDirty, then ResetTables or ReadTables to replace that document,
 * or SaveTables to write it out. Open TableViews write their edits back into the document before
 * each save and whenever their window closes. Window bounds, dock layout, recent files, the last
 * open file and the grouping option are read from the user config at construction and written back
 * on close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using ActiproSoftware.DockableWindow;
using EvbeTor.ReusableCode.Windows;
using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Forms;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.TableEditor
{
	public class MainFrame : System.Windows.Forms.Form
	{
        #region Constants.
        /// <summary>
        /// Used as both the key and the title of the table tree tool window, and as the key for
        /// finding that window again after a layout is restored.
        /// </summary>
        private const string TableTreeName = "Tables";
        #endregion

        #region Specified Declarations.
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.MenuItem mimFile;
        private System.Windows.Forms.MenuItem mimHelp;
        private System.Windows.Forms.MenuItem miRecentTables;
        private System.Windows.Forms.MenuItem miOpen;
        private System.Windows.Forms.MenuItem miSave;
        private System.Windows.Forms.MenuItem miSaveAs;
        private System.Windows.Forms.MenuItem miSeperator2;
        private System.Windows.Forms.MenuItem miNew;
        private System.Windows.Forms.MenuItem miClose;
        private System.Windows.Forms.MenuItem miSeperator1;
        private System.Windows.Forms.MenuItem mimEdit;
        private System.Windows.Forms.MenuItem miInsertNewTable;
        private System.Windows.Forms.MenuItem miDeleteTable;
        private System.Windows.Forms.MenuItem miEditTable;
        private System.Windows.Forms.MenuItem miSeperator3;
        private System.Windows.Forms.MenuItem miAbout;
		private System.Windows.Forms.MenuItem mimView;
		private System.Windows.Forms.MenuItem miGroupBy;
		private System.Windows.Forms.MenuItem miGroupByBook;
        private ActiproSoftware.DockableWindow.DWManager dwManager;
        private System.Windows.Forms.ImageList dwManagerImageList;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem miTableTree;
        private ActiproSoftware.DockableWindow.DWToolWindow twTableTree;
        #endregion

		#region Member Varables
		private EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig m_config;			//Used to store all settings.
		private MRUManager m_mru;																//Manages the MRU list.
        /// <summary>
        /// Set in Main only after the constructor returns, so Current is null while the constructor
        /// is running.
        /// </summary>
        private static MainFrame m_current;                                                     //The current single instance of MainFrame.
        private bool m_modified = false;                                                        //True if we have unsaved data.
        private string m_fileName = "";                                                         //The name of the file we've saved to.
		private string m_lastOpenFile = "";                                                     //The last open file name.
        #endregion

        #region Member functions
        public MainFrame()
        {
            // Everything below needs the designer-built controls, above all dwManager and the menu
            // items that LoadState sets.
            InitializeComponent();
            if (!base.DesignMode)
            {
				// The table tree tool window is created from scratch here, before LoadState
				// restores any saved dock layout over it.
				dwManager.ClearLayout();
                m_tables = new TableToolbar();
                twTableTree = dwManager.CreateToolWindow(TableTreeName, TableTreeName, 0, m_tables);
                twTableTree.DockTo(dwManager, DockStyle.Left, new Size(200, 300));
                twTableTree.Activate();

                m_config = new ApplicationUserConfig();

                m_mru = new MRUManager(this.miRecentTables, new System.EventHandler(this.miRecentTables_Click));

				// The size read here was saved after the first show's font scaling, so it is not
				// scaled again (Mono's font differs from the designer's 5x13 base).
				this.AutoScale = false;
				// LoadState must run after m_config and m_mru exist, because it reads through both
				// of them and fills the recent-files menu.
				LoadState();

                // Starts every session with an empty document, so m_doc and m_nsManager are never
                // null, even if MainFrame_Load later opens the last file.
                ResetTables();
                UpdateTitle();
            }
        }

        protected virtual string WindowStateConfigLocation { get { return "Settings/MainFrame"; } }

        public virtual EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig Config { get { return m_config; } }

        protected MRUManager MRU { get { return m_mru; } }

        public static MainFrame Current { get { return m_current; } }

		/// <summary>
		/// The table tree reads this to decide how to group tables, so the menu check mark is the
		/// only place this setting is stored.
		/// </summary>
		public bool GroupByBook { get { return miGroupByBook.Checked; } }
		#endregion

        #region Load and Save state
        private void LoadSizeAndLocation()
        {
            if (DesignMode)
                return;

            // Each value falls back to a default when it is missing from the config, so the first
            // run opens at Normal size 800 by 600.
            this.WindowState = (FormWindowState)Config.ReadProfileInt(WindowStateConfigLocation, "windowState", (int)FormWindowState.Normal);
            this.Width = Config.ReadProfileInt(WindowStateConfigLocation, "width", 800);
            this.Height = Config.ReadProfileInt(WindowStateConfigLocation, "height", 600);
            // -32000 marks a missing position. The test below accepts a stored position only if
            // both X and Y are at least -100. For example, a stored x of -8 is used with Manual
            // placement, but a missing x gives -32000 and the window is centred on screen.
            Point loc = new Point(Config.ReadProfileInt(WindowStateConfigLocation, "x", -32000), Config.ReadProfileInt(WindowStateConfigLocation, "y", -32000));

            if (loc.X >= -100 && loc.Y >= -100)
            {
                SetDesktopLocation(loc.X, loc.Y);
                this.StartPosition = FormStartPosition.Manual;
            }
            else
                this.StartPosition = FormStartPosition.CenterScreen;
        }

        protected virtual void LoadState()
        {
            if (DesignMode)
                return;

			LoadSizeAndLocation();
			// Restores the saved dock layout for the table tree and any other windows the layout
			// manager holds.
			m_config.ReadProfile("LayoutManager", dwManager);
            m_mru.ParseMRU(m_config.ReadProfileString("Settings/MRU", "RecentTables", ""));
			m_lastOpenFile = m_config.ReadProfileString("Settings", "LastOpenFile", "");
			this.miGroupByBook.Checked = m_config.ReadProfileBool("Settings", "GroupByBook", true);
        }

        protected virtual void SaveState()
        {
            if (DesignMode)
                return;

            // A minimized window is saved as Normal, so the next start never opens minimized.
            Config.WriteProfile(WindowStateConfigLocation, "windowState",
                (this.WindowState == FormWindowState.Minimized) ? (int)FormWindowState.Normal : (int)this.WindowState);
            // Bounds are written only in the Normal state, so closing while maximized keeps the
            // last restored size and position for the next start.
            if (this.WindowState == FormWindowState.Normal)
            {
                Config.WriteProfile(WindowStateConfigLocation, "width", this.Width);
                Config.WriteProfile(WindowStateConfigLocation, "height", this.Height);
                Config.WriteProfile(WindowStateConfigLocation, "x", this.DesktopLocation.X);
                Config.WriteProfile(WindowStateConfigLocation, "y", this.DesktopLocation.Y);
            }
			m_config.WriteProfile("LayoutManager", dwManager);
            m_config.WriteProfile("Settings/MRU", "RecentTables", m_mru.CreateMRUString());
			// Saving the current FileName lets MainFrame_Load reopen it next time; an empty name
			// means no file is reopened.
			m_config.WriteProfile("Settings", "LastOpenFile", FileName);
			m_config.WriteProfile("Settings", "GroupByBook", this.miGroupByBook.Checked);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
            base.Dispose( disposing );
        }

		#region InitializeComponent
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
            this.miGroupByBook = new System.Windows.Forms.MenuItem();
            this.miNew = new System.Windows.Forms.MenuItem();
            this.miInsertNewTable = new System.Windows.Forms.MenuItem();
            this.miGroupBy = new System.Windows.Forms.MenuItem();
            this.mimFile = new System.Windows.Forms.MenuItem();
            this.miOpen = new System.Windows.Forms.MenuItem();
            this.miSeperator1 = new System.Windows.Forms.MenuItem();
            this.miSave = new System.Windows.Forms.MenuItem();
            this.miSeperator2 = new System.Windows.Forms.MenuItem();
            this.miRecentTables = new System.Windows.Forms.MenuItem();
            this.miSeperator3 = new System.Windows.Forms.MenuItem();
            this.mimHelp = new System.Windows.Forms.MenuItem();
            this.miDeleteTable = new System.Windows.Forms.MenuItem();
            this.mimView = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.miTableTree = new System.Windows.Forms.MenuItem();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.mimEdit = new System.Windows.Forms.MenuItem();
            this.miEditTable = new System.Windows.Forms.MenuItem();
            this.dwManager = new ActiproSoftware.DockableWindow.DWManager();
            this.dwManagerImageList = new System.Windows.Forms.ImageList(this.components);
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
            this.miSaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
            this.miSaveAs.Text = "Save &as...";
            this.miSaveAs.Click += new System.EventHandler(this.miSaveAs_Click);
            // 
            // miAbout
            // 
            this.miAbout.Index = 0;
            this.miAbout.Text = "&About Table Editor...";
            this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 383);
            this.statusBar.Name = "statusBar";
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(616, 20);
            this.statusBar.TabIndex = 0;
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
            // miInsertNewTable
            // 
            this.miInsertNewTable.Index = 0;
            this.miInsertNewTable.Text = "&Insert New Table...";
            this.miInsertNewTable.Click += new System.EventHandler(this.miInsertNewTable_Click);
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
                                                                                    this.miRecentTables});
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
            // miRecentTables
            // 
            this.miRecentTables.Index = 7;
            this.miRecentTables.Text = "&Recent Table Files";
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
            // miDeleteTable
            // 
            this.miDeleteTable.Index = 3;
            this.miDeleteTable.Text = "&Delete Table...";
            this.miDeleteTable.Click += new System.EventHandler(this.miDeleteTable_Click);
            // 
            // mimView
            // 
            this.mimView.Index = 2;
            this.mimView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.miGroupBy,
                                                                                    this.menuItem1,
                                                                                    this.miTableTree});
            this.mimView.Text = "&View";
            this.mimView.Popup += new System.EventHandler(this.mimView_Popup);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.Text = "-";
            // 
            // miTableTree
            // 
            this.miTableTree.Index = 2;
            this.miTableTree.Text = "&Table Tree";
            this.miTableTree.Click += new System.EventHandler(this.miTableTree_Click);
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
                                                                                    this.miInsertNewTable,
                                                                                    this.miEditTable,
                                                                                    this.miSeperator3,
                                                                                    this.miDeleteTable});
            this.mimEdit.Text = "&Edit";
            // 
            // miEditTable
            // 
            this.miEditTable.Index = 1;
            this.miEditTable.Text = "&Edit Table...";
            this.miEditTable.Click += new System.EventHandler(this.miEditTable_Click);
            // 
            // dwManager
            // 
            this.dwManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dwManager.ImageList = this.dwManagerImageList;
            this.dwManager.Name = "dwManager";
            this.dwManager.Size = new System.Drawing.Size(616, 383);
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
            // MainFrame
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(616, 403);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.dwManager,
                                                                          this.statusBar});
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu;
            this.Name = "MainFrame";
            this.Text = "Table Editor";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainFrame_Closing);
            this.Load += new System.EventHandler(this.MainFrame_Load);
            this.ResumeLayout(false);

		}
		#endregion
        #endregion

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!DesignMode)
            {
                // Views write their edits into the document, and all state is saved, before
                // base.OnClosing raises the Closing event, where MainFrame_Closing may still
                // cancel the close.
                SaveViews();
                SaveState();
                m_config.SaveAppState();
            }
            base.OnClosing (e);
        }

        /// <summary>
        /// Windows Forms and its common dialogs need a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main() 
        {
            // Stored before Application.Run so that other code can reach the frame through
            // MainFrame.Current while the message loop runs.
            m_current = new MainFrame();
            Application.Run(MainFrame.Current);
        }

        #region Properties
        public bool Modified
        {
            get
            {
                return m_modified;
            }
            set
            {
                // Every change refreshes the title bar. FileName's setter does not, so callers
                // that change the name rely on a later Modified assignment to show it.
                m_modified = value;
                UpdateTitle();
            }
        }

        public void UpdateTitle()
        {
            // For example, with FileName "a.sr3ta" and unsaved changes, the title becomes "Table
            // Editor - a.sr3ta *"; with no file and no changes it stays "Table Editor".
            string sTitle = "Table Editor";
            if (FileName.Length > 0)
                sTitle += " - " + FileName;
            if (this.Modified)
                sTitle += " *";
            this.Text = sTitle;
        }

        public string FileName
        {
            get { return m_fileName; }
            set { m_fileName = value; }
        }

        private XmlDocument m_doc;				//The current document.
        public XmlDocument Document { get { return m_doc; } }

        private XmlNamespaceManager m_nsManager;	//The current NamespaceManager.
        public XmlNamespaceManager NSManager { get { return m_nsManager; } }
        #endregion

        #region Recent Files Manager
        private void miRecentTables_Click(object sender, System.EventArgs e)
        {
            if (CheckForDirty())
                ReadTables(m_mru.GetRealMenuText(((MenuItem)sender).Text));
        }
        #endregion

        #region File IO
        private void ResetTables()
        {
            // The views are closed first, and each writes itself back as it closes; Documents
            // enumerates a snapshot, so closing inside the loop is safe.
            foreach (DWDocumentWindow window in dwManager.Documents)
                window.Close();
            // FileName is cleared before Modified is set, so the title refresh triggered by
            // Modified already shows the untitled state.
            FileName = "";
            m_tables.ResetTables();
            Modified = false;
            m_doc = new XmlDocument();
            // The new root is a Tables element in the SR3 namespace under the SR3 prefix, and its
            // default xmlns attribute is set to the main namespace.
            m_doc.AppendChild(m_doc.CreateElement(TableHelpers.SR3Prefix, "Tables", TableHelpers.SR3Namespace));
            m_doc.DocumentElement.SetAttribute("xmlns", TableHelpers.MainNamespace);
            m_nsManager = new XmlNamespaceManager(m_doc.NameTable);
            // The prefix is mapped to the namespace the document itself declares for it, so XPath
            // queries through NSManager match the document's own declaration.
            m_nsManager.AddNamespace(TableHelpers.SR3Prefix, m_doc.DocumentElement.GetNamespaceOfPrefix(TableHelpers.SR3Prefix));
        }

        private void ReadTables(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch any external resources the file refers to.
            doc.XmlResolver = null;
            // A missing or unreadable file is reported and leaves the open tables as they are.
            try
            {
                doc.Load(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Open", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The old document is reset only after the new file has loaded, so any open views
            // write back into the old document before it is replaced.
            ResetTables();
            FileName = fileName;
            // Only a successful load adds the file to the recent-files list.
            m_mru.AddMRUItem(FileName);
            m_doc = doc;
            m_nsManager = new XmlNamespaceManager(m_doc.NameTable);
            m_nsManager.AddNamespace(TableHelpers.SR3Prefix, m_doc.DocumentElement.GetNamespaceOfPrefix(TableHelpers.SR3Prefix));
            // The toolbar is repopulated only after the new document and namespace manager are in
            // place.
            m_tables.ReadTables();
            Modified = false;
        }

        private TableToolbar m_tables;
        public TableToolbar Tables { get { return m_tables; } }

		private void SaveViews()
		{
			foreach(DWDocumentWindow window in dwManager.Documents)
			{
				if (window.Child is TableView)
				{
					((TableView)window.Child).Save();
				}
			}
		}

        private void SaveTables(string fileName)
        {
			// Open views are flushed first, so their pending edits reach m_doc before it is
			// serialised.
			SaveViews();
            // The using block closes the file even if Save throws; in that case Modified below is
            // not cleared and the document stays marked dirty.
            using (XmlTextWriter writer = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                m_doc.Save(writer);
            }
            Modified = false;
        }

        /// <summary>
        /// True means the caller may discard the current document; Cancel, or cancelling the Save As
        /// that Yes opens, gives false and leaves everything as it is.
        /// </summary>
        private bool CheckForDirty()
        {
            if (Modified)
            {
                DialogResult result = 
                    MessageBox.Show(this, 
                        "Do you want to save the current table file?", "Confirm Save Dirty", 
                        MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Yes)
                {
                    // Saving may open Save As; if that dialog is cancelled, Modified stays true
                    // and the result below is false.
                    miSave_Click(miSave, new System.EventArgs());
                    return !Modified;
                }
                return result == DialogResult.No;
            }
            return true;
        }

        private void miNew_Click(object sender, System.EventArgs e)
        {
            if (CheckForDirty())
                ResetTables();
        }

        private void miClose_Click(object sender, System.EventArgs e)
        {
            if (CheckForDirty())
                ResetTables();
        }

        private void miSave_Click(object sender, System.EventArgs e)
        {
            // A document that has never been saved has no name, so Save falls through to Save As.
            if (FileName.Length == 0)
            {
                miSaveAs_Click(miSaveAs, e);
                return;
            }

            SaveTables(FileName);
        }

        private void miOpen_Click(object sender, System.EventArgs e)
        {
            if (CheckForDirty())
            {
                OpenFileDialog fileOpen = new OpenFileDialog();
                fileOpen.AddExtension = true;
                fileOpen.CheckPathExists = true;
                fileOpen.CheckFileExists = true;
                // Used both as the extension appended to names typed without one and, through
                // Filter, as the only file type shown.
                fileOpen.DefaultExt = "sr3ta";
                fileOpen.RestoreDirectory = true;
                fileOpen.Filter = "D&D Table Files (*.sr3ta)|*.sr3ta";
                if (fileOpen.ShowDialog() == DialogResult.OK)
                {
                    ReadTables(fileOpen.FileName);
                }
            }
        }

        private void miSaveAs_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog fileSave = new SaveFileDialog();
            fileSave.AddExtension = true;
            fileSave.CheckPathExists = true;
            fileSave.CreatePrompt = false;
            fileSave.DefaultExt = "sr3ta";
            fileSave.OverwritePrompt = true;
            fileSave.RestoreDirectory = true;
            fileSave.Filter = "D&D Table Files (*.sr3ta)|*.sr3ta";
            if (fileSave.ShowDialog() == DialogResult.OK)
            {
                // The name is stored before saving, and SaveTables then clears Modified, which
                // refreshes the title with the new name.
                FileName = fileSave.FileName;
                SaveTables(m_fileName);
                m_mru.AddMRUItem(FileName);
            }
        }
        #endregion

        #region Table View management.
        public void DoubleClickOnTable(XmlElement tableNode, TreeNode treeNode)
        {
            // At most one view is kept per table: an existing view for the same table node is
            // brought to the front instead of opening a second one.
            foreach(DWDocumentWindow window in dwManager.Documents)
			{
				if (window.Child is TableView &&
					((TableView)window.Child).IsSame(tableNode))
				{
					window.Activate();
					return;
				}
			}
            CreateNewTableView(tableNode, treeNode);
        }

		private void CreateNewTableView(XmlElement tableNode, TreeNode treeNode)
		{
            TableView child = new TableView(Config, tableNode, treeNode);
            DWDocumentWindow wnd = 
                dwManager.CreateDocumentWindow(child.Text, child.Text, 0, child);
            wnd.Activate();
            // These subscriptions link the view back to the frame, so its edits mark the file
            // dirty and its renames update the window caption.
            child.Modified += new EventHandler(ViewModified);
            child.TextChanged += new EventHandler(View_TextChanged);
		}
        #endregion

        #region Event Handlers
        private void View_TextChanged(object sender, System.EventArgs e)
        {
            // Finds the document window that hosts the sender and copies the view's new text into
            // that window's caption.
            foreach(DWDocumentWindow window in dwManager.Documents)
			{
				if (window.Child.Equals(sender))
				{
					window.Text = window.Child.Text;
				}
			}
        }

        private void ViewModified(object sender, System.EventArgs e)
        {
            // Any edit in a view marks the whole file dirty and asks the table tree to redisplay
            // that view's table.
            Modified = true;
            m_tables.ReshowTable((TableView)sender);
        }

        private void MainFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!DesignMode)
                e.Cancel = !CheckForDirty();
        }

        private void miInsertNewTable_Click(object sender, System.EventArgs e)
        {
            EditTable edit = new EditTable(Config);
            // The new table gets empty Schema and Data children, but it is added to the document
            // only if the dialog returns OK; on cancel the detached element is simply dropped.
            XmlElement table = m_doc.CreateElement(TableHelpers.SR3Prefix, "Table", TableHelpers.SR3Namespace);
            XmlElement schema = m_doc.CreateElement(TableHelpers.SR3Prefix, "Schema", TableHelpers.SR3Namespace);
            XmlElement data = m_doc.CreateElement(TableHelpers.SR3Prefix, "Data", TableHelpers.SR3Namespace);
            table.AppendChild(schema);
            table.AppendChild(data);
            edit.TableNode = table;
            if (edit.ShowDialog() == DialogResult.OK)
            {
                m_doc.DocumentElement.AppendChild(table);
                // The tree node is created before the view, so the view can be tied to it.
                TreeNode treeNode = m_tables.AddTableToTree(table);
				CreateNewTableView(table, treeNode);
                Modified = true;
            }
            // Disposed on both the OK and the cancel path.
            edit.Dispose();
        }

        private void miEditTable_Click(object sender, System.EventArgs e)
        {
            // The selected table's view is opened (or activated) and runs its Edit..., so the
            // view is rebuilt from the edited table.
            PropertyTreeNode treeNode = m_tables.SelectedTableNode;
            // Does nothing when no table is selected in the tree.
            if (treeNode == null)
                return;
            DoubleClickOnTable((XmlElement)treeNode.GetProperty("table"), treeNode);
            ((TableView)dwManager.ActiveDocument.Child).ShowEditDialog();
        }

        private void miDeleteTable_Click(object sender, System.EventArgs e)
        {
            PropertyTreeNode treeNode = m_tables.SelectedTableNode;
            if (treeNode == null)
                return;
            XmlElement table = (XmlElement)treeNode.GetProperty("table");
            if (MessageBox.Show(this, "Do you want to delete the table " + table.GetAttribute("name") + "?",
                "Confirm Delete", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            // Views showing the table are closed first; their closing handler saves them back into
            // the table before it is removed.
            foreach (DWDocumentWindow window in dwManager.Documents)
            {
                if (window.Child is TableView && ((TableView)window.Child).IsSame(table))
                    window.Close();
            }
            // The element is removed from its own parent, then from the tree, so the document and
            // the tree stay in step.
            table.ParentNode.RemoveChild(table);
            treeNode.Remove();
            Modified = true;
        }

        private void MainFrame_Load(object sender, System.EventArgs e)
        {
            // Reopens the file that was open at the last close; if that load fails, ReadTables
            // reports it and the empty document stays.
            if (!DesignMode && m_lastOpenFile.Length > 0)
                ReadTables(m_lastOpenFile);
        }

        private void miGroupByBook_Click(object sender, System.EventArgs e)
        {
            // Flips the check mark and then rebuilds the tree, because the tree reads the grouping
            // from GroupByBook.
            miGroupByBook.Checked = !miGroupByBook.Checked;
            m_tables.RereadTree();
        }

        private void miAbout_Click(object sender, System.EventArgs e)
        {
            About aboutBox = new About();
            aboutBox.Icon = this.Icon;
            // The about box shows the frame's own icon both as its window icon and as its picture.
            aboutBox.DisplayImage = this.Icon.ToBitmap();
            aboutBox.ShowDialog(this);
            aboutBox.Dispose();
        }
        #endregion

        private void dwManager_LayoutLoaded(object sender, System.EventArgs e)
        {
            // A restored layout replaces the tool window objects, so the reference to the table
            // tree is looked up again by its key.
            twTableTree = dwManager.ToolWindows[dwManager.ToolWindows.IndexOf(TableTreeName)];
        }

        private void miTableTree_Click(object sender, System.EventArgs e)
        {
            // The check mark is set from the window's visibility in mimView_Popup just before the
            // menu opens, so it shows whether the tree is currently visible.
            if (miTableTree.Checked)
                twTableTree.Hide();
            else
                twTableTree.Activate();
        }

        private void mimView_Popup(object sender, System.EventArgs e)
        {
            miTableTree.Checked = twTableTree.Visible;
        }

        private void dwManager_DocumentWindowClosing(object sender, ActiproSoftware.DockableWindow.DWDocumentWindowEventArgs e)
        {
            // Each closing table view writes its edits into the document, whether the window is
            // closed by the user, by ResetTables or by a delete.
            if (e.DocumentWindow.Child is TableView)
                ((TableView)e.DocumentWindow.Child).Save();
        }

        private void dwManager_ActiveDocumentChanged(object sender, System.EventArgs e)
        {
            // ActiveDocument is null when no document window is active, for example after the last
            // one closes.
            if (dwManager.ActiveDocument != null)
            {
                Control child = dwManager.ActiveDocument.Child;
                // Tells the table tree which view is now active; children of other types are
                // ignored.
                if (child is TableView)
                    m_tables.ActivateView((TableView)child);
            }
        }
    }
}
