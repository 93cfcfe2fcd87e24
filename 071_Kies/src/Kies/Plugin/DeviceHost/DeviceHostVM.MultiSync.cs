using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using Kies.Common.Util;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Sync;
using Kies.Locale.Resources;
using Kies.Plugin.SyncProviderLib;
using Kies.UI.Controls;

namespace Kies.Plugin.DeviceHost
{
    // The sync page's start (one sync job a checked kind, run as one bundle), its PC-side lists
    // (the PC store, playlists and folders of each kind, with the checks saved in the sync
    // settings) and the PIMS sync jobs' begin steps.
    public partial class DeviceHostVM
    {
        /// <summary>The sync jobs of one sync run.</summary>
        private BatchServiceBundle syncBundle;

        /// <summary>The music job and provider waiting for the device folder check (IsExistSelectedFolderInDevice).</summary>
        private MusicJobProvider _jobProvider;

        private class MusicJobProvider
        {
            public SyncJob job;
            public MusicProvider provider;
        }

        private string _musicSyncPCStoreContent;
        /// <summary>The text of the music "all" choice (with playlists when the device takes them).</summary>
        public string MusicSyncPCStoreContent
        {
            get { return _musicSyncPCStoreContent; }
            set
            {
                _musicSyncPCStoreContent = value;
                OnPropertyChanged("MusicSyncPCStoreContent");
            }
        }

        /// <summary>How many newest episodes of each podcast are synced (the episode choice).</summary>
        private int PodcastEpsodeCount
        {
            get
            {
                int count;
                if (_PodcastEpisodeItemsSource != null && PodcastSyncEpisodeSelectIndex >= 0 && PodcastSyncEpisodeSelectIndex < _PodcastEpisodeItemsSource.Count
                    && int.TryParse(_PodcastEpisodeItemsSource[PodcastSyncEpisodeSelectIndex], out count))
                {
                    return count;
                }
                return PodcastSyncEpisodeSelectIndex + 1;
            }
        }

        /// <summary>The episode counts offered for the podcast sync (1 to 10).</summary>
        private void SetPodcastEpisodeList()
        {
            if (_PodcastEpisodeItemsSource == null)
            {
                _PodcastEpisodeItemsSource = new ObservableCollection<string>();
            }
            if (_PodcastEpisodeItemsSource.Count != 0)
            {
                return;
            }
            for (int i = 1; i <= 10; i++)
            {
                _PodcastEpisodeItemsSource.Add(i.ToString());
            }
        }

        /// <summary>
        /// The contact sync targets: Outlook, and the web accounts the phonebook sync knows
        /// ("GOOGLE", "YAHOO", the names CONTACTS_ItemSelectText holds).
        /// </summary>
        private void SetContactsItemList()
        {
            if (_ContactsItemsSource == null)
            {
                _ContactsItemsSource = new ObservableCollection<string>();
            }
            if (_ContactsItemsSource.Count != 0)
            {
                return;
            }
            _ContactsItemsSource.Add("OUTLOOK");
            _ContactsItemsSource.Add("GOOGLE");
            _ContactsItemsSource.Add("YAHOO");
        }

        #region Sync start
        /// <summary>
        /// Builds one sync job a checked kind (PIMS through their sync view models, multimedia
        /// through MusicSync ... EbookSync) and runs them as one bundle on the device's job queue.
        /// </summary>
        public void SyncStartCommand_Execute()
        {
            if (this.DeviceHost == null || this.DeviceHost.DeviceHelper == null || this.DeviceHost.PluginHost == null)
            {
                return;
            }

            syncBundle = new BatchServiceBundle(this._ModelName, "", BatchServiceWorkMode.Sync);
            syncBundle.Init(this.DeviceHost, this.DeviceHost.PluginHost.ProgressManager);

            // Each checked PIMS kind gets its sync view model, made with the current sync settings
            // (all of the phone's accounts); memo has no sync view model class.
            if (ContactsSyncIsChecked)
            {
                syncvm_phonebook = new global::DeviceHost.Pims.SyncVM_Phonebook(this.DeviceHost.DeviceHelper, this.DeviceHost.PluginHost, string.Empty, this);
                AddPimsSyncService(new ContactSyncBatchService());
            }
            if (CalendarSyncIsChecked)
            {
                syncvm_schedule = new global::DeviceHost.Pims.SyncVM_Schedule(this.DeviceHost.DeviceHelper, this.DeviceHost.PluginHost, string.Empty, false, this);
                AddPimsSyncService(new CalendarSyncBatchService());
            }
            if (TodoSyncIsChecked)
            {
                syncvm_Task = new global::DeviceHost.Pims.SyncVM_Schedule(this.DeviceHost.DeviceHelper, this.DeviceHost.PluginHost, string.Empty, true, this);
                AddPimsSyncService(new TodoSyncBatchService());
            }
            if (MemoSyncIsChecked && syncvm_memo != null)
            {
                AddPimsSyncService(new MemoSyncBatchService());
            }

            MusicSync();
            PhotoSync();
            VideoSync();
            PodcastSync();
            EbookSync();

            if (syncBundle.ItemList.Count == 0)
            {
                IsAutoSyncing = false;
                return;
            }
            syncBundle.Export();
        }

