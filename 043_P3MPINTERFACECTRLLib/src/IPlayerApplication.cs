/*
 * Imported dual COM interface with two parameterless methods, each forwarded to the native object
 * by vtable slot or DispId; a failing HRESULT throws COMException.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [ComImport, TypeLibType((short) 0x1040), Guid("1BD69F2F-96B4-41B3-ACCF-C46ED55E3A58")]
    public interface IPlayerApplication
    {
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void switchToControl();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void switchToPlayerApplication();
    }
}
