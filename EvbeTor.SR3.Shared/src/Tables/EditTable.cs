/*
 * Edits an XML element that describes a table: its name, book, page, web-enhancement flag and an
 * ordered list of column elements under an sr3:Schema child. Assigning TableNode fills the
 * controls. Field edits and column add, delete and move change only the form and set a modified
 * flag. bOK_Click then writes the attributes, attaches new column nodes, renumbers "order" and
 * detaches the queued deletions. Window size and list header widths are kept in the user config
 * under Settings/EditTable. The OK and New paths dereference TableNode, so it is set before the
 * dialog is shown.
 */
using System;
using System.Xml;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

using EvbeTor.ReusableCode;
using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Forms;

namespace EvbeTor.SR3.Shared.Tables {
	/// <summary>Define and Edit a SR3 Table</summary>
	public class EditTable : SaveSizeForm {
		Label			sTableName;
		TextBox			tableName;
		Label			sBook;
		ComboBox		book;
		Label			label1;
		TextBox			page;
		ListView		columns;
		Label			sColumns;
		ColumnHeader	colName;
		ColumnHeader	colRanged;
		ColumnHeader	colRollable;
		ColumnHeader	colInputType;
		Button			bNewColumn;
		Button			bDeleteColumn;
		Button			bMoveUp;
		Button			bMoveDown;
		Button			bCancel;
		Button			bOK;
		private System.Windows.Forms.ImageList columnsImageList;
		private System.Windows.Forms.CheckBox cbWebEnhancement;
		private System.ComponentModel.IContainer components;

		#region Member variables
		private ApplicationUserConfig	m_config		= null;

		/// <summary>
		/// m_config is assigned before anything reads Config. The first UpdateButtons call starts
		/// with an empty list, an empty name and no selection, so OK, Delete and both Move buttons
		/// are disabled and the title reads "Create ".
		/// </summary>
		public EditTable(ApplicationUserConfig config){
			m_config = config;

			InitializeComponent();
			UpdateButtons();
		}

		/// <summary>
		/// This key holds both the base window state and the column_N header widths written by
		/// SaveState.
		/// </summary>
		protected override string WindowStateConfigLocation{
			get{
				return "Settings/EditTable";
			}
		}

		protected override ApplicationUserConfig Config{
			get{
				return m_config;
			}
		}

		/// <summary>
		/// Widths are keyed column_0 to column_3 in header order (Name, Input Type, Ranged,
		/// Rollable). A missing key falls back to the designer width passed as the default.
		/// </summary>
		protected override void LoadState(){
			base.LoadState ();

			if( !DesignMode ){
				int i = 0;
				foreach( ColumnHeader ch in columns.Columns){
					ch.Width = this.Config.ReadProfileInt( this.WindowStateConfigLocation, "column_" + i, ch.Width );
					i++;
				}
			}
		}

		/// <summary>
		/// Uses the same keys as LoadState, so adding or reordering headers shifts which stored
		/// width each header receives.
		/// </summary>
		protected override void SaveState(){
			base.SaveState ();

			if( !DesignMode ){
				int i = 0;
				foreach( ColumnHeader ch in columns.Columns){
					this.Config.WriteProfile( this.WindowStateConfigLocation, "column_" + i, ch.Width.ToString() );
					i++;
				}
			}
		}

		private System.Xml.XmlElement	m_node		= null;
		/// <summary>
		/// The setter reloads every control from the new element, and bOK_Click later edits this
		/// same element in place.
		/// </summary>
		public System.Xml.XmlElement	TableNode{
			get{
				return m_node;
			}
			set{
				m_node = value;
				UpdateData();
			}
		}

		/// <summary>
		/// Set by any field or column change and cleared by UpdateData. bOK_Click writes nothing
		/// while it is false.
		/// </summary>
		private bool					m_modified	= false;
		/// <summary>
		/// Used as a set: key and value are the same column node. It is read only by bOK_Click.
		/// </summary>
		private Hashtable				m_deleteNodes	= new Hashtable();


