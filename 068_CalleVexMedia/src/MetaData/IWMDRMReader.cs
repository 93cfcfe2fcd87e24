/*
 * Declares the Windows Media DRM reader COM interface for interop: license acquisition,
 * individualization, the cancel and monitor calls for both, and reading and writing named DRM
 * properties as typed byte arrays. With ComImport, the runtime calls the members by their position
 * in the vtable, so they must keep this order. None is marked PreserveSig, so a failing HRESULT is
 * thrown as a COMException.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    [Guid("d2827540-3ee7-432c-b14c-dc17f085d3b3"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    ComImport]
    public interface IWMDRMReader
    {       
        UInt32 AcquireLicense(
	                            [In]
                                UInt32 dwFlags);
        UInt32 CancelIndividualization();
        UInt32 CancelLicenseAcquisition();
        UInt32 CancelMonitorLicenseAcquisition();
        /// <summary>
        /// pValue must be sized by the caller beforehand; pcbLength passes in
        /// the buffer size and reports the length.
        /// </summary>
        UInt32 GetDRMProperty(
	                                [In, MarshalAs (UnmanagedType.LPWStr)]
                                    string pwstrName,
	                                out WMT_ATTR_DATATYPE pdwType,
	                                [Out, MarshalAs(UnmanagedType.LPArray)] 
                                    byte[] pValue,
	                                ref System.UInt16 pcbLength);
        UInt32 Individualize(
                                [In]
                                    UInt32 dwFlags);
        UInt32 MonitorLicenseAcquisition();
        /// <summary>
        /// The write side of GetDRMProperty: cbLength passes the number of bytes in pValue next to
        /// the array.
        /// </summary>
        UInt32 SetDRMProperty(
                                [In, MarshalAs(UnmanagedType.LPWStr)]
                                    string pwstrName,
                                [In]
                                    WMT_ATTR_DATATYPE dwType,
                                [In, MarshalAs(UnmanagedType.LPArray)] 
                                    byte[] pValue,
                                [In]
                                    UInt16 cbLength);
    }
}
