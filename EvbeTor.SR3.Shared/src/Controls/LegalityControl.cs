namespace EvbeTor.SR3.Shared.Controls
{
	using System;
	using System.Windows.Forms;
	using System.Xml;
	using EvbeTor.ReusableCode.AppConfig;
	using EvbeTor.SR3.Shared.Util;
	///
	/// Control to represent the Legality element: legal, or a severity, a permit flag and a
	/// code (shown elsewhere as, for example, "5P-A").
	///
	public class LegalityControl : System.Windows.Forms.UserControl
	{
	private System.Windows.Forms.CheckBox cbLegal;
	private System.Windows.Forms.Label sSeverity;
	private System.Windows.Forms.TextBox severity;
	private System.Windows.Forms.CheckBox cbPermit;
	private System.Windows.Forms.Label sCode;
	private System.Windows.Forms.TextBox code;
		///
		/// Required designer variable.
		///
	private System.ComponentModel.Container components = null;
		///
		/// Whether the last item saved was legal; used for an element without a legal attribute.
		///
	private bool m_lastLegal = true;
		///
		/// Whether we are loading the states.
		///
	private bool m_loading = true;
		///
		/// The Legality element we load and save.
		///
	private XmlElement m_node;
		///
		/// Default constructor.
		///
		public LegalityControl() : base()
		{
			InitializeComponent();
		}
		///
		/// Clean-up code.
		///
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		///
		/// This method is what draws the UI.
		///
		private void InitializeComponent()
		{
			this.cbLegal = new System.Windows.Forms.CheckBox();
			this.sSeverity = new System.Windows.Forms.Label();
			this.severity = new System.Windows.Forms.TextBox();
			this.cbPermit = new System.Windows.Forms.CheckBox();
			this.sCode = new System.Windows.Forms.Label();
			this.code = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			this.cbLegal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.cbLegal.Name = "cbLegal";
			this.cbLegal.Size = new System.Drawing.Size(232, 16);
			this.cbLegal.TabIndex = 1;
			this.cbLegal.Text = "&Legal";
			this.cbLegal.CheckedChanged += new EventHandler( this.cbLegal_CheckedChanged );
			this.sSeverity.Location = new System.Drawing.Point(0, 24);
			this.sSeverity.Name = "sSeverity";
			this.sSeverity.Size = new System.Drawing.Size(56, 20);
			this.sSeverity.TabIndex = 2;
			this.sSeverity.Text = "&Severity:";
			this.sSeverity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.severity.Location = new System.Drawing.Point(56, 24);
			this.severity.Name = "severity";
			this.severity.Size = new System.Drawing.Size(32, 20);
			this.severity.TabIndex = 3;
			this.severity.Text = "";
			this.severity.TextChanged += new EventHandler( this.field_Changed );
			this.cbPermit.Location = new System.Drawing.Point(96, 24);
			this.cbPermit.Name = "cbPermit";
			this.cbPermit.Size = new System.Drawing.Size(64, 20);
			this.cbPermit.TabIndex = 4;
			this.cbPermit.Text = "&Permit";
			this.cbPermit.CheckedChanged += new EventHandler( this.field_Changed );
			this.sCode.Location = new System.Drawing.Point(160, 24);
			this.sCode.Name = "sCode";
			this.sCode.Size = new System.Drawing.Size(40, 20);
			this.sCode.TabIndex = 5;
			this.sCode.Text = "C&ode:";
			this.sCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.code.Location = new System.Drawing.Point(200, 24);
			this.code.Name = "code";
			this.code.Size = new System.Drawing.Size(32, 20);
			this.code.TabIndex = 6;
			this.code.Text = "";
			this.code.TextChanged += new EventHandler( this.field_Changed );
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.code,
																		   this.sCode,
																		   this.cbPermit,
																		   this.severity,
																		   this.sSeverity,
																		   this.cbLegal});
			this.Name = "LegalityControl";
			this.Size = new System.Drawing.Size(232, 48);
			this.ResumeLayout(false);
		}
		#endregion
		#region Properties
		///
		/// @return Gets the Legality element we save to.
		/// @param value Sets the Legality element we load from and save to.
		///
		[System.ComponentModel.Browsable( false )]
		public XmlElement Node
		{
			get { return m_node; }
			set { m_node = value; }
		}
		#endregion
		///
		/// Function to save the current state of our Control.
		///
		/// @param config Our ApplicationUserConfig object.
		/// @param key The key to save our state in.
		///
		public void SaveState( ApplicationUserConfig config, string key )
		{
			if( this.DesignMode ) return;
			config.WriteProfile( key, "lastLegal", m_lastLegal.ToString() );
		}
		///
		/// Function to load the current state of our Control.
		///
		/// @param config Our ApplicationUserConfig object.
		/// @param key The key to load our state from.
		///
		public void LoadState( ApplicationUserConfig config, string key )
		{
			if( this.DesignMode ) return;
			// Must run before LoadData, which uses m_lastLegal when the node has no legal
			// attribute. The default is legal.
			m_lastLegal = config.ReadProfileString( key, "lastLegal", bool.TrueString ).ToLower().Equals( bool.TrueString.ToLower() );
		}
		///
		/// Function used to save the current data. Severity, permit and code are kept only for
		/// an item that is not legal.
		///
		public void SaveData()
		{
			if( ! this.DesignMode )
			{
				m_node.SetAttribute( "legal", cbLegal.Checked.ToString() );
				Utils.SaveConditional( m_node, "severity", ! cbLegal.Checked, severity.Text );
				Utils.SaveConditional( m_node, "permit", ! cbLegal.Checked, cbPermit.Checked.ToString() );
				Utils.SaveConditional( m_node, "code", ! cbLegal.Checked, code.Text );
				m_lastLegal = cbLegal.Checked;
			}
		}
		///
		/// Function used to load the current data.
		///
		public void LoadData()
		{
			if( ! this.DesignMode )
			{
				m_loading = true;
				if( m_node.HasAttribute( "legal" ) )
					cbLegal.Checked = Utils.LoadBoolean( m_node, "legal" );
				else
					cbLegal.Checked = m_lastLegal;
				severity.Text = m_node.GetAttribute( "severity" );
				cbPermit.Checked = Utils.LoadBoolean( m_node, "permit" );
				code.Text = m_node.GetAttribute( "code" );
				m_loading = false;
				UpdateButtons();
			}
		}
		private void UpdateButtons()
		{
			// Severity, permit and code are usable only while Legal is unchecked.
			sSeverity.Enabled = severity.Enabled = cbPermit.Enabled = sCode.Enabled = code.Enabled = ! cbLegal.Checked;
		}
		public event EventHandler Modified;
		protected virtual void OnModified( EventArgs args )
		{
			if( ! this.DesignMode && Modified != null )
			{
				Modified( this, args );
			}
		}
		///
		/// Function to set the Modified flag.
		///
		protected virtual void SetModified()
		{
			// Modified is never raised in the designer or while the fields are being loaded.
			if( ! this.DesignMode && ! this.m_loading )
			{
				this.OnModified( new EventArgs() );
			}
		}
		#region Events
		private void cbLegal_CheckedChanged(object sender, System.EventArgs e)
		{
			if( ! this.DesignMode )
			{
				this.SetModified();
				this.UpdateButtons();
			}
		}
		private void field_Changed(object sender, System.EventArgs e)
		{
			this.SetModified();
		}
		#endregion
	}
}