        private void AddPimsSyncService(SyncBatchService service)
        {
            service.Init(this.DeviceHost, this.DeviceHost.PluginHost.ProgressManager);
            service.InitSyncJob();
            syncBundle.Add(service);
        }

        // The PIMS sync jobs' begin steps: the job runs when the device's queue reaches it; the
        // sync view model that built it carries out the sync.
        public void ContactSyncStart(object obj)
        {
            PimsSyncStart(obj, syncvm_phonebook, "Contact");
        }

        public void CalendarSyncStart(object obj)
        {
            PimsSyncStart(obj, syncvm_schedule, "Calendar");
        }

        public void TodoSyncStart(object obj)
        {
            PimsSyncStart(obj, syncvm_Task, "Todo");
        }

        public void MemoSyncStart(object obj)
        {
            PimsSyncStart(obj, syncvm_memo, "Memo");
        }

        /// <summary>The job's sync view model runs the sync; a job without one cannot run and is aborted.</summary>
        private void PimsSyncStart(object obj, global::DeviceHost.Pims.SyncVM_Common syncVM, string name)
        {
            SyncJob job = obj as SyncJob;
            if (job == null)
            {
                OBRARENLogger.Log(name + " SyncJob Null!!");
                return;
            }
            if (syncVM != null)
            {
                syncVM.StartSync();
            }
            else if (job.provider != null)
            {
                job.provider.Abort();
            }
        }
        #endregion

        #region PC lists
        /// <summary>The media database of the content kind.</summary>
        private IMediaDB GetContentsDB(EContentsType type)
        {
            switch (type)
            {
                case EContentsType.Music:
                    return this.DeviceHost.PluginHost.MusicDB;
                case EContentsType.Photo:
                    return this.DeviceHost.PluginHost.PhotoDB;
                case EContentsType.Video:
                    return this.DeviceHost.PluginHost.VideoDB;
                case EContentsType.Podcast:
                    return this.DeviceHost.PluginHost.PodcastDB;
                case EContentsType.Ebook:
                    return this.DeviceHost.PluginHost.EBookDB;
                default:
                    return null;
            }
        }

        /// <summary>Every file of the kind in the PC store that still exists on the PC.</summary>
        private List<FileObject> GetPCStoreFileList(EContentsType type)
        {
            List<FileObject> fileList = new List<FileObject>();
            IMediaDB contentsDB = GetContentsDB(type);
            if (contentsDB == null || contentsDB.ContentsDataTable == null)
            {
                return fileList;
            }

            foreach (DataRow row in contentsDB.ContentsDataTable.Rows)
            {
                FileObject file = GetLocalFileInfo(row[_FilePath].ToString(), type);
                if (file != null)
                {
                    fileList.Add(file);
                }
            }
            return fileList;
        }

        public void GetPodcastPlayList()
        {
            GetMultimediaPlaylist(EContentsType.Podcast, this.DeviceHost.PluginHost.PodcastDB, PodcastPlayListItemsSource);
        }

        /// <summary>One entry a PC e-book, checked when its file is in the saved choice.</summary>
        public void GetEbookPlayList()
        {
            EbookListItemsSource.Clear();
            foreach (FileObject file in GetPCStoreFileList(EContentsType.Ebook))
            {
                GroupingThumnailList item = new GroupingThumnailList();
                item.Name = file.FileName;
                item.FileInfo = file;
                item.IsChecked = this.DeviceHost.SyncSetting != null && this.DeviceHost.SyncSetting.EBOOK_PlayListSource != null
                    && this.DeviceHost.SyncSetting.EBOOK_PlayListSource.Contains(item.Name);
                EbookListItemsSource.Add(item);
            }
        }

        /// <summary>
        /// Whether a playlist (kind 1) or folder (kind 2) of the content kind was checked in the
        /// saved sync settings.
        /// </summary>
        private bool SetPlayListIsCheck(EContentsType type, int kind, GroupingList list)
        {
            if (list == null || this.DeviceHost == null || this.DeviceHost.SyncSetting == null)
            {
                return false;
            }

            ArrayList saved = null;
            switch (type)
            {
                case EContentsType.Music:
                    saved = kind == 1 ? this.DeviceHost.SyncSetting.MUSIC_PlayListSource : this.DeviceHost.SyncSetting.MUSIC_FolderSource;
                    break;
                case EContentsType.Photo:
                    saved = kind == 1 ? this.DeviceHost.SyncSetting.PHOTO_PlayListSource : this.DeviceHost.SyncSetting.PHOTO_FolderSource;
                    break;
                case EContentsType.Video:
                    saved = kind == 1 ? this.DeviceHost.SyncSetting.VIDEO_PlayListSource : this.DeviceHost.SyncSetting.VIDEO_FolderSource;
                    break;
                case EContentsType.Podcast:
                    saved = this.DeviceHost.SyncSetting.PODCAST_PlayListSource;
                    break;
            }
            return saved != null && saved.Contains(list.PlayListName);
        }

