/*
 * Holds the music view-model's constructor, its plugin lifecycle overrides and the commands its
 * views bind to. Lifecycle hooks give the shared Player this view-model's playlist provider while
 * nothing is playing and take it back on unload. They also detach and reattach the database's
 * external add-completion handler. Thumbnail group selection rebuilds SelectedItems by filtering
 * ItemsTable for each selected group, then puts back the saved RowFilter. Group navigation, album
 * play/pause, the duplicate view, store purchase and the equalizer and genre edits are
 * RelayCommands that are created on first access and cached in backing fields.
 */
using Kies.Interface.AllShare;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.StoreService;
using Kies.Interface.Util;
using Kies.MVVM;
using Kies.Plugin.ContentsManagerLib;
using Kies.UI.Controls;
using Kies.Interface.Database;
using Kies.Plugin.MusicManager.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Collections.Concurrent;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections;
using System.Windows.Media.Animation;

namespace Kies.Plugin.MusicManager
{
    using System.Threading;
    using Kies.Interface.Database;
    using Kies.MVVM;
    using MusicListView = Kies.Plugin.MusicManager.Converters.MusicStateContextConverter.MusicListView;
    using Kies.Plugin.ContentsManagerLib;
    using Kies.Plugin.MusicManager.Views;
    using Kies.UI.Controls;
    using Evvinor.UI.Controls;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Linq;
    using System.Windows.Media.Animation;

    public partial class MusicManagerVM : ContentsManagerBaseVM, IRichInfoArea
    {
        private System.Windows.Visibility _VisibilityLyrics = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility _AnalyzeMoodMenuVisibility = System.Windows.Visibility.Collapsed;
        private double ScaleSliderSavedWidth = 148;

        /// <summary>
        /// Current view mode, starting in Detail. Handlers below branch on it: row changes request
        /// a refresh only in Detail, and group selection handling is skipped in List.
        /// </summary>
        private MusicListView _MusicListView = MusicListView.Detail;


        private double _ContentsAreaMinWidth = 560;
        private double _RichInfoViewWidthDefaultValue = 312;
        private double _ThumbnailSliderValue = 178.5;

        public string MusicgroupName = "";
        /// <summary>
        /// Both auto-reset events start unsignaled, so a WaitOne on either blocks until a Set
        /// releases one waiter, and the event then closes again by itself.
        /// </summary>
        private System.Threading.AutoResetEvent _AddLyricsResetEvent = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent _RemoveLyricsResetEvent = new System.Threading.AutoResetEvent(false);

        /// <summary>
        /// Registers the view-model for the Music content type. When the settings flag asks for it,
        /// Upgrade copies settings saved by an earlier application version; clearing the flag and
        /// saving keeps that copy from running again on later starts.
        /// </summary>
        public MusicManagerVM(IPlugin musicManagerPlugin)
            : base(musicManagerPlugin, EContentsType.Music)
        {
            if (Kies.Plugin.MusicManager.Properties.Settings.Default.UpgradeRequired)
            {
                KiesLogger.Log("MusicManager Update User information");
                Kies.Plugin.MusicManager.Properties.Settings.Default.Upgrade();
                Kies.Plugin.MusicManager.Properties.Settings.Default.UpgradeRequired = false;
                Kies.Plugin.MusicManager.Properties.Settings.Default.Save();
            }
            this.Type = ManagerType.Music;
        }

        /// <summary>
        /// Gives the player this view-model's playlist only while it is idle, so a playing track
        /// keeps its current queue. ShowDuplicated is cleared before the base load runs, then the
        /// sort type and lyrics visibility are read and sort updates are enabled.
        /// </summary>
        public override void OnPluginLoaded()
        {
            if (!Player.IsPlaying)
            {
                if (PlayListProvider != null || Player.PlayListProvider != PlayListProvider || Player.PlayListProvider == null)
                {
                    Player.PlayListProvider = PlayListProvider;
                }
            }

            ShowDuplicated = false;
            base.OnPluginLoaded();
            GetSortType();
            CheckLyricsVisibility();
            Sortupdate = true;

            if (MyContentsDB != null)
            {
                // Removing the handler before adding it keeps a single registration when the
                // plugin is loaded more than once.
                MyContentsDB.ExternalAddItemsCompleted -= MyContentsDB_ExternalAddItemsCompleted;
                MyContentsDB.ExternalAddItemsCompleted += MyContentsDB_ExternalAddItemsCompleted;
            }
        }

