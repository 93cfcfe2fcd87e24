/*
 * Creatable COM coclass wrapper for a native media collection: callers add items, fetch groups
 * filtered by album, author, genre, name or any attribute, and mark or remove entries. Each extern
 * InternalCall is forwarded by the runtime to the native object by DispId, with strings as BSTR
 * and media, playlists and collections as VARIANTs. None of the methods returns a value, so each
 * result is written into its ref argument.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("7AA18156-1945-45AF-9AC6-F1A9787ACE06"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class MediaCollectionClass : IMediaCollection, MediaCollection
    {
        /// <summary>
        /// The media result for newVal is written into pvarMedia; read that variable after the
        /// call.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add([MarshalAs(UnmanagedType.BStr)] string newVal, [MarshalAs(UnmanagedType.Struct)] ref object pvarMedia);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void getAll([MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        /// <summary>
        /// Takes an attribute name and a media string and writes the resulting collection into
        /// pvarString.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void getAttributeStringCollection([MarshalAs(UnmanagedType.BStr)] string bstrAtt, [MarshalAs(UnmanagedType.BStr)] string bstrMedia, [MarshalAs(UnmanagedType.Struct)] ref object pvarString);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void getByAlbum([MarshalAs(UnmanagedType.BStr)] string bstrAlbum, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        /// <summary>
        /// getByAlbum, getByAuthor, getByGenre and getByName share one shape, a single filter
        /// string in and a result VARIANT out; getByAttribute takes the attribute name as well as
        /// its value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void getByAttribute([MarshalAs(UnmanagedType.BStr)] string bstrAtt, [MarshalAs(UnmanagedType.BStr)] string bstrVal, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void getByAuthor([MarshalAs(UnmanagedType.BStr)] string bstrAuthor, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        public virtual extern void getByGenre([MarshalAs(UnmanagedType.BStr)] string bstrGenre, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void getByName([MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern void getMediaAtom([MarshalAs(UnmanagedType.BStr)] string bstrAlbum, ref int pVal);
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void isDeleted([MarshalAs(UnmanagedType.Struct)] object varMedia, ref int pVal);
        /// <summary>
        /// Unlike the other methods, remove takes an extra int newVal alongside the media VARIANT
        /// and writes nothing back through its arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        public virtual extern void remove([MarshalAs(UnmanagedType.Struct)] object varMedia, int newVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        public virtual extern void setDeleted([MarshalAs(UnmanagedType.Struct)] object varPlaylist, [MarshalAs(UnmanagedType.BStr)] string bstrTrue);
    }
}