        /// <summary>True when the list has groupings and every one is checked.</summary>
        private static bool IsAllCheck(ObservableCollection<GroupingList> itemSource)
        {
            return itemSource != null && itemSource.Count > 0 && itemSource.All(item => item.IsChecked);
        }

        public void GetMusicFolderData(string folderPath, bool restoreChecks)
        {
            MusicFolderRootItem = GetFolderData(folderPath, restoreChecks, EContentsType.Music, PCFileFilter.Music, MusicFolderListItemsSource);
        }

        public void GetPhotoFolderData(string folderPath, bool restoreChecks)
        {
            PhotoFolderRootItem = GetFolderData(folderPath, restoreChecks, EContentsType.Photo, PCFileFilter.Photo, PhotoFolderListItemsSource);
        }

        public void GetVideoFolderData(string folderPath, bool restoreChecks)
        {
            VideoFolderRootItem = GetFolderData(folderPath, restoreChecks, EContentsType.Video, PCFileFilter.Video, VideoFolderListItemsSource);
        }

        /// <summary>
        /// Lists the chosen PC folder: one grouping a subfolder (its files of the kind, subfolders
        /// included), and the files right under the folder as the returned root grouping. With
        /// restoreChecks the saved folder checks are applied; otherwise the checks on screen stay.
        /// </summary>
        private GroupingList GetFolderData(string folderPath, bool restoreChecks, EContentsType type, string[] filter, ObservableCollection<GroupingList> itemSource)
        {
            Dictionary<string, bool> previous = itemSource.ToDictionary(item => item.PlayListName, item => item.IsChecked);
            itemSource.Clear();

            GroupingList root = new GroupingList();
            root.PlayListName = folderPath;
            root.FileList = new List<FileObject>();

            if (string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath))
            {
                FolderNotExist(type);
                return root;
            }

            root.FileList = GetFolderFiles(folderPath, SearchOption.TopDirectoryOnly, type, filter);
            root.Count = root.FileList.Count;

            foreach (string dir in Directory.GetDirectories(folderPath))
            {
                GroupingList list = new GroupingList();
                list.PlayListName = dir;
                list.FileList = GetFolderFiles(dir, SearchOption.AllDirectories, type, filter);
                list.Count = list.FileList.Count;
                bool wasChecked;
                list.IsChecked = restoreChecks ? SetPlayListIsCheck(type, 2, list) : (previous.TryGetValue(dir, out wasChecked) && wasChecked);
                itemSource.Add(list);
            }

            FolderExist(itemSource, type);
            return root;
        }

        private List<FileObject> GetFolderFiles(string folderPath, SearchOption option, EContentsType type, string[] filter)
        {
            List<FileObject> files = new List<FileObject>();
            try
            {
                foreach (string path in Directory.GetFiles(folderPath, "*.*", option))
                {
                    if (filter != null && !filter.Contains(Path.GetExtension(path).ToLowerInvariant()))
                    {
                        continue;
                    }
                    FileObject file = GetLocalFileInfo(path, type);
                    if (file != null)
                    {
                        files.Add(file);
                    }
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("GetFolderFiles : " + ex.Message);
            }
            return files;
        }
        #endregion

        #region Folder watcher
        // A change under a watched sync folder lists that folder again (keeping the checks on
        // screen), on the UI thread.
        private void folderWatcher_Created(object sender, FileSystemEventArgs e)
        {
            RefreshWatchedFolder(e.FullPath);
        }

        private void folderWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            RefreshWatchedFolder(e.FullPath);
        }

        private void folderWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            RefreshWatchedFolder(e.FullPath);
        }

        private void folderWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            RefreshWatchedFolder(e.FullPath);
        }

        private void RefreshWatchedFolder(string changedPath)
        {
            if (this.DeviceHost == null || this.DeviceHost.SyncSetting == null || Application.Current == null)
            {
                return;
            }
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                string music = this.DeviceHost.SyncSetting.MUSIC_FolderPath;
                string photo = this.DeviceHost.SyncSetting.PHOTO_FolderPath;
                string video = this.DeviceHost.SyncSetting.VIDEO_FolderPath;
                if (!string.IsNullOrEmpty(music) && changedPath.StartsWith(music, StringComparison.OrdinalIgnoreCase))
                {
                    GetMusicFolderData(music, false);
                }
                if (!string.IsNullOrEmpty(photo) && changedPath.StartsWith(photo, StringComparison.OrdinalIgnoreCase))
                {
                    GetPhotoFolderData(photo, false);
                }
                if (!string.IsNullOrEmpty(video) && changedPath.StartsWith(video, StringComparison.OrdinalIgnoreCase))
                {
                    GetVideoFolderData(video, false);
                }
            }));
        }
        #endregion

        /// <summary>After an e-book sync the device is asked to scan its e-books again.</summary>
        private void DevieItent(List<string> ebookSyncList)
        {
            if (_eBookDataService != null && ebookSyncList.Count > 0)
            {
                _eBookDataService.EbookScan();
            }
        }
    }
}
