/*
 * Hosts an MSHTML HTMLDocument inside a WinForms control by acting as its OLE client site,
 * in-place site, advise sink and UI handler. The constructor creates the document, attaches this
 * object as its client site, subscribes the view control to one of the document's connection
 * points, registers this object as an advise sink and puts the document into the running state.
 * Activate then sends an OLE verb, and the document's callbacks ActivateMe, OnInPlaceActivate and
 * ShowUI store the document view, in-place object and command target in fields that
 * UpdateObjectRects, Close and the command helpers use later. Close unadvises, deactivates and
 * closes the document, then clears those fields, so Activate cannot run after it.
 */
using EvbeTor.OleIdl;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IDocHostUIHandler2 = EvbeTor.MSHTMLHost.MSHTMLHost.IDocHostUIHandler2;
using IDocHostUIHandler = EvbeTor.MSHTMLHost.MSHTMLHost.IDocHostUIHandler;
using IDocHostShowUI = EvbeTor.MSHTMLHost.MSHTMLHost.IDocHostShowUI;
using tagPOINT = EvbeTor.MSHTMLHost.MSHTMLHost.tagPOINT;
using _DOCHOSTUIINFO = EvbeTor.MSHTMLHost.MSHTMLHost._DOCHOSTUIINFO;
using _RemotableHandle = EvbeTor.MSHTMLHost.MSHTMLHost._RemotableHandle;

namespace EvbeTor.ReusableCode.MSHTMLHost;

/// <summary>
/// A subclass customizes hosting by overriding the virtual interface members and
/// GetAmbientDownloadControl.
/// </summary>
public class TridentSite : IAdviseSink, IOleDocumentSite, IDocHostUIHandler2, IDocHostUIHandler, IDocHostShowUI, IOleInPlaceSite, IOleWindow, IOleClientSite
{
    // Private section \\

    // Members \\

    private Control m_view;

    /// <summary>
    /// The HTMLDocument made in Create; the IOleObject, the in-place object and the IHTMLDocument
    /// interfaces are all casts of this one object.
    /// </summary>
    private object m_trident;

    /// <summary>
    /// Set by ActivateMe and cleared by Close; it stays null until the document activates, and
    /// UpdateObjectRects checks for that.
    /// </summary>
    private IOleDocumentView m_IOleDocView;

    private IOleObject m_IOleObject;

    /// <summary>
    /// Set in OnInPlaceActivate and cleared in OnInPlaceDeactivate; Close deactivates through it
    /// only when it is not null.
    /// </summary>
    private IOleInPlaceObject m_IOleIPObject;

    /// <summary>
    /// Filled by ShowUI the first time a non-null target arrives, and cleared by Close.
    /// </summary>
    private IOleCommandTarget m_IOleCommandTarget;

    /// <summary>
    /// Connection point found in Create; the view control is subscribed to it.
    /// </summary>
    private IConnectionPoint m_IConnectionPoint;

    /// <summary>
    /// Cookie from subscribing the view control; uint.MaxValue means no subscription, so Close
    /// skips that Unadvise.
    /// </summary>
    private uint m_cpCookie;

    /// <summary>
    /// Cookie from registering this object as advise sink on the IOleObject, using the same
    /// uint.MaxValue sentinel.
    /// </summary>
    private uint m_ooCookie;

    /// <summary>
    /// Native OLE call that moves an object into the running state; Create discards its returned
    /// HRESULT.
    /// </summary>
    [DllImport("Ole32.dll", EntryPoint = "OleRun", CharSet = CharSet.Auto)]
    private static extern int OleRun(object obj);

    // Constructor \\

    public TridentSite(Control viewControl, bool designModeOn)
    {
        // The cast only checks the type: its result is unused, and a view control that does not
        // implement IOleInPlaceFrame fails construction.
        try
        {
            IOleInPlaceFrame oleInPlaceFrame = (IOleInPlaceFrame)viewControl;
        }
        catch (InvalidCastException)
        {
            throw new Exception("The parent control must implement IOleInPlaceFrame");
        }

        m_view = viewControl;
        // Both cookies start at the sentinel before Create fills them, so Close unadvises only
        // subscriptions that were made.
        m_cpCookie = uint.MaxValue;
        m_ooCookie = uint.MaxValue;

        // Create runs last because it subscribes m_view and so needs the field assigned.
        Create(designModeOn);
    }

    // Methods \\

