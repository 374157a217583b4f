/*
 * Lets the user pick an ammo weapon from the open document, choosing a book first and then a name
 * within it. SetStartingState must run before the form loads, because the Load handler reads the
 * stored book to preselect it. Each book change rebuilds the name list. OK copies the chosen name
 * and book into AmmoName and AmmoBook; both stay null if OK is never clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.GearEditor.Dialogs {
	public class AddAmmoDlg : Form {
		private System.Windows.Forms.ComboBox book;
		private System.Windows.Forms.Label sBook;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.ComboBox name;
		private System.Windows.Forms.Label sName;
		private string m_curBook;

		private string m_ammoName;
		private string m_ammoBook;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AddAmmoDlg() {
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				if (components != null) {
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
		private void InitializeComponent() {
			this.book = new System.Windows.Forms.ComboBox();
			this.sBook = new System.Windows.Forms.Label();
			this.bOK = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.name = new System.Windows.Forms.ComboBox();
			this.sName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// book
			// 
			this.book.Anchor = System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right;
			this.book.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.book.Location = new System.Drawing.Point(80, 16);
			this.book.MaxDropDownItems = 20;
			this.book.Name = "book";
			this.book.Size = new System.Drawing.Size(196, 21);
			this.book.Sorted = true;
			this.book.TabIndex = 3;
			this.book.SelectedIndexChanged += new System.EventHandler(this.book_SelectedIndexChanged);
			// 
			// sBook
			// 
			this.sBook.Location = new System.Drawing.Point(16, 16);
			this.sBook.Name = "sBook";
			this.sBook.Size = new System.Drawing.Size(64, 23);
			this.sBook.TabIndex = 2;
			this.sBook.Text = "&Book:";
			this.sBook.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// bOK
			// 
			this.bOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Right;
			this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOK.Location = new System.Drawing.Point(116, 88);
			this.bOK.Name = "bOK";
			this.bOK.TabIndex = 102;
			this.bOK.Text = "&OK";
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// bCancel
			// 
			this.bCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Right;
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(204, 88);
			this.bCancel.Name = "bCancel";
			this.bCancel.TabIndex = 103;
			this.bCancel.Text = "&Cancel";
			// 
			// name
			// 
			this.name.Anchor = System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right;
			this.name.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.name.Location = new System.Drawing.Point(80, 48);
			this.name.MaxDropDownItems = 20;
			this.name.Name = "name";
			this.name.Size = new System.Drawing.Size(196, 21);
			this.name.Sorted = true;
			this.name.TabIndex = 11;
			// 
			// sName
			// 
			this.sName.Location = new System.Drawing.Point(16, 48);
			this.sName.Name = "sName";
			this.sName.Size = new System.Drawing.Size(64, 23);
			this.sName.TabIndex = 10;
			this.sName.Text = "&Name:";
			this.sName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// AddAmmoDlg
			// 
			this.AcceptButton = this.bOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(292, 125);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.name,
																		  this.sName,
																		  this.bOK,
																		  this.bCancel,
																		  this.book,
																		  this.sBook});
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(30000, 152);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 152);
			this.Name = "AddAmmoDlg";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Ammo";
			this.Load += new System.EventHandler(this.AddAmmoDlg_Load);
			this.ResumeLayout(false);

		}
		#endregion

		//-------------------------------------------------------------------
		// Prepare the dialog for launching
		//-------------------------------------------------------------------
		public void SetStartingState(string curBook) {
			m_curBook = curBook;
		}

		//-------------------------------------------------------------------
		private void book_SelectedIndexChanged(object sender, System.EventArgs e) {
			LoadItemsList();
		}

		//-------------------------------------------------------------------
		private void AddAmmoDlg_Load(object sender, System.EventArgs e) {
			Books.LoadList(book, true);

			// If the caller's book is not in the list, the first book is used. Setting
			// SelectedIndex raises book_SelectedIndexChanged, which fills the name list before
			// focus moves to it.
			int index = book.FindStringExact(m_curBook);
			if (index == -1) {
				index = 0;
			}
			book.SelectedIndex = index;

			this.ActiveControl = name;
			name.Focus();
		}

		//-------------------------------------------------------------------
		private void LoadItemsList() {
			name.BeginUpdate();
			name.Items.Clear();

			XmlElement root = MainFrame.Current.Document.DocumentElement;
			// Matches Weapon elements under Weapons whose book attribute equals the selected book
			// text and whose isAmmo attribute is exactly "True".
			XmlNodeList nodes = root.SelectNodes("./" + TableHelpers.SR3Prefix + ":Weapons/"
				+ TableHelpers.SR3Prefix + ":Weapon[@book=\"" + book.Text
				+ "\" and @isAmmo=\"True\"]", MainFrame.Current.NSManager);
			foreach (XmlElement elem in nodes) {
				name.Items.Add(elem.GetAttribute("name"));
			}

			// With no matches, a temporary item is selected and then removed, leaving an empty
			// list with SelectedIndex -1.
			bool addedDummyItem = name.Items.Count == 0;
			if (addedDummyItem) name.Items.Add("dummy");

			name.SelectedIndex = 0;

			name.EndUpdate();

			if (addedDummyItem) name.Items.Clear();

			this.UpdateButtons();
		}

		//-------------------------------------------------------------------
		private void UpdateButtons() {
			// OK is enabled only while a name is selected, so an empty list blocks it.
			bOK.Enabled = (name.SelectedIndex != -1);
		}

		//-------------------------------------------------------------------
		public string AmmoName {
			get {
				return m_ammoName;
			}
		}

		//-------------------------------------------------------------------
		public string AmmoBook {
			get {
				return m_ammoBook;
			}
		}

		//-------------------------------------------------------------------
		private void bOK_Click(object sender, System.EventArgs e) {
			// The button's DialogResult closes the dialog as OK after this handler stores the
			// choice.
			m_ammoName = name.Text;
			m_ammoBook = book.Text;
		}
	}
}
