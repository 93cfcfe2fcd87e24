/*
 * Declares COM interop contracts for reporting file progress: IProgress exposes a handle with
 * total and current counts, IFileProgress adds source and destination paths plus Cancel, Stop and
 * Quiet, and _ICommandAgentEvents delivers an IFileProgress through its single callback. The
 * delegate mirrors that callback so managed handlers can subscribe. Every member is
 * runtime-implemented and forwards to the COM object.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CmdAgentLib
{
    [Guid("87DEF3D7-8E55-42D3-BDA5-0138AF1461F1")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IFileProgress : IProgress
    {
        /// <summary>
        /// Handle, Total and Current repeat IProgress with matching DispIds because a COM import
        /// interface does not inherit its base's vtable slots, so base members must come first
        /// here.
        /// </summary>
        [DispId(1)]
        uint Handle { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }

        [DispId(2)]
        long Total { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(3)]
        long Current { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// Each string is returned as a BSTR and converted to a managed string by the marshaller.
        /// </summary>
        [DispId(4)]
        string SourceFullPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(5)]
        string SourceNamePart { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(6)]
        string DestFullPath { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(7)]
        string DestNamePart { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Cancel();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void Stop();

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Quiet();
    }
    
    [Guid("87DEF3D7-8E55-42D3-BDA5-0138AF1461F0")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IProgress
    {
        [DispId(1)]
        uint Handle { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }

        [DispId(2)]
        long Total { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(3)]
        long Current { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// Being dispatch-only, this interface receives callbacks through IDispatch::Invoke, so the
    /// DispId selects the method rather than declaration order.
    /// </summary>
    [Guid("5CABB702-F325-4781-BEBD-B84F8EFB44A9")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    [DefaultMember("FileProgressChanged")]
    public interface _ICommandAgentEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
        void FileProgressChanged([In][MarshalAs(UnmanagedType.Interface)] IFileProgress progress);
    }
    
    /// <summary>
    /// Kept out of COM export; it serves only managed subscribers.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICommandAgentEvents_FileProgressChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] IFileProgress progress);
}
