// Stand-in for the document host interop types (mshtmhst.idl and the OLE types it repeats) that
// 003 names in namespace EvbeTor.MSHTMLHost.MSHTMLHost. Only the members that the stand-in
// document (mshtml.HTMLDocument) calls on its host are declared.
namespace EvbeTor.MSHTMLHost.MSHTMLHost
{
	public struct tagPOINT
	{
	}

	public struct tagRECT
	{
	}

	public struct tagMSG
	{
	}

	public struct _RemotableHandle
	{
	}

	/// <summary>
	/// What the host tells the document about itself: the size of this struct, DOCHOSTUIFLAG
	/// flags and what a double click does.
	/// </summary>
	public struct _DOCHOSTUIINFO
	{
		public uint cbSize;
		public uint dwFlags;
		public uint dwDoubleClick;
	}

	public interface IOleInPlaceActiveObject
	{
	}

	public interface IOleCommandTarget
	{
	}

	public interface IOleInPlaceFrame
	{
	}

	public interface IOleInPlaceUIWindow
	{
	}

	public interface IDropTarget
	{
	}

	public interface IDataObject
	{
	}

	/// <summary>
	/// The host's say over the document's user interface: ShowUI when the document becomes
	/// UI active (with its active object and command target), HideUI when it stops.
	/// </summary>
	public interface IDocHostUIHandler
	{
		void ShowUI(uint id, IOleInPlaceActiveObject activeObject, IOleCommandTarget cmdTarget, IOleInPlaceFrame frame, IOleInPlaceUIWindow doc);

		void HideUI();
	}

	public interface IDocHostUIHandler2
	{
	}

	public interface IDocHostShowUI
	{
	}
}
