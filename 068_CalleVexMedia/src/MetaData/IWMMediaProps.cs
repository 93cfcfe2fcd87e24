/*
 * Declares a COM interface, bound by its GUID, for reading and replacing a stream's media type.
 * GetMediaType takes a size count in and returns it out, so the caller can size the unmanaged
 * buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("96406BCE-2B2B-11d3-B36B-00C04F6108FF")]
    public interface IWMMediaProps
    {
        void GetType([Out] out Guid pguidType);

        void GetMediaType(
            [In] IntPtr pType,
            [Out][In] ref uint pcbType);

        void SetMediaType(
            [In] ref WM_MEDIA_TYPE pType);
    }
}
