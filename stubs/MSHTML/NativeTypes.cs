// Stand-in for the Windows SDK's C-style native types (windef.h, oaidl.h, objidl.h, shlobj.h,
// guiddef.h) that 002's Module declarations and GUID helper name. 002 only passes pointers to
// them and reads none of their fields, so they are opaque here. They are internal, seen only by
// 002, so that they stay out of the way of 003's own names (a global IMoniker would shadow
// EvbeTor.OleIdl.IMoniker there).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("EvbeTor.ReusableCode.Win32")]

/// <summary>
/// A window handle.
/// </summary>
internal struct HWND__
{
}

/// <summary>
/// The automation VARIANT.
/// </summary>
internal struct tagVARIANT
{
}

internal struct IMoniker
{
}

internal struct IMalloc
{
}

/// <summary>
/// A shell item id list.
/// </summary>
internal struct _ITEMIDLIST
{
}

/// <summary>
/// The ANSI folder browser parameters.
/// </summary>
internal struct _browseinfoA
{
}

internal struct _GUID
{
}
