/*
 * Implements the playlist, rename, drive and file-lookup operations of DeviceHelper against a
 * connected device. Each playlist operation builds a path under the device's default media folder
 * and asks FileService to fill in a FileJob_. It then stores the caller's ExecCallback and any
 * extra values in the job's TemporaryDic, attaches per-file and JobEnd handlers, and calls Begin.
 * Those handlers later read the values back from the dictionary and turn the job's DeviceJobError
 * into a CallbackInfo. Overloads that take only an EContentsType act on the first connection in
 * Device.DeviceConnectionList that is browsable and internal, and do nothing when there is none.
 * Exceptions are caught and only logged, so callers see failures only through callbacks.
 */
using System;
using System.IO;
using System.Diagnostics;
using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;
using Kies.Interface.MainUI;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader;
using Kies.Interface.Multimedia;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.Util;

namespace Kies.Common.DeviceService
{
    public partial class DeviceHelper : IDeviceHelper
    {
        /// <summary>
        /// Starts an asynchronous listing of the playlist default folder on an internal, browsable
        /// connection; each listed entry is reported through ListPlaylist_Listed and completion
        /// through List_JobEnd.
        /// </summary>
        public void ListPlaylist(IDeviceConnectionInfo conInfo, ExecCallback callback)
        {
            try
            {
                OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> ListPlaylist(+)"));
                
                // Only the internal browsable volume is accepted; any other connection, or null,
                // takes the failure branch without creating a job.
                if (conInfo != null && conInfo.CanBeBrowsed && conInfo.VolumeInfo == VolumeInfo.Internal)
                {
                    IFile_ _default = FileService.GetMediaDefaultFolder((IDeviceConnection)conInfo, EContentsType.Playlist);
                    IFileJob_ fileJob_ = new FileJob_();
                    FileService.ListPlaylist(_default, ref fileJob_);
                    // The callback must be stored and the handlers attached before Begin, because
                    // the handlers look the callback up in TemporaryDic when the job raises its
                    // events.
                    fileJob_.TemporaryDic.Add("callback", callback);

                    fileJob_.Listed += new EventHandler<FileEventArgs>(ListPlaylist_Listed);
                    fileJob_.JobEnd += new EventHandler<JobEventArgs>(List_JobEnd);

                    fileJob_.Begin();
                }
                else
                {
                    // With a null callback the failure is silent: nothing is reported and control
                    // falls through to the closing log line.
                    if (callback != null)
                    {
                        callback(new CallbackInfo(CallError.Failed, CallStatus.FailToListPlaylist, "Invalid connection information", 0, 0, null));                        
                        OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> ListPlaylist(-) : => Error Invalid con"));
                        return;
                    }
                }
                OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> ListPlaylist(-)"));
            }
            catch (Exception e)
            {
                Trace.WriteLine("errMsg : " + e.Message);
            }
        }

        /// <summary>
        /// Runs once for each Listed event of a job started by ListPlaylist and forwards that entry
        /// to the stored callback.
        /// </summary>
        void ListPlaylist_Listed(object sender, FileEventArgs e)
        {
            IFileJob_ job = sender as IFileJob_;
            if (job.TemporaryDic.ContainsKey("callback"))
            {
                ExecCallback callback = job.TemporaryDic["callback"] as ExecCallback;
                if (callback != null)
                {
                    // Any job error other than NoError becomes CallError.Failed; the status is
                    // Finish for every entry, and the job's error message goes out as the callback
                    // message.
                    CallError error = e.JobInfo.Error == DeviceJobError.NoError ? CallError.None : CallError.Failed;
                    CallStatus status = CallStatus.Finish;
                    // Copies the listed file's path, PUOID, object id, size, timestamps and
                    // directory flag into a FileInfo_ tied to the job's source connection.
                    FileInfo_ File = new FileInfo_(job.SrcConnection, e.File.FullName, e.File.PUOID, e.File.ObjectID, e.File.Size, e.File.CreatedTime, e.File.ModifiedTime, e.File.IsDirectory);
                    callback(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, 0, 0, File));
                }
            }
        }




