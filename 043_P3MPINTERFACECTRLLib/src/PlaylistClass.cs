/*
 * Creatable COM coclass wrapper for a native playlist: callers append, insert, move and remove
 * items, compare playlists and read or write named info, all forwarded by DispId with BSTR strings
 * and VARIANT items.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("69F34BA8-7ED4-4911-97F4-4B88ADF25441")]
    public class PlaylistClass : IPlaylist, Playlist
    {
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void appendItem([In, MarshalAs(UnmanagedType.Struct)] object varItem);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getItemInfo([MarshalAs(UnmanagedType.BStr), In] string bstrName);
        /// <summary>
        /// insertItem places varItem at lIndex, while appendItem above takes no position.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void insertItem([In] int lIndex, [MarshalAs(UnmanagedType.Struct)] object varItem);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern int isIdentical([MarshalAs(UnmanagedType.Struct), In] object varPlaylist);
        /// <summary>
        /// Unlike the ref-VARIANT lookups of PlaylistArrayClass and IStringCollection, item here
        /// returns the entry at lItem directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)][return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object item([In] int lItem);
        /// <summary>
        /// Both indexes are plain ints; lOldIndex is marked In and lNewIndex has no direction
        /// attribute, which for a by-value int marshals the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern void moveItem([In] int lOldIndex, int lNewIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        public virtual extern void removeItem([MarshalAs(UnmanagedType.Struct), In] object varItem);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setItemInfo([MarshalAs(UnmanagedType.BStr), In] string bstrName, [MarshalAs(UnmanagedType.BStr)] string bstrValue);
    }
}
