using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.TabStripPanel;
using EvbeTor.ReusableCode.Util;

namespace EvbeTor.ReusableCode.TabStrip {
    /// <summary>
    /// This component provides access to various structures and properties of an
    /// Actipro DocumentListTabStrip.
    /// </summary>
    public class TabStripItemManager : System.Windows.Forms.UserControl {
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Replaced by a new instance whenever TabStyle changes, so code must always go through
        /// this field rather than keep its own reference to the strip.
        /// </summary>
        private ActiproSoftware.TabStripPanel.TabStripPanelBase tabStrip;
        /// <summary>
        /// Hosts every bound control; AddTab reparents each tab's control here.
        /// </summary>
        private System.Windows.Forms.Panel documentAreaPanel;
        /// <summary>
        /// Thickness of the strip across its docking side: height when docked top or bottom, width
        /// when docked left or right.
        /// </summary>
        private int m_height = 20;
        /// <summary>
        /// Suffix for the names of strips created by style changes, so each replacement gets a
        /// distinct Name, e.g. tabStrip0, then tabStrip1.
        /// </summary>
        private int idCounter = 0;
        /// <summary>
        /// True only while CopyTabs runs, so selection and removal events raised while the new
        /// strip is filled are not passed on.
        /// </summary>
        private bool m_copyingTabs = false;
        private TabStripItemManagerStyle m_tabStyle;
        /// <summary>
        /// Kept here so a document-list strip created by a later style change gets the same
        /// setting.
        /// </summary>
        private bool m_closeButton = true;
        /// <summary>
        /// Maps each bound control to its tab item; a control has at most one entry, pointing at
        /// its most recently added item.
        /// </summary>
        private Hashtable m_controlToTab = new Hashtable();

