/*
 * Wraps a COM class, created from its Guid, that finds, creates, imports, removes and flags
 * playlists. Lookups and creation hand back their results through ref VARIANT arguments rather
 * than return values. Playlists also travel as VARIANTs, so an object returned by getByName can be
 * passed straight into remove or isDeleted.
 */
namespace P3MPINTERFACECTRLLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [Guid("5B2F6A77-8A7E-4AA7-B6D7-FAC7657F58BD")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class playlistCollectionClass : IPlaylistCollection, playlistCollection {
        
        /// <summary>
        /// The COM object writes the result into the ref VARIANT, replacing the variable's earlier
        /// contents. The caller then casts the result to the array type it expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void getAll([MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylistArray);
        
        /// <summary>
        /// bstrName goes in as a BSTR. The matches come back through the ref VARIANT, as they do in
        /// getAll.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void getByName([MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylistArray);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void importPlaylist([MarshalAs(UnmanagedType.Struct)] object varPlaylist, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        
        /// <summary>
        /// The deleted state comes back through the ref int, not as a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void isDeleted([MarshalAs(UnmanagedType.Struct)] object varPlaylist, ref int pVal);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void newPlaylist([MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void remove([MarshalAs(UnmanagedType.Struct)] object varPlaylist);
        
        /// <summary>
        /// bstrTrue is passed as a string rather than a bool, and the COM object decides which
        /// values it accepts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void setDeleted([MarshalAs(UnmanagedType.Struct)] object varMedia, [MarshalAs(UnmanagedType.BStr)] string bstrTrue);
    }
}