        /// <summary>
        /// Filters row-change events from the items table. Bulk adds and dead rows are ignored, a
        /// modification of a newly tracked row in Detail view requests a list refresh, and only
        /// additions go through the base handler.
        /// </summary>
        public override void ItemsTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Skips while either this view-model or the database is adding items, so bulk inserts
            // do no per-row work here.
            if (IsAddItemWorking || MyContentsDB.IsAddItemWork)
                return;

            // Detached or deleted rows are ignored, since their current column values can no
            // longer be read.
            if (e.Row.RowState == DataRowState.Detached || e.Row.RowState == DataRowState.Deleted)
                return;

            // Tracks the last changed row; a change on a row other than the tracked one sets the
            // pending flag that is consumed below.
            try
            {
                if (_previousChangedRow == null || _previousChangedRow["FilePath"] != e.Row["FilePath"])
                {
                    _previousChangedRow = e.Row;
                    _isItemTableRowChanged = true;
                }
            }
            catch
            {
                // Reading a column of the previously tracked row throws once that row has been
                // deleted; the current row then becomes the tracked one and the flag is set.
                _previousChangedRow = e.Row;
                _isItemTableRowChanged = true;
            }

            // The flag is consumed only by an in-place modification while Detail view is shown,
            // and it is cleared here so one tracked change raises one refresh request.
            if (e.Action == DataRowAction.Change && e.Row.RowState == DataRowState.Modified && _isItemTableRowChanged && this.MusicListView == MusicListView.Detail)
            {
                _isItemTableRowChanged = false;
                IsNeedListViewRefresh = true;
            }

            // Only added rows reach the base handler, and the MusicListViewVisibility binding is
            // then told to read its value again.
            if (e.Action == DataRowAction.Add)
            {
                base.ItemsTable_RowChanged(sender, e);
                this.OnPropertyChanged("MusicListViewVisibility");
            }
        }

        /// <summary>
        /// Releases the player only when it is idle and still holds this view-model's playlist. The
        /// source is cleared and the control reset as well, unless a shared device is playing or
        /// paused, so that device's playback is left running.
        /// </summary>
        public override void UnloadPlugin()
        {
            if (!Player.IsPlaying && PlayListProvider != null && Player.PlayListProvider == PlayListProvider)
            {
                // No selected device, a dummy device, or a device that is neither playing nor
                // paused all count as free to reset.
                if (Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice == null
                    || Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.IsDummy
                    || (Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.PlayState != AllShareState.PLAYING
                        && Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.PlayState != AllShareState.PAUSED))
                {
                    Player.Source = null;
                    Player.ResetMediaPlayControl();
                }
                Player.PlayListProvider = null;
            }

            // Setting ShowDuplicated to false runs its setter, which can swap ItemsTable back to
            // the full table if this plugin is still current.
            ShowDuplicated = false;
            base.UnloadPlugin();

            // When the duplicate view had been entered, its marker flag is just cleared. Otherwise
            // a duplicate flag that is still set is cleared here, and the full contents table and
            // search filter are restored.
            if (bGotoPluginAtDupllicate)
            {
                bGotoPluginAtDupllicate = false;
            }
            else if (bShowDuplicated)
            {
                bShowDuplicated = false;
                this.ItemsTable = MyContentsDB.ContentsDataTable;
                OnSearchTextChanged();
            }

            // Detaches the external add handler that OnPluginLoaded attached.
            if (MyContentsDB != null)
            {
                MyContentsDB.ExternalAddItemsCompleted -= MyContentsDB_ExternalAddItemsCompleted;
            }
        }

        public override void AllShareCenter_CurrentSelectionChanged(IAllShareDevice oldDevice, IAllShareDevice newDevice)
        {
            base.AllShareCenter_CurrentSelectionChanged(oldDevice, newDevice);
        }

        /// <summary>
        /// After an aborted task, reattaches this view-model's playlist when the player has no
        /// provider, no current item or no play control. The base then handles the abort, and the
        /// group table is rebuilt unless the plain List view is shown.
        /// </summary>
        public override void TaskProvider_Aborted(ITaskProvider obj)
        {
            if (Player.PlayListProvider == null || string.IsNullOrEmpty(Player.PlayListProvider.Current) || Player.CurrentPlayControl == null)
            {
                Player.PlayListProvider = PlayListProvider;
            }

            base.TaskProvider_Aborted(obj);

            if (this.MusicListView != MusicListView.List)
            {
                SetProfitMusicGroupTable();
            }
        }

