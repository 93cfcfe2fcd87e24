using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;
using Kies.MVVM;

namespace Kies.Plugin.DeviceCommonLib
{
    /// <summary>
    /// The device's own playlists, the copy of a device file that is played on the PC, and the
    /// basic automated tests of playlists.
    /// </summary>
    public abstract partial class DeviceCommBaseVM
    {
        private readonly ContextMenu _userPlaylistContextMenu = new ContextMenu();
        private RelayCommand _addPlaylistCommand;
        private RelayCommand _deletePlaylistCommand;
        private RelayCommand _renamePlaylistCommand;
        private RelayCommand _saveToPCPlayListCommand;
        private EMemoryType _useViewEMemoryType = EMemoryType.Total;
        private bool _uiUpdate;
        private bool _isThumbnailViewSelected;
        private string _titleAsAMediaType = string.Empty;
        private int _progressbarforReadyToPlay;

        /// <summary>The rows of the selected device playlist.</summary>
        protected DataTable _PlayListItemsTable;

        /// <summary>The transfer of a device file that is copied to the PC to be played.</summary>
        protected TaskProvider _taskProviderForMTP;

        /// <summary>Returned to the transfer: true asks it to stop.</summary>
        protected bool bAbortDownload;

        protected StringBuilder BATStringBuilder = new StringBuilder();

        /// <summary>Every item of the device, whatever memory the view shows.</summary>
        public DataTable MusicTable
        {
            get { return OriginTable; }
        }

        public EContentsType MyContentsType
        {
            get { return _contentsType; }
        }

        /// <summary>The memory whose radio button the view shows checked.</summary>
        public virtual EMemoryType UseViewEMemoryType
        {
            get { return _useViewEMemoryType; }
            set
            {
                _useViewEMemoryType = value;
                OnPropertyChanged("UseViewEMemoryType");
            }
        }

        /// <summary>One-shot signal to the view to refresh its list; the view sets it back to false.</summary>
        public bool UIUpdate
        {
            get { return _uiUpdate; }
            set
            {
                _uiUpdate = value;
                OnPropertyChanged("UIUpdate");
            }
        }

        public bool IsThumbnailViewSelected
        {
            get { return _isThumbnailViewSelected; }
            set
            {
                _isThumbnailViewSelected = value;
                OnPropertyChanged("IsThumbnailViewSelected");
            }
        }

        /// <summary>
        /// The filter condition on "Position" for a memory, after " AND " when it joins another
        /// condition; empty for the whole device.
        /// </summary>
        protected string FieldToMemPosString(EMemoryType type, bool withAnd)
        {
            return MemoryFilter.PositionCondition(type, withAnd);
        }

        #region Device playlists
        /// <summary>The playlists of the device, as the plug-in tree shows them.</summary>
        protected ObservableCollection<IPluginPlaylist> PlaylistItemMgr
        {
            get
            {
                IPlaylistFramework framework = Plugin as IPlaylistFramework;
                return framework != null ? framework.PlaylistList : new ObservableCollection<IPluginPlaylist>();
            }
        }

        protected bool IsPlaylistLoaded { get; set; }

        /// <summary>A playlist selected before the list view was loaded; it is shown once it is.</summary>
        protected IPluginPlaylist PreGetPlaylist { get; set; }

        /// <summary>The playlist whose item the player plays.</summary>
        protected IPluginPlaylist PlayedPlaylist { get; set; }

        public bool IsSupportMusicPlayList
        {
            get
            {
                return Plugin != null && Plugin.DeviceHelper != null && Plugin.DeviceHelper.CheckSupportApp(DeviceServiceEnum.Playlist);
            }
        }

        /// <summary>The context menu of each device playlist in the tree.</summary>
        protected ContextMenu UserPlaylistContextMenu
        {
            get { return _userPlaylistContextMenu; }
        }

