/*
 * Holds metadata for one target path, with items added under a format code either as a VARIANT
 * through AddItem or as a SAFEARRAY through AddItemBinary. The raw set is exposed through
 * IMetaData as an IUnknown pointer, and Dispose uses DispId 100 as in IJob.
 */
namespace DevFileServiceLib
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("B9786CB9-5D8A-4399-B794-099FD387D7C0"), TypeLibType((short) 0x10c0)]
    public interface IMetaDataSet
    {
        [DispId(1)]
        int Count { [DispId(1)]get; }
        [DispId(2)]
        string target { [return: MarshalAs(UnmanagedType.BStr)][DispId(2)]get; }
        [DispId(3)]
        object IMetaData { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(3)]get; }
        [DispId(4)]
        void AddItem([MarshalAs(UnmanagedType.BStr), In] string formatCode, [MarshalAs(UnmanagedType.Struct), In] object data);
        [DispId(5)]
        void AddItemBinary([MarshalAs(UnmanagedType.BStr), In] string formatCode, [In] ref Array data);
        [DispId(100)]
        void Dispose();
    }
}
