/*
 * Creatable COM coclass wrapper for the native player control: it opens media, drives playback,
 * reads spectrum values, sets equaliser gains and exposes position, duration, URL and volume as
 * properties. The ComSourceInterfaces attribute names _DIP3MPInterfaceEvent as the native event
 * source, and implementing _DIP3MPInterfaceEvent_Event lets .NET handlers subscribe to those
 * events through COM connection points. All members are extern InternalCall stubs forwarded by the
 * runtime, so none holds managed logic; strings marshal as BSTR and objects as VARIANT.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("02AAB237-8E24-46CE-BD71-AB4F4DF52E3C"), ComSourceInterfaces("P3MPINTERFACECTRLLib._DIP3MPInterfaceEvent\0\0"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class P3MPInterfaceClass : IP3MPInterface, P3MPInterface, _DIP3MPInterfaceEvent_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
        public virtual extern void close();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        public virtual extern void launchURL([MarshalAs(UnmanagedType.BStr), In] string newVal);
        /// <summary>
        /// Unlike newPlaylist, which writes into a ref VARIANT, newMedia returns its VARIANT result
        /// directly as an object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)][return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object newMedia([MarshalAs(UnmanagedType.BStr), In] string newVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(30)]
        public virtual extern void newPlaylist([MarshalAs(UnmanagedType.BStr)] string newVal, [MarshalAs(UnmanagedType.BStr)] string newURL, [MarshalAs(UnmanagedType.Struct)] ref object pvarList);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f)]
        public virtual extern void openPlayer([MarshalAs(UnmanagedType.BStr)] string newVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x20)]
        public virtual extern void updateList();
        [DispId(0x2c), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Play();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2d)]
        public virtual extern void Pause();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2e)]
        public virtual extern void Stop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x33)]
        public virtual extern void Next();
        [DispId(0x34), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Open([MarshalAs(UnmanagedType.BStr)] string sTitleName);
        [DispId(0x35), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Previous();
        [DispId(0x3e), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SampleSpectrum();
        [DispId(0x42), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int sp_val([In] int idx);
        /// <summary>
        /// The band index is an int and the gain a float; eq_setpreamp below takes only a float,
        /// with no band.
        /// </summary>
        [DispId(0x43), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void eq_setgain([In] int band, [In] float val);
        [DispId(0x44), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void eq_setpreamp([In] float val);
        [DispId(0x4f), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void TenForward();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(80)]
        public virtual extern void TenReverse();
        /// <summary>
        /// URL has only a setter, so C# code can assign it but cannot read it back; Volume below is
        /// likewise write-only.
        /// </summary>
        public virtual extern string URL { [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// CurrentPosition can be both read and assigned, whereas Duration has only a getter; both
        /// use double.
        /// </summary>
        public virtual extern double CurrentPosition { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern double Duration { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern int Volume { [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }
}
