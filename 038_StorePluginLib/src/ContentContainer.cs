namespace StorePluginLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dispatch-only view of a content container, the type that Buy, Download and GetContentInfo
    /// take: the plugin reads it by DispId, so a managed container (the shop's own) implements only
    /// these getters, with the DispIds of IContentContainer.
    /// </summary>
    [Guid("EF445AD6-7543-4CA1-932B-CF69655FFF3F"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ContentContainer
    {
        [DispId(1)]
        void GetContentCount(out int pcContent);
        [DispId(2)]
        void GetContentID([In] int idxContent, [MarshalAs(UnmanagedType.BStr)] out string pContentID);
        [DispId(7)]
        void GetBillingWay([MarshalAs(UnmanagedType.BStr)] out string pbstrBillingWay);
        [DispId(8)]
        void GetIsDrm([MarshalAs(UnmanagedType.BStr)] out string pbstrIsDrm);
        [DispId(9)]
        void GetDrmFileType([MarshalAs(UnmanagedType.BStr)] out string pbstrDrmFileType);
        [DispId(10)]
        void GetIsAlbum(out int pIsAlbum);
        [DispId(11)]
        void GetIsSavebox([MarshalAs(UnmanagedType.BStr)] out string pIsSavebox);
        [DispId(12)]
        void GetIsNonDrmPackage(out int pIsNonDrmPack);
        [DispId(13)]
        void GetContentType(out int pContentType);
        [DispId(14)]
        void GetContentResolution([MarshalAs(UnmanagedType.BStr)] out string pResolution);
    }
}