        /// <summary>
        /// Reads the device's playlists into the plug-in tree.
        /// </summary>
        public virtual void ListPlayList()
        {
            if (Plugin == null || Plugin.DeviceHelper == null)
                return;
            Plugin.DeviceHelper.ListPlaylist(_contentsType, info =>
            {
                if (info != null && info.Error == CallError.Success && info.FileInfo != null)
                    AddDevicePlaylist(Path.GetFileNameWithoutExtension(info.FileInfo.Path), info.FileInfo.Path);
                return true;
            });
        }

        private DevicePlaylist AddDevicePlaylist(string name, string path)
        {
            foreach (IPluginPlaylist playlist in PlaylistItemMgr)
            {
                if (playlist.Name == name)
                    return playlist as DevicePlaylist;
            }
            DevicePlaylist added = new DevicePlaylist(name, path);
            added.ContextMenu = UserPlaylistContextMenu;
            PlaylistItemMgr.Add(added);
            return added;
        }

        /// <summary>The device made a playlist: it joins the tree.</summary>
        protected void DeviceHelper_CreatePlayListEvent(object sender, PlayListEventArgs e)
        {
            if (e != null)
                AddDevicePlaylist(e.PlaylistName, e.PlaylistPath);
        }

        /// <summary>The device added an item to the selected playlist: it joins its rows.</summary>
        protected void DeviceHelper_InsertPlayListItemEvent(object sender, PlayListItemEventArgs e)
        {
            if (e == null || _PlayListItemsTable == null || SelectedPlaylist == null)
                return;
            DataRow row = _PlayListItemsTable.NewRow();
            if (_PlayListItemsTable.Columns.Contains("FileName"))
                row["FileName"] = e.ItemName;
            if (_PlayListItemsTable.Columns.Contains("FilePath"))
                row["FilePath"] = e.ItemPath;
            _PlayListItemsTable.Rows.Add(row);
        }

        /// <summary>A new name that no playlist of the device has yet.</summary>
        protected string NewPlaylistName(string baseName)
        {
            List<string> names = new List<string>();
            foreach (IPluginPlaylist playlist in PlaylistItemMgr)
                names.Add(playlist.Name);
            return MemoryFilter.UniqueName(baseName, names);
        }

        public ICommand AddPlaylistCommand
        {
            get
            {
                return _addPlaylistCommand ?? (_addPlaylistCommand = new RelayCommand(p => CreatePlaylist(NewPlaylistName(Kies.Locale.Resources.Res.MNU_NewMusicPlaylist)), p => IsSupportMusicPlayList));
            }
        }

        public ICommand DeletePlaylistCommand
        {
            get
            {
                return _deletePlaylistCommand ?? (_deletePlaylistCommand = new RelayCommand(p => DeletePlaylist(SelectedPlaylist), p => SelectedPlaylist != null));
            }
        }

        public ICommand RenamePlaylistCommand
        {
            get
            {
                return _renamePlaylistCommand ?? (_renamePlaylistCommand = new RelayCommand(p => { if (Plugin != null && Plugin.PluginHost != null && SelectedPlaylist != null) Plugin.PluginHost.PluginTree.SelectPlaylist(Plugin, SelectedPlaylist.Name); }, p => SelectedPlaylist != null));
            }
        }

        public ICommand SaveToPCPlayListCommand
        {
            get
            {
                return _saveToPCPlayListCommand ?? (_saveToPCPlayListCommand = new RelayCommand(p => SavePlaylistToPC(RecentSaveDirecotry), p => SelectedPlaylist != null && _PlayListItemsTable != null));
            }
        }

        /// <summary>Makes a playlist on the device; true when the device did.</summary>
        protected bool CreatePlaylist(string name)
        {
            if (Plugin == null || Plugin.DeviceHelper == null || string.IsNullOrEmpty(name))
                return false;
            bool ok = true;
            Plugin.DeviceHelper.CreatePlaylist(_contentsType, name, info =>
            {
                if (info.Error != CallError.Success)
                    ok = false;
                return true;
            });
            if (ok)
                AddDevicePlaylist(name, name);
            return ok;
        }

