/*
 * Declares the Windows Media header-info COM interface for interop: attributes read by index or by
 * name and written by name, plus markers and scripts, each with a count, a get by index, an add
 * and a remove. With ComImport the runtime calls members by their position in the vtable, so
 * reordering or inserting a member would send calls to the wrong native method. None is marked
 * PreserveSig, so a failing HRESULT is thrown as a COMException.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CalleVex.Media.MetaData
{
    [ComImport, Guid("96406BDA-2B2B-11d3-B36B-00C04F6108FF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWMHeaderInfo
    {
                void GetAttributeCount(
                [In] 
                    ushort wStreamNum, 
                out 
                    ushort pcAttributes);

                /// <summary>
                /// pValue is a raw pointer that the caller owns, and pcbLength carries the buffer
                /// size in and the byte count out. pwszName is marshaled as a writable buffer, so
                /// the StringBuilder's capacity must cover the length passed in pcchNameLen.
                /// </summary>
                void GetAttributeByIndex(
                [In] 
                    ushort wIndex, 
                [In, Out] 
                    ref ushort pwStreamNum, 
                [Out, MarshalAs(UnmanagedType.LPWStr)]
                    StringBuilder pwszName, 
                [In, Out] 
                    ref ushort pcchNameLen,
                out 
                    WMT_ATTR_DATATYPE pType, 
                IntPtr pValue, 
                [In, Out] 
                    ref ushort pcbLength);

                /// <summary>
                /// Unlike GetAttributeByIndex, the value is returned into a managed byte array.
                /// pcbLength must give the array's size on entry and gets back the attribute's
                /// length.
                /// </summary>
                UInt32 GetAttributeByName(
                [In, Out] 
                    ref ushort pwStreamNum,
                [In, MarshalAs(UnmanagedType.LPWStr)]
                    string pszName, 
                out 
                    WMT_ATTR_DATATYPE pType,
                [Out, MarshalAs(UnmanagedType.LPArray)] 
                    byte[] pValue, 
                [In, Out] 
                    ref ushort pcbLength);
        
                /// <summary>
                /// The value is passed as a raw pointer to cbLength bytes, read as the given data
                /// type; the caller keeps that memory alive during the call.
                /// </summary>
                void SetAttribute(
                [In] 
                    ushort wStreamNum,
                [In, MarshalAs(UnmanagedType.LPWStr)] 
                    string pszName,
                [In] 
                    WMT_ATTR_DATATYPE type, 
                IntPtr pValue,
                [In] 
                    ushort cbLength);
        
                void GetMarkerCount(
                out 
                    ushort pcMarkers);
        
                /// <summary>
                /// As with names elsewhere here, the StringBuilder must have at least
                /// pcchMarkerNameLen capacity, since the native side writes into it.
                /// </summary>
                void GetMarker(
                [In] 
                    ushort wIndex,
                [Out, MarshalAs(UnmanagedType.LPWStr)]
                    StringBuilder pwszMarkerName,
                [In, Out] 
                    ref ushort pcchMarkerNameLen, 
                out 
                    ulong pcnsMarkerTime);
        
                void AddMarker(
                [In, MarshalAs(UnmanagedType.LPWStr)] 
                    string pwszMarkerName,
                [In] 
                    ulong cnsMarkerTime);
                void RemoveMarker(
                [In] 
                    ushort wIndex);
        
                void GetScriptCount(
                out 
                    ushort pcScripts);
        
                void GetScript(
                [In] 
                    ushort wIndex,
                [Out, MarshalAs(UnmanagedType.LPWStr)]
                    StringBuilder pwszType, 
                [In, Out] 
                    ref ushort pcchTypeLen,
                [Out, MarshalAs(UnmanagedType.LPWStr)]
                    StringBuilder pwszCommand, 
                [In, Out] 
                    ref ushort pcchCommandLen,
                out 
                    ulong pcnsScriptTime);
        
                void AddScript(
                [In, MarshalAs(UnmanagedType.LPWStr)] 
                    string pwszType,
                [In, MarshalAs(UnmanagedType.LPWStr)] 
                    string pwszCommand,
                [In] 
                    ulong cnsScriptTime);
                void RemoveScript(
                [In] ushort wIndex);
    }
}
