/*
 * Gives .NET code a COM view of a native object that describes a store item and the contents it
 * holds. Each method returns its value through an out or ref parameter, strings cross as BSTR, and
 * the runtime's interop layer supplies the bodies. Callers read the count, then query each
 * content's ID and price by index; the other getters describe the item itself.
 */
namespace StorePluginLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Because the interface is dual, calls can go through the native vtable, so the declared
    /// method order must match it; reordering members would call the wrong native methods.
    /// </summary>
    [ComImport, Guid("EF445AD6-7543-4CA1-932B-CF69655FFF3F"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IContentContainer
    {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT from any of these calls is raised as an exception
        /// rather than returned.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetContentCount(out int pcContent);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetContentID([In] int idxContent, [MarshalAs(UnmanagedType.BStr)] out string pContentID);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetContentPrice(int idxContent, [MarshalAs(UnmanagedType.BStr)] out string pbstrPrice);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetID([MarshalAs(UnmanagedType.BStr)] out string pbstrContentID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void GetPrice([MarshalAs(UnmanagedType.BStr)] ref string pbstrPrice);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetType([MarshalAs(UnmanagedType.BStr)] out string pbstrType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void GetBillingWay([MarshalAs(UnmanagedType.BStr)] out string pbstrBillingWay);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        void GetIsDrm([MarshalAs(UnmanagedType.BStr)] out string pbstrIsDrm);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetDrmFileType([MarshalAs(UnmanagedType.BStr)] out string pbstrDrmFileType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        void GetIsAlbum(out int pIsAlbum);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetIsSavebox([MarshalAs(UnmanagedType.BStr)] out string pIsSavebox);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetIsNonDrmPackage(out int pIsNonDrmPack);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetContentType(out int pContentType);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetContentResolution([MarshalAs(UnmanagedType.BStr)] out string pResolution);
    }
}
