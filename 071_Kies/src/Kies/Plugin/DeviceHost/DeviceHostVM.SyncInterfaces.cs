/*
 * Turns grouped music, photo and video lists into PlayListObject lists and stamps each file with
 * the selected connection's volume and hardware index. It also rebuilds ConnInfoDict, which maps
 * sync slots such as Main, SDCard, MemoryStick and SIM slots to device connections, using either a
 * general rule set or a _WM rule set. It also makes names usable as file names, sets the per-type
 * "all" flags, and sends BAT results. It gives typed access to PIMS view models kept in _pims, and
 * it derives the visibility of PIMS features from device profiles and one registry value. The
 * playlist conversions and the connection checks read DeviceHost.SelectConnectionInfo, so that
 * selection must be set before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using Kies.MVVM;
using System.ComponentModel;
using DeviceHost.Pims;
using Kies.Interface.Sync;
using DeviceHost.Model;
using Kies.Interface.Device;
using System.Collections.ObjectModel;
using System.IO;
using System.Collections;
using Kies.Locale;
using Kies.Common.Multimedia;
using Kies.UI;
using Kies.Interface.MainUI;
using Kies.Common.MainUI;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.Util;
using Kies.Interface.Framework;
using Kies.Interface;
using Microsoft.Win32;
using System.Windows.Threading;
using Kies.Interface.Multimedia;
using Kies.Common.Util;
using Kies.UI.Controls;
using RegistryManager = Kies.Common.DeviceServiceLib.DeviceDataService.RegistryManager;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM : Kies.MVVM.ViewModelBase, IDisposable, IMultimediaSync, IHasChildContextMenu, IShowLoadingAnimation
    {
        #region ContentManager
        /// <summary>
        /// Starts a FileSystemWatcher over dirPath and all its subfolders, routing file events to
        /// the folderWatcher_* handlers. The watcher is not stored in a field here. With no
        /// SynchronizingObject set, its events arrive on thread-pool threads, not the UI thread.
        /// </summary>
        private void FolderWatcher(string dirPath)
        {
            FileSystemWatcher fileSystemWatcher = new FileSystemWatcher();
            // Setting Path throws ArgumentException when the directory does not exist, so dirPath
            // must be an existing folder before this call.
            fileSystemWatcher.Path = dirPath;
            fileSystemWatcher.Filter = "*.*";

            // LastAccess is included, so Changed can fire when a file is only read, as well as
            // when it is written, created or renamed.
            fileSystemWatcher.NotifyFilter = NotifyFilters.FileName
                                            | NotifyFilters.DirectoryName
                                            | NotifyFilters.LastWrite
                                            | NotifyFilters.LastAccess;

            fileSystemWatcher.Created += new FileSystemEventHandler(folderWatcher_Created);
            fileSystemWatcher.Changed += new FileSystemEventHandler(folderWatcher_Changed);
            fileSystemWatcher.Deleted += new FileSystemEventHandler(folderWatcher_Deleted);
            // Renamed uses RenamedEventHandler so the handler receives both the old and the new
            // path.
            fileSystemWatcher.Renamed += new RenamedEventHandler(folderWatcher_Renamed);

            // Include subfolders
            fileSystemWatcher.IncludeSubdirectories = true;
            // Raising is turned on only after path, filter, handlers and the subfolder option are
            // set, so the first event already uses the full setup.
            fileSystemWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Builds one playlist per GroupingList. When isChecked is true only groups with IsChecked
        /// set are converted; otherwise every group is. Groups whose conversion returns null are
        /// dropped. Example: three groups with only the second checked and isChecked true give a
        /// one-element list.
        /// </summary>
        private List<PlayListObject> GroupListToPlayList(ObservableCollection<GroupingList> itemSource, EContentsType type, bool isChecked)
        {
            List<PlayListObject> playList = new List<PlayListObject>();
            // An empty source gives an empty list, never null, so callers can iterate the result
            // directly. A null itemSource throws here.
            if (itemSource.Count == 0)
                return playList;
            foreach (GroupingList gl in itemSource)
            {
                if (isChecked)
                {
                    if (gl.IsChecked)
                    {
                        PlayListObject objPlayList = GroupingListToPlayList(gl, type);
                        if (objPlayList != null)
                        {
                            playList.Add(objPlayList);
                        }
                    }
                }
                else
                {
                    PlayListObject objPlayList = GroupingListToPlayList(gl, type);
                    if (objPlayList != null)
                    {
                        playList.Add(objPlayList);
                    }
                }
            }

            return playList;
        }

        /// <summary>
        /// Same selection rule as the GroupingList overload, but each thumbnail group yields at
        /// most one playlist that holds a single file.
        /// </summary>
        private List<PlayListObject> GroupListToPlayList(ObservableCollection<GroupingThumnailList> itemSource, EContentsType type, bool isChecked)
        {
            List<PlayListObject> playList = new List<PlayListObject>();
            if (itemSource.Count == 0)
                return playList;
            foreach (GroupingThumnailList gl in itemSource)
            {
                if (isChecked)
                {
                    if (gl.IsChecked)
                    {
                        PlayListObject objPlayList = GroupingListToPlayList(gl, type);
                        if (objPlayList != null)
                        {
                            playList.Add(objPlayList);
                        }
                    }
                }
                else
                {
                    PlayListObject objPlayList = GroupingListToPlayList(gl, type);
                    if (objPlayList != null)
                    {
                        playList.Add(objPlayList);
                    }
                }
            }

            return playList;
        }

        /// <summary>
        /// Wraps the group's single FileInfo in a one-item playlist named after the group. Returns
        /// null when DeviceHost, its selected connection or the group's FileInfo is missing.
        /// </summary>
        private PlayListObject GroupingListToPlayList(GroupingThumnailList glThumnail, EContentsType type)
        {
            if (DeviceHost == null) { return null; }
            if (DeviceHost.SelectConnectionInfo == null) { return null; }

            PlayListObject playListObject = null;

            if (glThumnail.FileInfo != null)
            {
                playListObject = new PlayListObject()
                {
                    FileType = type,
                    PlayListName = glThumnail.Name,
                    PlayListItem = new List<FileObject>()
                            {
                                glThumnail.FileInfo
                            }
                };

                // Stamps the file with the current connection's VolumeInfo, and writes
                // HardwareIndex as text into DeviceFileDate, so later sync code can tell which
                // volume the file belongs to.
                playListObject.PlayListItem.ForEach(file =>
                {
                    if (file != null)
                    {
                        file.DeviceFileInfo = DeviceHost.SelectConnectionInfo.VolumeInfo;
                        file.DeviceFileDate = DeviceHost.SelectConnectionInfo.HardwareIndex.ToString();
                    }
                });
            }

            return playListObject;
        }

        /// <summary>
        /// Builds a playlist from the whole group. PlayListItem is assigned gl.FileList itself, not
        /// a copy, so the playlist and the group share one list. Returns null only when DeviceHost
        /// or its selected connection is missing.
        /// </summary>
        private PlayListObject GroupingListToPlayList(GroupingList gl, EContentsType type)
        {
            if (DeviceHost == null) { return null; }

            if (DeviceHost.SelectConnectionInfo == null) { return null; }

            PlayListObject playListObject = new PlayListObject()
            {
                FileType = type,
                PlayListName = gl.PlayListName,
                PlayListItem = gl.FileList
            };

            // Unlike the thumbnail overload there is no null check per entry, so FileList must be
            // non-null and must hold no null files.
            playListObject.PlayListItem.ForEach(file =>
            {
                file.DeviceFileInfo = DeviceHost.SelectConnectionInfo.VolumeInfo;
                file.DeviceFileDate = DeviceHost.SelectConnectionInfo.HardwareIndex.ToString();
            });

            return playListObject;
        }

        /// <summary>
        /// Describes a local file as a FileObject tied to the selected connection. Returns null
        /// when the path does not exist. DeviceHost and SelectConnectionInfo must be set, because
        /// they are used without a check.
        /// </summary>
        private FileObject GetLocalFileInfo(string localPath, EContentsType type)
        {
            FileObject fileInfo = null;

            if (!File.Exists(localPath))
                return fileInfo;

            fileInfo = new FileObject();
            FileInfo localFile = new FileInfo(localPath);

            // FilePath holds the containing directory, not the full path. FileName holds only the
            // name, so the two together locate the file.
            fileInfo.FilePath = localFile.Directory.ToString();
            // The date is LastWriteTime formatted with the current culture. Matching on FileDate
            // elsewhere therefore depends on both sides being made under the same culture.
            fileInfo.FileDate = localFile.LastWriteTime.ToString();
            fileInfo.FileName = localFile.Name;
            fileInfo.FileSize = localFile.Length.ToString();
            fileInfo.FileType = type;
            fileInfo.DeviceFileInfo = DeviceHost.SelectConnectionInfo.VolumeInfo;
            fileInfo.DeviceFileDate = DeviceHost.SelectConnectionInfo.HardwareIndex.ToString();

            return fileInfo;
        }

        /// <summary>
        /// Returns the name of every music playlist that contains a file matching this one by name,
        /// directory, date text and type. Size and device fields are ignored. Example: a file
        /// present in "Road" and "Gym" gives ["Road", "Gym"]. Two groups sharing a name give that
        /// name twice.
        /// </summary>
        private List<string> GetPlayListName(FileObject file)
        {
            List<string> result = new List<string>();

            foreach (GroupingList gl in this.MusicPlayListItemsSource)
            {
                // Empty playlists are skipped before the search. FindAll on them would return
                // nothing anyway.
                if (gl.FileList.Count != 0)
                {
                    List<FileObject> list = gl.FileList.FindAll(p => p.FileName == file.FileName
                        && p.FilePath == file.FilePath
                        && p.FileDate == file.FileDate
                        && p.FilePath == file.FilePath
                        && p.FileType == file.FileType);

                    if (list.Count > 0)
                    {
                        result.Add(gl.PlayListName);
                    }
                }
            }

            return result;
        }
        #endregion

        #region IMultimediaSync Members
        /// <summary>
        /// Rebuilds ConnInfoDict from scratch. Main is the selected connection when it is browsable
        /// and Primary or Secondary. Otherwise Main is the first browsable connection with the
        /// selected VolumeInfo and a non-zero total size. SDCard is then the first browsable
        /// Primary or Secondary connection whose VolumeInfo differs from Main's and whose total
        /// size is non-zero.
        /// </summary>
        private void DeviceConnectionCheck()
        {
            ConnInfoDict = new Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo>();

            // Main part
            if (DeviceHost.SelectConnectionInfo.CanBeBrowsed == true && (DeviceHost.SelectConnectionInfo.VolumeInfo == VolumeInfo.Primary || DeviceHost.SelectConnectionInfo.VolumeInfo == VolumeInfo.Secondary))
            {
                // Example: a browsable selected Primary volume becomes Main here. A Secondary card
                // reporting 16 GB total is later added as SDCard.
                ConnInfoDict.Add(FileSyncConnectionOrder.Main, DeviceHost.SelectConnectionInfo);
            }
            else
            {
                Kies.Interface.Util.KiesLogger.Log(string.Format("DeviceConnectionCheck not add: {0}_{1}_{2}", DeviceHost.SelectConnectionInfo.CanBeBrowsed.ToString(), DeviceHost.SelectConnectionInfo.DisplayVolumeName, DeviceHost.SelectConnectionInfo.VolumeInfo.ToString()));
            }

            // The size variables are reset for every connection, so a size reported for an earlier
            // connection is never reused.
            long nOutSize;
            long nTotalSize;
            // First
            if (!ConnInfoDict.ContainsKey(FileSyncConnectionOrder.Main))
            {
                foreach (IDeviceConnectionInfo info in DeviceHost.DeviceHelper.Device.DeviceConnectionList)
                {
                    nOutSize = 0;
                    nTotalSize = 0;
                    try
                    {
                        if (info.CanBeBrowsed == true && DeviceHost.SelectConnectionInfo.VolumeInfo == info.VolumeInfo)
                        {
                            DeviceHost.DeviceHelper.GetMemorySize(info, ref nOutSize, ref nTotalSize);
                            // A zero total size skips the connection and goes on to the next one.
                            // The first connection that reports space wins through the break that
                            // follows.
                            if (nTotalSize == 0)
                            {
                                continue;
                            }
                            ConnInfoDict.Add(FileSyncConnectionOrder.Main, info);
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure for one connection is only logged, and the loop moves on to
                        // the remaining connections.
                        Kies.Interface.Util.KiesLogger.Log("DeviceConnectionCheck error: " + ex.Message);
                    }
                }
            }

            // Second
            foreach (IDeviceConnectionInfo info in DeviceHost.DeviceHelper.Device.DeviceConnectionList)
            {
                nOutSize = 0;
                nTotalSize = 0;
                try
                {
                    // If no Main entry was found above, this indexer throws KeyNotFoundException
                    // for each connection. The catch logs it, and SDCard is then never added.
                    if (info.CanBeBrowsed == true && ConnInfoDict[FileSyncConnectionOrder.Main].VolumeInfo != info.VolumeInfo)
                    {
                        if (info.VolumeInfo == VolumeInfo.Primary || info.VolumeInfo == VolumeInfo.Secondary)
                        {
                            DeviceHost.DeviceHelper.GetMemorySize(info, ref nOutSize, ref nTotalSize);
                            if (nTotalSize == 0)
                            {
                                continue;
                            }
                            // Because the VolumeInfo must differ from Main's, Main and SDCard
                            // never hold the same kind of volume.
                            ConnInfoDict.Add(Kies.Interface.Sync.FileSyncConnectionOrder.SDCard, info);
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Kies.Interface.Util.KiesLogger.Log("DeviceConnectionCheck error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Rebuilds ConnInfoDict with the selected connection always as Main. Every other browsable
        /// Primary or Secondary connection with a non-zero total size goes into a further slot.
        /// This method has no try/catch, so an error from GetMemorySize or from Dictionary.Add
        /// reaches the caller.
        /// </summary>
        private void DeviceConnectionCheck_WM()
        {

            ConnInfoDict = new Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo>();

            // Main part
            ConnInfoDict.Add(FileSyncConnectionOrder.Main, DeviceHost.SelectConnectionInfo);
            long nOutSize;
            long nTotalSize;
            // First
            foreach (IDeviceConnectionInfo info in DeviceHost.DeviceHelper.Device.DeviceConnectionList)
            {
                // new long() is 0, so each connection starts with zeroed sizes.
                nOutSize = new long();
                nTotalSize = new long();
                if (info.CanBeBrowsed == true && (info.VolumeInfo == VolumeInfo.Primary || info.VolumeInfo == VolumeInfo.Secondary))
                {
                    DeviceHost.DeviceHelper.GetMemorySize(info, ref nOutSize, ref nTotalSize);
                    if (nTotalSize != 0)
                    {
                        // When Main is Primary, each connection with a different HardwareIndex
                        // takes the first free slot, in the order MemoryStick, SimCard1, SimCard2.
                        // Example: extra connections with indexes 1, 2, 3 and 4 fill those three
                        // slots, and the fourth is dropped.
                        if (ConnInfoDict[FileSyncConnectionOrder.Main].VolumeInfo == VolumeInfo.Primary)
                        {
                            // Main's own entry in the list shares its HardwareIndex, so it is
                            // skipped and not added twice.
                            if (ConnInfoDict[FileSyncConnectionOrder.Main].HardwareIndex != info.HardwareIndex)
                            {
                                if (!ConnInfoDict.Keys.Contains(FileSyncConnectionOrder.MemoryStick))
                                {
                                    ConnInfoDict.Add(FileSyncConnectionOrder.MemoryStick, info);
                                }
                                else if (!ConnInfoDict.Keys.Contains(FileSyncConnectionOrder.SimCard1))
                                {
                                    ConnInfoDict.Add(FileSyncConnectionOrder.SimCard1, info);
                                }
                                else if (!ConnInfoDict.Keys.Contains(FileSyncConnectionOrder.SimCard2))
                                {
                                    ConnInfoDict.Add(FileSyncConnectionOrder.SimCard2, info);
                                }
                            }
                        }
                        else if (ConnInfoDict[FileSyncConnectionOrder.Main].VolumeInfo == VolumeInfo.Secondary)
                        {
                            if (info.VolumeInfo == VolumeInfo.Primary && info.HardwareIndex == 0)
                            {
                                ConnInfoDict.Add(FileSyncConnectionOrder.MemoryStick, info);
                            }
                            else if (info.VolumeInfo == VolumeInfo.Primary && info.HardwareIndex == 1)
                            {
                                ConnInfoDict.Add(FileSyncConnectionOrder.SimCard1, info);
                            }
                            else if (info.VolumeInfo == VolumeInfo.Primary && info.HardwareIndex == 2)
                            {
                                ConnInfoDict.Add(FileSyncConnectionOrder.SimCard2, info);
                            }
                        }
                    }
                }
            }
        }

        protected string ConvertAvailableFileName(string orgFileName)
        {
            string convFileName = orgFileName;

            convFileName = convFileName.Replace("http://", "");
            convFileName = convFileName.Replace('/', '_');
            convFileName = convFileName.Replace(':', '_');
            convFileName = convFileName.Replace('*', '_');
            convFileName = convFileName.Replace('?', '_');
            convFileName = convFileName.Replace('"', '_');
            convFileName = convFileName.Replace('\\', '_');
            convFileName = convFileName.Replace('<', '_');
            convFileName = convFileName.Replace('>', '_');
            convFileName = convFileName.Replace('|', '_');
            convFileName = convFileName.Replace('\r', '_');
            convFileName = convFileName.Replace('\n', '_');

            return convFileName;
        }

        /// <summary>
        /// Used when a content type has no folders. It clears the type's all-checked flag and
        /// disables its "all" playlist option. Types other than Music, Photo and Video change
        /// nothing.
        /// </summary>
        private void FolderNotExist(EContentsType type)
        {
            if (type == EContentsType.Music)
            {
                MusicFolderListIsAllChecked = false;
                IsEnableAllMusicPlayList = false;
            }
            else if (type == EContentsType.Photo)
            {
                PhotoFolderListIsAllChecked = false;
                IsEnableAllPhotoPlayList = false;
            }
            else if (type == EContentsType.Video)
            {
                VideoFolderListIsAllChecked = false;
                IsEnableAllVideoPlayList = false;
            }
        }

        /// <summary>
        /// Counterpart of FolderNotExist. It enables the type's "all" option and sets the
        /// all-checked flag from IsAllCheck on the current items.
        /// </summary>
        private void FolderExist(ObservableCollection<GroupingList> itemSource, EContentsType type)
        {
            if (type == EContentsType.Music)
            {
                IsEnableAllMusicPlayList = true;
                MusicFolderListIsAllChecked = IsAllCheck(itemSource);
            }
            else if (type == EContentsType.Photo)
            {
                IsEnableAllPhotoPlayList = true;
                PhotoFolderListIsAllChecked = IsAllCheck(itemSource);
            }
            else if (type == EContentsType.Video)
            {
                IsEnableAllVideoPlayList = true;
                VideoFolderListIsAllChecked = IsAllCheck(itemSource);
            }
        }

        /// <summary>
        /// Reports a BAT outcome. It tags the response with DeviceHost.BatActionID and hands it to
        /// the plugin host. ActionResponse must create its Parameter object, since it is written to
        /// straight away.
        /// </summary>
        public void Endtest(BATErrorCode errorCode, string errorDescription)
        {
            ActionResponse BATResult = new ActionResponse();
            BATResult.ActionID = DeviceHost.BatActionID;
            BATResult.Parameter.ErrorCode = errorCode;
            BATResult.Parameter.ErrorDescription = errorDescription;
            DeviceHost.PluginHost.SendBATResult(BATResult);
        }

        #endregion

        #region IPimsVSync Members
        /// <summary>
        /// Each PIMS property reads from _pims by view-model type and returns null when nothing is
        /// stored. Its setter adds or replaces the entry for that type.
        /// </summary>
        private PhonebookWorkspaceViewModel PhonebookVM
        {
            get { return GetPimsVM<PhonebookWorkspaceViewModel>(); }
            set { _pims[typeof(PhonebookWorkspaceViewModel)] = value; }
        }

        private CalendarWorkspaceViewModel CalendarVM
        {
            get { return GetPimsVM<CalendarWorkspaceViewModel>(); }
            set { _pims[typeof(CalendarWorkspaceViewModel)] = value; }
        }

        private TaskWorkspaceViewModel TaskVM
        {
            get { return GetPimsVM<TaskWorkspaceViewModel>(); }
            set { _pims[typeof(TaskWorkspaceViewModel)] = value; }
        }
        private TimetableWorkspaceViewModel TimetableVM
        {
            get { return GetPimsVM<TimetableWorkspaceViewModel>(); }
            set { _pims[typeof(TimetableWorkspaceViewModel)] = value; }
        }

        private MyDiaryWorkspaceViewModel MyDiaryVM
        {
            get { return GetPimsVM<MyDiaryWorkspaceViewModel>(); }
            set { _pims[typeof(MyDiaryWorkspaceViewModel)] = value; }
        }

        private MemoWorkspaceViewModel MemoVM
        {
            get { return GetPimsVM<MemoWorkspaceViewModel>(); }
            set { _pims[typeof(MemoWorkspaceViewModel)] = value; }
        }

        private MessageWorkspaceViewModel MessageVM
        {
            get { return GetPimsVM<MessageWorkspaceViewModel>(); }
            set { _pims[typeof(MessageWorkspaceViewModel)] = value; }
        }

        private SMemoWorkspaceViewModel SMemoVM
        {
            get { return GetPimsVM<SMemoWorkspaceViewModel>(); }
            set { _pims[typeof(SMemoWorkspaceViewModel)] = value; }
        }

        /// <summary>
        /// SPlannerVM uses the same _pims key as CalendarVM, so both read the same object, and
        /// setting either one replaces it for both.
        /// </summary>
        private CalendarWorkspaceViewModel SPlannerVM
        {
            get { return GetPimsVM<CalendarWorkspaceViewModel>(); }
            set { _pims[typeof(CalendarWorkspaceViewModel)] = value; }
        }

        /// <summary>
        /// Read-only public access to the phonebook view model. Returns null until one is stored in
        /// _pims.
        /// </summary>
        public PhonebookWorkspaceViewModel PhonebookWSVM
        {
            get
            {
                return PhonebookVM;
            }

        }

        /// <summary>
        /// Returns null both when no entry exists for U and when the stored object is not a U,
        /// because of the "as" cast.
        /// </summary>
        private U GetPimsVM<U>() where U : class
        {
            if (_pims.ContainsKey(typeof(U)))
            {
                return _pims[typeof(U)] as U;
            }

            return null;
        }


        /// <summary>
        /// Each visibility setter raises PropertyChanged with a literal name. The literal must stay
        /// equal to the property name, or bindings stop updating.
        /// </summary>
        public Visibility TodoVisibility
        {
            get { return _todoVisibility; }
            set
            {
                _todoVisibility = value;
                OnPropertyChanged("TodoVisibility");
            }
        }

        public Visibility CalendarVisibility
        {
            get { return _CalendarVisibility; }
            set
            {
                _CalendarVisibility = value;
                OnPropertyChanged("CalendarVisibility");
            }
        }

        public Visibility TimetableVisibility
        {
            get { return _TimetableVisibility; }
            set
            {
                _TimetableVisibility = value;
                OnPropertyChanged("TimetableVisibility");
            }
        }

        /// <summary>
        /// We don't send back up file to other device in backup-restore under 2 devices, so should not show the button
        /// </summary>
        public Visibility SendToOtherDeviceVisibility
        {
            // The getter recomputes the value on every read and overwrites the backing field, so a
            // value given through the setter lasts only until the next read. Only devices with a
            // non-empty DisplayName are counted. Foreign classic devices are counted whether or
            // not they have a name.
            get
            {
                _SendToOtherDeviceVisibility = Visibility.Collapsed;

                if (this.DeviceHost != null && this.DeviceHost.PluginHost != null && this.DeviceHost.PluginHost.DeviceCenter != null)
                {
                    IList<IDeviceInfo> deviceList = this.DeviceHost.PluginHost.DeviceCenter.GetConnectedDeviceList();
                    OBRARENLogger.Log("[DeviceHostVM] the count of deviceList : " + deviceList.Count);
                    uint count = 0;
                    bool existForeignClassic = false;
                    uint foreignClassicCount = 0;
                    bool isCurrentDeviceForeignClassic = false;

                    if (deviceList != null)
                    {
                        foreach (IDeviceInfo device in deviceList)
                        {
                            OBRARENLogger.Log("[DeviceHostVM] the name of device in deviceList : " + device.DisplayName);
                            if (device.DisplayName != null && device.DisplayName.Length > 0)
                            {
                                count += 1;
                            }
                            // 2011/01/12 JIRA PIMSKIES1-271
                            if (device.IsForeignClassic == true)
                            {
                                existForeignClassic = true;
                                foreignClassicCount++;
                                // IDeviceInfo is an interface, so == here compares references and
                                // matches only the very same device object.
                                if (device == this.DeviceHost.DeviceHelper.Device)
                                {
                                    isCurrentDeviceForeignClassic = true;
                                }
                            }
                        }

                        // Example: three named devices, one of them foreign classic and not the
                        // current one, leave 2 real devices, so the button stays Visible. Two
                        // devices with one foreign classic that is not current leave 1 real
                        // device, so it is Collapsed. If the current device is the foreign classic
                        // one, the button stays Visible.
                        if (count >= 2)
                        {
                            _SendToOtherDeviceVisibility = Visibility.Visible;

                            if (existForeignClassic == true)
                            {
                                uint realConnectedDevice = count - foreignClassicCount;

                                if (realConnectedDevice == 0 || (realConnectedDevice == 1 && isCurrentDeviceForeignClassic == false))
                                {
                                    _SendToOtherDeviceVisibility = Visibility.Collapsed;
                                }
                            }
                        }

                        else
                        {
                            // With fewer than two named devices, reading this property also
                            // selects the Backup tab and clears the other two tabs. Reading it has
                            // side effects on the tab state.
                            ShowBackUpTabChecked = true;
                            ShowOtherDeviceTabChecked = false;
                            ShowRestoreTabChecked = false;


                        }

                    }


                }
                return _SendToOtherDeviceVisibility;

            }
            set
            {
                _SendToOtherDeviceVisibility = value;
                OnPropertyChanged("SendToOtherDeviceVisibility");
            }
        }

        public Visibility PhonebookVisibility
        {
            get { return _PhonebookVisibility; }
            set
            {
                _PhonebookVisibility = value;
                OnPropertyChanged("PhonebookVisibility");
            }
        }

        public Visibility MemoVisibility
        {
            get { return _MemoVisibility; }
            set
            {
                _MemoVisibility = value;
                OnPropertyChanged("MemoVisibility");
            }
        }

        public Visibility MydiaryVisibility
        {
            get { return _MyDiaryVisibility; }
            set
            {
                _MyDiaryVisibility = value;
                OnPropertyChanged("MydiaryVisibility");
            }
        }

        public Visibility MessageVisibility
        {
            get { return _MessageVisibility; }
            set
            {
                _MessageVisibility = value;
                OnPropertyChanged("MessageVisibility");
            }
        }
        public Visibility MessageHTMLVisibility
        {
            get { return _MessageHTMLVisibility; }
            set
            {
                _MessageHTMLVisibility = value;
                OnPropertyChanged("MessageHTMLVisibility");
            }
        }

        /// <summary>
        /// True only when the device's Phonebook profile sets "Phonebook/GUITemplate" to "ANDROID"
        /// in any letter case. It is recomputed on every read, and it returns false when there is
        /// no device or no profile.
        /// </summary>
        public bool IsAndroidPlatform
        {
            get
            {
                IDeviceProfile deviceProfile = null;

                if (DeviceHelper == null || DeviceHelper.Device == null)
                {
                    return false;
                }

                deviceProfile = DeviceHelper.Device.GetDeviceProfile("Phonebook");

                if (deviceProfile == null)
                {
                    return false;
                }

                string guiTemplate = deviceProfile.GetPropertyValue("Phonebook/GUITemplate");

                if (string.IsNullOrEmpty(guiTemplate) || !guiTemplate.ToUpper().Equals("ANDROID"))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Derived from IsAndroidPlatform on each read. It raises no change notification of its
        /// own.
        /// </summary>
        public Visibility PhonebookAddedMessageVisibility
        {
            get
            {
                if (IsAndroidPlatform == false)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }

            }
        }

        /// <summary>
        /// Sets the visibility of each PIMS feature from the device's supported apps and profiles.
        /// It returns early, changing nothing, when there is no device. It always ends by marking
        /// backup and restore as supported and visible, and by notifying
        /// SendToOtherDeviceVisibility.
        /// </summary>
        public void TogglePIMSButtons(bool BnRWinMobile)
        {
            // Patch for PimsService initializing issue
            if (null == this.DeviceHost || null == this.DeviceHost.DeviceHelper || null == this.DeviceHost.DeviceHelper.Device)
            {
                return;
            }

            bool phonebook = false;
            bool memo = false;
            bool todo = false;
            bool calendar = false;
            bool timetable = false;
            bool mydiary = false;

            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null)
            {
                phonebook = this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.VT_PB);
            }
            PhonebookVisibility = phonebook ? Visibility.Visible : Visibility.Collapsed;

            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null)
            {
                memo = this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.VT_MEMO);
            }
            MemoVisibility = memo ? Visibility.Visible : Visibility.Collapsed;

            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null)
            {
                calendar = this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.VT_CALENDAR);
            }
            CalendarVisibility = calendar ? Visibility.Visible : Visibility.Collapsed;


            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null)
            {
                if (this.DeviceHost.DeviceHelper.Device.GetDeviceProfile("Calendar") != null)
                {
                    // GetDeviceProfile("Calendar") is called twice, once to test it and once to
                    // read whether the profile lists the Task element.
                    todo = this.DeviceHost.DeviceHelper.Device.GetDeviceProfile("Calendar").CheckItem((uint)ePIElementType.Task);
                }
            }
            // && binds tighter than ?:, so To-do is shown only when the device supports the
            // calendar and its Calendar profile lists tasks.
            TodoVisibility = calendar && todo == true ? Visibility.Visible : Visibility.Collapsed;

            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null)
            {
                timetable = this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.VT_TIMETABLE);
            }
            TimetableVisibility = timetable ? Visibility.Visible : Visibility.Collapsed;

            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null)
            {
                mydiary = this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.VT_MYDIARY);
            }
            MydiaryVisibility = mydiary ? Visibility.Visible : Visibility.Collapsed;

            IDeviceProfile messageProfile = null;
            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null)
            {
                messageProfile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfile("Message");
            }

            // enable stays false when there is no Message profile, and IsEnableMessageImportButton
            // then keeps its previous value.
            bool enable = false;
            if (messageProfile != null)
            {
                DataFieldInfo dfi = messageProfile.GetFieldInfo((uint)ePIElementType.Msg);
                // bool.TryParse accepts "true" or "false" in any case, with surrounding spaces. A
                // value such as "1" fails, leaving enable false and the import button disabled.
                if (dfi != null && !string.IsNullOrEmpty(dfi.value) && bool.TryParse(dfi.value, out enable))
                {
                    IsEnableMessageImportButton = enable;
                }
                else
                {
                    IsEnableMessageImportButton = false;
                }
            }

            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null)
            {
                if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.VT_MSG))
                {
                    // The Message tab needs both the VT_MSG app and a Msg profile field that
                    // parses as true.
                    if (enable)
                    {
                        MessageVisibility = Visibility.Visible;
                    }
                    else
                    {
                        MessageVisibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    MessageVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                MessageVisibility = Visibility.Collapsed;
            }

            //for HTML SMS
            string exist = string.Empty;
            // The registry value is used only if it is a string. Any other object type gives null
            // from the "as" cast, and the flag stays false.
            object obj = RegistryManager.GetDataEx(string.Empty, "MessageExportImportTest", "false");
            if (obj != null)
            {
                exist = obj as string;
            }

            bool MessageExportImportTest = false;
            if (string.IsNullOrEmpty(exist) == false)
            {
                bool.TryParse(exist, out MessageExportImportTest);
            }

            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null)
            {
                if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.VT_MSG))
                {
                    // When the registry flag parses as true, both the HTML and the normal message
                    // views are forced Visible, even if the profile check above hid the Message
                    // tab.
                    if (MessageExportImportTest)
                    {
                        MessageHTMLVisibility = Visibility.Visible;
                        MessageVisibility = Visibility.Visible;
                    }
                    else
                    {
                        MessageHTMLVisibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    MessageHTMLVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                MessageHTMLVisibility = Visibility.Collapsed;
            }




            SurpportBackupRestore = true;
            VisibilityBnR = Visibility.Visible;
            // Raising this change makes bindings read the SendToOtherDeviceVisibility getter
            // again, which recounts the connected devices.
            OnPropertyChanged("SendToOtherDeviceVisibility");
        }

        /// <summary>
        /// Backup and restore through MDG is possible when the device reports the MDG service or
        /// when IsMDGInstalled is true.
        /// </summary>
        private bool CheckBnR_MDG()
        {
            if (DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.MDG) || IsMDGInstalled)
            {
                return true;
            }

            return false;
        }
        #endregion





        /// <summary>
        /// Browse Phonebook
        /// </summary>
        /// 
        public ICommand PhonebookImportCommand
        {
            // The command is created on first access and then cached, so every binding shares one
            // RelayCommand instance.
            get
            {
                if (this._phonebookImportCommand == null)
                {
                    this._phonebookImportCommand = new RelayCommand(execute => this.PhonebookImportCommand_Execute());
                }

                return this._phonebookImportCommand;
            }
        }
        /// <summary>
        /// Does nothing unless the privacy-lock check returns DISABLED_NONE. If the device supports
        /// async transfer for the phonebook, it marks the command type and hands off to
        /// CheckAsynObex. Otherwise it runs the synchronous import with supportAsyncObex set to
        /// false.
        /// </summary>
        public void PhonebookImportCommand_Execute()
        {
            if (this.DeviceHost.CheckPrivacyLock(PrivacyLockType.PROFILE_BROWSE_SYNC) != LockResponseInfo.LOCK_RESPONSE_INFO_DISABLED_NONE)
            {
                return;
            }

            if (DeviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.VT_PB))
            {
                DeviceHost.AsyncCmdType = AsyncCommandType.SUPPORT_API;
                DeviceHost.CheckAsynObex(DeviceHost.DeviceHelper, AsyncObexType.PHONEBOOK);
            }
            else
            {
                PhonebookImportCommand_Execute_DO(false);
            }
        }

        /// <summary>
        /// Thin entry that runs the main import with an empty string as its second argument.
        /// </summary>
        public void PhonebookImportCommand_Execute_DO(bool supportAsyncObex)
        {
            PhonebookImportCommand_Execute_Main(supportAsyncObex, string.Empty);
        }
    }
}
