// Stand-in for the OLE / OLE document interop types (oleidl.idl, docobj.idl, ocidl.idl,
// objidl.idl) that 002 and 003 name in namespace EvbeTor.OleIdl. Only the members that the
// stand-in document (mshtml.HTMLDocument), the panel and the site call are declared; the
// implementing classes carry the rest of the real interfaces as plain methods.
using System.Runtime.InteropServices;

namespace EvbeTor.OleIdl
{
	#region structs

	/// <summary>
	/// A GUID split into its fields, Data4 being its last eight bytes.
	/// </summary>
	public struct GUID
	{
		public uint Data1;
		public ushort Data2;
		public ushort Data3;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] Data4;
	}

	public struct tagRECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	public struct tagSIZE
	{
	}

	public struct tagMSG
	{
	}

	public struct tagFORMATETC
	{
	}

	/// <summary>
	/// One command of a QueryStatus call: its id in, its OLECMDF flags out.
	/// </summary>
	public struct _tagOLECMD
	{
		public uint cmdID;
		public uint cmdf;
	}

	/// <summary>
	/// The text a QueryStatus call may ask for: which text, and how much was written.
	/// </summary>
	public struct _tagOLECMDTEXT
	{
		public uint cmdtextf;
		public uint cwActual;
	}

	public struct tagOleMenuGroupWidths
	{
	}

	public struct _RemotableHandle
	{
	}

	public struct _userHGLOBAL
	{
	}

	#endregion

	#region interfaces

	public interface IMoniker
	{
	}

	public interface IOleContainer
	{
	}

	/// <summary>
	/// A container's site for an embedded object; the document reaches the site's other
	/// interfaces (IOleInPlaceSite, IOleDocumentSite, IDocHostUIHandler) from it.
	/// </summary>
	public interface IOleClientSite
	{
	}

	public interface IOleWindow
	{
	}

	public interface IOleInPlaceUIWindow
	{
	}

	/// <summary>
	/// Told of the object's changes: the view has new content, the object was closed.
	/// </summary>
	public interface IAdviseSink
	{
		void RemoteOnViewChange(uint aspect, int index);

		void RemoteOnClose();
	}

	public interface IOleObject
	{
		void SetClientSite(IOleClientSite clientSite);

		void DoVerb(int verb, ref tagMSG msg, IOleClientSite activeSite, int index, int hwndParent, ref tagRECT posRect);

		void Advise(IAdviseSink adviseSink, ref uint connection);

		void Unadvise(uint connection);

		void Close(uint saveOption);
	}

	public interface IOleInPlaceObject
	{
		void InPlaceDeactivate();
	}

	public interface IOleInPlaceActiveObject
	{
		void GetWindow(ref int hwnd);
	}

	public interface IOleInPlaceSite
	{
		void CanInPlaceActivate();

		void OnInPlaceActivate();

		void OnUIActivate();

		void OnUIDeactivate(int undoable);

		void OnInPlaceDeactivate();
	}

	public interface IOleInPlaceFrame
	{
		void SetActiveObject(IOleInPlaceActiveObject activeObject, string objName);
	}

	public interface IOleDocumentView
	{
		void SetInPlaceSite(IOleInPlaceSite site);

		void UIActivate(int uiActivate);

		void SetRect(ref tagRECT viewRect);

		void Show(int show);
	}

	public interface IOleDocumentSite
	{
		void ActivateMe(IOleDocumentView view);
	}

	/// <summary>
	/// Commands by group and id: QueryStatus fills the OLECMDF flags of cCmds commands, Exec
	/// carries one out.
	/// </summary>
	public interface IOleCommandTarget
	{
		void QueryStatus(ref GUID cmdGroup, uint cCmds, ref _tagOLECMD cmds, ref _tagOLECMDTEXT cmdText);

		void Exec(ref GUID cmdGroup, uint cmdID, uint cmdExecOpt, ref object vaIn, ref object vaOut);
	}

	public interface IPropertyNotifySink
	{
		void OnChanged(int dispID);
	}

	public interface IConnectionPoint
	{
		void Advise(object unkSink, ref uint cookie);

		void Unadvise(uint cookie);
	}

	public interface IConnectionPointContainer
	{
		void FindConnectionPoint(ref GUID riid, ref IConnectionPoint cp);
	}

	#endregion
}
