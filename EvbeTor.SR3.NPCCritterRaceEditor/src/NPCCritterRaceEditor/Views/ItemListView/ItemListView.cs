/*
 * Shows items in a details list whose columns depend on the item kind, currently armor or melee
 * weapons. Each loader clears and re-adds its columns, then restores saved widths from the user
 * config under a per-kind subkey, which Save later writes back. The Get helpers turn child
 * elements of an item (clothing line, legality, availability, damage) into the short display
 * strings used in those columns.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Forms;
using EvbeTor.ReusableCode.Util;
using EvbeTor.SR3.Shared;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.NPCCritterRaceEditor.Views.ItemListView
{
	public class ItemListView : TreeNodeUserControl, ISave
	{
		private System.Windows.Forms.ListView list;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Subkey of the most recently loaded column set, so Save writes widths back to the same
		/// place they were read from.
		/// </summary>
		private string m_subKey = "";
		
		public ItemListView(TreeNode treeNode)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
			this.list.View = System.Windows.Forms.View.Details;
			// 
			// ItemListView
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.list});
			this.Name = "ItemListView";
			this.Size = new System.Drawing.Size(376, 312);
			this.Load += new System.EventHandler(this.ItemListView_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Widths are stored under this path plus "/" and the subkey, with keys "column_0",
		/// "column_1" and so on in column order.
		/// </summary>
		protected string WindowStateConfigLocation
		{
			get
			{
				return ("Settings/ItemListView");
			}
		}

		protected ApplicationUserConfig Config
		{
			get {return MainFrame.Current.Config;}
		}

		/// <summary>
		/// Persists the current column widths; in the designer nothing is written to the
		/// application config.
		/// </summary>
		public void Save()
		{
			if (!this.DesignMode)
				this.SaveColumnWidths(m_subKey);
			return;
		}

		/// <summary>
		/// Must run after the columns are added, since it walks the current columns; each column
		/// keeps its added width when no saved value exists.
		/// </summary>
		private void LoadColumnWidths(string subKey)
		{
			m_subKey = subKey;
			if (!this.DesignMode) 
			{				
				int colNum = 0;
				foreach (ColumnHeader col in list.Columns)
				{
					col.Width = Config.ReadProfileInt(WindowStateConfigLocation +"/"+ subKey, "column_"+colNum, col.Width);
					colNum++;
				}
			}
		}

		private void SaveColumnWidths(string subKey)
		{
			if (!this.DesignMode) 
			{		
				int colNum = 0;
				foreach (ColumnHeader col in list.Columns)
				{
					Config.WriteProfile(WindowStateConfigLocation +"/"+ subKey, "column_"+colNum, col.Width.ToString());
					colNum++;
				}
			}
		}

		private void ItemListView_Load(object sender, System.EventArgs e)
		{
		}

		private void LoadArmors()
		{
			list.BeginUpdate();

			list.Columns.Clear();
			list.Columns.Add("Name", 150, HorizontalAlignment.Left);
			list.Columns.Add("Type", 150, HorizontalAlignment.Left);
			list.Columns.Add("Manufacturer", 150, HorizontalAlignment.Left);
			list.Columns.Add("Concealability", 50, HorizontalAlignment.Left);
			list.Columns.Add("Ballistic", 50, HorizontalAlignment.Left);
			list.Columns.Add("Impact", 50, HorizontalAlignment.Left);
			list.Columns.Add("Weight", 50, HorizontalAlignment.Left);
			list.Columns.Add("Availability", 50, HorizontalAlignment.Left);
			list.Columns.Add("Cost", 50, HorizontalAlignment.Left);
			list.Columns.Add("Street Index", 50, HorizontalAlignment.Left);
			list.Columns.Add("Legality", 50, HorizontalAlignment.Left);
			
			// Columns are restored under the "Armor" subkey, separate from the melee weapon
			// layout.
			LoadColumnWidths("Armor");
			
			this.LoadArmors(TreeNode);

			list.EndUpdate();
		}

		private void LoadMeleeWeapons()
		{
			list.BeginUpdate();

			list.Columns.Clear();
			list.Columns.Add("Name", 150, HorizontalAlignment.Left);
			list.Columns.Add("Type", 150, HorizontalAlignment.Left);
			list.Columns.Add("Concealability", 50, HorizontalAlignment.Left);
			list.Columns.Add("Reach", 50, HorizontalAlignment.Left);
			list.Columns.Add("Damage", 100, HorizontalAlignment.Left);
			list.Columns.Add("Weight", 50, HorizontalAlignment.Left);
			list.Columns.Add("Availability", 50, HorizontalAlignment.Left);
			list.Columns.Add("Cost", 50, HorizontalAlignment.Left);
			list.Columns.Add("Street Index", 50, HorizontalAlignment.Left);
			list.Columns.Add("Legality", 50, HorizontalAlignment.Left);
			
			LoadColumnWidths("MeleeWeapon");
			
			this.LoadMeleeWeapons(TreeNode);

			list.EndUpdate();
		}

		private void LoadArmors(PropertyTreeNode node)
		{
			foreach (PropertyTreeNode treeNode in node.Nodes)
			{
			}
		}

		/// <summary>
		/// Returns the manufacturer attribute, followed by the ClothingLine child's clothingLine in
		/// parentheses when present; manufacturer "A" with line "B" gives "A (B)".
		/// </summary>
		private string GetArmorSubtype(XmlElement element)
		{			
			string manufacturer = element.GetAttribute("manufacturer");
			string clothingLine = "";
			string xpath = "./"+ TableHelpers.SR3Prefix +":ClothingLine";
			XmlElement lineElem = (XmlElement)element.SelectSingleNode(xpath, MainFrame.Current.NSManager);
			if (lineElem != null)
				clothingLine = lineElem.GetAttribute("clothingLine");

			if (clothingLine.Length > 0)
				manufacturer = manufacturer +" ("+ clothingLine +")";
			
			return manufacturer;
		}

		/// <summary>
		/// Returns "" without a Legality child, "Legal" when legal is "true" in any case, and
		/// otherwise severity, a "P" when permit is true, a dash and the code; severity "5", permit
		/// "true" and code "A" give "5P-A".
		/// </summary>
		private string GetLegality(XmlElement element)
		{
			string xpath = "./"+ TableHelpers.SR3Prefix +":Legality";
			XmlElement leg = (XmlElement)element.SelectSingleNode(xpath, MainFrame.Current.NSManager);
			if (leg == null)
				return "";

			if (leg.GetAttribute("legal").ToLower().Equals(true.ToString().ToLower()))
				return "Legal";
			
			string code = leg.GetAttribute("severity");
			if (leg.GetAttribute("permit").ToLower().Equals(true.ToString().ToLower()))
				code+="P";
			code = code+"-"+ leg.GetAttribute("code");
			return code;
		}

		/// <summary>
		/// Builds targetToFind "/" time and a space, then the time unit; a time of exactly 1 uses
		/// the unit as written, otherwise the unit is matched case-insensitively against the "Time
		/// Increment" enumeration and its Plural text is appended.
		/// </summary>
		private string GetAvailability(XmlElement element)
		{
			string xpath = "./"+ TableHelpers.SR3Prefix +":Availability";
			XmlElement leg = (XmlElement)element.SelectSingleNode(xpath, MainFrame.Current.NSManager);
			if (leg == null)
				return "";

			if (leg.GetAttribute("always").ToLower().Equals(true.ToString().ToLower()))
				return "Always";

			string time = leg.GetAttribute("time");
			string avail = leg.GetAttribute("targetToFind") +"/"+ time +" ";
			
			IList l = Enumerations.GetEnumeration("Time Increment");

			string units = leg.GetAttribute("timeUnits");

			bool single = false;
			// A time that is not a whole number makes int.Parse throw; the exception is swallowed
			// and the plural form is used.
			try
			{
				int t = int.Parse(time);
				if (t == 1)
				{
					single = true;
				}
			}
			catch {}
			
			if (single)
			{
				avail += units;
			}
			else
			{
				// Must be plural;
				units = units.ToLower();
				// When no enumeration item matches the unit, nothing is appended and the result
				// ends with the space.
				foreach (EnumerationItem item in l)
				{
					if (item.Item.ToLower().Equals(units))
					{
						avail += item.Plural;
						break;
					}
				}	
			}
			
			return avail;
		}

		/// <summary>
		/// Concatenates the damage and wound attributes, adding " Stun" when stun is true; damage
		/// "6" and wound "M" give "6M", and "6M Stun" for stun damage.
		/// </summary>
		private string GetDamage(XmlElement element)
		{
			string xpath = "./"+ TableHelpers.SR3Prefix +":Damage";
			XmlElement dmg = (XmlElement)element.SelectSingleNode(xpath, MainFrame.Current.NSManager);
			if (dmg == null)
				return "";

			string damage = dmg.GetAttribute("damage") + dmg.GetAttribute("wound");
			if (dmg.GetAttribute("stun").ToLower().Equals(true.ToString().ToLower()))
				damage += " Stun";

			return damage;
		}

		private void LoadMeleeWeapons(PropertyTreeNode node)
		{
			foreach (PropertyTreeNode treeNode in node.Nodes)
			{
			}
		}
	}
}
