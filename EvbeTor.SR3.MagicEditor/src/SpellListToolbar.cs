/*
 * A side panel where the user picks one class, prestige class, domain or school, a set of books
 * and some display options; the main frame reads these choices through the public properties to
 * build the spell list. On Load it reads saved settings, fills the lists, restores the selections
 * and then clears m_loading so that change handlers start reacting. Each handler refreshes the
 * list through MainFrame.Current and then writes the current state back to the config. The four
 * combo boxes are mutually exclusive: choosing one resets the other three to their first item.
 */
namespace EvbeTor.SR3.MagicEditor
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using EvbeTor.SR3.Shared;
	using EvbeTor.SR3.Shared.Util;


	/// <summary>Contains all of the controls to choose the spells
	/// shown in the spell list view.</summary>
	public class SpellListToolbar: UserControl
	{
		#region config related

		/// <summary>
		/// Skipped in the designer and while m_loading is set, so values being restored during
		/// Load, or combo boxes being reset by a handler, are not written back part-way. The keys
		/// match those LoadState reads.
		/// </summary>
		protected virtual void SaveState()
		{
			if (DesignMode || m_loading)
				return;

			// The decimal value is stored as an int so that ReadProfileInt can read it back.
			Config.WriteProfile(WindowStateConfigLocation, "lastColumns", ((int)columns.Value).ToString());
			Config.WriteProfile(WindowStateConfigLocation, "lastShowBooks", this.cbIncludeBookAndPage.Checked.ToString());
			Config.WriteProfile(WindowStateConfigLocation, "lastClassElements", this.cbShowClassElements.Checked.ToString());
			Config.WriteProfile(WindowStateConfigLocation, "lastShowSpellTotals", this.cbShowSpellTotals.Checked.ToString());

			Config.WriteProfile(WindowStateConfigLocation, "lastClass", cbClass.Text);
			Config.WriteProfile(WindowStateConfigLocation, "lastPrestigeClass", cbPrestigeClass.Text);
			Config.WriteProfile(WindowStateConfigLocation, "lastDomain", cbDomain.Text);
			Config.WriteProfile(WindowStateConfigLocation, "lastSSchool", this.cbSSchool.Text);
			// Books are stored as one string in the format produced by
			// Utils.GetSelectedItemCollection, which Books.LoadList reads back on the next load.
			Config.WriteProfile(WindowStateConfigLocation, "lastBooks", Utils.GetSelectedItemCollection(cbBooks));
		}

		/// <summary>
		/// Only fills the m_last fields; SpellListToolbar_Load applies them to the controls after
		/// the lists are filled. With nothing saved, the defaults are 1 column, all three display
		/// options on, class "Bard" and the other combo boxes and books empty.
		/// </summary>
		protected virtual void LoadState()
		{
			// if this is not caught, then the code will try to load values for a component that has really
			// set its state to depend on an xml code.
			if (DesignMode)
				return;

			m_lastColumns = Config.ReadProfileInt(WindowStateConfigLocation, "lastColumns", 1);
			m_lastShowBooks = Config.ReadProfileBool(WindowStateConfigLocation, "lastShowBooks", true);
			m_lastClassElements = Config.ReadProfileBool(WindowStateConfigLocation, "lastClassElements", true);
			m_lastShowSpellTotals = Config.ReadProfileBool(WindowStateConfigLocation, "lastShowSpellTotals", true);

			m_lastClass = Config.ReadProfileString(WindowStateConfigLocation, "lastClass", "Bard");
			m_lastPrestigeClass = Config.ReadProfileString(WindowStateConfigLocation, "lastPrestigeClass", "");
			m_lastDomain = Config.ReadProfileString(WindowStateConfigLocation, "lastDomain", "");
			m_lastSSchool = Config.ReadProfileString(WindowStateConfigLocation, "lastSSchool", "");
			m_lastBooks = Config.ReadProfileString(WindowStateConfigLocation, "lastBooks", "");
		}

		/// <summary>Override to create control specific config location</summary>
		protected virtual string WindowStateConfigLocation
		{
			get { return "Settings/SpellListControl"; }
		}

		/// <summary>Override to use something other than Main.Config</summary>
		protected virtual EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig Config
		{
			get { return MainFrame.Current.Config; }
		}

		#endregion windows state: config related

		#region properties

		/// <summary>
		/// Returns the text of the first non-blank combo box, checked in the order class, prestige
		/// class, domain, school, or "" if all four are blank. Since each handler resets the other
		/// three, normally at most one is non-blank.
		/// </summary>
		public string ItemName
		{
			get
			{
				if (cbClass.Text.Trim().Length > 0)
					return this.cbClass.Text;
				if (cbPrestigeClass.Text.Trim().Length > 0)
					return this.cbPrestigeClass.Text;
				if (cbDomain.Text.Trim().Length > 0)
					return this.cbDomain.Text;
				if (cbSSchool.Text.Trim().Length > 0)
					return this.cbSSchool.Text;
				return "";
			}
		}

		/// <summary>
		/// Uses the same order as ItemName so the two always describe the same combo box; when all
		/// four are blank it falls back to Class.
		/// </summary>
		public EvbeTor.SR3.MagicEditor.Views.SpellLevelInfoType SpellLevelInfoType
		{
			get
			{
				if (cbClass.Text.Trim().Length > 0)
					return EvbeTor.SR3.MagicEditor.Views.SpellLevelInfoType.Class;
				if (cbPrestigeClass.Text.Trim().Length > 0)
					return EvbeTor.SR3.MagicEditor.Views.SpellLevelInfoType.PrestigeClass;
				if (cbDomain.Text.Trim().Length > 0)
					return EvbeTor.SR3.MagicEditor.Views.SpellLevelInfoType.Domain;
				if (cbSSchool.Text.Trim().Length > 0)
					return EvbeTor.SR3.MagicEditor.Views.SpellLevelInfoType.School;
				return EvbeTor.SR3.MagicEditor.Views.SpellLevelInfoType.Class;
			}
		}

		/// <summary>
		/// One name per checked book; an empty list if none is checked.
		/// </summary>
		public IList ChosenBooks
		{
			get
			{
				IList list = new ArrayList();
				foreach (XmlNodeListWrapper bookInfo in this.cbBooks.CheckedItems)
					list.Add(bookInfo.Name);
				return list;
			}
		}

		public int ChosenColumns
		{
			get { return (int)columns.Value; }
		}

		public bool ShowBookAndPage
		{
			get { return this.cbIncludeBookAndPage.Checked; }
		}

		public bool ShowSpellTotals
		{
			get { return this.cbShowSpellTotals.Checked; }
		}

		public bool ShowClassElements
		{
			get { return this.cbShowClassElements.Checked; }
		}

		#endregion properties

		private System.Windows.Forms.CheckBox cbShowSpellTotals;
		private System.Windows.Forms.CheckBox cbShowClassElements;
		private System.Windows.Forms.ComboBox cbSSchool;
		private System.Windows.Forms.Label sSSchool;
		private System.Windows.Forms.CheckBox cbIncludeBookAndPage;
		private System.Windows.Forms.NumericUpDown columns;
		private System.Windows.Forms.Label sColumns;
		private System.Windows.Forms.ComboBox cbPrestigeClass;
		private System.Windows.Forms.Label sPrestigeClass;
		private System.Windows.Forms.ComboBox cbClass;
		private System.Windows.Forms.ComboBox cbDomain;
		private System.Windows.Forms.Label sDomain;
		private System.Windows.Forms.Label sBooks;
		private System.Windows.Forms.Label sClass;
		private System.Windows.Forms.CheckedListBox cbBooks;
		private System.Windows.Forms.Button bDisplaySpellList;

		private System.ComponentModel.Container components = null;

		public SpellListToolbar()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.cbShowSpellTotals = new System.Windows.Forms.CheckBox();
			this.cbShowClassElements = new System.Windows.Forms.CheckBox();
			this.cbSSchool = new System.Windows.Forms.ComboBox();
			this.sSSchool = new System.Windows.Forms.Label();
			this.cbIncludeBookAndPage = new System.Windows.Forms.CheckBox();
			this.columns = new System.Windows.Forms.NumericUpDown();
			this.sColumns = new System.Windows.Forms.Label();
			this.cbPrestigeClass = new System.Windows.Forms.ComboBox();
			this.sPrestigeClass = new System.Windows.Forms.Label();
			this.cbClass = new System.Windows.Forms.ComboBox();
			this.cbDomain = new System.Windows.Forms.ComboBox();
			this.sDomain = new System.Windows.Forms.Label();
			this.sBooks = new System.Windows.Forms.Label();
			this.sClass = new System.Windows.Forms.Label();
			this.cbBooks = new System.Windows.Forms.CheckedListBox();
			this.bDisplaySpellList = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.columns)).BeginInit();
			this.SuspendLayout();
			// 
			// cbShowSpellTotals
			// 
			this.cbShowSpellTotals.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbShowSpellTotals.Location = new System.Drawing.Point(8, 632);
			this.cbShowSpellTotals.Name = "cbShowSpellTotals";
			this.cbShowSpellTotals.Size = new System.Drawing.Size(192, 16);
			this.cbShowSpellTotals.TabIndex = 517;
			this.cbShowSpellTotals.Text = "Show spell totals";
			this.cbShowSpellTotals.CheckedChanged += new System.EventHandler(this.cbShowSpellTotals_CheckedChanged);
			// 
			// cbShowClassElements
			// 
			this.cbShowClassElements.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbShowClassElements.Location = new System.Drawing.Point(8, 648);
			this.cbShowClassElements.Name = "cbShowClassElements";
			this.cbShowClassElements.Size = new System.Drawing.Size(192, 16);
			this.cbShowClassElements.TabIndex = 516;
			this.cbShowClassElements.Text = "Show class elements";
			this.cbShowClassElements.CheckedChanged += new System.EventHandler(this.cbShowClassElements_CheckedChanged);
			// 
			// cbSSchool
			// 
			this.cbSSchool.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbSSchool.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSSchool.Location = new System.Drawing.Point(8, 176);
			this.cbSSchool.MaxDropDownItems = 20;
			this.cbSSchool.Name = "cbSSchool";
			this.cbSSchool.Size = new System.Drawing.Size(192, 21);
			this.cbSSchool.Sorted = true;
			this.cbSSchool.TabIndex = 510;
			this.cbSSchool.SelectedIndexChanged += new System.EventHandler(this.cbSSchool_SelectedIndexChanged);
			// 
			// sSSchool
			// 
			this.sSSchool.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sSSchool.Location = new System.Drawing.Point(8, 152);
			this.sSSchool.Name = "sSSchool";
			this.sSSchool.Size = new System.Drawing.Size(192, 20);
			this.sSSchool.TabIndex = 509;
			this.sSSchool.Text = "&School:";
			this.sSSchool.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// cbIncludeBookAndPage
			// 
			this.cbIncludeBookAndPage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbIncludeBookAndPage.Location = new System.Drawing.Point(8, 616);
			this.cbIncludeBookAndPage.Name = "cbIncludeBookAndPage";
			this.cbIncludeBookAndPage.Size = new System.Drawing.Size(192, 16);
			this.cbIncludeBookAndPage.TabIndex = 515;
			this.cbIncludeBookAndPage.Text = "Include book and page";
			this.cbIncludeBookAndPage.CheckedChanged += new System.EventHandler(this.cbIncludeBookAndPage_CheckedChanged);
			// 
			// columns
			// 
			this.columns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.columns.Location = new System.Drawing.Point(64, 584);
			this.columns.Maximum = new System.Decimal(new int[] {
																	6,
																	0,
																	0,
																	0});
			this.columns.Minimum = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.columns.Name = "columns";
			this.columns.ReadOnly = true;
			this.columns.Size = new System.Drawing.Size(48, 20);
			this.columns.TabIndex = 514;
			this.columns.Value = new System.Decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
			this.columns.Enter += new System.EventHandler(this.columns_Enter);
			this.columns.ValueChanged += new System.EventHandler(this.columns_ValueChanged);
			// 
			// sColumns
			// 
			this.sColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.sColumns.Location = new System.Drawing.Point(8, 584);
			this.sColumns.Name = "sColumns";
			this.sColumns.Size = new System.Drawing.Size(56, 20);
			this.sColumns.TabIndex = 513;
			this.sColumns.Text = "&Columns:";
			this.sColumns.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// cbPrestigeClass
			// 
			this.cbPrestigeClass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbPrestigeClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPrestigeClass.Location = new System.Drawing.Point(8, 80);
			this.cbPrestigeClass.MaxDropDownItems = 20;
			this.cbPrestigeClass.Name = "cbPrestigeClass";
			this.cbPrestigeClass.Size = new System.Drawing.Size(192, 21);
			this.cbPrestigeClass.Sorted = true;
			this.cbPrestigeClass.TabIndex = 506;
			this.cbPrestigeClass.SelectedIndexChanged += new System.EventHandler(this.cbPrestigeClass_SelectedIndexChanged);
			// 
			// sPrestigeClass
			// 
			this.sPrestigeClass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sPrestigeClass.Location = new System.Drawing.Point(8, 56);
			this.sPrestigeClass.Name = "sPrestigeClass";
			this.sPrestigeClass.Size = new System.Drawing.Size(192, 20);
			this.sPrestigeClass.TabIndex = 505;
			this.sPrestigeClass.Text = "&Prestige class:";
			this.sPrestigeClass.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// cbClass
			// 
			this.cbClass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbClass.Location = new System.Drawing.Point(8, 32);
			this.cbClass.MaxDropDownItems = 20;
			this.cbClass.Name = "cbClass";
			this.cbClass.Size = new System.Drawing.Size(192, 21);
			this.cbClass.Sorted = true;
			this.cbClass.TabIndex = 504;
			this.cbClass.SelectedIndexChanged += new System.EventHandler(this.cbClass_SelectedIndexChanged);
			// 
			// cbDomain
			// 
			this.cbDomain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbDomain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDomain.Location = new System.Drawing.Point(8, 128);
			this.cbDomain.MaxDropDownItems = 20;
			this.cbDomain.Name = "cbDomain";
			this.cbDomain.Size = new System.Drawing.Size(192, 21);
			this.cbDomain.Sorted = true;
			this.cbDomain.TabIndex = 508;
			this.cbDomain.SelectedIndexChanged += new System.EventHandler(this.cbDomain_SelectedIndexChanged);
			// 
			// sDomain
			// 
			this.sDomain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sDomain.Location = new System.Drawing.Point(8, 104);
			this.sDomain.Name = "sDomain";
			this.sDomain.Size = new System.Drawing.Size(192, 20);
			this.sDomain.TabIndex = 507;
			this.sDomain.Text = "&Domain:";
			this.sDomain.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// sBooks
			// 
			this.sBooks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sBooks.Location = new System.Drawing.Point(8, 200);
			this.sBooks.Name = "sBooks";
			this.sBooks.Size = new System.Drawing.Size(192, 20);
			this.sBooks.TabIndex = 511;
			this.sBooks.Text = "&Books:";
			this.sBooks.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// sClass
			// 
			this.sClass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sClass.Location = new System.Drawing.Point(8, 8);
			this.sClass.Name = "sClass";
			this.sClass.Size = new System.Drawing.Size(192, 20);
			this.sClass.TabIndex = 503;
			this.sClass.Text = "C&lass:";
			this.sClass.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// cbBooks
			// 
			this.cbBooks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbBooks.HorizontalScrollbar = true;
			this.cbBooks.IntegralHeight = false;
			this.cbBooks.Location = new System.Drawing.Point(8, 224);
			this.cbBooks.Name = "cbBooks";
			this.cbBooks.Size = new System.Drawing.Size(192, 352);
			this.cbBooks.Sorted = true;
			this.cbBooks.TabIndex = 512;
			this.cbBooks.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.cbBooks_ItemCheck);
			// 
			// bDisplaySpellList
			// 
			this.bDisplaySpellList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bDisplaySpellList.Location = new System.Drawing.Point(96, 680);
			this.bDisplaySpellList.Name = "bDisplaySpellList";
			this.bDisplaySpellList.Size = new System.Drawing.Size(104, 23);
			this.bDisplaySpellList.TabIndex = 1000;
			this.bDisplaySpellList.Text = "Display Spell List";
			this.bDisplaySpellList.Click += new System.EventHandler(this.bDisplaySpellList_Click);
			// 
			// SpellListToolbar
			// 
			this.Controls.Add(this.bDisplaySpellList);
			this.Controls.Add(this.cbShowSpellTotals);
			this.Controls.Add(this.cbShowClassElements);
			this.Controls.Add(this.cbSSchool);
			this.Controls.Add(this.sSSchool);
			this.Controls.Add(this.cbIncludeBookAndPage);
			this.Controls.Add(this.columns);
			this.Controls.Add(this.sColumns);
			this.Controls.Add(this.cbPrestigeClass);
			this.Controls.Add(this.sPrestigeClass);
			this.Controls.Add(this.cbClass);
			this.Controls.Add(this.cbDomain);
			this.Controls.Add(this.sDomain);
			this.Controls.Add(this.sBooks);
			this.Controls.Add(this.sClass);
			this.Controls.Add(this.cbBooks);
			this.Name = "SpellListToolbar";
			this.Size = new System.Drawing.Size(208, 712);
			this.Load += new System.EventHandler(this.SpellListToolbar_Load);
			((System.ComponentModel.ISupportInitialize)(this.columns)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Values read by LoadState and held until SpellListToolbar_Load copies them into the
		/// controls.
		/// </summary>
		int m_lastColumns = 1;
		bool m_lastShowBooks = true;
		bool m_lastClassElements = true;
		bool m_lastShowSpellTotals = true;

		string m_lastClass = "";
		string m_lastPrestigeClass = "";
		string m_lastDomain = "";
		string m_lastSSchool = "";

		string m_lastBooks = "";

		/// <summary>
		/// Starts true so that events raised while the designer code and Load set control values
		/// neither refresh the list nor save state. Load clears it at its end, and the combo
		/// handlers raise it briefly.
		/// </summary>
		bool m_loading = true;

		private void SpellListToolbar_Load(object sender, EventArgs e)
		{
			LoadState();

			Enumerations.LoadListWithEmptyValue(this.cbClass, "Spell Casting Classes", true);
			Utils.FindDefaultValue(this.cbClass, m_lastClass, m_lastClass);

			Enumerations.LoadListWithEmptyValue(this.cbPrestigeClass, "Prestige Classes", true);
			Utils.FindDefaultValue(this.cbPrestigeClass, m_lastPrestigeClass, m_lastPrestigeClass);

			Enumerations.LoadListWithEmptyValue(this.cbDomain, "Spell Domains", true);
			Utils.FindDefaultValue(this.cbDomain, m_lastDomain, m_lastDomain);

			Enumerations.LoadListWithEmptyValue(this.cbSSchool, "Class Spell School", true);
			Utils.FindDefaultValue(this.cbSSchool, m_lastSSchool, m_lastSSchool);

			// The stored value must lie within the control's range of 1 to 6; NumericUpDown
			// rejects any other value with an exception.
			columns.Value = m_lastColumns;
			cbIncludeBookAndPage.Checked = m_lastShowBooks;
			this.cbShowClassElements.Checked = m_lastClassElements;
			this.cbShowSpellTotals.Checked = m_lastShowSpellTotals;

			Books.LoadList(this.cbBooks, true, m_lastBooks);

			// An empty string means no book selection was ever saved, so every book is checked and
			// the first list is not empty.
			if (m_lastBooks.Length == 0)
			{
				for (int i = 0; i < cbBooks.Items.Count; i++)
					cbBooks.SetItemChecked(i, true);
			}

			// From here on, every change made by the user refreshes the list and saves state.
			m_loading = false;
		}

		/// <summary>
		/// Lets cbBooks_ItemCheck post UpdateHTML to run later through BeginInvoke.
		/// </summary>
		delegate void UpdateHTMLDelegate();

		void UpdateHTML()
		{
			UpdateHTML(false);
		}

		/// <summary>
		/// The button passes true so the spell list view is shown before it is refreshed. SaveState
		/// runs after the refresh, storing the choices that produced it.
		/// </summary>
		void UpdateHTML(bool forceShowView)
		{
			if (forceShowView)
				MainFrame.Current.ForceShowSpellListView();

			MainFrame.Current.UpdateSpellList();
			
			SaveState();
		}

		private void cbIncludeBookAndPage_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				UpdateHTML();
		}

		private void cbShowSpellTotals_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				UpdateHTML();
		}

		private void cbShowClassElements_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				UpdateHTML();
		}

		private void bDisplaySpellList_Click(object sender, System.EventArgs e)
		{
			if (!m_loading)
				UpdateHTML(true);
		}

		/// <summary>
		/// ItemCheck fires before CheckedItems holds the new state, so the refresh is posted with
		/// BeginInvoke and runs after the change completes; ChosenBooks then sees the book just
		/// checked or unchecked.
		/// </summary>
		private void cbBooks_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!m_loading)
				BeginInvoke(new UpdateHTMLDelegate(UpdateHTML));
		}

		private void cbClass_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
			{
				// Raising m_loading stops the three resets below from each running their own
				// refresh and SaveState, so there is only one refresh. For example, picking class
				// "Bard" while a domain is chosen clears the domain, and ItemName then returns
				// "Bard" with SpellLevelInfoType Class.
				m_loading = true;
				cbPrestigeClass.SelectedIndex = cbDomain.SelectedIndex = cbSSchool.SelectedIndex = 0;
				m_loading = false;
				UpdateHTML();
			}
		}

		private void cbPrestigeClass_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
			{
				// Same pattern as the class handler: the other three combo boxes are reset
				// quietly, then one refresh follows.
				m_loading = true;
				cbClass.SelectedIndex = cbDomain.SelectedIndex = cbSSchool.SelectedIndex = 0;
				m_loading = false;
				UpdateHTML();
			}
		}

		private void cbDomain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
			{
				// Same pattern: only the domain stays set, so ItemName and SpellLevelInfoType
				// report the domain.
				m_loading = true;
				cbClass.SelectedIndex = cbPrestigeClass.SelectedIndex = cbSSchool.SelectedIndex = 0;
				m_loading = false;
				UpdateHTML();
			}
		}

		private void cbSSchool_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
			{
				// Same pattern: only the school stays set, which ItemName and SpellLevelInfoType
				// check last.
				m_loading = true;
				cbClass.SelectedIndex = cbPrestigeClass.SelectedIndex = cbDomain.SelectedIndex = 0;
				m_loading = false;
				UpdateHTML();
			}
		}

		/// <summary>
		/// Any change made by the user within 1 to 6 refreshes the list, which then reads
		/// ChosenColumns.
		/// </summary>
		private void columns_ValueChanged(object sender, System.EventArgs e)
		{
			if (!m_loading)
				UpdateHTML();
		}

		private void columns_Enter(object sender, System.EventArgs e)
		{
			// Highlights the whole value whenever the control gets focus.
			columns.Select(0, columns.Text.Length);
		}

		/// <summary>
		/// Disables the button while the spell list view is already the active view. The state is
		/// worked out only when this method is called, not when the active view changes.
		/// </summary>
		public void UpdateShowButton()
		{
			bDisplaySpellList.Enabled = !(MainFrame.Current.ActiveView is EvbeTor.SR3.MagicEditor.Views.SpellListView.SpellListView);
		}
	}
}