        /// <summary>
        /// Commits an in-place genre edit to the row behind the edited text block; a value equal to
        /// the old one is ignored.
        /// </summary>
        public void GenreEditCheangedCommand_Execute(object sender)
        {
            EditableTextChangedEventArgs tc = sender as EditableTextChangedEventArgs;
            if (tc != null && !tc.OldValue.ToString().Equals(tc.NewValue.ToString()))
            {
                if ((tc.OriginalSource as EditableTextBlock) is EditableTextBlock etb && (etb.DataContext as DataRowView) is DataRowView drv)
                {
                    // A blank entry is not written: for example, "   " trims to empty, so the
                    // block shows its old genre again and the row is left unchanged.
                    if (string.IsNullOrEmpty(tc.NewValue) || string.IsNullOrEmpty(tc.NewValue.Trim()))
                    {
                        EditableTextBlock etbText = (EditableTextBlock)tc.OriginalSource;
                        etbText.Text = tc.OldValue;

                    }
                    else
                    {
                        SetDataRowValue(drv, "Genre", tc.NewValue.ToString());
                    }
                }
            }
            
        }

        #region EqualizerSelectionCheangedCommand
        /// <summary>
        /// Created on first access and cached, so every binding receives the same command instance.
        /// </summary>
        public ICommand EqualizerSelectionCheangedCommand
        {
            get
            {
                return _EqualizerSelectionCheangedCommand ??
                  (_EqualizerSelectionCheangedCommand = new RelayCommand(
                    (param) => EqualizerSelectionCheangedCommand_Execute(param),
                    (param) => { return true; }
                ));

            }
        }
        /// <summary>
        /// Looks up the newly chosen equalizer name in the host's equalizer list and stores its
        /// index in the row's Equalizer column. For example, choosing the third entry stores 2,
        /// while a name not in the list gives -1 and nothing is written.
        /// </summary>
        public void EqualizerSelectionCheangedCommand_Execute(object sender)
        {
            if ((sender as SelectionChangedEventArgs) is SelectionChangedEventArgs scea && scea.AddedItems.Count > 0)
            {
                if( (scea.OriginalSource as ComboBox) is ComboBox e && (e.DataContext as DataRowView) is DataRowView drv )
                {
                    int eqv = Plugin.PluginHost.MetadataManager.EqualizerList.FindIndex(findEq => findEq == scea.AddedItems[0].ToString());
                    if(eqv >= 0)
                        SetDataRowValue(drv, "Equalizer", eqv);

                }
            }

        }
        #endregion
        #region comboBox change event for equalizer
        public ICommand ComboBox_SelectionChanged
        {
            get
            {
                if ( _ComboBox_SelectionChanged == null )
                {
                    _ComboBox_SelectionChanged = new RelayCommand(
                      (param) => this.ComboBox_SelectionChanged_Execute(param),
                      (param) => { return true; });
                }
                return _ComboBox_SelectionChanged;
            }

        }
        /// <summary>
        /// Takes an equalizer index straight from the binding and writes it for the selected row
        /// through the FilePath-based SetDataRowValue overload. A non-int parameter or an empty
        /// selection does nothing.
        /// </summary>
        public void ComboBox_SelectionChanged_Execute(object sender)
        {
            if( sender is int )
            {
                int eqv = (int)sender;
                if( SelectedItem != null && SelectedItem is System.Data.DataRowView sel)
                {
                    if( sel is DataRowView drv )
                        SetDataRowValue(drv.Row.Field<string>("FilePath"), "Equalizer", eqv);
                }
            }
            

        }
        #endregion
        /// <summary>
        /// Rebuilds the track selection from the selected groups. With the thumbnail grid selected,
        /// every track of each selected group goes into SelectedItems, and the row whose FilePath
        /// matches the previous selection is kept as SelectedItem. Otherwise the default view is
        /// filtered to the one selected group plus any search text. Both paths end by recomputing
        /// the delete and transfer flags.
        /// </summary>
        public void OnThumbnailViewItemsSelectionChanged()
        {
            // Nothing to do when there is no grouping, in the plain List view, while the group
            // table is being swapped, or when there is no table.
            if (MusicGroupType == MusicGroupType.None || MusicListView == MusicListView.List || IsGroupTableChanging || ItemsTable == null)
                return;

            // A search while in Thumbnail mode switches the display back to the thumbnail grid.
            if (!string.IsNullOrEmpty(SearchText) && this.MusicListView == MusicListView.Thumbnail)
            {
                ListViewVisibility = Visibility.Collapsed;
                ThumbnailViewVisibility = Visibility.Visible;
                IsThumbnailViewSelected = true;
            }

            if (MusicGroupSelectedItems != null)
            {
                // The enum member's name is used as the filter column, giving expressions of the
                // form Name='value'.
                string musicgrouptype = Enum.GetName(typeof(MusicGroupType), MusicGroupType);

                if (IsThumbnailViewSelected)
                {
                    // savedRowFilter is read after OnSearchTextChanged runs, and each group's
                    // filter is ANDed onto it.
                    OnSearchTextChanged();

                    string savedRowFilter = this.ItemsTable.DefaultView.RowFilter;

                    IList harSelectedItems = new List<object>();

                    bool bFound = false;
                    // Path of the current selection, used to keep that track selected if it turns
                    // up in the new set.
                    string playingPath = GetFilePath(SelectedItem as DataRowView);

                    foreach (DataRowView drv in MusicGroupSelectedItems)
                    {
                        // Only unchanged or modified group rows are used; added, deleted and
                        // detached rows are skipped.
                        if (!(drv.Row.RowState == DataRowState.Unchanged || drv.Row.RowState == DataRowState.Modified))
                            continue;

                        // AcceptChanges turns a modified group row back to Unchanged before it is
                        // read.
                        if (drv.Row.RowState == DataRowState.Modified)
                            drv.Row.AcceptChanges();

                        // The group name goes through MakeArgumentForEqualStatement before being
                        // quoted inside the filter expression.
                        string strsplitValue = Plugin.PluginHost.CoreDBManager.MakeArgumentForEqualStatement(drv.Row.Field<string>("GroupName"));
                        string strRowFilter = musicgrouptype + "='" + strsplitValue + "'";

                        // Example: a saved filter Title LIKE '%a%' and a group X give Title LIKE
                        // '%a%' AND column='X'.
                        if (!string.IsNullOrEmpty(savedRowFilter))
                            strRowFilter = savedRowFilter + " AND " + strRowFilter;

                        if (ItemsTable == null)
                            return;

                        // AsDataView returns a separate view, so setting its RowFilter leaves
                        // ItemsTable.DefaultView unchanged.
                        DataView dv = ItemsTable.AsDataView();
                        dv.RowFilter = strRowFilter;

                        foreach (DataRowView dvDataRowView in dv)
                        {
                            if (dvDataRowView.Row.RowState != DataRowState.Deleted && dvDataRowView.Row.RowState != DataRowState.Detached)
                            {
                                harSelectedItems.Add(dvDataRowView);
                                // The first row whose FilePath equals the previous selection
                                // becomes SelectedItem, and later matches are not checked.
                                if (bFound == false)
                                {
                                    if (dvDataRowView["FilePath"].ToString() == playingPath)
                                    {
                                        bFound = true;
                                        SelectedItem = dvDataRowView;
                                    }
                                }
                            }
                        }
                    }

                    // Puts back the default view filter that was read before the loop.
                    ItemsTable.DefaultView.RowFilter = savedRowFilter;

                    SelectedItems = harSelectedItems;

                    // If the previous track is not among the collected rows, the first collected
                    // row is selected; an empty result clears the selection.
                    if (SelectedItems.Count > 0)
                    {
                        if (!bFound)
                            SelectedItem = SelectedItems[0];
                    }
                    else if (SelectedItems.Count == 0)
                    {
                        SelectedItem = null;
                    }

                    // The status bar is refreshed from the newly built selection.
                    Plugin.StatusBarMessage = GetRefreshedContentInfo(SelectedItems);
                }
                else if (MusicGroupSelectedItem != null)
                {
                    // With a single selected group and the grid not selected, the default view
                    // itself is filtered and no list is built.
                    DataRowView drv = (DataRowView)MusicGroupSelectedItem;

                    if (drv != null && drv.Row.RowState != DataRowState.Deleted && drv.Row.RowState != DataRowState.Detached)
                    {
                        string strsplitValue = Plugin.PluginHost.CoreDBManager.MakeArgumentForEqualStatement(drv.Row.Field<string>("GroupName"));
                        string strRowFilter = musicgrouptype + "='" + strsplitValue + "'";

                        ItemsTable.DefaultView.RowFilter = strRowFilter;

                        // Search text is escaped for LIKE and ANDed across Title, Album, Artist
                        // and Genre. For example, search ab with group X gives column='X' AND
                        // (Title LIKE '%ab%' OR Album LIKE '%ab%' ...).
                        if(!string.IsNullOrEmpty(SearchText))
                            ItemsTable.DefaultView.RowFilter += String.Format(" AND (Title LIKE '%{0}%' OR Album LIKE '%{0}%' OR Artist LIKE '%{0}%' OR Genre LIKE '%{0}%')", EscapeLikeValue(SearchText));

                        // The first visible row is selected only when nothing is selected yet.
                        if (ItemsTable.DefaultView.Count > 0 && SelectedIndex < 0)
                        {
                            SelectedIndex = 0;
                        }
                    }
                }
            }

            // Reached by every path that passes the early return, so the delete and transfer flags
            // always follow the new selection.
            IsExistDeleteTargetItems = DeleteCommand_CanExecute(null);
            IsExistTransferDeviceTargetItems = this.TransferToDeviceMenuMouseDownCommand_CanExecute(null);
        }

