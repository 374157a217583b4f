/*
 * Edits the name, book, page and type of one NPC template, writing into the XmlElement it shares
 * with its owning NPCTemplateView. Name, book and page are handled by a NameBookPageControl bound
 * to the same element, while the type is a text box stored in the "type" attribute. Each edit sets
 * m_modified and raises Modified, which the owning view listens to. Name, book and page edits also
 * ask MainFrame to reshow the tree item at once. A type edit reaches the tree only when the view
 * saves.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Xml;

namespace EvbeTor.SR3.CampaignManager.Views.NPCTemplateView
{
	/// <summary>
	/// Implements the NPC template editor's main info tab: name, book and page, and the type the
	/// campaign tree groups by.
	/// </summary>
	public class MainNPCTemplateInfoTab : System.Windows.Forms.UserControl, EvbeTor.ReusableCode.Util.ISave
	{
		#region User Interface Elements
		#region Controls
		private System.Windows.Forms.GroupBox divider;
		private EvbeTor.SR3.Shared.Controls.NameBookPageControl nameBookPageControl;
		private System.Windows.Forms.TextBox type;
		private System.Windows.Forms.Label sType;
		#endregion
		#endregion
		
		#region Data Members

		#region Private
		private System.Xml.XmlElement m_node;
		private NPCTemplateView m_view;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// True until the Load handler has filled the controls, so the TextChanged raised by that
		/// filling is not counted as an edit.
		/// </summary>
		private bool m_loading = true;
		private bool m_modified = false;
		#endregion

		#endregion
		
		#region Constructors and Destructor
		/// <summary>
		/// Constructs and initializes the component.
		/// </summary>
		public MainNPCTemplateInfoTab(System.Xml.XmlElement node, NPCTemplateView view)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_node = node;
			
			// Bound here, before the Load handler calls nameBookPageControl.LoadData.
			nameBookPageControl.Node = m_node;
			nameBookPageControl.Modified +=new EventHandler(NameBookPageModified);
			
			m_view = view;
		}

		/// <summary>
		/// Disposes of the component.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.divider = new System.Windows.Forms.GroupBox();
			this.nameBookPageControl = new EvbeTor.SR3.Shared.Controls.NameBookPageControl();
			this.type = new System.Windows.Forms.TextBox();
			this.sType = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// divider
			// 
			this.divider.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.divider.Location = new System.Drawing.Point(8, 64);
			this.divider.Name = "divider";
			this.divider.Size = new System.Drawing.Size(656, 8);
			this.divider.TabIndex = 12;
			this.divider.TabStop = false;
			// 
			// nameBookPageControl
			// 
			this.nameBookPageControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.nameBookPageControl.Name = "nameBookPageControl";
			this.nameBookPageControl.NewItemText = "New NPC Template";
			this.nameBookPageControl.Node = null;
			this.nameBookPageControl.Size = new System.Drawing.Size(672, 64);
			this.nameBookPageControl.TabIndex = 0;
			// 
			// type
			// 
			this.type.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.type.Location = new System.Drawing.Point(88, 80);
			this.type.Name = "type";
			this.type.Size = new System.Drawing.Size(312, 20);
			this.type.TabIndex = 53;
			this.type.Text = "";
			this.type.TextChanged += new System.EventHandler(this.type_TextChanged);
			// 
			// sType
			// 
			this.sType.Location = new System.Drawing.Point(8, 80);
			this.sType.Name = "sType";
			this.sType.Size = new System.Drawing.Size(80, 20);
			this.sType.TabIndex = 52;
			this.sType.Text = "&Type:";
			this.sType.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// MainNPCTemplateInfoTab
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.sType,
																		  this.type,
																		  this.nameBookPageControl,
																		  this.divider});
			this.Name = "MainNPCTemplateInfoTab";
			this.Size = new System.Drawing.Size(672, 120);
			this.Load += new System.EventHandler(this.MainNPCTemplateInfoTab_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		public string NPCTemplateName
		{
			get
			{
				return nameBookPageControl.ItemName;
			}
		}
		
		public string NPCTemplateBook
		{
			get
			{
				return nameBookPageControl.ItemBook;
			}
		}
		
		public string NPCTemplateType
		{
			get
			{
				return type.Text;
			}
		}
		#endregion

		#region Implementation
		
		/// <summary>
		/// Saves the state of the NameBookPageControl.
		/// </summary>
		protected virtual void SaveState()
		{
			if(DesignMode == true)
			{
				return;
			}
			
			nameBookPageControl.SaveState(Config, WindowStateConfigLocation + "/NameBookPageControl");
		}
		
		protected virtual void LoadState()
		{
			if(DesignMode == true)
			{
				return;
			}
			
			nameBookPageControl.LoadState(Config, WindowStateConfigLocation + "/NameBookPageControl");
		}
		
		protected virtual string WindowStateConfigLocation
		{
			get
			{
				return "Settings/NPCTemplateView";
			}
		}
		
		protected virtual EvbeTor.ReusableCode.AppConfig.ApplicationUserConfig Config
		{
			get
			{
				return MainFrame.Current.Config;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			if(DesignMode == false)
			{
				// LoadState runs before base.OnLoad raises Load, so the stored control state is in
				// place before the Load handler fills in the data.
				LoadState();
			}
			
			base.OnLoad (e);
		}
		
		public void Save()
		{
			// Layout state is saved on every call, but element data only when an edit is pending.
			// After a save m_modified is false, so a later call writes no data. This happens when
			// the view's Save follows a tab switch that already saved this tab.
			SaveState();

			if(m_modified == false)
			{
				return;
			}
			
			nameBookPageControl.SaveData();
			m_node.SetAttribute("type", type.Text);
			
			m_modified = false;
		}
		
		private void MainNPCTemplateInfoTab_Load(object sender, System.EventArgs e)
		{
			nameBookPageControl.LoadData();
			// Setting the text raises TextChanged, but SetModified ignores it while m_loading is
			// still true.
			type.Text = m_node.GetAttribute("type");
			m_loading = false;
			
			// m_modified can already be true here, because the NameBookPageControl's Modified
			// handler calls OnModified directly and does not check m_loading.
			if(m_modified)
			{
				// With m_loading now false, this raises Modified again so the owning view marks
				// itself changed, and the tree item is reshown with the loaded values.
				SetModified();
				
				MainFrame.Current.ReshowNPCTemplate(m_node, nameBookPageControl.ItemName, nameBookPageControl.ItemBook, this.type.Text, m_view);
			}
		}
		
		public event EventHandler Modified;
		protected virtual void OnModified(EventArgs args)
		{
			m_modified = true;
			
			if(Modified != null)
			{
				Modified(this, args);
			}
		}
		
		protected virtual void SetModified()
		{
			// If we're loading skip this processing so we don't
			// have to save when loading.
			if(!m_loading)
			{
				OnModified(new EventArgs());
			}
		}

		private void NameBookPageModified(object sender, EventArgs args)
		{
			OnModified(args);
			
			// Name and book decide the tree item's label, group and sort position, so the item is
			// reshown after each such edit rather than waiting for a save.
			MainFrame.Current.ReshowNPCTemplate(m_node, nameBookPageControl.ItemName, nameBookPageControl.ItemBook, this.type.Text, m_view);
		}

		private void type_TextChanged(object sender, System.EventArgs e)
		{
			// Unlike name and book, a type change is not reshown here. It reaches the tree through
			// the view's Save.
			SetModified();
		}
		#endregion
	}
}
