/*
 * Embeds the MSHTML engine in a Windows Forms user control, which serves as the engine's in-place
 * frame, command target and property-notify sink. The constructor creates a site and activates it.
 * It then advises a document-event handler on the document's connection point and registers the
 * panel as an application message filter. When the ready state reaches complete, the same handler
 * is advised on the root element and HTMLLoaded is raised. Keystrokes aimed at the panel are
 * offered to a smart host form and then fired into the document, while the internal Raise methods
 * turn engine event objects into the control's WinForms events. Teardown undoes each connection,
 * closes the site and removes the filter, and toggling TridentDesignMode repeats teardown and
 * creation.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using mshtml;
using EvbeTor.OleIdl;
using System.Drawing;
using System.Runtime.InteropServices;
using EvbeTor.ReusableCode.MSHTMLHost.Events;
using EvbeTor.ReusableCode.MSHTMLHost.Helpers;

namespace EvbeTor.ReusableCode.MSHTMLHost
{
    /// <summary>
    /// The OLE frame and window interfaces let the embedded object negotiate window, border and
    /// status with the panel. IOleCommandTarget answers commands the engine sends up,
    /// IPropertyNotifySink receives ready-state changes, and IMessageFilter sees keystrokes before
    /// they are dispatched.
    /// </summary>
    public class TridentPanel : UserControl, IOleInPlaceFrame, IOleInPlaceUIWindow, IOleWindow, IOleCommandTarget, IPropertyNotifySink, IMessageFilter
    {
        #region globals

        /// <summary>
        /// Used together with SetFocus to save the focused window before a load and restore it
        /// afterwards.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern IntPtr GetFocus();

        [DllImport("User32.dll")]
        private static extern void SetFocus(IntPtr hwnd);

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int DISPID_READYSTATE = -525;
        /// <summary>
        /// This HRESULT goes into the COMException thrown by the unsupported menu and accelerator
        /// methods, so the caller receives not-implemented. The literal needs unchecked because it
        /// is above int.MaxValue.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);
        // user32 is only there on Windows: elsewhere the focus is left where it is.
        private static readonly bool s_hasUser32 = Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// A new command object is assigned each time CreateTrident runs, so references taken
        /// before a design-mode toggle point at the previous instance.
        /// </summary>
        public TridentCommandExecution TridentCommands;

        #endregion

        /// <summary>
        /// A panel built with no arguments starts in browse mode.
        /// </summary>
        public TridentPanel() : this(false)
        {
        }

        private bool m_designMode = false;
        [Category("Behavior"), Browsable(true)]
        public bool TridentDesignMode
        {
            get
            {
                return m_designMode;
            }

            set
            {
                // The second if is the only body of the first. The engine is rebuilt in the new
                // mode only when the value changes and the control is not hosted in a Forms
                // designer. Inside the designer, only the flag is updated.
                if(m_designMode != value)
                if(!base.DesignMode)
                {
                    // Shutdown the old one...
                    CleanUpTrident();
                    // Create the new one...
                    CreateTrident(value);
                }
                m_designMode = value;
            }
        }

        /// <summary>
        /// While SelectElement runs, selectingElement is true. The selection-change handlers then
        /// keep selectedElement, and GetElementFromCurrentSelection returns it instead of reading
        /// the live range.
        /// </summary>
        mshtml.IHTMLElement selectedElement = null;
        bool selectingElement = false;

        /// <summary>
        /// The engine is created during construction. Overrides of CreateTridentSite and
        /// CreateDocumentEventHandler therefore run before any derived constructor body.
        /// </summary>
        public TridentPanel(bool designModeOn) 
        {
            // Required designer variable
            InitializeComponent();

            CreateTrident(designModeOn);
        }


        /// <summary>
        /// Helper function to create the Trident instance in the panel.
        /// </summary>
        /// <param name="designModeOn">True to use edit mode, false to use browse mode.</param>
        private void CreateTrident(bool designModeOn)
        {
            //Create the Trident editor
            m_site = CreateTridentSite(designModeOn);
            //Create the handler for DTrident events
            m_documentEventHandler = CreateDocumentEventHandler();

            //Get Trident up and running
            m_site.Activate((int)MSHTMLHostHelpers.OleVerbs.OLEIVERB_SHOW);

            // Connect our event handler for document events
            IConnectionPointContainer spCPC = (IConnectionPointContainer)m_site.GetTrident();
            // Identifies the document-events interface whose connection point receives
            // m_documentEventHandler.
            GUID guidDHTMLDocumentEvents = TridentSite.ConvertGUIDs("3050f613-98b5-11cf-bb82-00aa00bdce0b");
            
            // FindConnectionPoint fills m_dConnectionPoint, and Advise stores the cookie that
            // CleanUpTrident later passes to Unadvise.
            spCPC.FindConnectionPoint(ref guidDHTMLDocumentEvents, ref m_dConnectionPoint);
            m_dConnectionPoint.Advise(m_documentEventHandler, ref m_connectDCookie);
            
            TridentCommands = new TridentCommandExecution(this);


            // Balanced by RemoveMessageFilter in CleanUpTrident, so a design-mode toggle leaves
            // one registration.
            Application.AddMessageFilter(this);
            // uint.MaxValue marks that no element-events connection exists yet. HookUpAfterLoad
            // and CleanUpTrident both test for it.
            m_connectECookie = uint.MaxValue;
        }

        #region creation methods

        /// <summary>
        /// A factory hook that a derived panel can override to supply its own site; it is called on
        /// every CreateTrident.
        /// </summary>
        protected virtual TridentSite CreateTridentSite(bool designModeOn)
        {
            return new TridentSite(this, designModeOn);
        }

        /// <summary>
        /// A factory hook for the event handler. The same instance is advised on both the document
        /// and the element connection points.
        /// </summary>
        protected virtual BaseDocumentEventHandler CreateDocumentEventHandler()
        {
            return new BaseDocumentEventHandler(this);
        }

        #endregion

        #region site retrieval

        /// <summary>
        /// Returns null between CleanUpTrident and the next CreateTrident.
        /// </summary>
        public TridentSite GetSite()
        {
            return m_site;
        }

        #endregion

        #region HTML helpers

        /// <summary>
        /// Helper function that allows a user to assign their own HTML to the panel.  
        /// This method will load the HTML into Trident.
        /// </summary>
        /// <param name="html">The HTML to be loaded.</param>
        public void LoadHTMLIntoTrident(string html)
        {
            // The focused window is saved before the load and restored after it. Off Windows, ptr
            // stays zero and is never used.
            IntPtr ptr = s_hasUser32 ? GetFocus() : IntPtr.Zero;
            m_site.LoadHTMLIntoTrident(html);
            if (s_hasUser32)
                SetFocus(ptr);
        }
        
        /// <summary>
        /// Helper function that allows a user to load HTML from a URL to the panel
        /// This method will load HTML into Trident.
        /// </summary>
        /// <param name="url">The URL where the HTML is located</param>
        public void LoadUrlIntoTrident(string url)
        {
            IntPtr ptr = s_hasUser32 ? GetFocus() : IntPtr.Zero;
            m_site.LoadUrlIntoTrident(url);
            if (s_hasUser32)
                SetFocus(ptr);
        }

        /// <summary>
        /// Helper function that returns the HTML from Trident.
        /// </summary>
        /// <returns></returns>
        public string GetHTMLFromTrident()
        {
            // Returns an empty string when the site has no document.
            IHTMLDocument2 doc = GetDocument2();
            if(doc == null)
                return "";
            
            // Walks up from the body to the topmost ancestor, so the result includes head and
            // body. For example, body's parent is html, html's parent is null, and html.outerHTML
            // is returned.
            IHTMLElement html = doc.body;
            while(html.parentElement != null)
                html = html.parentElement;        
            return html.outerHTML;
        }

        #endregion

        /// <summary>
        /// Get the element from the point passed in
        /// </summary>
        /// <param name="pt">Point in screen coordinates</param>
        /// <returns></returns>
        public IHTMLElement ElementFromPoint(Point pt)
        {
            // The engine takes the point in the panel's client coordinates, and this throws when
            // no document is loaded yet.
            Point client = PointToClient(pt);
            // For example, screen point (500,300) with the client origin at screen (400,200)
            // becomes (100,100).
            return GetDocument2().elementFromPoint(client.X, client.Y);
        }

        /// <summary>
        /// Cook out of setting up the event handling.  Now that the document is ready, we connect to the element
        /// in it that has events in order to get all available events.
        /// </summary>
        private void HookUpAfterLoad()
        {
            // Once the document is loaded, connect to the element that has events.
            IConnectionPointContainer spCPC = (IConnectionPointContainer)GetDocument3().documentElement;
            // Identifies the element-events interface on the root element.
            GUID guidHTMLElementEvents = TridentSite.ConvertGUIDs("3050f60f-98b5-11cf-bb82-00aa00bdce0b");
            // When an earlier load already connected, that advise is removed first, so repeated
            // completed loads keep a single element connection.
            if (m_connectECookie != uint.MaxValue)
            {
                m_eConnectionPoint.Unadvise(m_connectECookie);
                m_eConnectionPoint = null;
                m_connectECookie = uint.MaxValue;
            }
            // The element connection point is found on the current document's root. Advise then
            // stores a fresh cookie that replaces the sentinel.
            spCPC.FindConnectionPoint(ref guidHTMLElementEvents, ref m_eConnectionPoint);
            // Use a custom event handler if one is provided
            m_eConnectionPoint.Advise(m_documentEventHandler, ref m_connectECookie);

            // Make sure the cursor is correct...
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }


        #region TridentCommands QueryStatus mess
        /// <summary>
        /// Tests whether a particular ole command is enabled in Trident
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public void QueryStatus(MSHTMLHostHelpers.TridentCommands cmd, ref bool enabled, ref bool latched, ref bool ninched)
        {
            // Forwards to the site, which reports its results through the three ref flags.
            m_site.QueryStatus(cmd, ref enabled, ref latched, ref ninched);
        }
        #endregion

        /// <summary>
        /// Sets the status bar control for this this ActiveX control
        /// </summary>
        /// <param name="bar"></param>
        public void SetApplicationStatusBar(Control bar)
        {
            // The control given here receives both SetStatusText and script-error text; null turns
            // both off.
            m_applicationStatusBar = bar;
        }

        /// <summary>
        /// helper to clean up Trident
        /// </summary>
        private void CleanUpTrident()
        {
            // Unadvises with the cookie saved in CreateTrident.
            m_dConnectionPoint.Unadvise(m_connectDCookie);
            // disconnect the events if we're connected
            if (m_connectECookie != uint.MaxValue)
            {
                // The element connection is undone only if HookUpAfterLoad replaced the sentinel.
                m_eConnectionPoint.Unadvise(m_connectECookie);
            }
            m_site.Close(false);
            m_site = null;
            // Stops PreFilterMessage from being called for this panel.
            Application.RemoveMessageFilter(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // This runs whether or not disposing is set, because the event connections and the
            // site are unmanaged resources. A second Dispose finds the site gone and skips it.
            if (m_site != null)
                CleanUpTrident();
            // Only managed components are released when disposing is true.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region IOleIPActiveObject

        /// <summary>
        /// IOleIPActiveObject implementation
        /// </summary>
        /// <returns></returns>
        public bool Focus()
        {            
            // Gives focus to the engine window recorded by SetActiveObject. HandleDragFeedback
            // also calls this.
            MSHTMLHostHelpers.SetFocus(m_wndTrident);
            return true;
        }

        #endregion

        #region Execute Trident Commands

        /// <summary>
        /// Execute a command with no parameters.
        /// </summary>
        /// <param name="cmd">The command to execute</param>
        public void ExecCommand(MSHTMLHostHelpers.TridentCommands cmd)
        {
            // Forwards to the site. Like the other site wrappers, it needs a live m_site.
            m_site.ExecCommand(cmd);
        }

        /// <summary>
        /// Execute a command with a parameter.
        /// </summary>
        /// <param name="cmd">The command to execute</param>
        /// <param name="param">The parameter to pass into the command.</param>
        /// <returns>A result of some commands.</returns>
        public object ExecCommand(MSHTMLHostHelpers.TridentCommands cmd, object param)
        {
            // The return value comes from the site and depends on the command.
            return m_site.ExecCommand(cmd, param);
        }
        #endregion

        #region selection control
        public IHTMLElement GetElementFromCurrentSelection()
        {
            // Answers with the element being selected, because the selection is in flux while
            // SelectElement runs.
            if (this.selectingElement)
            {
                return this.selectedElement;
            }

            // A control range (for example, a selected image) yields its common parent. A text
            // range yields its parent element, and any other range type gives null.
            object objRange = GetDocument2().selection.createRange();
            if (objRange is IHTMLControlRange) {
                return ((IHTMLControlRange)objRange).commonParentElement();
            } else if (objRange is IHTMLTxtRange) {
                return ((IHTMLTxtRange)objRange).parentElement();
            }
            return null;
        }

        /// <summary>
        /// A control range contributes every selected item, but a text range contributes only its
        /// one parent element.
        /// </summary>
        public IHTMLElement[] GetElementsFromCurrentSelection()
        {
            ArrayList results = new ArrayList();
            object objRange = GetDocument2().selection.createRange();
            if (objRange is IHTMLControlRange) {
                IHTMLControlRange range = (IHTMLControlRange) objRange;
                for(int i=0; i<range.length; i++) {
                    results.Add(range.item(i));
                }
            } else if (objRange is IHTMLTxtRange) {
                results.Add(((IHTMLTxtRange)objRange).parentElement());
            }
            
            //Put elements into an array for returning
            IHTMLElement[] elements = new IHTMLElement[results.Count];
            for(int i=0; i<results.Count; i++) {
                elements[i] = (IHTMLElement)results[i];
            }
            return elements;
        }

        public bool SameElements(IHTMLElement e1, IHTMLElement e2)
        {
            // Compares document-order positions rather than COM references, so two wrappers of the
            // same element match. Both arguments must be non-null.
            return (e1.sourceIndex == e2.sourceIndex);
        }

        public void SelectElement(IHTMLElement element, bool scrollIntoView)
        {
            // These flags are set before any select call, so selection-change events raised below
            // keep selectedElement.
            this.selectingElement = true;
            this.selectedElement = element;

            // first clear the current selection
            IHTMLTxtRange range = ((IHTMLBodyElement)GetDocument2().body).createTextRange();
            range.collapse(true);
            range.select();
            // then select the given range
            try
            {
                // An exception while building or filling the control range falls through to the
                // text-range path.
                IHTMLControlRange ctlRange = (IHTMLControlRange)((IHTMLElement2)GetDocument2().body).createControlRange();
                if (element is IHTMLControlElement)
                {
                    // If the element can be controlrange'd, do that
                    ctlRange.add((IHTMLControlElement)element);
                    ctlRange.select();

                    // Only the control-range path consults scrollIntoView; the text-range path
                    // below scrolls whether or not it is set.
                    if (scrollIntoView)
                        ctlRange.scrollIntoView(true);

                    // Cleared on this exit and also at the end of the text path.
                    this.selectingElement = false;
                    return;
                }
            }
            catch (Exception)
            {
            }
            // If the element can't be controlrange'd, text range it
            range.moveToElementText(element);
            range.select();

            range.scrollIntoView(true);
            this.selectingElement = false;
        }
        #endregion

        #region IOleInPlaceUIWindow Members

        public void GetWindow(out int hWnd)
        {
            // Reading Handle creates the window if it does not exist yet.
            hWnd = this.Handle.ToInt32();
        }

        public void ContextSensitiveHelp(int enterMode)
        {
        }

        public void GetBorder(out tagRECT border)
        {
            // Offers the whole client area as border space.
            Rectangle rect = this.ClientRectangle;

            border.top = rect.Top;
            border.bottom = rect.Bottom;
            border.left = rect.Left;
            border.right = rect.Right;
        }

        /// <summary>
        /// Returns normally without changing borderWidths.
        /// </summary>
        public void RequestBorderSpace(ref tagRECT borderWidths)
        {
        }

        public void SetBorderSpace(ref tagRECT borderWidths)
        {
        }

        public void SetActiveObject(IOleInPlaceActiveObject activeObject, string objName)
        {
            // Keeps the active object and asks it for its window handle, which Focus later uses.
            m_activeObject = activeObject;

            activeObject.GetWindow(ref m_wndTrident);
        }

        #endregion

        #region IOleInPlaceFrame Members

        public void InsertMenus(ref _RemotableHandle menus, ref tagOleMenuGroupWidths menuWidths)
        {
            // Throwing the COMException turns into E_NOTIMPL for the COM caller.
            throw new COMException("Menu merging is not supported.", E_NOTIMPL);
        }

        public void SetMenu(ref _RemotableHandle menu, ref _userHGLOBAL oleMenu, ref _RemotableHandle activeObject)
        {
            throw new COMException("Menu merging is not supported.", E_NOTIMPL);
        }

        public void RemoveMenus(ref _RemotableHandle menu)
        {
            throw new COMException("Menu merging is not supported.", E_NOTIMPL);
        }

        /// <summary>
        /// Does nothing when no status bar is set.
        /// </summary>
        public void SetStatusText(string statusText)
        {
            if(m_applicationStatusBar != null)
                m_applicationStatusBar.Text = statusText;
        }

        public void EnableModeless(int enable)
        {
        }

        /// <summary>
        /// Reports E_NOTIMPL for every message.
        /// </summary>
        public void TranslateAccelerator(ref tagMSG msg, ushort commandIdentifier)
        {
            throw new COMException("Accelerator translation is not supported.", E_NOTIMPL);
        }

        #endregion

        #region IOleCommandTarget Members

        public unsafe void QueryStatus(ref GUID cmdGroup, uint cCmds, ref _tagOLECMD cmds, ref _tagOLECMDTEXT cmdText)
        {
            // When text was requested, it reports zero characters written.
            if(cmdText.cmdtextf != 0)
                cmdText.cwActual = 0;

            // cmds is the first of cCmds contiguous structs, and pinning lets the pointer walk
            // them. For example, ids [SHOWSCRIPTERROR, X, Y] get cmdf [SUPPORTED, 0, 0].
            fixed (_tagOLECMD* cmdsPtr = &cmds)
            {
                _tagOLECMD* curCmd = cmdsPtr;
                for (int i=0; i<cCmds; i++)
                {
                    MSHTMLHostHelpers.OleCommands curCommand = (MSHTMLHostHelpers.OleCommands)curCmd->cmdID;
                    switch(curCommand)
                    {
                        case MSHTMLHostHelpers.OleCommands.OLECMDID_SHOWSCRIPTERROR:
                            curCmd->cmdf = (uint)MSHTMLHostHelpers.OleCommandState.OLECMDF_SUPPORTED;
                            break;
                        default:
                            curCmd->cmdf = 0;
                            break;
                    }
                    curCmd++;
                }
            }
        }

        public void Exec(ref GUID cmdGroup, uint cmdID, uint CmdExecOpt, ref object vaIn, ref object vaOut)
        {
            // vaIn is input from handler, vaOut is output from command.
            MSHTMLHostHelpers.OleCommands toSwitchOn = (MSHTMLHostHelpers.OleCommands)cmdID;
            // SETPROGRESSPOS and SETDOWNLOADSTATE are accepted silently. SHOWSCRIPTERROR is shown
            // on the status bar, and every other id, including OPEN and SETPROGRESSMAX, throws
            // CommandUnsupportedException.
            switch (toSwitchOn)
            {
                case MSHTMLHostHelpers.OleCommands.OLECMDID_OPEN:
                    throw new CommandUnsupportedException();
                case MSHTMLHostHelpers.OleCommands.OLECMDID_SETPROGRESSPOS:
                    break;
                // A null vaIn casts to a null string. A non-string value fails the cast and is
                // reported as unsupported.
                case MSHTMLHostHelpers.OleCommands.OLECMDID_SHOWSCRIPTERROR:
                    try
                    {
                        if(m_applicationStatusBar != null)
                            m_applicationStatusBar.Text = (string) vaIn;
                    }
                    catch (InvalidCastException)
                    {
                        throw new CommandUnsupportedException();                        
                    }

                    break;
                case MSHTMLHostHelpers.OleCommands.OLECMDID_SETPROGRESSMAX:
                    throw new CommandUnsupportedException();
                case MSHTMLHostHelpers.OleCommands.OLECMDID_SETDOWNLOADSTATE:
                    break;

                default:
                    throw new CommandUnsupportedException();
            }
        }

        #endregion

        #region IPropertyNotifySink Members

        public void OnChanged(int dispID)
        {
            // Every other property id is ignored.
            if(dispID == DISPID_READYSTATE)
            {
                IHTMLDocument2 doc = GetDocument2();
                // Lower-casing lets "Complete" match. HookUpAfterLoad runs before HTMLLoaded, so
                // subscribers see element events already connected, and both repeat on each load.
                if(doc != null && doc.readyState.ToLower() == "complete")
                {
                    HookUpAfterLoad();
                    OnHTMLLoaded(new System.EventArgs());
                }
            }
        }

        public void OnRequestEdit(int dispID)
        {
        }

        #endregion

        #region Document helper functions

        /// <summary>
        /// These three wrappers need a live m_site and throw NullReferenceException while it is
        /// null.
        /// </summary>
        public IHTMLDocument2 GetDocument2()
        {
            return m_site.GetDocument2();
        }

        public IHTMLDocument3 GetDocument3()
        {
            return m_site.GetDocument3();
        }

        public IHTMLDocument4 GetDocument4()
        {
            return m_site.GetDocument4();
        }

        #endregion

        #region Auto generated by Forms Designer

        /// <summary>
        /// Required method for the designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "TridentPanel";
        }

        #endregion

        /// <summary>
        /// returns the state of the key as an int where the first bit tells us if it's pushed
        /// </summary>
        /// <param name="nVirtKey">the key to test</param>
        /// <returns></returns>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern short GetKeyState(int nVirtKey);
        /// <summary>
        /// Lets callers pass a Keys value. The result is negative when the high bit, which means
        /// the key is down, is set.
        /// </summary>
        private static short GetKeyState(Keys key)
        {
            return GetKeyState((int) key);
        }

        #region message filter overrides
        /// <summary>
        /// Preprocess Windows messages before they are dispatched to the control.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            // Key messages skip the base command-key and dialog-key handling and are dispatched
            // unchanged to the focused window.
            switch(msg.Msg)
            {
                case WM_KEYDOWN:
                    return false;

                case WM_KEYUP:
                    return false;

                default:
                    return base.PreProcessMessage (ref msg);
            }
        }

        public virtual bool PreFilterMessage(ref Message m)
        {
            object dummy1 = null;
            object evObj = null;
            object retVal;

            // FromChildHandle maps the engine's child windows to this panel, so keys typed into
            // the document count as the panel's.
            Control from = Control.FromChildHandle(m.HWnd);
            // Messages for any other control pass through untouched.
            if(!this.Equals(from))
            {
                if(m.Msg == WM_KEYDOWN || m.Msg == WM_KEYUP)
                    return false; // don't even care to hear about if this is irrelevant
                return false;
            }

            switch(m.Msg)
            {
                case WM_KEYDOWN:
                    // first see if it's a command key
                    if(this.ParentForm is ISmartTridentHost)
                    {
                        Keys curKey = (Keys) m.WParam.ToInt32();
                        // The short is widened with its sign, so a down key gives 0x8000. For
                        // example, Ctrl+B gives WParam Keys.B, and curKey becomes B|Control.
                        if((GetKeyState(Keys.ShiftKey) & 0x8000) > 0)
                            curKey |= Keys.Shift;
                        if((GetKeyState(Keys.ControlKey) & 0x8000) > 0)
                            curKey |= Keys.Control;
                        if((GetKeyState(Keys.Menu) & 0x8000) > 0)
                            curKey |= Keys.Alt;

                        // A true return from the host consumes the message before the document
                        // sees it.
                        if(((ISmartTridentHost)this.ParentForm).ProcessCommandKey(ref m, curKey))
                        {
                            //we've handled this one
                            return true;
                        }
                    }
                    // then pass whatever is left on down
                    evObj = this.GetDocument4().CreateEventObject(ref dummy1);
                    ((IHTMLEventObj)evObj).keyCode = m.WParam.ToInt32();
                    // A null template creates a blank event object, which gets the key code and is
                    // fired. If script sets returnValue to false, the message is swallowed.
                    this.GetDocument4().FireEvent("onkeydown", ref evObj);
                    retVal = ((IHTMLEventObj)evObj).returnValue;
                    if(retVal != null && retVal.Equals(false))
                        return true;
                    break;

                case WM_KEYUP:
                    evObj = this.GetDocument4().CreateEventObject(ref dummy1);
                    ((IHTMLEventObj)evObj).keyCode = m.WParam.ToInt32();
                    // Same as key down, but without offering the key to the host form.
                    this.GetDocument4().FireEvent("onkeyup", ref evObj);
                    retVal = ((IHTMLEventObj)evObj).returnValue;
                    if(retVal != null && retVal.Equals(false))
                        return true;
                    break;
            }
            // Unhandled messages continue to normal dispatch.
            return false;
        }
        #endregion

        #region private stuff
        private TridentSite m_site;
        /// <summary>
        /// The engine window handle stored by SetActiveObject; it is zero before that.
        /// </summary>
        private int m_wndTrident;

        /// <summary>
        /// The document-level pair is set in CreateTrident. The element-level pair is set per load,
        /// with uint.MaxValue meaning not connected.
        /// </summary>
        private IConnectionPoint m_dConnectionPoint;
        private IConnectionPoint m_eConnectionPoint;
        private uint m_connectDCookie;
        private uint m_connectECookie;

        private IOleInPlaceActiveObject m_activeObject;

        private Control m_applicationStatusBar;

        private System.ComponentModel.Container components = null;
        private BaseDocumentEventHandler m_documentEventHandler = null;

        #endregion

        #region event handling
        public event HTMLLoadedEventHandler HTMLLoaded;

        public void OnHTMLLoaded(EventArgs args)
        {
            if(HTMLLoaded != null)
                HTMLLoaded(this, args);
        }

        public event DragStartEventHandler DragStart;

        public event SelectionChangeEventHandler SelectionChanged;
        public void OnSelectionChanged(IHTMLEventObj args)
        {
            // A selection change that SelectElement did not cause drops the remembered element.
            if (!this.selectingElement)
            {
                this.selectedElement = null;
            }
            if (SelectionChanged != null)
                SelectionChanged(this, args);
        }

        public event ControlSelectionChangeEventHandler ControlSelectionChanged;
        /// <summary>
        /// Returns the inverse of cancelBubble only when a subscriber exists; otherwise it returns
        /// true.
        /// </summary>
        public bool OnControlSelectionChanged(IHTMLEventObj args)
        {
            if (!this.selectingElement)
            {
                this.selectedElement = null;
            }
            if (ControlSelectionChanged != null)
            {
                ControlSelectionChanged(this, args);
                return !args.cancelBubble;
            }
            return true;
        }

        public void OnDragStart(HTMLDragEventArgs args)
        {
            if (DragStart != null)
                DragStart(this, args);
        }

        /// <summary>
        /// Returns true when no handler cancelled bubbling.
        /// </summary>
        internal bool RaiseKeyPressEvent(IHTMLEventObj eObj)
        {
            HTMLKeyPressEventArgs args = new HTMLKeyPressEventArgs(eObj);
            this.OnKeyPress(args);
            return !args.GetCancelBubble();
        }


        internal bool RaiseDragStartEvent(IHTMLEventObj eObj)
        {
            HTMLDragEventArgs args = HTMLDragEventArgs.CreateEventArgs(eObj);
            OnDragStart(args);

            // Returns the inverse of the cancel flag, unlike the enter, over and drop raisers
            // below, which return the flag itself.
            return !args.GetCancelBubble();
        }
        internal bool RaiseDragEnterEvent(IHTMLEventObj eObj)
        {
            HTMLDragEventArgs args = HTMLDragEventArgs.CreateEventArgs(eObj);
            this.OnDragEnter(args);
            // Copies the handler's Effect into the engine and moves the caret to the pointer.
            HandleDragFeedback(args);
            return args.GetCancelBubble();
        }

        internal bool RaiseDragOverEvent(IHTMLEventObj eObj)
        {
            HTMLDragEventArgs args = HTMLDragEventArgs.CreateEventArgs(eObj);
            this.OnDragOver(args);
            HandleDragFeedback(args);
            return args.GetCancelBubble();
        }

        private void HandleDragFeedback(HTMLDragEventArgs args)
        {
            IHTMLEventObj2 eObj = (IHTMLEventObj2)args.GetHTMLEventObject();
            // Combined values such as Copy|Move, and Scroll or All, hit the default case and leave
            // dropEffect unchanged.
            switch (args.Effect)
            {
                case DragDropEffects.None:
                    eObj.dataTransfer.dropEffect = "none";
                    break;
                case DragDropEffects.Copy:
                    eObj.dataTransfer.dropEffect = "copy";
                    break;
                case DragDropEffects.Link:
                    eObj.dataTransfer.dropEffect = "link";
                    break;
                case DragDropEffects.Move:
                    eObj.dataTransfer.dropEffect = "move";
                    break;
                    
                default:
                    break; // We don't need any others
            }
            // Move the insertion point to the drag/over point
            IHTMLSelectionObject objSel = GetDocument2().selection;
            // The text range is selected when a text or control selection exists, when the current
            // caret differs from the pointer position, or when the range is not a text range. So a
            // caret already at the pointer is not reselected on repeated drag-over.
            bool select = false;
            IHTMLTxtRange objRange = ((IHTMLBodyElement)GetDocument2().body).createTextRange();
            objRange.moveToPoint(eObj.x, eObj.y);
            if (!objSel.type.ToLower().Equals("none")) {
                select = true;
            } else {
                object range = objSel.createRange();
                try {
                    if (!((IHTMLTxtRange)range).isEqual(objRange)) {
                        select = true;
                    }
                } catch (InvalidCastException) {
                    select = true;
                }
            }
            if (select) {
                objRange.select();
            }
            Focus();
        }

        internal void RaiseKeyDownEvent(IHTMLEventObj eObj)
        {
            // For example, keyCode 65 with ctrlKey becomes Keys.A|Control.
            Keys k = (Keys)eObj.keyCode;
            if (eObj.altKey) k |= Keys.Alt;
            if (eObj.ctrlKey) k |= Keys.Control;
            if (eObj.shiftKey) k |= Keys.Shift;
            HTMLKeyEventArgs args = new HTMLKeyEventArgs(k, eObj);
            this.OnKeyDown(args);
        }
        internal void RaiseKeyUpEvent(IHTMLEventObj eObj)
        {
            // Builds the same modifier combination as RaiseKeyDownEvent.
            Keys k = (Keys)eObj.keyCode;
            if (eObj.altKey) k |= Keys.Alt;
            if (eObj.ctrlKey) k |= Keys.Control;
            if (eObj.shiftKey) k |= Keys.Shift;
            HTMLKeyEventArgs args = new HTMLKeyEventArgs(k, eObj);
            this.OnKeyUp(args);
        }

        internal bool RaiseDropEvent(IHTMLEventObj eObj)
        {
            HTMLDragEventArgs args = HTMLDragEventArgs.CreateEventArgs(eObj);
            this.OnDragDrop(args);
            // Returns the cancel flag itself.
            return args.GetCancelBubble();
        }

        #endregion

        #region Overriden standard events
        protected override void OnResize(EventArgs e)
        {
            // The site rectangles are refreshed between suspend and resume so the embedded object
            // tracks the new size.
            SuspendLayout();
            base.OnResize(e);
            m_site.UpdateObjectRects();
            ResumeLayout();
        }

        #endregion
    }
}
