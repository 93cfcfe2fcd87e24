/*
 * Declares the dual COM interface, bound to the native playlist collection by its Guid, through
 * which .NET code calls that collection; each method is dispatched by its DispId, strings cross as
 * BSTR and playlists as VARIANTs.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("A0F36689-35EA-4B9B-8B16-2236B0581557"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IPlaylistCollection
    {
        /// <summary>
        /// getAll has no return value; the playlist array it yields is written into the ref
        /// VARIANT, so pass a variable and read it after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void getAll([MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylistArray);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void getByName([MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylistArray);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void importPlaylist([MarshalAs(UnmanagedType.Struct)] object varPlaylist, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void isDeleted([MarshalAs(UnmanagedType.Struct)] object varPlaylist, ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void newPlaylist([MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.Struct)] ref object pvarPlaylist);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void remove([MarshalAs(UnmanagedType.Struct)] object varPlaylist);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void setDeleted([MarshalAs(UnmanagedType.Struct)] object varMedia, [MarshalAs(UnmanagedType.BStr)] string bstrTrue);
    }
}
