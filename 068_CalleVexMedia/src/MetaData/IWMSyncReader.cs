using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// Windows Media Format SDK synchronous reader. Only the first two slots (Open, Close) are
    /// called; the header interfaces are reached by casting the reader.
    /// </summary>
    [ComImport, Guid("9397F121-7705-4dc9-B049-98B698188414"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWMSyncReader
    {
        [PreserveSig]
        UInt32 Open([In, MarshalAs(UnmanagedType.LPWStr)] string pwszFilename);

        [PreserveSig]
        UInt32 Close();
    }
}