    public void Activate(int verb)
    {
        // The verb's rectangle is the control's client area; ClientRectangle starts at 0,0, so a
        // 300 by 200 control yields left 0, top 0, right 300, bottom 200.
        tagRECT lpRect = default(tagRECT);
        Rectangle rectangle = m_view.ClientRectangle;
        lpRect.top = rectangle.Top;
        lpRect.bottom = rectangle.Bottom;
        lpRect.left = rectangle.Left;
        lpRect.right = rectangle.Right;

        tagMSG lpMsg = default(tagMSG);

        // Passes this object as the client site, the control's handle as the parent window and an
        // empty tagMSG; it needs m_IOleObject.
        m_IOleObject.DoVerb(verb, ref lpMsg, this, 0, GetCtrlWindow().ToInt32(), ref lpRect);
    }

    /// <summary>
    /// Resizes the document view to the control's current client area, built the same way as in
    /// Activate.
    /// </summary>
    public void UpdateObjectRects()
    {
        tagRECT prcPos = default(tagRECT);
        Rectangle rectangle = m_view.ClientRectangle;
        prcPos.top = rectangle.Top;
        prcPos.bottom = rectangle.Bottom;
        prcPos.left = rectangle.Left;
        prcPos.right = rectangle.Right;


        // Before ActivateMe has stored a view the field is null, so the call does nothing.
        m_IOleDocView?.SetRect(ref prcPos);
    }

    public virtual void Close(bool commit)
    {
        // The view control's subscription is removed first, then this object's advise-sink
        // registration.
        if (m_cpCookie != uint.MaxValue)
        {
            m_IConnectionPoint.Unadvise(m_cpCookie);
        }

        if (m_ooCookie != uint.MaxValue)
        {
            m_IOleObject.Unadvise(m_ooCookie);
        }

        // Deactivation must come before m_IOleObject is closed and cleared, because
        // OnInPlaceDeactivate calls Activate, which still uses m_IOleObject. A document that is
        // not active in place has nothing to deactivate.
        m_IOleIPObject?.InPlaceDeactivate();
        m_IOleDocView = null;
        m_IOleCommandTarget = null;
        m_IConnectionPoint = null;
        m_trident = null;
        // The commit flag chooses between saving the document if it has changes and closing
        // without saving.
        m_IOleObject.Close((uint)(commit ? Helpers.MSHTMLHostHelpers.OleCloseValues.OLECLOSE_SAVEIFDIRTY : Helpers.MSHTMLHostHelpers.OleCloseValues.OLECLOSE_NOSAVE));
        m_IOleObject = null;
    }

    /// <summary>
    /// Returns the hosted document; it is null after Close.
    /// </summary>
    public object GetTrident()
    {
        return m_trident;
    }

    /// <summary>
    /// HTML and URL loading, status queries and commands all hand m_trident to MSHTMLHostHelpers,
    /// so they act on the document this site hosts.
    /// </summary>
    public void LoadHTMLIntoTrident(string html)
    {
        Helpers.MSHTMLHostHelpers.InsertHTMLIntoTrident(m_trident, html);
    }

    public void LoadUrlIntoTrident(string url)
    {
        Helpers.MSHTMLHostHelpers.InsertUrlIntoTrident(m_trident, url);
    }

    /// <summary>
    /// The command's state comes back through the three ref flags, not a return value.
    /// </summary>
    public void QueryStatus(Helpers.MSHTMLHostHelpers.TridentCommands cmd, ref bool enabled, ref bool latched, ref bool ninched)
    {
        Helpers.MSHTMLHostHelpers.QueryStatus(m_trident, cmd, ref enabled, ref latched, ref ninched);
    }

    public void ExecCommand(Helpers.MSHTMLHostHelpers.TridentCommands cmd)
    {
        Helpers.MSHTMLHostHelpers.ExecCommand(m_trident, cmd);
    }

    /// <summary>
    /// Overload for commands that take an argument; the helper's result is returned to the caller.
    /// </summary>
    public object ExecCommand(Helpers.MSHTMLHostHelpers.TridentCommands cmd, object param)
    {
        return Helpers.MSHTMLHostHelpers.ExecCommand(m_trident, cmd, param);
    }

