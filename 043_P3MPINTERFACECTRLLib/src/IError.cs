/*
 * Imported COM interface whose calls reach the native object by vtable slot or DispId.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [ComImport, TypeLibType((short) 0x1040), Guid("E0778C77-10E3-4AB3-9077-FE845DE401B4")]
    public interface IError
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void clearErrorQueue();
        /// <summary>
        /// The returned VARIANT is converted to a .NET object, so an interface pointer arrives as a
        /// COM wrapper the caller must cast.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object item([In] int lErrorIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void webHelp();
    }
}
