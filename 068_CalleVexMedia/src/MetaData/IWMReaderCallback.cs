/*
 * Extends the status callback with OnSample, through which the reader hands over each sample along
 * with its output number, time, duration and flags.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("96406BD8-2B2B-11d3-B36B-00C04F6108FF")]
    public interface IWMReaderCallback : IWMStatusCallback
    {
        /// <summary>
        /// OnStatus is repeated so it keeps the first vtable slot ahead of OnSample.
        /// </summary>
        new void OnStatus(
            [In]WMT_STATUS Status,
            [In]IntPtr hr,
            [In]WMT_ATTR_DATATYPE dwType,
            [In]IntPtr pValue,
            [In]IntPtr pvContext);

        /// <summary>
        /// PreserveSig makes the returned UInt32 the HRESULT seen by the native caller. An
        /// exception thrown here is not turned into an error code.
        /// </summary>
        [PreserveSig]
        UInt32 OnSample(
            [In]uint dwOutputNum,
            [In]UInt64 cnsSampleTime,
            [In]UInt64 cnsSampleDuration,
            [In]UInt32 dwFlags,
            [In][MarshalAs(UnmanagedType.Interface)] INSSBuffer pSample,
            [In]IntPtr pvContext);

    }
}