		/// <summary>
		/// Rebuilds every field from TableNode and then clears m_modified, so loading a node never
		/// counts as a user edit. The book list is reloaded each time before a selection is made.
		/// </summary>
		private void UpdateData(){
			columns.Items.Clear();

			Books.LoadList( book, true );

			if( m_node != null ){
				tableName.Text = m_node.GetAttribute( "name" );
				string bk = m_node.GetAttribute("book");
				int bookInd;
				// If the stored book is not in the list, fall back to "Shadowrun Third Edition",
				// and if that is missing too, to the first entry.
				if ((bookInd = book.FindStringExact(bk)) == -1)
				{
					if((bookInd = book.FindStringExact("Shadowrun Third Edition")) == -1)
					{
						bookInd = 0;
					}
				}
				book.SelectedIndex = bookInd;

				page.Text = m_node.GetAttribute( "page" );

				ArrayList	l = new ArrayList();
				// Columns are gathered from sr3:Schema/sr3:Column and sorted with XmlNodeSorter
				// before display, so the list starts in the saved order, not document order.
				foreach( XmlElement child in m_node.SelectNodes( "./" + TableHelpers.SR3Prefix + ":Schema/" + TableHelpers.SR3Prefix + ":Column", TableHelpers.NSManager)){
					l.Add( child );
				}

				l.Sort( new XmlNodeSorter() );

				foreach( XmlElement child in l){
					AddColumnItem( child );
				}
			}else{
				book.SelectedIndex = 0;
			}

			// The web-enhancement flag is true only when the "we" attribute equals "true",
			// ignoring case. A missing attribute reads as unchecked.
			cbWebEnhancement.Checked = (m_node != null && m_node.GetAttribute("we").ToLower().CompareTo(true.ToString().ToLower()) == 0);

			m_modified = false;
			UpdateButtons();
		}

		/// <summary>
		/// Keeps the source XmlElement under the "xmlNode" property, which is what bOK_Click and
		/// bDeleteColumn_Click use to write back or remove the column. Sub-item order must match
		/// the header order: input type, ranged, rollable.
		/// </summary>
		private void AddColumnItem( System.Xml.XmlElement item ){
			PropertyListViewItem lvi = new PropertyListViewItem( item.GetAttribute("name") );
			lvi.ImageIndex = 0;

			this.columns.Items.Add( lvi );

			lvi.SetProperty( "width", item.GetAttribute("width") );
			lvi.SetProperty( "widthMin", item.GetAttribute("widthMin") );
			lvi.SetProperty( "widthMax", item.GetAttribute("widthMax") );
			lvi.SetProperty( "xmlNode", item );

			lvi.SubItems.Add(item.GetAttribute("input"));
			string	str = item.GetAttribute("ranged");
			// A missing attribute is shown as False rather than left blank.
			if( str.Length == 0) str = false.ToString();
			lvi.SubItems.Add(str);
			str = item.GetAttribute("rollable");
			if( str.Length == 0) str = false.ToString();
			lvi.SubItems.Add(str);
		}

		/// <summary>
		/// Also refreshes the title. For example, with a node loaded and the name "Armor", the
		/// title becomes "Edit Armor". All three selection-dependent buttons share one rule because
		/// MultiSelect is off.
		/// </summary>
		private void UpdateButtons(){
			if( !DesignMode ){
				string str = "Edit ";
				if( TableNode == null ){
					str = "Create ";
				}
				str += tableName.Text;
				this.Text = str;

				bDeleteColumn.Enabled = columns.SelectedItems.Count > 0;

				bMoveUp.Enabled = columns.SelectedItems.Count > 0;
				bMoveDown.Enabled = columns.SelectedItems.Count > 0;
				// OK needs at least one column and a non-empty name. Because bOK carries
				// DialogResult.OK, the dialog closes whenever the button is enabled and clicked.
				bOK.Enabled = columns.Items.Count > 0 && tableName.Text.Length > 0;
			}
		}
		#endregion

