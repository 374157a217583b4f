/*
 * Edits the free-text Description child of a gear XML element in a multiline text box. The text is
 * loaded when the control loads, later edits raise Modified, and Save writes the text back only
 * when something changed.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using EvbeTor.ReusableCode.Util;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.GearEditor.Views
{
	/// <summary>
	/// Summary description for DescriptionTab.
	/// </summary>
	public class DescriptionTab : UserControl, ISave
	{
		private TextBox description;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private XmlElement m_node;
		/// <summary>
		/// Stays true until the Load handler has filled the box, so the TextChanged raised by that
		/// fill is not counted as an edit.
		/// </summary>
		private bool m_loading = true;
		private bool m_modified = false;

		public DescriptionTab(XmlElement node)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_node = node;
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

		private void InitializeComponent()
		{
			this.description = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// description
			// 
			this.description.AcceptsReturn = true;
			this.description.AcceptsTab = true;
			this.description.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.description.Location = new System.Drawing.Point(8, 8);
			this.description.MaxLength = 327670;
			this.description.Multiline = true;
			this.description.Name = "description";
			this.description.Size = new System.Drawing.Size(232, 240);
			this.description.TabIndex = 1;
			this.description.Text = "";
			this.description.TextChanged += new System.EventHandler(this.description_TextChanged);
			// 
			// DescriptionTab
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.description});
			this.Name = "DescriptionTab";
			this.Size = new System.Drawing.Size(248, 256);
			this.Load += new System.EventHandler(this.DescriptionTab_Load);
			this.ResumeLayout(false);

		}


		public XmlElement Node
		{
			get
			{
				return m_node;
			}
		}
		#region ISave Members

		public void Save()
		{
			// Nothing is written when unchanged, so an untouched tab leaves the XML as it was.
			if(!m_modified)
				return;

			SaveDescription(m_node);
			m_modified = false;
			UpdateButtons();
		}

		private void SaveDescription(XmlElement stats)
		{
			// Looks up the Description child in the SR3 namespace through the shared namespace
			// manager, and creates and appends it if absent.
			XmlElement dNode = (XmlElement)stats.SelectSingleNode("./"+ TableHelpers.SR3Prefix+":Description", TableHelpers.NSManager);
			if(dNode == null)
			{
				dNode = stats.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "Description", TableHelpers.SR3Namespace);
				stats.AppendChild(dNode);
			}
			// Existing children are removed first so the element ends up holding exactly one text
			// node with the current text.
			while(dNode.ChildNodes.Count > 0)
				dNode.RemoveChild(dNode.ChildNodes[0]);
			dNode.AppendChild(stats.OwnerDocument.CreateTextNode(description.Text));
		}

		#endregion

		private void LoadDescription(XmlElement stats)
		{
			// Cleared first so an element without a Description shows an empty box.
			description.Text = "";
			XmlNode dNode = stats.SelectSingleNode("./"+ TableHelpers.SR3Prefix+":Description", TableHelpers.NSManager);
			if(dNode != null)
				description.Text = dNode.InnerText;
		}

		private void DescriptionTab_Load(object sender, System.EventArgs e)
		{
			LoadDescription(m_node);
			UpdateButtons();
			m_loading = false;
			// Replays a modification recorded before loading finished, now that m_loading is
			// false.
			if(m_modified)
				SetModified();
		}

		public event System.EventHandler Modified;

		/// <param name="args">Event arguments</param>
		protected virtual void OnModified(System.EventArgs args)
		{
			m_modified = true;
			if(Modified != null)
				Modified(this, args);
		}
		protected virtual void SetModified()
		{
			if(!m_loading)
			{
				OnModified(new EventArgs());
				UpdateButtons();
			}
		}

		private void UpdateButtons()
		{
		}

		private void description_TextChanged(object sender, System.EventArgs e)
		{
			if(!m_loading)
				SetModified();
		}



	}
}
