/*
 * Keeps the state and basic actions of a media library screen: the table shown, the selection, the
 * open playlist and the AllShare devices. Opening or leaving a playlist swaps ItemsTable between
 * the library table and that playlist's table, then RefreshDefaultView reapplies DefaultRowFilter.
 * An add starts in AddMediaItems on the UI thread and runs AddMediaItemsWorker and
 * AddFilesAndFolders on a background thread, calling AddMediaFile per file. It returns to the UI
 * thread in AddMediaItemsWorkerThreadCompleted. These steps share _isAddForceStop and
 * nSuccessCount: each add resets both, and AllCancelCommand or an aborted progress task sets the
 * stop flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.AllShare;
using Kies.Interface.Database;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.ContentsManagerLib
{
    /// <summary>
    /// The state that the other parts of ContentsManagerBaseVM share: the plug-in, its database
    /// and table, the selection and view flags, and the add, delete and playlist jobs they start.
    /// </summary>
    public abstract partial class ContentsManagerBaseVM
    {
        #region Command and menu fields

        /// <summary>
        /// Each command field is filled the first time its property is read and is reused after
        /// that, so its CanExecute lambda reads the current selection, not the one at creation.
        /// </summary>
        private RelayCommand _doubleClickCommand;
        private RelayCommand _thumbnailSortCommand;
        private RelayCommand _thumbnailIncreaseSortCommand;
        private RelayCommand _thumbnailDecreaseSortCommand;
        private RelayCommand _ThumbnailItemMouseEnterCommand;
        private RelayCommand _ThumbnailItemMouseLeaveCommand;
        private RelayCommand _PreviewMouseLeftButtonDownCommand;
        private RelayCommand _MarkStarMouseLeftButtonDownCommand;
        private RelayCommand _MakeSmartPlaylistCommand;
        private RelayCommand _ListViewColumnEditableTextChangedCommand;
        private RelayCommand _ImportWMPPlayListCommand;
        private RelayCommand _ImportItunesPlayListCommand;
        private RelayCommand _AllShareDeviceSelectedCommand;
        private RelayCommand _viewPropertiesCommand;
        private RelayCommand _viewInWindowsExplorerCommand;
        private RelayCommand _transferToDeviceMenuSelectByPlaylistCommand;
        private RelayCommand _addFilesCommand;
        private RelayCommand _addFolderCommand;
        private RelayCommand _deleteItemsCommand;
        private RelayCommand _tagManagerCommand;

        protected ContextMenu _userPlaylistContextMenu;
        protected ContextMenu _smartPlaylistContextMenu;
        protected ContextMenu _autoPlaylistContextMenu;

        /// <summary>
        /// UnloadPlugin only asks this worker to cancel and does not wait for it to finish.
        /// </summary>
        protected BackgroundWorker bgwSearch;
        private IMetaFileCreater _metafileCreater;
        private bool _IsTimerTicked;

        private ScrollToViewEventHandler _scrollToView;
        private SelectAllEventHandler _selectAll;
        private UnSelectAllEventHandler _unSelectAll;

        #endregion

        #region State fields

        private bool _showLoadingAnimation;
        private IList _selectedItems;
        private object _selectedItem;
        private bool _isAllShareEnable;
        private bool storyAlbumUploading;
        /// <summary>
        /// Created on first use by RefreshAllShareDeviceList and afterwards only cleared and
        /// refilled, so a view bound to it keeps the same collection object.
        /// </summary>
        private ObservableCollection<IAllShareDevice> _AllShareDeviceList;
        private IAllShareCenter _allShareCenter;
        private IAllShareDevice _selectedAllShareDevice;
        private DataTable _itemsTable;
        /// <summary>
        /// The add-files view starts hidden.
        /// </summary>
        private Visibility _addFilesViewVisibility = Visibility.Collapsed;
        /// <summary>
        /// Set by AllCancelCommand on the UI thread and by the add worker's abort handler. The add
        /// worker reads it between files and resets it to false at the start of every add.
        /// </summary>
        private bool _isAddForceStop;

        #endregion

        #region Properties

        public IPlugin Plugin { get; set; }

        public EContentsType MyContentsType { get; set; }

        public IMediaDB MyContentsDB { get; set; }

        public DataTable ItemsTable
        {
            get { return _itemsTable; }
            // There is no equality check, so assigning the same table again still raises the
            // change.
            set
            {
                _itemsTable = value;
                OnPropertyChanged("ItemsTable");
            }
        }

        public DataTable PlaylistTable { get; set; }

        public IList SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                _selectedItems = value;
                OnPropertyChanged("SelectedItems");
            }
        }

        public virtual object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public IPluginPlaylist SelectedPlaylist { get; set; }

        /// <summary>
        /// The row filter that the view always keeps; the search text is added to it.
        /// </summary>
        public string DefaultRowFilter { get; set; }

        public virtual string SearchText
        {
            get { return _searchText; }
            set
            {
                // Null is stored as an empty string.
                _searchText = value ?? string.Empty;
                OnPropertyChanged("SearchText");
                // Before any table is loaded, the text is stored but OnSearchTextChanged is not
                // called.
                if (ItemsTable != null)
                {
                    OnSearchTextChanged();
                }
            }
        }

        public bool PluginSearchTextChanged { get; set; }

        public virtual Visibility AddFilesViewVisibility
        {
            get { return _addFilesViewVisibility; }
            set
            {
                _addFilesViewVisibility = value;
                OnPropertyChanged("AddFilesViewVisibility");
            }
        }

        public string TransferDevice
        {
            get { return _TransferDevice; }
            set
            {
                _TransferDevice = value;
                OnPropertyChanged("TransferDevice");
            }
        }

        public bool IsExistTransferDeviceTargetItems { get; set; }

        public bool IsThumbnailViewSelected
        {
            get { return _isThumbnailViewSelected; }
            set
            {
                _isThumbnailViewSelected = value;
                OnPropertyChanged("IsThumbnailViewSelected");
            }
        }

        public virtual bool IsNeedListViewRefresh { get; set; }

        public virtual bool Sortupdate { get; set; }

        public bool IsRefreshed { get; set; }

        public bool IsContentsViewMode { get; set; }

        public bool IsEbookPluginVisible { get; set; }

        public bool IsAutoScanAddWorking { get; set; }

        public bool IsAddItemWorking { get; set; }

        /// <summary>
        /// These three flags read SelectedPlaylist on every call; no open playlist means the whole
        /// library is listed.
        /// </summary>
        public bool IsAllItemsListSelected
        {
            get { return SelectedPlaylist == null; }
        }

        public bool IsUserPlaylistSelected
        {
            get { return SelectedPlaylist != null && SelectedPlaylist.PlaylistType == EPlaylistType.User; }
        }

        public bool IsSmartPlaylistSelected
        {
            get { return SelectedPlaylist != null && SelectedPlaylist.PlaylistType == EPlaylistType.Smart; }
        }

        public ICommand ViewPropertiesCommand
        {
            get
            {
                if (_viewPropertiesCommand == null)
                {
                    // Enabled only when the selected item is a DataRowView whose table has a
                    // FilePath column holding a string, so a DBNull path disables the command.
                    _viewPropertiesCommand = new RelayCommand(execute => ViewPropertiesCommand_Execute(execute), canexecute => GetFilePath(SelectedItem as DataRowView) != null);
                }
                return _viewPropertiesCommand;
            }
        }

        public ICommand ViewInWindowsExplorerCommand
        {
            get
            {
                if (_viewInWindowsExplorerCommand == null)
                {
                    // A null verb makes ShowSelectedFile open Explorer with the file selected
                    // instead of opening the file.
                    _viewInWindowsExplorerCommand = new RelayCommand(execute => ShowSelectedFile(null), canexecute => GetFilePath(SelectedItem as DataRowView) != null);
                }
                return _viewInWindowsExplorerCommand;
            }
        }

        public ICommand TransferToDeviceMenuSelectByPlaylistCommand
        {
            get
            {
                if (_transferToDeviceMenuSelectByPlaylistCommand == null)
                {
                    _transferToDeviceMenuSelectByPlaylistCommand = new RelayCommand(execute => RefreshTransferToDeviceMenuToolButton());
                }
                return _transferToDeviceMenuSelectByPlaylistCommand;
            }
        }

        #endregion

        #region View

        /// <summary>
        /// Puts the default filter back on the table's view and tells the view to redraw.
        /// </summary>
        public virtual void RefreshDefaultView()
        {
            // With no table there is nothing to filter, and no change is raised.
            if (ItemsTable == null)
            {
                return;
            }
            // This replaces the whole filter, search text included. A null DefaultRowFilter
            // becomes an empty filter, which shows every row.
            ItemsTable.DefaultView.RowFilter = DefaultRowFilter ?? string.Empty;
            // The flag is set before the notification, so a handler of the ItemsTable change can
            // already see that a full list refresh is wanted.
            IsNeedListViewRefresh = true;
            OnPropertyChanged("ItemsTable");
        }

        public virtual void InitPluginContextMenu()
        {
        }

        public virtual void InitPlaylistList()
        {
            // With no database, PlaylistTable keeps its earlier value.
            if (MyContentsDB != null)
            {
                PlaylistTable = MyContentsDB.PlaylistPropertyTable;
            }
            if (PlaylistTable != null)
            {
                // The tree is synced once before the handlers are attached, and after that on
                // every row change or delete. Calling this method twice attaches the handlers
                // twice, so each change then syncs twice.
                SyncTreePlaylists();
                PlaylistTable.RowChanged += PlaylistTable_RowChanged;
                PlaylistTable.RowDeleted += PlaylistTable_RowDeleted;
                SetDefaultPlayList();
            }
        }

        public virtual void RefreshConnectedDeviceMenuItems(object sender)
        {
            RefreshTransferToDeviceMenuToolButton();
        }

        protected virtual void PlaylistContextMenu_Opened(object sender, RoutedEventArgs e)
        {
        }

        protected virtual void PlaylistTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            SyncTreePlaylists();
        }

        protected virtual void PlaylistTable_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            SyncTreePlaylists();
        }

        public virtual void OnBgwSearchRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        public virtual void DoubleClickCommand_Executed(object sender)
        {
        }

        /// <summary>
        /// The file behind a row, from its FilePath column; null for no row.
        /// </summary>
        public string GetFilePath(DataRowView row)
        {
            if (row == null)
            {
                return null;
            }
            return GetFilePath(row.Row);
        }

        public string GetFilePath(DataRow row)
        {
            // Null when there is no row, when the table lacks a FilePath column, or when the cell
            // is not a string, e.g. DBNull.
            if (row == null || !row.Table.Columns.Contains("FilePath"))
            {
                return null;
            }
            return row["FilePath"] as string;
        }

        private void ShowSelectedFile(string verb)
        {
            string path = GetFilePath(SelectedItem as DataRowView);
            // Nothing happens when no file is selected.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            try
            {
                if (verb == null)
                {
                    // The path is quoted so that a path with spaces or commas reaches /select as
                    // one argument.
                    Process.Start("explorer.exe", "/select,\"" + path + "\"");
                }
                else
                {
                    // With a verb, the shell opens the file itself; Verb only takes effect because
                    // UseShellExecute is true.
                    ProcessStartInfo info = new ProcessStartInfo(path);
                    info.Verb = verb;
                    info.UseShellExecute = true;
                    Process.Start(info);
                }
            }
            catch (Exception ex)
            {
                // Any start failure, such as a file that has been moved, is logged and swallowed,
                // and the user sees no message.
                KiesLogger.Log(ex.ToString());
            }
        }

        #endregion

        #region Plug-in life

        /// <summary>
        /// The plug-in is shown: the library is listed unless a playlist is open.
        /// </summary>
        public virtual void OnPluginLoaded()
        {
            // Only the first load takes the library table; a table assigned earlier, such as an
            // open playlist's, is kept.
            if (ItemsTable == null && MyContentsDB != null)
            {
                ItemsTable = MyContentsDB.ContentsDataTable;
            }
            // This also drops any search filter that was on the view.
            RefreshDefaultView();
            // Plugin has to be set before the screen loads, or this line throws.
            Plugin.StatusBarMessage = GetRefreshedContentInfo(SelectedItems);
        }

        public virtual void UnloadPlugin()
        {
            // CancelAsync only sets CancellationPending, and it throws if the worker was not
            // created with WorkerSupportsCancellation; the search is not waited for.
            if (bgwSearch != null && bgwSearch.IsBusy)
            {
                bgwSearch.CancelAsync();
            }
        }

        public virtual void UnSetMainMenuCommand()
        {
        }

        public virtual void OnPluginTreeItemSelected(bool isSelected)
        {
            // Only selection updates the status bar; deselection leaves it as it is.
            if (isSelected)
            {
                Plugin.StatusBarMessage = GetRefreshedContentInfo(SelectedItems);
            }
        }

        /// <summary>
        /// Selecting a playlist lists its items; leaving it lists the whole library again.
        /// </summary>
        public virtual void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
        {
            if (MyContentsDB == null)
            {
                return;
            }
            // Deselection returns to the library only when it concerns the open playlist or no
            // playlist is open. E.g. moving from A to B may deliver "B selected" before "A
            // deselected"; the second event then finds B open and leaves B listed.
            if (isSelected && playlist != null)
            {
                SelectedPlaylist = playlist;
                ItemsTable = MyContentsDB.GetPlaylistItemsTable(playlist.Name);
            }
            else if (!isSelected && (SelectedPlaylist == null || SelectedPlaylist == playlist))
            {
                SelectedPlaylist = null;
                ItemsTable = MyContentsDB.ContentsDataTable;
            }
            // Selecting with a null playlist changes no table but still reapplies the default
            // filter and refreshes the status bar.
            RefreshDefaultView();
            Plugin.StatusBarMessage = GetRefreshedContentInfo(SelectedItems);
        }

        /// <summary>
        /// Deletes a playlist after asking, unless the user chose not to be asked again.
        /// </summary>
        public virtual void DeleteCommand_Execute(object sender)
        {
            IPluginPlaylist playlist = sender as IPluginPlaylist;
            if (playlist == null || MyContentsDB == null)
            {
                return;
            }
            // The dialog is skipped when DoNotAskLaterPlaylist is set; if the dialog is cancelled,
            // the playlist is left untouched.
            if (!Properties.Settings.Default.DoNotAskLaterPlaylist)
            {
                DeletePlaylistDialog dialog = new DeletePlaylistDialog();
                // The dialog VM gets true for every screen but Photo.
                dialog.DataContext = new DeletePlaylistDialogVM(MyContentsType != EContentsType.Photo);
                KiesPopupFrame.Show(Application.Current.MainWindow, dialog, Res.MNU_Notice);
                if (!dialog.DialogResult)
                {
                    return;
                }
            }
            // Only a successful delete of the open playlist sends the view back to the library,
            // through the same path as a deselection.
            if (MyContentsDB.DeletePlaylist(playlist.Name) && SelectedPlaylist == playlist)
            {
                OnPlaylistSelected(playlist, false);
            }
        }

        #endregion

        #region AllShare

        /// <summary>
        /// Fills the device list again from the devices that the AllShare center knows now.
        /// </summary>
        public void RefreshAllShareDeviceList()
        {
            // Without an AllShare center, the list is left as it is.
            if (_allShareCenter == null)
            {
                return;
            }
            if (_AllShareDeviceList == null)
            {
                _AllShareDeviceList = new ObservableCollection<IAllShareDevice>();
            }
            // Clearing before refilling drops devices that are no longer connected.
            _AllShareDeviceList.Clear();
            if (_allShareCenter.ConnectedDeviceList != null)
            {
                foreach (IAllShareDevice device in _allShareCenter.ConnectedDeviceList)
                {
                    _AllShareDeviceList.Add(device);
                }
            }
            OnPropertyChanged("AllShareDeviceList");
        }

        #endregion

        #region Add and delete

        public void AddMediaItems(string[] files, bool isOnlyMyContentsType)
        {
            AddMediaItems(files, isOnlyMyContentsType, null, null);
        }

        public void AddMediaItems(string[] files, bool isOnlyMyContentsType, string logFilePath)
        {
            AddMediaItems(files, isOnlyMyContentsType, logFilePath, null);
        }

        /// <summary>
        /// Adds files and folders to the library, and to the user playlist that is open, on a
        /// worker thread; AddMediaItemsWorkerThreadCompleted follows on the UI thread.
        /// </summary>
        public void AddMediaItems(string[] files, bool isOnlyMyContentsType, string logFilePath, ActionResponse response)
        {
            // Null or empty input, e.g. a cancelled dialog from AddFiles, starts no worker and
            // leaves IsAddItemWorking unchanged.
            if (files == null || files.Length == 0)
            {
                return;
            }
            // The playlist name is read now, on the UI thread, so switching playlists during the
            // add does not redirect the files. The library or a smart playlist gives an empty
            // name, which means library only.
            string currentPlaylist = IsUserPlaylistSelected ? SelectedPlaylist.Name : string.Empty;
            AddMediaItemsParameter parameter = new AddMediaItemsParameter(files, isOnlyMyContentsType, logFilePath, currentPlaylist, response);
            // Set here and cleared only in AddMediaItemsWorkerThreadCompleted.
            IsAddItemWorking = true;
            Thread worker = new Thread(AddMediaItemsWorker);
            // A background thread does not keep the process alive if the application closes during
            // an add.
            worker.IsBackground = true;
            worker.Start(parameter);
        }

        public virtual void AddMediaItemsWorker(object addMediaItemsParameter)
        {
            AddMediaItemsParameter parameter = addMediaItemsParameter as AddMediaItemsParameter;
            AddMediaItemsInFolderParameter folderParameter = addMediaItemsParameter as AddMediaItemsInFolderParameter;
            // A folder parameter with a path has its file list replaced by that single path, and
            // its auto-scan flag is copied to IsAutoScanAddWorking.
            if (folderParameter != null && !string.IsNullOrEmpty(folderParameter.SelectedPath))
            {
                // A folder add (an automatic scan among them) walks the folder like a dropped one.
                folderParameter.SelectedFiles = new string[] { folderParameter.SelectedPath };
                IsAutoScanAddWorking = folderParameter.IsAutoScan;
            }
            // A parameter of another type, or one with no files, ends the worker with no progress
            // task and no completion callback, so IsAddItemWorking stays true.
            if (parameter == null || parameter.SelectedFiles == null)
            {
                return;
            }

            ITaskProvider taskProvider = Plugin.PluginHost.ProgressManager.RegisterMessage(Res.MSG_AddFile, true);
            // A cancel made before the worker reaches this line is cleared here; from now on the
            // Aborted handler sets the flag for the rest of the run.
            _isAddForceStop = false;
            taskProvider.Aborted += provider => _isAddForceStop = true;
            // Counts the files added in this run; AddFilesAndFolders increments it for each file
            // it adds.
            nSuccessCount = 0;

            BATErrorCode resultCode = AddFilesAndFolders(parameter, taskProvider);

            // The progress task is completed even after a cancel, before the results are reported.
            taskProvider.Complete();

            ActionResponse response = parameter.BATResponse;
            if (response != null)
            {
                response.Parameter.ErrorCode = resultCode;
                response.Parameter.ValidFileCount = nSuccessCount;
            }
            // Dispatcher.Invoke blocks this thread until the completion handler has run on the UI
            // thread.
            Plugin.Dispatcher.Invoke(new Action(() => AddMediaItemsWorkerThreadCompleted(response)));
        }

        /// <summary>
        /// Folders are walked with AddAllMediaFilesFolder, files are added one by one; the last
        /// error seen is returned.
        /// </summary>
        protected BATErrorCode AddFilesAndFolders(AddMediaItemsParameter parameter, ITaskProvider taskProvider)
        {
            // The last error wins, and a later success does not clear it. E.g. the paths [folder
            // that succeeds, missing file, file that adds] give FileNotFound.
            BATErrorCode resultCode = BATErrorCode.Success;
            bool isForceStop = false;
            foreach (string path in parameter.SelectedFiles)
            {
                if (Directory.Exists(path))
                {
                    BATErrorCode folderResult = AddAllMediaFilesFolder(path, taskProvider, parameter, null);
                    if (folderResult != BATErrorCode.Success)
                    {
                        resultCode = folderResult;
                    }
                }
                else if (!File.Exists(path))
                {
                    resultCode = BATErrorCode.FileNotFound;
                }
                else if (AddMediaFile(path, parameter.IsOnlyMyContentsType, ref isForceStop, parameter.CurrentPlaylist))
                {
                    nSuccessCount++;
                }
                else
                {
                    resultCode = BATErrorCode.Fail;
                }

                // Checked after each path, so the path in progress finishes first. The remaining
                // paths are skipped, and the result becomes Cancelled whatever earlier errors
                // there were.
                if (isForceStop || _isAddForceStop)
                {
                    resultCode = BATErrorCode.Cancelled;
                    break;
                }
            }
            return resultCode;
        }

        public virtual void AddMediaItemsWorkerThreadCompleted(ActionResponse response)
        {
            IsAddItemWorking = false;
            IsAutoScanAddWorking = false;
            // In a user playlist the view keeps its current filter; in the library or a smart
            // playlist the default filter is reapplied.
            if (!IsUserPlaylistSelected)
            {
                RefreshDefaultView();
            }
            Plugin.StatusBarMessage = GetRefreshedContentInfo(SelectedItems);
            if (response != null)
            {
                EndBatTest(response);
            }
        }

        /// <summary>
        /// Adds to the library only, with no playlist and no stop flag reported back.
        /// </summary>
        public bool AddMediaFile(string filePath, bool isOnlyMyContentsType)
        {
            bool isForceStop = false;
            return AddMediaFile(filePath, isOnlyMyContentsType, ref isForceStop, null);
        }

        /// <summary>
        /// Adds one file to the database of its media type; with isOnlyMyContentsType a file of
        /// another type is refused. With a playlist name the file joins that playlist too.
        /// </summary>
        public virtual bool AddMediaFile(string filePath, bool isOnlyMyContentsType, ref bool isForceStop, string currentPlaylist)
        {
            // Passing the flag out tells the caller of a cancel even when nothing else fails.
            isForceStop = _isAddForceStop;
            if (isForceStop || string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            // GetProfitDB picks a database from the media type that the file format manager
            // reports; null means no database takes this type.
            IMediaDB db = GetProfitDB(Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(filePath));
            // The database is compared with MyContentsDB by reference.
            if (db == null || (isOnlyMyContentsType && db != MyContentsDB))
            {
                return false;
            }

            bool added = db.AddItem(filePath);
            // The playlist add happens only after a successful library add, and its result is not
            // part of the return value.
            if (added && !string.IsNullOrEmpty(currentPlaylist))
            {
                db.AddToPlaylist(currentPlaylist, filePath);
            }
            return added;
        }

        public virtual bool DelMediaFile(string filePath)
        {
            if (MyContentsDB == null || string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            return MyContentsDB.DeleteItem(filePath);
        }

        /// <summary>
        /// Deletes the given files on a worker thread through DeleteItemsWorker.
        /// </summary>
        public void DelMediaItems(string[] files, string logFilePath, ActionResponse response)
        {
            DeleteItemsParameter parameter = new DeleteItemsParameter(files, logFilePath, response);
            Thread worker = new Thread(DeleteItemsWorker);
            worker.IsBackground = true;
            worker.Start(parameter);
        }

        public ICommand DeleteItemsCommand
        {
            get
            {
                // Enabled only while at least one item is selected.
                return _deleteItemsCommand ?? (_deleteItemsCommand = new RelayCommand(execute => DeleteItemsCommand_Executed(), canexecute => SelectedItems != null && SelectedItems.Count > 0));
            }
        }

        /// <summary>
        /// Removes the selected items from the library, or from the open playlist, after asking
        /// unless the user chose not to be asked again.
        /// </summary>
        public virtual void DeleteItemsCommand_Executed()
        {
            // The dialog is skipped when DoNotAskLater is set; cancelling it deletes nothing.
            if (!Properties.Settings.Default.DoNotAskLater)
            {
                DeleteFileDialog dialog = new DeleteFileDialog();
                dialog.DataContext = new DeleteFileDialogVM(Res.MSG_ListDelete);
                KiesPopupFrame.Show(Application.Current.MainWindow, dialog, Res.MNU_Notice);
                if (!dialog.DialogResult)
                {
                    return;
                }
            }
            Thread worker = new Thread(DeleteItemsWorker);
            worker.IsBackground = true;
            // Unlike DelMediaItems, the worker is started with no parameter object, so no log path
            // or response goes with it.
            worker.Start(null);
        }

        public virtual void DeleteItemsWorkerThreadCompleted(ActionResponse response)
        {
            if (response != null)
            {
                EndBatTest(response);
            }
        }

        public ICommand AddFilesCommand
        {
            get
            {
                return _addFilesCommand ?? (_addFilesCommand = new RelayCommand(execute => AddFilesCommand_Executed()));
            }
        }

        public ICommand AddFolderCommand
        {
            get
            {
                return _addFolderCommand ?? (_addFolderCommand = new RelayCommand(execute => AddFolderCommand_Executed()));
            }
        }

        /// <summary>
        /// Adds the files that the user picks, those of this plug-in's type only.
        /// </summary>
        public virtual void AddFilesCommand_Executed()
        {
            // AddFiles returns null on cancel, which AddMediaItems ignores; the true argument
            // accepts only this screen's media type.
            AddMediaItems(AddFiles(false), true);
        }

        public virtual void AddFolderCommand_Executed()
        {
            AddMediaItems(AddFiles(true), true);
        }

        /// <summary>
        /// Asks for files (or a folder) to add; null when the dialog is cancelled.
        /// </summary>
        public string[] AddFiles(bool isFolder)
        {
            ICommonDialog dialog = Plugin.PluginHost.CommonDialog;
            if (isFolder)
            {
                // A chosen folder comes back as a one-item array, which AddFilesAndFolders walks
                // because Directory.Exists is true for it.
                if (dialog.OpenFolderDlg.ShowDialog())
                {
                    return new string[] { dialog.OpenFolderDlg.SelectedPath };
                }
                return null;
            }
            if (dialog.OpenFileDlg.ShowDialog(true))
            {
                return dialog.OpenFileDlg.FileNames;
            }
            return null;
        }

        /// <summary>
        /// A folder can be added when it is not a system folder and it can be listed.
        /// </summary>
        public bool CheckValidFolder(string folderName)
        {
            try
            {
                DirectoryInfo info = new DirectoryInfo(folderName);
                // Drive roots have no Parent, so a root is accepted even with the System
                // attribute, while any other system folder is refused.
                if ((info.Attributes & FileAttributes.System) == FileAttributes.System && info.Parent != null)
                {
                    return false;
                }
                // Listing the folder checks that it exists and can be read, and the entries are
                // discarded. Any exception, such as a missing folder or denied access, is logged
                // and gives false.
                Directory.GetFileSystemEntries(folderName);
                return true;
            }
            catch (Exception ex)
            {
                KiesLogger.Log(ex.ToString());
                return false;
            }
        }

        public virtual void AllCancelCommand()
        {
            // Only sets the stop flag; the add worker sees it after the path it is working on.
            _isAddForceStop = true;
        }

        #endregion

        #region Playlists

        public ICommand TagManagerCommand
        {
            get
            {
                return _tagManagerCommand ?? (_tagManagerCommand = new RelayCommand(execute => TagManagerCommand_Executed(), canexecute => SelectedItems != null && SelectedItems.Count > 0));
            }
        }

        /// <summary>
        /// Opens the tag editor on the selected items; photos share their tags with the video
        /// library and the other screens with the photo library, as UpdateTag does.
        /// </summary>
        public void TagManagerCommand_Executed()
        {
            IMediaDB otherDb = MyContentsType != EContentsType.Photo ? Plugin.PluginHost.PhotoDB : Plugin.PluginHost.VideoDB;
            TagManagerView view = new TagManagerView();
            view.DataContext = new TagManagerVM(MyContentsDB, otherDb, SelectedItems, Plugin.PluginHost.CRMManager, MyContentsType, Plugin.PluginName);
            TagManagerPopupFrame.Show(Application.Current.MainWindow, view, Res.MNU_TagAdministrator);
        }

        /// <summary>
        /// Adds the files to the playlist, adding to the library first those that it lacks.
        /// </summary>
        public bool AddLibraryItemsToPlaylist(string listName, string[] files, bool isOnlyMyContentsType)
        {
            if (files == null)
            {
                return false;
            }
            bool result = true;
            foreach (string file in files)
            {
                // Rows.Find needs a primary key on the library table. A file already in the
                // library skips the add, and a failed add also skips the playlist.
                if (MyContentsDB.ContentsDataTable.Rows.Find(file) == null && !AddMediaFile(file, isOnlyMyContentsType))
                {
                    result = false;
                    continue;
                }
                if (!MyContentsDB.AddToPlaylist(listName, file))
                {
                    result = false;
                }
            }
            // E.g. files [a, b] where b cannot be added give false, but a is still put into the
            // playlist.
            return result;
        }

        public void AddToPlaylist(IPluginPlaylist playlist, string[] files)
        {
            if (playlist == null)
            {
                return;
            }
            // The true argument means only this screen's media type is accepted.
            AddLibraryItemsToPlaylist(playlist.Name, files, true);
        }

        /// <summary>
        /// Each playlist of the other player becomes a user playlist of the same name.
        /// </summary>
        public void ImportPlayList(IPlayListHelper helper)
        {
            if (helper == null || !helper.IsAvailable())
            {
                return;
            }
            List<PlayList> playLists = helper.GetPlayList();
            if (playLists == null)
            {
                return;
            }
            foreach (PlayList playList in playLists)
            {
                // The results of AddUserList and AddLibraryItemsToPlaylist are not checked, so one
                // failing playlist does not stop the rest from being imported.
                AddUserList(false, playList.Name);
                AddLibraryItemsToPlaylist(playList.Name, playList.ToArray(), true);
            }
        }

        /// <summary>
        /// The first "new smart playlist" title, numbered from 1, that no playlist has yet.
        /// </summary>
        public string GetNewSmartPlaylistTitle()
        {
            // Each candidate title is tested by looking it up in the playlist database.
            return PlaylistTitle.NewTitle(Res.MNU_NewSmartPlaylist, title => MyContentsDB.GetPlaylistDataRow(title) != null);
        }

        public DeviceServiceEnum GetDeviceServiceEnumForMediaType()
        {
            switch (MyContentsType)
            {
                case EContentsType.Photo:
                    return DeviceServiceEnum.Photo;
                case EContentsType.Video:
                    return DeviceServiceEnum.Video;
                case EContentsType.Podcast:
                    return DeviceServiceEnum.Podcast;
                // Every other type, Music included, maps to Music.
                default:
                    return DeviceServiceEnum.Music;
            }
        }

        #endregion
    }
}
