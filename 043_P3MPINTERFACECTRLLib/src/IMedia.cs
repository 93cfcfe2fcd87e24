/*
 * Imported dual COM interface that passes strings to the native object as BSTRs and arbitrary
 * values as VARIANTs. Results come back either as return values, unwrapped from the HRESULT, or
 * through ref parameters that the native side fills. A failing HRESULT becomes a COMException.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [ComImport, Guid("24D4E9FC-5097-483B-B0FE-6E3EF28BFF4A"), TypeLibType((short) 0x1040)]
    public interface IMedia
    {
        /// <summary>
        /// Both strings go in as BSTRs, and the count comes back through pVal, overwriting whatever
        /// the caller passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void getAttributeCountByType([MarshalAs(UnmanagedType.BStr)] string nameAtt, [MarshalAs(UnmanagedType.BStr)] string lanAtt, ref int pVal);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
        string getAttributeName([In] int lAIndex);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
        string getItemInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrAName);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        void getItemInfoByAtom(int index, [MarshalAs(UnmanagedType.BStr)] ref string pbszBool);
        /// <summary>
        /// pvarItem is sent in as a VARIANT and replaced by the one the native side writes, so its
        /// starting value is not the result.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        void getItemInfoByType([MarshalAs(UnmanagedType.BStr)] string nameAtt, [MarshalAs(UnmanagedType.BStr)] string lanAtt, int index, [MarshalAs(UnmanagedType.Struct)] ref object pvarItem);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)][return: MarshalAs(UnmanagedType.BStr)]
        string getMarkerName([In] int lMIndex);
        /// <summary>
        /// The double is the native out value; because slot order fixes which native method runs,
        /// inserting a member above this one would send calls to the wrong native entry.
        /// </summary>
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        double getMarkerTime([In] int lMIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        int isIdentical([In, MarshalAs(UnmanagedType.Struct)] object varMedia);
        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall)]
        int isMemberOf([In, MarshalAs(UnmanagedType.Struct)] object varPlaylist);
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall)]
        int isReadOnlyItem([In, MarshalAs(UnmanagedType.BStr)] string bstrAttirbute);
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall)]
        void setItemInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrAttribute, [MarshalAs(UnmanagedType.BStr)] string bstrValue);
    }
}
