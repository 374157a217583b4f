/*
 * Runs a demonstration window for several library helpers. The constructor gives an editing list
 * view one editable column per editor kind, seeds three rows, loads a machine-wide note and shows
 * the starting file size string. Evaluate turns each row's name and Number cell into a variable
 * table for the expression evaluator. The size label follows every edit of the byte count. Save
 * writes the note back through the same settings object opened at startup.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Controls;
using EvbeTor.ReusableCode.Expressions;
using EvbeTor.ReusableCode.Util;

namespace EvbeTor.ReusableCodeExample
{
	/// <summary>
	/// Shows the jobs of the reusable library that no program reaches: an editing list view with one
	/// column per editor kind, a math expression over the list's numbers, a file size string, and a
	/// value kept for every user of the machine.
	/// </summary>
	public class Program : System.Windows.Forms.Form
	{
		private EditingListView listView;
		private System.Windows.Forms.Label lblExpression;
		private System.Windows.Forms.TextBox txtExpression;
		private System.Windows.Forms.Button btnEvaluate;
		private System.Windows.Forms.Label lblResult;
		private System.Windows.Forms.Label lblBytes;
		private System.Windows.Forms.TextBox txtBytes;
		private System.Windows.Forms.Label lblSize;
		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnSaveNote;
		private System.Windows.Forms.Label lblNoteFile;

		/// <summary>
		/// Null when the machine-wide settings folder cannot be written.
		/// </summary>
		private ApplicationGlobalConfig m_global = null;

		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new Program());
		}

		public Program()
		{
			InitializeComponent();

			// Added through the plain Columns collection, not InsertEditableColumn, so the
			// Controls indexes used below count from the Text column's editor: 1 is Choice and 3
			// is Level.
			listView.Columns.Add("Name", 80, HorizontalAlignment.Left);
			listView.InsertEditableColumn("Text", 110, HorizontalAlignment.Left, EditingListViewEditType.TextBox);
			listView.InsertEditableColumn("Choice", 90, HorizontalAlignment.Left, EditingListViewEditType.SimpleComboBox);
			listView.InsertEditableColumn("Number", 80, HorizontalAlignment.Right, EditingListViewEditType.NumericUpDown);
			listView.InsertEditableColumn("Level", 80, HorizontalAlignment.Left, EditingListViewEditType.DomainUpDown);
			listView.InsertEditableColumn("Flag", 70, HorizontalAlignment.Left, EditingListViewEditType.Boolean);
			// Editors are the list view's children in column order, the first editable column first.
			((ComboBox)listView.Controls[1]).Items.AddRange(new object[] { "Red", "Green", "Blue" });
			((DomainUpDown)listView.Controls[3]).Items.AddRange(new object[] { "Low", "Medium", "High" });
			// Cells follow the column order, so SubItems[3] is the Number cell that the expression
			// evaluator reads.
			listView.Items.Add(new ListViewItem(new string[] { "body", "Tough", "Red", "5", "Low", "True" }));
			listView.Items.Add(new ListViewItem(new string[] { "armor", "Jacket", "Green", "3", "Medium", "False" }));
			listView.Items.Add(new ListViewItem(new string[] { "dice", "Pool", "Blue", "6", "High", "True" }));

			// If the settings constructor throws UnauthorizedAccessException, m_global stays null
			// and Save is disabled, so btnSaveNote_Click never runs against it; the label then
			// shows the exception text.
			try
			{
				m_global = new ApplicationGlobalConfig();
				txtNote.Text = m_global.ReadProfileString("Example", "note", "");
				lblNoteFile.Text = "Kept in the machine-wide settings folder ("
					+ Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ").";
			}
			catch (UnauthorizedAccessException ex)
			{
				btnSaveNote.Enabled = false;
				lblNoteFile.Text = ex.Message;
			}
			// The designer sets the text to 1536 before it attaches TextChanged, so the size label
			// would start empty without this call.
			txtBytes_TextChanged(this, EventArgs.Empty);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listView = new EvbeTor.ReusableCode.Controls.EditingListView();
			this.lblExpression = new System.Windows.Forms.Label();
			this.txtExpression = new System.Windows.Forms.TextBox();
			this.btnEvaluate = new System.Windows.Forms.Button();
			this.lblResult = new System.Windows.Forms.Label();
			this.lblBytes = new System.Windows.Forms.Label();
			this.txtBytes = new System.Windows.Forms.TextBox();
			this.lblSize = new System.Windows.Forms.Label();
			this.lblNote = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnSaveNote = new System.Windows.Forms.Button();
			this.lblNoteFile = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.Location = new System.Drawing.Point(8, 8);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(524, 120);
			this.listView.TabIndex = 0;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// lblExpression
			// 
			this.lblExpression.Location = new System.Drawing.Point(8, 140);
			this.lblExpression.Name = "lblExpression";
			this.lblExpression.Size = new System.Drawing.Size(524, 16);
			this.lblExpression.TabIndex = 1;
			this.lblExpression.Text = "Expression (the names in the list stand for their Number, worked out left to right):";
			// 
			// txtExpression
			// 
			this.txtExpression.Location = new System.Drawing.Point(8, 160);
			this.txtExpression.Name = "txtExpression";
			this.txtExpression.Size = new System.Drawing.Size(330, 20);
			this.txtExpression.TabIndex = 2;
			this.txtExpression.Text = "(body + armor) * 2 - dice";
			// 
			// btnEvaluate
			// 
			this.btnEvaluate.Location = new System.Drawing.Point(346, 158);
			this.btnEvaluate.Name = "btnEvaluate";
			this.btnEvaluate.Size = new System.Drawing.Size(75, 23);
			this.btnEvaluate.TabIndex = 3;
			this.btnEvaluate.Text = "Evaluate";
			this.btnEvaluate.Click += new System.EventHandler(this.btnEvaluate_Click);
			// 
			// lblResult
			// 
			this.lblResult.Location = new System.Drawing.Point(8, 186);
			this.lblResult.Name = "lblResult";
			this.lblResult.Size = new System.Drawing.Size(524, 16);
			this.lblResult.TabIndex = 4;
			// 
			// lblBytes
			// 
			this.lblBytes.Location = new System.Drawing.Point(8, 214);
			this.lblBytes.Name = "lblBytes";
			this.lblBytes.Size = new System.Drawing.Size(100, 16);
			this.lblBytes.TabIndex = 5;
			this.lblBytes.Text = "File size in bytes:";
			// 
			// txtBytes
			// 
			this.txtBytes.Location = new System.Drawing.Point(112, 212);
			this.txtBytes.Name = "txtBytes";
			this.txtBytes.Size = new System.Drawing.Size(120, 20);
			this.txtBytes.TabIndex = 6;
			this.txtBytes.Text = "1536";
			this.txtBytes.TextChanged += new System.EventHandler(this.txtBytes_TextChanged);
			// 
			// lblSize
			// 
			this.lblSize.Location = new System.Drawing.Point(240, 214);
			this.lblSize.Name = "lblSize";
			this.lblSize.Size = new System.Drawing.Size(292, 16);
			this.lblSize.TabIndex = 7;
			// 
			// lblNote
			// 
			this.lblNote.Location = new System.Drawing.Point(8, 246);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(100, 16);
			this.lblNote.TabIndex = 8;
			this.lblNote.Text = "Note for all users:";
			// 
			// txtNote
			// 
			this.txtNote.Location = new System.Drawing.Point(112, 244);
			this.txtNote.Name = "txtNote";
			this.txtNote.Size = new System.Drawing.Size(226, 20);
			this.txtNote.TabIndex = 9;
			// 
			// btnSaveNote
			// 
			this.btnSaveNote.Location = new System.Drawing.Point(346, 242);
			this.btnSaveNote.Name = "btnSaveNote";
			this.btnSaveNote.Size = new System.Drawing.Size(75, 23);
			this.btnSaveNote.TabIndex = 10;
			this.btnSaveNote.Text = "Save";
			this.btnSaveNote.Click += new System.EventHandler(this.btnSaveNote_Click);
			// 
			// lblNoteFile
			// 
			this.lblNoteFile.Location = new System.Drawing.Point(8, 272);
			this.lblNoteFile.Name = "lblNoteFile";
			this.lblNoteFile.Size = new System.Drawing.Size(524, 32);
			this.lblNoteFile.TabIndex = 11;
			// 
			// Program
			// 
			this.ClientSize = new System.Drawing.Size(540, 310);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.listView,
																		  this.lblExpression,
																		  this.txtExpression,
																		  this.btnEvaluate,
																		  this.lblResult,
																		  this.lblBytes,
																		  this.txtBytes,
																		  this.lblSize,
																		  this.lblNote,
																		  this.txtNote,
																		  this.btnSaveNote,
																		  this.lblNoteFile});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "Program";
			this.Text = "Reusable Code Example";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnEvaluate_Click(object sender, System.EventArgs e)
		{
			// Hides the active cell editor before the Number cells are read.
			listView.HideActiveControl(true);
			Hashtable variables = new Hashtable();
			foreach (ListViewItem item in listView.Items)
			{
				// Each Name cell becomes a key mapped to its Number cell's text, and a repeated
				// name overwrites the earlier row. With the seeded rows, (body + armor) * 2 - dice
				// is (5 + 3) * 2 - 6 = 10.
				variables[item.Text] = item.SubItems[3].Text;
			}
			try
			{
				// Only ArgumentException and DivideByZeroException are shown in the label; any
				// other exception from Evaluate leaves the handler.
				lblResult.Text = "= " + MathExpression.Evaluate(txtExpression.Text, variables).ToString();
			}
			catch (ArgumentException ex)
			{
				lblResult.Text = ex.Message;
			}
			catch (DivideByZeroException ex)
			{
				lblResult.Text = ex.Message;
			}
		}

		private void txtBytes_TextChanged(object sender, System.EventArgs e)
		{
			long bytes;
			// TryParse rejects empty text, decimals and values outside long's range, so those show
			// the fallback text and never reach GenerateSizeString.
			lblSize.Text = long.TryParse(txtBytes.Text, out bytes) ? "= " + FileUtil.GenerateSizeString(bytes) : "not a whole number";
		}

		private void btnSaveNote_Click(object sender, System.EventArgs e)
		{
			// Uses the same section and key that the constructor reads, and then saves the state.
			m_global.WriteProfile("Example", "note", txtNote.Text);
			m_global.SaveAppState();
		}
	}
}
