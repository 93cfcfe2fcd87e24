/*
 * Imported COM interface that mixes methods carrying DispIds with four properties that carry none.
 * Early-bound calls use vtable slots in declaration order, methods first and properties after, so
 * inserting, removing or reordering any member shifts every later slot and routes calls to the
 * wrong native entry. Values cross as BSTR strings, VARIANT objects, 32-bit ints, doubles and
 * 4-byte floats, and failing HRESULTs become COMException.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [ComImport, Guid("777421F7-878B-426E-B7F7-593CBE6B543D"), TypeLibType((short) 0x1040)]
    public interface IP3MPInterface
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
        void close();
        [DispId(0x1c), MethodImpl(MethodImplOptions.InternalCall)]
        void launchURL([In, MarshalAs(UnmanagedType.BStr)] string newVal);
        /// <summary>
        /// The returned VARIANT becomes a .NET object, and a returned interface pointer arrives as
        /// a COM wrapper to cast.
        /// </summary>
        [DispId(0x1d), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object newMedia([In, MarshalAs(UnmanagedType.BStr)] string newVal);
        /// <summary>
        /// Two BSTRs go in; the native side writes the result VARIANT into pvarList.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(30)]
        void newPlaylist([MarshalAs(UnmanagedType.BStr)] string newVal, [MarshalAs(UnmanagedType.BStr)] string newURL, [MarshalAs(UnmanagedType.Struct)] ref object pvarList);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f)]
        void openPlayer([MarshalAs(UnmanagedType.BStr)] string newVal);
        [DispId(0x20), MethodImpl(MethodImplOptions.InternalCall)]
        void updateList();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2c)]
        void Play();
        [DispId(0x2d), MethodImpl(MethodImplOptions.InternalCall)]
        void Pause();
        [DispId(0x2e), MethodImpl(MethodImplOptions.InternalCall)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x33)]
        void Next();
        [DispId(0x34), MethodImpl(MethodImplOptions.InternalCall)]
        void Open([MarshalAs(UnmanagedType.BStr)] string sTitleName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x35)]
        void Previous();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3e)]
        void SampleSpectrum();
        /// <summary>
        /// The int is the native out value for the given index, and no range check happens on the
        /// managed side.
        /// </summary>
        [DispId(0x42), MethodImpl(MethodImplOptions.InternalCall)]
        int sp_val([In] int idx);
        /// <summary>
        /// val is marshalled as a 4-byte float, so a caller holding a double must narrow it;
        /// 3.14159265, for example, arrives as about 3.1415927.
        /// </summary>
        [DispId(0x43), MethodImpl(MethodImplOptions.InternalCall)]
        void eq_setgain([In] int band, [In] float val);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x44)]
        void eq_setpreamp([In] float val);
        [DispId(0x4f), MethodImpl(MethodImplOptions.InternalCall)]
        void TenForward();
        [DispId(80), MethodImpl(MethodImplOptions.InternalCall)]
        void TenReverse();
        /// <summary>
        /// The properties the players use (URL to open, position and length in seconds, volume
        /// 0..100). Their numbers in the player's type library are not known here, so they carry no
        /// DispId and follow the methods.
        /// </summary>
        string URL { [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Each read calls the native getter and each write calls the native setter, so two reads
        /// in a row are two separate native calls and may return different values.
        /// </summary>
        double CurrentPosition { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        double Duration { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Like URL, Volume has no getter here, so its current value cannot be read back through
        /// this interface.
        /// </summary>
        int Volume { [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }
}
