using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;
using Kies.MVVM;
using Kies.UI.Controls;

namespace Kies.Plugin.ContentsManagerLib
{
    /// <summary>
    /// The list's sort, selection and menu flags, the playlists of the plug-in tree with their
    /// context menus and commands, and the background search that a contents manager (the music
    /// manager) uses.
    /// </summary>
    public partial class ContentsManagerBaseVM
    {
        private ListSortDirection _sortType = ListSortDirection.Ascending;
        private bool _isAllSelected;
        private bool _isExistDeleteTargetItems;
        private bool _isShowMainContextMenu;
        private bool _isShowSeparator;
        private RelayCommand _addPlaylistCommand;
        private RelayCommand _deletePlaylistCommand;
        private RelayCommand _renamePlaylistCommand;

        /// <summary>Set while a search waits for the background worker to filter the list.</summary>
        protected bool _filterPendingFlag;

        protected readonly DebugLogger _logger = new DebugLogger();

        /// <summary>Debug lines of the view model, written to the Kies log.</summary>
        protected class DebugLogger
        {
            public void Debug(string message)
            {
                KiesLogger.Log(message, LOG_LEVEL.DEBUG);
            }
        }

        #region List state

        public ListSortDirection SortType
        {
            get { return _sortType; }
            set
            {
                _sortType = value;
                OnPropertyChanged("SortType");
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set
            {
                _isAllSelected = value;
                OnPropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// Every listed row is selected, and there is at least one.
        /// </summary>
        public void RefreshIsAllSelected()
        {
            int count = ItemsTable == null ? 0 : ItemsTable.DefaultView.Count;
            IsAllSelected = count > 0 && SelectedItems != null && SelectedItems.Count == count;
        }

        public bool IsExistDeleteTargetItems
        {
            get { return _isExistDeleteTargetItems; }
            set
            {
                _isExistDeleteTargetItems = value;
                OnPropertyChanged("IsExistDeleteTargetItems");
            }
        }

        public bool IsShowMainContextMenu
        {
            get { return _isShowMainContextMenu; }
            set
            {
                _isShowMainContextMenu = value;
                OnPropertyChanged("IsShowMainContextMenu");
            }
        }

        public bool IsShowSeparator
        {
            get { return _isShowSeparator; }
            set
            {
                _isShowSeparator = value;
                OnPropertyChanged("IsShowSeparator");
            }
        }

        /// <summary>Something is selected to delete.</summary>
        public bool DeleteCommand_CanExecute(object sender)
        {
            return SelectedItems != null && SelectedItems.Count > 0;
        }

        /// <summary>Something is selected and a connected device takes it.</summary>
        public bool TransferToDeviceMenuMouseDownCommand_CanExecute(object sender)
        {
            return SelectedItems != null && SelectedItems.Count > 0 && RefreshTransferToDeviceMenuToolButton();
        }

        /// <summary>
        /// The Delete key deletes the selected items as the delete command does.
        /// </summary>
        public virtual void PreViewShortKeyCommand_Execute(object sender)
        {
            KeyEventArgs key = sender as KeyEventArgs;
            if (key != null && key.Key == Key.Delete && DeleteItemsCommand.CanExecute(null))
            {
                DeleteItemsCommand.Execute(null);
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// Filters the list for the search text after the current work, through bgwSearch and
        /// OnBgwSearchRunWorkerCompleted; a search that comes while one runs is taken up by it.
        /// </summary>
        public void RunBgwSearch()
        {
            if (bgwSearch == null)
            {
                bgwSearch = new BackgroundWorker();
                bgwSearch.WorkerSupportsCancellation = true;
                bgwSearch.RunWorkerCompleted += OnBgwSearchRunWorkerCompleted;
            }
            _filterPendingFlag = true;
            if (!bgwSearch.IsBusy)
            {
                bgwSearch.RunWorkerAsync();
            }
        }

        #endregion

        #region Playlists

        /// <summary>The base name of a new user playlist.</summary>
        public string NewPlaylistName { get; set; }

        public ContextMenu UserPlaylistContextMenu
        {
            get { return _userPlaylistContextMenu ?? (_userPlaylistContextMenu = NewPlaylistContextMenu()); }
        }

        public ContextMenu SmartPlaylistContextMenu
        {
            get { return _smartPlaylistContextMenu ?? (_smartPlaylistContextMenu = NewPlaylistContextMenu()); }
        }

        public ContextMenu AutoPlaylistContextMenu
        {
            get { return _autoPlaylistContextMenu ?? (_autoPlaylistContextMenu = NewPlaylistContextMenu()); }
        }

        private ContextMenu NewPlaylistContextMenu()
        {
            ContextMenu menu = new ContextMenu();
            menu.Opened += PlaylistContextMenu_Opened;
            return menu;
        }

        /// <summary>Adds a user playlist with a new name and puts its tree item in edit mode.</summary>
        public ICommand AddPlaylistCommand
        {
            get
            {
                return _addPlaylistCommand ?? (_addPlaylistCommand = new RelayCommand(p => AddUserList(true, PlaylistTitle.NewTitle(NewPlaylistName, title => MyContentsDB.GetPlaylistDataRow(title) != null))));
            }
        }

        /// <summary>The main menu's "new playlist": the same as the tree's.</summary>
        public ICommand AddMusicPlaylistCommand
        {
            get { return AddPlaylistCommand; }
        }

        /// <summary>Deletes the playlist whose tree item the menu was opened on.</summary>
        public ICommand DeletePlaylistCommand
        {
            get
            {
                return _deletePlaylistCommand ?? (_deletePlaylistCommand = new RelayCommand(p => DeleteCommand_Execute(GetMenuPlaylist(p))));
            }
        }

        public ICommand RenamePlaylistCommand
        {
            get
            {
                return _renamePlaylistCommand ?? (_renamePlaylistCommand = new RelayCommand(p => RenamePlaylistCommand_Execute(p)));
            }
        }

        /// <summary>
        /// From the menu, the playlist's tree item goes into edit mode; the edited text then comes
        /// back (through the main frame) and the playlist takes the new name unless it was
        /// cancelled, left empty, or another playlist has it.
        /// </summary>
        public virtual void RenamePlaylistCommand_Execute(object sender)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                IPluginTreeItem treeItem = menuItem.DataContext as IPluginTreeItem;
                if (treeItem != null)
                {
                    treeItem.IsInEditMode = true;
                }
                return;
            }

            EditableTextChangedEventArgs e = sender as EditableTextChangedEventArgs;
            if (e == null || e.Reason == TextChangedResultReason.ESC || MyContentsDB == null)
            {
                return;
            }
            string newName = e.NewValue == null ? string.Empty : e.NewValue.Trim();
            IPluginPlaylist playlist = FindTreePlaylist(e.OldValue);
            if (playlist == null || newName.Length == 0 || newName == e.OldValue || MyContentsDB.GetPlaylistDataRow(newName) != null)
            {
                if (playlist != null)
                {
                    playlist.Name = e.OldValue;
                }
                return;
            }
            playlist.Name = newName;
            if (!MyContentsDB.RenamePlaylist(e.OldValue, newName))
            {
                playlist.Name = e.OldValue;
            }
        }

        /// <summary>
        /// Adds a playlist that the plug-in makes for itself (an automatic smart playlist).
        /// </summary>
        public bool AddDefaultPlayList(SmartPlaylistProperty playlist)
        {
            return MyContentsDB != null && MyContentsDB.AddSmartPlaylist(playlist);
        }

        private IPluginPlaylist GetMenuPlaylist(object sender)
        {
            MenuItem menuItem = sender as MenuItem;
            IPluginTreeItem treeItem = menuItem == null ? null : menuItem.DataContext as IPluginTreeItem;
            IPluginPlaylist playlist = treeItem == null ? null : treeItem.DataContext as IPluginPlaylist;
            return playlist ?? SelectedPlaylist;
        }

        private IList<IPluginPlaylist> TreePlaylists
        {
            get
            {
                IPlaylistFramework framework = Plugin as IPlaylistFramework;
                return framework == null ? null : framework.PlaylistList;
            }
        }

        private IPluginPlaylist FindTreePlaylist(string name)
        {
            IList<IPluginPlaylist> list = TreePlaylists;
            return list == null ? null : list.FirstOrDefault(playlist => playlist.Name == name);
        }

        /// <summary>
        /// Makes the plug-in tree list the playlists of this contents type that the playlist table
        /// holds, each with the context menu of its kind.
        /// </summary>
        protected void SyncTreePlaylists()
        {
            IList<IPluginPlaylist> list = TreePlaylists;
            if (list == null || PlaylistTable == null)
            {
                return;
            }
            Dictionary<string, EPlaylistType> rows = new Dictionary<string, EPlaylistType>();
            foreach (DataRow row in PlaylistTable.Rows)
            {
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached
                    || Convert.ToInt32(row["ContentsType"]) != (int)MyContentsType)
                {
                    continue;
                }
                rows[row["PlaylistName"].ToString()] = (EPlaylistType)Convert.ToInt32(row["PlaylistType"]);
            }
            foreach (IPluginPlaylist playlist in list.Where(playlist => !rows.ContainsKey(playlist.Name)).ToList())
            {
                list.Remove(playlist);
            }
            foreach (KeyValuePair<string, EPlaylistType> row in rows)
            {
                if (FindTreePlaylist(row.Key) == null)
                {
                    PluginPlaylist playlist = new PluginPlaylist(row.Key, row.Value);
                    playlist.ContextMenu = row.Value == EPlaylistType.Smart ? SmartPlaylistContextMenu : row.Value == EPlaylistType.Auto ? AutoPlaylistContextMenu : UserPlaylistContextMenu;
                    list.Add(playlist);
                }
            }
        }

        #endregion
    }
}
