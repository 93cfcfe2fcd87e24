/*
 * Declares the Windows Media buffer COM interface for interop, giving access to a native buffer's
 * pointer, its current length and its maximum length; the members must stay in the native vtable
 * order.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    [Guid("E1CD3524-03D7-11d2-9EED-006097D2D7CF"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    ComImport]
    public interface INSSBuffer
    {
        void GetLength(out uint pdwLength);
        void SetLength([In] uint dwLength);
        void GetMaxLength(out uint pdwLength);
        void GetBuffer(out System.IntPtr ppdwBuffer);
        void GetBufferAndLength(out System.IntPtr ppdwBuffer, out UInt32 pdwLength);
    }
}