        /// <summary>
        /// Makes text usable inside a DataColumn LIKE pattern. Brackets, * and % are wrapped in
        /// brackets so they match literally, and a single quote is doubled so it cannot end the
        /// string literal; for example, 50%'s becomes 50[%]''s. A null value throws at
        /// value.Length, and the caller checks SearchText first.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '[' || c == ']' || c == '*' || c == '%')
                    escaped.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    escaped.Append("''");
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }

        public ICommand ThumbnailViewDoubleClickCommand
        {
            get
            {
                return _ThumbnailViewDoubleClickCommand ??
                  (_ThumbnailViewDoubleClickCommand = new RelayCommand(
                      (canexecute) => ThumbnailViewDoubleClickCommand_Execute(canexecute),
                      (canexecute) => { return true; }
                    ));
            }
        }
        /// <summary>
        /// On a left-button double click over an element that has a row behind it, and with a group
        /// selected, switches to Detail view. If the player is idle, it also hands the player this
        /// view-model's playlist.
        /// </summary>
        public void ThumbnailViewDoubleClickCommand_Execute(object sender)
        {
            MouseButtonEventArgs mbea = sender as MouseButtonEventArgs;
            if (mbea != null && mbea.LeftButton == MouseButtonState.Pressed)
            {
                FrameworkElement targetElement = mbea.Device.Target as FrameworkElement;
                if (targetElement != null)
                {
                    DataRowView drv = targetElement.DataContext as DataRowView;
                    if (drv != null && MusicGroupSelectedItem != null)
                    {
                        this.MusicListView = MusicListView.Detail;
                        if (!Player.IsPlaying)
                        {
                            Player.PlayListProvider = PlayListProvider;
                        }
                    }
                }
            }
        }
        #region MusicGroupHomeCommand
        public ICommand MusicGroupHomeCommand
        {
            get
            {
                return _MusicGroupHomeCommand ??
                  (_MusicGroupHomeCommand = new RelayCommand(
                      (execute) => { MusicGroupHomeCommand_Execute(); },
                      (canexecute) => { return true; }
                    ));
            }
        }

        /// <summary>
        /// Goes back to the group grid, setting the grid-selected flag before the view mode
        /// changes.
        /// </summary>
        public void MusicGroupHomeCommand_Execute()
        {
            IsThumbnailViewSelected = true;
            this.MusicListView = MusicListView.Thumbnail;
        }
        #endregion
        #region MusicGroupPreviousCommand
        public ICommand MusicGroupPreviousCommand
        {
            get
            {
                return _MusicGroupPreviousCommand ??
                  (_MusicGroupPreviousCommand = new RelayCommand(
                      (execute) => { MusicGroupPreviousCommand_Execute(); },
                      (canexecute) => { return MusicGroupPrevCommand_CanExecute(); }
                    ));
            }
        }

        /// <summary>
        /// Enabled only when a group is selected and it is not the first.
        /// </summary>
        public bool MusicGroupPrevCommand_CanExecute()
        {                        
            return MusicGroupSelectedItem != null && MusicGroupSelectedIndex > 0;
        }
        /// <summary>
        /// The guards mirror the CanExecute test, so the index never drops below zero.
        /// </summary>
        public void MusicGroupPreviousCommand_Execute()
        {
            if (MusicGroupSelectedItem == null)
                return;
            if (MusicGroupSelectedIndex == 0)
                return;
            this.MusicGroupSelectedIndex--;
        }
        #endregion
        #region MusicGroupNextCommand
        public ICommand MusicGroupNextCommand
        {
            get
            {
                return _MusicGroupNextCommand ??
                  (_MusicGroupNextCommand = new RelayCommand(
                      (execute) => { MusicGroupNextCommand_Execute(); },
                      (canexecute) => { return MusicGroupNextCommand_CanExecute(); }
                    ));
            }
        }

        /// <summary>
        /// Stops at the last row of the group table's default view; with 5 groups, index 4 stays 4.
        /// </summary>
        public void MusicGroupNextCommand_Execute()
        {
            if (MusicGroupSelectedItem == null || MusicGroupSelectedIndex >= MusicGroupTable.DefaultView.Count - 1)
                return;
            this.MusicGroupSelectedIndex++;
        }

        /// <summary>
        /// Example: with 5 visible groups, the command is enabled for indexes 0 to 3.
        /// </summary>
        public bool MusicGroupNextCommand_CanExecute()
        {
            return MusicGroupSelectedItem != null && MusicGroupSelectedIndex < MusicGroupTable.DefaultView.Count - 1;
        }
        #endregion
        #region MusicGroupPlayPauseCommand
        public ICommand MusicGroupPlayPauseCommand
        {
            get
            {
                return _MusicGroupPlayPauseCommand ??
                  (_MusicGroupPlayPauseCommand = new RelayCommand(
                      (execute) => MusicGroupPlayPauseCommand_Execute(execute),
                      (canexecute) => { return true; }
                    ));
            }
        }

        /// <summary>
        /// Plays or pauses a whole group from its thumbnail button. The group is selected, its
        /// tracks become a new playlist for the player, and once the dispatcher is idle the group's
        /// PlayState decides between pausing, resuming and starting the first track.
        /// </summary>
        public void MusicGroupPlayPauseCommand_Execute(object sender)
        {
            ToggleButton targetElement = null;
            MouseButtonEventArgs mbea = sender as MouseButtonEventArgs;
            if (mbea != null)
            {
                // Shift- and Control-clicks are marked handled and otherwise ignored.
                if ((Keyboard.Modifiers == ModifierKeys.Shift) ||
                    (Keyboard.Modifiers == ModifierKeys.Control))
                {
                    mbea.Handled = true;
                    return;
                }

                // Only a ToggleButton source is acted on, and the event is marked handled so the
                // routed event stops bubbling.
                targetElement = mbea.Source as ToggleButton;
                mbea.Handled = true;
            }

            if (targetElement != null)
            {
                DataRowView drv = targetElement.DataContext as DataRowView;
                if (drv == null)
                    return;

                MusicGroupSelectedItem = drv;
                // The group is added to the selected groups before the selection is rebuilt from
                // them.
                MusicGroupSelectedItems.Add(drv);
                OnThumbnailViewItemsSelectionChanged();
                DataRowView playItem = null;
                string musicgrouptype = Enum.GetName(typeof(MusicGroupType), MusicGroupType);
                // If the group row was deleted or detached during the rebuild, the command ends
                // here.
                if(drv.Row.RowState == DataRowState.Deleted || drv.Row.RowState == DataRowState.Detached)
                {
                    return;
                }
                string strsplitValue = Plugin.PluginHost.CoreDBManager.MakeArgumentForEqualStatement(drv.Row.Field<string>("GroupName"));
                string strRowFilter = musicgrouptype + "='" + strsplitValue + "'";

                // A separate view filtered to the group becomes the playlist, and the default
                // view's filter is left unchanged.
                DataView dv = ItemsTable.AsDataView();
                dv.RowFilter = strRowFilter;
                

                if (dv.Count > 0)
                {
                    // Each click creates a new provider, which replaces the previous one in the
                    // player.
                    _playListProvider = new MusicPlaylistProvider(dv, true);
                    Player.PlayListProvider = this.PlayListProvider;
                    playItem = dv[0];
                }

                bool bExistFilePath = false;
                // Queued at ContextIdle priority, so it runs after pending layout, render and
                // input work on the dispatcher, not inside this click handler.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (Action)(() =>
                {
                    if (playItem != null)
                    {
                        string filePath = GetFilePath(playItem);
                        string exceptFile = null;
                        // Playback goes ahead only if the file exists, no exception file was
                        // reported and the group row is still live.
                        bExistFilePath = CheckFileExist(filePath, true, out exceptFile);

                        if (drv.Row.RowState != System.Data.DataRowState.Deleted && drv.Row.RowState != System.Data.DataRowState.Detached && String.IsNullOrEmpty(exceptFile))
                        {
                            if (bExistFilePath == true && playItem != null)
                            {
                                // PlayState is stored as a 64-bit integer and cast to PlayStates.
                                // Play pauses, Pause resumes, and any other state starts the first
                                // track and turns on album play mode.
                                PlayStates playState = (PlayStates)(int)drv.Row.Field<long>("PlayState");

                                if (playState == PlayStates.Play)
                                {
                                    Player.Pause();
                                }
                                else if (playState == PlayStates.Pause)
                                {
                                    Player.Play();
                                }
                                else
                                {
                                    Play(playItem);
                                    _isAlbumPlayMode = true;
                                }
                            }
                        }
                    }
                }));
            }
        }
        #endregion

        #region BeforeSearchViewCommand         
        public ICommand BeforeSearchViewCommand
        {
            get
            {
                return _BeforeSearchViewCommand ??
                  (_BeforeSearchViewCommand = new RelayCommand(
                      (execute) => { BeforeSearchViewCommand_Execute(); },
                      (canexecute) => { return true; }
                    ));
            }
        }

        /// <summary>
        /// Leaving a search in Thumbnail mode hides the search result panels, shows the grid and
        /// group tabs, and rebuilds the group table; in other modes nothing happens.
        /// </summary>
        public void BeforeSearchViewCommand_Execute()
        {
            if (this.MusicListView == MusicListView.Thumbnail)
            {
                IsThumbnailViewSelected = true;

                SearchResultViewVisibility = Visibility.Collapsed;
                SearchNoResultViewVisibility = Visibility.Collapsed;
                ListViewVisibility = Visibility.Collapsed;
                ThumbnailViewVisibility = Visibility.Visible;
                GroupTabVisibility = Visibility.Visible;
                SetProfitMusicGroupTable();
            }
        }
        #endregion

        public ICommand GenreMouseLeftButtonDown
        {
            get
            {
                return _GenreMouseLeftButtonDown ??
                  (_GenreMouseLeftButtonDown = new RelayCommand(
                      (execute) => GenreMouseLeftButtonDown_Execute(execute),
                      (canexecute) => { return true; }
                    ));
            }
        }

        public void GenreMouseLeftButtonDown_Execute(object sender)
        {
            int tickCount = Environment.TickCount;
            if ((_LastClickTickCount > 0) && (tickCount - _LastClickTickCount < 1000)) 
            {
                Visibility visibility = (Visibility)sender;
            }
            // Stores this click's tick count so the next click can be compared against a 1000 ms
            // window.
            _LastClickTickCount = tickCount;
        }

        #region BuyMusicCommand
        public ICommand BuyMusicCommand
        {
            get
            {
                return _buyMusicCommand ??
                  (_buyMusicCommand = new RelayCommand(
                      (p) => BuyMusicCommand_Execute(p),
                      (p) => BuyMusicCommand_CanExecuted()
                    ));
            }
        }

        /// <summary>
        /// Forwards the command parameter unchanged to the music store plugin.
        /// </summary>
        public void BuyMusicCommand_Execute(object sender)
        {
            Plugin.PluginHost.StoreManager.SendMessageToStorePlugin(StoreType.Music, sender);
        }

        /// <summary>
        /// Enabled only while the host reports the music store as available.
        /// </summary>
        public bool BuyMusicCommand_CanExecuted()
        {
            return Plugin.PluginHost.StoreManager.IsStoreAvailable(StoreType.Music);
        }
        #endregion
       
        #region ShowDuplicate
        /// <summary>
        /// Switches ItemsTable between the database's duplicate-items table and the full contents
        /// table. Turning it on also moves from any selected playlist to the plugin itself. Turning
        /// it off restores the full table only while this plugin is current, and clears the filter
        /// if no playlist is selected. With BatActionID set, a result is sent through EndBatTest in
        /// every path except turning it off while another plugin is current. The property change is
        /// raised in all cases.
        /// </summary>
        public bool ShowDuplicated
        {
            get
            {
                return bShowDuplicated;
            }
            set
            {
                if (bShowDuplicated != value)
                {
                    bShowDuplicated = value;
                    if (bShowDuplicated == true)
                    {
                        // Marks that the duplicate view was entered; UnloadPlugin reads and clears
                        // this flag.
                        bGotoPluginAtDupllicate = true;
                        if (this.SelectedPlaylist != null)
                        {
                            Plugin.PluginHost.PluginTree.GotoPlugin(Plugin);
                            this.SelectedPlaylist = null;
                        }
                        this.ItemsTable = MyContentsDB.GetDuplicateItemsTable();

                        if (!string.IsNullOrEmpty(Plugin.BatActionID))
                        {
                            ActionResponse resParamRecord = new ActionResponse();
                            // The empty check reads the full contents table, not the duplicate
                            // table just loaded: a table with no rows reports
                            // ACTION_SUCCEEDED_BUT_NO_ITEM_FOUND.
                            if (MyContentsDB.ContentsDataTable != null && MyContentsDB.ContentsDataTable.Rows.Count == 0)
                            {
                                resParamRecord.Parameter.ErrorCode = BATErrorCode.ACTION_SUCCEEDED_BUT_NO_ITEM_FOUND;
                            }
                            else
                            {
                                resParamRecord.Parameter.ErrorCode = BATErrorCode.Success;
                            }

                            EndBatTest(resParamRecord);
                        }
                    }
                    else if (Plugin.PluginHost.PluginTree.CurrentPlugin == Plugin)
                    {
                        if (this.SelectedPlaylist == null)
                        {
                            this.ItemsTable = MyContentsDB.ContentsDataTable;
                            this.ItemsTable.DefaultView.RowFilter = "";
                        }
                        this.RefreshDefaultView();
                        if (!string.IsNullOrEmpty(Plugin.BatActionID))
                        {
                            ActionResponse res = new ActionResponse();
                            res.Parameter.ErrorCode = BATErrorCode.Success;
                            EndBatTest(res);
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Plugin.BatActionID))
                    {
                        ActionResponse res = new ActionResponse();
                        res.Parameter.ErrorCode = BATErrorCode.Success;
                        EndBatTest(res);
                    }
                }
                this.OnPropertyChanged("ShowDuplicated");
            }
        }
        public ICommand ShowDuplicateItemsCommand
        {
            get
            {
                return _showDuplicatedItemsCommand ??
                    (_showDuplicatedItemsCommand = new RelayCommand(
                        (p) => ShowDuplicateItemsCommand_Execute(p),
                        (p) => ShowDuplicateItemsCommand_CanExecute(p)
                        ));
            }
        }

        /// <summary>
        /// Disabled inside a named playlist, for an empty table, and while duplicates are already
        /// shown.
        /// </summary>
        public bool ShowDuplicateItemsCommand_CanExecute(object sender)
        {
            if (this.SelectedPlaylist != null && !string.IsNullOrEmpty(this.SelectedPlaylist.Name))
                return false;

            if (!this.ShowDuplicated && this.ItemsTable != null && this.ItemsTable.Rows.Count <= 0)
                return false;

            return !ShowDuplicated;
        }

        /// <summary>
        /// Duplicates are listed in the plain List view.
        /// </summary>
        public void ShowDuplicateItemsCommand_Execute(object sender)
        {
            ShowDuplicated = true;            
            this.MusicListView = MusicListView.List;
            
        }
        #endregion

        #region ShowAllItemsCommand
        public ICommand ShowAllItemsCommand
        {
            get
            {
                return _showAllItemsCommand ??
                    (_showAllItemsCommand = new RelayCommand(
                        (p) => ShowAllItemsCommand_Execute(p),
                        (p) => ShowAllItemsCommand_CanExecute(p)
                        ));
            }
        }

        public bool ShowAllItemsCommand_CanExecute(object sender)
        {
            return ShowDuplicated;
        }

        public void ShowAllItemsCommand_Execute(object sender)
        {
            ShowDuplicated = false;
        }
        #endregion

        #region PreviewKeyDownCommand
        public ICommand PreviewKeyDownCommand
        {
            get
            {
                return _PreviewKeyDownCommand ??
                  (_PreviewKeyDownCommand = new RelayCommand(
                      (execute) => PreviewKeyDownCommand_Execute(execute),
                      (PreviewKeyDownCommand_CanExecute) => { return true; }
                    ));
            }
        }

        public void PreviewKeyDownCommand_Execute(object sender)
        {

        }
        #endregion
        #region PreviewMouseDownCommand
        public ICommand PreviewMouseDownCommand
        {
            get
            {
                return _PreviewMouseDownCommand ??
                  (_PreviewMouseDownCommand = new RelayCommand(
                      (execute) => PreviewMouseDownCommand_Execute(execute),
                      (PreviewMouseDownCommand_CanExecute) => { return true; }
                    ));
            }
        }

        /// <summary>
        /// A mouse press on a MultiDragListView gives that list keyboard focus; other sources are
        /// ignored.
        /// </summary>
        public void PreviewMouseDownCommand_Execute(object sender)
        {
           MouseButtonEventArgs eargs = sender as MouseButtonEventArgs;
            if (eargs != null)
            {
                MultiDragListView listView = eargs.Source as MultiDragListView;
                if (listView != null)
                {
                    listView.Focus();
                }
            }
        }

        #endregion
    }
}
