/*
 * Imported COM interface that passes items as VARIANTs and name and value strings as BSTRs;
 * results come back as return values unwrapped from the HRESULT.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [ComImport, TypeLibType((short) 0x1040), Guid("2194682F-ACB0-45CE-B900-3FCD2D13BFB5")]
    public interface IPlaylist
    {
        /// <summary>
        /// varItem is wrapped in a VARIANT, so the same slot accepts a string, a number or a COM
        /// object wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void appendItem([In, MarshalAs(UnmanagedType.Struct)] object varItem);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)][return: MarshalAs(UnmanagedType.BStr)]
        string getItemInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        /// <summary>
        /// lIndex goes by value beside the VARIANT item, and the managed side checks no range, so
        /// an out-of-range index can only be reported as a failing HRESULT surfacing as
        /// COMException.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        void insertItem([In] int lIndex, [MarshalAs(UnmanagedType.Struct)] object varItem);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        int isIdentical([In, MarshalAs(UnmanagedType.Struct)] object varPlaylist);
        /// <summary>
        /// The returned VARIANT is converted to a .NET object that callers cast to the interface
        /// they expect.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object item([In] int lItem);
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        void moveItem([In] int lOldIndex, int lNewIndex);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        void removeItem([In, MarshalAs(UnmanagedType.Struct)] object varItem);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void setItemInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.BStr)] string bstrValue);
    }
}
