/*
 * Imported COM interface with one method: the index goes in by value, and the native object writes
 * a VARIANT into pvarPlaylist, which comes back converted to a .NET object.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [ComImport, Guid("46902815-1008-40C8-BA07-4F3D2276E6D2"), TypeLibType((short) 0x1040)]
    public interface IPlaylistArray
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void item(int index, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
    }
}
