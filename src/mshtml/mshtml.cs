/*
 * Declares the COM interfaces needed to go from an HTML document to its body element, from an
 * element to its parent or its style, and to read or set the style's overflow string. The
 * interfaces that carry members are dispatch-based, so each call goes through IDispatch by the
 * DispId on that member, and only the members listed here can be reached.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace mshtml
{
    /// <summary>
    /// The Guid is the interface ID used when a COM object is cast to this type, so it must stay as
    /// given for the cast to succeed.
    /// </summary>
    [Guid("626FC520-A41E-11CF-A731-00A0C9082637")]
    [ComImport]
    [TypeIdentifier]
    public interface IHTMLDocument
    {
    }

    [Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        [DispId(1004)]
        IHTMLElement body
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1004)]
            get;
        }
    }

    [Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElement
    {
        [DispId(-2147418104)]
        IHTMLElement parentElement
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(-2147418104)]
            get;
        }

        [DispId(-2147418038)]
        IHTMLStyle style
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(-2147418038)]
            get;
        }
    }

    [Guid("3050F25E-98B5-11CF-BB82-00AA00BDCE0B")]
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLStyle
    {
        [DispId(-2147413102)]
        string overflow
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(-2147413102)]
            get;
            // The getter and setter share one DispId, and the setter passes the new string as a
            // BSTR.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(-2147413102)]
            set;
        }
    }
}
