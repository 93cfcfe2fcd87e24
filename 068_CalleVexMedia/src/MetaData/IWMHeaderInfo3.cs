/*
 * Declares the COM interface for reading, adding and deleting a Windows Media file's header
 * attributes, including language-specific ones. The runtime binds these methods by vtable
 * position, so placeholder methods fill the inherited and unused slots and put each declared
 * method at its native offset. PreserveSig makes every real method return its HRESULT as a UInt32,
 * so a failure comes back as a code instead of an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// Windows Media Format SDK header interface with language-aware attributes. Slots are bound
    /// by position: the gaps stand for the IWMHeaderInfo and IWMHeaderInfo2 methods (14 slots),
    /// GetVersion and ModifyAttribute, which are not called.
    /// </summary>
    [ComImport, Guid("15CC68E3-27CC-4ecd-B222-3F5D02D80BD5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWMHeaderInfo3
    {
        /// <summary>
        /// By the interop naming convention, the suffix gives the number of slots this placeholder
        /// reserves before GetAttributeCountEx. Removing or reordering any declaration here shifts
        /// every later call onto the wrong native method.
        /// </summary>
        void _VtblGap1_15();

        [PreserveSig]
        UInt32 GetAttributeCountEx([In] ushort wStreamNum, out ushort pcAttributes);

        [PreserveSig]
        UInt32 GetAttributeIndices(
            [In] ushort wStreamNum,
            [In, MarshalAs(UnmanagedType.LPWStr)] string pwszName,
            [In, Out] ref ushort pwLangIndex,
            [Out, MarshalAs(UnmanagedType.LPArray)] ushort[] pwIndices,
            [In, Out] ref ushort pwCount);

        [PreserveSig]
        UInt32 GetAttributeByIndexEx(
            [In] ushort wStreamNum,
            [In] ushort wIndex,
            [Out, MarshalAs(UnmanagedType.LPWStr)] string pwszName,
            [In, Out] ref ushort pwNameLen,
            out WMT_ATTR_DATATYPE pType,
            out ushort pwLangIndex,
            [Out, MarshalAs(UnmanagedType.LPArray)] byte[] pValue,
            [In, Out] ref uint pdwDataLength);

        void _VtblGap2_1();

        [PreserveSig]
        UInt32 AddAttribute(
            [In] ushort wStreamNum,
            [In, MarshalAs(UnmanagedType.LPWStr)] string pszName,
            out ushort pwIndex,
            [In] WMT_ATTR_DATATYPE Type,
            [In] ushort wLangIndex,
            [In, MarshalAs(UnmanagedType.LPArray)] byte[] pValue,
            [In] uint dwLength);

        [PreserveSig]
        UInt32 DeleteAttribute([In] ushort wStreamNum, [In] ushort wIndex);
    }
}
