/*
 * Routes the selected item to a chosen AllShare device or to the local player, keeping the
 * playback position when the same file moves between them. It checks that content file paths still
 * exist, marks broken links in the contents database and can offer a redirection popup that
 * replaces the entry. It scans folder trees for media files by extension and reports progress
 * through a task provider, and it picks the media database that matches the contents type. The
 * constructor upgrades user settings and then calls Init, which binds MyContentsDB and ItemsTable
 * and subscribes to host, device, splash and AllShare events. State shared between these paths
 * includes ItemsTable, MyContentsDB, the nSuccessCount counter and the splash-closed event.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Data;
using System.Linq;
using Kies.Interface.Database;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.MainUI;
using Kies.Interface.Util;
using Kies.MVVM;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;
using Kies.Interface.Multimedia.MediaPlay;
using GongSolutions.Wpf.DragDrop;
using Kies.UI.Util;
using System.Windows.Threading;
using Kies.Common.Util;
using Kies.Interface.AllShare;

namespace Kies.Plugin.ContentsManagerLib
{
    public abstract partial class ContentsManagerBaseVM : ViewModelBase, IDropTarget, IDragSource, IListBoxController, IDragInfoObject, IShowLoadingAnimation, IViewProperties, IViewInWindowsExplorer
    {
        private string _previousItemsTableRowFilter = "";
        private string _previousItemsTableSort = "";

        private Visibility _VideoEditorViewVisibility = Visibility.Collapsed;
        /// <summary>
        /// Default label for the transfer button. RefreshTransferToDeviceMenuToolButton swaps it
        /// for a version ending in "▼" when several target devices exist and the items are not all
        /// .pya/.pyv.
        /// </summary>
        private string _TransferDevice = Res.MNU_TransferDevice;

        /// <summary>
        /// Resolves to an "iTunes" folder under the user's My Music folder. String.Format is called
        /// here with no format arguments, so the concatenated path is used as the format string
        /// itself.
        /// </summary>
        private string _iTunesLibraryPath = String.Format(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic) + "\\iTunes");
        private string _iTunesMusicFolder = String.Empty;

        /// <summary>
        /// Stays collapsed until InitializationAllShareCenter finds an initialized AllShare center
        /// and subscribes to it.
        /// </summary>
        private Visibility _allShareVisibility = Visibility.Collapsed;

        /// <summary>
        /// The sender is a menu item whose DataContext is the device it represents. The "research"
        /// entry starts device discovery and later reselects the dummy device. Any other entry
        /// becomes the selected device, and the selected item is sent to it or played locally.
        /// </summary>
        public virtual void AllShareDeviceSelectedCommand_Execute(object sender)
        {
            MenuItem selectedMenuItem = sender as MenuItem;
            IAllShareDevice currentDevice = selectedMenuItem.DataContext as IAllShareDevice;
            if (currentDevice != null && currentDevice.ModelName == Res.MNU_ResearchDevice)
            {
                //researching device
                this.Plugin.PluginHost.AllShareCenter.ResearchAllShareDevices();
                currentDevice.IsSelected = false;
                // The list rebuild is queued on the UI dispatcher and runs after this handler
                // returns. It clears AllShareDeviceList, refills it, then makes the dummy device
                // both the current and the selected device and unselects every other device.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    AllShareDeviceList.Clear();
                    RefreshAllShareDeviceList();
                    foreach (IAllShareDevice listDevice in AllShareDeviceList)
                    {
                        if (listDevice != null && listDevice.IsDummy)
                        {
                            this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice = listDevice;
                            listDevice.IsSelected = true;
                        }
                        else
                        {
                            listDevice.IsSelected = false;
                        }
                    }
                }));
            }
            else
            {
                // Enumerates a snapshot of AllShareDeviceList. Changes made to the list while
                // devices are updated cannot break the loop. Every device except the clicked one
                // is unselected in the same pass.
                IAllShareDevice[] allShareDevices = new IAllShareDevice[AllShareDeviceList.Count];
                AllShareDeviceList.CopyTo(allShareDevices, 0);
                //Set the selected device as current selected device
                foreach (IAllShareDevice device in allShareDevices)
                {
                    if (device == currentDevice)
                    {
                        if (device != null && device.ModelName == Res.MNU_ResearchDevice)
                        {
                            this.Plugin.PluginHost.AllShareCenter.ResearchAllShareDevices();
                            device.IsSelected = false;
                        }
                        else
                        {
                            // Photos are sent to the device directly. Choosing the PC entry stops
                            // media on the current device. Any other device first stops the local
                            // player if it is playing, then receives the selected photo with blank
                            // metadata. CurrentSelectedDevice is not reassigned in this branch.
                            if (MyContentsType == EContentsType.Photo)
                            {
                                if (device.ModelName == Res.MNU_PC)
                                {
                                    this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.StopMedia();
                                }
                                else
                                {
                                    if ((this.Plugin.PluginHost.Player).IsPlaying)
                                    {
                                        (this.Plugin.PluginHost.Player).PlayListProvider = null;
                                        (this.Plugin.PluginHost.Player).Source = null;
                                        this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.StopMedia();
                                    }
                                    String path = GetFilePath(SelectedItem as DataRowView);
                                    if (!String.IsNullOrEmpty(path))
                                    {
                                        AllShareMusicMetaData metaData = new AllShareMusicMetaData();
                                        metaData.AlbumArtPath = string.Empty;
                                        metaData.Artist = string.Empty;
                                        metaData.Genre = string.Empty;
                                        metaData.Title = string.Empty;
                                        metaData.UserName = string.Empty;
                                        device.PlayMedia(path, metaData);
                                    }
                                }
                            }
                            else
                            {
                                // For music and video, the position is carried over only when the
                                // local player is already playing this same path. For example, a
                                // song playing at 95 s gives curPosition = 95 s, and that position
                                // is resumed on the new target. Any other case starts at 0.
                                TimeSpan curPosition = TimeSpan.FromSeconds(0);
                                String path = GetFilePath(SelectedItem as DataRowView);
                                if (this.Plugin.PluginHost.Player.IsPlaying)
                                {
                                    if (this.Plugin.PluginHost.Player.Source == path)
                                    {
                                        curPosition = this.Plugin.PluginHost.Player.Current;
                                    }

                                    this.Plugin.PluginHost.Player.Stop();
                                }
                                // The new device becomes current before playback starts, so the
                                // PlayNSeek call below goes to the newly chosen device.
                                this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice = device;

                                // A non-dummy device is a remote renderer. The player is reopened
                                // on the path and the device is told to play from the saved second
                                // with metadata looked up from the music playlist.
                                if (device != null && !device.IsDummy)
                                {
                                    if (this.Plugin.PluginHost.Player.Source != path)
                                    {
                                        this.Plugin.PluginHost.Player.Source = path;
                                    }
                                    this.Plugin.PluginHost.Player.Open();
                                    AllShareMusicMetaData metaData = SetMusicMetadata(path);
                                    this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.PlayNSeek(path, (long)curPosition.TotalSeconds, metaData);
                                    // Keep plaing previous state
                                    if (this.Plugin.PluginHost.Player.CurrentPlayControl != null &&
                                        this.Plugin.PluginHost.Player.CurrentPlayControl.ToString() == "Kies.Common.MediaPlay.AllSharePlayToAdaptor")
                                    {
                                        this.Plugin.PluginHost.Player.BasePlay();
                                    }
                                }
                                else
                                {
                                    // The dummy device stands for local playback. The selected
                                    // file plays in the local player, and the seek back to the
                                    // saved position happens only if a position above zero was
                                    // captured.
                                    String tempPath = GetFilePath(SelectedItem as DataRowView);
                                    if (!String.IsNullOrEmpty(tempPath))
                                    {
                                        if (tempPath != this.Plugin.PluginHost.Player.Source)
                                        {
                                            this.Plugin.PluginHost.Player.Source = tempPath;
                                        }

                                        this.Plugin.PluginHost.Player.Play();

                                        if (curPosition.TotalSeconds > 0)
                                        {
                                            this.Plugin.PluginHost.Player.Seek(curPosition);
                                        }
                                    }
                                }

                            }

                            device.IsSelected = true;
                        }
                    }
                    else
                    {
                        device.IsSelected = false;
                    }
                }
            }
        }
        /// <summary>
        /// Builds metadata only when the player's playlist provider is the music manager's provider
        /// and exposes a DataView. Without both, empty-string metadata from
        /// ResetAllShareMusicMetadata is returned.
        /// </summary>
        public AllShareMusicMetaData SetMusicMetadata(String filePath)
        {
            AllShareMusicMetaData metaData = new AllShareMusicMetaData();
            if (this.Plugin.PluginHost.Player.PlayListProvider != null &&
                this.Plugin.PluginHost.Player.PlayListProvider.ToString() == "Kies.Plugin.MusicManager.MusicPlaylistProvider")
            {
                PlaylistProviderBase playListProv = this.Plugin.PluginHost.Player.PlayListProvider as PlaylistProviderBase;
                DataView dv = playListProv.Source as DataView;
                if (dv != null)
                {
                    try
                    {
                        // If the AlbumArtLocalPath column is absent or no row matches, a fresh
                        // metadata object is returned with none of its fields set here.
                        if (dv.Table.Columns.Contains("AlbumArtLocalPath"))
                        {
                            // Single quotes are doubled for the DataTable.Select expression. For
                            // example, Rock 'n' Roll.mp3 becomes FilePath='Rock ''n'' Roll.mp3'. A
                            // null path matches FilePath=''. Only the first matching row is used.
                            DataRow[] rows = dv.ToTable().Select("FilePath='" + (filePath ?? string.Empty).Replace("'", "''") + "'");
                            if (rows.Length > 0)
                            {
                                metaData.Title = rows[0]["Title"].ToString();
                                metaData.Artist = rows[0]["Artist"].ToString();
                                metaData.Genre = rows[0]["Genre"].ToString();
                                // DateModified is stored as a number in DateTime binary form, so
                                // it is parsed as a long and decoded with DateTime.FromBinary.
                                metaData.AlbumDate = DateTime.FromBinary(long.Parse(rows[0]["DateModified"].ToString()));
                                metaData.AlbumArtPath = rows[0]["AlbumArtLocalPath"].ToString();
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A failed parse or lookup is logged, and the metadata is returned with
                        // whichever fields were set before the exception.
                        KiesLogger.Log(ex.ToString());
                    }
                }
                else
                {
                    metaData = ResetAllShareMusicMetadata();
                }
            }
            else
                metaData = ResetAllShareMusicMetadata();
            return metaData;
        }
        private AllShareMusicMetaData ResetAllShareMusicMetadata()
        {
            // Every string field is set to empty. AlbumDate is left at its default.
            return new AllShareMusicMetaData() { AlbumArtPath = string.Empty, Artist = string.Empty, Genre = string.Empty, Title = string.Empty, UserName = string.Empty };
        }

        /// <summary>
        /// When the UpgradeRequired flag is set, user settings are upgraded once and the flag is
        /// saved as false. Plugin and MyContentsType must be assigned before Init, because Init
        /// picks the database from MyContentsType. Init is virtual, so an override in a derived
        /// class runs before that class's own constructor body.
        /// </summary>
        public ContentsManagerBaseVM(IPlugin plugin, EContentsType myContentsType)
        {
            if (Properties.Settings.Default.UpgradeRequired)
            {
                KiesLogger.Log("MusicManager Update User information");
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeRequired = false;
                Properties.Settings.Default.Save();
            }

            this.Plugin = plugin;

            MyContentsType = myContentsType;

            Init();
        }

        public bool CheckFileExist(string path, bool showPopup)
        {
            // On a missing file, the redirect action lets the user pick replacement files with
            // AddFiles(false), removes the old entry and adds the picked files. This overload
            // still returns false for a missing file even when the redirect succeeds.
            return CheckFileExist(path, showPopup, p =>
            {
                string[] files = AddFiles(false);
                if (files != null && files.Length > 0)
                {
                    // Delete => Redirect 대상이 콘텐츠 리스트 db 에서 사라지기 전에 Redirect Action 을 할 수도 있어서 Redirect 성공했을 시점에 Invoke 하도록 함.
                    DelMediaFile(path);
                    AddMediaItems(files, true, null);
                }
            });
        }

        /// <summary>
        /// Returns true only for an existing file, and that case clears its link-error flag. A
        /// missing file returns the RedirectFile result, and redirectedFile then holds the first
        /// picked file or null. An empty path returns false with redirectedFile null.
        /// </summary>
        public bool CheckFileExist(string path, bool showPopup, out string redirectedFile)
        {
            redirectedFile = null;

            if (String.IsNullOrEmpty(path))
            {
                return false;
            }

            if (!File.Exists(path))
            {
                bool redirected = RedirectFile(path, showPopup, out redirectedFile);
                return redirected;
            }

            MyContentsDB.UpdateLinkError(path, false);

            return true;
        }

        /// <summary>
        /// A missing file always returns false here, even after a successful redirect, and resets
        /// storyAlbumUploading. Callers must not read false as "the entry is gone".
        /// </summary>
        public bool CheckFileExist(string path, bool showPopup, Action<object> redirectAction)
        {
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }

            if (!File.Exists(path))
            {
                RedirectFile(path, showPopup, redirectAction);
                storyAlbumUploading = false;
                return false;
            }

            MyContentsDB.UpdateLinkError(path, false);

            return true;
        }

        /// <summary>
        /// Checks without any popup. The contents database link-error flag is set for a missing
        /// file and cleared for an existing one.
        /// </summary>
        public bool CheckFileExist(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }

            if (!File.Exists(path))
            {
                MyContentsDB.UpdateLinkError(path, true);
                return false;
            }

            MyContentsDB.UpdateLinkError(path, false);

            return true;
        }

        /// <summary>
        /// The closure captures the first file the user picked. Success reflects only the popup
        /// answer (or that an action ran), so redirected can be null even when true is returned.
        /// </summary>
        public virtual bool RedirectFile(string filePath, bool showPopup, out string redirected)
        {
            string redirectedFile = null;
            bool success = RedirectFile(filePath, showPopup, p =>
            {
                string[] files = AddFiles(false);
                if (files != null && files.Length > 0)
                {
                    redirectedFile = files.First();
                    // Delete => Redirect 대상이 콘텐츠 리스트 db 에서 사라지기 전에 Redirect Action 을 할 수도 있어서 Redirect 성공했을 시점에 Invoke 하도록 함.
                    DelMediaFile(filePath);
                    AddMediaFile(redirectedFile, true);
                }
            });

            redirected = redirectedFile;
            return success;
        }

        /// <summary>
        /// With a popup, confirming runs the action and returns true, while cancelling marks the
        /// path as a link error and returns false. Without a popup, the action runs directly and
        /// returns true. With no action and no popup, the result is false and the link flag is left
        /// unchanged.
        /// </summary>
        protected bool RedirectFile(string filePath, bool showPopup, Action<object> redirectAction)
        {
            if (showPopup)
            {
                FilePathRedirectionVM vm = new FilePathRedirectionVM();
                FilePathRedirection userControl = new FilePathRedirection();
                userControl.DataContext = vm;
                
                bool ok = KiesPopupFrame.Show(Application.Current.MainWindow, userControl, Res.MNU_Notice);
                if (ok)
                {
                    if (redirectAction != null)
                    {
                        redirectAction(null);
                    }
                    return true;
                }
                else
                {
                    MyContentsDB.UpdateLinkError(filePath, true);
                }
            }
            else if (redirectAction != null)
            {
                redirectAction(null);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The entry is removed from the library whether or not the error popup is shown.
        /// </summary>
        public void RemoveAccessErrorFile(string filePath, eFileAccess errorType, bool showPopup)
        {
            if (showPopup)
            {
                // 팝업으로 이벤트 처리
                ShowAccessErrorPopup(filePath, errorType);
            }

            DelMediaFile(filePath);
        }

        public void ShowAccessErrorPopup(string filePath, eFileAccess errorType)
        {
            FileErrorDialogVM vm = new FileErrorDialogVM(errorType);
            FileErrorDialog userControl = new FileErrorDialog();
            userControl.DataContext = vm;
            KiesPopupFrame.Show(Application.Current.MainWindow, userControl, Res.MNU_Notice);
        }

        /// <summary>
        /// The podcast and story album flags are tested before the top byte, so a media type
        /// carrying either flag goes to that database whatever its base type. Otherwise the top
        /// byte, masked with 0xFF000000, selects the base type. Unknown base types fall back to the
        /// Music database.
        /// </summary>
        private IMediaDB GetProfitDB(EMediaType mediaType)
        {
            EMediaType t = (EMediaType)((int)mediaType & 0xFF000000);
            EContentsType eContentsType;
            if ((((int)mediaType & (int)EMediaType.MT_PODCAST) == (int)EMediaType.MT_PODCAST))
            {
                return GetProfitDB(EContentsType.Podcast);
            }
            if ((((int)mediaType & (int)EMediaType.MT_STORYALBUM) == (int)EMediaType.MT_STORYALBUM))
            {
                return GetProfitDB(EContentsType.StoryAlbum);
            }

            switch (t)
            {
                case EMediaType.MT_AUDIO:
                    eContentsType = EContentsType.Music;
                    break;

                case EMediaType.MT_VIDEO:
                    eContentsType = EContentsType.Video;
                    break;

                case EMediaType.MT_PHOTO:
                    eContentsType = EContentsType.Photo;
                    break;

                case EMediaType.MT_EBOOK:
                    eContentsType = EContentsType.Ebook;
                    break;

                default:
                    eContentsType = EContentsType.Music;
                    break;
            }
            return GetProfitDB(eContentsType);
        }

        /// <summary>
        /// Maps each contents type to its host database. Any unlisted type falls back to the Music
        /// database.
        /// </summary>
        private IMediaDB GetProfitDB(EContentsType contentsType)
        {
            switch (contentsType)
            {
                case EContentsType.Music:
                    return Plugin.PluginHost.MusicDB;

                case EContentsType.Photo:
                    return Plugin.PluginHost.PhotoDB;

                case EContentsType.Video:
                    return Plugin.PluginHost.VideoDB;

                case EContentsType.Podcast:                    
                    return Plugin.PluginHost.PodcastDB;
                case EContentsType.StoryAlbum:
                    return Plugin.PluginHost.StoryAlbumDB;
                case EContentsType.Ebook:
                    return Plugin.PluginHost.EBookDB;
                default:
                    return Plugin.PluginHost.MusicDB;
            }
        }

        /// <summary>
        /// Walks the tree depth first. Each subfolder is fully processed before the files directly
        /// inside folderName are added. The result is Success unless some nested call or this
        /// folder's file scan fails, and the last such failure code wins.
        /// </summary>
        public BATErrorCode AddAllMediaFilesFolder(string folderName, ITaskProvider taskProvider, AddMediaItemsParameter addMediaItemsParam, List<string> exceptFolder)
        {
            if (!Directory.Exists(folderName))
            {
                return BATErrorCode.FolderNotFound;
            }

            if (!CheckValidFolder(folderName))
            {
                return BATErrorCode.CannotAccessFolder;
            }

            string[] subfolderNames = null;
            try
            {
                subfolderNames = Directory.GetDirectories(folderName);
            }
            catch (System.Exception ex)
            {
                KiesLogger.Log("AddFile Exception : " + ex.ToString());
            }

            // If listing the subfolders threw, the method returns Success right away, and the
            // files directly in this folder are not scanned.
            if (subfolderNames == null)
            {
                return BATErrorCode.Success;
            }
            BATErrorCode resultCode = BATErrorCode.Success;
            try
            {
                bool isContinue = false;

                foreach (string subfolderName in subfolderNames)
                {
                    isContinue = false;
                    if (exceptFolder != null)
                    {
                        foreach (string except in exceptFolder)
                        {
                            // Exclusion is an exact, case-sensitive match on the full subfolder
                            // path.
                            if (subfolderName.Equals(except))
                            {
                                isContinue = true;
                                break;
                            }
                        }

                        if (isContinue)
                        {
                            continue;
                        }
                    }
                    // The thumbnail folder under the user's Documents directory is skipped, so its
                    // images are not imported as content.
                    if (!subfolderName.Equals(String.Format(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\quavilor\Kies\thumbnail")))
                    {
                        try
                        {
                            // A failure inside one subfolder is logged and the loop continues with
                            // the next sibling.
                            BATErrorCode callResult = AddAllMediaFilesFolder(subfolderName, taskProvider, addMediaItemsParam, exceptFolder);
                            if (callResult != BATErrorCode.Success)
                            {
                                resultCode = callResult;
                            }
                        }
                        catch (Exception ex)
                        {
                            KiesLogger.Log("SubfolderName : " + subfolderName);
                            KiesLogger.Log("AddFile Exception : " + ex.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                KiesLogger.Log(ex.ToString());
            }

            // add file of each folder
            {
                try
                {
                    BATErrorCode callResult = GetAllMediaFiles(folderName, SearchOption.TopDirectoryOnly, taskProvider, addMediaItemsParam);
                    if (callResult != BATErrorCode.Success)
                    {
                        resultCode = callResult;
                    }
                }
                catch (System.Exception ex)
                {
                    KiesLogger.Log(ex.ToString());
                }

                if (taskProvider != null)
                {
                    // nSuccessCount is shared with GetAllMediaFiles and is not reset here, so the
                    // completion title appears once any file anywhere in the scan has been added.
                    if (nSuccessCount > 0)
                        taskProvider.Title = Res.MSG_CompleteAddFileToPc;
                    else
                        taskProvider.Title = "";
                }
                // If the scan targets the user playlist currently shown, ItemsTable is reloaded
                // from the database and the view refreshed. This check runs at every recursion
                // level, not only at the top.
                if ((this.Plugin is IPlaylistFramework) && IsUserPlaylistSelected && SelectedPlaylist.Name == addMediaItemsParam.CurrentPlaylist)
                {
                    ItemsTable = null;
                    
                    ItemsTable = MyContentsDB.GetPlaylistItemsTable(addMediaItemsParam.CurrentPlaylist);
                    
                    RefreshDefaultView();
                }

                return resultCode;
            }
        }

        /// <summary>
        /// Shortens paths with more than three segments to the first two, "...", and the last. For
        /// example, C:\Users\Public\Music\Album becomes C:\Users\...\Album, while C:\Music\Album is
        /// returned unchanged.
        /// </summary>
        private string GetTrimmingPathName(string path)
        {
            string name = string.Empty;
            string[] temp = { "\\" };
            string[] folderPath = path.Split(temp, StringSplitOptions.None);

            if (folderPath.Length > 3)
                name = folderPath[0] + "\\" + folderPath[1] + "\\...\\" + folderPath[folderPath.Length - 1];
            else
                name = path;

            return name;
        }

        /// <summary>
        /// Runs one directory search per pattern in the list, so files are added grouped by
        /// extension rather than in directory order. AddMediaFile decides whether each file fits
        /// this plugin when IsOnlyMyContentsType is set.
        /// </summary>
        private BATErrorCode GetAllMediaFiles(string folderName, SearchOption option, ITaskProvider taskProvider, AddMediaItemsParameter addMediaItemsParam)
        {
            // parameter of search folder
            string[] arrayFormat = { "*.mp3", "*.wma", "*.wav", "*.asf", "*.ogg", "*.m4a", "*.aac", "*.3ga", "*.flac", "*.bmp",    //Music, Picture
                                       "*.wbmp", "*.gif", "*.jpg", "*.jpeg", "*.png", "*.tif", "*.tiff",              //Picture
                                       "*.mpg", "*.mpeg", "*.avi", "*.divx", "*.pya", "*.pyv", "*.svi", "*.wmv", "*.asf", "*.mp4",    //Video
                                       "*.m4v", "*.3gp", "*.rm", "*.rmvb", "*.mov", "*.mkv", "*.skm", "*.k3g", "*.flv",    //Video
                                       "*.epub","*.txt", // EBook 
                                       "*.ssf", "*.scc" //Subtitle

            };

            taskProvider.Title = string.Format(Res.MSG_SearchingFile, GetTrimmingPathName(folderName));

            BATErrorCode resultCode = BATErrorCode.Success;
            try
            {
                bool isForceStop = false;
                foreach (string format in arrayFormat)
                {
                    string[] fileNames = Directory.GetFiles(folderName, format, option);

                    foreach (string fileName in fileNames)
                    {
                        FileInfo info = new FileInfo(fileName);
                        // Hidden files are skipped and never counted.
                        if ((info.Attributes & FileAttributes.Hidden) > 0)
                        {
                            continue;
                        }

                        string tempString = Res.MSG_AddFile + " - " + Path.GetFileName(fileName);
                        taskProvider.Title = tempString;

                        // During an automatic scan, the loading animation is switched on by the
                        // first file processed.
                        if (IsAutoScanAddWorking && !ShowLoadingAnimation)
                        {
                            ShowLoadingAnimation = true;
                        }
                        
                        // AddMediaFile can set isForceStop through the ref argument. The checks
                        // after the call then leave both the file loop and the pattern loop.
                        bool callResult = AddMediaFile(fileName, addMediaItemsParam.IsOnlyMyContentsType, ref isForceStop, addMediaItemsParam.CurrentPlaylist);
                        
                        // A successful add increments the shared nSuccessCount, refreshes the
                        // status bar text, and counts one valid file when a batch action ID is
                        // set.
                        if (callResult)
                        {
                            nSuccessCount++;
                            if (!String.IsNullOrEmpty(Plugin.BatActionID))
                            {
                                addMediaItemsParam.BATResponse.Parameter.ValidFileCount += 1;
                            }
                            Plugin.StatusBarMessage = GetRefreshedContentInfo(SelectedItems);
                        }
                        else
                        {
                            // In a batch action, a failed add can still count as valid. The
                            // plugin's media type is derived from its type name, and if the file
                            // carries that media type, a file that exists and is readable is
                            // counted. Such a failure is usually a duplicate add.
                            if (!String.IsNullOrEmpty(Plugin.BatActionID))
                            {
                                //재생목록쪽 Add의 경우 중복파일인 경우가 종종있으므로 배지파일에 invalid_argument일 경우 표시하지 않는다.

                                EMediaType mediaType;
                                mediaType = this.Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(fileName);
                                EMediaType currentAddMediaType = (EMediaType)0;

                                if (this.Plugin.ToString() == "Kies.Plugin.PhotoManager.PhotoManager")
                                    currentAddMediaType = EMediaType.MT_PHOTO;
                                else if (Plugin.ToString() == "Kies.Plugin.VideoManager.VideoManager")
                                    currentAddMediaType = EMediaType.MT_VIDEO;
                                else if (Plugin.ToString() == "Kies.Plugin.MusicManager.MusicManager")
                                    currentAddMediaType = EMediaType.MT_AUDIO;
                                else if (this.Plugin.ToString() == "Kies.Plugin.EBookManager.EBookManager")
                                    currentAddMediaType = EMediaType.MT_EBOOK;

                                // True when every bit of the plugin's media type is present in the
                                // file's type. For an unrecognized plugin, currentAddMediaType
                                // stays 0, so the test is always true.
                                if (currentAddMediaType == (currentAddMediaType & mediaType))
                                {
                                    if (!File.Exists(fileName))
                                    {
                                        resultCode = BATErrorCode.FileNotFound;
                                    }
                                    else
                                    {
                                        resultCode = BATErrorCode.Success;
                                        try
                                        {
                                            FileInfo fi = new FileInfo(fileName);
                                            if (!fi.Exists)
                                                resultCode = BATErrorCode.CannotReadFile;
                                        }
                                        catch (Exception ex)
                                        {
                                            Console.WriteLine(ex.Message + ex.InnerException);
                                            resultCode = BATErrorCode.CannotReadFile;
                                        }
                                    }

                                    // Failures are appended to the batch log with a millisecond
                                    // timestamp, the action ID and the path. resultCode is
                                    // overwritten for each such file, so the returned code comes
                                    // from the last file that failed to add.
                                    if (resultCode != BATErrorCode.Success)
                                    {
                                        string limitStr1 = String.Format("{0:yyyy/MM/dd HH:mm:ss.fff} - BatActionID({1}) - File Add Fail({2})", DateTime.Now, this.Plugin.BatActionID, fileName);
                                        WriteBATLogMessage(this.Plugin.BatActionID, limitStr1, addMediaItemsParam.LogFilePath);
                                    }
                                    else
                                    {
                                        addMediaItemsParam.BATResponse.Parameter.ValidFileCount += 1;
                                    }
                                }
                            }
                        }
                        // The default view is refreshed after every file, not once per folder.
                        RefreshDefaultView();

                        if (isForceStop)
                        {
                            break;
                        }
                    }

                    if (isForceStop)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the scan of this folder, and the code gathered so far is
                // returned.
                ex.ToString();
            }

            return resultCode;
        }

        /// <summary>
        /// The order matters: the database is picked from MyContentsType before ItemsTable is taken
        /// from it. The view is refreshed before RowChanged is hooked, and the AllShare center is
        /// wired last.
        /// </summary>
        public virtual void Init()
        {
            this.Plugin.PluginHost.OnSplashWindowClosed += new Action(PluginHost_OnSplashWindowClosed);

            this.Plugin.PluginHost.DeviceCenter.OnDeviceConnected += new DeviceEventHandler(DeviceCenter_OnDeviceConnected);
            this.Plugin.PluginHost.DeviceCenter.OnDeviceDisconnected += new DeviceEventHandler(DeviceCenter_OnDeviceDisconnected);

            MyContentsDB = GetProfitDB(MyContentsType);

            ItemsTable = MyContentsDB.ContentsDataTable;

            // 모든 미들 클래스의 init 의 제일 마지막에 작업될 내용들
            InitPluginContextMenu();
            InitPlaylistList();
            RefreshDefaultView();
            RefreshConnectedDeviceMenuItems(null);

            // RowChanged is hooked only when the chosen database provided a table.
            if (ItemsTable != null)
                ItemsTable.RowChanged += new DataRowChangeEventHandler(ItemsTable_RowChanged);
            InitializationAllShareCenter();
            
        }

        /// <summary>
        /// Subscribes only once. The first call that finds an initialized center stores it in
        /// _allShareCenter, and later calls skip the subscriptions. If the center is missing or not
        /// initialized, the AllShare UI is hidden if it was showing.
        /// </summary>
        private void InitializationAllShareCenter()
        {
            if (Plugin.PluginHost.AllShareCenter != null && Plugin.PluginHost.AllShareCenter.IsInitialized)
            {
                if (_allShareCenter == null)
                {
                    _allShareCenter = Plugin.PluginHost.AllShareCenter;
                    Plugin.PluginHost.AllShareCenter.DeviceChanged += new OnDeviceListChangedEvent(AllShareCenter_DeviceChanged);
                    Plugin.PluginHost.AllShareCenter.CurrentSelectionChanged += new OnCurrentSelectedDeviceChangedEvent(AllShareCenter_CurrentSelectionChanged);
                    Plugin.PluginHost.AllShareCenter.DeviceListCleared += new OnDeviceListClearEvent(AllShareCenter_DeviceLiseCleared);
                    AllShareVisibility = System.Windows.Visibility.Visible;
                    RefreshAllShareDeviceList();
                    OnPropertyChanged("IsAllShareEnable");
                    OnPropertyChanged("IsAllShareModeVisible");
                    OnPropertyChanged("AllShareDeviceList");
                }
            }
            else
            {
                if (_allShareVisibility == System.Windows.Visibility.Visible)
                {
                    AllShareVisibility = System.Windows.Visibility.Collapsed;
                }
            }

        }

        #region DataTable Changed
        /// <summary>
        /// Only row additions matter here, and they are ignored while a bulk add is running. Each
        /// addition flags the list view for refresh. If the add-files placeholder is visible, it is
        /// hidden once the default view has any rows.
        /// </summary>
        public virtual void ItemsTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (IsAddItemWorking)
            {
                return;
            }

            if (e.Action == DataRowAction.Add)
            {
                if ((AddFilesViewVisibility == Visibility.Collapsed))
                {
                    IsNeedListViewRefresh = true;
                }
                else
                {
                    if (ItemsTable.DefaultView.Count > 0)
                    {
                        AddFilesViewVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        AddFilesViewVisibility = Visibility.Visible;
                    }

                    IsNeedListViewRefresh = true;
                    OnPropertyChanged("AddFilesViewVisibility");
                }
            }
        }
        #endregion
        /// <summary>
        /// Both the current action and the current state start at Initial.
        /// </summary>
        CurrentAction _CurrentAction = CurrentAction.Initial;
        CurrentState _CurrentState = CurrentState.Initial;

        public bool _isThumbnailViewSelected = true;

        #region IPluginProperties
        /// <summary>
        /// -1 means no item is selected.
        /// </summary>
        private int _selectedIndex = -1;

        protected string _searchText = string.Empty;

        #endregion IPluginProperties

        #region Event Handler

        #region OnSplashWindowClosed

        #region Splash Closed

        // 폭탄 이미지가 보여지고 있는 도중에 Splash Window 가 닫힐 때까지 기다림.
        // OnSplashWindwoClosed 를 따로 이벤트로 받지 않는 이유는 어차피 MVVM 이라는 것은 모두 Modal Dialog 를 절대 쓰지 않는 환경에서 쓸 모델이므로 Splash closing 을 기다리는 용도로도 충분히 조작할 수 있기 때문.
        private AutoResetEvent _progressUpdateEvent = new AutoResetEvent(false);

        /// <summary>
        /// Set once when the splash window closes. As an AutoResetEvent, it releases a single
        /// waiting thread and then resets itself.
        /// </summary>
        public AutoResetEvent _splashWindowClosedEvent = new AutoResetEvent(false);
        #endregion Splash Closed

        #region Auto Scan
        public bool _firstAutoScan = true;
        #endregion Auto Scan

        #endregion OnSplashWindowClosed

        #region OnDeviceConnectionStateChanged

        private DispatcherTimer _ThumbnailTooltipTimer = new DispatcherTimer();

        #endregion OnDeviceConnectionStateChanged

        #endregion Event Handler
        /// <summary>
        /// Events for null, dummy or profile-not-loaded devices are ignored. On a real disconnect,
        /// the metafile creator is torn down, all running work is cancelled and the transfer button
        /// is refreshed.
        /// </summary>
        private void DeviceCenter_OnDeviceDisconnected(IDeviceHelper deviceHelper)
        {
            if ((deviceHelper == null) || (deviceHelper.Device == null) || deviceHelper.Device.IsDummyDevice || !deviceHelper.Device.IsProfileLoaded)
            {
                return;
            }

            if (_metafileCreater != null)
            {
                _metafileCreater.DeInit();
                _metafileCreater = null;
            }

            AllCancelCommand();
            RefreshTransferToDeviceMenuToolButton();
        }

        /// <summary>
        /// Uses the same device filter as the disconnect handler, then only refreshes the transfer
        /// button.
        /// </summary>
        private void DeviceCenter_OnDeviceConnected(IDeviceHelper deviceHelper)
        {
            if ((deviceHelper == null) || (deviceHelper.Device == null) || deviceHelper.Device.IsDummyDevice || !deviceHelper.Device.IsProfileLoaded)
            {
                return;
            }

            RefreshTransferToDeviceMenuToolButton();
        }

        /// <summary>
        /// Asks the host for menu items of connected devices that offer the service for this media
        /// type. Transfer is possible when at least one item is enabled. The returned collection is
        /// cleared before returning, and the result is also stored in
        /// IsExistTransferDeviceTargetItems.
        /// </summary>
        public virtual bool RefreshTransferToDeviceMenuToolButton()
        {
            ObservableCollection<MenuItem> connectedDeviceItems = Plugin.PluginHost.DeviceCenter.GetConnectedDeviceMenuItems(GetDeviceServiceEnumForMediaType(), null);

            if (connectedDeviceItems == null)
            {
                return false;
            }

            int enableCount = 0;
            foreach (MenuItem item in connectedDeviceItems)
            {
                if (item.IsEnabled)
                {
                    enableCount++;
                }
            }

            // The label gets a "▼" suffix only with more than one device item and when the items
            // are not all .pya/.pyv files. With one device, or with all .pya/.pyv items, the plain
            // label is used.
            if (connectedDeviceItems.Count > 1)
            {
                if (IsEveryItemsPlayReady(null))
                {
                    TransferDevice = Res.MNU_TransferDevice;
                }
                else
                {
                    TransferDevice = String.Format("{0} {1}", Res.MNU_TransferDevice, "▼");
                }
            }
            else
            {
                TransferDevice = Res.MNU_TransferDevice;
            }

            IsExistTransferDeviceTargetItems = (enableCount > 0);

            connectedDeviceItems.Clear();

            return IsExistTransferDeviceTargetItems;
        }

        /// <summary>
        /// For the select-by-playlist command, every row of ItemsTable is checked; otherwise the
        /// selected items are checked. Only rows in the Unchanged or Modified state are examined.
        /// The method returns true when every examined row has a .pya or .pyv extension, compared
        /// case-insensitively. An empty table or selection returns false. For example, a selection
        /// of a.pya and b.mp3 returns false at b.mp3, while a selection whose rows are all Added
        /// returns true.
        /// </summary>
        private bool IsEveryItemsPlayReady(ICommand command)
        {
            if (command == TransferToDeviceMenuSelectByPlaylistCommand)
            {
                if (ItemsTable == null || ItemsTable.Rows.Count == 0)
                {
                    return false;
                }
                foreach (DataRow dataRow in ItemsTable.Rows)
                {
                    if (dataRow.RowState != DataRowState.Unchanged && dataRow.RowState != DataRowState.Modified)
                    {
                        continue;
                    }
                    string extension = Path.GetExtension(dataRow["FilePath"].ToString()).ToLowerInvariant();
                    if (extension.Equals(".pya") || extension.Equals(".pyv"))
                    {
                        continue;
                    }
                    return false;
                }
            }
            else
            {
                if (SelectedItems == null || SelectedItems.Count == 0)
                {
                    return false;
                }
                foreach (DataRowView dataRow in SelectedItems)
                {
                    if (dataRow.Row.RowState != DataRowState.Unchanged && dataRow.Row.RowState != DataRowState.Modified)
                    {
                        continue;
                    }
                    string extension = Path.GetExtension(dataRow.Row["FilePath"].ToString()).ToLowerInvariant();
                    if (extension.Equals(".pya") || extension.Equals(".pyv"))
                    {
                        continue;
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Releases one thread waiting on _splashWindowClosedEvent, then unsubscribes so the
        /// handler runs once. The removal works because delegates with the same target and method
        /// compare equal.
        /// </summary>
        private void PluginHost_OnSplashWindowClosed()
        {
            _splashWindowClosedEvent.Set();
            Plugin.PluginHost.OnSplashWindowClosed -= new Action(PluginHost_OnSplashWindowClosed);
        }
    }
}
