/*
 * Declares a one-method dual COM interface for reading strings by index; item writes the entry at
 * index into the ref VARIANT pvarString.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("E5B630A9-C1E3-42F3-B58B-9AFA3662C010"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IStringCollection
    {
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void item(int index, [MarshalAs(UnmanagedType.Struct)] ref object pvarString);
    }
}
