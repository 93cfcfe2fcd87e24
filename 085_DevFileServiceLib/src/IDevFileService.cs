/*
 * Declares the COM interfaces of one device's file service and of its MTP side, as managed callers
 * see them. IDevFileService reports the device and its drives and starts file, folder, transfer
 * and playlist operations; most of these hand back an IJob rather than a result.
 * IDevFileServiceMTP is reached by casting the same object. Both are dual interfaces, so managed
 * calls go through vtable slots taken from declaration order. Moving, adding or removing a member
 * shifts every later slot and sends calls to the wrong native method, whatever the DispIds say.
 */
using System;
using System.Runtime.InteropServices;

namespace DevFileServiceLib
{
    /// <summary>
    /// Interop view of the per-device file service that IDevFileServicePool.QueryDevFileService
    /// hands out. The type library is not at hand: the members are those the file service
    /// implementation and the device data service call, in the forms they call them; the native
    /// server behind them is a device service that does not exist here.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("4C120D33-0167-4E59-A2A2-DF1EE624BB51")]
    public interface IDevFileService
    {
        /// <summary>
        /// Same uint type as the deviceID that the JobIdle event handlers receive.
        /// </summary>
        [DispId(1)]
        uint deviceID { get; }

        [DispId(2)]
        ConnectionMode ConnectionMode { get; }

        [DispId(3)]
        int DriveCount { get; }

        /// <summary>
        /// An indexed COM property cannot be a C# property, so DriveName, DriveTotalSpace and
        /// DriveFreeSpace by index appear as get_ methods that take the drive index; DriveCount
        /// gives how many drives there are.
        /// </summary>
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_DriveName([In] int index);

        [DispId(5)]
        ulong get_DriveTotalSpace([In] int index);

        [DispId(6)]
        ulong get_DriveFreeSpace([In] int index);

        /// <summary>
        /// Space of the service's own drive, the default index of get_DriveTotalSpace.
        /// </summary>
        [DispId(7)]
        ulong DriveTotalSpace { get; }

        /// <summary>
        /// Unindexed counterpart of get_DriveFreeSpace, read for the service's own drive just as
        /// DriveTotalSpace is.
        /// </summary>
        [DispId(8)]
        ulong DriveFreeSpace { get; }