        /// <summary>
        /// Picks the first connection that is browsable and internal and creates the playlist on
        /// it; when no connection matches, no callback is made.
        /// </summary>
        public void CreatePlaylist(EContentsType type, string playlistName, ExecCallback callback)
        {
           OBRARENLogger.OutputDebugString((String.Format("[jdoe]<DH> CreatePlaylist with type(+) : {0}", playlistName)));
            try
            {
                OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> CreatePlaylist before func(+)"));
                for (int i = 0; i < Device.DeviceConnectionList.Count; ++i)
                {
                    IDeviceConnection conInfo = Device.DeviceConnectionList[i] as IDeviceConnection;
                    if (conInfo != null && conInfo.CanBeBrowsed && conInfo.VolumeInfo == VolumeInfo.Internal)
                    {
                        this.CreatePlaylist(conInfo as IDeviceConnectionInfo, playlistName, callback);
                        // Stops after the first match, so at most one playlist is created even
                        // when several connections qualify.
                        break;
                    }
                }
                OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> CreatePlaylist before func(-)"));
            }
            catch (Exception e)
            {
                OBRARENLogger.OutputDebugString("errMsg : " + e.Message);
            }
            OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> CreatePlaylist with type(-) : {0}", playlistName));
        }


        /// <summary>
        /// Creates a playlist file named playlistName inside the connection's playlist default
        /// folder; the new file is reported through CreatePlaylist_Created and completion through
        /// CreatePlaylist_JobEnd.
        /// </summary>
        public void CreatePlaylist(IDeviceConnectionInfo conInfo, string playlistName, ExecCallback callback)
        {
            try
            {
                OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> CreatePlaylist(+) : {0}", playlistName));
                if (conInfo != null && conInfo.CanBeBrowsed && conInfo.VolumeInfo == VolumeInfo.Internal)
                {
                    OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> CreatePlaylist Set info(+)"));                    
                    IFile_ _default = FileService.GetMediaDefaultFolder((IDeviceConnection)conInfo, EContentsType.Playlist);
                    // The target path is the default folder plus a backslash plus the name; for
                    // example, a folder FullName of "A\B" and the name "Mix" give "A\B\Mix".
                    IFile_ _targetFile = FileService.GetDeviceFile((IDeviceConnection)conInfo, _default.FullName + "\\" + playlistName);
                    IFileJob_ fileJob_ = new FileJob_();
                    FileService.CreatePlaylist(_targetFile, ref fileJob_);
                    OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> CreatePlaylist Set info(-)"));

                    OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> CreatePlaylist Start Func(+)"));
                    // As in ListPlaylist, the callback is stored and the handlers are subscribed
                    // before Begin so that the job's events can reach the caller.
                    fileJob_.TemporaryDic.Add("callback", callback);
                    fileJob_.Created += new EventHandler<FileEventArgs>(CreatePlaylist_Created);
                    fileJob_.JobEnd += new EventHandler<JobEventArgs>(CreatePlaylist_JobEnd);

                    fileJob_.Begin();
                    OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> CreatePlaylist Start Func(-)"));
                }
                else
                {
                    // A null callback makes this failure branch silent, and execution reaches the
                    // final log line as if the call had succeeded.
                    if (callback != null)
                    {
                        callback(new CallbackInfo(CallError.Failed, CallStatus.FailToListPlaylist, "Invalid connection information", 0, 0, null));                        
                        OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> CreatePlaylist(-) : {0} => Error Invalid con", playlistName));
                        return;
                    }
                }
                OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> CreatePlaylist(-) : {0}", playlistName));
            }
            catch (Exception e)
            {
                OBRARENLogger.OutputDebugString("errMsg : " + e.Message);
            }
        }

