/*
 * Describes a dual COM interface that looks up closed-caption entries by index: the language ID
 * comes back through a by-reference int, and the language and style names come back through
 * by-reference strings marshaled as BSTRs.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("382BE372-D636-451D-8FA8-54C51569AD88")]
    public interface IClosedCaption
    {
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        void getSAMILangID(int index, ref int plLCID);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        void getSAMILangName(int index, [MarshalAs(UnmanagedType.BStr)] ref string pVal);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void getSAMIStyleName(int index, [MarshalAs(UnmanagedType.BStr)] ref string pVal);
    }
}
