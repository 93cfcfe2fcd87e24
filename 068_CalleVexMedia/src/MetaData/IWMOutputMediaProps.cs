/*
 * Extends the media-properties interface with lookups of a stream group name and a connection
 * name. Each lookup fills a caller-supplied StringBuilder.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("96406BD7-2B2B-11d3-B36B-00C04F6108FF")]
    public interface IWMOutputMediaProps : IWMMediaProps
    {
        /// <summary>
        /// These base members are repeated so they keep the first three vtable slots ahead of the
        /// new methods.
        /// </summary>
        new void GetType([Out] out Guid pguidType);

        new void GetMediaType(
            [In] IntPtr pType,
            [Out][In] ref uint pcbType);

        new void SetMediaType(
            [In] ref WM_MEDIA_TYPE pType);

        /// <summary>
        /// The caller sizes the StringBuilder and passes its capacity in pcchName. The native side
        /// writes the characters and updates the count.
        /// </summary>
        void GetStreamGroupName(
            [Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszName,
            [Out][In] ref ushort pcchName);

        void GetConnectionName(
            [Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszName,
            [Out][In] ref ushort pcchName);
    }
}
