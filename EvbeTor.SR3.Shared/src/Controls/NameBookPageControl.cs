namespace EvbeTor.SR3.Shared.Controls
{
	using System;
	using System.Windows.Forms;
	using System.Xml;
	using EvbeTor.ReusableCode.AppConfig;
	using EvbeTor.SR3.Shared.Util;
	///
	/// Control to edit the name, book and page attributes of an item element.
	///
	public class NameBookPageControl : System.Windows.Forms.UserControl
	{
	private System.Windows.Forms.Label sName;
	private System.Windows.Forms.TextBox name;
	private System.Windows.Forms.Label sBook;
	private System.Windows.Forms.ComboBox book;
	private System.Windows.Forms.Label sPage;
	private System.Windows.Forms.TextBox page;
		///
		/// Required designer variable.
		///
	private System.ComponentModel.Container components = null;
		///
		/// The book used for an element that names none: the last book saved.
		///
	private string m_lastBook = "Shadowrun Third Edition";
		///
		/// The name given to an element that has none.
		///
	private string m_newItemText = "";
		///
		/// Whether the book list has been loaded, and so LoadData has filled the fields from the node.
		///
	private bool m_loadedLists = false;
		///
		/// Whether we are loading the fields.
		///
	private bool m_loading = true;
		///
		/// The item element whose attributes we edit.
		///
	private XmlElement m_node;
		///
		/// Default constructor.
		///
		public NameBookPageControl() : base()
		{
			InitializeComponent();
		}
		///
		/// Clean-up code.
		///
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		///
		/// This method is what draws the UI.
		///
		private void InitializeComponent()
		{
			this.sName = new System.Windows.Forms.Label();
			this.name = new System.Windows.Forms.TextBox();
			this.sBook = new System.Windows.Forms.Label();
			this.book = new System.Windows.Forms.ComboBox();
			this.sPage = new System.Windows.Forms.Label();
			this.page = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			this.sName.Location = new System.Drawing.Point(0, 8);
			this.sName.Name = "sName";
			this.sName.Size = new System.Drawing.Size(56, 20);
			this.sName.TabIndex = 0;
			this.sName.Text = "&Name:";
			this.sName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.name.Location = new System.Drawing.Point(56, 8);
			this.name.Name = "name";
			this.name.Size = new System.Drawing.Size(616, 20);
			this.name.TabIndex = 1;
			this.name.Text = "";
			this.name.TextChanged += new EventHandler( this.field_Changed );
			this.sBook.Location = new System.Drawing.Point(0, 36);
			this.sBook.Name = "sBook";
			this.sBook.Size = new System.Drawing.Size(56, 20);
			this.sBook.TabIndex = 2;
			this.sBook.Text = "&Book:";
			this.sBook.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.book.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.book.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.book.Location = new System.Drawing.Point(56, 36);
			this.book.MaxDropDownItems = 20;
			this.book.Name = "book";
			this.book.Size = new System.Drawing.Size(464, 21);
			this.book.TabIndex = 3;
			this.book.SelectedIndexChanged += new EventHandler( this.field_Changed );
			this.sPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.sPage.Location = new System.Drawing.Point(528, 36);
			this.sPage.Name = "sPage";
			this.sPage.Size = new System.Drawing.Size(56, 20);
			this.sPage.TabIndex = 4;
			this.sPage.Text = "&Page(s):";
			this.sPage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.page.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.page.Location = new System.Drawing.Point(584, 36);
			this.page.Name = "page";
			this.page.Size = new System.Drawing.Size(88, 20);
			this.page.TabIndex = 5;
			this.page.Text = "";
			this.page.TextChanged += new EventHandler( this.field_Changed );
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.page,
																		   this.sPage,
																		   this.book,
																		   this.sBook,
																		   this.name,
																		   this.sName});
			this.Name = "NameBookPageControl";
			this.Size = new System.Drawing.Size(672, 64);
			this.ResumeLayout(false);
		}
		#endregion
		#region Properties
		///
		/// @return Gets the item element whose name, book and page we edit.
		/// @param value Sets the item element whose name, book and page we edit.
		///
		[System.ComponentModel.Browsable( false )]
		public XmlElement Node
		{
			get { return m_node; }
			set { m_node = value; }
		}
		///
		/// @return The name put into an element that has none, such as "New Armor".
		///
		public string NewItemText
		{
			get { return m_newItemText; }
			set { m_newItemText = value; }
		}
		///
		/// @return The name being edited; before LoadData, the element's own name.
		///
		[System.ComponentModel.Browsable( false )]
		public string ItemName
		{
			get
			{
				if( m_loadedLists || m_node == null ) return name.Text;
				return m_node.GetAttribute( "name" );
			}
		}
		///
		/// @return The book being edited; before LoadData, the element's own book.
		///
		[System.ComponentModel.Browsable( false )]
		public string ItemBook
		{
			get
			{
				if( m_loadedLists || m_node == null ) return book.Text;
				return m_node.GetAttribute( "book" );
			}
		}
		#endregion
		///
		/// Function to save the current state of our Control.
		///
		/// @param config Our ApplicationUserConfig object.
		/// @param key The key to save our state in.
		///
		public void SaveState( ApplicationUserConfig config, string key )
		{
			if( this.DesignMode ) return;
			// The book chosen now, since the views write their state before SaveData runs.
			config.WriteProfile( key, "lastBook", ItemBook );
		}
		///
		/// Function to load the current state of our Control.
		///
		/// @param config Our ApplicationUserConfig object.
		/// @param key The key to load our state from.
		///
		public void LoadState( ApplicationUserConfig config, string key )
		{
			if( this.DesignMode ) return;
			// Must run before LoadData, which selects m_lastBook for an element without a book.
			m_lastBook = config.ReadProfileString( key, "lastBook", "Shadowrun Third Edition" );
		}
		///
		/// Function used to save the current data.
		///
		public void SaveData()
		{
			if( ! this.DesignMode )
			{
				m_node.SetAttribute( "name", name.Text );
				m_node.SetAttribute( "book", book.Text );
				m_node.SetAttribute( "page", page.Text );
			}
		}
		///
		/// Function to load our Lists.
		///
		private void LoadLists()
		{
			if( ! this.DesignMode && ! m_loadedLists )
			{
				Books.LoadList( book, true );
				m_loadedLists = true;
			}
		}
		///
		/// Function used to load the current data. An element with no name gets NewItemText,
		/// which raises Modified so the new item is saved and shown under that name.
		///
		public void LoadData()
		{
			if( ! this.DesignMode )
			{
				m_loading = true;
				LoadLists();
				name.Text = m_node.GetAttribute( "name" );
				Utils.FindDefaultValue( book, m_node.GetAttribute( "book" ), m_lastBook );
				page.Text = m_node.GetAttribute( "page" );
				m_loading = false;
				if( name.Text.Length == 0 )
				{
					// The TextChanged handler raises Modified now that loading is over.
					name.Text = m_newItemText;
				}
			}
		}
		public event EventHandler Modified;
		protected virtual void OnModified( EventArgs args )
		{
			if( ! this.DesignMode && Modified != null )
			{
				Modified( this, args );
			}
		}
		///
		/// Function to set the Modified flag.
		///
		protected virtual void SetModified()
		{
			// Modified is never raised in the designer or while the fields are being loaded.
			if( ! this.DesignMode && ! this.m_loading )
			{
				this.OnModified( new EventArgs() );
			}
		}
		#region Events
		private void field_Changed(object sender, System.EventArgs e)
		{
			this.SetModified();
		}
		#endregion
	}
}
