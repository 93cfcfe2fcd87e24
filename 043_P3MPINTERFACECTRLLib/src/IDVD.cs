/*
 * Declares another imported dual COM interface whose calls reach the native object by vtable order
 * or DispId, with any failing HRESULT raised as a COMException.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [ComImport, Guid("039B7DF6-3103-48F0-BD6F-24291BC7E637"), TypeLibType((short) 0x1040)]
    public interface IDVD
    {
        /// <summary>
        /// The answer comes back through pVal rather than as a return value, so the caller must
        /// pass a variable that the native side overwrites.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void isAvailable([MarshalAs(UnmanagedType.BStr)] string bstrAvail, ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void back();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void resume();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void titleMenu();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void topMenu();
    }
}
