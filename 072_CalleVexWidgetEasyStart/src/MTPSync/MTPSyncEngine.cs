/*
 * Copies new media from an MTP device into a local download folder and pushes local playlist
 * changes back to the device, keyed by a per-device partnership name stored both on the device and
 * in a sync database. SyncStart reconciles the UI's checked playlists with the stored sync
 * targets, then Backup imports device items logged as new, and Sync applies device tag updates
 * before handing the change log to the sync database with callbacks that copy, delete and edit
 * playlists on the device. Each device operation runs as a file job whose end handler sets
 * IsJobDone, and WaitFunc polls that flag while pumping the dispatcher. GetDeviceChangeLog fills
 * the device change log beforehand and reports counts through SyncReady.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Services;
using CalleVex.Widget.EasyStart.MTPSync;
using CalleVex.Services.FileServiceImpl;
using DevFileServiceLib;
using System.Diagnostics;
using System.Data;
using System.Windows;
using System.Threading;

namespace CalleVex.Widget.EasyStart.MTPSync
{    
    /// <summary>
    /// Not thread-safe: one instance holds the partnership name, the cancel flag and the item
    /// counters for a single device connection, and every step after construction depends on that
    /// shared state.
    /// </summary>
    public class MTPSyncEngine
    {
        IDeviceConnection _connection;
        /// <summary>
        /// The three counters are only incremented by the change-log listing handlers and read when
        /// SyncReady is raised; nothing here resets them.
        /// </summary>
        int _newPhotoCount = 0;
        int _newMusicCount = 0;
        int _modifiedTagCount = 0;
        MediaFileManager _mediaFileMgr;
        /// <summary>
        /// Set by Cancel and checked before each backup copy and each copy to the device, so a copy
        /// already running finishes before cancellation takes effect.
        /// </summary>
        bool _IsSyncCancel;
        MTPSyncWindow _parent;
        /// <summary>
        /// Doubles as a database table key and a local folder name, so dashes are replaced with
        /// underscores wherever it is assigned.
        /// </summary>
        private string _partnershipName = "";

        public List<string> _puoidList = new List<string>();

        /// <summary>
        /// Reads the partnership name the device already carries; if the sync database has no entry
        /// for it, SyncStart replaces it with a new one.
        /// </summary>
        public MTPSyncEngine(MTPSyncWindow parent, IDeviceConnection connection)
        {
            _parent = parent;
            _connection = connection;

            _partnershipName = FileService_.GetPartnershipName(connection); // from device info
           
            _partnershipName = _partnershipName.Replace('-', '_');      // '(key)' string pattern is not allowed for table name
            _mediaFileMgr = new MediaFileManager();
        }

        #region IMediaFileEventRaiser Members

        #region BackupProgressChanged event

        public event EventHandler<ProgressEventArgs> BackupProgressChanged;

        /// <summary>
        /// Each On* method checks the delegate for null before invoking, so raising an event with
        /// no subscribers does nothing.
        /// </summary>
        protected virtual void OnBackupProgressChanged(ProgressEventArgs e)
        {
            if (BackupProgressChanged != null)
            {
                BackupProgressChanged(this, e);
            }
        }

        #endregion // BackupProgressChanged event

        #region SyncProgressChanged event

        public event EventHandler<ProgressEventArgs> SyncProgressChanged;

        protected virtual void OnSyncProgressChanged(ProgressEventArgs e)
        {
            if (SyncProgressChanged != null)
            {
                SyncProgressChanged(this, e);
            }
        }

        #endregion // SyncProgressChanged event

        #region SyncReady event

        public event EventHandler<SyncReadyEventArgs> SyncReady;

        protected virtual void OnSyncReady(SyncReadyEventArgs e)
        {
            if (SyncReady != null)
            {
                SyncReady(this, e);
            }
        }

        #endregion // SyncReady event

        #endregion // IMediaFileEventRaiser Members

        public void Cancel()
        {
            _IsSyncCancel = true;
        }

        /// <summary>
        /// True only when the sync database has a record for the current partnership name.
        /// </summary>
        public bool HasPartnership()
        {
            if (!MTPSyncDB.Instance.HasPartnership(_partnershipName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills the caller's list with the ids of the playlists recorded as sync targets for this
        /// partnership; SyncStart later changes that list.
        /// </summary>
        public void GetSyncPlayList(ref List<int> syncPlayList)
        {
            MTPSyncDB.Instance.GetPlayLists(_partnershipName, ref syncPlayList);
        }

        /// <summary>
        /// On a first sync it creates the partnership, records every checked playlist and two
        /// library playlists named after the device model. Otherwise it reconciles: syncPlayList
        /// holds the stored target ids, checked ids missing from it are added, checked ids present
        /// are removed from it, and whatever remains was unchecked and is deleted. Example: stored
        /// {1,2,3}, checked {2,4} adds 4, drops 2 from the list, then deletes 1 and 3. The caller's
        /// list is changed in place.
        /// </summary>
        public void SyncStart(List<int> syncPlayList, List<PlayListItem> playListCollection)
        {
            // Invoke runs the UI call synchronously, so the progress view is shown before any
            // database or device work starts.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() => { _parent.ShowProgress(); }));

            if (!HasPartnership())
            {
                // partnership
                MakeParnership(_connection);

                foreach (PlayListItem playListItem in playListCollection)
                {
                    if (playListItem.IsChecked)
                    {
                        AddPlayListToSyncTarget(playListItem);
                    }
                }

                // my library
                AddPlayList(MTPSyncDB.SyncContentType.Music, _connection.Parent.ModelName, MTPSyncDB.PlayListType.LibraryAll);
                AddPlayList(MTPSyncDB.SyncContentType.Photo, _connection.Parent.ModelName, MTPSyncDB.PlayListType.LibraryPhotoAll);

            }
            else 
            {
                // add checked
                foreach (PlayListItem playListItem in playListCollection)
                {
                    if (playListItem.IsChecked)     // checked play list in UI
                    {
                        if (!syncPlayList.Contains(playListItem.Id))    // new play list
                        {
                            AddPlayListToSyncTarget(playListItem);
                        }
                        else                                            // existed in sync target -> not delete
                        {
                            // Removing the id here is what keeps a still-checked playlist out of
                            // the deletion loop below.
                            syncPlayList.Remove(playListItem.Id);
                        }
                        
                    }
                }

                // delete unchecked 
                foreach (int playListId in syncPlayList)
                {
                    DeletePlayListFromSyncTarget(playListId);
                }
            }
            // Runs the device-to-local backup first; Sync is reached only from inside it.
            BackupAndSync();
        }

        /// <summary>
        /// Creates a local playlist of the given content type, then reads back its NID by type and
        /// title and records that id in the sync database. The local row is identified by title, so
        /// playListName must match what the lookup finds.
        /// </summary>
        public void AddPlayList(MTPSyncDB.SyncContentType contentType, string playListName, MTPSyncDB.PlayListType playListType)
        {
            PlayListProperty playListProperty = new PlayListProperty();
            EContentsType type;
            if (contentType == MTPSyncDB.SyncContentType.Music)
            {
                type = EContentsType.Music;
                playListProperty.ContentsType = Convert.ToInt32(EContentsType.Music);
            }
            else
            {
                type = EContentsType.Photo;
                playListProperty.ContentsType = Convert.ToInt32(EContentsType.Photo);
            }
            
            playListProperty.Title = playListName;
            playListProperty.DateAdded = System.DateTime.Now.ToString();
            // The value 3 is written as the playlist's type in the local database.
            playListProperty.PlayListType = 3;

            DBManager.Instance.AddPlayList(playListProperty);
            long nID = DBManager.Instance.GetPlaylistNID(type, playListName);

            MTPSyncDB.Instance.InsertPlayList(_partnershipName, (int)nID, playListName, playListType);
        }

        /// <summary>
        /// Records a local playlist as a sync target and logs an Insert change for every music item
        /// it holds, so each track is queued for copying to the device.
        /// </summary>
        public void AddPlayListToSyncTarget(PlayListItem item)
        {   // local play list
            MTPSyncDB.Instance.InsertPlayList(
                _partnershipName,
                item.Id,
                item.Name,
                MTPSyncDB.PlayListType.Normal);

            DataTable dataTable = DBManager.Instance.GetPlayListItemsTable(item.Id, DBManager._tableEnum.TableMusic, item.Name);

            foreach(DataRow row in dataTable.Rows)
            {
                // NID comes back as a database column value and is parsed from its string form; a
                // value that is not an integer throws here.
                int locId = int.Parse(row["NID"].ToString());
                MTPSyncDB.Instance.InsertLocalChangeLog(item.Id, locId, MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.Insert);
            
            }
        }


        void CreatePlayList_JobEnd(object sender, JobEndEventArgs e)
        {
            
        }

        /// <summary>
        /// Undoes AddPlayListToSyncTarget: logs a Delete change for each track, drops the target
        /// record, then removes the playlist from the device by name and waits for that job.
        /// </summary>
        public void DeletePlayListFromSyncTarget(int playListID)
        {
            // The name is looked up first, while the playlist is still recorded for this
            // partnership, because the later steps identify the playlist by name.
            string playListName = MTPSyncDB.Instance.GetPlayListName(_partnershipName, playListID);

            DataTable dataTable = DBManager.Instance.GetPlayListItemsTable(playListID, DBManager._tableEnum.TableMusic, playListName);    


            foreach (DataRow row in dataTable.Rows)
            {
                int locId = int.Parse(row["NID"].ToString());
                
                MTPSyncDB.Instance.InsertLocalChangeLog(playListID, locId, MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.Delete);

            }
            MTPSyncDB.Instance.DeletePlayList(_partnershipName, playListID, MTPSyncDB.PlayListType.Normal);


            FileJob_ fileJob = new FileJob_();
            fileJob.JobEnd += (innerObj, innerEvent) =>
            {
                ((FileJob_)innerObj).IsJobDone = true;                
            };
            FileService_.DeletePlayList(_connection, fileJob, playListName);
            WaitFunc(fileJob);
        }

        /// <summary>
        /// Entry point for both phases: Backup ends by calling Sync unless the user cancels.
        /// </summary>
        public void BackupAndSync()
        {
            Backup();
        }

        /// <summary>
        /// Carries one device item through the copy: local ids used to update the databases
        /// afterwards, device path and name used for copying, and description and rating used to
        /// fill in keywords or rating.
        /// </summary>
        private class NewItem
        {
            // local infomation
            public int PlayListID { get; private set; }
            public int LogID { get; private set; }
            public int ContentType { get; private set; }

            // sync target infomation
            public string FullPath { get; private set; }
            public string Name { get; private set; }
            public string DevID { get; private set; }

            // for rating
            public string Desc { get; private set; }
            public int UserRating { get; private set; }

            public NewItem(int playListID, int logID, int contentType, string fullPath, string name, string devID, string desc, int userRating)
            {
                this.PlayListID = playListID;
                this.LogID = logID;
                this.ContentType = contentType;

                this.FullPath = fullPath;
                this.Name = name;
                this.DevID = devID;
                this.Desc = desc;
                this.UserRating = userRating;
            }
        }

        /// <summary>
        /// Pairs a local media id with its file path.
        /// </summary>
        private class UpdateItemInfo
        {
            public int LocID { get; private set; }
            public string LocPath { get; private set; }

            public UpdateItemInfo(int locID, string locPath)
            {
                this.LocID = locID;
                this.LocPath = locPath;
            }
        }


        /// <summary>
        /// Collects device items logged for one content type, as new items or as updated items
        /// depending on changeLogType, and appends one NewItem per item to the shared list. Each
        /// item is queried through its own file job and waited for before the next query starts.
        /// All items share the playlist id the sync database holds for that content type.
        /// </summary>
        private void MakeItemList(MTPSyncDB.SyncContentType contentType, MTPSyncDB.ChangeLogType changeLogType, ref List<NewItem> items)
        {
            List<MTPSyncDB.DeviceItem> ItemInfos = new List<MTPSyncDB.DeviceItem>();
            int playListID = MTPSyncDB.Instance.GetDevicePlayList(_partnershipName, contentType);
            if (changeLogType == MTPSyncDB.ChangeLogType.Insert)
            {
                MTPSyncDB.Instance.GetDeviceNewItems(_partnershipName, contentType, ref ItemInfos);
            }
            else
            {
                MTPSyncDB.Instance.GetDeviceUpdateItems(_partnershipName, contentType, ref ItemInfos);
            }

            foreach (MTPSyncDB.DeviceItem itemInfo in ItemInfos)
            {
                // The handler reads its values back by position, so the order of these five
                // ParameterList entries must match the indices read inside SyncListed.
                FileJob_ fileJob = new FileJob_();                                               
                fileJob.ParameterList.Add(playListID);
                fileJob.ParameterList.Add(itemInfo.LogID);
                fileJob.ParameterList.Add(contentType);
                fileJob.ParameterList.Add(itemInfo.DevID);
                fileJob.ParameterList.Add(items);
                fileJob.SyncListed += (innerObj, innerEvent) =>
                {
                    FileJob_ innerFileJob = innerObj as FileJob_;
                    int innerPlayListID = (int)innerFileJob.ParameterList[0];
                    int innerLogID = (int)innerFileJob.ParameterList[1];
                    int innerContentType = (int)innerFileJob.ParameterList[2];
                    string innerDevID = (string)innerFileJob.ParameterList[3];
                    List<NewItem> innerItems = (List<NewItem>)innerFileJob.ParameterList[4];

                    // The description and user rating are read through IContentInfo, so the listed
                    // file info is expected to implement it.
                    IContentInfo cInfo = innerEvent.FileInfo as IContentInfo;
                    string desc = cInfo.Description;
                    uint rating = cInfo.UserRating;

                    NewItem item = new NewItem(innerPlayListID, innerLogID, innerContentType, innerEvent.FileInfo.fullPath, innerEvent.FileInfo.name, innerDevID, desc, (int)rating);
                    innerItems.Add(item);

                };
                fileJob.JobEnd += (innerObj, innerEvent) =>
                {
                    ((FileJob_)innerObj).IsJobDone = true;

                };

                FileService_.GetSyncContentInfo(_connection, itemInfo.DevID, fileJob);

                // Waiting here keeps the queries one at a time, so items are appended in the same
                // order as the change log.
                WaitFunc(fileJob);
            }
        }

        /// <summary>
        /// Enables cancelling, then collects new music and then new photos into one list, so music
        /// is copied first.
        /// </summary>
        private void Backup()
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() => { _parent.EnableCancel(); }));

            List<NewItem> newItems = new List<NewItem>();
            MakeItemList(MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.Insert, ref newItems);
            MakeItemList(MTPSyncDB.SyncContentType.Photo, MTPSyncDB.ChangeLogType.Insert, ref newItems);
            
            ProcessNewItems(newItems);

        }

        /// <summary>
        /// Copies each new device item into FromDevice\&lt;partnership&gt; under the download
        /// folder, adds it to the local media database and its playlist, and removes its device
        /// change-log entry. Then it runs Sync. An empty list goes straight to Sync; cancelling
        /// closes the window and returns without syncing.
        /// </summary>
        private void ProcessNewItems(List<NewItem> newItems)
        {            
            #region make target path
            string fromDevicePath = RegistryManager.GetDownloadFolderPath().TrimEnd('\\') + "\\FromDevice";
            string targetPath = fromDevicePath + "\\" + this._partnershipName;

            // Rejects a partnership name that would resolve outside FromDevice, for example one
            // containing "..", before any folder is created.
            if (!IsPathInside(fromDevicePath, targetPath))
            {
                throw new InvalidDataException("Partnership name is not a valid folder name (ProcessNewItems)");
            }

            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            #endregion

            if (newItems.Count == 0)
            {
                Sync();
                return;
            }

            int current = 0;
            // Progress runs in hundredths per item: with 3 items the total is 300, and the second
            // item half copied reports 1*100+50 = 150.
            int total = newItems.Count * 100;
            OnBackupProgressChanged(new ProgressEventArgs(current, total, "1/" + newItems.Count.ToString(), ""));

            EventHandler<ProgressChangedEventArgs> progressChanged = null;

            for (int i = 0; i < newItems.Count; i++)
            {
                // Cancellation is checked only between items, and returning here skips Sync and
                // leaves the remaining change-log entries in place.
                if (_IsSyncCancel)
                {
                    _parent.CloseWindow();
                    return;
                }

                NewItem info = newItems[i];

                // An item whose name would resolve outside the target folder is skipped, and its
                // change-log entry is kept.
                if (!IsPathInside(targetPath, targetPath + "\\" + info.Name))
                {
                    continue;
                }

            #region should find source
                IFileSystemObject_ source = FileService_.GetFileSystemObject(_connection, info.FullPath);

                // When the device object cannot be resolved, nothing is copied and the change-log
                // entry stays for a later run.
                if (source != null)
                {
                    IFolder_ target = (IFolder_)FileService_.GetFileSystemObject(null, targetPath);
                    IFileJob_ fileJob = new FileJob_();

                    // The values appended below are read back by the handlers at indices 1 through
                    // 7, in this order.
                    source.CopyTo(target, ref fileJob);
                    ((FileJob_)fileJob).ParameterList.Add(info.Name);
                    ((FileJob_)fileJob).ParameterList.Add(info.ContentType);
                    ((FileJob_)fileJob).ParameterList.Add(info.PlayListID);
                    ((FileJob_)fileJob).ParameterList.Add(info.LogID);										 
                    ((FileJob_)fileJob).ParameterList.Add(info.Desc);
                    ((FileJob_)fileJob).ParameterList.Add(info.UserRating);
                    ((FileJob_)fileJob).ParameterList.Add(i + 1);

                    // One delegate is built on the first item and reused for every later job. It
                    // reads the loop index and the shared current value when the event fires, not
                    // when it was created.
                    if (progressChanged == null)
                    {
                        progressChanged = delegate(object innerObj, ProgressChangedEventArgs innerEvent)
                        {
                            FileJob_ innerFileJob = innerObj as FileJob_;
                            string innerName = innerFileJob.ParameterList[1] as string;

                            // Current over Max gives the finished fraction of this file, scaled to
                            // 0–100 and added to the per-item base i*100.
                            double per = (innerEvent.JobInfo.Current / innerEvent.JobInfo.Max) * 100;
                            current = (i * 100) + (int)per;
                            OnBackupProgressChanged(new ProgressEventArgs(current, total, (i + 1).ToString() + "/" + newItems.Count.ToString(), innerName));
                        };
                    }

                    fileJob.ProgressChanged += progressChanged;
                    fileJob.JobEnd += (innerObj, innerEvent) =>
                    {
                        string innerName = ((FileJob_)innerObj).ParameterList[1] as string;
                        int innerContentType = (int)((FileJob_)innerObj).ParameterList[2];
                        int innerPlayListID = (int)((FileJob_)innerObj).ParameterList[3];
                        int innerLogID = (int)((FileJob_)innerObj).ParameterList[4];
                        string innerDesc = ((FileJob_)innerObj).ParameterList[5] as string;
                        int innerRating = (int)((FileJob_)innerObj).ParameterList[6];
                        int innerIndex = (int)((FileJob_)innerObj).ParameterList[7];

                        OnBackupProgressChanged(new ProgressEventArgs(current, total, innerIndex.ToString() + "/" + newItems.Count.ToString(), innerName));
                        
                        // The local path is rebuilt from the target folder and the device name, so
                        // it matches the file the copy produced only if the copy keeps the device
                        // file name.
                        string filePath = targetPath + "\\" + innerName;

                        #region insert into DB : media and play list
                        long nID = 0;

                        // Content type 0 is treated as music and 1 as photo; any other value
                        // throws inside the job's end handler.
                        if (innerContentType == 0)
                        {
                            MusicInfo musicInfo = new MusicInfo(filePath);
                            if (_mediaFileMgr.GetMusicInfo(ref musicInfo))
                            {
                                musicInfo.Rating = GetLocalRating(innerRating);
                                DBManager.Instance.AddMusic(musicInfo, true);
                                DBManager.Instance.UpdateTable(DBManager._tableEnum.TableMusic);
                            }
                            // The NID is looked up even when reading tags failed, so the playlist
                            // insert below uses whatever id the database returns for this path.
                            nID = DBManager.Instance.GetNID(filePath, DBManager._tableEnum.TableMusic);
                        }
                        else if (innerContentType == 1)
                        {
                            PhotoInfo photoInfo = new PhotoInfo(filePath);
                            if (_mediaFileMgr.GetPhotoInfo(ref photoInfo))
                            {
                                DBManager.Instance.AddPhoto(photoInfo, true);
                                DBManager.Instance.UpdateTable(DBManager._tableEnum.TablePhoto);
                            }
                            nID = DBManager.Instance.GetNID(filePath, DBManager._tableEnum.TablePhoto);
                            
                            // keyword
                            string desc = innerDesc.Replace(';', ',');
                            if (desc != "")
                            {
                                DBManager.Instance.AddFileKeyword(nID, desc, EContentsType.Photo);
                            }
                        }
                        else
                        {
                            throw new InvalidDataException("MTPSyncDB.SyncContentType is not supported (ProcessNewItems)");
                        }

                        DBManager.Instance.AddPlayListItem(innerPlayListID, nID, true);
                        DBManager.Instance.UpdateTable(DBManager._tableEnum.TablePlayListProperty);

                        // Deleting the device change-log entry only after the database inserts
                        // keeps a failed import from being dropped.
                        MTPSyncDB.Instance.DeleteDeviceChangeLog(_partnershipName, innerLogID);

                        #endregion
                        ((FileJob_)innerObj).IsJobDone = true;
                    };

                    fileJob.Begin();
                    WaitFunc(fileJob);
                }
                #endregion

            }
            #region process update
            Sync();
            #endregion

        }

        /// <summary>
        /// Both paths are made absolute and the base gets one trailing backslash, so
        /// "…\FromDevice\a" counts as inside "…\FromDevice" but "…\FromDeviceX\a" and
        /// "…\FromDevice\..\a" do not. The comparison ignores case.
        /// </summary>
        private static bool IsPathInside(string baseFolder, string path)
        {
            string baseFull = Path.GetFullPath(baseFolder).TrimEnd('\\') + "\\";
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Polls the job's IsJobDone flag up to 1000 times. Between checks it runs a 100 ms sleep
        /// on the dispatcher at idle priority, so queued UI work and job callbacks marshalled there
        /// can run. It returns true after one extra 100 ms once the flag is set, and false after
        /// about 100 seconds.
        /// </summary>
        private bool WaitFunc(IFileJob_ fileJob)
        {
            // 1000 * 100 ms = 100 sec
            for (int i = 0; i < 1000; i++)
            {
                if (((FileJob_)fileJob).IsJobDone)
                {
                    Thread.Sleep(100);
                    return true;
                }

                // Invoke blocks the calling thread until the dispatcher has run the sleep, so each
                // round takes at least 100 ms.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() => { Thread.Sleep(100); }));
            }
            return false;
        }

        /// <summary>
        /// Adds the file to a device playlist by building its device path from the file name alone:
        /// C:\Lib\a.mp3 on hardware index 2 becomes mtp2:\Music\a.mp3. The method always returns
        /// true, whatever the job's outcome.
        /// </summary>
        public bool AddItemToPlayListFunc(string filePath, string playListName)
        {
            // get device file name
            int lastIndex = filePath.LastIndexOf('\\');
            // If the path has no backslash, LastIndexOf gives -1 and the whole string is used as
            // the file name.
            string fileName = filePath.Substring(lastIndex + 1);

            // make device path        
            string devicePath = String.Format(@"mtp{0}:\Music\", _connection.HarewareIndex) + fileName;

            FileJob_ fileJob = new FileJob_();
            fileJob.JobEnd += (innerObj, innerEvent) =>
            {
                ((FileJob_)innerObj).IsJobDone = true;
            };
            FileService_.AddPlayListItem(_connection, fileJob, playListName, devicePath);

            WaitFunc(fileJob);

            return true;
        }

        /// <summary>
        /// Mirrors AddItemToPlayListFunc with the same device path rule, removing the item instead,
        /// and always returns true.
        /// </summary>
        public bool DeleteItemFromPlayList(string filePath, string playListName)
        {
            // get device file name
            int lastIndex = filePath.LastIndexOf('\\');
            string fileName = filePath.Substring(lastIndex + 1);

            // make device path        
            string devicePath = String.Format(@"mtp{0}:\Music\", _connection.HarewareIndex) + fileName;

            FileJob_ fileJob = new FileJob_();
            fileJob.JobEnd += (innerObj, innerEvent) =>
            {
                ((FileJob_)innerObj).IsJobDone = true;
            };
            FileService_.DeletePlayListItem(_connection, fileJob, playListName, devicePath);
            WaitFunc(fileJob);

            return true;
        }

        #region sync operation section

        #region operation
        /// <summary>
        /// Callback used by the change-log processor to copy one LocalItem into the device Music
        /// folder. It returns the device PUOID of the copied file, or "CANCEL" when the user has
        /// cancelled. Current is the item's 1-based position and Total the number of items, so the
        /// item's progress is reported from (Current-1)*100 out of Total*100.
        /// </summary>
        public string CopyToDeviceFunc(object obj)
        {
            if (_IsSyncCancel)
            {
                _parent.CloseWindow();

                return "CANCEL";
            }

            // make device path
            string folderPath = String.Format(@"mtp{0}:\Music", _connection.HarewareIndex);

            // The cast yields null for any object that is not a LocalItem, and the next line then
            // throws.
            MTPSyncDB.LocalItem localItem = obj as MTPSyncDB.LocalItem;

            // make destination path
            int lastIndex = localItem.FilePath.LastIndexOf('\\');
            string fileName = localItem.FilePath.Substring(lastIndex + 1);

            IFileSystemObject_ source = FileService_.GetFileSystemObject(null, localItem.FilePath);
            IFolder_ folder = (IFolder_)FileService_.GetFileSystemObject(_connection, folderPath);
            IFileJob_ fileJob = new FileJob_();
            source.CopyTo(folder, ref fileJob);

            int current = 0;
            int total = localItem.Total * 100;

            fileJob.ProgressChanged += (innerObj, innerEvent) =>
            {
                double per = (innerEvent.JobInfo.Current / innerEvent.JobInfo.Max) * 100;
                current = ((localItem.Current - 1) * 100) + (int)per;
                OnSyncProgressChanged(new ProgressEventArgs(current, total, localItem.Current.ToString() + "/" + localItem.Total.ToString(), fileName));
            };
            fileJob.JobEnd += (innerObj, innerEvent) =>
            {
                ((FileJob_)innerObj).IsJobDone = true;
            };

            fileJob.Begin();
            // The PUOID lookup below needs the copy finished, because it locates the file by its
            // new device path.
            WaitFunc(fileJob);

            string puoid = "";

            // get devID
            string tempPath = "";
            tempPath = folder.FullPath + "\\" + fileName;
            puoid = FileService_.GetPUOID(_connection, tempPath);
            return puoid;
        }

        /// <summary>
        /// Callback that receives a device PUOID, resolves it to a device path through a
        /// content-info query, and starts deleting that file. Deletion is started but not waited
        /// for, and the method returns an empty string.
        /// </summary>
        public string DeleteFromDeviceFunc(object obj)
        {
            string result = "";

            string puoid = obj as string;
                     
            FileJob_ sourceFileJob = new FileJob_();
            string devFilePath = "";

            // The path is captured from the listing event; if no event arrives, devFilePath stays
            // empty and only a trace line is written.
            sourceFileJob.SyncListed += (innerObj, innerEvent) =>
            {
                devFilePath = innerEvent.FileInfo.fullPath;                    
            };
            
            sourceFileJob.JobEnd += (innerObj, innerEvent) =>
            {
                ((FileJob_)innerObj).IsJobDone = true;
            };

            FileService_.GetSyncContentInfo(_connection, puoid, sourceFileJob);
            WaitFunc(sourceFileJob);
         
            if (devFilePath == "")
            {
                Trace.WriteLine("No - SyncListed event not occurred!!");
            }

            IFileSystemObject_ delTarget = FileService_.GetFileSystemObject(_connection, devFilePath);
            if (delTarget != null)
            {
                IFileJob_ fileJob = new FileJob_();
                delTarget.Delete(ref fileJob);
                fileJob.Begin();
            }

            return result;
        }

        /// <summary>
        /// Callback returning the device's playlists in whatever string form the file service
        /// provides.
        /// </summary>
        public string GetDevicePlayListsFunc(object obj)
        {
            return FileService_.GetPlayLists(_connection);
        }

        /// <summary>
        /// Builds the '|'-separated device path list from the local playlist's music items, for
        /// example "mtp1:\Music\a.mp3|mtp1:\Music\b.mp3", then starts the create job. It returns
        /// true without waiting for the job, and an empty playlist sends an empty path string.
        /// </summary>
        public bool CreateDevicePlayList(int playListID, string playListName)
        {
            // create function needs '|' separated path string.
            string paths = "";

            bool isFirst = true;

            DataTable dataTable = DBManager.Instance.GetPlayListItemsTable(playListID, DBManager._tableEnum.TableMusic, playListName);
            foreach (DataRow row in dataTable.Rows)
            {
                // The separator goes before every entry except the first, so the string neither
                // starts nor ends with '|'.
                if (!isFirst)
                {
                    paths = paths + "|";
                }

                int localId = int.Parse(row["NID"].ToString());
                string locPath = DBManager.Instance.GetFilePath(localId, EContentsType.Music);

                // make device path
                int lastIndex = locPath.LastIndexOf('\\');
                string name = locPath.Substring(lastIndex + 1);

                paths = paths + String.Format(@"mtp{0}:\Music\", _connection.HarewareIndex) + name;

                isFirst = false;
            }

            FileJob_ fileJob = new FileJob_();
            fileJob.JobEnd += CreateDevicePlayList_JobEnd;

            FileService_.CreatePlayList(_connection, fileJob, playListName, paths);

            return true;
        }

        void CreateDevicePlayList_JobEnd(object sender, JobEndEventArgs e)
        {
           
        }


        /// <summary>
        /// Starts deleting a device playlist by name and returns true at once; reuses the empty end
        /// handler and does not wait.
        /// </summary>
        public bool DeleteDevicePlayList(string playListName)
        {
            FileJob_ fileJob = new FileJob_();
            fileJob.JobEnd += CreateDevicePlayList_JobEnd;

            FileService_.DeletePlayList(_connection, fileJob, playListName);

            return true;
        }
        #endregion // operation


        #region Process Update Items

        /// <summary>
        /// Local-update callback for the change-log processor; it does no work and reports success
        /// for every item.
        /// </summary>
        private bool ProcessLocalUpdateItems(int locID, int contentType, string devID) 
        {
            return true;
        }

        /// <summary>
        /// Applies device-side tag changes to matching local files: a photo's description becomes
        /// its keywords and a music file's device rating is converted and stored. Each local path
        /// is looked up from the device id through the sync database.
        /// </summary>
        private void ProcessDeviceUpdateItems(List<NewItem> updateItems)
        {            
            foreach (NewItem info in updateItems)
            {
                string locPath = "";
                MTPSyncDB.Instance.GetLocalByDevice(_partnershipName, (MTPSyncDB.SyncContentType)info.ContentType, info.DevID, ref locPath);                      
                
                // content type
                if (info.ContentType == (int)MTPSyncDB.SyncContentType.Photo)
                {
                    long nID = DBManager.Instance.GetNID(locPath, DBManager._tableEnum.TablePhoto);
                    
                    // desc
                    string desc = info.Desc.Replace(';', ',');
                    DBManager.Instance.AddFileKeyword(nID, desc, EContentsType.Photo);
                }
                else
                {
                    long nID = DBManager.Instance.GetNID(locPath, DBManager._tableEnum.TableMusic);                    

                    // rating
                    int rating = GetLocalRating(info.UserRating);
                    DBManager.Instance.UpdateRating(locPath, rating, DBManager._tableEnum.TableMusic);
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Switches the window to sync mode, lets the sync database adjust the change log, applies
        /// device tag updates, then hands the change log to ProcessChangeLog with this class's
        /// device callbacks. SyncEnd is queued on the dispatcher with BeginInvoke, so it runs after
        /// this method has returned.
        /// </summary>
        bool Sync()
        {
            _parent.SetOperation(MTPSyncWindow.Operation.Sync);
            MTPSyncDB.Instance.AdjustChangeLog(_partnershipName);

            #region prepare process update from local
            List<NewItem> updateItems = new List<NewItem>();
            // Update items are collected and applied before ProcessChangeLog runs, so device tag
            // changes reach the local database first.
            MakeItemList(MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.Update, ref updateItems);
            MakeItemList(MTPSyncDB.SyncContentType.Photo, MTPSyncDB.ChangeLogType.Update, ref updateItems);

            ProcessDeviceUpdateItems(updateItems);
            #endregion

            // The progress callback returns true after each report.
            MTPSyncDB.Instance.ProcessChangeLog(_partnershipName, (current, total, countDisplay, fileName) =>
            {
                OnSyncProgressChanged(new ProgressEventArgs(current, total, countDisplay, fileName));
                return true;
            },
                // insert from local        
                CopyToDeviceFunc,

                // delete from device                                                           
                DeleteFromDeviceFunc,

                // local update
                ProcessLocalUpdateItems,
                
                // device play list func
                GetDevicePlayListsFunc,
                CreateDevicePlayList,
                DeleteDevicePlayList,
                AddItemToPlayListFunc,
                DeleteItemFromPlayList
                );
            
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() => { _parent.SyncEnd(); }));
            return true;
        }

        #endregion // sync operation section

        #region Parnership

        /// <summary>
        /// Generates a fresh GUID-based name, writes it to the device and then creates the matching
        /// database entry, so both sides share the same key.
        /// </summary>
        public void MakeParnership(IDeviceConnection connection)
        {
            Guid guid = System.Guid.NewGuid();
            _partnershipName = guid.ToString();
            _partnershipName = _partnershipName.Replace('-', '_');      // '(key)' string pattern is not allowed for table name

            FileService_.SetPartnershipName(connection, _partnershipName);
            MTPSyncDB.Instance.MakePartnership(_partnershipName);
        }
        
        /// <summary>
        /// Any device value outside the listed six maps to 0: 60 returns 0, while 75 returns 4.
        /// </summary>
        private int GetLocalRating(int devRating)
        {
            // aggrement
            // 0   ~ 0
            // 1   ~ 1
            // 25  ~ 2
            // 50  ~ 3
            // 75  ~ 4
            // 99  ~ 5

            int locRating = 0;
            if (devRating == 0)
            {
                locRating = 0;
            }
            else if (devRating == 1)
            {
                locRating = 1;
            }
            else if (devRating == 25)
            {
                locRating = 2;
            }
            else if (devRating == 50)
            {
                locRating = 3;
            }
            else if (devRating == 75)
            {
                locRating = 4;
            }
            else if (devRating == 99)
            {
                locRating = 5;
            }

            return locRating;
        }


        #endregion // Parnership

        #region Device Changelog management
        /// <summary>
        /// Request device changelog information.
        /// Result of below event handler store local database to change log information.
        /// </summary>
        /// <param name="connection"></param>
        public void GetDeviceChangeLog(IDeviceConnection connection, bool isFirstSync, MTPSyncDB.SyncContentType contentType)
        {
            FileJob_ fileJob = new FileJob_();
            // The content type is stored in the job so the shared handlers can read it back at
            // index 0.
            fileJob.ParameterList.Add(contentType);

            if (isFirstSync)
            {
                fileJob.SyncListed += fileJob_ContentSyncListed;
                if (contentType == MTPSyncDB.SyncContentType.Photo)
                {
                    fileJob.JobEnd += fileJob_ContentJobEnd;
                }
                ContentType type = (contentType == MTPSyncDB.SyncContentType.Music) ? ContentType.Content_Music : ContentType.Content_Photo;

                FileService_.RequestSyncContentList(connection, fileJob, type);
            }
            else
            {
                fileJob.SyncAcquired += fileJob_AcquiredSyncListed;
                if (contentType == MTPSyncDB.SyncContentType.Photo)
                {
                    fileJob.JobEnd += fileJob_ContentJobEnd;
                }
                ContentType type = (contentType == MTPSyncDB.SyncContentType.Music) ? ContentType.Content_Music : ContentType.Content_Photo;

                FileService_.RequestSyncAcquiredList(connection, fileJob, type);
            }
        }

        /// <summary>
        /// Counts a listed device item by content type and logs its PUOID as an Insert. Entries
        /// whose file info is not IContentInfo are ignored.
        /// </summary>
        private void fileJob_ContentSyncListed(object sender, SyncListedEventArgs e)
        {
            IContentInfo contentInfo = e.FileInfo as IContentInfo;
            if (contentInfo != null)
            {
                FileJob_ fileJob = sender as FileJob_;
                MTPSyncDB.SyncContentType contentType = (MTPSyncDB.SyncContentType)fileJob.ParameterList[0];
                if (contentType == MTPSyncDB.SyncContentType.Music)
                {
                    _newMusicCount++;
                }
                else
                {
                    _newPhotoCount++;
                }

                MTPSyncDB.Instance.InsertDeviceChangeLog(_partnershipName, contentInfo.PUOID, contentType, MTPSyncDB.ChangeLogType.Insert);
            }
        }
        
        /// <summary>
        /// Raises SyncReady through the dispatcher so subscribers run on the UI thread with the
        /// current counts.
        /// </summary>
        private void fileJob_ContentJobEnd(object sender, JobEndEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    OnSyncReady(new SyncReadyEventArgs(_newMusicCount, _newPhotoCount, _modifiedTagCount));
                }));
        }

        /// <summary>
        /// Same as the content listing handler, for the acquired list: each item is counted and
        /// logged as an Insert.
        /// </summary>
        private void fileJob_AcquiredSyncListed(object sender, SyncAcquiredEventArgs e)
        {
            IContentInfo contentInfo = e.FileInfo as IContentInfo;
            if (contentInfo != null)
            {
                FileJob_ fileJob = sender as FileJob_;
                MTPSyncDB.SyncContentType contentType = (MTPSyncDB.SyncContentType)fileJob.ParameterList[0];
                if (contentType == MTPSyncDB.SyncContentType.Music)
                {
                    _newMusicCount++;
                }
                else
                {
                    _newPhotoCount++;
                }

                MTPSyncDB.Instance.InsertDeviceChangeLog(_partnershipName, contentInfo.PUOID, contentType, MTPSyncDB.ChangeLogType.Insert);
            }
        }

        /// <summary>
        /// Starts an updated-items request for the same content type on the original job's source
        /// connection, marshalled to the dispatcher. Its entries go to fileJob_SyncUpdateListed.
        /// </summary>
        private void fileJob_AcquiredJobEnd(object sender, JobEndEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                FileJob_ fileJob = new FileJob_();
                fileJob.SyncListed += fileJob_SyncUpdateListed;

                FileJob_ pFileJob = sender as FileJob_;
                MTPSyncDB.SyncContentType contentType = (MTPSyncDB.SyncContentType)pFileJob.ParameterList[0];
                fileJob.ParameterList.Add(contentType);
                ContentType type = (contentType == MTPSyncDB.SyncContentType.Music) ? ContentType.Content_Music : ContentType.Content_Photo;

                FileService_.RequestSyncUpdatedList((pFileJob).SrcConnection, fileJob, type);
            }));
        }

        /// <summary>
        /// Counts each updated device item and logs it as an Update, which MakeItemList later reads
        /// for ProcessDeviceUpdateItems.
        /// </summary>
        private void fileJob_SyncUpdateListed(object sender, SyncListedEventArgs e)
        {
            IContentInfo contentInfo = e.FileInfo as IContentInfo;
            if (contentInfo != null)
            {
                FileJob_ fileJob = sender as FileJob_;
                MTPSyncDB.SyncContentType contentType = (MTPSyncDB.SyncContentType)fileJob.ParameterList[0];

                _modifiedTagCount++;
                MTPSyncDB.Instance.InsertDeviceChangeLog(_partnershipName, contentInfo.PUOID, contentType, MTPSyncDB.ChangeLogType.Update);
            }
        }
        
        /// <summary>
        /// Raises SyncReady on the UI thread with the current counts.
        /// </summary>
        private void fileJob_UpdateJobEnd(object sender, JobEndEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                OnSyncReady(new SyncReadyEventArgs(_newMusicCount, _newPhotoCount, _modifiedTagCount));
            }));
        }

        #endregion // Device Changelog management
    }
}