		#region Dispose
		/// <summary>
		/// components owns the image list, so disposing it releases the column icons.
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// The header order set here fixes both the sub-item order in AddColumnItem and the
		/// column_N width keys. cbWebEnhancement.CheckedChanged reuses page_TextChanged to mark the
		/// form modified.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditTable));
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colRollable = new System.Windows.Forms.ColumnHeader();
			this.sBook = new System.Windows.Forms.Label();
			this.columns = new System.Windows.Forms.ListView();
			this.colInputType = new System.Windows.Forms.ColumnHeader();
			this.colRanged = new System.Windows.Forms.ColumnHeader();
			this.columnsImageList = new System.Windows.Forms.ImageList(this.components);
			this.bCancel = new System.Windows.Forms.Button();
			this.sColumns = new System.Windows.Forms.Label();
			this.book = new System.Windows.Forms.ComboBox();
			this.page = new System.Windows.Forms.TextBox();
			this.bOK = new System.Windows.Forms.Button();
			this.tableName = new System.Windows.Forms.TextBox();
			this.bDeleteColumn = new System.Windows.Forms.Button();
			this.bNewColumn = new System.Windows.Forms.Button();
			this.bMoveDown = new System.Windows.Forms.Button();
			this.bMoveUp = new System.Windows.Forms.Button();
			this.sTableName = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cbWebEnhancement = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// colName
			// 
			this.colName.Text = "Name";
			this.colName.Width = 235;
			// 
			// colRollable
			// 
			this.colRollable.Text = "Rollable";
			this.colRollable.Width = 57;
			// 
			// sBook
			// 
			this.sBook.Location = new System.Drawing.Point(16, 48);
			this.sBook.Name = "sBook";
			this.sBook.Size = new System.Drawing.Size(56, 20);
			this.sBook.TabIndex = 2;
			this.sBook.Text = "&Book:";
			this.sBook.TextAlign = ContentAlignment.BottomLeft;
			// 
			// columns
			// 
			this.columns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.columns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colName,
																					  this.colInputType,
																					  this.colRanged,
																					  this.colRollable});
			this.columns.FullRowSelect = true;
			this.columns.GridLines = true;
			this.columns.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.columns.HideSelection = false;
			this.columns.Location = new System.Drawing.Point(16, 104);
			this.columns.MultiSelect = false;
			this.columns.Name = "columns";
			this.columns.Size = new System.Drawing.Size(472, 216);
			this.columns.SmallImageList = this.columnsImageList;
			this.columns.TabIndex = 11;
			this.columns.View = System.Windows.Forms.View.Details;
			this.columns.Click += new System.EventHandler(this.columns_Click);
			this.columns.SelectedIndexChanged += new System.EventHandler(this.columns_SelectedIndexChanged);
			this.columns.KeyUp += new System.Windows.Forms.KeyEventHandler(this.columns_KeyUp);
			// 
			// colInputType
			// 
			this.colInputType.Text = "Input Type";
			this.colInputType.Width = 88;
			// 
			// colRanged
			// 
			this.colRanged.Text = "Ranged";
			this.colRanged.Width = 57;
			// 
			// columnsImageList
			// 
			this.columnsImageList.ColorDepth = ColorDepth.Depth8Bit;
			this.columnsImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.columnsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("columnsImageList.ImageStream")));
			this.columnsImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// bCancel
			// 
			this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bCancel.DialogResult = DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(496, 336);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(80, 24);
			this.bCancel.TabIndex = 17;
			this.bCancel.Text = "Cancel";
			// 
			// sColumns
			// 
			this.sColumns.Location = new System.Drawing.Point(16, 80);
			this.sColumns.Name = "sColumns";
			this.sColumns.Size = new System.Drawing.Size(72, 16);
			this.sColumns.TabIndex = 10;
			this.sColumns.Text = "C&olumns:";
			// 
			// book
			// 
			this.book.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.book.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.book.DropDownWidth = 160;
			this.book.Location = new System.Drawing.Point(80, 48);
			this.book.MaxDropDownItems = 20;
			this.book.Name = "book";
			this.book.Size = new System.Drawing.Size(352, 21);
			this.book.Sorted = true;
			this.book.TabIndex = 3;
			this.book.SelectedValueChanged += new System.EventHandler(this.book_SelectedValueChanged);
			// 
			// page
			// 
			this.page.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.page.Location = new System.Drawing.Point(496, 48);
			this.page.Name = "page";
			this.page.Size = new System.Drawing.Size(80, 20);
			this.page.TabIndex = 5;
			this.page.Text = "";
			this.page.TextChanged += new System.EventHandler(this.page_TextChanged);
			// 
			// bOK
			// 
			this.bOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bOK.DialogResult = DialogResult.OK;
			this.bOK.Location = new System.Drawing.Point(408, 336);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(80, 24);
			this.bOK.TabIndex = 16;
			this.bOK.Text = "OK";
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// tableName
			// 
			this.tableName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tableName.Location = new System.Drawing.Point(80, 16);
			this.tableName.Name = "tableName";
			this.tableName.Size = new System.Drawing.Size(352, 20);
			this.tableName.TabIndex = 1;
			this.tableName.Text = "";
			this.tableName.TextChanged += new System.EventHandler(this.tableName_TextChanged);
			// 
			// bDeleteColumn
			// 
			this.bDeleteColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.bDeleteColumn.Location = new System.Drawing.Point(496, 136);
			this.bDeleteColumn.Name = "bDeleteColumn";
			this.bDeleteColumn.Size = new System.Drawing.Size(80, 23);
			this.bDeleteColumn.TabIndex = 13;
			this.bDeleteColumn.Text = "D&elete...";
			this.bDeleteColumn.Click += new System.EventHandler(this.bDeleteColumn_Click);
			// 
			// bNewColumn
			// 
			this.bNewColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.bNewColumn.Location = new System.Drawing.Point(496, 104);
			this.bNewColumn.Name = "bNewColumn";
			this.bNewColumn.Size = new System.Drawing.Size(80, 23);
			this.bNewColumn.TabIndex = 12;
			this.bNewColumn.Text = "Ne&w...";
			this.bNewColumn.Click += new System.EventHandler(this.bNewColumn_Click);
			// 
			// bMoveDown
			// 
			this.bMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.bMoveDown.Location = new System.Drawing.Point(496, 216);
			this.bMoveDown.Name = "bMoveDown";
			this.bMoveDown.Size = new System.Drawing.Size(80, 24);
			this.bMoveDown.TabIndex = 15;
			this.bMoveDown.Text = "Move &Down";
			this.bMoveDown.Click += new System.EventHandler(this.bMoveDown_Click);
			// 
			// bMoveUp
			// 
			this.bMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.bMoveUp.Location = new System.Drawing.Point(496, 184);
			this.bMoveUp.Name = "bMoveUp";
			this.bMoveUp.Size = new System.Drawing.Size(80, 23);
			this.bMoveUp.TabIndex = 14;
			this.bMoveUp.Text = "Move &Up";
			this.bMoveUp.Click += new System.EventHandler(this.bMoveUp_Click);
			// 
			// sTableName
			// 
			this.sTableName.Location = new System.Drawing.Point(16, 16);
			this.sTableName.Name = "sTableName";
			this.sTableName.Size = new System.Drawing.Size(56, 20);
			this.sTableName.TabIndex = 0;
			this.sTableName.Text = "&Name:";
			this.sTableName.TextAlign = ContentAlignment.BottomLeft;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(448, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.TabIndex = 4;
			this.label1.Text = "&Page(s):";
			this.label1.TextAlign = ContentAlignment.BottomLeft;
			// 
			// cbWebEnhancement
			// 
			this.cbWebEnhancement.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbWebEnhancement.Location = new System.Drawing.Point(448, 16);
			this.cbWebEnhancement.Name = "cbWebEnhancement";
			this.cbWebEnhancement.Size = new System.Drawing.Size(128, 24);
			this.cbWebEnhancement.TabIndex = 18;
			this.cbWebEnhancement.Text = "&Web enhancement";
			this.cbWebEnhancement.CheckedChanged += new System.EventHandler(this.page_TextChanged);
			// 
			// EditTable
			// 
			this.AcceptButton = this.bOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(592, 373);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cbWebEnhancement,
																		  this.bOK,
																		  this.bCancel,
																		  this.bMoveDown,
																		  this.bMoveUp,
																		  this.bDeleteColumn,
																		  this.bNewColumn,
																		  this.sColumns,
																		  this.columns,
																		  this.label1,
																		  this.page,
																		  this.book,
																		  this.sBook,
																		  this.tableName,
																		  this.sTableName});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(600, 400);
			this.Name = "EditTable";
			this.ShowInTaskbar = false;
			this.Text = "EditTable";
			this.ResumeLayout(false);

		}
		#endregion		
 
		/// <summary>
		/// Besides marking the form modified, a name change refreshes the title and can enable or
		/// disable OK.
		/// </summary>
		private void tableName_TextChanged(object sender, System.EventArgs e) {
			m_modified = true;
			UpdateButtons();			
		}

		private void book_SelectedValueChanged(object sender, System.EventArgs e) {
			m_modified = true;
			UpdateButtons();
		}

		private void page_TextChanged(object sender, System.EventArgs e) {
			m_modified = true;
			UpdateButtons();
		}

		private void chapter_SelectedValueChanged(object sender, System.EventArgs e) {
			m_modified = true;
			UpdateButtons();
		}

		private void number_TextChanged(object sender, System.EventArgs e) {
			m_modified = true;
			UpdateButtons();			
		}

		/// <summary>
		/// Refreshes the Delete and Move buttons after a click changes the selection.
		/// </summary>
		private void columns_Click(object sender, System.EventArgs e) {
			UpdateButtons();
		}

		/// <summary>
		/// Remove then Insert at the clamped index. For example, the item at index 2 is removed and
		/// reinserted at 1. The new position is saved only as "order" in bOK_Click.
		/// </summary>
		private void bMoveUp_Click(object sender, System.EventArgs e) {
			columns.BeginUpdate();

			int i;
			foreach( PropertyListViewItem lvi in columns.SelectedItems){
				// Clamped to 0, so moving the first item up puts it back at the top. MultiSelect
				// is off, so the loop handles at most one item.
				i = Math.Max( lvi.Index - 1, 0 );
				columns.Items.Remove( lvi );
				columns.Items.Insert( i, lvi );
				lvi.ImageIndex = 0;
				m_modified = true;
			}

			columns.EndUpdate();
		}

		/// <summary>
		/// Trace with 3 items: the item at index 1 gets i = min(2, 2) = 2. After the Remove only 2
		/// items remain, so Insert(2) appends it as last.
		/// </summary>
		private void bMoveDown_Click(object sender, System.EventArgs e) {
			columns.BeginUpdate();

			int i;
			foreach( PropertyListViewItem lvi in columns.SelectedItems){
				// Clamped to the last index. Because this index is computed before the Remove, the
				// item lands one place lower, or stays last if it is already last.
				i = Math.Min( lvi.Index + 1, columns.Items.Count - 1);
				columns.Items.Remove( lvi );
				columns.Items.Insert( i, lvi );
				lvi.ImageIndex = 0;
				m_modified = true;
			}

			columns.EndUpdate();
		}

		private void bDeleteColumn_Click(object sender, System.EventArgs e){
			if( columns.SelectedItems.Count == 0) return;

			// The first selected index is remembered so that, after deleting, the selection moves
			// to the item now at that position, or to the last item if the list got shorter.
			int	ind = columns.SelectedIndices[0];

			if( MessageBox.Show(this, "Are you sure you want to delete selected columns?", "Confirm Delete", MessageBoxButtons.YesNo ) == DialogResult.Yes){
				columns.BeginUpdate();
				// SelectedItems shrinks with each Remove, so take element 0 until it is empty.
				// Nodes are only queued in m_deleteNodes here and are detached from the XML later
				// in bOK_Click.
				while( columns.SelectedItems.Count > 0 ){
					PropertyListViewItem	item = (PropertyListViewItem)columns.SelectedItems[0];
					object node = item.GetProperty( "xmlNode" );
					// The Contains check keeps Hashtable.Add from throwing on a key that is
					// already queued.
					if( !m_deleteNodes.Contains( node ) ){
						m_deleteNodes.Add( node, node );
						m_modified = true;
					}
					columns.Items.Remove( item );
				}
				// Example: with 4 items and index 3 deleted, 3 items remain and min(3, 2) selects
				// index 2.
				if( columns.Items.Count > 0 ){
					columns.Items[ Math.Min( ind, columns.Items.Count - 1 ) ].Selected = true;
				}
				columns.EndUpdate();

				UpdateButtons();
			}
		}

		/// <summary>
		/// Runs before the dialog closes, since bOK carries DialogResult.OK and closes the form
		/// once this handler returns.
		/// </summary>
		private void bOK_Click(object sender, System.EventArgs e) {
			if( m_modified ){
				// Writes back only if something changed. Column order is saved as the "order"
				// attribute, 0-based by list position; for example, the third row gets order="2".
				TableNode.SetAttribute( "name", tableName.Text );
				TableNode.SetAttribute( "book", book.Text );
				TableNode.SetAttribute( "page", page.Text );
				// bool.ToString gives "True" or "False". UpdateData compares case-insensitively,
				// so this round-trips.
				TableNode.SetAttribute("we", cbWebEnhancement.Checked.ToString());

				for(int i = 0; i < columns.Items.Count; i++ ){
					PropertyListViewItem	item = (PropertyListViewItem)columns.Items[i];

					XmlNode node = (XmlNode)item.GetProperty( "xmlNode" );
					if( node != null ){
						// A column made with New... joins sr3:Schema only here, so Cancel leaves it out.
						if( node.ParentNode == null ) TableNode.SelectSingleNode( "./" + TableHelpers.SR3Prefix + ":Schema", TableHelpers.NSManager ).AppendChild( node );
						((XmlElement)node).SetAttribute( "order", i.ToString() );
					}
				}

				// Removal of deleted columns is deferred until OK, so Cancel leaves their XML
				// nodes in place. A new column deleted again never joined the schema.
				foreach( XmlNode node in m_deleteNodes.Keys ){
					if( node.ParentNode != null ) node.ParentNode.RemoveChild( node );
				}
			}
		}

		/// <summary>
		/// The column dialog is disposed on both outcomes. After Cancel nothing is listed and
		/// m_modified is unchanged.
		/// </summary>
		private void bNewColumn_Click(object sender, System.EventArgs e) {
			EditColumnDialog	form = new EditColumnDialog();
			form.CreateColumn( TableNode, this.columns );
			
			// The new column is listed only if the table has a Schema element, and is appended
			// to it on OK.
			if( form.ShowDialog() == DialogResult.OK){
				XmlNode schema = TableNode.SelectSingleNode( "./" + TableHelpers.SR3Prefix + ":Schema", TableHelpers.NSManager );
				if( schema != null){
					AddColumnItem( form.Column );
					m_modified = true;
				}

				UpdateButtons();
			}
			form.Dispose();
		}

		/// <summary>
		/// Keeps button states in step with selection changes made from the keyboard as well as the
		/// mouse.
		/// </summary>
		private void columns_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateButtons();
		}

		/// <summary>
		/// The Delete key goes through the same handler, so it also asks for confirmation and does
		/// nothing with no selection.
		/// </summary>
		private void columns_KeyUp(object sender, KeyEventArgs e)
		{
			if( e.KeyData == Keys.Delete ){
				bDeleteColumn_Click( this.bDeleteColumn, new EventArgs() );
			}
		}
	}
}
