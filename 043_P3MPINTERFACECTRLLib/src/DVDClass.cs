/*
 * Declares a creatable COM class whose five DVD navigation calls are implemented by the runtime
 * and dispatched by the listed dispatch IDs; isAvailable reports its answer through a by-reference
 * int that is marshaled both in and back out.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), Guid("37F08BCE-C7B2-48E8-88B0-666BC1C58C36"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class DVDClass : IDVD, DVD
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void back();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void isAvailable([MarshalAs(UnmanagedType.BStr)] string bstrAvail, [In, Out] ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void resume();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void titleMenu();
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void topMenu();
    }
}
