/*
 * Declares a COM interface for opening, closing and flushing a media file's metadata. The methods
 * are listed in native vtable order, because COM dispatches by slot.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("96406BD9-2B2B-11d3-B36B-00C04F6108FF")]
    public interface IWMMetadataEditor
    {
        UInt32 Open([In][MarshalAs(UnmanagedType.LPWStr)] string pwszFilename);
        UInt32 Close();
        UInt32 Flush();
    }
}
