/*
 * Imports, by GUID, a COM interface for reading and writing the Extension of a MIME map entry as a
 * BSTR. Iis6WebSite casts MimeMap values to this interface.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace IISOle
{
    [ComImport]
    [TypeIdentifier]
    [Guid("9036B027-A780-11D0-9B3D-0080C710EF95")]
    public interface IISMimeType
    {
        string Extension
        {
            [DispId(5)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(5)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
