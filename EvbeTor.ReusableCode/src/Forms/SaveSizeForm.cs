using System.Drawing;
using EvbeTor.ReusableCode;
using EvbeTor.ReusableCode.AppConfig;

using System;
using System.Windows.Forms;

namespace EvbeTor.ReusableCode.Forms
{
	/// <summary>
	/// Base class for forms that save their size.
	/// </summary>
	public class SaveSizeForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays true until OnLoad finishes, so a close during loading does not overwrite saved
		/// state.
		/// </summary>
		bool m_loading = true;

		public SaveSizeForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Metodsets for save/load form sizes

		/// <summary>
		/// Minimized is saved as 0 (Normal) so the form never reopens minimized.
		/// </summary>
		protected virtual void SaveState() 
		{
			// SaveState - Save the form state in the config

			// In design mode, nothing to do here.
			if (DesignMode) return;

			// Make sure we have an inheritor that overrode the properties.
			if (Config == null || WindowStateConfigLocation.Length == 0) throwNotOverriddenException();
 
			// Save the window state, so we can restore in the same condition.
			Config.WriteProfile(WindowStateConfigLocation, "windowState", 
				WindowState == FormWindowState.Minimized ? 0 : (int)WindowState);
			
			// Save the size of the window.

			// Only save the size if we're going to restore it.
			if (WindowState == FormWindowState.Normal) 
			{

				// Save these values only if we are resizable
				if(FormBorderStyle == FormBorderStyle.Sizable 
					|| FormBorderStyle == FormBorderStyle.SizableToolWindow)
				{
					// Save the width
					Config.WriteProfile(WindowStateConfigLocation, "width", Width);
					// Save the height
					Config.WriteProfile(WindowStateConfigLocation, "height", Height);
				}
				
				// Save the location of the window.
				// These values reflect the screen coordinates of the window's location.
				Config.WriteProfile(WindowStateConfigLocation, "x", DesktopLocation.X);
				// Size and location are written only in the Normal state; a maximized form keeps
				// the last normal bounds.
				Config.WriteProfile(WindowStateConfigLocation, "y", DesktopLocation.Y);
			}
		}


		/// <summary>
		/// Throws unless a derived class supplies both Config and a non-empty location.
		/// </summary>
		protected virtual void LoadState() 
		{
			// LoadState - Restore the form state from the config

			// In when in design mode, we did not save anything to load, so
			// just end.
			if (DesignMode) return;
			
			// Make sure we have an inheritor that overrode the properties.
			if (Config == null || WindowStateConfigLocation.Length == 0) throwNotOverriddenException();

			// Get the saved window state.
			WindowState = (FormWindowState)Config.ReadProfileInt(WindowStateConfigLocation, "windowState", 
				0);

			// Get the saved window size.
			int width = Config.ReadProfileInt(WindowStateConfigLocation, "width", -32000);
			// -32000 marks a missing value and is the position Windows gives minimized windows, so
			// it is never a real size.
			int height = Config.ReadProfileInt(WindowStateConfigLocation, "height", -32000);
			
			// Check for a missing value.
			if (width != -32000 && height != -32000) 
			{
				// Only resize the window if we are resizable
				if(FormBorderStyle == FormBorderStyle.Sizable 
					|| FormBorderStyle == FormBorderStyle.SizableToolWindow)
				{

					// Resize window
					Width = width;
					// Setting the size after WindowState while maximized changes only the restored
					// bounds.
					Height =height;

				}

			}

			// Get the saved window desktop location.
			Point location = new Point
				(
				Config.ReadProfileInt(WindowStateConfigLocation, "x", -32000), 
				Config.ReadProfileInt(WindowStateConfigLocation, "y", -32000)
				);
			
			// Check for a missing value.
			if (location.X >= -100 && location.Y >= -100) 
			{
				// Positions below -100 are treated as missing or off screen and leave the default
				// placement.
				SetDesktopLocation(location.X, location.Y);
				// Allow location to be overridden next time this form is loaded.
				StartPosition = FormStartPosition.Manual;
			}
			
		}
		#endregion

		#region Virtual access methods for config properties, used by save/restore procedures above
		
		/// <summary>
		/// The WindowState subkey to use in INI file
		/// </summary>
		protected virtual string WindowStateConfigLocation
		{
			// Empty by default, which makes load and save throw until overridden.
			get 
			{
				return "";
			}
			set 
			{
			}
		}

		/// <summary>
		/// Document save/restore properties indicator.
		/// </summary>
		protected virtual ApplicationUserConfig Config 
		{
			// Null by default; derived forms must return a config to read and write.
			get 
			{
				return null;
			}
			set 
			{
			}
		}
		#endregion

		/// <summary>
		/// Restores the saved form state when the form is loaded.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e) 
		{
			// Hidden while state is restored so the form does not show at the default place first.
			if (!DesignMode) 
			{
				// First retrieve the saved settings
				Hide();
				LoadState();

			}

			// Load handlers run after the saved state is applied, so they can still change it.
			base.OnLoad(e);

			// A little trick to be sure the form is displayed
			Show();

			// This must appear below the Show() call
			m_loading = false;
		}

		/// <summary>
		/// This utility procedure throws an exception which can be fixed by
		/// overriding the protected properties needed by the WindowState   
		/// load/save procedures.
		/// </summary>
		void throwNotOverriddenException() 
		{
			// Thrown from load and save when either property keeps its default.
			throw new Exception("Config and WindowStateConfigLocation properties must be overridden.");
		}

		/// <summary>
		/// Called when an attemt to close a form handled. Saves the state of form windows
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Check if we are in design mode or the form is loading
			if (!m_loading && !DesignMode) {
				// Save window state
				SaveState();
			}

			// Close
			base.OnClosing(e);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This procedure is for the Windows Form Designer.  It is required
		/// but it is not necessary to familiarize yourself with it.
		/// This procedure's contents cannot be modified in the editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Name = "SaveSizeForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SaveSizeForm";

		}
		#endregion
	}
}
