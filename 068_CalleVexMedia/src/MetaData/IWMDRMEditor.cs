/*
 * Declares for COM interop a single DRM property query on a Windows Media object. A named property
 * comes back as a data type, a byte array and a length that is only passed out.
 */
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    [Guid("FF130EBC-A6C3-42A6-B401-C3382C3E08B3"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    ComImport]
    public interface IWMDRMEditor
    {
        uint GetDRMProperty(
                                    [In, MarshalAs(UnmanagedType.LPWStr)] 
                                    string pwstrName,
                                    out WMT_ATTR_DATATYPE pdwType,
                                    [Out, MarshalAs(UnmanagedType.LPArray)] 
                                    byte[] pValue,
                                    out ushort pcbLength);
    }
}
