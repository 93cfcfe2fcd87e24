/*
 * Starts, cancels and finishes per-media sync jobs for the connected device: music, photo, video,
 * podcast and ebook. Each XxxSyncStart takes a SyncJob and in most cases checks the privacy lock.
 * It then builds the matching provider and wires Completed and FileSyncState to
 * Provider_FileSyncEnd and provider_FileSyncState. It then runs one of three modes chosen by
 * checkbox state: PC-store sync, playlist sync of selected playlists, or folder sync. The cancel
 * handlers deregister the progress task, cancel the device job, raise a job-end event by hand and
 * then finish through Provider_FileSyncEnd, so a cancelled job and a completed one both lower the
 * sync instance count and raise FileSyncCompleted.
 */
using global::DeviceHost.Model;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Sync;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Plugin.SyncProviderLib;
using Kies.UI.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading;
using System.Windows;
using Kies.UI.Controls;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM : ViewModelBase, IDisposable, IMultimediaSync, IHasChildContextMenu, IShowLoadingAnimation
    {
        #region Event Subscribe / Unsubscribe Method
        /// <summary>
        /// Photo 동기화 취소 이벤트
        /// </summary>
        private void PhotoTaskProvider_Aborted(Kies.Interface.MainUI.ITaskProvider obj)
        {
            // The argument is cast to the concrete TaskProvider, so any other ITaskProvider
            // implementation ends up null and the handler only logs and returns.
            Kies.Interface.MainUI.ITaskProvider TaskProvider = (obj as Kies.Interface.MainUI.TaskProvider);

            if (TaskProvider == null)
            {
                OBRARENLogger.Log("photo provider Null!!");
                return;
            }

            // Every link in this chain is used below, by the title text and by the deregistration.
            // If any link is missing, the handler stops before anything is cancelled.
            if (this.DeviceHost == null
                || this.DeviceHost.DeviceHelper == null
                || this.DeviceHost.PluginHost == null
                || this.DeviceHost.PluginHost.ProgressManager == null)
            {
                OBRARENLogger.Log("DeviceHost Null");
                return;
            }

            // The task title is replaced with the cancel message, with the device name filled in.
            // The task is then removed from the progress manager, even when PhotoJob turns out to
            // be null below.
            TaskProvider.Title = string.Format(Res.MSG_CancelSyncPhotoDevice, DeviceHost.DeviceHelper.DeviceName);
            DeviceHost.PluginHost.ProgressManager.DeRegisterTask(TaskProvider);

            if (PhotoJob == null)
            {
                OBRARENLogger.Log("PhotoJob  Null");
                return;
            }

            // After Cancel, a job-end event with state ERROR and error INVALID_ARG is raised by
            // hand, so whatever listens for the job's end sees it finish.
            PhotoJob.Cancel();
            PhotoJob.SimulateJobEndEvent(new Kies.Interface.Device.JobInfo(Kies.Interface.Device.DeviceJobState.ERROR, Kies.Interface.Device.DeviceJobError.INVALID_ARG, "", "", 0, ""));
            // Finishing through Provider_FileSyncEnd with flag true lowers the photo instance
            // count and notifies FileSyncCompleted, the same path a provider completion takes.
            this.Provider_FileSyncEnd(Kies.Plugin.SyncProviderLib.SYNC_TYPE.PHOTO_SYNC, true, null);
        }

        /// <summary>
        /// Video 동기화 취소 이벤트
        /// </summary>
        private void VideoTaskProvider_Aborted(Kies.Interface.MainUI.ITaskProvider obj)
        {
            // Same sequence as the photo handler, using the video job, cancel message and sync
            // type.
            Kies.Interface.MainUI.ITaskProvider TaskProvider = (obj as Kies.Interface.MainUI.TaskProvider);
            if (TaskProvider == null)
            {
                OBRARENLogger.Log("video provider Null!!");
                return;
            }

            if (this.DeviceHost == null
                || this.DeviceHost.DeviceHelper == null
                || this.DeviceHost.PluginHost == null
                || this.DeviceHost.PluginHost.ProgressManager == null)
            {
                OBRARENLogger.Log("DeviceHost Null");
                return;
            }

            // The video cancel message is set and the task deregistered before VideoJob is
            // checked.
            TaskProvider.Title = string.Format(Res.MSG_CancelSyncVideoDevice, this.DeviceHost.DeviceHelper.DeviceName);
            DeviceHost.PluginHost.ProgressManager.DeRegisterTask(TaskProvider);

            if (VideoJob == null)
            {
                OBRARENLogger.Log("VideoJob  Null");
                return;
            }

            VideoJob.Cancel();
            // The hand-raised ERROR/INVALID_ARG end event lets anything waiting on the video job
            // see it end.
            VideoJob.SimulateJobEndEvent(new Kies.Interface.Device.JobInfo(Kies.Interface.Device.DeviceJobState.ERROR, Kies.Interface.Device.DeviceJobError.INVALID_ARG, "", "", 0, ""));
            this.Provider_FileSyncEnd(Kies.Plugin.SyncProviderLib.SYNC_TYPE.VIDEO_SYNC, true, null);
        }

        /// <summary>
        /// Podcast 동기화 취소 이벤트
        /// </summary>
        private void PodcastTaskProvider_Aborted(Kies.Interface.MainUI.ITaskProvider obj)
        {
            // Same sequence as the photo handler, using the podcast job, cancel message and sync
            // type.
            Kies.Interface.MainUI.ITaskProvider TaskProvider = (obj as Kies.Interface.MainUI.TaskProvider);
            if (TaskProvider == null)
            {
                OBRARENLogger.Log("podcast provider Null!!");
                return;
            }

            if (this.DeviceHost == null
                || this.DeviceHost.DeviceHelper == null
                || this.DeviceHost.PluginHost == null
                || this.DeviceHost.PluginHost.ProgressManager == null)
            {
                OBRARENLogger.Log("DeviceHost Null");
                return;
            }

            // The podcast task is deregistered before PodcastJob is checked, so a null job still
            // leaves the task removed.
            TaskProvider.Title = string.Format(Res.MSG_CancelSyncPodcastDevice, this.DeviceHost.DeviceHelper.DeviceName);
            DeviceHost.PluginHost.ProgressManager.DeRegisterTask(TaskProvider);

            if (PodcastJob == null)
            {
                OBRARENLogger.Log("PodcastJob  Null");
                return;
            }

            PodcastJob.Cancel();
            PodcastJob.SimulateJobEndEvent(new Kies.Interface.Device.JobInfo(Kies.Interface.Device.DeviceJobState.ERROR, Kies.Interface.Device.DeviceJobError.INVALID_ARG, "", "", 0, ""));
            // Completion is reported with flag true and no ebook list.
            this.Provider_FileSyncEnd(Kies.Plugin.SyncProviderLib.SYNC_TYPE.PODCAST_SYNC, true, null);
        }

        /// <summary>
        /// Ebook 동기화 취소 이벤트
        /// </summary>
        private void EbookTaskProvider_Aborted(Kies.Interface.MainUI.ITaskProvider obj)
        {
            // Same sequence as the photo handler, using the ebook job, cancel message and sync
            // type.
            Kies.Interface.MainUI.ITaskProvider TaskProvider = (obj as Kies.Interface.MainUI.TaskProvider);
            if (TaskProvider == null)
            {
                OBRARENLogger.Log("ebook provider Null!!");
                return;
            }

            if (this.DeviceHost == null
                || this.DeviceHost.DeviceHelper == null
                || this.DeviceHost.PluginHost == null
                || this.DeviceHost.PluginHost.ProgressManager == null)
            {
                OBRARENLogger.Log("DeviceHost Null");
                return;
            }

            TaskProvider.Title = string.Format(Res.MSG_CancelSyncEbookDevice, this.DeviceHost.DeviceHelper.DeviceName);
            DeviceHost.PluginHost.ProgressManager.DeRegisterTask(TaskProvider);

            if (EbookJob == null)
            {
                OBRARENLogger.Log("EbookJob  Null");
                return;
            }

            EbookJob.Cancel();
            // The end event is raised by hand after Cancel for ebooks as well.
            EbookJob.SimulateJobEndEvent(new Kies.Interface.Device.JobInfo(Kies.Interface.Device.DeviceJobState.ERROR, Kies.Interface.Device.DeviceJobError.INVALID_ARG, "", "", 0, ""));
            // A null ebook list is passed, so Provider_FileSyncEnd skips the DevieItent step for
            // this cancel.
            this.Provider_FileSyncEnd(Kies.Plugin.SyncProviderLib.SYNC_TYPE.EBOOK_SYNC, true, null);
        }
        #endregion

        #region MusicSyncWork
        /// <summary>
        /// Music Device 폴더 Start
        /// </summary>
        public void MusicSyncStart(object obj)
        {
            // The object parameter must be a SyncJob. Anything else is logged and ignored, and no
            // job is aborted.
            SyncJob job = (obj as SyncJob);
            if (job == null)
            {
                OBRARENLogger.Log("Music SyncJob Null!!");
                return;
            }

            // The privacy lock is checked only when a device object exists and IsUsedPhoneinfo
            // returns false. Any answer other than RESET aborts the job's provider and ends the
            // start.
            if (this.DeviceHost.DeviceHelper.Device != null)
            {
                if (!this.DeviceHost.DeviceHelper.Device.IsUsedPhoneinfo())
                {
                    if (this.DeviceHost.CheckPrivacyLock(Kies.Interface.Device.PrivacyLockType.SYNC) != Kies.Interface.Device.LockResponseInfo.RESET)
                    {
                        job.provider.Abort();
                        return;
                    }
                }
            }
            // This list is built with the third argument false and given to the provider
            // constructor. The lists passed to the sync calls below are built with true.
            List<Kies.Interface.Sync.PlayListObject> MusicPlayList = GroupListToPlayList(MusicPlayListItemsSource, Kies.Interface.Multimedia.EContentsType.MUSIC_CONTENTS, false);
            MusicProvider provider = new MusicProvider(this.DeviceHost.DeviceHelper, this.DeviceHost.PluginHost, ConnInfoDict, job, MusicPlayList, this.DeviceHost._DeviceID);
            provider.Completed += new PCFileProvider.FileSyncEventHandler(Provider_FileSyncEnd);
            provider.FileSyncState += new PCFileProvider.FileSyncStateEventHandler(provider_FileSyncState);

            // When the device-folder selector is collapsed, the provider gets an empty device
            // path. Otherwise it targets the folder chosen in the UI.
            if (VisibilitySyncMusicDeviceFolder == Visibility.Collapsed)
                provider.SelectedDevicePath = String.Empty;
            else
                provider.SelectedDevicePath = SelectedDeviceFolderPath;

            // The modes are tested in the order All, Select, Folder, and each branch returns after
            // starting. Only the first set flag counts. If none is set, the provider is built and
            // wired but no sync call is made.
            if (MusicSyncAllIsChecked)
            {
                StartMusicSyncAllIsChecked(provider);
                return;
            }

            if (MusicSyncSelectIsChecked)
            {
                // The playlist collection is rebuilt from MusicDB first, so the selection reflects
                // current database rows and their check states.
                GetMultimediaPlaylist(Kies.Interface.Multimedia.EContentsType.MUSIC_CONTENTS, this.DeviceHost.PluginHost.MusicDB, MusicPlayListItemsSource);
                provider.PlayListSync(GroupListToPlayList(MusicPlayListItemsSource, Kies.Interface.Multimedia.EContentsType.MUSIC_CONTENTS, true));
                return;
            }

            if (MusicSyncFolderIsChecked)
            {
                // When the start check did not run, the folder list is filled from the folder path
                // saved in the sync settings before it is read.
                if (!this.DeviceHost.IsStartCheck)
                {
                    GetMusicFolderData(this.DeviceHost.SyncSetting.MUSIC_FolderPath, true);
                }
                List<Kies.Interface.Sync.PlayListObject> obj_list =
                    GroupListToPlayList(MusicFolderListItemsSource, Kies.Interface.Multimedia.EContentsType.MUSIC_CONTENTS, true);
                // Files directly under the root folder are held in MusicFolderRootItem, not in the
                // folder list. That item is converted separately and appended only when it has at
                // least one file and the conversion returns non-null.
                if (MusicFolderRootItem.FileList.Count > 0)
                {
                    var root = GroupingListToPlayList(MusicFolderRootItem, Kies.Interface.Multimedia.EContentsType.MUSIC_CONTENTS);
                    if (!object.ReferenceEquals(root, null))
                    {
                        obj_list.Add(root);
                    }
                }
                provider.FolderSync(obj_list);
                return;
            }

        }

        /// <summary>
        /// Music 에서 체크된 항목에 대한 sync 를 진행 한다.
        /// </summary>
        private void StartMusicSyncAllIsChecked(MusicProvider provider)
        {
            // Called from MusicSyncStart and from IsExistSelectedFolderInDevice. The music
            // playlist collection is rebuilt from MusicDB, then PCStoreSync receives the PC-store
            // list of music contents.
            KiesLogger.Log("s");

            GetMultimediaPlaylist(Kies.Interface.Multimedia.EContentsType.MUSIC_CONTENTS, this.DeviceHost.PluginHost.MusicDB, MusicPlayListItemsSource);

            provider.PCStoreSync(GetPCStoreFileList(Kies.Interface.Multimedia.EContentsType.MUSIC_CONTENTS));

            KiesLogger.Log("e");
        }

        /// <summary>
        /// Music 동기화 취소
        /// </summary>
        private void StopMusicSyncAllIsChecked(SyncJob job)
        {
            // Aborting through the job's provider ends the music job.
            // IsExistSelectedFolderInDevice uses this when the selected device folder is not in
            // the listing.
            KiesLogger.Log("s");
            job.provider.Abort();
            KiesLogger.Log("e");
        }

        private void ThreadGetDeviceFolderList()
        {
            KiesLogger.Log("s");
            // A new event is created for each listing and replaces any earlier one in the shared
            // field. It starts unsignalled.
            folderListingEvent = new AutoResetEvent(false);
            folderListingEvent.Reset();

            // GetDeviceFolderList starts the listing. The wait below relies on folderListingEvent
            // being set once the listing is done.
            GetDeviceFolderList();

            if (folderListingEvent != null)
            {
                KiesLogger.Log("folderListingEvent wait s");
                // 5 * 60000 = 300000 ms. The result of WaitOne is ignored, so a timeout carries on
                // exactly like a signal. The calling thread is blocked for the whole wait.
                folderListingEvent.WaitOne(5 * 60000); //timeout 5 minutes
                KiesLogger.Log("folderListingEvent wait e");
            }
            KiesLogger.Log("e");
        }

        /// <summary>
        /// Parameterless overload that forwards null, so the check can be called directly as well
        /// as subscribed as a callback.
        /// </summary>
        public void IsExistSelectedFolderInDevice()
        {
            IsExistSelectedFolderInDevice(null);
        }

        public void IsExistSelectedFolderInDevice(object obj)
        {
            KiesLogger.Log("s");

            // Unsubscribes itself from ComplatedDeviceFolderListCallback first so that this check runs once for each listing
            // result.
            ComplatedDeviceFolderListCallback -= IsExistSelectedFolderInDevice;
        
            // _jobProvider must already hold the pending music job and provider, because every
            // branch below uses it.
            string checkPath = SelectedDeviceFolderPath;

            // An empty selected path means no device folder is set. The sync then starts without
            // consulting the listing.
            if (string.IsNullOrEmpty(checkPath))
            {
                StartMusicSyncAllIsChecked(_jobProvider.provider);
            }
            else
            {

                // The path is normalised to a single leading backslash before lookup. For example,
                // Music\Sync becomes \Music\Sync, and \Music first becomes \\Music and then
                // \Music. Both forms therefore match the same listing entry.
                checkPath = "\\" + checkPath;
                checkPath = checkPath.Replace(@"\\", @"\");

                // The sync proceeds if the listed device folders contain the path or
                // _setDefaultPath is true. Otherwise the music job is aborted.
                if (_deviceFolderList.Contains(checkPath) || _setDefaultPath)
                {
                    StartMusicSyncAllIsChecked(_jobProvider.provider);
                }
                else
                {
                    StopMusicSyncAllIsChecked(_jobProvider.job);
                }
            }
            KiesLogger.Log("e");
        }
        #endregion

        /// <summary>
        /// Starts a photo sync. Unlike music, the privacy lock is always checked here, without
        /// looking at the device object or phone-info state.
        /// </summary>
        public void PhotoSyncStart(object obj)
        {
            KiesLogger.Log("PhotoSyncStart s");

            SyncJob job = (obj as SyncJob);
            if (job == null)
            {
                OBRARENLogger.Log("Photo SyncJob Null!!");
                return;
            }
            if (this.DeviceHost.CheckPrivacyLock(Kies.Interface.Device.PrivacyLockType.SYNC) != Kies.Interface.Device.LockResponseInfo.RESET)
            {
                job.provider.Abort();
                return;
            }
            // The fifth constructor argument is passed as the constant false.
            PhotoProvider provider = new PhotoProvider(
                this.DeviceHost.DeviceHelper,
                this.DeviceHost.PluginHost,
                ConnInfoDict,
                job,
                false,
                this.DeviceHost._DeviceID);
            provider.Completed += new PCFileProvider.FileSyncEventHandler(Provider_FileSyncEnd);
            provider.FileSyncState += new PCFileProvider.FileSyncStateEventHandler(provider_FileSyncState);

            // The device path is chosen from the visibility of the music folder selector. When
            // that selector is collapsed, photos get an empty path.
            if (VisibilitySyncMusicDeviceFolder == Visibility.Collapsed)
                provider.SelectedDevicePath = String.Empty;
            else
                provider.SelectedDevicePath = SelectedDevicePhotoFolderPath;

            // The modes exclude each other through else-if. With none set, nothing is synced, and
            // the end log line still runs.
            if (PhotoSyncAllIsChecked)
            {
                KiesLogger.Log("PhotoSyncAllIsChecked");
                provider.PCStoreSync(GetPCStoreFileList(Kies.Interface.Multimedia.EContentsType.PHOTO_CONTENTS));
            }
            else if (PhotoSyncSelectIsChecked)
            {
                KiesLogger.Log("PhotoSyncSelectIsChecked");
                // The album collection is rebuilt from PhotoDB before the selected albums are
                // converted for PlayListSync.
                GetMultimediaPlaylist(Kies.Interface.Multimedia.EContentsType.PHOTO_CONTENTS, this.DeviceHost.PluginHost.PhotoDB, PhotoAlbumListItemsSource);
                provider.PlayListSync(GroupListToPlayList(PhotoAlbumListItemsSource, Kies.Interface.Multimedia.EContentsType.PHOTO_CONTENTS, true));
            }
            else if (PhotoSyncFolderIsChecked)
            {
                KiesLogger.Log("PhotoSyncFolderIsChecked");
                // Folder mode also rebuilds the album collection before reading the folder lists.
                GetMultimediaPlaylist(Kies.Interface.Multimedia.EContentsType.PHOTO_CONTENTS, this.DeviceHost.PluginHost.PhotoDB, PhotoAlbumListItemsSource);
                //sync 버튼을 누른 스탠바이를 거치지 않고 바로 sync 진행 시에 
                //설정파일에서 경로를 읽어 Fill 해 주자.
                if (!this.DeviceHost.IsStartCheck)
                {
                    GetPhotoFolderData(this.DeviceHost.SyncSetting.PHOTO_FolderPath, true);
                }
                List<Kies.Interface.Sync.PlayListObject> obj_list = 
                    GroupListToPlayList(PhotoFolderListItemsSource, Kies.Interface.Multimedia.EContentsType.PHOTO_CONTENTS, true);
                // Root-level photos are appended as one extra entry when PhotoFolderRootItem has
                // files and converts to a non-null object.
                if (PhotoFolderRootItem.FileList.Count > 0)
                {
                    var root = GroupingListToPlayList(PhotoFolderRootItem, Kies.Interface.Multimedia.EContentsType.PHOTO_CONTENTS);
                    if (!object.ReferenceEquals(root, null))
                    {
                        obj_list.Add(root);
                    }
                }
                provider.FolderSync(obj_list);
            }

            KiesLogger.Log("PhotoSyncStart e");
        }

        /// <summary>
        /// video sync start.
        /// </summary>
        public void VideoSyncStart(object obj)
        {
            // A non-SyncJob argument is logged and ignored without aborting anything.
            SyncJob job = (obj as SyncJob);
            if (job == null)
            {
                OBRARENLogger.Log("Video SyncJob Null!!");
                return;
            }

            // Any lock answer other than RESET aborts the video job before a provider exists.
            if (this.DeviceHost.CheckPrivacyLock(Kies.Interface.Device.PrivacyLockType.SYNC) != Kies.Interface.Device.LockResponseInfo.RESET)
            {
                job.provider.Abort();
                return;
            }

            // VideoProvider additionally receives the BAT test-mode flag.
            VideoProvider provider = new VideoProvider(
                this.DeviceHost.DeviceHelper,
                this.DeviceHost.PluginHost,
                ConnInfoDict,
                job,
                this.DeviceHost._DeviceID,
                this.DeviceHost.isBAT_TestMode);
            provider.Completed += new PCFileProvider.FileSyncEventHandler(Provider_FileSyncEnd);
            provider.FileSyncState += new PCFileProvider.FileSyncStateEventHandler(provider_FileSyncState);

            // This also follows the music selector's visibility and otherwise uses the chosen
            // video folder.
            if (VisibilitySyncMusicDeviceFolder == Visibility.Collapsed)
                provider.SelectedDevicePath = String.Empty;
            else
                provider.SelectedDevicePath = SelectedDeviceVideoFolderPath;

            // In this All branch, PCStoreSync runs without rebuilding the video playlist
            // collection first.
            if (VideoSyncAllIsChecked)
            {
                provider.PCStoreSync(GetPCStoreFileList(Kies.Interface.Multimedia.EContentsType.VIDEO_CONTENTS));
                return;
            }

            if (VideoSyncSelectIsChecked)
            {
                GetMultimediaPlaylist(Kies.Interface.Multimedia.EContentsType.VIDEO_CONTENTS, this.DeviceHost.PluginHost.VideoDB, VideoPlayListItemsSource);
                provider.PlayListSync(GroupListToPlayList(VideoPlayListItemsSource, Kies.Interface.Multimedia.EContentsType.VIDEO_CONTENTS, true));
                return;
            }

            if (VideoSyncFolderIsChecked)
            {
                // Folder mode rebuilds the video playlist collection. When the start check did not
                // run, it also fills the folder list from the saved VIDEO_FolderPath.
                GetMultimediaPlaylist(Kies.Interface.Multimedia.EContentsType.VIDEO_CONTENTS, this.DeviceHost.PluginHost.VideoDB, VideoPlayListItemsSource);
                //sync 버튼을 누른 스탠바이를 거치지 않고 바로 sync 진행 시에 
                //설정파일에서 경로를 읽어 Fill 해 주자.
                if (!this.DeviceHost.IsStartCheck)
                {
                    GetVideoFolderData(this.DeviceHost.SyncSetting.VIDEO_FolderPath, true);
                }
                List<Kies.Interface.Sync.PlayListObject> obj_list =
                    GroupListToPlayList(VideoFolderListItemsSource, Kies.Interface.Multimedia.EContentsType.VIDEO_CONTENTS, true);
                // Root-level videos are added as an extra entry only when the root item has files.
                if (VideoFolderRootItem.FileList.Count > 0)
                {
                    var root = GroupingListToPlayList(VideoFolderRootItem, Kies.Interface.Multimedia.EContentsType.VIDEO_CONTENTS);
                    if (!object.ReferenceEquals(root, null))
                    {
                        obj_list.Add(root);
                    }
                }
                provider.FolderSync(obj_list);
                return;
            }

        }

        /// <summary>
        /// Podcast sync start.
        /// </summary>
        public void PodcastSyncStart(object obj)
        {
            // A non-SyncJob argument is logged and ignored.
            SyncJob job = (obj as SyncJob);
            if (job == null)
            {
                OBRARENLogger.Log("Podcast SyncJob Null!!");
                return;
            }

            // PodcastSyncType stays null when the selected index is not 0, 1 or 2. The ToString
            // call below then throws, the catch only logs it, and the job is then aborted before
            // the provider is built.
            object PodcastSyncType = null;
            try
            {
                switch (PodcastSyncDirectionSelectedIndex)
                {
                    case 0:
                        PodcastSyncType = SyncProviderLib.PodcastSyncType.Sync;
                        break;
                    case 1:
                        PodcastSyncType = SyncProviderLib.PodcastSyncType.Download;
                        break;
                    case 2:
                        PodcastSyncType = SyncProviderLib.PodcastSyncType.Upload;
                        break;
                }

                // Logs the chosen direction. With an index outside 0 to 2, this line is where the
                // value is still null.
                KiesLogger.Log("PodcastSyncType: " + PodcastSyncType.ToString());
            }
            catch (Exception err)
            {
                KiesLogger.Log("Podcast 동기화 Kiescast 기능추가. 에러시 무시." + err.Message);
            }

            if (PodcastSyncType == null)
            {
                job.provider.Abort();
                return;
            }

            // IndexOf returns -1 when the localized exterior-memory label is absent. Any
            // occurrence in the selected podcast path makes this true, and the value goes to the
            // constructor.
            bool isTargetPathExternal = SelectedDevicePodcastFolderPath.IndexOf(Kies.Locale.Resources.Res.MNU_ExteriorMemory) > -1 ? true : false;

            PodcastProvider provider = new PodcastProvider(this.DeviceHost.DeviceHelper, this.DeviceHost.PluginHost, ConnInfoDict, job, this.DeviceHost._DeviceID, (SyncProviderLib.PodcastSyncType)PodcastSyncType, isTargetPathExternal);
            provider.Completed += new PCFileProvider.FileSyncEventHandler(Provider_FileSyncEnd);
            provider.FileSyncState += new PCFileProvider.FileSyncStateEventHandler(provider_FileSyncState);

            // The same test is written to _isTargetPathExternal only while the podcast folder
            // selector is visible. When it is hidden, the constructor's value is overwritten with
            // false.
            if (VisibilitySyncPodcastDeviceFolder == Visibility.Visible)
                provider._isTargetPathExternal = (SelectedDevicePodcastFolderPath.IndexOf(Kies.Locale.Resources.Res.MNU_ExteriorMemory) > -1) ? true : false; // default false
            else
                provider._isTargetPathExternal = false;
            KiesLogger.Log("TargetPathExternal: " + provider._isTargetPathExternal.ToString());

            if (PodcastSyncAllIsChecked)
            {
                // GetPodcastPlayList refreshes the podcast collection before either mode reads it.
                GetPodcastPlayList();
                provider.PCStoreSync(GetPCStoreFileList(Kies.Interface.Multimedia.EContentsType.PODCAST_CONTENTS));
                return;
            }

            if (PodcastSyncSelectIsChecked)
            {
                GetPodcastPlayList();
                List<Kies.Interface.Sync.PlayListObject> playList = GroupListToPlayList(PodcastPlayListItemsSource, Kies.Interface.Multimedia.EContentsType.PODCAST_CONTENTS, true);
                // Each playlist is cut in place to its first PodcastEpsodeCount items. With 12
                // episodes and a count of 5, items 0 to 4 are kept. With 3 episodes and a count of
                // 5, all 3 stay.
                if (PodcastSyncEpisodeIsChecked)
                {
                    foreach (Kies.Interface.Sync.PlayListObject playListItem in playList)
                    {
                        int count = 0;
                        if (playListItem.PlayListItem.Count <= PodcastEpsodeCount)
                        {
                            count = playListItem.PlayListItem.Count;
                        }
                        else
                        {
                            count = PodcastEpsodeCount;
                        }
                        List<Kies.Interface.Sync.FileObject> list = playListItem.PlayListItem.GetRange(0, count);
                        playListItem.PlayListItem = list;
                    }
                }
                // The trimmed playlist objects are the ones handed to PlayListSync.
                provider.PlayListSync(playList);
                return;
            }

        }

        /// <summary>
        /// ebook sync start.
        /// </summary>
        public void EbookSyncStart(object obj)
        {
            SyncJob job = (obj as SyncJob);
            if (job == null)
            {
                OBRARENLogger.Log("Ebook SyncJob Null!!");
                return;
            }

            // Ebooks skip the privacy-lock check and set no device path. The provider goes
            // straight to mode selection.
            EbookProvider provider = new EbookProvider(this.DeviceHost.DeviceHelper, this.DeviceHost.PluginHost, ConnInfoDict, job, this.DeviceHost._DeviceID);
            provider.Completed += new PCFileProvider.FileSyncEventHandler(Provider_FileSyncEnd);
            provider.FileSyncState += new PCFileProvider.FileSyncStateEventHandler(provider_FileSyncState);


            // Both ebook modes refresh the ebook collection through GetEbookPlayList before
            // reading it. With neither flag set, no sync call is made.
            if (EbookSyncAllIsChecked)
            {
                GetEbookPlayList();
                provider.PCStoreSync(GetPCStoreFileList(Kies.Interface.Multimedia.EContentsType.EBOOK_CONTENTS));
                return;
            }

            if (EbookSyncSelectIsChecked)
            {
                GetEbookPlayList();
                provider.PlayListSync(GroupListToPlayList(EbookListItemsSource, Kies.Interface.Multimedia.EContentsType.EBOOK_CONTENTS, true));
                return;
            }
        }

        /// <summary>
        /// Raised by a provider through FileSyncState. The string-to-long dictionary and the sync
        /// name go into a SyncFailedLackingStorage popup owned by the application's main window.
        /// </summary>
        private void provider_FileSyncState(Dictionary<string, long> data, string syncName)
        {
            SyncFailedLackingStorage syncFailed = new SyncFailedLackingStorage(data, syncName);
            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, syncFailed, syncName);
        }

        private void Provider_FileSyncEnd(SYNC_TYPE _SyncType, bool flag, List<string> ebookSyncList)
        {
            // Starts as the music action. Any SYNC_TYPE not matched below keeps this value and
            // changes no instance count.
            Kies.Interface.Util.SyncAction SyncAction = Kies.Interface.Util.SyncAction.MultimediaMusicSync;

            // Each matched type lowers its own slot through SetSyncInstanceCount with false before
            // anything is reported.
            if (_SyncType == SYNC_TYPE.EBOOK_SYNC)
            {
                SetSyncInstanceCount((int)SyncInstancNumber.Ebook, false);
                SyncAction = Kies.Interface.Util.SyncAction.EbookSync;
            }
            else if (_SyncType == SYNC_TYPE.MUSIC_SYNC)
            {
                SetSyncInstanceCount((int)SyncInstancNumber.Music, false);
                SyncAction = Kies.Interface.Util.SyncAction.MultimediaMusicSync;
            }
            else if (_SyncType == SYNC_TYPE.PHOTO_SYNC)
            {
                SetSyncInstanceCount((int)SyncInstancNumber.Photo, false);
                SyncAction = Kies.Interface.Util.SyncAction.MultimediaPhotoSync;
            }
            else if (_SyncType == SYNC_TYPE.PODCAST_SYNC)
            {
                SetSyncInstanceCount((int)SyncInstancNumber.Podcast, false);
                SyncAction = Kies.Interface.Util.SyncAction.PodcastSync;
            }
            else if (_SyncType == SYNC_TYPE.VIDEO_SYNC)
            {
                SetSyncInstanceCount((int)SyncInstancNumber.Video, false);
                SyncAction = Kies.Interface.Util.SyncAction.MultimediaVideoSync;
            }

            try
            {
                // Nothing is reported when no FileSyncCompleted handler is attached. In that case the CRM action
                // is also skipped, although the instance count above has already been lowered.
                if (FileSyncCompleted != null)
                {
                    // The CRM action is recorded with the success flag before subscribers are
                    // notified.
                    this.DeviceHost.PluginHost.CRMManager.AddAction(Kies.Interface.Util.CRM_Category.MultimediaSync, SyncAction, flag);

                    // Subscribers get the flag and the ebook list. The cancel handlers pass true
                    // and a null list.
                    FileSyncCompleted(flag, ebookSyncList);

                    // Only ebook completions that carry a non-null list are passed on to
                    // DevieItent.
                    if (_SyncType == SYNC_TYPE.EBOOK_SYNC && !object.ReferenceEquals(ebookSyncList, null))
                    {
                        DevieItent(ebookSyncList);
                    }

                    // In BAT test mode, a report that reaches this point without an exception ends
                    // the test with NONE.
                    if (this.DeviceHost.isBAT_TestMode)
                    {
                        Endtest(Kies.Interface.Framework.BATErrorCode.NONE, "MultimediaSync Performed Successfully");
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from the CRM call, the subscribers or the follow-up steps reaches
                // this line. Endtest is called with FAIL without checking isBAT_TestMode, and the
                // exception is then logged and thrown again to whoever raised Completed.
                Endtest(Kies.Interface.Framework.BATErrorCode.FAIL, "MultimediaSync Performed failed");

                Kies.Common.Util.OBRARENLogger.OutputDebugString("Exception occurs - FileSyncCompleted(" + ex.ToString() + ")");
                throw ex;
            }
        }

        #region Get Multimedia & Podcast Ebook PlaylistList
        /// <summary>
        /// Rebuilds a bound playlist collection from the media database. The collection is cleared
        /// first, so a null PlaylistPropertyTable leaves it empty.
        /// </summary>
        private void GetMultimediaPlaylist(Kies.Interface.Multimedia.EContentsType type, Kies.Interface.Database.IMediaDB contentsDB, ObservableCollection<GroupingList> itemSource)
        {
            itemSource.Clear();

            DataTable table = contentsDB.PlaylistPropertyTable;
            if (table == null)
            {
                return;
            }

            // Rows are filtered by the enum's integer value. A member whose value is 3 produces
            // the expression ContentsType = 3.
            DataRow[] rows = table.Select("ContentsType = " + (int)type);

            foreach (DataRow row in rows)
            {
                GroupingList list = new GroupingList();
                list.PlayListName = row[_PlayListName].ToString();

                // A PlaylistType of "1" or "2" makes the items come from the smart-playlist
                // filter. Any other value reads the stored item rows.
                if (row["PlaylistType"].ToString() == "1" || row["PlaylistType"].ToString() == "2")
                {
                    list.FileList = GetMultimediaSmartPlayListItem(list.PlayListName, contentsDB, type);
                }
                else
                {
                    list.FileList = GetMultimediaPlayListItem(list.PlayListName, contentsDB, type);
                }
                // Count covers only the files that resolved to a FileObject, not the raw row
                // count.
                list.Count = list.FileList.Count;

                // The check state is taken from SetPlayListIsCheck for this type and playlist, and
                // the selection modes read it later.
                list.IsChecked = SetPlayListIsCheck(type, 1, list);

                itemSource.Add(list);
            }
        }

        /// <summary>
        /// Resolves each stored file path in the playlist's item table through GetLocalFileInfo and
        /// skips rows that give null. When the table is missing, an empty list is returned rather
        /// than null.
        /// </summary>
        private List<Kies.Interface.Sync.FileObject> GetMultimediaPlayListItem(string playListName, Kies.Interface.Database.IMediaDB contentsDB, Kies.Interface.Multimedia.EContentsType type)
        {
            List<Kies.Interface.Sync.FileObject> FileList = new List<Kies.Interface.Sync.FileObject>();

            DataTable table = contentsDB.GetPlaylistItemsTable(playListName);

            if (table == null)
            {
                return FileList;
            }

            foreach (DataRow row in table.Rows)
            {
                Kies.Interface.Sync.FileObject file = GetLocalFileInfo(row[_FilePath].ToString(), type);

                if (file != null)
                {
                    // Only music files get the playlist name added to their PlayListName list.
                    if (type == Kies.Interface.Multimedia.EContentsType.MUSIC_CONTENTS)
                        file.PlayListName.Add(playListName);

                    FileList.Add(file);
                }
            }

            return FileList;
        }

        /// <summary>
        /// Smart playlists are evaluated against the whole contents table using the filter from the
        /// saved property, so membership follows the current database rows.
        /// </summary>
        private List<Kies.Interface.Sync.FileObject> GetMultimediaSmartPlayListItem(string playListName, Kies.Interface.Database.IMediaDB contentsDB, Kies.Interface.Multimedia.EContentsType type)
        {
            List<Kies.Interface.Sync.FileObject> FileList = new List<Kies.Interface.Sync.FileObject>();

            Kies.Interface.Multimedia.SmartPlaylistProperty sp = contentsDB.GetSmartPlaylistProperty(playListName);

            // GetSmartPlaylistFilter supplies the DataTable.Select expression, and its matches are
            // resolved the same way as stored playlist rows.
            DataRow[] rows = contentsDB.ContentsDataTable.Select(sp.GetSmartPlaylistFilter());
            if (rows == null)
            {
                return FileList;
            }

            foreach (DataRow row in rows)
            {
                Kies.Interface.Sync.FileObject file = GetLocalFileInfo(row[_FilePath].ToString(), type);

                if (file != null)
                {
                    // As for stored playlists, the playlist name is recorded only for music
                    // contents.
                    if (type == Kies.Interface.Multimedia.EContentsType.MUSIC_CONTENTS)
                        file.PlayListName.Add(playListName);

                    FileList.Add(file);
                }
            }

            return FileList;
        }
        #endregion
    }
}