        [DispId(9)]
        string SyncRelationshipID { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Returns an IJob, not the listing: listed entries come through events whose handlers take
        /// an IJob and an IFileInfo, such as Listed. A second ListChild further down adds a uint
        /// listingOption; C# tells the two apart by their parameters and the native side by slot.
        /// </summary>
        [DispId(10)]
        IJob ListChild([In, MarshalAs(UnmanagedType.BStr)] string path);

        [DispId(11)]
        IJob CreateChildFolder([In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string name);

        [DispId(12)]
        IJob Rename([In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string newName);

        [DispId(13)]
        IJob Delete([In, MarshalAs(UnmanagedType.BStr)] string path);

        [DispId(14)]
        IJob MoveTo([In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string targetPath);

        /// <summary>
        /// TransferFile takes the same source, target and overwrite arguments and adds a playlist
        /// name, rich info and an image-changed flag.
        /// </summary>
        [DispId(15)]
        IJob UploadFile([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string targetPath, [In] bool overwrite);

        [DispId(16)]
        IJob TransferFile([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string targetPath, [In] bool overwrite,
            [In, MarshalAs(UnmanagedType.BStr)] string playListName, [In, MarshalAs(UnmanagedType.BStr)] string richInfo, [In] bool imageChanged);

        [DispId(17)]
        IJob TransferStream([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string tempPath,
            [In, MarshalAs(UnmanagedType.BStr)] string targetPath, [In, MarshalAs(UnmanagedType.BStr)] string name, [In] int drmType,
            [In, MarshalAs(UnmanagedType.BStr)] string start, [In, MarshalAs(UnmanagedType.BStr)] string end,
            [In, MarshalAs(UnmanagedType.BStr)] string playListName, [In, MarshalAs(UnmanagedType.BStr)] string richInfo);

        [DispId(18)]
        IJob UpdateTimezoneInfo([In, MarshalAs(UnmanagedType.BStr)] string path);

        [DispId(19)]
        IJob RefreshModemFileInfo();

        /// <summary>
        /// UpdateTimeTable, IsExistFileInDevice and IsExistPlaylist return an int straight away
        /// instead of an IJob.
        /// </summary>
        [DispId(20)]
        int UpdateTimeTable([In] int now, [In] int start, [In] int end);

        [DispId(21)]
        int IsExistFileInDevice([In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string targetPath, [In] int subscription);

        [DispId(22)]
        int IsExistPlaylist([In, MarshalAs(UnmanagedType.BStr)] string playListName);

        /// <summary>
        /// MarshalAs(UnmanagedType.Struct) on an object parameter passes it as a VARIANT, so
        /// pProfileInfo can be any value that COM can put in a VARIANT.
        /// </summary>
        [DispId(23)]
        void ReInitialize([In, MarshalAs(UnmanagedType.Struct)] object pProfileInfo);

        /// <summary>
        /// Ends the service's session with the device (a COM method, not a destructor).
        /// </summary>
        [DispId(24)]
#pragma warning disable 0465
        void Finalize();
#pragma warning restore 0465

        // Members that the Kies file service (105) calls, in the forms it calls them.
        [DispId(25)]
        IJob ListChild([In, MarshalAs(UnmanagedType.BStr)] string path, [In] uint listingOption);

        /// <summary>
        /// GetMetaDataInfo starts a job, while GetMetaDataInfo2 returns the IMetaDataInfo record
        /// for the path directly.
        /// </summary>
        [DispId(26)]
        IJob GetMetaDataInfo([In, MarshalAs(UnmanagedType.BStr)] string path);

        [DispId(27)]
        IMetaDataInfo GetMetaDataInfo2([In, MarshalAs(UnmanagedType.BStr)] string path);

        [DispId(28)]
        IJob TransferFolder([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string targetPath, [In, MarshalAs(UnmanagedType.BStr)] string filterExt);

        [DispId(29)]
        IJob TransferToPC([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string targetPath);

        [DispId(30)]
        IJob TransferToDevice([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string targetPath);

        /// <summary>
        /// The buffer goes across as a SAFEARRAY of bytes, which carries its own bounds, and length
        /// is passed beside it as a separate int.
        /// </summary>
        [DispId(31)]
        IJob TransferToDevice2([In, MarshalAs(UnmanagedType.SafeArray)] byte[] memBufferInfo, [In] int length, [In, MarshalAs(UnmanagedType.BStr)] string targetPath);

        [DispId(32)]
        IJob TransferToDeviceForACEDB([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string targetPath, [In, MarshalAs(UnmanagedType.SafeArray)] byte[] dbFile);

        /// <summary>
        /// Getter form of an indexed property keyed by path and extension filter, like the
        /// get_Drive methods.
        /// </summary>
        [DispId(33)]
        ulong get_FileSize([In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string filterExt);

        /// <summary>
        /// Overload of IsExistFileInDevice at DispId 21: this one takes two bools and returns a
        /// BSTR, that one takes an int and returns an int. Only their differing parameter lists let
        /// both exist under one name in C#.
        /// </summary>
        [DispId(34)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string IsExistFileInDevice([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string fileName, [In] bool isRecursive, [In] bool isUpload);

        /// <summary>
        /// The playlist calls of this interface take a path plus a name; the MTP interface has its
        /// own playlist calls keyed by playlist name.
        /// </summary>
        [DispId(35)]
        IJob CreatePlaylist([In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string name);

        [DispId(36)]
        IJob DeletePlaylist([In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string name);

        [DispId(37)]
        IJob ListPlaylist([In, MarshalAs(UnmanagedType.BStr)] string path);

        [DispId(38)]
        IJob ListPlaylistItem([In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string name);

        [DispId(39)]
        IJob InsertPlaylistItem([In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string itemPath);

        [DispId(40)]
        IJob DeletePlaylistItem([In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string itemPath);
    }

    /// <summary>
    /// The MTP side of a device file service, reached by casting an IDevFileService (QueryInterface).
    /// Members as the file service implementation calls them.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("4C120D33-0167-4E59-A2A2-DF1EE624BB53")]
    public interface IDevFileServiceMTP
    {
        /// <summary>
        /// DispIds start again at 1 because each interface has its own. Casting an IDevFileService
        /// to this interface asks the COM object for it, and the cast throws InvalidCastException
        /// when the object does not support it.
        /// </summary>
        [DispId(1)]
        IJob GetSyncContentInfo([In, MarshalAs(UnmanagedType.BStr)] string PUOID, [In] bool async);

        [DispId(2)]
        IJob RequestSyncContentList([In] ContentType contentType, [In] bool async);

        [DispId(3)]
        IJob RequestSyncUpdatedList([In] ContentType contentType, [In] bool async);

        [DispId(4)]
        IJob RequestSyncAcquiredList([In] ContentType contentType, [In] bool async);

        [DispId(5)]
        IJob CreatePlayList([In, MarshalAs(UnmanagedType.BStr)] string playListName, [In, MarshalAs(UnmanagedType.BStr)] string fileLists);

        [DispId(6)]
        IJob DeletePlayList([In, MarshalAs(UnmanagedType.BStr)] string playListName);

        [DispId(7)]
        IJob AddPlayListItem([In, MarshalAs(UnmanagedType.BStr)] string playListName, [In, MarshalAs(UnmanagedType.BStr)] string fileLists);

        [DispId(8)]
        IJob DeletePlayListItem([In, MarshalAs(UnmanagedType.BStr)] string playListName, [In, MarshalAs(UnmanagedType.BStr)] string fileLists);

        /// <summary>
        /// Unlike the job calls, GetPUOID, GetPlayLists and GetPlayListItems return their answer
        /// directly as one BSTR string.
        /// </summary>
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPUOID([In, MarshalAs(UnmanagedType.BStr)] string filePath);

        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPlayLists();

        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPlayListItems([In, MarshalAs(UnmanagedType.BStr)] string playListName);

        [DispId(12)]
        IJob TransferFileWithPhotoTag([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string targetPath, [In, MarshalAs(UnmanagedType.BStr)] string keyword);
    }
}