        public TabStripItemManager() {
            InitializeComponent();
            // Read before Alignment is set so the setter keeps the designer height (23) instead of
            // the field's initial 20.
            m_height = tabStrip.Height;
            Alignment = TabStripPanelAlignment.Top;

            // InitializeComponent does not wire the close-button event, so it is attached here for
            // the initial document-list strip.
            if(tabStrip is DocumentListTabStripPanel) {
                ((DocumentListTabStripPanel)tabStrip).CloseButtonClick +=
                    new EventHandler(tabStrip_CloseButtonClick);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            // base.Dispose also disposes child controls, which include the strip, the document
            // panel and every bound control parented to it.
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

	
        private void InitializeComponent() {
            this.tabStrip = new ActiproSoftware.TabStripPanel.DocumentListTabStripPanel();
            this.documentAreaPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            // 
            // tabStrip
            // 
            this.tabStrip.Alignment = ActiproSoftware.TabStripPanel.TabStripPanelAlignment.Top;
            this.tabStrip.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabStrip.Name = "tabStrip";
            this.tabStrip.Size = new System.Drawing.Size(312, 23);
            this.tabStrip.ItemsClearing += new System.EventHandler(this.tabStrip_ItemsClearing);
            this.tabStrip.TabIndex = 0;
            this.tabStrip.DoubleClick += new System.EventHandler(this.tabStrip_DoubleClick);
            this.tabStrip.AfterSelect += new System.EventHandler(this.tabStrip_AfterSelect);
            this.tabStrip.ItemRemoving += new System.EventHandler(this.tabStrip_ItemRemoving);
            this.tabStrip.BeforeSelect += new System.EventHandler(this.tabStrip_BeforeSelect);
            this.tabStrip.ItemDoubleClick += new System.EventHandler(this.tabStrip_ItemDoubleClick);
            this.tabStrip.Click += new System.EventHandler(this.tabStrip_Click);
            // 
            // documentAreaPanel
            // 
            this.documentAreaPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentAreaPanel.Location = new System.Drawing.Point(0, 23);
            this.documentAreaPanel.Name = "documentAreaPanel";
            this.documentAreaPanel.Size = new System.Drawing.Size(312, 201);
            this.documentAreaPanel.TabIndex = 1;
            // 
            // TabStripItemManager
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.documentAreaPanel,
                                                                          this.tabStrip});
            this.Name = "TabStripItemManager";
            this.Size = new System.Drawing.Size(312, 224);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The alignment of the tab strip.
        /// </summary>
        [DefaultValue(TabStripPanelAlignment.Top)]
        [Category("Appearance")]
        public TabStripPanelAlignment Alignment {
            get {
                return tabStrip.Alignment;
            }
            set {
                tabStrip.Alignment = value;
                // The same m_height serves both orientations, e.g. with m_height 23, Left gives a
                // strip 23 pixels wide and Top one 23 pixels high.
                switch(value) {
                    case TabStripPanelAlignment.Bottom:
                        tabStrip.Dock = DockStyle.Bottom;
                        tabStrip.Size = new Size(tabStrip.Width, m_height);
                        break;
                    case TabStripPanelAlignment.Top:
                        tabStrip.Dock = DockStyle.Top;
                        tabStrip.Size = new Size(tabStrip.Width, m_height);
                        break;
                    case TabStripPanelAlignment.Left:
                        tabStrip.Dock = DockStyle.Left;
                        tabStrip.Size = new Size(m_height, tabStrip.Height);
                        break;
                    case TabStripPanelAlignment.Right:
                        tabStrip.Dock = DockStyle.Right;
                        tabStrip.Size = new Size(m_height, tabStrip.Height);
                        break;
                    // Any other value changes the strip's alignment but leaves its Dock and Size
                    // as they were.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The tab strip style.
        /// </summary>
        [DefaultValue(TabStripItemManagerStyle.Document)]
        [Category("Appearance")]
        public TabStripItemManagerStyle TabStyle {
            get {
                return m_tabStyle;
            }
            set {
                // Setting the current value does nothing; a new value replaces the strip control
                // with a new one of the matching type.
                if(m_tabStyle != value) {
                    m_tabStyle = value;
                    TabStripPanelBase newPanel = null;

                    switch(value) {
                        case TabStripItemManagerStyle.Document:
                            // Only the document-list strip has a close button, so the close
                            // handler and the remembered CloseButton setting are applied only
                            // here.
                            newPanel = new DocumentListTabStripPanel();
                            ((DocumentListTabStripPanel)newPanel).CloseButtonClick +=
                                new EventHandler(this.tabStrip_CloseButtonClick);
                            ((DocumentListTabStripPanel)newPanel).CloseButton = m_closeButton;
                            break;
                        case TabStripItemManagerStyle.Fit:
                            newPanel = new FitTabStripPanel();
                            break;
                        case TabStripItemManagerStyle.HighContrast:
                            newPanel = new HighContrastTabStripPanel();
                            break;
                        case TabStripItemManagerStyle.Hover:
                        // The other styles (the editor views') get the hover strip: no close button.
                        default:
                            newPanel = new HoverTabStripPanel();
                            break;
                    }

                    // Side, docking, size and images are carried over so the switch does not
                    // change the layout or the tab icons.
                    newPanel.Alignment = tabStrip.Alignment;
                    newPanel.Dock = tabStrip.Dock;
                    newPanel.Name = "tabStrip" + idCounter++;
                    newPanel.Size = tabStrip.Size;
                    newPanel.TabIndex = 0;
                    newPanel.ImageList = tabStrip.ImageList;

                    // The same handlers as in InitializeComponent; leaving one out would stop that
                    // event from being forwarded after the style changes.
                    newPanel.ItemsClearing += new EventHandler(this.tabStrip_ItemsClearing);
                    newPanel.DoubleClick += new EventHandler(this.tabStrip_DoubleClick);
                    newPanel.AfterSelect += new EventHandler(this.tabStrip_AfterSelect);
                    newPanel.ItemRemoving += new EventHandler(this.tabStrip_ItemRemoving);
                    newPanel.BeforeSelect += new EventHandler(this.tabStrip_BeforeSelect);
                    newPanel.ItemDoubleClick += new EventHandler(this.tabStrip_ItemDoubleClick);
                    newPanel.Click += new EventHandler(this.tabStrip_Click);

                    // Copied before the swap, while the old strip still holds the items and the
                    // selection.
                    CopyTabs(tabStrip, newPanel);

                    TabStripPanelBase old = tabStrip;
                    this.tabStrip = newPanel;
                    // Adding the new strip puts it last in Controls, so it is docked before the
                    // fill panel, as in InitializeComponent, and the panel takes the remaining
                    // space.
                    SuspendLayout();
                    Controls.Remove(old);
                    Controls.Add(tabStrip);
                    ResumeLayout();
                    old.Dispose();
                }
            }
        }

        /// <summary>
        /// This method copies all the TabStripPanelItems from one tabstrip to another tabstrip.
        /// A TabPanelStripItem contains an image id, some text, a bound control, and some arbitrary
        /// object.
        /// </summary>
        /// <param name="from">The tabstrip to copy from.</param>
        /// <param name="to">The tabstrip to copy them too.</param>
        private void CopyTabs(TabStripPanelBase from, TabStripPanelBase to) {
            m_copyingTabs = true;
            ArrayList items = new ArrayList(from.Items);

            foreach(TabStripPanelItem oldItem in items) {
                // New items carry the old items' text, image, tag and bound control; the old item
                // objects stay with the old strip, so the map moves to the new ones.
                TabStripPanelItem newItem = new TabStripPanelItem(oldItem.Text, oldItem.ImageIndex,
                    oldItem.Tag, oldItem.BoundControl);
                to.Items.Add(newItem);
                if(m_controlToTab[oldItem.BoundControl] == oldItem) {
                    m_controlToTab[oldItem.BoundControl] = newItem;
                }
            }

            // Copied by position, which matches because the items were added in the same order.
            to.SelectedIndex = from.SelectedIndex;
            m_copyingTabs = false;
        }

        /// <summary>
        /// Gets or sets the ImageList that is used to access any images for the tabs.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(null)]
        public ImageList ImageList {
            // Carried over to the new strip when TabStyle changes.
            get {
                return tabStrip.ImageList;
            }
            set {
                tabStrip.ImageList = value;
            }
        }

        /// <summary>
        /// Gets a reference to the tab items.
        /// </summary>
        [Category("Behavior")]
        public TabStripPanelItemCollection Items {
            // This is the current strip's collection; a reference kept across a TabStyle change
            // still points at the discarded strip's items.
            get {
                return tabStrip.Items;
            }
        }

        /// <summary>
        /// Gets or sets the selected tab.
        /// </summary>
        [Browsable(false)]
        public int SelectedIndex {
            get {
                return tabStrip.SelectedIndex;
            }
            set {
                tabStrip.SelectedIndex = value;
            }
        }
        
        /// <summary>
        /// Determines whether the document-list tab strip has close button.
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool CloseButton {
            get {
                return m_closeButton;
            }
            set {
                // Stored even when the current style has no close button, so it takes effect after
                // a switch back to Document.
                m_closeButton = value;
                if(tabStrip is DocumentListTabStripPanel) {
                    ((DocumentListTabStripPanel)tabStrip).CloseButton = value;
                }
            }
        }

        /// <summary>
        /// Adds a tab to the end of the tabstrip, and sets the selected tab to the
        /// newly added tab if asked to.
        /// </summary>
        /// <param name="tabControl">The bound control.</param>
        /// <param name="activateNewTab">True if the new tab should be activated.</param>
        public void AddTab(Control tabControl, bool activateNewTab) {
            // Defaults: image index 0, caption kept in step with the control's Text.
            AddTab(tabControl, 0, activateNewTab);
        }

        /// <summary>
        /// Adds a tab to the end of the tabstrip, and sets the selected tab to the
        /// newly added tab if asked to.
        /// </summary>
        /// <param name="tabControl">The bound control.</param>
        /// <param name="imageIndex">An index for an image in this tabstrip's image list.</param>
        /// <param name="activateNewTab">True if the new tab should be activated.</param>
        public void AddTab(Control tabControl, int imageIndex, bool activateNewTab) {
            AddTab(tabControl, imageIndex, true, activateNewTab);
        }

        /// <summary>
        /// Adds a tab to the end of the tabstrip, and sets the selected tab to the
        /// newly added tab if asked to.
        /// </summary>
        /// <param name="tabControl">The bound control.</param>
        /// <param name="imageIndex">An index for an image in this tabstrip's image list.</param>
        /// <param name="activateNewTab">True if the new tab should be activated.</param>
        public void AddTab(Control tabControl, int imageIndex, bool keepTextSynchronized, bool activateNewTab) {
            // No explicit caption, so it comes from the control.
            AddTab(tabControl, imageIndex, keepTextSynchronized, null, activateNewTab);
        }

        /// <summary>
        /// Adds a tab to the end of the tabstrip, and sets the selected tab to the
        /// newly added tab if asked to.
        /// </summary>
        /// <param name="tabControl">The bound control.</param>
        /// <param name="imageIndex">An index for an image in this tabstrip's image list.</param>
        /// <param name="activateNewTab">True if the new tab should be activated.</param>
        public void AddTab(Control tabControl, int imageIndex, bool keepTextSynchronized, string tabText, bool activateNewTab) {
            // A null or empty caption falls back to the control's current Text.
            if(tabText == null || tabText.Length == 0) {
                tabText = tabControl.Text;
            }

            TabStripPanelItem newItem = new TabStripPanelItem(tabText, imageIndex, null, tabControl);
            // Re-adding a control moves its map entry to the new item; Hashtable.Add would throw
            // on a duplicate key.
            if(m_controlToTab.Contains(tabControl)) {
                m_controlToTab.Remove(tabControl);
            }
            m_controlToTab.Add(tabControl, newItem);
            // Add returns the position of the appended item, used below to select it.
            int newItemIndex = tabStrip.Items.Add(newItem);
            // The control fills the document area, which shows the control bound to the selected
            // tab.
            tabControl.Dock = DockStyle.Fill;
            tabControl.Parent = documentAreaPanel;

            if(keepTextSynchronized) {
                tabControl.TextChanged += new EventHandler(this.ControlTextChanged);
                // With synchronization on, the control's Text replaces any tabText passed in.
                newItem.Text = tabControl.Text;
            }
            if(activateNewTab) {
                tabStrip.SelectedIndex = newItemIndex;
            }
        }

        /// <summary>
        /// Adds a tab to the tabstrip, and sets the selected tab to the
        /// newly added tab if asked to.
        /// </summary>
        /// <param name="index">Where to put the inserted item.</param>
        /// <param name="tabControl">The bound control.</param>
        /// <param name="activateNewTab">True if the new tab should be activated.</param>
        public void InsertTab(Control tabControl, int index, bool activateNewTab) {
            // Routes to the indexed overload with image index 0.
            AddTab(tabControl, index, 0, activateNewTab);
        }

        /// <summary>
        /// Adds a tab to the tabstrip, and sets the selected tab to the
        /// newly added tab if asked to.
        /// </summary>
        /// <param name="index">Where to put the inserted item.</param>
        /// <param name="tabControl">The bound control.</param>
        /// <param name="imageIndex">An index for an image in this tabstrip's image list.</param>
        /// <param name="activateNewTab">True if the new tab should be activated.</param>
        public void AddTab(Control tabControl, int index, int imageIndex, bool activateNewTab) {
            AddTab(tabControl, index, imageIndex, true, activateNewTab);
        }

        /// <summary>
        /// Adds a tab to the tabstrip, and sets the selected tab to the
        /// newly added tab if asked to.
        /// </summary>
        /// <param name="index">Where to put the inserted item.</param>
        /// <param name="tabControl">The bound control.</param>
        /// <param name="imageIndex">An index for an image in this tabstrip's image list.</param>
        /// <param name="activateNewTab">True if the new tab should be activated.</param>
        public void AddTab(Control tabControl, int index, int imageIndex, bool keepTextSynchronized, bool activateNewTab) {
            AddTab(tabControl, index, imageIndex, keepTextSynchronized, null, activateNewTab);
        }

        /// <summary>
        /// Adds a tab to the tabstrip, and sets the selected tab to the
        /// newly added tab if asked to.
        /// </summary>
        /// <param name="index">Where to put the inserted item.</param>
        /// <param name="tabControl">The bound control.</param>
        /// <param name="imageIndex">An index for an image in this tabstrip's image list.</param>
        /// <param name="activateNewTab">True if the new tab should be activated.</param>
        public void AddTab(Control tabControl, int index, int imageIndex, bool keepTextSynchronized, string tabText, bool activateNewTab) {
            // Same steps as the appending overload, except that the item goes to index and that
            // index is the one selected.
            if(tabText == null || tabText.Length == 0) {
                tabText = tabControl.Text;
            }

            TabStripPanelItem newItem = new TabStripPanelItem(tabText, imageIndex, null, tabControl);
            if(m_controlToTab.Contains(tabControl)) {
                m_controlToTab.Remove(tabControl);
            }
            m_controlToTab.Add(tabControl, newItem);
            // index must lie in 0..Items.Count; later tabs move right by one.
            tabStrip.Items.Insert(index, newItem);
            tabControl.Dock = DockStyle.Fill;
            tabControl.Parent = documentAreaPanel;

            if(keepTextSynchronized) {
                tabControl.TextChanged += new EventHandler(this.ControlTextChanged);
                newItem.Text = tabControl.Text;
            }
            if(activateNewTab) {
                tabStrip.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Removes the tab bound to the given control.
        /// </summary>
        /// <param name="tabControl">The bound control of the tab to remove.</param>
        public void RemoveTab(Control tabControl) {
            // The Hashtable indexer returns null for a key it lacks, so a control that was never
            // added is ignored.
            TabStripPanelItem item = (TabStripPanelItem)m_controlToTab[tabControl];
            if(item != null) {
                tabStrip.Items.Remove(item);
            }
        }

        /// <summary>
        /// If a control changes its text while managed by this item manager, we want to update
        /// the tab's text to reflect that change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ControlTextChanged(object sender, EventArgs args) {
            // sender is the control whose text changed; only controls present in the map update a
            // tab.
            TabStripPanelItem item = (TabStripPanelItem)m_controlToTab[sender];
            if(item != null && sender is Control) {
                item.Text = ((Control)sender).Text;

                // Brings the selected tab back into view after its caption changes; other tabs are
                // not scrolled to.
                if(tabStrip.SelectedIndex == tabStrip.Items.IndexOf(item)) {
                    item.EnsureVisible();
                }
            }
        }

        /// <summary>
        /// This event fires after a tab is selected.  Equivalent to AfterSelect.
        /// </summary>
        [Category("Action")]
        public event EventHandler AfterSelectTabItem;
        /// <summary>
        /// This event fires just after a tab is selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnAfterSelectTabItem(object sender, System.EventArgs args) {
            if(AfterSelectTabItem != null) {
                AfterSelectTabItem(sender, args);
            }
        }

        /// <summary>
        /// This event fires before a tab is selected.  Equivalent to BeforeSelect.
        /// </summary>
        [Category("Action")]
        public event EventHandler BeforeSelectTabItem;
        /// <summary>
        /// This event fires just before a tab is selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnBeforeSelectTabItem(object sender, System.EventArgs args){
            if(BeforeSelectTabItem != null) {
                BeforeSelectTabItem(sender, args);
            }
        }
        /// <summary>
        /// This event fires when the tab panel is clicked. Equivalent to Click.
        /// </summary>
        [Category("Action")]
        public event EventHandler ClickTabPanel;

        /// <summary>
        /// This event fires just after the tab panel is clicked. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnClickTabPanel(object sender, System.EventArgs args){
            if (ClickTabPanel != null) {
                ClickTabPanel(sender,args);
            }
        }

        /// <summary>
        /// This event fires when the close button is clicked for the selected tab.
        /// </summary>
        [Category("Action")]
        public event CancelEventHandler CloseButtonClick;

        /// <summary>
        /// This event fires just after the close button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnCloseButtonClick(object sender, CancelEventArgs args) {
            if(CloseButtonClick != null) {
                CloseButtonClick(sender, args);
            }
        }

        /// <summary>
        /// This event fires when the tab panel is double clicked. Equivalent to DoubleClick.
        /// </summary>
        [Category("Action")]
        public event EventHandler DoubleClickTabPanel;

        /// <summary>
        /// This event fires just after the tab panel is double clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnDoubleClickTabPanel(object sender, System.EventArgs args){
            if(DoubleClickTabPanel != null){
                DoubleClickTabPanel(sender,args);
            }
        }