        /// <summary>Deletes a playlist from the device and the tree; true when the device did.</summary>
        protected bool DeletePlaylist(IPluginPlaylist playlist)
        {
            if (Plugin == null || Plugin.DeviceHelper == null || playlist == null)
                return false;
            bool ok = true;
            Plugin.DeviceHelper.DeletePlaylist(_contentsType, playlist.Name, info =>
            {
                if (info.Error != CallError.Success)
                    ok = false;
                return true;
            });
            if (ok)
            {
                PlaylistItemMgr.Remove(playlist);
                if (SelectedPlaylist == playlist)
                    SelectedPlaylist = null;
            }
            return ok;
        }

        /// <summary>Adds device files to a playlist of the device; true when every one was added.</summary>
        protected bool AddToPlaylist(string playlistName, IEnumerable<string> devicePaths)
        {
            if (Plugin == null || Plugin.DeviceHelper == null)
                return false;
            bool ok = true;
            foreach (string path in devicePaths)
            {
                Plugin.DeviceHelper.InsertPlaylistItem(_contentsType, playlistName, path, info =>
                {
                    if (info.Error != CallError.Success)
                        ok = false;
                    return true;
                });
            }
            return ok;
        }

        /// <summary>Copies the files of the selected playlist into the folder.</summary>
        protected bool SavePlaylistToPC(string folder)
        {
            if (Plugin == null || Plugin.DeviceHelper == null || _PlayListItemsTable == null)
                return false;
            if (string.IsNullOrEmpty(folder))
                folder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            return TransferRowsToPC(new List<DataRow>(LiveRowsOf(_PlayListItemsTable)), folder);
        }

        /// <summary>
        /// Makes, deletes, saves or lists device playlists for a basic automated test.
        /// </summary>
        public void BATAddPlaylist(string playlistName, BATAction action, EMediaType mediaType)
        {
            bool ok;
            if (action == BATAction.ListPlaylist)
            {
                ListPlayList();
                EndTest(BATErrorCode.Success, string.Empty, PlaylistItemMgr.Count, 0);
                return;
            }
            if (string.IsNullOrEmpty(playlistName))
            {
                EndTest(BATErrorCode.InvalidParameter, string.Empty);
                return;
            }
            IPluginPlaylist found = null;
            foreach (IPluginPlaylist playlist in PlaylistItemMgr)
            {
                if (playlist.Name == playlistName)
                    found = playlist;
            }
            if (action == BATAction.MakePlaylist)
            {
                ok = CreatePlaylist(playlistName);
            }
            else if (found == null)
            {
                EndTest(BATErrorCode.NoPlaylist, string.Empty);
                return;
            }
            else if (action == BATAction.DelPlaylist)
            {
                ok = DeletePlaylist(found);
            }
            else
            {
                ok = SavePlaylistToPC(RecentSaveDirecotry);
            }
            EndTest(ok ? BATErrorCode.Success : BATErrorCode.Fail, string.Empty);
        }

        /// <summary>Adds the named device files to a device playlist for a basic automated test.</summary>
        public void BATAddToList(string[] files, string playlistName, EMediaType mediaType)
        {
            List<DataRow> rows = FindRows(files);
            if (rows.Count == 0)
            {
                EndTest(BATErrorCode.FileNotFound, string.Empty);
                return;
            }
            bool ok = AddToPlaylist(playlistName, rows.ConvertAll(row => RowValue(row, "FilePath")));
            EndTest(ok ? BATErrorCode.Success : BATErrorCode.Fail, string.Empty, rows.Count, SizeOf(rows));
        }

        /// <summary>
        /// Starts dragging the selected rows of a playlist (or of the list) out of the view.
        /// </summary>
        public void PlayListDrag(DragInfo dragInfo, IPluginPlaylist playlist)
        {
            if (dragInfo == null || SelectedItems == null || SelectedItems.Count == 0)
                return;
            dragInfo.SourceItems = new System.Collections.ArrayList(SelectedItems);
            dragInfo.Effects = System.Windows.DragDropEffects.Copy;
        }
        #endregion