    private void Create(bool designModeOn)
    {
        m_trident = new mshtml.HTMLDocument();
        m_IOleObject = (IOleObject)m_trident;
        // Attaches this object as the document's client site before design mode is switched on and
        // before any subscription is made.
        m_IOleObject.SetClientSite(this);

        if (designModeOn)
        {
            // Design mode is switched through IHTMLDocument2.designMode, which takes the string
            // "On".
            GetDocument2().designMode = "On";
        }

        IConnectionPointContainer iConnectionPointContainer = (IConnectionPointContainer)m_trident;
        // The interface GUID is converted to the GUID struct that FindConnectionPoint takes by
        // reference.
        GUID pRIID = ConvertGUIDs("9BFBBC02-EFF1-101A-84ED-00AA00341D07");
        // The view control itself is the sink, so it receives that connection point's callbacks.
        object pUnkSink = m_view;

        // FindConnectionPoint fills m_IConnectionPoint, and Advise replaces the m_cpCookie
        // sentinel with a real cookie.
        iConnectionPointContainer.FindConnectionPoint(ref pRIID, ref m_IConnectionPoint);
        m_IConnectionPoint.Advise(pUnkSink, ref m_cpCookie);
        iConnectionPointContainer = null;
        // Registers this object as advise sink, which the IAdviseSink members below serve;
        // m_ooCookie receives the cookie.
        m_IOleObject.Advise(this, ref m_ooCookie);

        try
        {
            // Any exception from OleRun is caught and ignored, so construction completes either
            // way.
            OleRun(m_IOleObject);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The in-place site is this object itself, since the class implements IOleInPlaceSite.
    /// </summary>
    protected IOleInPlaceSite GetIPSite()
    {
        return this;
    }

    protected Control GetView()
    {
        return m_view;
    }

    protected void SetDocView(IOleDocumentView docView)
    {
        m_IOleDocView = docView;
    }

    /// <summary>
    /// Reading Control.Handle creates the window handle if it does not exist yet.
    /// </summary>
    public IntPtr GetCtrlWindow()
    {
        return m_view.Handle;
    }

    protected IOleCommandTarget GetCommandTarget()
    {
        return m_IOleCommandTarget;
    }

    protected void SetCommandTarget(IOleCommandTarget target)
    {
        m_IOleCommandTarget = target;
    }

    protected void SetIPObject(IOleInPlaceObject ipObject)
    {
        m_IOleIPObject = ipObject;
    }

    protected void ReleaseIPObject()
    {
        m_IOleIPObject = null;
    }

    protected IOleInPlaceObject GetIPObject()
    {
        return m_IOleIPObject;
    }

    // IAdviceSink

    public virtual void RemoteOnDataChange(ref tagFORMATETC formatEtc, nint stgmed)
    {
    }

    /// <summary>
    /// The advise-sink notifications are accepted and ignored; a subclass overrides them to react.
    /// </summary>
    public virtual void RemoteOnViewChange(uint aspect, int index)
    {
    }

    public virtual void RemoteOnRename(IMoniker moniker)
    {
    }

    public virtual void RemoteOnSave()
    {
    }

    public virtual void RemoteOnClose()
    {
    }

    //IOleClientSite

    public virtual void SaveObject()
    {
        // An exception thrown from a COM-called method reaches the document as a failure HRESULT;
        // NotImplementedException maps to E_NOTIMPL.
        throw new NotImplementedException();
    }

    public virtual void GetMoniker([In] uint assign, [In] uint whichMoniker, out IMoniker moniker)
    {
        throw new NotImplementedException();
    }

    public virtual void GetContainer(out IOleContainer container)
    {
        throw new NotImplementedException();
    }

    public virtual void ShowObject()
    {
        throw new NotImplementedException();
    }

    public virtual void OnShowWindow([In] int show)
    {
        throw new NotImplementedException();
    }

    public virtual void RequestNewObjectLayout()
    {
        throw new NotImplementedException();
    }

    public void ActivateMe(IOleDocumentView view)
    {
        // A null view leaves nothing to activate, so activation is skipped.
        if (view == null)
        {
            return;
        }

        // The view first gets this site as its in-place site, is recorded, then is UI-activated,
        // sized to the client area and shown.
        view.SetInPlaceSite(GetIPSite());
        // Stored so UpdateObjectRects can resize this view later.
        SetDocView(view);
        // The argument 1 is the BOOL value TRUE, here and in Show below.
        view.UIActivate(1);
        tagRECT prcPos = default(tagRECT);
        Rectangle rectangle = GetView().ClientRectangle;
        prcPos.left = rectangle.Left;
        prcPos.top = rectangle.Top;
        prcPos.bottom = rectangle.Bottom;
        prcPos.right = rectangle.Right;

        view.SetRect(ref prcPos);
        view.Show(1);
    }

    // IDocHostUIHandler
    public virtual void ShowContextMenu(uint id, ref tagPOINT position, object cmdTarget, object objectHit)
    {
    }

    public unsafe virtual void GetHostInfo(ref _DOCHOSTUIINFO info)
    {
        // cbSize must equal the unmanaged size of the struct, which is why the method is unsafe;
        // zero flags and zero double-click mode leave the document's defaults in place.
        info.cbSize = (uint)sizeof(_DOCHOSTUIINFO);
        info.dwFlags = 0u;
        info.dwDoubleClick = 0u;
    }

    public virtual void ShowUI(
        uint id,
        EvbeTor.MSHTMLHost.MSHTMLHost.IOleInPlaceActiveObject activeObject,
        EvbeTor.MSHTMLHost.MSHTMLHost.IOleCommandTarget cmdTarget,
        EvbeTor.MSHTMLHost.MSHTMLHost.IOleInPlaceFrame frame,
        EvbeTor.MSHTMLHost.MSHTMLHost.IOleInPlaceUIWindow doc)
    {
        // Only the first non-null command target is kept; later ShowUI calls do not replace it.
        if (GetCommandTarget() == null && cmdTarget != null)
        {
            // The target arrives as one interop IOleCommandTarget type and is cast to the type
            // this class stores.
            SetCommandTarget((IOleCommandTarget)cmdTarget);
        }
    }

    public virtual void HideUI()
    {
    }

    public virtual void UpdateUI()
    {
    }

    public virtual void EnableModeless([In] int enable)
    {
        throw new NotImplementedException();
    }

    public virtual void OnDocWindowActivate([In] int activate)
    {
        throw new NotImplementedException();
    }

    public virtual void OnFrameWindowActivate([In] int activate)
    {
        throw new NotImplementedException();
    }

    public virtual void ResizeBorder(ref EvbeTor.MSHTMLHost.MSHTMLHost.tagRECT border, EvbeTor.MSHTMLHost.MSHTMLHost.IOleInPlaceUIWindow uiWindow, [In] int frameWindow)
    {
        throw new NotImplementedException();
    }

    public virtual void TranslateAccelerator(ref EvbeTor.MSHTMLHost.MSHTMLHost.tagMSG msg, ref Guid cmdGroup, uint cmdID)
    {
        throw new SFalseException();
    }

    public virtual void GetOptionKeyPath(out string key, [In] uint l)
    {
        throw new NotImplementedException();
    }

    public virtual void GetDropTarget(EvbeTor.MSHTMLHost.MSHTMLHost.IDropTarget inDT, out EvbeTor.MSHTMLHost.MSHTMLHost.IDropTarget outDT)
    {
        throw new NotImplementedException();
    }

    public virtual void GetExternal(out object obj)
    {
        throw new NotImplementedException();
    }

    public virtual void TranslateUrl(uint translate, ref ushort inURL, nint outURL)
    {
        throw new NotImplementedException();
    }

    public virtual void FilterDataObject(EvbeTor.MSHTMLHost.MSHTMLHost.IDataObject inDO, out EvbeTor.MSHTMLHost.MSHTMLHost.IDataObject outDO)
    {
        throw new NotImplementedException();
    }

    // IDocHostShowUI
    public virtual void ShowMessage(ref _RemotableHandle hWnd, string text, string caption, uint type, string helpFile, uint helpContext, out int result)
    {
        throw new SFalseException();
    }

    public virtual void ShowHelp(ref _RemotableHandle hWnd, string helpFile, uint command, uint data, tagPOINT mouse, object dispatchObjectHit)
    {
        throw new SFalseException();
    }

    // IOleWindow
    public virtual void GetWindow(out int hWnd)
    {
        // Reports the view control's window handle, converted with ToInt32, as this site's window.
        hWnd = GetCtrlWindow().ToInt32();
    }

    public virtual void ContextSensitiveHelp([In] int enterMode)
    {
    }

    public virtual void CanInPlaceActivate()
    {
    }

    public virtual void OnInPlaceActivate()
    {
        // The document object itself serves as the in-place object; storing it lets Close and
        // DeactivateAndUndo deactivate it.
        SetIPObject((IOleInPlaceObject)GetTrident());
    }

    public virtual void OnUIActivate()
    {
    }

    public virtual void Scroll(tagSIZE scrollExtent)
    {
        throw new NotImplementedException();
    }

    public virtual void OnUIDeactivate([In] int undoable)
    {
    }

    public virtual void OnInPlaceDeactivate()
    {
        // Sends the discard-undo-state verb through Activate, then drops the stored in-place
        // object.
        Activate((int)Helpers.MSHTMLHostHelpers.OleVerbs.OLEIVERB_DISCARDUNDOSTATE);
        ReleaseIPObject();
    }

    public virtual void DiscardUndoState()
    {
        throw new NotImplementedException();
    }

    public virtual void DeactivateAndUndo()
    {
        // Uses the in-place object stored by OnInPlaceActivate.
        GetIPObject().InPlaceDeactivate();
    }

    public virtual void OnPosRectChange(ref tagRECT posRect)
    {
        throw new NotImplementedException();
    }

    // IDocHostUIHandler2 (<- IDocHostUIHandler <- IUnknown)
    public virtual void GetOverrideKeyPath(out string keyPath, [In] uint dw)
    {
        throw new NotImplementedException();
    }

    // Overrides \\

    protected virtual int GetAmbientDownloadControl()
    {
        // ORs the AmbientDownloadControl flags into one int, which the property below exposes; a
        // subclass overrides this method to change the set.
        return (int)(Helpers.MSHTMLHostHelpers.AmbientDownloadControl.DLCTL_SILENT
            | Helpers.MSHTMLHostHelpers.AmbientDownloadControl.DLCTL_PRAGMA_NO_CACHE
            | Helpers.MSHTMLHostHelpers.AmbientDownloadControl.DLCTL_RESYNCHRONIZE
            | Helpers.MSHTMLHostHelpers.AmbientDownloadControl.DLCTL_NO_FRAMEDOWNLOAD
            | Helpers.MSHTMLHostHelpers.AmbientDownloadControl.DLCTL_NO_JAVA
            | Helpers.MSHTMLHostHelpers.AmbientDownloadControl.DLCTL_NO_SCRIPTS
            | Helpers.MSHTMLHostHelpers.AmbientDownloadControl.DLCTL_DLIMAGES);
    }

    // Properties \\

    [DispId(-5512)]
    public int AmbientDownloadControl => GetAmbientDownloadControl();

    // public functions \\

    public mshtml.IHTMLDocument2 GetDocument2()
    {
        // Each GetDocumentN casts the same document object to a different interface; after Close
        // m_trident is null and the cast yields null.
        return (mshtml.IHTMLDocument2)GetTrident();
    }

    public mshtml.IHTMLDocument3 GetDocument3()
    {
        return (mshtml.IHTMLDocument3)GetTrident();
    }

    public mshtml.IHTMLDocument4 GetDocument4()
    {
        return (mshtml.IHTMLDocument4)GetTrident();
    }


    /// <summary>
    /// Convert from a GUID string to GUID type (API)
    /// </summary>
    /// <param name="guidString">String representation of the GUID to convert</param>
    /// <returns>Corresponding GUID structure for use in an API call</returns>
    public static GUID ConvertGUIDs(string guidString)
    {
        // new Guid throws FormatException for a malformed string.
        Guid guid = new Guid(guidString);
        return ConvertGUIDs(guid);
    }

    /// <summary>
    /// Convert from System.Guid type to GUID type (API)
    /// </summary>
    /// <param name="guidIn">System.Guid to convert</param>
    /// <returns>Corresponding GUID structure for use in an API call</returns>
    private static GUID ConvertGUIDs(Guid guidIn)
    {
        GUID result = default(GUID);
        // ToByteArray stores the first three fields little-endian and BitConverter reads in
        // machine byte order, so on a little-endian machine 00112233-4455-6677-8899-AABBCCDDEEFF
        // gives Data1 0x00112233, Data2 0x4455, Data3 0x6677.
        byte[] array = guidIn.ToByteArray();
        result.Data1 = BitConverter.ToUInt32(array, 0);
        result.Data2 = BitConverter.ToUInt16(array, 4);
        result.Data3 = BitConverter.ToUInt16(array, 6);
        // The last eight bytes are copied in order into a new array, giving Data4 88 99 AA BB CC
        // DD EE FF in that example.
        byte[] array2 = new byte[8];
        Array.Copy(array, 8, array2, 0, array2.Length);
        result.Data4 = array2;
        return result;
    }
}
