  /*
   * Shows gear items found under a tree node as rows in a details-style list. On load, the code
   * walks from the node up to the tree root. This builds a slash-joined title and takes the view
   * type of the topmost node, which decides whether armor or melee weapon columns are built.
   * Column widths are read from the user config under a per-kind subkey, and Save writes them back
   * under the same subkey. Rows come from a recursive walk of the node's descendants, which
   * formats each item's XML attributes and child elements into display strings.
   */
  using System;
  using System.Drawing;
  using System.Collections;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Xml;
  using EvbeTor.ReusableCode.Forms;
  using EvbeTor.ReusableCode.AppConfig;
  using EvbeTor.ReusableCode.Util;
  using EvbeTor.SR3.Shared;
  using EvbeTor.SR3.Shared.Tables;
  using EvbeTor.SR3.GearEditor.Toolbars;

  namespace EvbeTor.SR3.GearEditor.Views.ItemListView
  {
  	public class ItemListView : TreeNodeUserControl, ISave
  	{
  		private System.Windows.Forms.ListView list;
  		/// <summary> 
  		/// Required designer variable.
  		/// </summary>
  		private System.ComponentModel.Container components = null;

  		public ItemListView(TreeNode treeNode)
  		{
  			//
  			// Required for Windows Form Designer support
  			//
  			InitializeComponent();
  			// The cast throws if the node passed in is not a PropertyTreeNode.
  			this.TreeNode = (PropertyTreeNode)treeNode;
  			this.Text = "List View";
  		}

  		/// <summary>
  		/// Clean up any resources being used.
  		/// </summary>
  		protected override void Dispose( bool disposing )
  		{
  			if( disposing )
  			{
  				if( components != null )
  					components.Dispose();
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
  			this.list = new System.Windows.Forms.ListView();
  			this.SuspendLayout();
  			// 
  			// list
  			// 
  			this.list.Dock = System.Windows.Forms.DockStyle.Fill;
  			this.list.FullRowSelect = true;
  			this.list.GridLines = true;
  			this.list.Name = "list";
  			this.list.Size = new System.Drawing.Size(376, 312);
  			this.list.TabIndex = 0;
  			this.list.View = View.Details;
  			this.Controls.AddRange(new Control[] {
  				this.list
  				});
  			// 
  			// ItemListView
  			// 
  			this.Name = "ItemListView";
  			this.Size = new System.Drawing.Size(376, 312);
  			this.Load += new System.EventHandler(this.ItemListView_Load);
  			this.ResumeLayout(false);
  		}
  		#endregion

  		protected string WindowStateConfigLocation
  		{
  			get
  			{
  				return "Settings/ItemListView";
  			}
  		}

  		protected ApplicationUserConfig Config
  		{
  			get
  			{
  				return MainFrame.Current.Config;
  			}
  		}

  		public void Save()
  		{
  			if(!this.DesignMode)
  			{
  				// Saves under the subkey remembered by the last LoadColumnWidths call, so widths
  				// go back to the section they were read from.
  				SaveColumnWidths(m_subKey);
  			}
  		}

  		/// <summary>
  		/// Set by LoadColumnWidths and read by Save.
  		/// </summary>
  		private string m_subKey = "";
  		private void LoadColumnWidths(string subKey)
  		{
  			// Stored before the design-mode check, so Save reuses it in every mode.
  			m_subKey = subKey;
  			if(!this.DesignMode)
  			{
  				int index = 0;
  				foreach(ColumnHeader header in this.list.Columns)
  				{
  					// The fallback is the width just given to the column. With subKey "Armor", the
  					// fourth column reads key "column_3" under "Settings/ItemListView/Armor" and
  					// keeps 50 if no value is stored. The keys follow the order in which columns
  					// were added.
  					header.Width = Config.ReadProfileInt(WindowStateConfigLocation + "/" + subKey, "column_" + index, header.Width);
  					++index;
  				}	
  			}
  		}

  		private void SaveColumnWidths(string subKey)
  		{
  			if(!this.DesignMode)
  			{
  				int index = 0;
  				foreach(ColumnHeader header in this.list.Columns)
  				{
  					// Uses the same key scheme as LoadColumnWidths, so a column's width
  					// round-trips only while the column order stays the same.
  					Config.WriteProfile(WindowStateConfigLocation + "/" + subKey, "column_" + index, header.Width.ToString());
  					++index;
  				}	
  			}
  		}

  		private void ItemListView_Load(object sender, System.EventArgs e)
  		{
  			// get the full treenode path
  			string fullNode = "";
  			{
  				PropertyTreeNode node = this.TreeNode;
  				ViewType viewType = ViewType.RootArmorView;
  				// Each step prepends the node's text, so nodes C under B under A give the title
  				// "A/B/C".
  				while(node != null)
  				{
  					if(fullNode.Length > 0)
  					{
  						fullNode = node.Text + "/" + fullNode;
  					}
  					else
  					{
  						fullNode = node.Text;
  					}
  					// Overwritten on every step, so the value left after the loop is the root's
  					// view type. A node without this property makes the unboxing cast fail.
  					viewType = (ViewType)node.GetProperty(GearToolbar.viewTypeProperty);
  					node = (PropertyTreeNode)node.Parent;
  				}

  				// set the text
  				this.Text = fullNode;

  				// Load the data
  				switch(viewType)
  				{
  					// Any other root view type leaves the list with no columns and no rows.
  					case ViewType.RootArmorView:
  						LoadArmors();
  						break;
  					case ViewType.RootMeleeWeaponView:
  						LoadMeleeWeapons();
  						break;
  				}
  			}
  		}

  		private void LoadArmors()
  		{
  			// Suppresses redrawing until EndUpdate, while columns and all rows are added.
  			this.list.BeginUpdate();
  			// Columns are cleared before the armor columns are added, so the column set is
  			// replaced rather than appended to.
  			this.list.Columns.Clear();
  			this.list.Columns.Add("Name", 150, HorizontalAlignment.Left);
  			this.list.Columns.Add("Type", 150, HorizontalAlignment.Left);
  			this.list.Columns.Add("Manufacturer", 150, HorizontalAlignment.Left);
  			this.list.Columns.Add("Concealability", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Ballistic", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Impact", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Weight", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Availability", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Cost", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Street Index", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Legality", 50, HorizontalAlignment.Left);

  			// Called after the columns exist so the stored widths can override the defaults above.
  			LoadColumnWidths("Armor");
  			LoadArmors(this.TreeNode);
  			this.list.EndUpdate();
  		}

  		private void LoadMeleeWeapons()
  		{
  			this.list.BeginUpdate();
  			this.list.Columns.Clear();
  			this.list.Columns.Add("Name", 150, HorizontalAlignment.Left);
  			this.list.Columns.Add("Type", 150, HorizontalAlignment.Left);
  			this.list.Columns.Add("Concealability", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Reach", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Damage", 100, HorizontalAlignment.Left);
  			this.list.Columns.Add("Weight", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Availability", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Cost", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Street Index", 50, HorizontalAlignment.Left);
  			this.list.Columns.Add("Legality", 50, HorizontalAlignment.Left);

  			LoadColumnWidths("MeleeWeapon");
  			LoadMeleeWeapons(this.TreeNode);
  			this.list.EndUpdate();
  		}

  		private void LoadArmors(PropertyTreeNode node)
  		{
  			// Depth-first walk. Only ArmorView nodes add rows, but every node's children are
  			// visited, so items nested under grouping nodes are listed too.
  			foreach(PropertyTreeNode subNode in node.Nodes)
  			{
  				ViewType viewType = (ViewType)subNode.GetProperty(GearToolbar.viewTypeProperty);
  				XmlElement armor = (XmlElement)subNode.GetProperty("armor");
  				string availability = "";
  				string legality = "";
  				string manufacturer = "";
  				if(viewType == ViewType.ArmorView)
  				{
  					availability = GetAvailability(armor);
  					legality = GetLegality(armor);
  					manufacturer = GetArmorSubtype(armor);

  					// The sub-items must be added in the same order as the columns in
  					// LoadArmors().
  					PropertyListViewItem item = new PropertyListViewItem(armor.GetAttribute("name"));
  					item.SubItems.Add(armor.GetAttribute("type"));
  					item.SubItems.Add(manufacturer);
  					item.SubItems.Add(armor.GetAttribute("concealability"));
  					item.SubItems.Add(armor.GetAttribute("ballistic"));
  					item.SubItems.Add(armor.GetAttribute("impact"));
  					item.SubItems.Add(armor.GetAttribute("weight"));
  					item.SubItems.Add(availability);
  					// The yen sign is appended even when the cost attribute is empty.
  					item.SubItems.Add(armor.GetAttribute("cost") + "¥");
  					item.SubItems.Add(armor.GetAttribute("streetIndex"));
  					item.SubItems.Add(legality);
  					list.Items.Add(item);
  				}
  				LoadArmors(subNode);
  			}
  		}

  		private string GetArmorSubtype(XmlElement element)
  		{
  			// With manufacturer "X" and clothing line "Y", the result is "X (Y)". Without a
  			// ClothingLine child, or with an empty attribute, it is just "X".
  			string ret = element.GetAttribute("manufacturer");
  			string option = "";
  			string xpath;

  			xpath = "./" + TableHelpers.SR3Prefix + ":ClothingLine";
  			// The prefixed XPath only resolves if the shared namespace manager maps the SR3
  			// prefix.
  			XmlElement clothingLine = (XmlElement)element.SelectSingleNode(xpath, MainFrame.Current.NSManager);
  			if(clothingLine != null)
  			{
  				option = clothingLine.GetAttribute("clothingLine");
  			}

  			if(option.Length > 0)
  			{
  				ret += " (" + option + ")";
  			}

  			return ret;
  		}

  		private string GetLegality(XmlElement element)
  		{
  			string xpath = "./" + TableHelpers.SR3Prefix + ":Legality";
  			XmlElement legalityElement = (XmlElement)element.SelectSingleNode(xpath, MainFrame.Current.NSManager);

  			if(legalityElement == null)
  			{
  				return "";
  			}

  			// Compares case-insensitively against "true", so "True" and "TRUE" both count as
  			// legal.
  			if(legalityElement.GetAttribute("legal").ToLower().Equals(true.ToString().ToLower()))
  			{
  				return "Legal";
  			}
  			else
  			{
  				// With severity "3", permit true and code "B", the result is "3P-B". Without the
  				// permit it is "3-B".
  				string legality = legalityElement.GetAttribute("severity");
  				if(legalityElement.GetAttribute("permit").ToLower().Equals(true.ToString().ToLower()))
  				{
  					legality += "P";
  				}

  				legality += "-" + legalityElement.GetAttribute("code");
  				return legality;
  			}
  		}

  		private string GetAvailability(XmlElement element)
  		{
  			string xpath = "./" + TableHelpers.SR3Prefix + ":Availability";
  			XmlElement availabilityElement = (XmlElement)element.SelectSingleNode(xpath, MainFrame.Current.NSManager);

  			if(availabilityElement == null)
  			{
  				return "";
  			}

  			if(availabilityElement.GetAttribute("always").ToLower().Equals(true.ToString().ToLower()))
  			{
  				return "Always";
  			}

  			// okay now construct the string
  			string time = availabilityElement.GetAttribute("time");
  			// With targetToFind "4" and time "2", the text so far is "4/2 ".
  			string ret = availabilityElement.GetAttribute("targetToFind") + "/" + time + " ";
  			IList enumeration = Enumerations.GetEnumeration("Time Increment");

  			// get the time unit
  			string unit = availabilityElement.GetAttribute("timeUnits");

  			bool one = false;
  			try
  			{
  				// A time that does not parse as an integer is swallowed and treated as not one, so
  				// the plural path is taken.
  				int itemp = int.Parse(time);
  				if(itemp == 1)
  				{
  					one = true;
  				}
  			}
  			catch
  			{
  			}

  			// see if we need to make the word plural
  			if(one)
  			{
  				// For a time of exactly 1, the unit is appended as written in the XML.
  				ret += unit;
  			}
  			else
  			{
  				// lower the unit to do a careful comparison
  				unit = unit.ToLower();

  				// find the plural
  				foreach(EnumerationItem item in enumeration)
  				{
  					// Matches the unit case-insensitively against the "Time Increment" entries and
  					// appends the entry's plural form. If nothing matches, no unit is added and
  					// the string ends with the trailing space.
  					if(item.Item.ToLower().Equals(unit))
  					{
  						ret += item.Plural;
  						break;
  					}
  				}
  			}

  			return ret;
  		}

  		private string GetDamage(XmlElement element)
  		{
  			string xpath = "./" + TableHelpers.SR3Prefix + ":Damage";
  			XmlElement damageElement = (XmlElement)element.SelectSingleNode(xpath, MainFrame.Current.NSManager);

  			if(damageElement == null)
  			{
  				return "";
  			}

  			// otherwise is okay now construct the string
  			string ret = damageElement.GetAttribute("damage") + damageElement.GetAttribute("wound");
  			// With damage "6" and wound "M", the result is "6M", or "6M Stun" when stun is true.
  			if(damageElement.GetAttribute("stun").ToLower().Equals(true.ToString().ToLower()))
  			{
  				ret += " Stun";
  			}

  			return ret;
  		}

  		private void LoadMeleeWeapons(PropertyTreeNode node)
  		{
  			foreach(PropertyTreeNode subNode in node.Nodes)
  			{
  				ViewType viewType = (ViewType)subNode.GetProperty(GearToolbar.viewTypeProperty);
  				XmlElement meleeWeapon = (XmlElement)subNode.GetProperty("meleeWeapon");
  				string availability = "";
  				string legality = "";
  				string damage = "";
  				string concealability = "";
  				string extendConceal = "";
  				if(viewType == ViewType.MeleeWeaponView)
  				{
  					availability = GetAvailability(meleeWeapon);
  					legality = GetLegality(meleeWeapon);
  					damage = GetDamage(meleeWeapon);
  					concealability = meleeWeapon.GetAttribute("concealability");
  					extendConceal = meleeWeapon.GetAttribute("extendedConcealability");

  					// With concealability "5" and extended concealability "8", the column shows
  					// "5/8".
  					if(extendConceal.Length > 0)
  					{
  						concealability += "/" + extendConceal;
  					}

  					// The sub-items must follow the column order set in LoadMeleeWeapons().
  					PropertyListViewItem item = new PropertyListViewItem(meleeWeapon.GetAttribute("name"));
  					item.SubItems.Add(meleeWeapon.GetAttribute("type"));
  					item.SubItems.Add(concealability);
  					item.SubItems.Add(meleeWeapon.GetAttribute("reach"));
  					item.SubItems.Add(damage);
  					item.SubItems.Add(meleeWeapon.GetAttribute("weight"));
  					item.SubItems.Add(availability);
  					item.SubItems.Add(meleeWeapon.GetAttribute("cost") + "¥");
  					item.SubItems.Add(meleeWeapon.GetAttribute("streetIndex"));
  					item.SubItems.Add(legality);
  					list.Items.Add(item);
  				}
  				// Recursing for every child, not only matching ones, mirrors LoadArmors so that
  				// nested weapons are reached.
  				LoadMeleeWeapons(subNode);
  			}
  		}
  	}
  }
