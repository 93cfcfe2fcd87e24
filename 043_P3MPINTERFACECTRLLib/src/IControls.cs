/*
 * Declares the managed view of a native COM interface identified by its GUID, and each call is
 * forwarded to the native object behind it. Early-bound calls reach the native methods by vtable
 * slot in declaration order, while late-bound IDispatch callers use the DispId numbers, so both
 * the order and the numbers must match the native type library. A failing HRESULT from any method
 * surfaces as a COMException rather than a return code.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// The flags 0x1040 mark the interface as dual and dispatchable.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1040), Guid("7876DC2B-DD2E-48D3-B182-6E261698AADB")]
    public interface IControls
    {
        /// <summary>
        /// The int is the native out value, handed back once the HRESULT has been checked; the name
        /// goes in as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        int isAvailable([In, MarshalAs(UnmanagedType.BStr)] string bstrAvailName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void fastForward();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void fastReverse();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void getAudioLanguageDescription(int index, [MarshalAs(UnmanagedType.BStr)] ref string pVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void getAudioLanguageID(int index, ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void getLanguageName(int index, [MarshalAs(UnmanagedType.BStr)] ref string pVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        void Next();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        void Pause();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        void Play();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        void playItem([MarshalAs(UnmanagedType.Struct)] object varMediaItem);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)]
        void Previous();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(20)]
        void step(int index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)]
        void TenForward();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x18)]
        void TenReverse();
    }
}
