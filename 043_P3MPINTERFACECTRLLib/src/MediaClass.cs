/*
 * Creatable COM coclass wrapper, bound to the native component by its Guid, through which .NET
 * reads and writes the attributes and markers of a media item. ClassInterfaceType.None means it
 * exposes only the interfaces it lists. Every member is an extern InternalCall, so the runtime
 * forwards each call through COM to the native object, marshalling strings as BSTR and object
 * arguments as VARIANT, with the DispId selecting the dispatched method.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("11921BE2-A0A6-4532-B708-76537C9BB86D"), ClassInterface(ClassInterfaceType.None)]
    public class MediaClass : IMedia, Media
    {
        /// <summary>
        /// The count is delivered in the ref int pVal rather than returned, so pass a variable and
        /// read it afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        public virtual extern void getAttributeCountByType([MarshalAs(UnmanagedType.BStr)] string nameAtt, [MarshalAs(UnmanagedType.BStr)] string lanAtt, ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getAttributeName([In] int lAIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getItemInfo([MarshalAs(UnmanagedType.BStr), In] string bstrAName);
        /// <summary>
        /// The string result comes back through the ref BSTR pbszBool instead of a return value.
        /// </summary>
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void getItemInfoByAtom(int index, [MarshalAs(UnmanagedType.BStr)] ref string pbszBool);
        /// <summary>
        /// Takes the same nameAtt and lanAtt pair as getAttributeCountByType plus an index; the
        /// item found is written into pvarItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void getItemInfoByType([MarshalAs(UnmanagedType.BStr)] string nameAtt, [MarshalAs(UnmanagedType.BStr)] string lanAtt, int index, [MarshalAs(UnmanagedType.Struct)] ref object pvarItem);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getMarkerName([In] int lMIndex);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern double getMarkerTime([In] int lMIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        public virtual extern int isIdentical([MarshalAs(UnmanagedType.Struct), In] object varMedia);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)]
        public virtual extern int isMemberOf([In, MarshalAs(UnmanagedType.Struct)] object varPlaylist);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(20)]
        public virtual extern int isReadOnlyItem([MarshalAs(UnmanagedType.BStr), In] string bstrAttirbute);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)]
        public virtual extern void setItemInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrAttribute, [MarshalAs(UnmanagedType.BStr)] string bstrValue);
    }
}
