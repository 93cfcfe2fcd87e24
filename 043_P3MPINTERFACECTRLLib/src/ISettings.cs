/*
 * Declares the dual COM settings interface whose methods check, query, request and set named modes
 * and rights on the native object, with names passed as BSTRs.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("3A60359D-0EB2-4437-AD15-A08BEE794C14"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ISettings
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        int isAvailable([MarshalAs(UnmanagedType.BStr), In] string bstrAvailName);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        int getMode([MarshalAs(UnmanagedType.BStr), In] string bstrMode);
        /// <summary>
        /// Its result arrives in pVal by reference, unlike isAvailable and getMode, which return an
        /// int directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        void requestMediaAccessRights([MarshalAs(UnmanagedType.BStr)] string access, ref int pVal);
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        void setMode([MarshalAs(UnmanagedType.BStr), In] string bstrMode, int bState);
    }
}
