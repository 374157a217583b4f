using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;

using EvbeTor.ReusableCode.Util;
using EvbeTor.SR3;
using EvbeTor.SR3.NPCCritterRaceEditor.Views.NPCView;

namespace EvbeTor.SR3.NPCCritterRaceEditor.Views.NPCView
{
	/// <summary>
	/// Skills tab for one NPC. It reads the same XML element as the other tabs and reports edits
	/// through the Modified event.
	/// </summary>
	public class NPCSkillTab : System.Windows.Forms.UserControl, ISave
	{
		private System.Xml.XmlElement m_node;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		// non-ui members
		private bool m_loading = true;
		private bool m_modified = false;

		/// <summary>
		/// The element is shared, not copied, so anything written to it shows up in every tab and
		/// in the owning view.
		/// </summary>
		public NPCSkillTab(System.Xml.XmlElement node)
		{
			InitializeComponent();
			m_node = node;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Load += new System.EventHandler(this.NPCSkillTab_Load);
		}
		#endregion

		public System.Xml.XmlElement Node
		{
			get { return(m_node); }
		}

		/// <summary>
		/// Only the dirty flag is cleared here. Nothing is written back to the node, and calling it
		/// again with nothing changed does nothing.
		/// </summary>
		public void Save()
		{
			if(m_modified)
			{
				m_modified = false;
				UpdateButtons();
			}
		}

		#region event handlers
		/// <summary>
		/// Loading stays true until the buttons are set up, so edits made while filling controls do
		/// not raise Modified. If the flag was already set before load finished, the change is
		/// reported now, once loading is false.
		/// </summary>
		private void NPCSkillTab_Load(object sender, System.EventArgs e)
		{
			UpdateButtons();
			m_loading = false;
			if(m_modified)
				SetModified();
		}				
		#endregion

		#region Event processing code
		// ref http://www.codeproject.com/csharp/delegatesandevents.asp

		public event EventHandler Modified;

		// Wrap event invocations inside a protected virtual method
		// to allow derived classes to override the event invocation behavior
		protected virtual void OnModified(EventArgs args)
		{
			// The flag is set before subscribers run, so a handler that calls Save sees the tab as
			// dirty.
			m_modified = true;

			// Invoke the event.  It is best to make  a local copy
			// of the event delegate before checking for null.
			// This eliminates the possiblity that the final subscriber
			// unsubscribes after we check for null but before the event
			// is raised, which would result in a NullReferenceException.
			EventHandler handler = Modified;
			if (handler != null)
				handler(this, args);
		} // OnModified

		/// <summary>
		/// While the tab is loading, this does nothing at all: no event and no button update.
		/// </summary>
		protected virtual void SetModified()
		{
			if (!m_loading)
			{
				OnModified(new EventArgs());
				UpdateButtons();
			}
		} // SetModified
		#endregion

		private void UpdateButtons()
		{
		} // UpdateButtons
	}
}
