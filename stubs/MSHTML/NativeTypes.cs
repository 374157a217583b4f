// Stand-in for the Windows SDK's C-style native types (windef.h, oaidl.h, objidl.h, shtypes.h,
// shlobj.h, guiddef.h) that 002's Module declarations and GUID helper name. They are laid out as
// the SDK lays them out and are internal, seen only by 002, so that they stay out of the way of
// 003's own names (a global IMoniker would shadow EvbeTor.OleIdl.IMoniker there).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("EvbeTor.ReusableCode.Win32")]

/// <summary>
/// A window handle: an opaque struct that is only ever used through a pointer.
/// </summary>
internal struct HWND__
{
	public int unused;
}

/// <summary>
/// The automation VARIANT: a type tag, three reserved words and the value.
/// </summary>
internal unsafe struct tagVARIANT
{
	public ushort vt;
	public ushort wReserved1;
	public ushort wReserved2;
	public ushort wReserved3;
	public void* pvRecord;
	public void* pRecInfo;
}

/// <summary>
/// A COM interface as C sees it: a pointer to its table of methods.
/// </summary>
internal unsafe struct IMoniker
{
	public void** lpVtbl;
}

internal unsafe struct IMalloc
{
	public void** lpVtbl;
}

/// <summary>
/// One shell item id: its size in bytes, then that many bytes of id data.
/// </summary>
internal unsafe struct _SHITEMID
{
	public ushort cb;
	public fixed byte abID[1];
}

/// <summary>
/// A shell item id list: ids follow each other until one whose cb is 0.
/// </summary>
internal struct _ITEMIDLIST
{
	public _SHITEMID mkid;
}

/// <summary>
/// The ANSI folder browser parameters.
/// </summary>
internal unsafe struct _browseinfoA
{
	public HWND__* hwndOwner;
	public _ITEMIDLIST* pidlRoot;
	public sbyte* pszDisplayName;
	public sbyte* lpszTitle;
	public uint ulFlags;
	public void* lpfn;
	public nint lParam;
	public int iImage;
}

/// <summary>
/// A GUID as 16 bytes: Data1, Data2, Data3 and the eight bytes of Data4.
/// </summary>
internal unsafe struct _GUID
{
	public uint Data1;
	public ushort Data2;
	public ushort Data3;
	public fixed byte Data4[8];
}
