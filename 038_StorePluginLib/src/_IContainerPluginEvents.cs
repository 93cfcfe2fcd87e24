/*
 * Declares a dispatch-only event interface; the native plugin calls DispId 1 to report fetched
 * content information as one BSTR string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace StorePluginLib
{
    [ComImport, Guid("52EFADBA-C292-44DB-B1C5-487292EE6FCD"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IContainerPluginEvents
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetContentInfoCompleted([MarshalAs(UnmanagedType.BStr)] string resultData);
    }
}
