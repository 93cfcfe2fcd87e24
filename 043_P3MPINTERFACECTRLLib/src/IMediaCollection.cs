/*
 * Imported COM interface in which most lookups return their result through a ref object parameter
 * rather than a return value. The caller passes a variable, the native object writes a VARIANT
 * into it, and the marshaller converts that back to a .NET object, turning an interface pointer
 * into a COM wrapper. Strings are exchanged as BSTRs, and any failing HRESULT is raised as a
 * COMException.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [ComImport, TypeLibType((short) 0x1040), Guid("B1CE34CE-DFA2-4A5E-A99A-5FDEF5021994")]
    public interface IMediaCollection
    {
        /// <summary>
        /// newVal goes in as a BSTR; pvarMedia returns the VARIANT the native side produces, and a
        /// null passed in is sent as an empty variant.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void add([MarshalAs(UnmanagedType.BStr)] string newVal, [MarshalAs(UnmanagedType.Struct)] ref object pvarMedia);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void getAll([MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void getAttributeStringCollection([MarshalAs(UnmanagedType.BStr)] string bstrAtt, [MarshalAs(UnmanagedType.BStr)] string bstrMedia, [MarshalAs(UnmanagedType.Struct)] ref object pvarString);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void getByAlbum([MarshalAs(UnmanagedType.BStr)] string bstrAlbum, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void getByAttribute([MarshalAs(UnmanagedType.BStr)] string bstrAtt, [MarshalAs(UnmanagedType.BStr)] string bstrVal, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void getByAuthor([MarshalAs(UnmanagedType.BStr)] string bstrAuthor, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        void getByGenre([MarshalAs(UnmanagedType.BStr)] string bstrGenre, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void getByName([MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void getMediaAtom([MarshalAs(UnmanagedType.BStr)] string bstrAlbum, ref int pVal);
        /// <summary>
        /// varMedia is passed by value as a VARIANT; only pVal carries the answer back.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        void isDeleted([MarshalAs(UnmanagedType.Struct)] object varMedia, ref int pVal);
        /// <summary>
        /// newVal is a plain 32-bit int passed by value, so whatever value is given reaches the
        /// native side unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void remove([MarshalAs(UnmanagedType.Struct)] object varMedia, int newVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void setDeleted([MarshalAs(UnmanagedType.Struct)] object varPlaylist, [MarshalAs(UnmanagedType.BStr)] string bstrTrue);
    }
}
