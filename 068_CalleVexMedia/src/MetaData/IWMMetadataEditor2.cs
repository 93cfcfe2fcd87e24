/*
 * Extends the metadata editor with OpenEx, which opens a file with caller-chosen access and
 * share-mode flags.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("203CFFE3-2E18-4fdf-B59D-6E71530534CF")]
    public interface IWMMetadataEditor2: IWMMetadataEditor
    {
        /// <summary>
        /// The inherited methods are declared again with new because a ComImport interface does not
        /// inherit its base's vtable slots. They must come first, in base order.
        /// </summary>
        new void Open([In][MarshalAs(UnmanagedType.LPWStr)] string pwszFilename);
        new void Close();
        new void Flush();

        UInt32 OpenEx(
            [In][MarshalAs(UnmanagedType.LPWStr)] string pwszFilename,
            [In]UInt32 dwDesiredAccess,
            [In]UInt32 dwShareMode);

    }
}
