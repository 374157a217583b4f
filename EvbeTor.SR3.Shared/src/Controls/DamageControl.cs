namespace EvbeTor.SR3.Shared.Controls
{
	using System;
	using System.Windows.Forms;
	using System.Xml;
	using EvbeTor.ReusableCode.AppConfig;
	using EvbeTor.SR3.Shared.Util;
	///
	/// Control to represent the Damage element: a damage value, a wound level and whether the
	/// damage is stun (shown elsewhere as, for example, "(STR+2)M Stun").
	///
	public class DamageControl : System.Windows.Forms.UserControl
	{
	private System.Windows.Forms.Label sDamage;
	private System.Windows.Forms.TextBox damage;
	private System.Windows.Forms.ComboBox cbWound;
	private System.Windows.Forms.CheckBox cbStun;
		///
		/// Required designer variable.
		///
	private System.ComponentModel.Container components = null;
		///
		/// The last wound level saved; used for an element without one.
		///
	private string m_lastWound = "M";
		///
		/// Whether we are loading the states.
		///
	private bool m_loading = true;
		///
		/// The Damage element we load and save.
		///
	private XmlElement m_node;
		///
		/// Default constructor.
		///
		public DamageControl() : base()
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
			this.sDamage = new System.Windows.Forms.Label();
			this.damage = new System.Windows.Forms.TextBox();
			this.cbWound = new System.Windows.Forms.ComboBox();
			this.cbStun = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			this.sDamage.Location = new System.Drawing.Point(0, 0);
			this.sDamage.Name = "sDamage";
			this.sDamage.Size = new System.Drawing.Size(80, 20);
			this.sDamage.TabIndex = 0;
			this.sDamage.Text = "&Damage:";
			this.sDamage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.damage.Location = new System.Drawing.Point(88, 0);
			this.damage.Name = "damage";
			this.damage.Size = new System.Drawing.Size(80, 20);
			this.damage.TabIndex = 1;
			this.damage.Text = "";
			this.damage.TextChanged += new EventHandler( this.field_Changed );
			this.cbWound.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbWound.Items.AddRange(new object[] {
														 "L",
														 "M",
														 "S",
														 "D"});
			this.cbWound.Location = new System.Drawing.Point(176, 0);
			this.cbWound.Name = "cbWound";
			this.cbWound.Size = new System.Drawing.Size(48, 21);
			this.cbWound.TabIndex = 2;
			this.cbWound.SelectedIndexChanged += new EventHandler( this.field_Changed );
			this.cbStun.Location = new System.Drawing.Point(232, 0);
			this.cbStun.Name = "cbStun";
			this.cbStun.Size = new System.Drawing.Size(56, 20);
			this.cbStun.TabIndex = 3;
			this.cbStun.Text = "St&un";
			this.cbStun.CheckedChanged += new EventHandler( this.field_Changed );
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.cbStun,
																		   this.cbWound,
																		   this.damage,
																		   this.sDamage});
			this.Name = "DamageControl";
			this.Size = new System.Drawing.Size(288, 24);
			this.ResumeLayout(false);
		}
		#endregion
		#region Properties
		///
		/// @return Gets the Damage element we save to.
		/// @param value Sets the Damage element we load from and save to.
		///
		[System.ComponentModel.Browsable( false )]
		public XmlElement Node
		{
			get { return m_node; }
			set { m_node = value; }
		}
		///
		/// @return The caption in front of the damage field, such as "Dama&ge:".
		///
		public string DamageLabel
		{
			get { return sDamage.Text; }
			set { sDamage.Text = value; }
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
			config.WriteProfile( key, "lastWound", m_lastWound );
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
			// Must run before LoadData, which uses m_lastWound when the node has no wound.
			m_lastWound = config.ReadProfileString( key, "lastWound", "M" );
		}
		///
		/// Function used to save the current data.
		///
		public void SaveData()
		{
			if( ! this.DesignMode )
			{
				m_node.SetAttribute( "damage", damage.Text );
				m_node.SetAttribute( "wound", cbWound.Text );
				m_node.SetAttribute( "stun", cbStun.Checked.ToString() );
				m_lastWound = cbWound.Text;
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
				damage.Text = m_node.GetAttribute( "damage" );
				Utils.FindDefaultValue( cbWound, m_node.GetAttribute( "wound" ), m_lastWound );
				cbStun.Checked = Utils.LoadBoolean( m_node, "stun" );
				m_loading = false;
			}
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
		private void field_Changed(object sender, System.EventArgs e)
		{
			this.SetModified();
		}
		#endregion
	}
}