        /// <summary>
        /// Deletes the named playlist on the first browsable internal connection, using the
        /// connection overload below.
        /// </summary>
        public void DeletePlaylist(EContentsType type, string playlistName, ExecCallback callback)
        {
            try
            {
                for (int i = 0; i < Device.DeviceConnectionList.Count; ++i)
                {
                    IDeviceConnection conInfo = Device.DeviceConnectionList[i] as IDeviceConnection;
                    if (conInfo != null && conInfo.CanBeBrowsed && conInfo.VolumeInfo == VolumeInfo.Internal)
                    {
                        this.DeletePlaylist(conInfo as IDeviceConnectionInfo, playlistName, callback);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("errMsg : " + e.Message);
            }
        }

        /// <summary>
        /// Deletes playlistName from the connection's playlist default folder; per-file results go
        /// to fileJob_Deleted and completion goes to Delete_JobEnd.
        /// </summary>
        public void DeletePlaylist(IDeviceConnectionInfo conInfo, string playlistName, ExecCallback callback)
        {
            try
            {
                OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> DeletePlaylist(+) : {0}", playlistName));
                if (conInfo != null && conInfo.CanBeBrowsed && conInfo.VolumeInfo == VolumeInfo.Internal)
                {

                    IFile_ _default = FileService.GetMediaDefaultFolder((IDeviceConnection)conInfo, EContentsType.Playlist);
                    // Builds the same folder-plus-backslash-plus-name path as CreatePlaylist, so a
                    // name passed to create can be passed here unchanged.
                    IFile_ _targetFile = FileService.GetDeviceFile((IDeviceConnection)conInfo, _default.FullName + "\\" + playlistName);
                    IFileJob_ fileJob_ = new FileJob_();
                    FileService.DeletePlaylist(_targetFile, ref fileJob_);
                    fileJob_.TemporaryDic.Add("callback", callback);

                    fileJob_.Deleted += new EventHandler<FileEventArgs>(fileJob_Deleted);
                    fileJob_.JobEnd += new EventHandler<JobEventArgs>(Delete_JobEnd);

                    fileJob_.Begin();
                }
                else
                {
                    if (callback != null)
                    {
                        callback(new CallbackInfo(CallError.Failed, CallStatus.FailToListPlaylist, "Invalid connection information", 0, 0, null));
                        OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> DeletePlaylist(-) : {0} => Error Invalid con", playlistName));
                        return;
                    }
                }
                OBRARENLogger.OutputDebugString(String.Format("[jdoe]<DH> DeletePlaylist(-) : {0}", playlistName));
            }
            catch (Exception e)
            {
                Trace.WriteLine("errMsg : " + e.Message);
            }
        }

        /// <summary>
        /// Lists the entries of one playlist on the first browsable internal connection, looking in
        /// the default folder for the given content type.
        /// </summary>
        public void ListPlaylistItem(EContentsType type, string playlistName, ExecCallback callback)
        {
            try
            {
                for (int i = 0; i < Device.DeviceConnectionList.Count; ++i)
                {
                    IDeviceConnection conInfo = Device.DeviceConnectionList[i] as IDeviceConnection;
                    if (conInfo != null && conInfo.CanBeBrowsed && conInfo.VolumeInfo == VolumeInfo.Internal)
                    {
                        // The default folder comes from the caller's type here, not from
                        // EContentsType.Playlist as in the create and delete overloads.
                        IFile_ _default = FileService.GetMediaDefaultFolder(conInfo, type);
                        IFile_ _targetFile = FileService.GetDeviceFile(conInfo, _default.FullName + "\\" + playlistName);
                        IFileJob_ fileJob_ = new FileJob_();
                        FileService.ListPlaylistItem(_targetFile, ref fileJob_);
                        fileJob_.TemporaryDic.Add("callback", callback);
                        fileJob_.Listed += new EventHandler<FileEventArgs>(ListPlaylistItem_Listed);
                        fileJob_.JobEnd += new EventHandler<JobEventArgs>(List_JobEnd);
                        // The playlist name is stored so that ListPlaylistItem_Listed can return
                        // it as the message of each callback.
                        fileJob_.TemporaryDic.Add("playlistname", playlistName);
                        fileJob_.Begin();
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("errMsg : " + e.Message);
            }
        }

        /// <summary>
        /// Reports one playlist entry to the stored callback, with the status set to Finish.
        /// </summary>
        void ListPlaylistItem_Listed(object sender, FileEventArgs e)
        {
            IFileJob_ job = sender as IFileJob_;
            if (job.TemporaryDic.ContainsKey("callback"))
            {
                ExecCallback callback = job.TemporaryDic["callback"] as ExecCallback;
                if (callback != null)
                {
                    CallError error = e.JobInfo.Error == DeviceJobError.NoError ? CallError.None : CallError.Failed;
                    CallStatus status = CallStatus.Finish;
                    // Falls back to an empty name when the job carries no "playlistname" entry;
                    // the job's error message is never passed on from this handler.
                    string playListName = string.Empty;
                    if(job.TemporaryDic.ContainsKey("playlistname"))
                    {
                        playListName = (string)job.TemporaryDic["playlistname"];
                    }
                    FileInfo_ File = new FileInfo_(job.SrcConnection, e.File.FullName, e.File.PUOID, e.File.ObjectID, e.File.Size, e.File.CreatedTime, e.File.ModifiedTime, e.File.IsDirectory);
                    // The third CallbackInfo argument carries the playlist name instead of an
                    // error message, so callers can tell which playlist an entry belongs to.
                    callback(new CallbackInfo(error, status, playListName, 0, 0, File));
                }
            }
        }

        /// <summary>
        /// Rewrites itemPath for the device where needed and then hands it to the public overload;
        /// it returns without any callback when the connection or its Parent is null, or when
        /// Device is null.
        /// </summary>
        private void InsertPlaylistItem(IDeviceConnection conInfo, EContentsType type, string playlistName, string itemPath, ExecCallback callback)
        {
            if (conInfo == null || conInfo.Parent == null)
            {
                return;
            }

            string path = itemPath;
            if (Device != null)
            {
                // Rewriting applies only to MTP and FENLEVEL connections whose profile reports
                // "2.1" for the Contents property read here.
                if (conInfo.ConnectionMode == ConnectionMode.MTP || conInfo.ConnectionMode == ConnectionMode.FENLEVEL)
                {
                    string accept_type = Device.GetPropertyValueFromProfile("Contents", 131105);
                    if (accept_type != null && accept_type == "2.1")
                    {
                        // A path with no colon cannot be rewritten, so the item is dropped without
                        // calling the callback.
                        int index = itemPath.IndexOf(":");
                        if (index == -1)
                        {
                            return;
                        }
                        if (conInfo.VolumeInfo == VolumeInfo.Internal)
                        {
                            // The prefix replaces everything before the colon and the colon is
                            // kept; for example, "X:\Music\a.mp3" becomes "internal:\Music\a.mp3"
                            // on an internal volume.
                            path = "internal" + itemPath.Substring(index);
                        }
                        else
                        {
                            path = "external" + itemPath.Substring(index);
                        }
                    }
                }
                // The public overload does not receive conInfo; it resolves its own first
                // browsable internal connection.
                this.InsertPlaylistItem(type, playlistName, path, callback);
            }

        }

        /// <summary>
        /// Adds itemPath to the named playlist on the first browsable internal connection and, on
        /// success, raises InsertPlayListItemEvent.
        /// </summary>
        public void InsertPlaylistItem(EContentsType type, string playlistName, string itemPath, ExecCallback callback)
        {
            try
            {
                for (int i = 0; i < Device.DeviceConnectionList.Count; ++i)
                {
                    IDeviceConnection conInfo = Device.DeviceConnectionList[i] as IDeviceConnection;
                    if (conInfo != null && conInfo.CanBeBrowsed && conInfo.VolumeInfo == VolumeInfo.Internal)
                    {
                        IFile_ _default = FileService.GetMediaDefaultFolder(conInfo, type);
                        IFile_ _targetFile = FileService.GetDeviceFile(conInfo, _default.FullName + "\\" + playlistName);
                        IFileJob_ fileJob_ = new FileJob_();
                        FileService.InsertPlaylistItem(_targetFile, itemPath, ref fileJob_);
                        fileJob_.TemporaryDic.Add("callback", callback);
                        // Two JobEnd handlers are attached and run in subscription order:
                        // Exec_JobEnd first, then the anonymous handler.
                        fileJob_.JobEnd += new EventHandler<JobEventArgs>(Exec_JobEnd);
                        fileJob_.JobEnd += delegate(object obj, JobEventArgs e)
                        {
                            // The anonymous handler captures playlistName and itemPath, so the
                            // event reports the values given to this call, and it fires only when
                            // the job ended with NoError.
                            if (e.JobInfo.Error == DeviceJobError.NoError)
                            {
                                PlayListItemEventArgs args = new PlayListItemEventArgs(playlistName, itemPath);
                                // InsertPlayListItemEvent is invoked directly, so a null event would throw inside the
                                // job's event raise rather than in this method's try block.
                                InsertPlayListItemEvent(this, args);
                            }
                        };
                        fileJob_.Begin();

                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("errMsg : " + e.Message);
            }
        }

        /// <summary>
        /// Removes itemPath from the named playlist; the provider is carried through the job so
        /// that PlaylistItem_Deleted can return it to the caller.
        /// </summary>
        public void DeletePlaylistItem(EContentsType type, string playlistName, string itemPath, ITaskProvider provider, ExecCallback callback)
        {
            try
            {
                for (int i = 0; i < Device.DeviceConnectionList.Count; ++i)
                {
                    IDeviceConnection conInfo = Device.DeviceConnectionList[i] as IDeviceConnection;
                    if (conInfo != null && conInfo.CanBeBrowsed && conInfo.VolumeInfo == VolumeInfo.Internal)
                    {
                        IFile_ _default = FileService.GetMediaDefaultFolder(conInfo, type);
                        IFile_ _targetFile = FileService.GetDeviceFile(conInfo, _default.FullName + "\\" + playlistName);
                        IFileJob_ fileJob_ = new FileJob_();
                        FileService.DeletePlaylistItem(_targetFile, itemPath, ref fileJob_);
                        fileJob_.TemporaryDic.Add("callback", callback);
                        // Stores the provider, which may be null; the handler uses "as", so a
                        // missing or mistyped value also comes back as null.
                        fileJob_.TemporaryDic.Add("provider", provider);

                        fileJob_.Deleted += new EventHandler<FileEventArgs>(PlaylistItem_Deleted);
                        fileJob_.JobEnd += new EventHandler<JobEventArgs>(Exec_JobEnd);
                        fileJob_.Begin();

                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("errMsg : " + e.Message);
            }
        }

        /// <summary>
        /// Reports a deleted playlist entry with status PlaylistItemDeleted, passing along the
        /// stored provider together with the file information.
        /// </summary>
        void PlaylistItem_Deleted(object sender, FileEventArgs e)
        {
            IFileJob_ job = sender as IFileJob_;
            if (job.TemporaryDic.ContainsKey("callback"))
            {
                ExecCallback callback = job.TemporaryDic["callback"] as ExecCallback;
                if (callback != null)
                {
                    CallError error = e.JobInfo.Error == DeviceJobError.NoError ? CallError.None : CallError.Failed;
                    CallStatus status = CallStatus.PlaylistItemDeleted;
                    ITaskProvider provider = null;
                    if (job.TemporaryDic.ContainsKey("provider"))
                    {
                        provider = job.TemporaryDic["provider"] as ITaskProvider;
                    }
                    
                    FileInfo_ File = new FileInfo_(job.SrcConnection, e.File.FullName, e.File.PUOID, e.File.ObjectID, e.File.Size, e.File.CreatedTime, e.File.ModifiedTime, e.File.IsDirectory);
                    callback(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, 0, 0, File, provider));
                }
            }
        }

        /// <summary>
        /// Renames a device file through FileService; this method has no try block and no
        /// connection check, and it attaches only a NameChanged handler, with no JobEnd handler.
        /// </summary>
        public void RenameDeviceFile(IDeviceConnectionInfo conInfo, string sourcePath, string newName, ExecCallback callback)
        {
            IDeviceConnection deviceConInfo = conInfo as IDeviceConnection;
            IFile_ _targetFile = FileService.GetDeviceFile(deviceConInfo, sourcePath);
            IFileJob_ fileJob_ = new FileJob_();
            FileService.Rename(_targetFile, newName, ref fileJob_);
            fileJob_.TemporaryDic.Add("callback", callback);
            fileJob_.NameChanged += new EventHandler<FileNameChangedEventArgs>(DeviceFile_NameChanged);
            fileJob_.Begin();
        }

        /// <summary>
        /// Reports the rename to the stored callback, then empties the job's dictionary and
        /// detaches itself, so each job reports at most one NameChanged.
        /// </summary>
        void DeviceFile_NameChanged(object sender, FileNameChangedEventArgs e)
        {
            IFileJob_ job = sender as IFileJob_;
            if (job.TemporaryDic.ContainsKey("callback"))
            {
                ExecCallback callback = job.TemporaryDic["callback"] as ExecCallback;
                if (callback != null)
                {
                    CallError error = e.JobInfo.Error == DeviceJobError.NoError ? CallError.None : CallError.Failed;
                    CallStatus status = CallStatus.Renamed;
                    string ext = Path.GetExtension(e.NewName);
                    // The directory flag is inferred from the new name alone: "song.mp3" has the
                    // extension ".mp3" and counts as a file, while "Album" has no extension and
                    // counts as a directory; the object id is empty, the size is 0 and both times
                    // are the current time.
                    FileInfo_ File = new FileInfo_(job.SrcConnection, e.Path, e.NewPUOID, string.Empty, 0, DateTime.Now, DateTime.Now, string.IsNullOrEmpty(ext));
                    callback(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, 0, 0, File));
                }
            }

            // The cleanup runs whether or not a callback was found.
            job.TemporaryDic.Clear();
            // A new delegate wrapping the same method on the same instance compares equal to the
            // subscribed one, so this unsubscription removes it.
            job.NameChanged -= new EventHandler<FileNameChangedEventArgs>(DeviceFile_NameChanged);
            job = null;
          
        }

        //Returns the device data service of the requested type (ie AStore, EBook, SystemMetadata, etc)
        T IDeviceHelper.GetDataService<T>()
        {
            // All data services are bound to the PC-link connection; without one, default(T),
            // which is null for these interface types, is returned.
            IDeviceConnection conInfo = (IDeviceConnection)Device.GetPCLinkConnection();
            if (conInfo == null) return default(T);
            // Each result is cast through object because a concrete return value cannot be
            // converted to the type parameter T directly; any T other than the four listed yields
            // default(T).
            if (typeof(T) == typeof(IAStore)) return (T)(object)DeviceDataService.AStore(conInfo);
            if (typeof(T) == typeof(IAStoreEx)) return (T)(object)DeviceDataService.AStoreEx(conInfo);
            if (typeof(T) == typeof(IEBook)) return (T)(object)DeviceDataService.EBook(conInfo);
            if (typeof(T) == typeof(ISystemMetadata)) return (T)(object)DeviceDataService.SystemMetadata(conInfo);
            return default(T);
        }

        /// <summary>
        /// IsDriveReady property을 추가 했으나 MSC일 때 USB가 연결되면 곧장 true를 return 하기때문에
        /// (현재 tester폴더 생성중이어도 true를 return함) 이런 문제점을 해결하기 위해서  
        /// 
        /// FENLEVEL mode일 때 Win32_LogicalDisk.DeviceID를 이용하여 Drive full name을 구한 후
        /// 
        /// WMI의 win32_logicaldisk의 deviceid가 설정되면 IsDriveReady = true로 설정하는 방식으로 수정함.
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <returns></returns>
        public bool IsDriveReady(IDeviceConnectionInfo connectionInfo)
        {
            // FENLEVEL and MTP connections get a WMI disk check; every other mode is reported ready at
            // once and its IsDriveReady flag is forced to true.
            if (connectionInfo.ConnectionMode == ConnectionMode.FENLEVEL || connectionInfo.ConnectionMode == ConnectionMode.MTP)
            {
                // Drive strings may be wrapped in parentheses; for example, "(E:\)" is trimmed to
                // "E:\", and the backslash is removed below to give "E:".
                char[] charsToTrim = { '(', ')' };
                string driveLetterString = connectionInfo.Drive;
                // The WMI query runs only when a drive string exists and the connection is not
                // already marked ready; otherwise execution falls through and the connection is
                // marked ready.
                if (driveLetterString != null && connectionInfo.IsDriveReady == false)
                {
                    try
                    {
                        driveLetterString = driveLetterString.Trim(charsToTrim);
                        // Queries the Win32_LogicalDisk instance whose DeviceID equals the drive,
                        // for example deviceid="E:".
                        System.Management.ManagementObject diskCheck = new System.Management.ManagementObject("win32_logicaldisk.deviceid=\"" + driveLetterString.Replace("\\", string.Empty) + "\"");
                        diskCheck.Get();
                        // A non-null Size is taken as the sign that the volume is mounted.
                        if (diskCheck["Size"] != null)
                        {
                            connectionInfo.IsDriveReady = true;
                        }
                        else
                        {
                            connectionInfo.IsDriveReady = false;
                        }
                        return connectionInfo.IsDriveReady;
                        //not ready일때는 drive letter이 null이되어 exception이 발생됨.
                    }
                    catch (Exception)
                    {
                        // On an exception the result is false and the stored IsDriveReady flag is
                        // left unchanged.
                        return false;
                    }
                }
            }

            connectionInfo.IsDriveReady = true;
            return true;
        }

        /// <summary>
        /// Sends an AT command through the device's parent, addressed by the connection id of the
        /// device's modem connection; the response is whatever the parent returns.
        /// </summary>
        public bool RunATCommand(string request, out string response)
        {
            return _device.Parent.RunATCommand(_device.GetModemConnection().DeviceConnectionID, request, out response);
        }

        /// <summary>
        /// Forwards the VID, PID and process id unchanged to the device's parent.
        /// </summary>
        public void EnableAutoConnect(string VID, string PID, uint processID)
        {
            _device.Parent.EnableAutoConnect(VID, PID, processID);
        }

        /// <summary>
        /// Forwards the VID, PID and process id unchanged to the device's parent.
        /// </summary>
        public void DisableAutoConnectForFUS(string VID, string PID, uint processID)
        {
            _device.Parent.DisableAutoConnectForFUS(VID, PID, processID);
        }

        /// <summary>
        /// Asks FileService for the drive name at the given index; without a FileService the result
        /// is an empty string.
        /// </summary>
        public string GetDrive(IDeviceConnectionInfo con, int index)
        {
            if (FileService != null)
            {
                return FileService.GetDriveName((IDeviceConnection)con, index);
            }

            return "";
        }

        /// <summary>
        /// Asks FileService whether fileName exists under sourcePath and returns its answer string,
        /// or an empty string when there is no FileService.
        /// </summary>
        public string IsExistFileInDevice(IDeviceConnectionInfo con, string sourcePath, string fileName, bool isRecursive, bool isUpload)
        {
            if (FileService != null)
            {
                if(isUpload)
                {
                    // upload 시에 delete 된 file 이 존재하지 않아야 한다.
                    string targetFilePath = Environment.GetEnvironmentVariable("TEMP").TrimEnd('\\') + "\\" + fileName;
                    if (File.Exists(targetFilePath))
                    {
                        DeleteLocalFile(targetFilePath);
                    }                    
                }
                // The lookup runs whether or not a local file was found and removed.
                return FileService.IsExistFileInDevice((IDeviceConnection)con, sourcePath, fileName, isRecursive, isUpload);
            }

            return "";
        }

        /// <summary>
        /// Same lookup, but it searches the device's default folder for the content type and does
        /// not clear any local TEMP copy, even when isUpload is true.
        /// </summary>
        public string IsExistFileInDevice(IDeviceConnectionInfo con, EContentsType type, string fileName, bool isRecursive, bool isUpload)
        {
            if (FileService != null)
            {
                IFile_ _default = FileService.GetMediaDefaultFolder((IDeviceConnection)con, type);
                return FileService.IsExistFileInDevice((IDeviceConnection)con, _default.FullName, fileName, isRecursive, isUpload);
            }

            return "";
        }
    }
}
