/*
 * Creatable COM coclass wrapper for a native playlist array whose only member, item, writes the
 * playlist at index into the ref VARIANT pvarPlaylist.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("841643D5-D102-4B24-917C-0CAF6D9DFBF1"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class PlaylistArrayClass : IPlaylistArray, PlaylistArray
    {
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void item(int index, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
    }
}
