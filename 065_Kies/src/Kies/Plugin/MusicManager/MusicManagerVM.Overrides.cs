/*
 * Adapts the shared contents-manager view model to music. In the thumbnail view it keeps a table
 * of artist, album or genre groups built from the loaded items. A changed value goes to the
 * database, then to the file's tags, then to the loaded item row, and a limited smart playlist is
 * then reloaded. Selecting a playlist runs the base selection and then rebuilds the group table.
 * That rebuild re-finds the matching group and reselects it through the dispatcher. The class also
 * sets up menus, context menus, a default smart playlist and thumbnails, and on dispose releases
 * its tables and player handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.IO;
using System.Collections;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using Kies.UI.Controls;
using Evvinor.UI.Controls;
using Kies.Interface.MainUI;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Plugin.MusicManager.ViewModel;
using Kies.Plugin.MusicManager.Views;
using Kies.Plugin.ContentsManagerLib;
using Kies.Locale.Resources;

using Kies.Interface.Multimedia.Metadata;
using System.Data.Common;
using System.ComponentModel;
using Kies.MVVM;
using GongSolutions.Wpf.DragDrop;
using MusicListView = Kies.Plugin.MusicManager.Converters.MusicStateContextConverter.MusicListView;

namespace Kies.Plugin.MusicManager
{
    public partial class MusicManagerVM : ContentsManagerBaseVM, IRichInfoArea
    {
        #region IRichinfoArea

        /// <summary>
        /// Exposes RichInfoViewWidth through the IRichInfoArea interface.
        /// </summary>
        public double RichInfoAreaWidth
        {
            get { return RichInfoViewWidth; }
        }

        /// <summary>
        /// Handlers are stored in the _richInfoAreaWidth delegate field, and OnDispose sets that
        /// field to null, which drops every subscriber at once.
        /// </summary>
        public event RichInfoAreaWidth RichInfoAreaWidthChanged
        {
            add { _richInfoAreaWidth += value; }
            remove { _richInfoAreaWidth -= value; }
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// In the thumbnail view an edited label is a group name, so the new text is written into
        /// the group column of every item row in that group. For example, with MusicGroupType
        /// Genre, renaming "Rock" writes the new value into the Genre column of each row whose
        /// Genre is 'Rock'. Outside the thumbnail view the base class handles the edit.
        /// </summary>
        public override void ListViewColumnEditableTextChangedCommand_Execute(object sender)
        {
            if (IsThumbnailViewSelected == true)
            {
                EditableTextChangedEventArgs e = sender as EditableTextChangedEventArgs;
                if (e != null)
                {
                    EditableTextBlock etb = ((RoutedEventArgs)e).Source as EditableTextBlock;
                    if (etb != null)
                    {
                        // The blank check runs only when NewValue is not null. Text that is empty
                        // after trimming puts the old text back and returns, so nothing is
                        // written.
                        if (e.NewValue != null && e.NewValue != null)
                        {
                            string str = e.NewValue;
                            str = str.Trim();
                            if (str.Length <= 0)
                            {
                                if (e.OldValue != null && e.OldValue != null)
                                {
                                    etb.Text = e.OldValue;
                                }
                                return;
                            }
                        }

                        // The label's DataContext row supplies the GroupName key, and the edit
                        // goes ahead only when the label also has a non-null Tag.
                        DataRowView rowview = etb.DataContext as DataRowView;
                        if (rowview != null && etb.Tag != null)
                        {
                            // Any exception from the lookup, the writes or the group rebuild is
                            // swallowed, so a failed edit ends without notice.
                            try
                            {
                                DataRow[] drs = GetMusicGroupItems(rowview.Row.Field<string>("GroupName"));
                                foreach (DataRow dr in drs)
                                {
                                    // The column name is the name of the current MusicGroupType
                                    // member. For example, MusicGroupType.Album writes to the
                                    // "Album" column.
                                    SetDataRowValue(dr, Enum.GetName(typeof(MusicGroupType), MusicGroupType), e.NewValue);
                                }
                                // Rebuilds the group table so the renamed group replaces the old
                                // one in the thumbnail view.
                                SetProfitMusicGroupTable();
                            }
                            catch (Exception)
                            {
                                //ignore me
                            }
                        }
                    }
                }
            }
            else
            {
                base.ListViewColumnEditableTextChangedCommand_Execute(sender);
            }
        }

        /// <summary>
        /// After the base class edits the smart playlist, the group table is rebuilt only when the
        /// view is not Detail.
        /// </summary>
        public override void EditSmartPlayListCommand_Execute(object sender)
        {
            base.EditSmartPlayListCommand_Execute(sender);
            if (MusicListView != MusicListView.Detail)
                SetProfitMusicGroupTable();
        }

        /// <summary>
        /// Writes one changed value to three places in this order: the contents database, the
        /// file's tags, and the matching row of the loaded ItemsTable. When there is no database
        /// the method writes nothing at all.
        /// </summary>
        public override void SetDataRowValue(string filePath, string columnName, object newValue)
        {
            if (MyContentsDB == null)
                return;

            MyContentsDB.SetDataRowValue(filePath, columnName, newValue);

            // The result of SaveMetaData is discarded, so a column that has no tag, or a tag write
            // that fails, does not stop the row update below.
            SaveMetaData(filePath,columnName,newValue);

            if (SelectedPlaylist != null)
            {
                // The loaded row is patched only for user playlists and for smart playlists with a
                // limit. Rows.Find looks the row up by the table's primary key using filePath, and
                // BeginEdit and EndEdit commit the change as one edit.
                if (IsUserPlaylistSelected || (IsSmartPlaylistSelected && ((SmartPlaylistProperty)SelectedPlaylist.PlaylistProperty).IsCheckLimit))
                {
                    if (ItemsTable != null)
                    {
                        DataRow dr = ItemsTable.Rows.Find(filePath);
                        if (dr != null)
                        {
                            dr.BeginEdit();
                            dr[columnName] = newValue;
                            dr.EndEdit();
                        }
                    }
                }

                // For a limited smart playlist the whole ItemsTable is then reloaded through the
                // SetProfitTable override. The group table is rebuilt afterwards, but only outside
                // the Detail view.
                if (IsSmartPlaylistSelected && ((SmartPlaylistProperty)SelectedPlaylist.PlaylistProperty).IsCheckLimit)
                {
                    SetProfitTable();
                    if (MusicListView != MusicListView.Detail)
                    {
                        SetProfitMusicGroupTable();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for the listed columns, which SaveMetaData can map to tag fields;
        /// every other column returns false.
        /// </summary>
        private bool CheckIsSaveMetaDataColumn(string columnName)
        {
            bool ret = false;

            switch (columnName)
            {
                default:       // AlbumId, MusicItemIndex, SimpleTag, QuavilorId, SppId, AlbumArt ...
                    break;
                case "Title":
                case "Album":
                case "Artist":
                case "AlbumArtist":
                case "Composer":
                case "Genre":
                case "TrackNo":
                case "DiscNo":
                case "Rating":
                case "AlbumRating":
                case "DateReleased":
                    ret = true;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Returns false when the column has no tag field or the tags cannot be read; otherwise it
        /// returns the result of SetMetadata. String columns use `as string`, so a value that is
        /// not a string is stored as null. Numeric columns go through int.Parse on ToString(), so a
        /// null value or non-numeric text throws to the caller.
        /// </summary>
        public bool SaveMetaData(string filePath, string columnName, object newValue)
        {
            if (CheckIsSaveMetaDataColumn(columnName) == false)
            {
                return false;
            }

            AudioMetadata metaData = null;
            bool isSucceed = Plugin.PluginHost.MetadataManager.GetAudioMetadata(filePath, out metaData);

            if (metaData == null || isSucceed == false)
            {
                _logger.Debug("Plugin.PluginHost.MetadataManager.GetAudioMetadata() != true");
                return false;
            }

            switch (columnName)
            {
                case "Title":
                    metaData.Title = newValue as string;
                    break;
                case "Album":
                    metaData.Album = newValue as string;
                    break;
                case "Artist":
                    metaData.Artist = newValue as string;
                    break;
                case "AlbumArtist":
                    metaData.AlbumArtist = newValue as string;
                    break;
                case "Composer":
                    metaData.Composer = newValue as string;
                    break;
                case "Genre":
                    metaData.Genre = newValue as string;
                    break;
                case "TrackNo":
                    // For example, a value of "7" or the integer 7 both give TrackNo 7.
                    metaData.TrackNo = int.Parse(newValue.ToString());
                    break;
                case "DiscNo":
                    // The DiscNo column maps to the DiscNum tag field.
                    metaData.DiscNum = int.Parse(newValue.ToString());
                    break;
                case "Rating":
                    metaData.Rating = int.Parse(newValue.ToString());
                    break;
                case "AlbumRating":
                    metaData.AlbumRating = int.Parse(newValue.ToString());
                    break;
                // The year is set only when the value is a string that parses as an integer. Text
                // such as "abc" leaves Year unchanged, but the metadata is still written back
                // below.
                case "DateReleased":
                    {
                        int iNewValue = 0;
                        if (int.TryParse(newValue as string, out iNewValue))
                        {
                            metaData.Year = iNewValue;
                        }
                    }
                    break;
                default:       // AlbumId, MusicItemIndex, SimpleTag, QuavilorId, SppId, AlbumArt ...
                    break;
            }
            return Plugin.PluginHost.MetadataManager.SetMetadata(filePath, metaData, false, false);
        }

        /// <summary>
        /// Builds a DataTable.Select filter of the form "&lt;group column&gt; = '&lt;name&gt;'",
        /// with the name passed through MakeArgumentForEqualStatement before it is quoted. For
        /// example, Artist and "Sam" give "Artist = 'Sam'".
        /// </summary>
        private DataRow[] GetMusicGroupItems(string groupName)
        {
            string filter = Enum.GetName(typeof(MusicGroupType), MusicGroupType) + " = '" + Plugin.PluginHost.CoreDBManager.MakeArgumentForEqualStatement(groupName) + "'";
            return ItemsTable.Select(filter);
        }

        /// <summary>
        /// The steps run in this order: refresh after a search on deselect, an early exit for the
        /// all-items list, the base selection, restoring the saved view type, rebuilding the group
        /// table, and creating a new playlist provider.
        /// </summary>
        public override void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
        {
            // When a playlist is deselected after the search text changed, that playlist is marked
            // for refresh; with no playlist, the plugin search flag is set instead.
            if (isSelected == false && _searchTextChanged)
            {
                if (playlist != null)
                {
                    ((IMusicDB)MyContentsDB).SetPlaylistRefresh(playlist.Name);
                }
                else
                {
                    PluginSearchTextChanged = true;
                }
            }

            // When the all-items list is selected but the plugin tree item is not, only a CRM
            // action is recorded. The base selection and the group rebuild are skipped.
            if (IsAllItemsListSelected == true && Plugin.IsPluginTreeItemSelected == false)
            {
                Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.SelectAllList);
                return;
            }

            base.OnPlaylistSelected(playlist, isSelected);

            if (MusicListView == MusicListView.Detail)
            {
                // A Detail view is replaced by the list view type saved in the settings.
                MusicListView = (MusicListView)Kies.Plugin.MusicManager.Properties.Settings.Default.MusicListViewType;
            }

            // SetProfitMusicGroupTable reads both search flags, so _searchTextChanged must be
            // cleared only after that call, as done below.
            PluginSearchTextChanged = true;

            SetProfitMusicGroupTable();
            _searchTextChanged = false;

            if (ItemsTable != null)
            {
                // The provider wraps ItemsTable.DefaultView. It is handed to the player only when
                // nothing is playing, so current playback keeps its list.
                _playListProvider = new MusicPlaylistProvider(ItemsTable.DefaultView, true);
                if (Player.IsPlaying == false)
                {
                    Player.PlayListProvider = PlayListProvider;
                }

                if (isSelected == true)
                {
                    ShowDuplicated = false;
                    if (IsSmartPlaylistSelected == true)
                    {
                        Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.SelectSmartPlaylist);
                    }
                    else if (IsUserPlaylistSelected == true)
                    {
                        Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.SelectPlaylist);
                    }
                }
                // Sortupdate is set whenever ItemsTable exists, whether the playlist was selected
                // or deselected.
                Sortupdate = true;
            }
        }

        /// <summary>
        /// For a smart playlist the property is re-read from the database on each call and stored
        /// on SelectedPlaylist. With a limit, ItemsTable is replaced by the limited table with the
        /// playlist's filter and order. The player always gets the new provider, even while
        /// playing, and the previous selection is restored by file path. All other cases use the
        /// base class.
        /// </summary>
        public override void SetProfitTable()
        {
            if (SelectedPlaylist != null && SelectedPlaylist.PlaylistType == EPlaylistType.Smart)
            {
                SmartPlaylistProperty smartPlayListProperty = MyContentsDB.GetSmartPlaylistProperty(SelectedPlaylist.Name);
                SelectedPlaylist.PlaylistProperty = smartPlayListProperty;

                if (smartPlayListProperty.IsCheckLimit == true)
                {
                    // The selected row is captured before ItemsTable is replaced, because the old
                    // DataRowView belongs to the old table. SelectedItems[0] is used when
                    // SelectedItem is null.
                    DataRowView selectedRowView = SelectedItem as DataRowView;
                    if (selectedRowView == null && SelectedItems != null && SelectedItems.Count > 0)
                    {
                        selectedRowView = SelectedItems[0] as DataRowView;
                    }
                    string oldSelectionFilePath = GetFilePath(selectedRowView);

                    int limitedItemCount = 0;
                    // The database returns the limited count through the ref argument. It is kept
                    // on the property so that SetProfitMusicGroupTable can pass it to
                    // GetSmartPlaylistMusicGroupTable.
                    ItemsTable = ((IMusicDB)MyContentsDB).GetSmartPlaylistTable(SelectedPlaylist.Name, ref limitedItemCount);
                    ((SmartPlaylistProperty)SelectedPlaylist.PlaylistProperty).LimitedItemCount = limitedItemCount;
                    DefaultRowFilter = smartPlayListProperty.GetSmartPlaylistFilter();
                    ItemsTable.DefaultView.RowFilter = DefaultRowFilter;
                    ItemsTable.DefaultView.Sort = smartPlayListProperty.GetSmartPlaylistOrder();

                    _playListProvider = new MusicPlaylistProvider(ItemsTable.DefaultView);
                    Player.PlayListProvider = PlayListProvider;

                    // The query is lazy, so Count() and First() each enumerate the view again.
                    // When no row has the old file path, the selection is left unchanged.
                    IEnumerable<DataRowView> query = from row in ItemsTable.DefaultView.Cast<DataRowView>()
                                            where row.Row.Field<string>("FilePath").Equals(oldSelectionFilePath)
                                            select row;
                    if (query != null && query.Count() > 0)
                    {
                        SelectedItem = query.First();
                    }
                    return;
                }
            }

            base.SetProfitTable();
        }

        /// <summary>
        /// Rebuilds MusicGroupTable from the database for the current source: the all-items list, a
        /// smart playlist, or a user playlist. IsGroupTableChanging is cleared only once a table is
        /// obtained, so the early returns leave it true. After the rebuild the method reselects the
        /// group that matches the selected item or the pending MusicgroupName.
        /// </summary>
        public void SetProfitMusicGroupTable()
        {
            if (MyContentsDB == null)
                return;
            
            IsGroupTableChanging = true;

            if (IsAllItemsListSelected)
            {
                // PluginSearchTextChanged is passed in and then cleared, so the search is applied
                // to the group query once for each time the flag is set.
                MusicGroupTable = ((IMusicDB)MyContentsDB).GetMusicGroupTable(MusicGroupType, SearchText, PluginSearchTextChanged);
                PluginSearchTextChanged = false;
            }
            else if (IsSmartPlaylistSelected)
            {
                if (SelectedPlaylist == null || ItemsTable == null)
                {
                    return;
                }

                // Uses the current row filter of the item view and the LimitedItemCount stored by
                // SetProfitTable, so it depends on SetProfitTable having run for this playlist.
                MusicGroupTable = ((IMusicDB)MyContentsDB).GetSmartPlaylistMusicGroupTable(SelectedPlaylist.Name
                    , ItemsTable.DefaultView.RowFilter
                    , MusicGroupType
                    , ((SmartPlaylistProperty)SelectedPlaylist.PlaylistProperty).LimitedItemCount
                    , _searchTextChanged);
            }
            else
            {
                if (SelectedPlaylist == null)
                {
                    return;
                }

                MusicGroupTable = ((IMusicDB)MyContentsDB).GetPlaylistMusicGroupTable(SelectedPlaylist.Name, MusicGroupType
                    , SearchText
                    , _searchTextChanged);
            }

            if (MusicGroupTable == null)
            {
                return;
            }

            IsGroupTableChanging = false;

            if (MusicGroupTable.DefaultView.Count > 0)
            {
                // The group index comes from the selected item. A pending MusicgroupName takes
                // priority, and its reselection is deferred to ContextIdle priority.
                int index = GetMusicGroupIndexFromSelectedItem();
                DispatcherPriority selectionPriority = DispatcherPriority.Normal;
                if (!String.IsNullOrEmpty(MusicgroupName))
                {
                    index = FindGroupItemIndexInMusicGroupTable(MusicgroupName);
                    selectionPriority = DispatcherPriority.ContextIdle;
                }

                // Only an index above zero causes a reselect. An index of 0 or -1 falls to the
                // next branch, which clears MusicGroupSelectedItem only when no item is selected.
                if (index > 0)
                {
                    // Dispatcher.Invoke runs the delegate synchronously at the given priority.
                    // Inside it the index is looked up again by name, and MusicgroupName is
                    // cleared so the pending name is used only once. The bounds check guards the
                    // Add against a table that is shorter by then.
                    Plugin.Dispatcher.Invoke(selectionPriority, new Action(() =>
                    {
                        MusicGroupSelectedItems.Clear();
                        if (!String.IsNullOrEmpty(MusicgroupName))
                        {
                            index = FindGroupItemIndexInMusicGroupTable(MusicgroupName);
                            MusicgroupName = "";
                        }

                        if (index >= 0 && index < MusicGroupTable.DefaultView.Count)
                        {
                            MusicGroupSelectedItems.Add(MusicGroupTable.DefaultView[index]); //Reselect
                        }
                    }));

                    // Because the lambda captures index, this assignment uses any value the
                    // delegate set.
                    MusicGroupSelectedIndex = index;
                }
                else if (SelectedItem == null)
                {
                    MusicGroupSelectedItem = null;
                }
            }

            // Selection-changed handling and the play-state refresh also run when the group table
            // is empty.
            OnThumbnailViewItemsSelectionChanged();
            RefreshThumbnailPlayState();
        }

        /// <summary>
        /// Maps the selected item to the index of its row in the group view. It returns -1 when the
        /// group type is not Artist, Album or Genre, when nothing is selected, when either row is
        /// detached or deleted, or when no group matches.
        /// </summary>
        private int GetMusicGroupIndexFromSelectedItem()
        {
            if (MusicGroupType != MusicGroupType.Artist &&
                MusicGroupType != MusicGroupType.Album &&
                MusicGroupType != MusicGroupType.Genre)
            {
                //Kies_Desktop_V1.0_RC.286496
                //Abnormality occurs when click playlist
                //The group must be one of Artist, Album and Genre

                return -1;
            }
            if (SelectedItems.Count <= 0) { return -1; }
            // Enum.GetName returns null for a value that is not a defined member, which gives -1
            // here.
            string groupFieldName = Enum.GetName(typeof(MusicGroupType), MusicGroupType).ToString();
            if (String.IsNullOrEmpty(groupFieldName))
            {
                return -1;
            }

            DataRowView row = SelectedItem as DataRowView;
            if (row == null)
            {
                row = SelectedItems[0] as DataRowView;
            }

            //[2.10-3433] Abnormal item selection when setting the items list field of MLD as 'Group'
            if ((row.Row.RowState == DataRowState.Detached) || (row.Row.RowState == DataRowState.Deleted))
            {
                return -1;
            }

            // The item's group value is escaped and quoted. For example, an Album of "Best Of"
            // gives "GroupName = 'Best Of'".
            string value = Plugin.PluginHost.CoreDBManager.MakeArgumentForEqualStatement(row[groupFieldName].ToString());
            string findExpression = "GroupName = '" + value + "'";

            DataRow[] rows = MusicGroupTable.Select(findExpression);

            if (rows != null && rows.Length > 0)
            {
                //[2.10-3433] Abnormal item selection when setting the items list field of MLD as 'Group'
                if ((rows[0].RowState == DataRowState.Detached) || (rows[0].RowState == DataRowState.Deleted))
                {
                    return -1;
                }

                // DataView.Find searches on the view's sort key, so it is used only when Sort is
                // exactly "GroupName". Any other sort string, even "GroupName ASC", takes the
                // linear scan.
                if (MusicGroupTable.DefaultView.Sort != "GroupName")
                {
                    return FindGroupItemIndexInMusicGroupTable(rows[0]["GroupName"].ToString());
                }
                else
                {
                    return MusicGroupTable.DefaultView.Find(rows[0]["GroupName"]);
                }
            }

            return -1;
        }

        /// <summary>
        /// Scans the view in display order and returns the first row whose GroupName text equals
        /// groupName by case-sensitive string equality, or -1 when none does.
        /// </summary>
        private int FindGroupItemIndexInMusicGroupTable(string groupName)
        {
            for (int i = 0; i < MusicGroupTable.DefaultView.Count; i++)
            {
                if (MusicGroupTable.DefaultView[i]["GroupName"].ToString() == groupName)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Removes the Duplicate and AllDisplay commands from the File menu before the base class
        /// removes its own.
        /// </summary>
        public override void UnSetMainMenuCommand()
        {
            Plugin.PluginHost.MainMenu.UnSetMenuCommand(Res.MNU_File, Res.MNU_Duplicate);
            Plugin.PluginHost.MainMenu.UnSetMenuCommand(Res.MNU_File, Res.MNU_AllDisplay);

            base.UnSetMainMenuCommand();
        }

        public override void SetMainMenuCommand()
        {
            base.SetMainMenuCommand();
        }

        /// <summary>
        /// Registers four File menu commands. The two import entries share one format resource with
        /// different arguments, so UnSetMainMenu must build the same strings to remove them.
        /// </summary>
        public override void InitMainMenuCommand()
        {
            Plugin.PluginHost.MainMenu.SetMenuCommand(Res.MNU_File, Res.MNU_NewMusicPlaylist, AddMusicPlaylistCommand);

            Plugin.PluginHost.MainMenu.SetMenuCommand(Res.MNU_File, Res.MNU_NewSmartMusicPlaylist, MakeSmartPlaylistCommand);

            Plugin.PluginHost.MainMenu.SetMenuCommand(Res.MNU_File, string.Format(Res.MNU_ImportITunesPlayList,"iTunes"), ImportItunesPlayListCommand);

            Plugin.PluginHost.MainMenu.SetMenuCommand(Res.MNU_File, string.Format(Res.MNU_ImportITunesPlayList,"Windows Media Player"), ImportWMPPlayListCommand);
            
            base.InitMainMenuCommand();
        }

        /// <summary>
        /// Each removal uses the exact menu text that InitMainMenuCommand registered.
        /// </summary>
        public void UnSetMainMenu()
        {
            Plugin.PluginHost.MainMenu.UnSetMenuCommand(Res.MNU_File, Res.MNU_NewMusicPlaylist);
            Plugin.PluginHost.MainMenu.UnSetMenuCommand(Res.MNU_File, Res.MNU_NewSmartMusicPlaylist);
            Plugin.PluginHost.MainMenu.UnSetMenuCommand(Res.MNU_File, string.Format(Res.MNU_ImportITunesPlayList, "iTunes"));
            Plugin.PluginHost.MainMenu.UnSetMenuCommand(Res.MNU_File, string.Format(Res.MNU_ImportITunesPlayList, "Windows Media Player"));
        }

        /// <summary>
        /// The base initialization runs first. Then the title, icons and menu commands are set,
        /// followed by the play list and play state.
        /// </summary>
        public override void Init()
        {
            base.Init();
            NewPlaylistName = Res.MNU_NewMusicPlaylist;

            Plugin.PluginTreeIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarMusic.png";
            Plugin.PluginTreeSelectedIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarMusic_p.png";

            InitMainMenuCommand();

            InitializePlayList();
            ResetPlayState();
        }

        /// <summary>
        /// The first "new mood playlist" title that no playlist has yet.
        /// </summary>
        public string GetNewSimilarPlaylistTitle()
        {
            // A title counts as taken when the database returns a playlist row for it.
            return PlaylistTitle.NewTitle(Res.MNU_NewMoodPlaylist, title => MyContentsDB.GetPlaylistDataRow(title) != null);
        }

        /// <summary>
        /// Adds a new-playlist item to the plugin menu and builds the same four entries for the
        /// smart, user and auto playlist menus: Delete, Rename, a separator, and Transfer. A WPF
        /// element can have only one logical parent, so each menu gets its own MenuItem and
        /// Separator instances. Delete and Rename pass their own MenuItem as the command parameter.
        /// </summary>
        public override void InitPluginContextMenu()
        {
            Plugin.ContextMenu.Visibility = Visibility.Visible;

            MenuItem menuItem = new MenuItem();
            menuItem.Header = Res.MNU_NewMusicPlaylist;
            menuItem.Command = AddPlaylistCommand;
            Plugin.ContextMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Header = Res.MNU_Delete;
            menuItem.Command = DeletePlaylistCommand;
            menuItem.CommandParameter = menuItem;

            MenuItem tmpMenuItem = new MenuItem();
            tmpMenuItem.Header = Res.MNU_EditName;
            tmpMenuItem.Command = RenamePlaylistCommand;
            tmpMenuItem.CommandParameter = tmpMenuItem;

            MenuItem menuItem2 = new MenuItem();
            menuItem2.Header = Res.MNU_TransferDevice;
            menuItem2.Command = TransferToDeviceMenuSelectByPlaylistCommand;

            Separator separator = new Separator();

            SmartPlaylistContextMenu.Items.Add(menuItem);
            SmartPlaylistContextMenu.Items.Add(tmpMenuItem);
            SmartPlaylistContextMenu.Items.Add(separator);
            SmartPlaylistContextMenu.Items.Add(menuItem2);

            menuItem = new MenuItem();
            menuItem.Header = Res.MNU_Delete;
            menuItem.Command = DeletePlaylistCommand;
            menuItem.CommandParameter = menuItem;

            tmpMenuItem = new MenuItem();
            tmpMenuItem.Header = Res.MNU_EditName;
            tmpMenuItem.Command = RenamePlaylistCommand;
            tmpMenuItem.CommandParameter = tmpMenuItem;

            menuItem2 = new MenuItem();
            menuItem2.Header = Res.MNU_TransferDevice;
            menuItem2.Command = TransferToDeviceMenuSelectByPlaylistCommand;

            separator = new Separator();

            UserPlaylistContextMenu.Items.Add(menuItem);
            UserPlaylistContextMenu.Items.Add(tmpMenuItem);
            UserPlaylistContextMenu.Items.Add(separator);
            UserPlaylistContextMenu.Items.Add(menuItem2);

            menuItem = new MenuItem();
            menuItem.Header = Res.MNU_Delete;
            menuItem.Command = DeletePlaylistCommand;
            menuItem.CommandParameter = menuItem;

            tmpMenuItem = new MenuItem();
            tmpMenuItem.Header = Res.MNU_EditName;
            tmpMenuItem.Command = RenamePlaylistCommand;
            tmpMenuItem.CommandParameter = tmpMenuItem;

            menuItem2 = new MenuItem();
            menuItem2.Header = Res.MNU_TransferDevice;
            menuItem2.Command = TransferToDeviceMenuSelectByPlaylistCommand;

            separator = new Separator();

            AutoPlaylistContextMenu.Items.Add(menuItem);
            AutoPlaylistContextMenu.Items.Add(tmpMenuItem);
            AutoPlaylistContextMenu.Items.Add(separator);
            AutoPlaylistContextMenu.Items.Add(menuItem2);

            base.InitPluginContextMenu();
        }

        /// <summary>
        /// Selection changes that come from a ComboBox are marked handled and dropped. In the
        /// thumbnail view every change is ignored; otherwise the base class handles it.
        /// </summary>
        public override void ItemSelectionChangedCommand_Execute(object sender)
        {
            SelectionChangedEventArgs e = sender as SelectionChangedEventArgs;
            if ((e != null) && ((e.OriginalSource is ComboBox) == true)) // an opened view mode ComboBox must not switch to the search view
            {
                e.Handled = true;
                return;
            }

            if (IsThumbnailViewSelected == true)
            {
                return;
            }

            base.ItemSelectionChangedCommand_Execute(sender);
        }
        #endregion
        #region Callback Methods
        /// <summary>
        /// After a background search outside the Detail view, the groups are refreshed through
        /// OnSearchTextChanged and the player gets the current provider.
        /// </summary>
        public override void OnBgwSearchRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (MusicListView != MusicListView.Detail)
            {
                OnSearchTextChanged();
                Player.PlayListProvider = PlayListProvider;
            }
            // The no-result view is shown only when search text is present and the filtered view
            // is empty.
            if (!String.IsNullOrEmpty(SearchText) && ItemsTable.DefaultView.Count == 0)
                SearchNoResultViewVisibility = Visibility.Visible;
            else
                SearchNoResultViewVisibility = Visibility.Collapsed;
            
            _filterPendingFlag = false;
        }
        /// <summary>
        /// Creates the auto smart playlist for recently imported music the first time only, guarded
        /// by a saved setting. The lookup uses the composite key of name and content type, so an
        /// existing playlist is not added again. The setting is set and saved even when the
        /// playlist already exists.
        /// </summary>
        public override void SetDefaultPlayList()
        {
            if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicCreateAutoPlaylist == false)
            {
                //@Fixed (D16104) "Recently Imported Music" auto playlist is created while updating smart playlist
                string key1 = Res.MNU_RecentlyImportedMusic;
                object[] keyValues = new object[2] { key1, MyContentsType };
                DataRow oldrow = PlaylistTable.Rows.Find(keyValues);
                if (oldrow == null)
                {
                    SmartPlaylistProperty sp = new SmartPlaylistProperty(key1, MyContentsType, true);
                    // A single condition on DateAdded with IN_THE_RECENT and the value "21" is
                    // added, and both the condition and the and/or flags are enabled.
                    SmartPlaylistInfo cond = new SmartPlaylistInfo(SmartPlayCondition.DateAdded, ConditionCompare.IN_THE_RECENT, false, "21", "");
                    sp.SmartPlaylistConditionList.Add(cond);                                                                                                                  
                    sp.IsCheckAndOrCondition = true;
                    sp.IsCheckCondition = true;
                    AddDefaultPlayList(sp);
                }

                Kies.Plugin.MusicManager.Properties.Settings.Default.MusicCreateAutoPlaylist = true;
                Kies.Plugin.MusicManager.Properties.Settings.Default.Save();
            }
        }
        #endregion

        /// <summary>
        /// Clears the group table and the selections, and disposes the view model of the default
        /// view. It then drops the width-changed subscribers and the provider, and detaches nine
        /// handlers from the player so the player no longer refers to this object. The base dispose
        /// runs last.
        /// </summary>
        protected override void OnDispose()
        {
            if (MusicGroupTable != null)
            {
                MusicGroupTable.Clear();
                MusicGroupTable = null;
            }

            MusicGroupSelectedItem = null;
            if (MusicGroupSelectedItems != null)
            {
                MusicGroupSelectedItems.Clear();
                MusicGroupSelectedItems = null;
            }
            SelectedItem = null;
            if (_MusicDefaultView != null)
            {
                MusicDefaultViewVM musicDefaultViewVM = _MusicDefaultView.DataContext as MusicDefaultViewVM;
                if (musicDefaultViewVM != null)
                {
                    musicDefaultViewVM.Dispose();
                    musicDefaultViewVM = null;
                }
                _MusicDefaultView = null;
            }

            _richInfoAreaWidth = null;

            if (_playListProvider != null)
            {
                _playListProvider = null;
            }

            if (_player != null)
            {
                _player.Played -= this.Player_Played;
                _player.NextItemPlayed -= this.PlayList_NextItemPlayed;
                _player.PrevItemPlayed -= this.PlayList_PrevItemPlayed;
                _player.SpecificItemPlayed -= this.Player_SpecificItemPlayed;
                _player.Paused -= this.Player_Paused;
                _player.Stopped -= this.Player_Stopped;
                _player.Failed -= this.Player_Failed;
                _player.Ended -= this.Player_Ended;
                _player.RepeatTypeChanged -= this.Player_RepeatTypeChanged;
            }
                        
            base.OnDispose();
        }
        
        /// <summary>
        /// Passes the underlying DataRow to the overload below.
        /// </summary>
        protected override byte[] GetThumbnail(DataRowView row)
        {
            // 2016.07.06 GetThumbnail(DataRowView row) Change to GetThumbnail(DataRow row)
            return this.GetThumbnail(row.Row);
        }

        /// <summary>
        /// Returns null for a null, deleted or detached row, since reading a column of a deleted
        /// row throws. It returns the stored AlbumArt bytes when there are any; otherwise it builds
        /// a default image.
        /// </summary>
        protected override byte[] GetThumbnail(DataRow row)
        {
            //@Fixed(D17186)Exception occurs in Music Thumbnail view

            if (null != row)
            {
                if (((row.RowState == DataRowState.Deleted) || (row.RowState == DataRowState.Detached)))
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

            byte[] rawBuffer = row["AlbumArt"] as byte[];
            String thumbnailPath = string.Empty;

            if (rawBuffer == null)
            {
                if (Type == ContentsManagerBaseVM.ManagerType.Music)
                {
                    thumbnailPath = "pack://application:,,,/Kies.Theme;component/Images/Music/imgThumnailMusic.png";
                }

                // The default image is loaded from a pack URI, ignoring its color profile, and
                // re-encoded as BMP, so each call without album art builds a new byte array.
                BitmapImage bmpImage = new BitmapImage();
                bmpImage.BeginInit();
                bmpImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bmpImage.UriSource = new Uri(thumbnailPath);
                bmpImage.EndInit();

                MemoryStream ms = new MemoryStream();

                BmpBitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bmpImage.UriSource));
                enc.Save(ms);
                ms.Flush();
                rawBuffer = ms.ToArray();
            }

            return rawBuffer;
        }

        /// <summary>
        /// The command is created on first access and reused after that, and it can always execute.
        /// </summary>
        public ICommand PreViewShortKeyCommand
        {
            get
            {
                if (_PreViewShortKeyCommand == null) { _PreViewShortKeyCommand = new RelayCommand(PreViewShortKeyCommand_Execute, (canexecute) => true); }
                return _PreViewShortKeyCommand;
            }
        }
    }
}
