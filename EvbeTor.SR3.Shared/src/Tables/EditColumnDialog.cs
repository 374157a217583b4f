/*
 * Implements a modal dialog that edits one table-column XML element through its name, input,
 * ranged, rollable and dieCount attributes. The caller must call CreateColumn or EditColumn before
 * showing it, because the Load handler reads the column element and the duplicate check walks the
 * list of existing items. Load copies the attributes into the controls, and the OK click writes
 * them back. Edits to the name or the rollable box re-run the checks that enable the OK button and
 * the die count.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

#endregion

namespace EvbeTor.SR3.Shared.Tables
{
	public class EditColumnDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label sName;
		private System.Windows.Forms.TextBox columnName;
		private System.Windows.Forms.Label sInputType;
		private System.Windows.Forms.ComboBox inputType;
		private System.Windows.Forms.CheckBox ranged;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.CheckBox rollable;
		private System.Windows.Forms.Label sDieType;
		private System.Windows.Forms.ComboBox dieCount;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private XmlElement m_table;
		private XmlElement m_column;
		private System.Windows.Forms.ListView m_currentItems;
		
		public EditColumnDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The die count list holds the strings "0" to "9", so Load can match a stored dieCount
			// attribute by its text.
			for (int i = 0; i < 10; i++)
				this.dieCount.Items.Add(i.ToString());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditColumnDialog));
			this.sName = new System.Windows.Forms.Label();
			this.rollable = new System.Windows.Forms.CheckBox();
			this.bOK = new System.Windows.Forms.Button();
			this.ranged = new System.Windows.Forms.CheckBox();
			this.sInputType = new System.Windows.Forms.Label();
			this.inputType = new System.Windows.Forms.ComboBox();
			this.columnName = new System.Windows.Forms.TextBox();
			this.bCancel = new System.Windows.Forms.Button();
			this.sDieType = new System.Windows.Forms.Label();
			this.dieCount = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// sName
			// 
			this.sName.Location = new System.Drawing.Point(16, 16);
			this.sName.Name = "sName";
			this.sName.Size = new System.Drawing.Size(64, 20);
			this.sName.TabIndex = 0;
			this.sName.Text = "&Name:";
			this.sName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// rollable
			// 
			this.rollable.Location = new System.Drawing.Point(16, 112);
			this.rollable.Name = "rollable";
			this.rollable.Size = new System.Drawing.Size(112, 21);
			this.rollable.TabIndex = 5;
			this.rollable.Text = "R&ollable column";
			this.rollable.CheckedChanged += new System.EventHandler(this.rollable_CheckedChanged);
			// 
			// bOK
			// 
			this.bOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOK.Location = new System.Drawing.Point(218, 154);
			this.bOK.Name = "bOK";
			this.bOK.TabIndex = 8;
			this.bOK.Text = "OK";
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// ranged
			// 
			this.ranged.Location = new System.Drawing.Point(16, 88);
			this.ranged.Name = "ranged";
			this.ranged.Size = new System.Drawing.Size(112, 21);
			this.ranged.TabIndex = 4;
			this.ranged.Text = "R&anged column";
			// 
			// sInputType
			// 
			this.sInputType.Location = new System.Drawing.Point(16, 48);
			this.sInputType.Name = "sInputType";
			this.sInputType.Size = new System.Drawing.Size(64, 20);
			this.sInputType.TabIndex = 2;
			this.sInputType.Text = "&Input type:";
			this.sInputType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// inputType
			// 
			this.inputType.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.inputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.inputType.DropDownWidth = 282;
			this.inputType.Location = new System.Drawing.Point(88, 48);
			this.inputType.Name = "inputType";
			this.inputType.Size = new System.Drawing.Size(282, 21);
			this.inputType.TabIndex = 3;
			// 
			// columnName
			// 
			this.columnName.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.columnName.Location = new System.Drawing.Point(88, 16);
			this.columnName.Name = "columnName";
			this.columnName.Size = new System.Drawing.Size(282, 20);
			this.columnName.TabIndex = 1;
			this.columnName.Text = "";
			this.columnName.TextChanged += new System.EventHandler(this.columnName_TextChanged);
			// 
			// bCancel
			// 
			this.bCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(298, 154);
			this.bCancel.Name = "bCancel";
			this.bCancel.TabIndex = 9;
			this.bCancel.Text = "Cancel";
			// 
			// sDieType
			// 
			this.sDieType.Location = new System.Drawing.Point(136, 112);
			this.sDieType.Name = "sDieType";
			this.sDieType.Size = new System.Drawing.Size(56, 20);
			this.sDieType.TabIndex = 6;
			this.sDieType.Text = "&Die count:";
			this.sDieType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dieCount
			// 
			this.dieCount.DropDownWidth = 80;
			this.dieCount.Location = new System.Drawing.Point(192, 112);
			this.dieCount.Name = "dieCount";
			this.dieCount.Size = new System.Drawing.Size(80, 21);
			this.dieCount.TabIndex = 7;
			// 
			// EditColumnDialog
			// 
			this.AcceptButton = this.bOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(394, 199);
			this.Controls.Add(this.dieCount);
			this.Controls.Add(this.sDieType);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.rollable);
			this.Controls.Add(this.ranged);
			this.Controls.Add(this.inputType);
			this.Controls.Add(this.sInputType);
			this.Controls.Add(this.columnName);
			this.Controls.Add(this.sName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "EditColumnDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Column";
			this.Load += new System.EventHandler(this.EditColumnDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public XmlElement Column
		{
			get
			{
				return this.m_column;
			}
		}

		public void CreateColumn(XmlElement table, System.Windows.Forms.ListView currentItems)
		{
			this.m_table = table;
			// The new element is only created in the table's document, not inserted into it; the
			// caller gets it back through Column.
			this.m_column = m_table.OwnerDocument.CreateElement(
				TableHelpers.SR3Prefix, "Column", TableHelpers.SR3Namespace);
			this.m_currentItems = currentItems;
		}

		public void EditColumn(XmlElement column, XmlElement table, System.Windows.Forms.ListView currentItems)
		{
			this.m_table = table;
			this.m_column = column;
			this.m_currentItems = currentItems;
		}

		private void EditColumnDialog_Load(object sender, System.EventArgs e)
		{
			this.inputType.Items.Add(InputType.Boolean);
			this.inputType.Items.Add(InputType.String);
			this.columnName.Text = this.m_column.GetAttribute("name");
			int index = this.inputType.FindStringExact(this.m_column.GetAttribute("input"));
			// A missing or unknown input attribute reads as "", finds no match, and falls back to
			// index 1, the String entry.
			if (index == -1)
				index = 1;
			this.inputType.SelectedIndex = index;
			string state = this.m_column.GetAttribute("ranged");
			if (state.Length == 0)
				state = "False";
			// An empty attribute is read as false; any text other than true or false makes
			// Boolean.Parse throw.
			this.ranged.Checked = Boolean.Parse(state);
			state = this.m_column.GetAttribute("rollable");
			if (state.Length == 0)
				state = "False";
            this.rollable.Checked = Boolean.Parse(state);
			index = this.dieCount.FindStringExact(this.m_column.GetAttribute("dieCount"));
			if (index == -1)
			{
				// With no stored dieCount, "1" is chosen, which sits at index 1.
				index = this.dieCount.FindStringExact("1");
				if (index == -1)
					index = 0;
			}
			this.dieCount.SelectedIndex = index;
			this.UpdateButtons();
		}

		private void UpdateButtons()
		{
			bool available = true;
			foreach (ListViewItem item in this.m_currentItems.Items)
			{
				// A name that matches an existing item, ignoring case, disables OK.
				if (item.Text.ToLower().Equals(this.columnName.Text.ToLower()))
				{
					available = false;
					break;
				}
			}
			this.bOK.Enabled = available;
			// The die count is only editable for rollable columns.
			this.dieCount.Enabled = this.rollable.Checked;
		}

		private void bOK_Click(object sender, System.EventArgs e)
		{
			this.m_column.SetAttribute("name", this.columnName.Text);
			this.m_column.SetAttribute("input", this.inputType.Text);
			// Checked.ToString() writes "True" or "False", which Boolean.Parse in Load reads back.
			this.m_column.SetAttribute("ranged", this.ranged.Checked.ToString());
			this.m_column.SetAttribute("rollable", this.rollable.Checked.ToString());
			// dieCount is kept only for rollable columns and removed otherwise.
			if (this.rollable.Checked)
				this.m_column.SetAttribute("dieCount", this.dieCount.Text);
			else
				this.m_column.RemoveAttribute("dieCount");
		}

		private void columnName_TextChanged(object sender, System.EventArgs e)
		{
			this.UpdateButtons();
		}

		private void rollable_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateButtons();
		}
	}
}
