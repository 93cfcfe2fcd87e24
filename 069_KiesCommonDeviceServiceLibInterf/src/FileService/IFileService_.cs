/*
 * Declares the device file service. It builds IFile_ handles for paths on a connection. Its list,
 * transfer, convert, rename, delete, playlist and folder calls take a job by ref, so one job
 * object, such as one from CreateFileJob, goes through the call. IFileJob_ declares Listed,
 * Created, Deleted and other events alongside flags like IsUploadJob. Size, drive and metadata
 * queries return their answers directly or fill ref arguments instead.
 */
using System;
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.Interface.FileService
{
    public interface IFileService_
    {
        /// <summary>
        /// The event uses DeviceManagementEventArgs from the device management namespace, not a
        /// file event type.
        /// </summary>
        event EventHandler<DeviceManagementEventArgs> RemoveStorageEvent;

        IFileFormatManager FileFormatManager { get; set; }

        /// <summary>
        /// Makes the job object that callers pass by ref into the list, transfer and edit calls
        /// below.
        /// </summary>
        IFileJob_ CreateFileJob();
        IFile_ GetDefaultDeviceFile(IDeviceConnection con, string fileName, int maxLen, EMediaType type, string deviceBasePath);
        IFile_ GetDeviceFile(IDeviceConnection con, string fullPath);
        /// <summary>
        /// Overloaded on EContentsType and EMediaType, so a default folder can be chosen by either
        /// enum.
        /// </summary>
        IFile_ GetMediaDefaultFolder(IDeviceConnection con, EContentsType type);
        IFile_ GetMediaDefaultFolder(IDeviceConnection con, EMediaType mediaType);

        /// <summary> MP3 등을 EXCEPT 하여 저장용량을 조회하기 위한 도구 </summary>
        /// <param name="con"></param> <param name="devicePath"></param> <param name="filterExt"></param> <returns></returns>
        ulong GetFileSize(IDeviceConnection con, string devicePath, string filterExt);
        /// <summary> 보호된 폴더에 대해서도 저장용량을 조회한다.</summary>
        /// <param name="con"></param> <param name="freeSize"></param> <param name="totalSize"></param>
        void GetMemorySize(IDeviceConnection con, ref long freeSize, ref long totalSize);
        /// <summary>
        /// List and ListAllFiles share one signature: connection, path, ListingOption and the ref
        /// job.
        /// </summary>
        void List(IDeviceConnection con, string path, ListingOption listingOpt, ref IFileJob_ fileJob);
        void ListAllFiles(IDeviceConnection con, string path, ListingOption listingOpt, ref IFileJob_ fileJob);
        void TransferToPC(IFile_ deviceFile, string targetPath, ref IFileJob_ fileJob);
        /// <summary>
        /// The two overloads differ in source only: a PC file path here, an in-memory byte array in
        /// the next.
        /// </summary>
        void TransferToDevice(string sourcePath, IFile_ deviceFile, ref IFileJob_ fileJob);
        void TransferToDevice(byte[] buffer, IFile_ deviceFile, ref IFileJob_ fileJob);
        /// <summary>
        /// Takes an IConvertJob by ref rather than an IFileJob_, the same type that file jobs hold
        /// as SubJob.
        /// </summary>
        void ConvertVideoFile(string sourcePath, IFile_ deviceFile, ref IConvertJob convertJob);

        /// <summary>
        /// Works from an IDeviceConnectionInfo rather than an IDeviceConnection, with filterExt
        /// passed as an extension string.
        /// </summary>
        void UploadToPC(IDeviceConnectionInfo conInfo, string sourcePath, string targetPath, string filterExt, ref IFileJob_ fileJob);
        void Rename(IFile_ file, string newName, ref IFileJob_ fileJob);
        void Delete(IFile_ file, ref IFileJob_ fileJob);
        /// <summary>
        /// Each playlist call names the playlist or folder as an IFile_, and item calls name the
        /// entry by a path string.
        /// </summary>
        void ListPlaylist(IFile_ folder, ref IFileJob_ fileJob);
        void CreatePlaylist(IFile_ file, ref IFileJob_ fileJob);
        void DeletePlaylist(IFile_ file, ref IFileJob_ fileJob);
        void ListPlaylistItem(IFile_ file, ref IFileJob_ fileJob);
        void InsertPlaylistItem(IFile_ file, string itemPath, ref IFileJob_ fileJob);
        void DeletePlaylistItem(IFile_ file, string itemPath, ref IFileJob_ fileJob);
        /// <summary> MTP에서 Get 하는 전용 함수 </summary>
        /// <param name="con">파일 서비스에서 사용할 연결 객체</param>
        /// <param name="path">파일의 경로.</param> <param name="filejob">METADATA 이벤트에서 넘겨줄 Metadata 값들이 채워진 인포 객체 포함</param>
        void GetMetaDataForMTP(IDeviceConnection con, string path, ref IFileJob_ filejob);
        string GetDriveName(IDeviceConnection connection, int driveIndex);
        void NotifyDeviceStatus(IDeviceConnectionInfo connection);
        /// <summary>
        /// The result is a string, and isRecursive and isUpload are passed as separate flags.
        /// </summary>
        string IsExistFileInDevice(IDeviceConnection connection, string sourcePath, string fileName, bool isRecursive, bool isUpload);
        /// <summary>
        /// Returns the metadata object directly, unlike GetMetaDataForMTP, which hands it over
        /// through the ref job.
        /// </summary>
        IMetaDataInfo_ GetMetaDataForMTP2(IDeviceConnection conInfo, string srcPath);
        int GetDriveCount(IDeviceConnection connection);
        /// <summary> 다운로드 경로 제공 </summary>
        void OpenBrowser(string path);
        int UpdateTimeTable(IDeviceConnection connection, string path);
        void CreateFolderInDevice(IFile_ file, string name, ref IFileJob_ fileJob);

    }
}
