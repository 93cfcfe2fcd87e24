/*
 * Declares a COM reader that opens a media source and delivers its samples through a callback.
 * Open registers the IWMReaderCallback and a context pointer. Outputs and the formats available
 * for each output are then enumerated by index, and Start, Stop, Pause and Resume control
 * delivery.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("96406BD6-2B2B-11d3-B36B-00C04F6108FF")]
    public interface IWMReader
    {
        /// <summary>
        /// The context pointer given here is handed back unchanged as pvContext in the callback's
        /// methods.
        /// </summary>
        UInt32 Open(
            [In][MarshalAs(UnmanagedType.LPWStr)] string pwszURL,
            [In][MarshalAs(UnmanagedType.Interface)] IWMReaderCallback pCallback,
            [In] IntPtr pvContext);

        UInt32 Close();

        UInt32 GetOutputCount([Out] out UInt32 pcOutputs);

        UInt32 GetOutputProps(
            [In] uint dwOutputNum,
            [Out][MarshalAs(UnmanagedType.Interface)] out IWMOutputMediaProps ppOutput);

        UInt32 SetOutputProps(
            [In] uint dwOutputNum,
            [In][MarshalAs(UnmanagedType.Interface)] IWMOutputMediaProps pOutput);

        /// <summary>
        /// Format numbers for GetOutputFormat run from zero to one less than the count returned
        /// here.
        /// </summary>
        UInt32 GetOutputFormatCount(
            [In]uint dwOutputNumber,
            [Out]out UInt32 pcFormats);

        UInt32 GetOutputFormat(
            [In]uint dwOutputNumber,
            [In]uint dwFormatNumber,
            [Out][MarshalAs(UnmanagedType.Interface)] out IWMOutputMediaProps ppProps);

        /// <summary>
        /// The cns-prefixed times are in 100-nanosecond units, as in the Windows Media Format SDK.
        /// </summary>
        UInt32 Start(
            [In] UInt64 cnsStart,
            [In]UInt64 cnsDuration,
            [In]float fRate,
            [In]IntPtr pvContext);

        UInt32 Stop();
        UInt32 Pause();
        UInt32 Resume();

    }
}
