/*
 * Declares native entry points in user32, oleaut32, urlmon and shell32 with raw pointer
 * parameters, so callers manage memory and COM references themselves. Each import uses stdcall and
 * skips the runtime's unmanaged-code security check.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal class Module {
    /// <summary>
    /// MSHTMLHostHelpers.SetFocus wraps this and calls it only on Windows NT platforms.
    /// </summary>
    [DllImport("User32.dll", CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HWND__* SetFocus(
        HWND__* hWnd           // struct HWND__ *
    );


    [DllImport("oleaut32.dll", CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void VariantInit(
        tagVARIANT* pvarg         // struct tagVARIANT *
    );


    /// <summary>
    /// szURL is a null-terminated UTF-16 string passed as ushort*; on success ppmk receives a
    /// moniker that the caller must release.
    /// </summary>
    [DllImport("urlmon.dll", CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CreateURLMoniker(
        IMoniker* pmkContext,         // struct IMoniker *
        ushort* szURL,                // WCHAR * 
        IMoniker** ppmk               // struct IMoniker * *
);


    [DllImport("shell32.dll", CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SHGetMalloc(
        IMalloc** ppMalloc       // struct IMalloc * *
    );


    /// <summary>
    /// The ANSI form writes a char path into pszPath, so the caller supplies a buffer large enough
    /// for a full path.
    /// </summary>
    [DllImport("shell32.dll", CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SHGetPathFromIDListA(
        _ITEMIDLIST* pidl,        // struct _ITEMIDLIST *
        sbyte* pszPath            // char *
    );

    
    [DllImport("shell32.dll", CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe _ITEMIDLIST* SHBrowseForFolderA(  
        _browseinfoA* lpbi       // struct _browseinfoA *
    );

    /// <summary>
    /// No library is named; MethodImpl marks the method as unmanaged, and PreserveSig returns the
    /// native int as it is instead of turning it into an exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NativeCall(
        void* param0,
        uint param1,
        void* param2
    );
}