        #region Play from the device
        public string TitleAsAMediaType
        {
            get { return _titleAsAMediaType; }
            set
            {
                _titleAsAMediaType = value;
                OnPropertyChanged("TitleAsAMediaType");
            }
        }

        /// <summary>How much of the file to be played is copied, in percent.</summary>
        public int ProgressbarforReadyToPlay
        {
            get { return _progressbarforReadyToPlay; }
            set
            {
                _progressbarforReadyToPlay = value;
                OnPropertyChanged("ProgressbarforReadyToPlay");
            }
        }

        /// <summary>
        /// Shows the copy of a device file to be played in the host's progress list; aborting it
        /// asks the transfer to stop.
        /// </summary>
        protected void SetDownloadProvider(string title)
        {
            EndDownloadProvider(string.Empty);
            bAbortDownload = false;
            _taskProviderForMTP = new TaskProvider();
            _taskProviderForMTP.Title = title;
            _taskProviderForMTP.IsShowAbortButton = true;
            _taskProviderForMTP.Aborted += provider => bAbortDownload = true;
            if (Plugin != null && Plugin.PluginHost != null && Plugin.PluginHost.ProgressManager != null)
                Plugin.PluginHost.ProgressManager.RegisterTask(_taskProviderForMTP);
        }

        /// <summary>Ends the copy's progress entry, with a last message when one is given.</summary>
        protected void EndDownloadProvider(string message)
        {
            if (_taskProviderForMTP == null)
                return;
            TaskProvider provider = _taskProviderForMTP;
            _taskProviderForMTP = null;
            ((ITaskProvider)provider).Complete();
            if (Plugin != null && Plugin.PluginHost != null && Plugin.PluginHost.ProgressManager != null)
            {
                Plugin.PluginHost.ProgressManager.DeRegisterTask(provider);
                if (!string.IsNullOrEmpty(message))
                    Plugin.PluginHost.ProgressManager.RegisterMessage(message);
            }
        }

        /// <summary>Shows that the item is being prepared to be played.</summary>
        protected void PopupReadyToPlayInfo()
        {
            if (_IsShowHTML5Viewer || _taskProviderForMTP != null)
            {
                ShowLoadingAnimation = true;
            }
        }

        protected void EndPopupReadyToPlayInfo()
        {
            ShowLoadingAnimation = false;
            ProgressbarforReadyToPlay = 0;
        }

        /// <summary>The tags of a music file on the PC; an empty set when they cannot be read.</summary>
        protected AudioMetadata GetMusicMetadata(string path)
        {
            AudioMetadata metadata = null;
            if (Plugin != null && Plugin.PluginHost != null && Plugin.PluginHost.MetadataManager != null)
                Plugin.PluginHost.MetadataManager.GetAudioMetadata(path, out metadata);
            return metadata ?? new AudioMetadata();
        }

        /// <summary>
        /// The memory card was taken out: its rows and its connection go.
        /// </summary>
        protected void ExternalMemoryEject()
        {
            foreach (EMemoryType type in new EMemoryType[] { EMemoryType.external_1, EMemoryType.external_2 })
            {
                string position = GetPositionString(type);
                foreach (DataTable table in new DataTable[] { OriginTable, ItemsTable, _PlayListItemsTable })
                {
                    if (table == null || !table.Columns.Contains("Position"))
                        continue;
                    foreach (DataRow row in new List<DataRow>(LiveRowsOf(table)))
                    {
                        if (row["Position"].ToString() == position)
                            row.Delete();
                    }
                    table.AcceptChanges();
                }
            }
            DevInfo_External = null;
            DevInfo_External2 = null;
            if (_useViewEMemoryType == EMemoryType.external_1 || _useViewEMemoryType == EMemoryType.external_2)
                UseViewEMemoryType = EMemoryType.Total;
            SetStatusBarInfo();
        }
        #endregion
    }
}
