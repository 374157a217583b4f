/*
 * Wraps an XML element in a user control that tracks whether its contents have changed and reports
 * changes through the Modified event. A loading flag holds back change notices until the load
 * handler runs. After that, SetModified raises the event, and Save clears the flag again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using EvbeTor.ReusableCode.Util;

namespace EvbeTor.SR3.NPCCritterRaceEditor.Views.NPCView
{
    /// <summary>
    /// Tab-page for standard-NPC-descriptions
    /// Uses an XmlElement as the base for its contents
    /// </summary>
    public class NPCDescriptionTab : UserControl, ISave
    {
        #region members & constructors
        /// <summary>
        /// Set by OnModified and cleared by Save; while it is false, Save returns at once.
        /// </summary>
        private bool              m_modified = false;
        /// <summary>
        /// Starts true so that SetModified does nothing until the load handler clears it.
        /// </summary>
        private bool              m_loading  = true;
        private System.Xml.XmlElement m_node;
        private System.ComponentModel.Container components = null;

        public NPCDescriptionTab(
            System.Xml.XmlElement node
            ) : base()
        {
            InitializeComponent();

            // The element is kept as given, and Node returns this same reference.
            m_node = node;
        }
        
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
        
        #region public methods & members
        public System.Xml.XmlElement Node
        {
            get
            {
                return m_node;
            }
        }

        /// <summary>
        /// Only resets the modified flag and refreshes the buttons; the element itself is not
        /// written here.
        /// </summary>
        public void Save()
        {
            if (!m_modified)
            {
                return;
            }
            else
            {
                m_modified = false;
                UpdateButtons();
            }
        }
        #endregion

        #region private event-handling methods
        #region Events: Form
        private void DescriptionTab_Load(object sender, System.EventArgs e)
        {
            UpdateButtons();

            // The flag is cleared first so that the SetModified call below passes its loading
            // check and raises Modified.
            m_loading = false;

            // Has somebody modified this before the form finished loading?
            if (m_modified)
            {
                SetModified();
            }
        }
        #endregion
        #endregion
        #region Events
        public event EventHandler Modified;

        protected virtual void OnModified(System.EventArgs args)
        {
            // The flag is set even when no handler is attached; the null check skips raising an
            // event with no subscribers.
            m_modified = true;
            if (Modified != null)
            {
                Modified(this, args);
            }
        }

        protected virtual void SetModified()
        {
            // While loading, a change is dropped entirely: neither the flag nor the event is set.
            if (!m_loading)
            {
                OnModified(
                    new System.EventArgs());
                UpdateButtons();
            }
        }
        #endregion

        private void UpdateButtons()
        {
        }
    }
}
