/*
 * Declares the COM callback for status events. dwType says how to read the value at pValue, and
 * pvContext returns the caller's context pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("6d7cdc70-9888-11d3-8edc-00c04f6109cf")]
    public interface IWMStatusCallback
    {
        void OnStatus(
            [In]WMT_STATUS Status,
            [In]IntPtr hr,
            [In]WMT_ATTR_DATATYPE dwType,
            [In]IntPtr pValue,
            [In]IntPtr pvContext);

    }
}