        /// <summary>
        /// This event fires after a tab is double clicked. Equivalent to ItemDoubleClick.
        /// </summary>
        [Category("Action")]
        public event EventHandler TabItemDoubleClick;

        /// <summary>
        /// This event fires just after a tab is double clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnTabItemDoubleClick(object sender, EventArgs args) {
            if(TabItemDoubleClick != null){
                TabItemDoubleClick(sender, args);
            }
        }

        /// <summary>
        /// This event fires just before a tab is removed. Equivalent to ItemRemoving.
        /// </summary>
        [Category("Action")]
        public event EventHandler TabItemRemoving;

        /// <summary>
        /// This event fires just before a tab is removed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnTabItemRemoving(object sender, System.EventArgs args){
            if (TabItemRemoving != null) {
                TabItemRemoving(sender,args);
            }
        }

        /// <summary>
        /// This event fires just before a all tabs are cleared. Equivalent to ItemsClearing.
        /// </summary>
        [Category("Action")]
        public event EventHandler TabItemsClearing;

        /// <summary>
        /// This event fires just before all tabs are cleared.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnTabItemsClearing(object sender, EventArgs args){
            if (TabItemsClearing != null){
                TabItemsClearing(sender,args);
            }
        }

        /// <summary>
        /// Selection events raised while CopyTabs fills a new strip are not forwarded.
        /// </summary>
        private void tabStrip_AfterSelect(object sender, System.EventArgs e) {
            if(!m_copyingTabs) {
                OnAfterSelectTabItem(sender, e);
            }
        }

        private void tabStrip_BeforeSelect(object sender, System.EventArgs e) {
            if(!m_copyingTabs) {
                OnBeforeSelectTabItem(sender, e);
            }
        }

        private void tabStrip_Click(object sender, System.EventArgs e) {
            OnClickTabPanel(sender, e);
        }

        private void tabStrip_CloseButtonClick(object sender, System.EventArgs e) {
            // The close button acts on the selected tab; its index is read before subscribers run.
            int selectedIndex = tabStrip.SelectedIndex;
            CancelEventArgs args = new CancelEventArgs();
            // Subscribers run first and may set Cancel to keep the tab open.
            OnCloseButtonClick(sender, args);
            if(!args.Cancel) {
                bool doRemove = true;
                // Content implementing ISave is saved before its tab closes; a SaveException keeps
                // the tab, and any other exception propagates and also leaves it open.
                if(tabStrip.Items[selectedIndex].BoundControl is ISave) {
                    try {
                        ((ISave)tabStrip.Items[selectedIndex].BoundControl).Save();
                    } catch(SaveException) {
                        doRemove = false;
                    }
                }
                if(doRemove) {
                    tabStrip.Items.RemoveAt(selectedIndex);
                }
            }
        }

        private void tabStrip_DoubleClick(object sender, System.EventArgs e) {
            OnDoubleClickTabPanel(sender, e);
        }

        private void tabStrip_ItemDoubleClick(object sender, System.EventArgs e) {
            OnTabItemDoubleClick(sender, e);
        }

        /// <summary>
        /// Removals during CopyTabs are not forwarded.
        /// </summary>
        private void tabStrip_ItemRemoving(object sender, System.EventArgs e) {
            // The removed item's control leaves the map and is no longer listened to.
            TabStripPanelItem item = (TabStripPanelItem)sender;
            if(m_controlToTab[item.BoundControl] == item) {
                m_controlToTab.Remove(item.BoundControl);
                item.BoundControl.TextChanged -= new EventHandler(this.ControlTextChanged);
            }
            if(!m_copyingTabs) {
                OnTabItemRemoving(sender, e);
            }
        }

        /// <summary>
        /// Not gated by m_copyingTabs, unlike the selection and removal handlers.
        /// </summary>
        private void tabStrip_ItemsClearing(object sender, System.EventArgs e) {
            OnTabItemsClearing(sender, e);
        }
    }
}
