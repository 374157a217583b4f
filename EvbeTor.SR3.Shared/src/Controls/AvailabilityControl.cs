namespace EvbeTor.SR3.Shared.Controls
{
	using System;
	using System.Windows.Forms;
	using System.Xml;
	using EvbeTor.ReusableCode.AppConfig;
	using EvbeTor.SR3.Shared.Tables;
	using EvbeTor.SR3.Shared.Util;
	///
	/// Control to represent AvailabilityElement.
	///
	public class AvailabilityControl : System.Windows.Forms.UserControl
	{
	private System.Windows.Forms.ComboBox cbTimeUnits;
	private System.Windows.Forms.Label slash;
	private System.Windows.Forms.TextBox target;
	private System.Windows.Forms.CheckBox cbAlways;
	private System.Windows.Forms.TextBox time;
		///
		/// Required designer variable.
		///
	private System.ComponentModel.Container components = null;
		///
		/// Stores the last time increment selected.
		/// 
		/// Format:
		/// Hour
		/// Day
		/// etc.
		///
	private string m_lastTimeUnits = "";
		///
		/// Whether the lists have been loaded or not.
		///
	private bool m_loadedLists = false;
		///
		/// Whether we are loading the states.
		///
	private bool m_loading = true;
		///
		/// The private node representing what we should load.
		///
	private XmlElement m_node;
		///
		/// Default constructor.
		///
		public AvailabilityControl() : base()
		{
			InitializeComponent();
		}
		///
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
			this.cbTimeUnits = new System.Windows.Forms.ComboBox();
			this.slash = new System.Windows.Forms.Label();
			this.target = new System.Windows.Forms.TextBox();
			this.cbAlways = new System.Windows.Forms.CheckBox();
			this.time = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			this.cbTimeUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTimeUnits.Location = new System.Drawing.Point(160, 24);
			this.cbTimeUnits.MaxDropDownItems = 20;
			this.cbTimeUnits.Name = "cbTimeUnits";
			this.cbTimeUnits.Size = new System.Drawing.Size(72, 21);
			this.cbTimeUnits.TabIndex = 5;
			this.cbTimeUnits.SelectedIndexChanged += new EventHandler( this.cbTimeUnits_SelectedIndexChanged );
			this.slash.Location = new System.Drawing.Point(72, 24);
			this.slash.Name = "slash";
			this.slash.Size = new System.Drawing.Size(8, 20);
			this.slash.TabIndex = 3;
			this.slash.Text = "/";
			this.slash.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.target.Location = new System.Drawing.Point(0, 24);
			this.target.Name = "target";
			this.target.Size = new System.Drawing.Size(72, 20);
			this.target.TabIndex = 2;
			this.target.Text = "";
			this.target.TextChanged += new EventHandler( this.target_TextChanged );
			this.cbAlways.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.cbAlways.Name = "cbAlways";
			this.cbAlways.Size = new System.Drawing.Size(232, 16);
			this.cbAlways.TabIndex = 1;
			this.cbAlways.Text = "Al&ways";
			this.cbAlways.CheckedChanged += new EventHandler( this.cbAlways_CheckedChanged );
			this.time.Location = new System.Drawing.Point(80, 24);
			this.time.Name = "time";
			this.time.Size = new System.Drawing.Size(80, 20);
			this.time.TabIndex = 4;
			this.time.Text = "";
			this.time.TextChanged += new EventHandler( this.time_TextChanged );
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.time,
																		   this.cbTimeUnits,
																		   this.slash,
																		   this.target,
																		   this.cbAlways});
			this.Name = "AvailabilityControl";
			this.Size = new System.Drawing.Size(232, 48);
			this.ResumeLayout(false);
		}
		#endregion
		#region Properties
		///
		/// @return Gets the internal XmlElement that represents the data we should save.
		/// @param value Sets the internal XmlElement  that represents the data we should save.
		///
		[System.ComponentModel.Browsable( false )]
		public XmlElement Node
		{
			get { return m_node; }
			set { m_node = value; }
		}
		///
		/// @return Is Always checked?
		///
		[System.ComponentModel.Browsable( false )]
		public bool Always
		{
			get { return cbAlways.Checked; }
		}
		///
		/// @return The target to find text in the given Time.
		///
		[System.ComponentModel.Browsable( false )]
		public string TargetToFind
		{
			get { return target.Text; }
		}
		///
		/// @return The Time for the conditional.
		///
		[System.ComponentModel.Browsable( false )]
		public string Time
		{
			get { return time.Text; }
		}
		///
		/// @return The Time Units for the conditional.
		///
		[System.ComponentModel.Browsable( false )]
		public string TimeUnits
		{
			get { return cbTimeUnits.Text; }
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
			// Stores the selected unit so a later LoadState can use it as the fallback for new
			// data.
			config.WriteProfile( key, "lastTimeUnits", Enumerations.GetSelectedItem( cbTimeUnits ) );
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
			// This must run before LoadData, because LoadData uses m_lastTimeUnits when the node
			// has no timeUnits attribute. The default is Hour.
			m_lastTimeUnits = config.ReadProfileString( key, "lastTimeUnits", "Hour" );
		}
		///
		/// Function used to save the current data.
		///
		public void SaveData()
		{
			if( ! this.DesignMode )
			{
				// m_node must be set through Node before this is called.
				m_node.SetAttribute( "always", cbAlways.Checked.ToString() );
				// When Always is checked, the condition passed for the three fields is false.
				Utils.SaveConditional( m_node, "targetToFind", ! cbAlways.Checked, target.Text );
				Utils.SaveConditional( m_node, "time", ! cbAlways.Checked, time.Text );
				Utils.SaveConditional( m_node, "timeUnits", ! cbAlways.Checked, Enumerations.GetSelectedItem( cbTimeUnits ) );
			}
		}
		///
		/// Function to load our Lists.
		///
		private void LoadLists()
		{
			// If loading fails, m_loadedLists stays false, so the next LoadData tries again. Once
			// it succeeds, the list is not refilled.
			if( ! this.DesignMode && ! m_loadedLists )
			{
				try
				{
					Enumerations.LoadList( cbTimeUnits, "Time Increment", false, true );
					m_loadedLists = true;
				}
				catch( Exception )
				{
					// Something is wrong so wait until the next time to load the lists after 
					// everything has settled.
				}
			}
		}
		///
		/// Function used to load the current data.
		///
		public void LoadData()
		{
			if( ! this.DesignMode )
			{
				LoadLists();
				// The always attribute is compared to True without regard to case. A missing
				// attribute means unchecked.
				cbAlways.Checked = m_node.GetAttribute( "always" ).ToLower().Equals( bool.TrueString.ToLower() );
				target.Text = m_node.GetAttribute( "targetToFind" );
				time.Text = m_node.GetAttribute( "time" );
				// The unit from the node is used first, and m_lastTimeUnits is the fallback.
				Enumerations.FindDefaultValue( cbTimeUnits, m_node.GetAttribute( "timeUnits" ), m_lastTimeUnits );
				// m_loading starts as true, so the field changes made above do not raise Modified.
				// It is cleared only at this point.
				m_loading = false;
				UpdateButtons();
			}
		}
		private void UpdateButtons()
		{
			// Target, slash, time and units are usable only while Always is unchecked.
			target.Enabled = slash.Enabled = time.Enabled = cbTimeUnits.Enabled = ! cbAlways.Checked;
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
			// Modified is never raised in the designer or before the first LoadData has finished.
			if( ! this.DesignMode && ! this.m_loading )
			{
				this.OnModified( new EventArgs() );
			}
		}
		#region Events
		private void cbAlways_CheckedChanged(object sender, System.EventArgs e)
		{
			if( ! this.DesignMode )
			{
				if( ! m_loading )
				{
					this.SetModified();
				}
				// The buttons are updated even while loading, so the enabled state follows the
				// value that was loaded.
				this.UpdateButtons();
			}
		}
		private void target_TextChanged(object sender, System.EventArgs e)
		{
			if( ! this.DesignMode && ! this.m_loading )
			{
				this.SetModified();
			}
		}
		private void time_TextChanged(object sender, System.EventArgs e)
		{
			
			if( ! this.DesignMode && ! this.m_loading )
			{
				this.SetModified();
			}
		}
		private void cbTimeUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( ! this.DesignMode && ! this.m_loading )
			{
				this.SetModified();
			}
		}
		#endregion
	}
}
