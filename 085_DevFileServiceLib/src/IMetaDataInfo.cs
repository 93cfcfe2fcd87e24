// Interop view of the metadata record that the device file service hands out with a listed or
// created file (GetMetaDataInfo2, the metadata job event): the members that the Kies file service
// (105, DevFileServiceWrapper.ConvertMetaDataInfo) reads.
namespace DevFileServiceLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dual interface read through vtable slots in declaration order, so the 24 getters must keep
    /// this order; DispIds 1 to 24 follow the same order for late-bound callers.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("4C120D33-0167-4E59-A2A2-DF1EE624BB54")]
    public interface IMetaDataInfo
    {
        /// <summary>
        /// Each read of a text field is a call into COM that returns a BSTR, converted to a managed
        /// string.
        /// </summary>
        [DispId(1)] string album { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)] string albumArtist { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)] string Artist { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)] string trackName { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)] string genre { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)] string composer { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)] string comment { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(8)] string year { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(9)] string audioCodec { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(10)] string videoCodec { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(11)] string sourcePath { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(12)] uint sizeHigh { get; }
        [DispId(13)] uint sizeLow { get; }
        [DispId(14)] int TrackNo { get; }
        [DispId(15)] int duration { get; }
        [DispId(16)] int bitrate { get; }
        [DispId(17)] int samplingRate { get; }
        [DispId(18)] int width { get; }
        [DispId(19)] int height { get; }
        /// <summary>
        /// These DateTime properties marshal as COM DATE values, which hold no time zone.
        /// </summary>
        [DispId(20)] DateTime timeCreation { get; }
        [DispId(21)] DateTime timeLastWrite { get; }
        [DispId(22)] DateTime timePictured { get; }
        [DispId(23)] int ThumbnailLength { get; }
        /// <summary>
        /// Thumbnail is a bare pointer that the marshaler copies nothing from. Reading the image
        /// means copying bytes from it, for example with Marshal.Copy and a length.
        /// </summary>
        [DispId(24)] IntPtr Thumbnail { get; }
    }
}
