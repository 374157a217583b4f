/*
 * Shows one XML table element as an editable grid and writes the grid back into that same element.
 * The constructor hands the element to CreateGrid, which reads the sorted Schema/Column children
 * into a DataTable and a matching grid table style. It then loads each Data/Entry element as a
 * row. Width changes, cell edits and row deletions all go through SetModified, which sets
 * m_modified and raises Modified. Save does nothing until that flag is set; then it writes column
 * widths and order back to the Column elements and rebuilds every Entry from the table rows. The
 * Edit button saves first, lets the dialog change the element, then rebuilds the grid.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using EvbeTor.ReusableCode;
using EvbeTor.ReusableCode.Util;
using EvbeTor.ReusableCode.AppConfig;
using ActiproSoftware.TabStripPanel;

namespace EvbeTor.SR3.Shared.Tables
{
	public class TableView : UserControl, ISave
	{
		private System.Windows.Forms.Panel topPanel;
		private System.Windows.Forms.Panel gridPanel;
		private System.Windows.Forms.DataGrid tableData;
		private System.Windows.Forms.Label sBook;
		private System.Windows.Forms.TextBox book;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox page;
		private System.Windows.Forms.Button editButton;
		/// <summary>
		/// Suffixes that split a ranged schema column into two grid columns and choose its widthMin
		/// or widthMax attribute.
		/// </summary>
		private static string Max = "Max";
		private static string Min = "Min";

		private TabStripPanelItem m_owner=null;
		private XmlElement	m_node = null;
		private ApplicationUserConfig 		m_config = null;
		/// <summary>
		/// Filled in CreateGrid with each loaded row and the Entry element it was read from;
		/// cleared on every rebuild.
		/// </summary>
		private Hashtable 	m_rowToNode = new Hashtable();
		/// <summary>
		/// Maps each DataColumn to its schema Column element; the Min and Max DataColumns of a
		/// ranged column both map to the same element, so Save writes both widths onto one node.
		/// </summary>
		private Hashtable	m_columnToNode = new Hashtable();
		private DataTable 	m_table = null;
		/// <summary>
		/// Set true by OnModified; Save returns at once while it is false.
		/// </summary>
		private bool m_modified = false;
		private TreeNode m_treeNode = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TableView(ApplicationUserConfig config, XmlNode tableNode, TreeNode treeNode)
		{
			m_config = config;
			m_node = (XmlElement)tableNode;
			m_treeNode = treeNode;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			CreateGrid();
			// The grid is built before this reset, so a new view starts unmodified and Save writes
			// nothing until a width, cell or row changes.
			m_modified = false;
		}

		public event EventHandler Modified;

		/// <summary>
		/// Marks the view as changed before raising Modified, so a handler that calls Save already
		/// sees the flag set.
		/// </summary>
		protected virtual void OnModified(EventArgs args)
		{
			m_modified = true;
			Modified(this,args);
		}

		public TabStripPanelItem OwnerPanel
		{
			get
			{
				return m_owner;
			}
			set
			{
				m_owner = value;
			}
		}

		protected virtual void SetModified()
		{
			OnModified(new EventArgs());
		}

		#region ISave Members

		public void Save()
		{
			// do we need to save? - don't bother if there's nothing to rewrite
			if (!m_modified) return;

			// Ends the edit of the current cell without aborting it, so a value still being typed
			// reaches m_table before the rows are written below.
			DataGridColumnStyle style = tableData.TableStyles[0].GridColumnStyles[tableData.CurrentCell.ColumnNumber];
			tableData.EndEdit(style, tableData.CurrentCell.RowNumber,false);

			// Save the column widths and order
			for (int x=0; x < tableData.TableStyles[0].GridColumnStyles.Count; x++)
			{
				DataGridColumnStyle columnStyle = tableData.TableStyles[0].GridColumnStyles[x];
				DataColumn column = m_table.Columns[columnStyle.MappingName];
				XmlElement columnNode = (XmlElement)m_columnToNode[column];
				// get some info about the column
				string attr = columnNode.GetAttribute("ranged");
				bool ranged = false;
				// bool.Parse accepts only "true" or "false" in any case; other text throws.
				if (attr.Length>0) ranged = bool.Parse(attr);
				string width = "";
				if (ranged)
				{
					// A ranged schema column maps to two grid columns; the "Min" or "Max" that ends
					// the grid column's name chooses widthMin or widthMax on the shared node.
					if (column.ColumnName.EndsWith(Min)) width = Min;
					else width = Max;
				}
				// Example: a plain column writes "width", and the Min grid column of a ranged one
				// writes "widthMin", the same names CreateGrid reads back.
				columnNode.SetAttribute("width" + width, columnStyle.Width.ToString());
				// For a ranged column both its Min and Max styles write order, and the later one
				// stays: a ranged first column gets order 1 (Min at 0, Max at 1) and the next
				// column gets order 2, so XmlNodeSorter still restores the same sequence.
				columnNode.SetAttribute("order", x.ToString());
			}

			// now sync the table data
			XmlNode data = m_node.SelectSingleNode("./" + TableHelpers.SR3Prefix + ":Data", TableHelpers.NSManager);
			// With no Data child, no rows are written; only widths and order are saved.
			if (data != null)
			{
				// get rid of old entries, and of the rows deleted in the grid
				data.RemoveAll();
				// AcceptChanges drops rows in the Deleted state from Rows; reading the values of
				// such a row would throw, so the loop below sees only surviving rows.
				m_table.AcceptChanges();
				// now add the new entries
				for (int x = 0; x < m_table.Rows.Count; x++)
				{
					XmlElement entry = m_node.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Entry", TableHelpers.SR3Namespace);
					DataRow row = m_table.Rows[x];
					// Entries are renumbered from 0 in grid order on every save.
					entry.SetAttribute("order", x.ToString());
					data.AppendChild(entry);
					for (int y = 0; y < m_table.Columns.Count; y++)
					{
						object val = row.ItemArray[y];
						// Empty cells, including DBNull whose text is empty, get no attribute, and
						// CreateGrid reads a missing attribute back as an empty string. The Min
						// and Max halves of a ranged column become two separate attributes.
						if (val != null && val.ToString().Length > 0) entry.SetAttribute(m_table.Columns[y].ColumnName, val.ToString());
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Rebuilds the whole view from m_node: header fields, a fresh DataTable, a fresh table
		/// style and both lookup tables. It runs from the constructor and again after the Edit
		/// dialog, so any state not stored in m_node is lost.
		/// </summary>
		private void CreateGrid()
		{
			Text = m_node.GetAttribute("name");
			book.Text = m_node.GetAttribute("book");
			page.Text = m_node.GetAttribute("page");

			// Cleared first because a rebuild after an edit starts with the grid still holding the
			// previous table and style.
			tableData.DataSource = null;
			tableData.TableStyles.Clear();
			m_rowToNode.Clear();
			m_columnToNode.Clear();


			// build up the schema
			ArrayList schema = new ArrayList();
			foreach (object node in m_node.SelectNodes("./" +TableHelpers.SR3Prefix+":Schema/"+TableHelpers.SR3Prefix+":Column", TableHelpers.NSManager))
				schema.Add(node);
			// build up the data
			m_table = new DataTable();
			m_table.TableName = "MainTable";
			{
				DataGridTableStyle newStyle = new DataGridTableStyle();
				// copy the grid's style into the new one
				newStyle.MappingName = "MainTable";
				CopyTableStyles(tableData,newStyle);

				// With no Column elements the method stops here: the grid gets no data source or
				// style, and no change handlers are attached to the empty table.
				if (schema.Count == 0) return;
				// Columns are ordered by their order attribute, which Save writes from grid
				// positions.
				schema.Sort(new XmlNodeSorter());
				foreach (XmlElement columnNode in schema)
				{
					// get the column info
					string name = columnNode.GetAttribute("name");
					string strRanged = columnNode.GetAttribute("ranged");
					string strRollable = columnNode.GetAttribute("rollable");
					string die = columnNode.GetAttribute("dieCount");
					// Used as the width when a column has no width attribute; int.Parse throws on
					// non-numeric widths.
					int minWidth = 100;
					int maxWidth = 100;

					bool ranged = false;
					bool rollable = false;
					if (strRanged.Length > 0) ranged = bool.Parse(strRanged);
					if (strRollable.Length > 0) rollable = bool.Parse(strRollable);

					// create the column
					if (ranged)
					{
						// create two columns - Min and Max
						DataColumn columnMin = m_table.Columns.Add(TableHelpers.ConvertToXmlName(name) + Min);
						DataColumn columnMax = m_table.Columns.Add(TableHelpers.ConvertToXmlName(name) + Max);
						m_columnToNode.Add(columnMin,columnNode);
						m_columnToNode.Add(columnMax,columnNode);

						string strMinWidth = columnNode.GetAttribute("width" + Min);
						string strMaxWidth = columnNode.GetAttribute("width" + Max);

						if (strMinWidth.Length > 0) minWidth = int.Parse(strMinWidth);
						if (strMaxWidth.Length > 0) maxWidth = int.Parse(strMaxWidth);

						DataGridColumnStyle styleMin = new DataGridTextBoxColumn();
						DataGridColumnStyle styleMax = new DataGridTextBoxColumn();
						styleMin.MappingName = columnMin.ColumnName;
						styleMin.Width = minWidth;
						styleMax.MappingName = columnMax.ColumnName;
						styleMax.Width = maxWidth;
						// Subscribed only after Width is set, so applying the stored width does
						// not mark the view modified.
						styleMax.WidthChanged += new EventHandler(WidthChanged);
						styleMin.WidthChanged += new EventHandler(WidthChanged);

						if (rollable)
						{
							// Example: a rollable ranged column named "Range" with dieCount "2"
							// gets the headers "RangeMin (2)" and "RangeMax (2)".
							styleMin.HeaderText = name + Min + " ("+die+")";
							styleMax.HeaderText = name + Max + " ("+die+")";
						}
						else
						{
							styleMin.HeaderText = name + Min;
							styleMax.HeaderText = name + Max;
						}

						newStyle.GridColumnStyles.Add(styleMin);
						newStyle.GridColumnStyles.Add(styleMax);
					}
					else
					{
						// A rollable column adds " (die)" to the header text only; the mapping
						// name stays the plain converted name.
						DataColumn column = m_table.Columns.Add(TableHelpers.ConvertToXmlName(name));
						m_columnToNode.Add(column,columnNode);

						string strWidth = columnNode.GetAttribute("width");
						if (strWidth.Length > 0) minWidth = int.Parse(strWidth);

						DataGridColumnStyle style = new DataGridTextBoxColumn();
						style.MappingName = column.ColumnName;
						style.Width = minWidth;
						style.WidthChanged += new EventHandler(WidthChanged);

						if (rollable)
						{
							style.HeaderText = name + " (" + die + ")";
						}
						else
						{
							style.HeaderText = name;
						}
						newStyle.GridColumnStyles.Add(style);
					}
				}

				// get the data based on the column ids
				ArrayList data = new ArrayList();
				foreach (object node in m_node.SelectNodes("./" +TableHelpers.SR3Prefix+":Data/"+TableHelpers.SR3Prefix+":Entry", TableHelpers.NSManager))
					data.Add(node);

				foreach (XmlElement entryNode in data)
				{
					// Each entry fills every column from the attribute named after it; a missing
					// attribute yields an empty string.
					DataRow dr = m_table.NewRow();
					m_rowToNode.Add(dr, entryNode);
					foreach (DataColumn col in m_table.Columns)
					{
						string name = col.ColumnName;
						string xmlName = TableHelpers.ConvertToXmlName(name);
						object val = entryNode.GetAttribute(xmlName);
						dr[name] = val;
					}
					m_table.Rows.Add(dr);
				}

				// Accepting here leaves the loaded rows Unchanged, and the handlers are attached
				// only afterwards, so loading raises no Modified.
				m_table.AcceptChanges();
				m_table.ColumnChanged += new DataColumnChangeEventHandler(DataColumnChanged);
				m_table.RowDeleted += new DataRowChangeEventHandler(DataRowDeleted);

				tableData.DataSource = m_table;
				// add the data formatting to the table
				tableData.TableStyles.Add(newStyle);
			}
		}

		private void WidthChanged(object sender, System.EventArgs e)
		{
			SetModified();
		}

		private void DataColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			SetModified();
		}

		private void DataRowDeleted(object sender, DataRowChangeEventArgs e)
		{
			SetModified();
		}
		/// <summary>
		/// Copies the grid's look into the table style, because once the style is in TableStyles
		/// the grid draws the table with the style's properties rather than its own.
		/// </summary>
		private void CopyTableStyles(DataGrid dg, DataGridTableStyle style)
		{
			style.AllowSorting = dg.AllowSorting;
			style.AlternatingBackColor = dg.AlternatingBackColor;
			style.BackColor = dg.BackColor;
			style.ColumnHeadersVisible = dg.ColumnHeadersVisible;
			style.ForeColor = dg.ForeColor;
			style.GridLineColor = dg.GridLineColor;
			style.GridLineStyle = dg.GridLineStyle;
			style.HeaderBackColor = dg.HeaderBackColor;
			style.HeaderFont = dg.HeaderFont;
			style.HeaderForeColor = dg.HeaderForeColor;
			style.LinkColor = dg.LinkColor;
			style.PreferredColumnWidth = dg.PreferredColumnWidth;
			style.PreferredRowHeight = dg.PreferredRowHeight;
			style.ReadOnly = dg.ReadOnly;
			style.RowHeadersVisible = dg.RowHeadersVisible;
			style.RowHeaderWidth = dg.RowHeaderWidth;
			style.SelectionBackColor = dg.SelectionBackColor;
			style.SelectionForeColor = dg.SelectionForeColor;
		}

		public System.Windows.Forms.TreeNode TreeNode
		{
			get
			{
				return m_treeNode;
			}
			set
			{
				m_treeNode = value;
			}
		}

		public XmlElement TableNode
		{
			get { return m_node; }
		}

		protected virtual ApplicationUserConfig Config
		{
			get { return m_config; }
		}


		public DataTable DataTable
		{
			get { return m_table; }
		}

		/// <summary>
		/// tableNode must not be null; returns whether it matches the element this view edits.
		/// </summary>
		public bool IsSame(XmlNode tableNode)
		{
			return tableNode.Equals(TableNode);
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


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.topPanel = new System.Windows.Forms.Panel();
			this.editButton = new System.Windows.Forms.Button();
			this.page = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.book = new System.Windows.Forms.TextBox();
			this.sBook = new System.Windows.Forms.Label();
			this.gridPanel = new System.Windows.Forms.Panel();
			this.tableData = new System.Windows.Forms.DataGrid();
			this.topPanel.SuspendLayout();
			this.gridPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tableData)).BeginInit();
			this.SuspendLayout();
			// 
			// topPanel
			// 
			this.topPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.editButton,
																				   this.page,
																				   this.label1,
																				   this.book,
																				   this.sBook});
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new System.Drawing.Size(664, 56);
			this.topPanel.TabIndex = 0;
			// 
			// editButton
			// 
			this.editButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.editButton.Location = new System.Drawing.Point(600, 16);
			this.editButton.Name = "editButton";
			this.editButton.Size = new System.Drawing.Size(48, 20);
			this.editButton.TabIndex = 2;
			this.editButton.Text = "&Edit...";
			this.editButton.Click += new System.EventHandler(this.editButton_Click);
			// 
			// page
			// 
			this.page.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.page.Location = new System.Drawing.Point(504, 16);
			this.page.Name = "page";
			this.page.ReadOnly = true;
			this.page.Size = new System.Drawing.Size(80, 20);
			this.page.TabIndex = 5;
			this.page.TabStop = false;
			this.page.Text = "";
			// 
			// label1
			// 
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.label1.Location = new System.Drawing.Point(456, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.TabIndex = 4;
			this.label1.Text = "&Page(s):";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// book
			// 
			this.book.Anchor = (System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Left
				| System.Windows.Forms.AnchorStyles.Right);
			this.book.Location = new System.Drawing.Point(64, 16);
			this.book.Name = "book";
			this.book.ReadOnly = true;
			this.book.Size = new System.Drawing.Size(376, 20);
			this.book.TabIndex = 3;
			this.book.TabStop = false;
			this.book.Text = "";
			// 
			// sBook
			// 
			this.sBook.Location = new System.Drawing.Point(16, 16);
			this.sBook.Name = "sBook";
			this.sBook.Size = new System.Drawing.Size(40, 20);
			this.sBook.TabIndex = 2;
			this.sBook.Text = "&Book:";
			this.sBook.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// gridPanel
			// 
			this.gridPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.tableData});
			this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridPanel.Location = new System.Drawing.Point(0, 56);
			this.gridPanel.Name = "gridPanel";
			this.gridPanel.Size = new System.Drawing.Size(664, 213);
			this.gridPanel.TabIndex = 3;
			// 
			// tableData
			// 
			this.tableData.AllowSorting = false;
			this.tableData.AlternatingBackColor = System.Drawing.Color.Silver;
			this.tableData.BackColor = System.Drawing.Color.LightGray;
			this.tableData.BackgroundColor = System.Drawing.SystemColors.Control;
			this.tableData.CaptionBackColor = System.Drawing.Color.Maroon;
			this.tableData.CaptionFont = new System.Drawing.Font("Tahoma", 8F);
			this.tableData.CaptionForeColor = System.Drawing.Color.LightGray;
			this.tableData.CaptionVisible = false;
			this.tableData.DataMember = "";
			this.tableData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableData.Font = new System.Drawing.Font("Tahoma", 8F);
			this.tableData.ForeColor = System.Drawing.Color.Black;
			this.tableData.GridLineColor = System.Drawing.Color.DarkGray;
			this.tableData.HeaderBackColor = System.Drawing.Color.Silver;
			this.tableData.HeaderFont = new System.Drawing.Font("Tahoma", 8F);
			this.tableData.HeaderForeColor = System.Drawing.Color.Black;
			this.tableData.LinkColor = System.Drawing.Color.Maroon;
			this.tableData.Name = "tableData";
			this.tableData.ParentRowsBackColor = System.Drawing.Color.Silver;
			this.tableData.ParentRowsForeColor = System.Drawing.Color.Black;
			this.tableData.ParentRowsVisible = false;
			this.tableData.SelectionBackColor = System.Drawing.Color.Maroon;
			this.tableData.SelectionForeColor = System.Drawing.Color.White;
			this.tableData.Size = new System.Drawing.Size(664, 213);
			this.tableData.TabIndex = 1;
			// 
			// TableView
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gridPanel,
																		  this.topPanel});
			this.Name = "TableView";
			this.Size = new System.Drawing.Size(664, 269);
			this.topPanel.ResumeLayout(false);
			this.gridPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tableData)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Does what the Edit... button does: edits the table in the dialog and rebuilds the grid.
		/// </summary>
		public void ShowEditDialog()
		{
			editButton_Click(editButton, EventArgs.Empty);
		}

		private void editButton_Click(object sender, System.EventArgs e)
		{
			// Unsaved grid edits are written first, so they cannot overwrite what the dialog sets.
			Save();
			// show the edit table dialog
			EditTable editTableDlg = new EditTable(Config);
			editTableDlg.TableNode = m_node;
			if (editTableDlg.ShowDialog() == DialogResult.OK)
			{
				// The dialog edits m_node directly, and the grid is rebuilt from the edited schema.
				CreateGrid();
				// Marks the view modified so the next Save writes the rebuilt grid's widths, order
				// and rows back to the element.
				SetModified();
			}
			// Disposed whichever result the dialog returned.
			editTableDlg.Dispose();
		}
	}

	/// <summary>
	/// Orders schema Column elements by their integer order attribute, with a missing attribute
	/// counting as 0; arguments that are not elements compare equal. Example: orders "2" and ""
	/// compare as 2 against 0, giving 1.
	/// </summary>
	internal class XmlNodeSorter : IComparer
	{
		#region IComparer Members

		public XmlNodeSorter()
		{
		}

		public int Compare(object x, object y)
		{
			if (!(x is XmlElement) || !(y is XmlElement)) return 0;
			XmlElement xNode = (XmlElement)x;
			XmlElement yNode = (XmlElement)y;
			string strXOrder = xNode.GetAttribute("order");
			string strYOrder = yNode.GetAttribute("order");
			int xOrder = strXOrder.Length>0?int.Parse(strXOrder):0;
			int yOrder = strYOrder.Length>0?int.Parse(strYOrder):0;
			if (xOrder < yOrder) return -1;
			if (xOrder > yOrder) return 1;
			return 0;
		}

		#endregion
	}
}
