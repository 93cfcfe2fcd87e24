/*
 * Connects the application's file operations to a native per-device file service pool. Most public
 * operations only prepare a job: they clear its ParameterList, store the arguments at fixed
 * positions and point its BeginFunc at a matching worker. When the job runs, the worker reads
 * those positions back and asks the pool for the connection's IDevFileService. It then starts a
 * native job and, under a lock on DevFileServiceWrapper._jobs, registers the job under the native
 * job's ID. Transfers to a device are queued on the WPF application dispatcher and may first pass
 * through FilterMgr conversion filters. Pool callbacks become the public storage and direct-file
 * events, and helper methods compute default folders, drive sizes and paths synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DevFileServiceLib;

using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.Multimedia;
using Kies.Common.Util;
using Kies.Interface.Device;
using ConnectionMode = Kies.Interface.Device.ConnectionMode;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;

using Kies.Locale.Resources;
using System.Windows.Threading;
using Kies.Common.Metadata;
using Kies.Common.Metadata.DRM;

using System.Management;
using System.IO;
using Kies.Common.DeviceServiceLib.FileService.CoreWrapper;
using System.Threading;


namespace Kies.Common.DeviceServiceLib.FileService
{
    /// <summary>
    /// All instances share the job table, dispatcher and pool held in static members of
    /// DevFileServiceWrapper; only the filter manager and the event subscribers belong to one
    /// instance.
    /// </summary>
    public class FileService_ : IFileService_
    {
        /// <summary>
        /// Builds the conversion filter chains used by TransferToDeviceFunc and
        /// ConvertVideoFileFunc; created from the plugin host in the constructor.
        /// </summary>
        private FilterMgr _filterMgr;
        /// <summary>
        /// Holds only the most recently started transfer thread; each .pya or .pyv transfer in
        /// DoTransfer replaces the reference.
        /// </summary>
        private Thread PlayReadyTransferThread;
        /// <summary>
        /// DoTransfer calls RetrieveFileMediaType on this for converted files and for the ACEDB
        /// check, so it has to be assigned before transfers to a device run.
        /// </summary>
        public Kies.Interface.Multimedia.IFileFormatManager FileFormatManager { get; set; }

        /// <summary>
        /// Raised from _devFileServicePool_AddedStorageObject with the NMS_DEVICE_CONNECT_ERROR
        /// code and the hardware ID; the direct-file events below carry the device database ID and
        /// a FileInfo_ built from the native file info.
        /// </summary>
        public event EventHandler<DeviceManagementEventArgs> ReInitializeMTPStorage;
        public event EventHandler<DeviceManagementEventArgs> RemoveStorageEvent;
        public event EventHandler<DirectFileEventArgs> DirectCreateEvent;
        public event EventHandler<DirectFileEventArgs> DirectDeleteEvent;
        public event EventHandler<DirectFileEventArgs> DirectUpdateEvent;

        /// <summary>
        /// Creates the conversion filters that transfers run through and, once per process, the
        /// job table, the event dispatcher and the native file service pool (with the handlers of
        /// its events) that DevFileServiceWrapper reads.
        /// </summary>
        public FileService_(Kies.Interface.Framework.IPluginHost pluginHost)
        {
            _filterMgr = new FilterMgr(pluginHost);
            if (DevFileServiceWrapper._jobs == null)
                DevFileServiceWrapper._jobs = new Dictionary<Int32, FileJob_>();
            // Captures the dispatcher of the thread that builds the first instance; later
            // instances keep that one.
            if (DevFileServiceWrapper.EventDispatcher == null)
                DevFileServiceWrapper.EventDispatcher = Dispatcher.CurrentDispatcher;
            if (DevFileServiceWrapper._devFileServicePool == null)
                DevFileServiceWrapper.CreatePool();
        }

        /// <summary>
        /// Handler for the pool's added-storage callback; it forwards the hardware ID in the event
        /// args, and nothing happens when no one has subscribed.
        /// </summary>
        private void _devFileServicePool_AddedStorageObject(string hardwareID)
        {
            DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.NMS_DEVICE_CONNECT_ERROR, hardwareID);
            if (ReInitializeMTPStorage != null)
                ReInitializeMTPStorage(this, args);
        }

        private void _devFileServicePool_Direct_Deleted(uint deviceDBId, IFileInfo info)
        {
            // The 64-bit size is rebuilt from two 32-bit halves; sizeHigh is cast to ulong before
            // the shift so the high part is kept, e.g. sizeHigh 1 and sizeLow 5 give 4294967301
            // bytes. A deleted file gets no metadata.
            DirectFileEventArgs args = new DirectFileEventArgs((int)deviceDBId, EventMode.EMOD_DELETED, new FileInfo_(null, info.fullPath, info.PUOID, info.ObjectID, (ulong)info.sizeHigh << 32 | info.sizeLow, info.timeCreation, info.timeLastWrite, false));
            if (DirectDeleteEvent != null)
                DirectDeleteEvent(this, args);
        }

        /// <summary>
        /// Handler for the pool's updated-file callback; it builds the same FileInfo_ as the delete
        /// handler and also converts the native metadata when the callback supplies it, leaving
        /// MetaDataInfo unset when metaInfo is null.
        /// </summary>
        private void _devFileServicePool_Direct_Updated(uint deviceDBId, IFileInfo info, IMetaDataInfo metaInfo)
        {
            Kies.Interface.Device.FileInfo_ fileInfo = new Kies.Interface.Device.FileInfo_(null, info.fullPath, info.PUOID, info.ObjectID, (ulong)info.sizeHigh << 32 | info.sizeLow, info.timeCreation, info.timeLastWrite, false);
            if (metaInfo != null)
                fileInfo.MetaDataInfo = DevFileServiceWrapper.ConvertMetaDataInfo(metaInfo);
            DirectFileEventArgs args = new DirectFileEventArgs((int)deviceDBId, EventMode.EMOD_UPDATED, fileInfo);
            if (DirectUpdateEvent != null)
                DirectUpdateEvent(this, args);
        }

        /// <summary>
        /// Same as the update handler, but raises DirectCreateEvent with EMOD_CREATED.
        /// </summary>
        private void _devFileServicePool_Direct_Created(uint deviceDBId, IFileInfo info, IMetaDataInfo metaInfo)
        {
            Kies.Interface.Device.FileInfo_ fileInfo = new Kies.Interface.Device.FileInfo_(null, info.fullPath, info.PUOID, info.ObjectID, (ulong)info.sizeHigh << 32 | info.sizeLow, info.timeCreation, info.timeLastWrite, false);
            if (metaInfo != null)
                fileInfo.MetaDataInfo = DevFileServiceWrapper.ConvertMetaDataInfo(metaInfo);
            DirectFileEventArgs args = new DirectFileEventArgs((int)deviceDBId, EventMode.EMOD_CREATED, fileInfo);
            if (DirectCreateEvent != null)
                DirectCreateEvent(this, args);
        }

        /// <summary>
        /// The args carry an empty hardware ID, so subscribers have to identify the device through
        /// DeviceID, which is copied from the pool's database ID.
        /// </summary>
        private void _devFileServicePool_DeviceEvent_RemovedStorageObject(uint deviceDBId)
        {
            DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.NMS_DEVICE_REMOVED_STORAGE, "");
            args.DeviceID = (int)deviceDBId;
            if (RemoveStorageEvent != null)
                RemoveStorageEvent(this, args);
        }

        /// <summary>
        /// The job setup methods below cast the IFileJob_ they receive to FileJob_, so jobs handed
        /// to them should come from here.
        /// </summary>
        public IFileJob_ CreateFileJob()
        {
            return new FileJob_();
        }

        /// <summary>
        /// Looks up the native service by connection ID, hardware index and connection-mode index.
        /// The pool may return null, and every caller here checks for null and stops there,
        /// returning a default value or leaving the job without a native job.
        /// </summary>
        private IDevFileService QueryDevFileService(IDeviceConnection con)
        {

            IDevFileService fileService = null;

            fileService = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)con.DeviceConnectionID,
                                                                                        (uint)con.HardwareIndex,
                                                                                        (uint)(con.GetConnectionModeIndex()));
            return fileService;
        }

        /// <summary>
        /// Forwards the status to the wrapper; any exception is written to the trace output and not
        /// rethrown, so callers never see a failure.
        /// </summary>
        public void NotifyDeviceStatus(IDeviceConnectionInfo connection)
        {
            try
            {
                DevFileServiceWrapper.NotifyDeviceStatus(connection);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Reduces the requested flags to one media type, first match wins in the order Music,
        /// Movie, Photo, Video, Contacts, then appends the first default folder of exactly that
        /// type to con.Drive. With no matching folder, or a null folder string for the chosen
        /// volume, the drive alone is returned.
        /// </summary>
        string GetDefaultFolderPath(IDeviceConnection con, string filePath, EMediaType type)
        {
            string folderPath = con.Drive;

            EMediaType mediaType = EMediaType.None;
            if ((type & EMediaType.Music) == EMediaType.Music)
            {
                // True only when type has no bits outside MusicPlaylist, so a pure playlist
                // request maps to MusicPlaylist while Music combined with other flags stays Music.
                if ((type & EMediaType.MusicPlaylist) == type)
                    mediaType = EMediaType.MusicPlaylist;
                else
                    mediaType = EMediaType.Music;
            }
            else if ((type & EMediaType.Movie) == EMediaType.Movie)
                mediaType = EMediaType.Movie;
            else if ((type & EMediaType.Photo) == EMediaType.Photo)
                mediaType = EMediaType.Photo;
            else if ((type & EMediaType.Video) == EMediaType.Video)
                mediaType = EMediaType.Video;
            else if ((type & EMediaType.Contacts) == EMediaType.Contacts)
                mediaType = EMediaType.Contacts;

            foreach (DefaultFolder folder in con.Parent.DevFileSystemInfo.DefaultFolders)
            {
                if (folder.MediaType == mediaType)
                {
                    // INTERNAL_EX volumes, and INTERNAL volumes over MTP, use the internal folder;
                    // every other combination uses the external one.
                    if (con.VolumeInfo == VolumeInfo.INTERNAL_EX ||
                        (con.VolumeInfo == VolumeInfo.INTERNAL && con.ConnectionMode == ConnectionMode.MTP))
                    {
                        if (folder.InternalDefaultFolder == null)
                            break;
                        // Slashes become backslashes and the outer backslashes are trimmed, then
                        // the folder is appended with no separator of its own; e.g. Drive "E:\"
                        // and folder "/Music/" give "E:\Music".
                        folderPath = folderPath + folder.InternalDefaultFolder.Replace('/', '\\').TrimStart('\\').TrimEnd('\\');
                    }
                    else
                    {
                        if (folder.ExternalDefaultFolder == null)
                            break;
                        // External volumes over USB get an extra "External Memory\" level between
                        // the drive and the folder.
                        if (con.VolumeInfo == VolumeInfo.EXTERNAL && con.ConnectionMode == ConnectionMode.USB)
                            folderPath = folderPath + "External Memory\\";
                        folderPath = folderPath + folder.ExternalDefaultFolder.Replace('/', '\\').TrimStart('\\').TrimEnd('\\');
                    }
                    break;
                }
            }
            return folderPath;
        }

        /// <summary>
        /// Drops one character at a time from the end of the name stem until Encoding.Default needs
        /// at most maxLen bytes for it, then puts the extension back. For example, stem "abcdef"
        /// with maxLen 4 in a single-byte encoding goes "abcde", then "abcd", and gives "abcd.mp3".
        /// The loop must run at least once for changeFile to be set; the caller ensures this by
        /// calling only when maxLen &lt; nameLen.
        /// </summary>
        private string ChangeFileName(string path, int maxLen, int nameLen)
        {
            string fileName = System.IO.Path.GetFileName(path);
            string fileNameNoExt = System.IO.Path.GetFileNameWithoutExtension(fileName);
            string changeFile = null;
            int count = 0;

            while (maxLen < nameLen)
            {
                count++;
                changeFile = fileNameNoExt.Substring(0, fileNameNoExt.Length - count);
                nameLen = Encoding.Default.GetByteCount(changeFile);
            }

            return (changeFile + System.IO.Path.GetExtension(fileName));
        }

        /// <summary>
        /// Builds the device-side File_ for a PC file about to be sent: the default folder for the
        /// media type, a name whose stem fits in maxLen bytes, and, when deviceBasePath is given,
        /// the file's subfolder path relative to the parent of that base folder.
        /// </summary>
        public IFile_ GetDefaultDeviceFile(IDeviceConnection con, string filePath, int maxLen, EMediaType type, string deviceBasePath)
        {
            // deviceBasePath must not be null; an empty value selects the flat layout below.
            deviceBasePath = deviceBasePath.TrimEnd('\\');
            string fullPath = GetDefaultFolderPath(con, filePath, type);

            string[] folders;
            // A default folder string may hold several paths separated by ';', and only the first
            // is used. A ';' at index 0 fails the > 0 test and leaves the string whole.
            if (fullPath.IndexOf(";") > 0)
            {
                folders = fullPath.Split(';');
                if (folders.Length > 0)
                {
                    fullPath = folders[0];
                }
            }

            File_ df = new File_();
            // maxLen limits the byte count of the stem only; the extension is not counted.
            int nameLen = Encoding.Default.GetByteCount(System.IO.Path.GetFileNameWithoutExtension(filePath));
            if (maxLen < nameLen)
            {
                df.Name = ChangeFileName(filePath, maxLen, nameLen);
            }
            else
                df.Name = System.IO.Path.GetFileName(filePath);

            if (string.IsNullOrEmpty(deviceBasePath))
            {
                df.FullName = fullPath.TrimEnd('\\') + "\\" + df.Name;
            }
            else
            {
                // Cuts the base path back to its parent so the base folder's own name stays in the
                // copied part. For example, base "C:\Media\Album\" and file
                // "C:\Media\Album\Disc1\a.mp3" give the parent "C:\Media" and the suffix
                // "\Album\Disc1\a.mp3". filePath has to start with that parent. In this branch the
                // suffix keeps the file's original name, not the shortened df.Name.
                deviceBasePath = deviceBasePath.Substring(0, deviceBasePath.LastIndexOf('\\'));
                string deviceFilePath = filePath.Substring(deviceBasePath.Length);

                df.FullName = fullPath.TrimEnd('\\') + deviceFilePath;
            }
            df.Connection = con;

            return df;
        }

        /// <summary>
        /// Wraps a device path in a File_ without touching the device.
        /// </summary>
        public IFile_ GetDeviceFile(IDeviceConnection con, string fullPath)
        {
            // For MTP and ST_USB, a path that does not already start with the drive is made
            // absolute; e.g. Drive "D:\" and "\Music\a.mp3" give "D:\\Music\a.mp3", and the double
            // backslash is then collapsed to "D:\Music\a.mp3".
            if (con.ConnectionMode == ConnectionMode.MTP || con.ConnectionMode == ConnectionMode.ST_USB)
            {
                if (!fullPath.StartsWith(con.Drive))
                {
                    fullPath = con.Drive + fullPath;

                    if (fullPath.Contains(@"\\"))
                    {
                        fullPath = fullPath.Replace(@"\\", @"\");
                    }
                }
            }
            File_ df = new File_();
            try
            {
                // If GetFileName throws, the name is left empty and the error is logged, but
                // FullName still keeps the path as given.
                df.Name = System.IO.Path.GetFileName(fullPath);
            }
            catch (Exception e)
            {
                
                df.Name = string.Empty;
                OBRARENLogger.OutputDebugString("[jdoe] Error at GetDeviceFile : " + e.Message);
            }
            df.FullName = fullPath;
            df.Connection = con;

            return df;
        }

        /// <summary>
        /// Returns 0 both for a missing connection or service and for a zero-length file, so
        /// callers cannot tell these cases apart from the value. filterExt is passed through to the
        /// native call unchanged.
        /// </summary>
        public ulong GetFileSize(IDeviceConnection con, string devicePath, string filterExt)
        {
            if (con == null)
            {
                return 0;
            }
            IDevFileService deviceFileSrv = QueryDevFileService(con);
            if (deviceFileSrv == null)
            {
                return 0;
            }

            ulong fileSize = deviceFileSrv.get_FileSize(devicePath, filterExt);

            return fileSize;
        }

        /// <summary>
        /// Takes the first default folder whose media flags all lie within the requested type and
        /// appends it to the drive as GetDefaultFolderPath does. It then splits the result into a
        /// name and a parent path for the returned File_. Null comes back only when the resulting
        /// path has no backslash.
        /// </summary>
        public IFile_ GetMediaDefaultFolder(IDeviceConnection con, EMediaType mediaType)
        {
            EMediaType type = mediaType;
            string folderPath = con.Drive;
            foreach (DefaultFolder folder in con.Parent.DevFileSystemInfo.DefaultFolders)
            {
                if ((folder.MediaType & type) == folder.MediaType)
                {
                    //Video
                    if (type == EMediaType.MovieVideo && folder.MediaType != EMediaType.MovieVideo)
                    {
                        continue;
                    }

                    if (con.VolumeInfo == VolumeInfo.INTERNAL_EX ||
                        (con.VolumeInfo == VolumeInfo.INTERNAL && con.ConnectionMode == ConnectionMode.MTP))
                    {
                        if (folder.InternalDefaultFolder == null)
                            break;
                        folderPath = folderPath + folder.InternalDefaultFolder.Replace('/', '\\').TrimStart('\\').TrimEnd('\\');
                    }
                    else
                    {
                        if (folder.ExternalDefaultFolder == null)
                            break;
                        if (con.VolumeInfo == VolumeInfo.EXTERNAL && con.ConnectionMode == ConnectionMode.USB)
                            folderPath = folderPath + "External Memory\\";
                        folderPath = folderPath + folder.ExternalDefaultFolder.Replace('/', '\\').TrimStart('\\').TrimEnd('\\');
                    }
                    break;
                }
            }

            // For example, "E:\Media\Music" splits into the parent "E:\Media" and the name
            // "Music". When no folder matched, a drive "E:\" splits into "E:" and an empty name,
            // and FullName becomes "E:\".
            int fileIndex = folderPath.LastIndexOf('\\');

            if (fileIndex < 0)
                return null;

            string devicefullpath = folderPath.Substring(0, fileIndex);
            string devicefilename = folderPath.Substring(fileIndex + 1);

            // When IsUsedPhoneinfo() is true, the result moves up one level: in the example above
            // the name becomes "Media" and the parent "E:", so FullName is "E:\Media". If the
            // parent has no backslash, or only one at index 0, the first split stays as it is.
            if (con.Parent.IsUsedPhoneinfo())
            {
                fileIndex = devicefullpath.LastIndexOf('\\');
                if (fileIndex > 0)
                {
                    devicefilename = devicefullpath.Substring(fileIndex + 1);
                    devicefullpath = devicefullpath.Substring(0, fileIndex);
                }
            }

            File_ defaultFolder = new File_();
            defaultFolder.Name = devicefilename;
            defaultFolder.FullName = devicefullpath + "\\" + devicefilename;
            defaultFolder.Connection = con;
            return defaultFolder;
        }

        /// <summary>
        /// Maps a contents type to its media type; any other contents type, or a null connection or
        /// parent, yields null.
        /// </summary>
        public IFile_ GetMediaDefaultFolder(IDeviceConnection con, EContentsType type)
        {
            EMediaType mediaType = EMediaType.None;
            if (type == EContentsType.Music)
                mediaType = EMediaType.Music;
            else if (type == EContentsType.Movie)
                mediaType = EMediaType.Movie;
            else if (type == EContentsType.Photo)
                mediaType = EMediaType.Photo;
            else if (type == EContentsType.Video)
                mediaType = EMediaType.Video;
            else if (type == EContentsType.Ringtone)
                mediaType = EMediaType.Ringtone;
            else if (type == EContentsType.Playlist)
                mediaType = EMediaType.MusicPlaylist;
            else if (type == EContentsType.MovieVideo)
                mediaType = EMediaType.MovieVideo;
            else return null;

            if (con == null || con.Parent == null)
                return null;

            return GetMediaDefaultFolder(con, mediaType);
        }

        /// <summary>
        /// Fills freeSize and totalSize for the connection's volume by one of three routes, chosen
        /// by connection mode. When a route finds no service or a drive that is not ready, the ref
        /// values are left as the caller passed them. A null connection, or an exception outside
        /// the ST_USB branch, sets both to 0.
        /// </summary>
        public void GetMemorySize(IDeviceConnection con, ref long freeSize, ref long totalSize)
        {
            if (con == null)
            {
                freeSize = totalSize = 0;
                return;
            }

            try
            {
                if (con.ConnectionMode == ConnectionMode.USB || con.ConnectionMode == ConnectionMode.MTP_USB)
                {
                    // Here the Windows drive itself is measured through DriveInfo; other USB and
                    // MTP_USB connections ask the native service for drive index 0.
                    if (con.Parent.IsSprint() || (con.Parent.IsUsedPhoneinfo() && con.VolumeInfo == VolumeInfo.EXTERNAL))
                    {
                        System.IO.DriveInfo di = new System.IO.DriveInfo(con.Drive);
                        if (di.IsReady)
                        {
                            freeSize = di.TotalFreeSpace;
                            totalSize = di.TotalSize;
                        }
                    }
                    else
                    {
                        IDevFileService srv = QueryDevFileService(con);
                        if (srv == null)
                            return;
                        int index = 0;
                        freeSize = (long)srv.get_DriveFreeSpace(index);
                        totalSize = (long)srv.get_DriveTotalSpace(index);
                    }
                }
                else if (con.ConnectionMode == ConnectionMode.ST_USB)
                {
                    try
                    {
                        // Queries WMI for the logical disk using the drive without backslashes,
                        // e.g. "E:\" becomes deviceid="E:". DriveInfo is read only when WMI
                        // reports a Size, and any failure in this branch leaves the values
                        // untouched.
                        ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + con.Drive.Replace(@"\", string.Empty) + "\"");
                        disk.Get();

                        if (disk["Size"] != null)
                        {
                            System.IO.DriveInfo di = new System.IO.DriveInfo(con.Drive);
                            if (di.IsReady)
                            {
                                freeSize = di.TotalFreeSpace;
                                totalSize = di.TotalSize;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    IDevFileService srv = QueryDevFileService(con);
                    if (srv == null) return;
                    // Other modes use the connection's hardware index as the drive index, except
                    // WPD and WPD_ST, which always use 0.
                    int index = con.HardwareIndex;

                    if (con.ConnectionMode == ConnectionMode.WPD || con.ConnectionMode == ConnectionMode.WPD_ST)
                        index = 0;

                    freeSize = (long)srv.get_DriveFreeSpace(index);
                    totalSize = (long)srv.get_DriveTotalSpace(index);
                }

            }
            catch (System.Exception)
            {
                freeSize = 0;
                totalSize = 0;
            }
        }

        /// <summary>
        /// Worker for List and ListAllFiles; it reads the connection, path and option from
        /// ParameterList positions 0 to 2.
        /// </summary>
        private void ListFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            IDeviceConnection con = job.ParameterList[0] as IDeviceConnection;
            string path = job.ParameterList[1] as string;
            ListingOption listType = (ListingOption)job.ParameterList[2];

            try
            {
                IDevFileService deviceFileSrv = QueryDevFileService(con);
                if (deviceFileSrv == null)
                    return;

                // The native job is started and added to _jobs inside one lock, so code taking the
                // same lock only sees the job once its ID is registered. Add throws if the ID is
                // already present, and the catch below turns that into a failed end event.
                lock (DevFileServiceWrapper._jobs)
                {
                    job.SrcConnection = con;

                    IJob deviceJob = deviceFileSrv.ListChild(path, (uint)listType);
                    job.CurrentDeviceJob = deviceJob;

                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                }
            }
            catch (Exception exp)
            {
                // A simulated end event reports the failure with the exception message, so
                // listeners learn the job ended even though no native job was registered.
                job.SimulateJobEndEvent(new JobInfo(DeviceJobState.FAILED, DeviceJobError.JOB_ERROR, string.Empty, string.Empty, 1, exp.Message));
            }
        }

        /// <summary>
        /// Prepares a recursive listing by OR-ing the RECURSIVE flag into the caller's options.
        /// Like every setup method here, it first clears ParameterList so a reused job keeps no old
        /// arguments, and it only assigns BeginFunc; nothing runs until the job is begun.
        /// </summary>
        public void ListAllFiles(IDeviceConnection con, string path, ListingOption listingOpt, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(con);    // DeviceConnection
            fileJob.ParameterList.Add(path);   // path
            fileJob.ParameterList.Add(listingOpt | ListingOption.RECURSIVE);   // list type

            ((FileJob_)fileJob).BeginFunc = ListFunc;
        }

        /// <summary>
        /// Same as ListAllFiles, but passes the options unchanged, so recursion depends on the
        /// caller.
        /// </summary>
        public void List(IDeviceConnection con, string path, ListingOption listingOpt, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(con);     // DeviceConnection
            fileJob.ParameterList.Add(path);    // path
            fileJob.ParameterList.Add(listingOpt);    // list type

            ((FileJob_)fileJob).BeginFunc = ListFunc;
        }

        /// <summary>
        /// Prepares an asynchronous metadata query; GetMetaDataForMTP2 is the blocking variant.
        /// </summary>
        public void GetMetaDataForMTP(IDeviceConnection con, string path, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(con);    // DeviceConnection
            fileJob.ParameterList.Add(path);   // path

            ((FileJob_)fileJob).BeginFunc = GetMetaDataFunc;
        }

        /// <summary>
        /// Same flow as ListFunc with GetMetaDataInfo as the native call; here exceptions are
        /// caught without a simulated end event.
        /// </summary>
        private void GetMetaDataFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            IDeviceConnection con = job.ParameterList[0] as IDeviceConnection;
            string path = job.ParameterList[1] as string;

            try
            {
                IDevFileService deviceFileSrv = QueryDevFileService(con);
                if (deviceFileSrv == null)
                    return;

                lock (DevFileServiceWrapper._jobs)
                {
                    job.SrcConnection = con;

                    IJob deviceJob = deviceFileSrv.GetMetaDataInfo(path);
                    job.CurrentDeviceJob = deviceJob;

                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                }
            }
            catch (Exception exp)
            {
            }
        }


        /// <summary>
        /// Worker for UploadToPC; the positions are source path, target path, extension filter and
        /// connection. The device path is the drive and the source path joined with no separator
        /// added, and TransferFolder copies that folder to targetPath. There is no try block, so
        /// exceptions leave this method.
        /// </summary>
        public void UploadToPCFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            string sourcePath = (string)job.ParameterList[0];
            string targetPath = (string)job.ParameterList[1];
            string filterExt = (string)job.ParameterList[2];
            IDeviceConnection conInfo = (IDeviceConnection)job.ParameterList[3];

            IDevFileService deviceFileSrv = QueryDevFileService(conInfo);
            if (deviceFileSrv == null)
                return;

            lock (DevFileServiceWrapper._jobs)
            {
                job.SrcConnection = conInfo;
                job.DstConnection = null;

                string fullpath = string.Format("{0}{1}", conInfo.Drive, sourcePath);

                IJob deviceJob = deviceFileSrv.TransferFolder(fullpath, targetPath, filterExt);
                job.CurrentDeviceJob = deviceJob;

                DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
            }
        }

        /// <summary>
        /// Worker for TransferToPC; position 0 must be a File_, since it is cast directly.
        /// </summary>
        public void TransferToPCFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            File_ sourceFile = (File_)job.ParameterList[0];
            string targetPath = (string)job.ParameterList[1];

            // If targetPath is an existing directory, the file name is appended, e.g. "C:\Out"
            // becomes "C:\Out\a.mp3"; otherwise targetPath is taken as the full file path.
            bool checkDir = Directory.Exists(targetPath);

            IDevFileService deviceFileSrv = QueryDevFileService(sourceFile.Connection);
            if (deviceFileSrv == null)
                return;

            lock (DevFileServiceWrapper._jobs)
            {
                job.SrcConnection = sourceFile.Connection;
                job.DstConnection = null;

                IJob deviceJob = deviceFileSrv.TransferToPC(sourceFile.FullName, checkDir ? targetPath + @"\" + sourceFile.Name : targetPath);
                job.CurrentDeviceJob = deviceJob;

                DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
            }

        }

        /// <summary>
        /// Prepares a copy of one device file to the PC, with the device file at position 0 and the
        /// target at position 1.
        /// </summary>
        public void TransferToPC(IFile_ deviceFile, string targetPath, ref IFileJob_ fileJob)
        {

            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(deviceFile);     // IFile_
            fileJob.ParameterList.Add(targetPath);     // target path

            ((FileJob_)fileJob).BeginFunc = TransferToPCFunc;
        }

        /// <summary>
        /// Prepares a folder copy from the device; the order differs from TransferToPC, with the
        /// connection last at position 3.
        /// </summary>
        public void UploadToPC(IDeviceConnectionInfo conInfo, string sourcePath, string targetPath, string filterExt, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(sourcePath);     // source path
            fileJob.ParameterList.Add(targetPath);     // target path
            fileJob.ParameterList.Add(filterExt);      // file ext
            fileJob.ParameterList.Add(conInfo);        // device connection info

            ((FileJob_)fileJob).BeginFunc = UploadToPCFunc;
        }

        /// <summary>
        /// Worker for TransferToDevice(string, ...). All work is posted to the WPF application
        /// dispatcher at Background priority, so it runs later on that dispatcher's thread and
        /// needs Application.Current.
        /// </summary>
        public void TransferToDeviceFunc(object state)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
            {
                FileJob_ job = state as FileJob_;
                if (job == null)
                    return;

                // A job with a SubJob is sent straight from the sub-job's ConvertedPath. Otherwise
                // a filter chain for the destination connection is built and run, with DoTransfer
                // as the callback that receives the resulting path.
                if (job.SubJob != null)
                    DoTransfer(job, job.SubJob.ConvertedPath);
                else
                {
                    var filter = _filterMgr.MakeFilter(((File_)job.ParameterList[1]).Connection, job, this.DoTransfer);
                    _filterMgr.DoFilter(filter);
                }
            }));
        }

        /// <summary>
        /// Starts the actual transfer to the device, again on the application dispatcher. A
        /// non-empty convertedPath replaces the source file and sets the extension of the device
        /// name. .pya and .pyv sources go through PRPlayerController on a separate thread; all
        /// other files go to the native service, through the ACEDB call for certain files.
        /// </summary>
        public void DoTransfer(FileJob_ fileJob, string convertedPath)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
            {
                // A job that is already canceled ends here with a simulated CANCELED end event.
                // Policy and encryption blocks keep their own error code; any other reason reports
                // JOB_CANCELLED.
                if (fileJob.IsCanceled)
                {
                    DeviceJobError syncCaretError = DeviceJobError.JOB_CANCELLED;
                    if (fileJob.JobError == DeviceJobError.ERROR_SYNC_BLOCKED_BY_POLICY)
                        syncCaretError = DeviceJobError.ERROR_SYNC_BLOCKED_BY_POLICY;
                    else if (fileJob.JobError == DeviceJobError.ERROR_SYNC_BLOCKED_BY_ENCRYPTION)
                        syncCaretError = DeviceJobError.ERROR_SYNC_BLOCKED_BY_ENCRYPTION;


                    // One specific JobTitle value gets its own title and message in the end event.
                    if (!string.IsNullOrEmpty(fileJob.JobTitle) && fileJob.JobTitle == "dosirakError")
                    {
                        fileJob.SimulateJobEndEvent(new JobInfo(DeviceJobState.CANCELED, syncCaretError, "Dosirak Certification", "dosirakError", 0, ""));
                        return;
                    }

                    fileJob.SimulateJobEndEvent(new JobInfo(DeviceJobState.CANCELED, syncCaretError, Res.MNU_CancelTransmit, "Canceled", 0, ""));
                    return;
                }

                string sourceFile = (string)fileJob.ParameterList[0];
                File_ destDeviceFile = (File_)fileJob.ParameterList[1];

                if (!String.IsNullOrEmpty(convertedPath))
                {
                    System.IO.FileInfo fileInfo = null;

                    try
                    {
                        EMediaType mediaType = FileFormatManager.RetrieveFileMediaType(convertedPath);

                        // Converted photos under 1024 bytes cancel the job instead of being sent.
                        if ((mediaType & EMediaType.Photo) == EMediaType.Photo)
                        {
                            fileInfo = new System.IO.FileInfo(convertedPath);
                            if (fileInfo.Length < 1024)
                            {
                                fileJob.Cancel();
                                return;
                            }
                        }
                        sourceFile = convertedPath;
                        // The device name keeps its stem and takes the converted file's extension,
                        // e.g. "song.wma" with a converted "x.mp3" becomes "song.mp3".
                        destDeviceFile.Name = System.IO.Path.GetFileNameWithoutExtension(destDeviceFile.Name) + System.IO.Path.GetExtension(sourceFile);
                        
                        string sDeviceTargetPath = String.Empty;
                        if (destDeviceFile.Connection.ConnectionMode == ConnectionMode.ST_USB)
                        {
                            sDeviceTargetPath = Path.GetDirectoryName(destDeviceFile.FullName);
                        }
                        else 
                        {                            
                            // Rebuilds the folder by joining the segments with leading
                            // backslashes, skipping every segment equal to the last one and not
                            // just the last position. For example, "Phone\Music\song.wma" gives
                            // "\Phone\Music", and the trim for non-USB modes makes it
                            // "Phone\Music".
                            string[] arrayTargetPath = destDeviceFile.FullName.Split('\\');

                            foreach (string folder in arrayTargetPath)
                            {
                                if (folder != arrayTargetPath[arrayTargetPath.Length - 1])
                                    sDeviceTargetPath = sDeviceTargetPath + "\\" + folder;
                            }
                            if (destDeviceFile.Connection.ConnectionMode != ConnectionMode.USB) // #41636 - card plugin without registry.
                                sDeviceTargetPath = sDeviceTargetPath.TrimStart('\\');
                            else
                                sDeviceTargetPath = sDeviceTargetPath.Replace("\\\\", "\\");

                        }

                        // FullName is rebuilt from the folder and the new name; any exception in
                        // this block cancels the job and stops the transfer.
                        sDeviceTargetPath = sDeviceTargetPath.TrimEnd('\\');
                        destDeviceFile.FullName = sDeviceTargetPath + "\\" + destDeviceFile.Name;
                    }
                    catch
                    {
                        fileJob.Cancel();
                        return;
                    }
                }
                // TargetPath records the final device path, after any renaming above.
                fileJob.TargetPath = destDeviceFile.FullName;
                
                // Lower-casing makes the .pya and .pyv check case-insensitive.
                string fileExtension = System.IO.Path.GetExtension(sourceFile).ToLower();

               
                if (fileExtension.Equals(".pya") || (fileExtension.Equals(".pyv")))
                {
                    // The hardware ID is cut after its first '}'; with no '}', IndexOf gives -1
                    // and hwid becomes empty. destPath is the second backslash-separated segment
                    // of FullName, e.g. "Music" for "Phone\Music\a.pya".
                    string hwid = destDeviceFile.Connection.HardwareID.Substring(0, destDeviceFile.Connection.HardwareID.IndexOf('}') + 1);
                    string destPath = destDeviceFile.FullName.Split('\\')[1];

                    PRParam prparam = new PRParam(sourceFile, destPath, hwid, fileJob);
                    // This path registers nothing in _jobs; the thread reports the result itself
                    // through SimulateJobEndEvent.
                    PlayReadyTransferThread = new Thread(new ParameterizedThreadStart(PlayReadyTransferThreadFunc));
                    PlayReadyTransferThread.Start(prparam);
                    return;
                }
               
                IDevFileService deviceFileSrv = QueryDevFileService(destDeviceFile.Connection);
                if (deviceFileSrv == null)
                    return;

                lock (DevFileServiceWrapper._jobs)
                {
                    fileJob.SrcConnection = null;
                    fileJob.DstConnection = destDeviceFile.Connection;

                    IJob deviceJob = null;

                    EMediaType MediaType = EMediaType.None;
                    bool _bIsEDB = false;

                    // The ACEDB route applies only to phones on ST_USB whose display name contains
                    // the given text, and only to music, movie or photo files.
                    if (fileJob.DstConnection.Parent.Type == DeviceType.Phone//fixed ACEDB의 경우 폰 일때만 적용.
                        && fileJob.DstConnection.ConnectionMode == ConnectionMode.ST_USB
                        && fileJob.DstConnection.Parent.DisplayName.Contains("T9"))
                    {
                        _bIsEDB = true;
                        MediaType = FileFormatManager.RetrieveFileMediaType(sourceFile);
                    }
                    if (_bIsEDB && (((MediaType & EMediaType.Music) == EMediaType.Music)
                        || ((MediaType & EMediaType.Movie) == EMediaType.Movie)
                        || ((MediaType & EMediaType.Photo) == EMediaType.Photo)))
                    {
                        // Metadata is read from the original source at position 0, while the bytes
                        // sent come from sourceFile, which may be the converted file.
                        string filepath = (string)fileJob.ParameterList[0];
                        DBFile dbfile = GetMetaDataForACEDB(filepath, destDeviceFile.FullName, MediaType);
                        deviceJob = deviceFileSrv.TransferToDeviceForACEDB(sourceFile, destDeviceFile.FullName, this.StructSerialize(dbfile));
                      
                    }
                    else // ACEDB 파일이 아닌 일반 파일은 예전 방식 처리.
                        deviceJob = deviceFileSrv.TransferToDevice(sourceFile, destDeviceFile.FullName);

                    fileJob.CurrentDeviceJob = deviceJob;
                    // Add throws if the ID is already registered; there is no catch inside this
                    // delegate.
                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, fileJob);
                }
            }));
        }

        /// <summary>
        /// Fills the DBFile record for an ACEDB transfer with the folder and file name of the
        /// device target and a fixed media type code. The type is checked in the order music,
        /// photo, movie, and for music the tags are read from the source. Other types leave
        /// dwMediaType at its default.
        /// </summary>
        private DBFile GetMetaDataForACEDB(string source, string targetPath, EMediaType mediaType)
        {
            DBFile dbfile = new DBFile();
            dbfile.iCommon.filePath = System.IO.Path.GetDirectoryName(targetPath);
            dbfile.iCommon.fileName = System.IO.Path.GetFileName(targetPath);
            IMetadataManager mgr = new MetadataManagerFacade();

            if ((mediaType & EMediaType.Music) == EMediaType.Music)
            {
                dbfile.dwMediaType = 0x00010000;
                AudioMetadata audiometa = null;

                // If the tags cannot be read, the record goes out with only its path fields and
                // media type code.
                if (!mgr.GetAudioMetadata(source, out audiometa))
                    return dbfile;

                dbfile.iMusic.album = audiometa.Album;
                dbfile.iMusic.artist = audiometa.Artist;
                dbfile.iMusic.genre = audiometa.Genre;
                dbfile.iMusic.composer = audiometa.Composer;
                dbfile.iMusic.nTrackNo = audiometa.TrackNo;
                dbfile.iMusic.nYear = audiometa.Year;
                dbfile.iMusic.title = audiometa.Title;

                
            }else if((mediaType & EMediaType.Photo)== EMediaType.Photo)
            {
                dbfile.dwMediaType = 0x00020000;
            }else if((mediaType & EMediaType.Movie)== EMediaType.Movie)
            {
                dbfile.dwMediaType = 0x00040000;
            }

           
            return dbfile;
        }

        /// <summary>
        /// Runs on its own thread. PRPlayerController sends the file, and the job's end event
        /// reports COMPLETED, or FAILED with the exception message.
        /// </summary>
        public  void PlayReadyTransferThreadFunc(Object obj)
        {
            PRParam param = (PRParam)obj;
            try
            {
                PRPLAYERCORELib.PRPlayerController prPlayerController = new PRPLAYERCORELib.PRPlayerController();
                prPlayerController.SetFileName(param.srcPath);
                prPlayerController.TransferFileToDevice(param.hwid, param.destPath, 60000);

                param.filejob.SimulateJobEndEvent(new JobInfo(DeviceJobState.COMPLETED, DeviceJobError.SUCCESS, string.Empty, string.Empty, 0, ""));
            }
            catch (Exception e)
            {
                param.filejob.SimulateJobEndEvent(new JobInfo(DeviceJobState.FAILED, DeviceJobError.JOB_ERROR, string.Empty, string.Empty, 1, e.Message));
            }
        }

        /// <summary>
        /// Prepares a transfer to the device, with the source path at position 0 and the device
        /// File_ at position 1.
        /// </summary>
        public void TransferToDevice(string sourcePath, IFile_ deviceFile, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(sourcePath);
            fileJob.ParameterList.Add(deviceFile);

            ((FileJob_)fileJob).BeginFunc = TransferToDeviceFunc;
        }

        /// <summary>
        /// Prepares a conversion only; ParameterList holds the source path and device file as in
        /// TransferToDevice, and the worker converts without sending.
        /// </summary>
        public void ConvertVideoFile(string sourcePath, IFile_ deviceFile, ref IConvertJob convertJob)
        {
            convertJob.ParameterList.Clear();
            convertJob.ParameterList.Add(sourcePath);
            convertJob.ParameterList.Add(deviceFile);

            ((ConvertJob)convertJob).BeginFunc = ConvertVideoFileFunc;
        }

        /// <summary>
        /// On the dispatcher, builds a filter chain for the destination connection under the parent
        /// file job, with no completion callback. The chain runs only if it is non-empty and the
        /// job is valid. Otherwise JobEndEvent and the parent's SubJobEndEvent are set at once,
        /// releasing anything waiting on them.
        /// </summary>
        private void ConvertVideoFileFunc(object state)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
            {
                ConvertJob socket = state as ConvertJob;
                if (socket == null)
                    return;

                var filter = _filterMgr.MakeFilter(((File_)socket.ParameterList[1]).Connection, (FileJob_)socket.ParentJob, null);

                if (filter != null && filter.Count > 0 && socket.IsValidJob)
                    _filterMgr.DoFilter(filter);
                else
                {
                    socket.JobEndEvent.Set();
                    socket.ParentJob.SubJobEndEvent.Set();
                }
            }));
        }

        /// <summary>
        /// Worker for Rename; the file must be a File_ and the new name a non-null string.
        /// </summary>
        public void RenameFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            File_ file = (File_)job.ParameterList[0];
            string newName = (string)job.ParameterList[1];
            // Names holding any of the characters \ / : * ? " < > | end as COMPLETED with error
            // JOB_CANCELLED and a NotSupport message, without a native call.
            if (newName.Contains(@"\") || newName.Contains(@"/") || newName.Contains(@":") ||
                newName.Contains(@"*") || newName.Contains(@"?") || newName.Contains("\"") ||
                newName.Contains(@"<") || newName.Contains(@">") || newName.Contains(@"|"))
            {
                job.SimulateJobEndEvent(new JobInfo(DeviceJobState.COMPLETED, DeviceJobError.JOB_CANCELLED, Res.MNU_NotAvailable,
                  "NotSupport", 1, "not support special characters"));
                return;
            }

            // An empty name ends as COMPLETED with no error and leaves the file unchanged.
            if (newName == "")
            {
                job.SimulateJobEndEvent(new JobInfo(DeviceJobState.COMPLETED, DeviceJobError.NONE, "", "", 0, ""));
                return;
            }

            try
            {
                IDevFileService deviceFileSrv = QueryDevFileService(file.Connection);
                if (deviceFileSrv == null)
                    return;

                lock (DevFileServiceWrapper._jobs)
                {
                    job.SrcConnection = file.Connection;

                    IJob deviceJob = deviceFileSrv.Rename(file.FullName, newName);
                    job.CurrentDeviceJob = deviceJob;

                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                }
            }
            catch (Exception exp)
            {
            }
        }

        public void Rename(IFile_ file, string newName, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(file);     // IFile_
            fileJob.ParameterList.Add(newName);  // new file name

            ((FileJob_)fileJob).BeginFunc = RenameFunc;
        }

        /// <summary>
        /// Worker for Delete; same flow as the other workers, with file.FullName passed to the
        /// native Delete.
        /// </summary>
        public void DeleteFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            File_ file = (File_)job.ParameterList[0];

            try
            {
                IDevFileService deviceFileSrv = QueryDevFileService(file.Connection);
                if (deviceFileSrv == null)
                    return;


                    lock (DevFileServiceWrapper._jobs)
                    {
                            job.SrcConnection = file.Connection;
                            IJob deviceJob = deviceFileSrv.Delete(file.FullName);
                            job.CurrentDeviceJob = deviceJob;

                            DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                    }
                }
            
            catch (Exception exp)
            {
            }
        }

        /// <summary>
        /// file must be a File_, since the worker casts position 0 directly.
        /// </summary>
        public void Delete(IFile_ file, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(file);  // IFile_

            ((FileJob_)fileJob).BeginFunc = DeleteFunc;
        }


        /// <summary>
        /// Worker for ListPlaylist; the native call gets the whole FullName of the playlist file.
        /// </summary>
        public void ListPlayListFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            File_ file = (File_)job.ParameterList[0];

            try
            {
                IDevFileService deviceFileSrv = QueryDevFileService(file.Connection);
                if (deviceFileSrv == null)
                    return;

                lock (DevFileServiceWrapper._jobs)
                {
                    job.SrcConnection = file.Connection;
                    IJob deviceJob = deviceFileSrv.ListPlaylist(file.FullName);
                    job.CurrentDeviceJob = deviceJob;

                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                }
            }
            catch (Exception exp)
            {
            }
        }

        public void ListPlaylist(IFile_ file, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(file);  // IFile_

            ((FileJob_)fileJob).BeginFunc = ListPlayListFunc;
        }

        /// <summary>
        /// Worker for CreatePlaylist. The folder is the directory part of FullName, e.g.
        /// "Phone\Playlists" for "Phone\Playlists\mix", while the playlist name comes from
        /// file.Name, not from FullName.
        /// </summary>
        public void CreatePlaylistFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            File_ file = (File_)job.ParameterList[0];

            try
            {
                IDevFileService deviceFileSrv = QueryDevFileService(file.Connection);
                if (deviceFileSrv == null)
                    return;

                lock (DevFileServiceWrapper._jobs)
                {
                    job.SrcConnection = file.Connection;
                    string path = System.IO.Path.GetDirectoryName(file.FullName);
                    IJob deviceJob = deviceFileSrv.CreatePlaylist(path, file.Name);
                    job.CurrentDeviceJob = deviceJob;

                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                }
            }
            catch
            {
            }
        }

        public void CreatePlaylist(IFile_ file, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(file);  // IFile_

            ((FileJob_)fileJob).BeginFunc = CreatePlaylistFunc;
        }

        /// <summary>
        /// Worker for DeletePlaylist; it splits folder and name the same way as CreatePlaylistFunc.
        /// </summary>
        public void DeletePlaylistFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            File_ file = (File_)job.ParameterList[0];

            try
            {
                IDevFileService deviceFileSrv = QueryDevFileService(file.Connection);
                if (deviceFileSrv == null)
                    return;

                lock (DevFileServiceWrapper._jobs)
                {
                    job.SrcConnection = file.Connection;
                    string path = System.IO.Path.GetDirectoryName(file.FullName);
                    IJob deviceJob = deviceFileSrv.DeletePlaylist(path, file.Name);
                    job.CurrentDeviceJob = deviceJob;

                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                }
            }
            catch
            {
            }
        }

        public void DeletePlaylist(IFile_ file, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(file);  // IFile_

            ((FileJob_)fileJob).BeginFunc = DeletePlaylistFunc;
        }


        /// <summary>
        /// Worker for ListPlaylistItem, with the same folder and name split.
        /// </summary>
        public void ListPlaylistItemFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            File_ file = (File_)job.ParameterList[0];

            try
            {
                IDevFileService deviceFileSrv = QueryDevFileService(file.Connection);
                if (deviceFileSrv == null)
                    return;

                lock (DevFileServiceWrapper._jobs)
                {
                    job.SrcConnection = file.Connection;
                    string path = System.IO.Path.GetDirectoryName(file.FullName);
                    IJob deviceJob = deviceFileSrv.ListPlaylistItem(path, file.Name);
                    job.CurrentDeviceJob = deviceJob;

                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                }
            }
            catch
            {
            }
        }

        public void ListPlaylistItem(IFile_ file, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(file);  // IFile_

            ((FileJob_)fileJob).BeginFunc = ListPlaylistItemFunc;
        }

        /// <summary>
        /// Worker for InsertPlaylistItem; itemPath at position 1 is passed through unchanged as the
        /// item to add.
        /// </summary>
        public void InsertPlaylistItemFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            File_ file = (File_)job.ParameterList[0];
            string itemPath = (string)job.ParameterList[1];

            try
            {
                IDevFileService deviceFileSrv = QueryDevFileService(file.Connection);
                if (deviceFileSrv == null)
                    return;

                lock (DevFileServiceWrapper._jobs)
                {
                    job.SrcConnection = file.Connection;
                    string path = System.IO.Path.GetDirectoryName(file.FullName);
                    IJob deviceJob = deviceFileSrv.InsertPlaylistItem(path, file.Name, itemPath);
                    job.CurrentDeviceJob = deviceJob;

                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                }
            }
            catch
            {
            }
        }

        public void InsertPlaylistItem(IFile_ file, string itemPath, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(file);     // IFile_
            fileJob.ParameterList.Add(itemPath);

            ((FileJob_)fileJob).BeginFunc = InsertPlaylistItemFunc;
        }

        /// <summary>
        /// Worker for DeletePlaylistItem; it mirrors InsertPlaylistItemFunc with the native delete
        /// call.
        /// </summary>
        public void DeletePlaylistItemFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            File_ file = (File_)job.ParameterList[0];
            string itemPath = (string)job.ParameterList[1];

            try
            {
                IDevFileService deviceFileSrv = QueryDevFileService(file.Connection);
                if (deviceFileSrv == null)
                    return;

                lock (DevFileServiceWrapper._jobs)
                {
                    job.SrcConnection = file.Connection;
                    string path = System.IO.Path.GetDirectoryName(file.FullName);
                    IJob deviceJob = deviceFileSrv.DeletePlaylistItem(path, file.Name, itemPath);
                    job.CurrentDeviceJob = deviceJob;

                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                }
            }
            catch
            {
            }
        }

        public void DeletePlaylistItem(IFile_ file, string itemPath, ref IFileJob_ fileJob)
        {
            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(file);     // IFile_
            fileJob.ParameterList.Add(itemPath);

            ((FileJob_)fileJob).BeginFunc = DeletePlaylistItemFunc;
        }

        /// <summary>
        /// Returns an empty string when no service is found, otherwise the native name for
        /// driveIndex.
        /// </summary>
        public string GetDriveName(IDeviceConnection connection, int driveIndex)
        {
            IDevFileService fileService = QueryDevFileService(connection);
            if (fileService != null)
            {
                return fileService.get_DriveName(driveIndex);
            }
            return string.Empty;
        }

        /// <summary>
        /// For WPD connections the drive, without its trailing backslash, is put in front of the
        /// path, e.g. "D:\" and "\Music" give "D:\Music"; other modes pass sourcePath as given. An
        /// empty string is returned when no service is found.
        /// </summary>
        public string IsExistFileInDevice(IDeviceConnection connection, string sourcePath, string fileName, bool isRecursive, bool isUpload)
        {
            IDevFileService fileService = QueryDevFileService(connection);
            if (fileService == null)
            {
                return string.Empty;
            }
            string drive = connection.Drive;
            if (!string.IsNullOrEmpty(drive))
            {
                drive = drive.TrimEnd('\\');
            }
            if (connection.ConnectionMode == ConnectionMode.WPD)
            {
                sourcePath = drive + sourcePath;
            }
            string path = fileService.IsExistFileInDevice(sourcePath, fileName, isRecursive, isUpload);

            return path;
        }

        /// <summary>
        /// Blocking metadata read; returns null when no service is found, otherwise the converted
        /// native result.
        /// </summary>
        public IMetaDataInfo_ GetMetaDataForMTP2(IDeviceConnection conInfo, string srcPath)
        {
            IDevFileService deviceFileSrv = QueryDevFileService(conInfo);
            IMetaDataInfo_ iinfo = null;

            if (deviceFileSrv != null)
            {
                IMetaDataInfo info = deviceFileSrv.GetMetaDataInfo2(srcPath);
                iinfo = DevFileServiceWrapper.ConvertMetaDataInfo(info);
            }
            return iinfo;
        }

        /// <summary>
        /// Returns 0 for a missing connection or service, otherwise the native drive count.
        /// </summary>
        public int GetDriveCount(IDeviceConnection connection)
        {
            if (connection == null)
            {
                return 0;
            }
            IDevFileService fileService = QueryDevFileService(connection);
            if (fileService == null)
            {
                return 0;
            }

            return fileService.DriveCount;
        }

        /// <summary>
        /// Fetches the current date from a fixed web address over HTTP, reads the body as UTF-8 XML
        /// and returns the text of the root's NowDate child. An empty body gives an empty string.
        /// Exceptions are not caught here.
        /// </summary>
        private string GetCurrentTime()
        {
            var strCurrentDate = string.Empty;

            System.Net.HttpWebRequest request = null;
            request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("http://timeserver.example/xml/common/nowDate.xml");
            request.KeepAlive = false;

            System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
            Stream stream = response.GetResponseStream();
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            string document = reader.ReadToEnd();
            stream.Close();
            response.Close();

            if (document.Length > 0)
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(document);

                System.Xml.XmlNode root = doc.DocumentElement;
                strCurrentDate = root.SelectSingleNode("NowDate").InnerText;
            }

            return strCurrentDate;
        }

        /// <summary>
        /// Sends DRM time limits to the pool. GetCurrentTime runs before the try block, so its
        /// exceptions reach the caller, while later errors are logged and give 0. If neither DRM
        /// account check returns true, nothing is sent and 0 is returned.
        /// </summary>
        public int UpdateTimeTable(IDeviceConnection connection, string path)
        {
            var _precode = 0;

            var currentTime = GetCurrentTime();
            var isEnabled = false;

            try
            {
                Boolean isExpired;
                Int64 nStartLimit, nLimitCount;

                // The second check runs only if the first fails, so the out values used below come
                // from whichever call returned true.
                if (DRMManager.__MA_GetExpTime("multistage@musiccity", out isExpired, out nStartLimit, out nLimitCount))
                {
                    isEnabled = true;
                }
                else if (DRMManager.__MA_GetExpTime("yepp@musiccity", out isExpired, out nStartLimit, out nLimitCount))
                {
                    isEnabled = true;
                }

                if (isEnabled)
                {
                    if (string.IsNullOrEmpty(path))
                    {
                        // Each value passes through int, which keeps only its low 32 bits with the
                        // sign extended, before widening back to Int64. An empty current time
                        // makes long.Parse throw, and the catch turns that into a return of 0. An
                        // empty path selects UpdateTimeTable; any other path selects
                        // UpdateTimeTable2 with that path.
                        _precode = DevFileServiceWrapper._devFileServicePool.UpdateTimeTable((Int64)(int)long.Parse(currentTime),
                                                                    (Int64)(int)nStartLimit,
                                                                    (Int64)(int)nLimitCount,
                                                                    StructSerialize(((IDevice)connection.Parent).DevInfo),
                                                                    (connection).Parent.UID);
                    }
                    else
                    {
                        _precode = DevFileServiceWrapper._devFileServicePool.UpdateTimeTable2((Int64)(int)long.Parse(currentTime),
                                                                    (Int64)(int)nStartLimit,
                                                                    (Int64)(int)nLimitCount,
                                                                    StructSerialize(((IDevice)connection.Parent).DevInfo),
                                                                    (connection).Parent.UID,
                                                                    path);
                    }
                }

            }
            catch (Exception e)
            {
                OBRARENLogger.OutputDebugString(e.ToString());
            }

            return _precode;
        }
        /// <summary>
        /// Same as the overload, with an empty path.
        /// </summary>
        public int UpdateTimeTable(IDeviceConnection connection)
        {
            return UpdateTimeTable(connection, string.Empty);
        }

        /// <summary>
        /// Copies the unmanaged layout of a marshalable object into a new byte array through a
        /// temporary global block; returns null if marshaling throws.
        /// </summary>
        public byte[] StructSerialize(object data)
        {
            byte[] bufffer = null;

            try
            {
                int size = System.Runtime.InteropServices.Marshal.SizeOf(data);

                IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
                System.Runtime.InteropServices.Marshal.StructureToPtr(data, ptr, false);
                bufffer = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy(ptr, bufffer, 0, size);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
            }
            catch (Exception serializeExpert)
            {
                serializeExpert.Message.ToString();
            }

            return bufffer;
        }

        /// <summary>
        /// Forwards the path to the pool's ExecuteBrowser.
        /// </summary>
        public void OpenBrowser(string path)
        {
            DevFileServiceWrapper._devFileServicePool.ExecuteBrowser(path);
        }


        /// <summary>
        /// Turns a device hardware ID into the key FindWPDDevice takes, then registers file events
        /// on the pool for every listed connection with modemIndex. Nothing happens for an empty ID
        /// or for one lacking "VID_" or "&amp;PID_" past index 0.
        /// </summary>
        public void RegistDeviceForWPD(List<IDeviceConnectionInfo> listMtpCon, string HardwareID, int volumeCnt, int modemIndex)
        {
            if (string.IsNullOrEmpty(HardwareID))
                return;

            int index = HardwareID.IndexOf("&PID_");
            int index2 = HardwareID.IndexOf("VID_");

            if ((index > 0) && (index2 > 0))
            {

                // Keeps the text from "VID_" through the four characters after "&PID_" (5 + 4 =
                // 9); e.g. "USB\VID_1234&PID_5678&MI_00" gives "VID_1234&PID_5678".
                string fixedHWID = HardwareID.Substring(index2, index - index2 + 9);

                string modemStr = string.Empty;
                index2 = HardwareID.IndexOf("MODEM#");
                if (index2 > 0)
                {
                    modemStr = HardwareID.Substring(index2 + 6);
                    index = modemStr.IndexOf("#{");
                    if (index > 0)
                    {
                        // The cut stops one character before "#{", e.g. "abc1#{..." keeps "abc",
                        // which is appended after a '|'.
                        modemStr = modemStr.Substring(0, index - 1);
                        fixedHWID += "|" + modemStr;

                    }
                }
                else if (volumeCnt > -1)
                {
                    // With no modem part and a volumeCnt of 0 or more, the VID/PID key is replaced
                    // by the whole hardware ID up to its last '$', or by the whole ID when no '$'
                    // sits past index 0.
                    index2 = HardwareID.LastIndexOf("$");
                    if (index2 > 0)
                        fixedHWID = HardwareID.Substring(0, index2);
                    else
                        fixedHWID = HardwareID;
                }

                DevFileServiceWrapper._devFileServicePool.FindWPDDevice(fixedHWID, volumeCnt);

                for (int i = 0; i < listMtpCon.Count(); i++)
                    DevFileServiceWrapper._devFileServicePool.RegisterFileEvent((uint)listMtpCon[i].DeviceConnectionID , (uint)listMtpCon[i].HardwareIndex, (uint)modemIndex);
            }
        }

        #region Stream Service
        /// <summary>
        /// Sends an in-memory buffer to the device. Unlike the other setup methods, this one leaves
        /// ParameterList alone and captures buffer and deviceFile in the BeginFunc lambda.
        /// </summary>
        public void TransferToDevice(Byte[] buffer, IFile_ deviceFile, ref IFileJob_ fileJob)
        {
            ((FileJob_)fileJob).BeginFunc = (state) =>
            {
                FileJob_ job = state as FileJob_;
                IDevFileService deviceFileSrv = QueryDevFileService(deviceFile.Connection);
                if (deviceFileSrv == null)
                    return;

                lock (DevFileServiceWrapper._jobs)
                {
                    job.SrcConnection = null;
                    job.DstConnection = deviceFile.Connection;
                    MembufferInfo memInfo = new MembufferInfo();
                    // Marshal.SizeOf of a byte is 1, so size equals buffer.Length; an empty buffer
                    // makes buffer[0] throw.
                    int size = System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]) * buffer.Length;
                    memInfo.pBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
                    System.Runtime.InteropServices.Marshal.Copy(buffer, 0, memInfo.pBuffer, buffer.Length);
                    memInfo.nLength = (uint)buffer.Length;
                    // The native side receives the serialized MembufferInfo holding the pointer
                    // and length; the unmanaged copy is freed as soon as TransferToDevice2
                    // returns.
                    IJob deviceJob = deviceFileSrv.TransferToDevice2(StructSerialize(memInfo), buffer.Length, deviceFile.FullName);
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(memInfo.pBuffer);
                    job.CurrentDeviceJob = deviceJob;

                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                }
            };
        }
        #endregion

        /// <summary>
        /// Prepares the creation of a folder called name inside the device folder file.
        /// </summary>
        public void CreateFolderInDevice(IFile_ file, string name, ref IFileJob_ fileJob)
        {

            fileJob.ParameterList.Clear();
            fileJob.ParameterList.Add(file);  // IFile_
            fileJob.ParameterList.Add(name); // Name

            ((FileJob_)fileJob).BeginFunc = CreateFolderInDeviceFunc;
        }

        /// <summary>
        /// Worker for CreateFolderInDevice; file.FullName is the parent and name is the new child.
        /// </summary>
        public void CreateFolderInDeviceFunc(object state)
        {
            FileJob_ job = state as FileJob_;
            if (job == null)
                return;

            File_ file = (File_)job.ParameterList[0];
            string name = (string)job.ParameterList[1];

            try
            {
                IDevFileService deviceFileSrv = QueryDevFileService(file.Connection);
                if (deviceFileSrv == null)
                    return;

                lock (DevFileServiceWrapper._jobs)
                {
                    job.SrcConnection = file.Connection;
                    IJob deviceJob = deviceFileSrv.CreateChildFolder(file.FullName, name);
                    job.CurrentDeviceJob = deviceJob;

                    DevFileServiceWrapper._jobs.Add(deviceJob.ID, job);
                }
            }
            catch (Exception exp)
            {
            }
        }

        /// <summary>
        /// Carries the source path, device folder segment, hardware ID and job to the transfer
        /// thread as one ParameterizedThreadStart argument.
        /// </summary>
        class PRParam
        {
            public String srcPath;
            public String destPath;
            public String hwid;
            public FileJob_ filejob;

            public PRParam(String src, String dest, String id, FileJob_ job)
            {
                srcPath = src;
                destPath = dest;
                hwid = id;
                filejob = job;
            }
        }
    }
}
