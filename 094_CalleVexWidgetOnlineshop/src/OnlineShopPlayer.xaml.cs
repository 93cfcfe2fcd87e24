/*
 * Runs a streaming music player for the shop widget, built around a playlist table (play-list ID
 * 3) that is bound to a list box. Songs dropped from the store are buffered, confirmed in a popup
 * and written to the database, and the database's row events copy them into `_tableList`. Playlist
 * songs play through the shared PcubeManager, which the 50 ms `TimerPlay` poll drives: it
 * refreshes title, time, spectrum and lyrics, checks sign-in once per song, and moves on through
 * `BtnNext_Click` when a song ends. A single URL can instead play through `bellPlayer` via
 * `PhoneMusicPlay`, with its own one-second slider timer; most handlers branch on
 * `_mediaElementPlayState` to decide which engine they drive. Settings come from the registry in
 * the constructor and are written back in `OnClosed`, the one place that stops playback and
 * detaches the table handlers.
 */
using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Media.MetaData;
using CalleVex.Media.Play;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using StorePluginLib;
using StoreUI_ko_KR;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace CalleVex.Widget.Onlineshop
{
    public partial class OnlineShopPlayer : UserControl
    {
        /// <summary>
        /// Player settings and per-song flags kept in one value. `InitializePlayInformation` loads
        /// every field except `nAlbumID` and `hasLyrics` from the registry, and `OnClosed` saves
        /// the same six back as strings.
        /// </summary>
        private struct PlayInfo
        {
            public bool isMute;
            public bool isRandom;
            public bool hasLyrics;
            /// <summary>
            /// Play-list ID whose rows this player shows. It is fixed to 3 at startup and compared
            /// with the PlayListID of every added or deleted table row to filter out other
            /// playlists.
            /// </summary>
            public long nAlbumID;
            /// <summary>
            /// Loaded from the registry and saved back unchanged; nothing else in this class reads
            /// or changes it.
            /// </summary>
            public int nDNSeType;
            /// <summary>
            /// Holds one of the Repeat values of `_enumPlayInfo` (0 to 2). `GetNextRow`,
            /// `GetPrevRow` and the delete handler branch on it.
            /// </summary>
            public int nRepeatType;
            /// <summary>
            /// Holds one of the Visual values of `_enumPlayInfo` (3 to 5). `SetTopType` shows the
            /// matching display, and `TimerPlay` decides from it whether to draw the spectrum or
            /// update lyrics.
            /// </summary>
            public int nVisualType;
            /// <summary>
            /// Raw volume slider value. `SldVolume_ValueChanged` scales it differently for each
            /// engine, and playback sends 0 instead while `isMute` is set.
            /// </summary>
            public double nVolume;
        }

        /// <summary>
        /// Repeat modes and visual modes share one numbering: Repeat_None=0, Repeat_All=1,
        /// Repeat_One=2, Visual_Title=3, Visual_Spectrum=4, Visual_Lyrics=5. The registry default
        /// of 3 for the visual type therefore selects Visual_Title.
        /// </summary>
        public enum _enumPlayInfo
        {
            Repeat_None,
            Repeat_All,
            Repeat_One,
            Visual_Title,
            Visual_Spectrum,
            Visual_Lyrics
        }

        /// <summary>
        /// State of the `bellPlayer` path only. MEDIA_STOPPED is 0, the default of
        /// `_mediaElementPlayState`, and while it holds, volume, mute, play and slider handlers act
        /// on the PcubeManager instead.
        /// </summary>
        public enum _enumMediaElementState
        {
            MEDIA_STOPPED,
            MEDIA_PAUSED,
            MEDIA_PLAYING,
            MEDIA_PLAYENDED
        }

        /// <summary>
        /// Registry subkey under which the player's settings are read at startup and written in
        /// `OnClosed`.
        /// </summary>
        private readonly string _registryKey = @"\Widgets\CalleVex.Widget.Onlineshop.OnlineshopWidget";

        /// <summary>
        /// Poll period in milliseconds for `TimerPlay`.
        /// </summary>
        private readonly int _updateTimerInterval = 50;

        /// <summary>
        /// `TimerPlay` refreshes lyrics only once `_updateCounter` exceeds this value. The counter
        /// then resets to 0, so lyrics update on every tenth tick, about every 500 ms at the 50 ms
        /// interval.
        /// </summary>
        private readonly int _updateLyricsInterval = 9;

        /// <summary>
        /// Makes the sign-in and subscription check in `TimerPlay` run once per song. It is set
        /// when the check fires and cleared by `SetPlayInfo` for each new song.
        /// </summary>
        private bool _isCheckedLogin;

        /// <summary>
        /// Row of `_tableList` that is playing or chosen to play next. It is null when stopped, and
        /// most navigation methods stop playback if it is null.
        /// </summary>
        private DataRow _currentItem;

        /// <summary>
        /// Rows pushed whenever a playlist song starts from the Play button, Next or an explicit
        /// list choice. `BtnPrev_Click` pops it to go back through what was actually played.
        /// </summary>
        private readonly Stack<DataRow> _historyStack = new Stack<DataRow>();

        /// <summary>
        /// True right after a push. The next `BtnPrev_Click` then first discards the top entry,
        /// which is the song now playing, before taking the one beneath it.
        /// </summary>
        private bool _isFirstPop = true;

        /// <summary>
        /// Lyrics helper. `SetPlayInfo` asks it whether a song has lyrics, and `TimerPlay` uses it
        /// to fetch the lines for the elapsed time.
        /// </summary>
        private readonly Lyrics _lyrics = new Lyrics();

        /// <summary>
        /// Poll timer for the PcubeManager path. It is created stopped, started by `Play` and
        /// resume, and stopped by pause, `Stop` and `PhoneMusicPlay`.
        /// </summary>
        private DispatcherTimer _timerHandler;

        /// <summary>
        /// Builds the spectrum image each tick while the spectrum view is chosen. `OnClosed`
        /// releases it.
        /// </summary>
        private SpectrumAnalyzer _spectrumAnalizer = new SpectrumAnalyzer();

        private readonly DBManager _dbManager = DBManager.Instance;

        /// <summary>
        /// Shared playback engine for playlist songs. Its `_playState` is polled by `TimerPlay` and
        /// checked by most handlers.
        /// </summary>
        private PcubeManager _pcubeManager = PcubeManager.Instance;

        /// <summary>
        /// Playlist rows, each joined with its music data by `AddListItem`. The list box binds to
        /// its DefaultView, so rows added or removed here show up in the list.
        /// </summary>
        private DataTable _tableList = new DataTable();

        private PlayInfo _playInfo;

        /// <summary>
        /// Raised while code sets `ui_sldMusic`, so that `SldMusic_ValueChanged` does not read the
        /// change as a user seek on the PcubeManager path.
        /// </summary>
        private bool _isChangeInSource;

        /// <summary>
        /// Starts at 10, above the interval of 9, so the first lyrics tick (10 becomes 11)
        /// refreshes at once instead of waiting ten ticks.
        /// </summary>
        private int _updateCounter = 10;

        /// <summary>
        /// Whether `TimerPlay` may still prompt about sign-in or purchase. Once it is false, later
        /// failed checks stop playback without asking.
        /// </summary>
        private bool _isFirstTimer = true;

        /// <summary>
        /// Stops `PlayItem` from asking about sign-in for adult songs more than once.
        /// `PlaySelectedItem` clears it when the user explicitly picks an adult song.
        /// </summary>
        private bool _isAskedAdult;

        /// <summary>
        /// Set by the row-deleting handler when the playing row is removed and `_currentItem` has
        /// already moved to the next row. `BtnDeleteMusic_Click` then plays that row and clears the
        /// flag.
        /// </summary>
        private bool _isDeleteChangeMusic;

        /// <summary>
        /// Downloads album art bytes synchronously while songs are buffered in `AddStreaming`.
        /// </summary>
        private readonly WebClient _webClient = new WebClient();

        /// <summary>
        /// Store plugin, used to fetch album song lists and to send the streaming log for a played
        /// song.
        /// </summary>
        private readonly ContainerPlugin _plugin = new ContainerPluginClass();

        /// <summary>
        /// Buffer of songs gathered by one or more `AddStreaming` calls. `AddPopup` shows it in one
        /// popup and then clears it.
        /// </summary>
        private List<MusicInfo> _musicInfoList = new List<MusicInfo>();

        private OnlineshopMainWindow _mainWindow;

        /// <summary>
        /// Context menu attached only after a right-button release over the list. Its Play and
        /// Delete items reuse the keyboard actions.
        /// </summary>
        private CustomContextMenu _contextMenuList = new CustomContextMenu(CustomContextMenu._enumMenuType.List);

        /// <summary>
        /// References kept so that `UnInitializeEventHandler` can unsubscribe from the same
        /// collection instances it subscribed to.
        /// </summary>
        private INotifyCollectionChanged _listSelectedItems;

        private INotifyCollectionChanged _listItems;

        /// <summary>
        /// Holds an `_enumMediaElementState` value as an int for the `bellPlayer` path.
        /// </summary>
        private int _mediaElementPlayState;

        /// <summary>
        /// Title shown for the `bellPlayer` song once buffering ends, in place of the loading text.
        /// </summary>
        private string _phoneMusicTitle;

        /// <summary>
        /// False until the first BufferingEnded after `PhoneMusicPlay`. Only that first end flips
        /// the play button to its playing look.
        /// </summary>
        private bool _isFirstBuffering;

        /// <summary>
        /// One-second timer that copies the `bellPlayer` position into the slider and time text. It
        /// runs only while that path plays.
        /// </summary>
        private DispatcherTimer _sliderTimer = new DispatcherTimer();

        /// <summary>
        /// True while the list context menu is open. It keeps the mouse-leave collapse from running
        /// until the menu closes.
        /// </summary>
        private bool _isContextMenuOpening;

        /// <summary>
        /// Tracks whether the pointer is over the list area, so the menu-closing handler can run a
        /// mouse-leave that was held back.
        /// </summary>
        private bool _isMouseEnter;

        /// <summary>
        /// Needs a main window. `InitializeComponent` must run before `InitializePlayer`, because
        /// setup touches the XAML controls. If a step fails, the constructor only logs, and the
        /// drop target and slider timer stay unset.
        /// </summary>
        public OnlineShopPlayer(OnlineshopMainWindow wnd)
        {
            this._mainWindow = wnd;
            this.InitializeComponent();
            this.ui_sldVolume.controlType = 1;
            if (this._mainWindow == null || !this.InitializePlayer())
            {
                OBRARENLogger.Log("[GARTENIX] OnlineShopPlayer : if (this._mainWindow == null || !this.InitializePlayer())");
            }
            else
            {
                // Makes the list background accept drops only in the "ListFormat" format, the same
                // one `OnDrop_OnlineShopPlayer` reads.
                this.ui_rtgListBack.SetValue(DragDropManager.DropTargetProperty, new ListDropTargetAdvisor
                {
                    SupportedFormats = "ListFormat"
                });
                // Each second while `bellPlayer` plays, `timer_Tick` mirrors its position into the
                // slider.
                this._sliderTimer.Tick += new EventHandler(this.timer_Tick);
                this._sliderTimer.Interval = new TimeSpan(0, 0, 0, 1);
            }
        }

        private void OnlineShopPlayer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs setup in dependency order and returns false at the first failed step. Settings must
        /// load before the list box, which needs `nAlbumID`, and both must exist before
        /// `InitializeUI` applies them to the controls.
        /// </summary>
        private bool InitializePlayer()
        {
            if (!this.InitializeTimer())
            {
                OBRARENLogger.Log("[GARTENIX] InitializePlayer : if (!this.InitializeTimer())");
                return false;
            }
            if (!this.InitializePlayInformation())
            {
                OBRARENLogger.Log("[GARTENIX] InitializePlayer : if (!this.InitializePlayInformation())");
                return false;
            }
            if (!this.InitializeListbox())
            {
                OBRARENLogger.Log("[GARTENIX] InitializePlayer : if (!this.InitializeListbox())");
                return false;
            }
            // `InitializeUI`, the handler wiring and the menu setup return nothing, so from here
            // on the method can only return true.
            this.InitializeUI();
            this.InitializeEventHandler();
            this.InitializeContextMenu();
            return true;
        }

        /// <summary>
        /// Creates the poll timer once, at Background priority on this control's dispatcher, so
        /// `TimerPlay` runs on the UI thread. It is left stopped until `Play` starts it.
        /// </summary>
        private bool InitializeTimer()
        {
            if (this._pcubeManager == null)
            {
                OBRARENLogger.Log("[GARTENIX] InitializeTimer : if (this._pcubeManager == null)");
                return false;
            }
            if (this._timerHandler == null)
            {
                this._timerHandler = new DispatcherTimer(TimeSpan.FromMilliseconds((double)this._updateTimerInterval), DispatcherPriority.Background, new EventHandler(this.TimerPlay), base.Dispatcher);
                this._timerHandler.Stop();
                if (this._timerHandler == null)
                {
                    OBRARENLogger.Log("[GARTENIX] InitializeTimer : if (this._timerHandler == null)");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads each setting through ToString and a Parse, with defaults of false, 1, false, 0, 3
        /// and 0. One bad stored value makes the whole setup fail. Values round-trip as text,
        /// because `OnClosed` writes them with ToString, for example "True" or "0.5".
        /// </summary>
        private bool InitializePlayInformation()
        {
            this._playInfo = default(PlayInfo);
            try
            {
                this._playInfo.isMute = bool.Parse(RegistryManager.GetDataEx(this._registryKey, "MPO_isMute", bool.FalseString).ToString());
                this._playInfo.nVolume = double.Parse(RegistryManager.GetDataEx(this._registryKey, "MPO_nVolume", 1).ToString());
                this._playInfo.isRandom = bool.Parse(RegistryManager.GetDataEx(this._registryKey, "MPO_isShuffle", bool.FalseString).ToString());
                this._playInfo.nRepeatType = int.Parse(RegistryManager.GetDataEx(this._registryKey, "MPO_nRepeatType", 0).ToString());
                this._playInfo.nVisualType = int.Parse(RegistryManager.GetDataEx(this._registryKey, "MPO_nVisualType", 3).ToString());
                // The play-list ID is fixed at 3, the same ID `AddStreamingMethod` uses when it
                // links new songs.
                this._playInfo.nAlbumID = 3L;
                this._playInfo.nDNSeType = int.Parse(RegistryManager.GetDataEx(this._registryKey, "MPO_nDNSeType", 0).ToString());
                return true;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[GARTENIX] InitializePlayInformation : " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Loads this playlist's rows, joined with the musics table, from DBManager. Binding the
        /// DefaultView means later row adds and removes in `_tableList` show up in the list without
        /// rebinding.
        /// </summary>
        private bool InitializeListbox()
        {
            this._tableList = this._dbManager.GetPlayListItemsTable(this._playInfo.nAlbumID, DBManager._tableEnum._MUSICS_TABLE, "StreamingPlayList");
            if (this._tableList == null)
            {
                OBRARENLogger.Log("[GARTENIX] InitializeListbox : if (this._tableList == null)");
                return false;
            }
            this.ui_lbxMusicList.ItemsSource = this._tableList.DefaultView;
            return true;
        }

        /// <summary>
        /// Prepares the two hint overlays, hidden at first and drawn above the list, then applies
        /// the saved mute, volume, visual, repeat and shuffle settings to the controls. It ends by
        /// setting the button states and hint texts for the loaded list.
        /// </summary>
        private void InitializeUI()
        {
            this.ui_txtDragList.Text = Res.GARTENIX_Add_Streaming;
            this.ui_txtDragList.FontSize -= 1.0;
            this.ui_txtDragList.TextAlignment = TextAlignment.Center;
            this.ui_txtDragList.TextWrapping = TextWrapping.Wrap;
            this.ui_txtDragList.Visibility = Visibility.Hidden;
            System.Windows.Controls.Panel.SetZIndex(this.ui_txtDragList, int.MaxValue);
            this.ui_txtEmptyList.TextAlignment = TextAlignment.Center;
            this.ui_txtEmptyList.TextWrapping = TextWrapping.Wrap;
            this.ui_txtEmptyList.Visibility = Visibility.Hidden;
            System.Windows.Controls.Panel.SetZIndex(this.ui_txtEmptyList, int.MaxValue);
            this.ui_btnMute.IsChecked = new bool?(this._playInfo.isMute);
            // Setting the slider value fires `SldVolume_ValueChanged`, which writes the value back
            // to `nVolume` and, if mute was saved, runs the unmute path.
            this.ui_sldVolume.Value = this._playInfo.nVolume;
            this.SetTopType(this._playInfo.nVisualType);
            this.SetPlayListRepeat(this._playInfo.nRepeatType);
            this.SetPlayListShuffle(this._playInfo.isRandom);
            // With no current item, this disables Previous and Next, and also Play when the list
            // is empty.
            this.SetControlButtonState();
            this.SetLyricsButtonState(false);
            this.ClearPlayInfo();
            this.SetTitleText();
        }

        /// <summary>
        /// Play and Delete reuse `PlaySelectedItem` and the delete flow, so they act on the list
        /// box selection.
        /// </summary>
        private void InitializeContextMenu()
        {
            this._contextMenuList.Width = 210.0;
            this._contextMenuList.mi_songPlay.Click += new RoutedEventHandler(this.PlayContenxtMenu_Click);
            this._contextMenuList.mi_songDelete.Click += new RoutedEventHandler(this.BtnDeleteMusic_Click);
        }

        /// <summary>
        /// Subscribes the list, drop and mouse handlers plus the shared DBManager's play-list-items
        /// table events. `UnInitializeEventHandler` reverses each subscription, and the table ones
        /// matter most there: the singleton table would otherwise keep calling into this control
        /// after it closes.
        /// </summary>
        private void InitializeEventHandler()
        {
            this._listSelectedItems = (this.ui_lbxMusicList.SelectedItems as INotifyCollectionChanged);
            this._listItems = this.ui_lbxMusicList.Items;
            this.ui_lbxMusicList.PreviewKeyDown += new KeyEventHandler(this.LbxMusicList_PreviewKeyDown);
            this.ui_rtgListBack.Drop += new DragEventHandler(this.OnDrop_OnlineShopPlayer);
            this.ui_lbxMusicList.PreviewMouseRightButtonUp += new MouseButtonEventHandler(this.LbxMusicList_PreviewMouseRightButtonUp);
            base.PreviewMouseRightButtonDown += new MouseButtonEventHandler(this.OnlineShopPlayer_PreviewMouseRightButtonDown);
            this._listSelectedItems.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnListSelectedItemsChanged);
            this._listItems.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnListItemsChanged);
            // Added play-list rows reach `_tableList` only through this event, via `AddListItem`.
            this._dbManager.GetTable(DBManager._tableEnum._PLAYLISTITEMS_TABLE).RowChanged += new DataRowChangeEventHandler(this.OnTablePlayListItems_RowChanged);
            this._dbManager.GetTable(DBManager._tableEnum._PLAYLISTITEMS_TABLE).RowDeleting += new DataRowChangeEventHandler(this.OnTablePlayListItems_RowDeleting);
        }

        /// <summary>
        /// Any right-button press clears the context menu, so a menu appears only when the release
        /// happens over the list, where the handler below attaches it.
        /// </summary>
        private void OnlineShopPlayer_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.ContextMenu = null;
        }

        /// <summary>
        /// Attaches the list menu and marks it open so a mouse-leave does not collapse the list
        /// underneath it. The closing handler is added here and removes itself, so it runs once per
        /// opening.
        /// </summary>
        private void LbxMusicList_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Released)
            {
                this._isContextMenuOpening = true;
                ContextMenu = this._contextMenuList;
                ContextMenuClosing += new ContextMenuEventHandler(this.OnlineShopPlayer_ContextMenuClosing);
            }
        }

        /// <summary>
        /// Unsubscribes itself, then replays the collapse that `ui_rtgListBack_MouseLeave` skipped
        /// if the pointer left while the menu was open. `ui_rtgListBack` is passed as sender
        /// because that handler casts the sender to Border.
        /// </summary>
        private void OnlineShopPlayer_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            ContextMenuClosing -= new ContextMenuEventHandler(this.OnlineShopPlayer_ContextMenuClosing);
            this._isContextMenuOpening = false;
            if (!this._isMouseEnter)
            {
                this.ui_rtgListBack_MouseLeave(this.ui_rtgListBack, null);
            }
        }

        /// <summary>
        /// Mirrors `InitializeEventHandler`. New delegates for the same target and method compare
        /// equal, so each `-=` removes the earlier subscription.
        /// </summary>
        private void UnInitializeEventHandler()
        {
            this.ui_lbxMusicList.PreviewKeyDown -= new KeyEventHandler(this.LbxMusicList_PreviewKeyDown);
            this.ui_rtgListBack.Drop -= new DragEventHandler(this.OnDrop_OnlineShopPlayer);
            this.ui_lbxMusicList.PreviewMouseRightButtonUp -= new MouseButtonEventHandler(this.LbxMusicList_PreviewMouseRightButtonUp);
            base.PreviewMouseRightButtonDown -= new MouseButtonEventHandler(this.OnlineShopPlayer_PreviewMouseRightButtonDown);
            this._listSelectedItems.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.OnListSelectedItemsChanged);
            this._listItems.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.OnListItemsChanged);
            this._dbManager.GetTable(DBManager._tableEnum._PLAYLISTITEMS_TABLE).RowChanged -= new DataRowChangeEventHandler(this.OnTablePlayListItems_RowChanged);
            this._dbManager.GetTable(DBManager._tableEnum._PLAYLISTITEMS_TABLE).RowDeleting -= new DataRowChangeEventHandler(this.OnTablePlayListItems_RowDeleting);
        }

        /// <summary>
        /// Adds and Reset, which `Items.Refresh` raises, update the empty-list and drag hints.
        /// </summary>
        private void OnListItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedAction action = e.Action;
            if (action == NotifyCollectionChangedAction.Add || action == NotifyCollectionChangedAction.Reset)
            {
                this.SetTitleText();
            }
        }

        /// <summary>
        /// Reacts to changes in the shared play-list-items table. Added rows of this playlist are
        /// copied into `_tableList` on the dispatcher, and a commit refreshes album art. Added rows
        /// of other playlists are ignored.
        /// </summary>
        private void OnTablePlayListItems_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Add)
            {
                DataRow row = e.Row;
                if (this._playInfo.nAlbumID == long.Parse(row["PlayListID"].ToString()))
                {
                    // `Invoke` runs the update on this control's dispatcher and waits for it, so
                    // `_tableList` and the buttons change on the UI thread whichever thread raised
                    // the row event.
                    base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                    {
                        this.AddListItem(long.Parse(row["ItemID"].ToString()));
                        this.SetControlButtonState();
                    }));
                    return;
                }
            }
            else if (e.Action == DataRowAction.Commit)
            {
                this.SetAlbumArt();
            }
        }

        /// <summary>
        /// Runs before a play-list row is removed from the database table, while its values can
        /// still be read. If it is the playing song, playback either stops or moves to the next
        /// row. The matching row is then removed from `_tableList` on the dispatcher.
        /// </summary>
        private void OnTablePlayListItems_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Delete)
            {
                DataRow row = e.Row;
                if (this._playInfo.nAlbumID == long.Parse(row["PlayListID"].ToString()))
                {
                    if (this._currentItem != null && this._currentItem["PlayListID"].ToString().Equals(row["PlayListID"].ToString()) && this._currentItem["ItemID"].ToString().Equals(row["ItemID"].ToString()))
                    {
                        // With one row, or under Repeat_One, `GetNextRow` would return the very
                        // row being deleted, so playback stops instead.
                        if (this._tableList.Rows.Count == 1 || this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_One)
                        {
                            this.Stop();
                        }
                        else
                        {
                            // The next row follows shuffle and repeat. On the last row under
                            // Repeat_None it is null, which leaves `_currentItem` null and skips
                            // the replay in `BtnDeleteMusic_Click`.
                            this._currentItem = this.GetNextRow(this._currentItem);
                            this._isDeleteChangeMusic = true;
                        }
                    }
                    // Matches on ItemID alone, since PlayListID was already checked, and removes
                    // only the first match.
                    foreach (DataRow row3 in this._tableList.Rows)
                    {
                        if (row3["ItemID"].ToString().Equals(row["ItemID"].ToString()))
                        {
                            try
                            {
                                base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                                {
                                    this._tableList.Rows.Remove(row3);
                                    this.SetControlButtonState();
                                }));
                                // Breaks right after the removal so enumeration does not continue
                                // over a Rows collection that has just changed.
                                break;
                            }
                            catch (Exception ex)
                            {
                                OBRARENLogger.Log("[GARTENIX] OnTablePlayListItems_RowDeleting : " + ex.ToString());
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delete opens the confirm-and-delete flow for the selection, and Enter plays the selected
        /// row. Both pass null event args, which those handlers do not read.
        /// </summary>
        private void LbxMusicList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                this.BtnDeleteMusic_Click(this, null);
            }
            else if (e.Key == Key.Return)
            {
                this.PlayContenxtMenu_Click(this, null);
            }
        }

        /// <summary>
        /// Accepts a DraggedData list of XmlElements from store pages. The first element's name
        /// sets the type for the whole list. Songs carry full metadata, while Album and
        /// RecommendAlbum carry only an album UID that `AddStreaming` expands. Each supported
        /// branch buffers every item, then calls `AddPopup` once to confirm the whole batch.
        /// </summary>
        private void OnDrop_OnlineShopPlayer(object sender, DragEventArgs e)
        {
            DraggedData objectData = e.Data.GetDataPresent("ListFormat") ? (e.Data.GetData("ListFormat", true) as DraggedData) : null;
            if (objectData != null)
            {
                IList ilist = objectData.Data as IList;
                if (ilist != null && ilist.Count > 0)
                {
                    // Receives the first buffered song's path from album calls; the drop handler
                    // does not use it.
                    string empty = string.Empty;
                    if (ilist[0] as XmlElement != null)
                    {
                        string name;
                        if ((name = (ilist[0] as XmlElement).Name) != null)
                        {
                            int i;
                            if (!(name == "Song"))
                            {
                                if (name == "Album")
                                {
                                    // One `AddStreaming` call per album. Each fetches that album's
                                    // song list from the plugin and appends it to
                                    // `_musicInfoList`.
                                    for (i = 0; i < ilist.Count; i++)
                                    {
                                        XmlElement xmlElement = ilist[i] as XmlElement;
                                        StoreEventArgs e2 = new StoreEventArgs();
                                        e2.Param1 = xmlElement.SelectSingleNode("AlbumUid").InnerText;
                                        e2.Param5 = "Album";
                                        empty = string.Empty;
                                        this.AddStreaming(e2, ref empty);
                                    }
                                    this.AddPopup();
                                    return;
                                }
                                if (name == "RecommendAlbum")
                                {
                                    for (i = 0; i < ilist.Count; i++)
                                    {
                                        XmlElement xmlElement2 = ilist[i] as XmlElement;
                                        StoreEventArgs e3 = new StoreEventArgs();
                                        e3.Param1 = xmlElement2.SelectSingleNode("AlbumUid").InnerText;
                                        e3.Param5 = "RecommendAlbum";
                                        empty = string.Empty;
                                        this.AddStreaming(e3, ref empty);
                                    }
                                    this.AddPopup();
                                    return;
                                }
                            }
                            else
                            {
                                // Each dropped song is mapped field by field. Param5 "Normal"
                                // selects the single-song branch of `AddStreaming`, which reads
                                // Param1 to Param4 and Param7 to Param10 set here.
                                for (i = 0; i < ilist.Count; i++)
                                {
                                    XmlElement xmlElement3 = ilist[i] as XmlElement;
                                    StoreEventArgs storeEventArgs = new StoreEventArgs();
                                    storeEventArgs.Param1 = xmlElement3.SelectSingleNode("SongUid").InnerText;
                                    storeEventArgs.Param2 = xmlElement3.SelectSingleNode("StreamingUrl").InnerText;
                                    storeEventArgs.Param3 = xmlElement3.SelectSingleNode("LdbLyric").InnerText;
                                    storeEventArgs.Param4 = xmlElement3.SelectSingleNode("AlbumImageUrl").InnerText;
                                    storeEventArgs.Param5 = "Normal";
                                    storeEventArgs.Param7 = xmlElement3.SelectSingleNode("SongTitle").InnerText;
                                    storeEventArgs.Param8 = xmlElement3.SelectSingleNode("ArtistName").InnerText;
                                    storeEventArgs.Param9 = xmlElement3.SelectSingleNode("AlbumUid").InnerText;
                                    storeEventArgs.Param10 = xmlElement3.SelectSingleNode("ArtistUid").InnerText;
                                    empty = string.Empty;
                                    this.AddStreaming(storeEventArgs, ref empty);
                                }
                                this.AddPopup();
                                return;
                            }
                        }
                        // Reached when the first element's name is none of Song, Album or
                        // RecommendAlbum.
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.GARTENIX_IsNotSupported_Contents, Res.CMN_Confirm);
                        OBRARENLogger.Log("[GARTENIX] OnDrop_OnlineShopPlayer : Unsupported Playback Content Type");
                        return;
                    }
                    // Reached when the first dropped item is not an XmlElement.
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.GARTENIX_IsNotSupported_Contents, Res.CMN_Confirm);
                    return;
                }
                // Reached when the dragged data is not a list or the list is empty; this case is
                // only logged, not shown.
                OBRARENLogger.Log("[GARTENIX] OnDrop_OnlineShopPlayer : Unsupported Playback Parameter Type");
            }
        }

        private void PlayContenxtMenu_Click(object sender, RoutedEventArgs e)
        {
            this.PlaySelectedItem();
        }

        /// <summary>
        /// Needs a selection and a Yes answer. It collects the selected rows' IDs and titles and
        /// shows the delete window with `DeleteMusicFile` as its callback. After the popup call
        /// returns, it saves the table, refreshes the list and, if the playing song was deleted and
        /// moved on, plays the new current row.
        /// </summary>
        private void BtnDeleteMusic_Click(object sender, RoutedEventArgs e)
        {
            if (this.ui_lbxMusicList.SelectedItems.Count <= 0 || WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question, Res.GARTENIX_Delete_Streaming, Res.CMN_Question, MessageBoxOption.YES_NO) != MessageBoxResult.Yes)
            {
                return;
            }
            long[] nIDList = null;
            string[] fileList = null;
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                // Parallel arrays: index i holds the ItemID and the title of the i-th selected
                // row, in selection order.
                nIDList = new long[this.ui_lbxMusicList.SelectedItems.Count];
                fileList = new string[this.ui_lbxMusicList.SelectedItems.Count];
                int selectedIndex = 0;
                foreach (DataRowView dataRowView in this.ui_lbxMusicList.SelectedItems)
                {
                    DataRow row = dataRowView.Row;
                    nIDList[selectedIndex] = long.Parse(row["ItemID"].ToString());
                    fileList[selectedIndex] = row["Title"].ToString();
                    selectedIndex++;
                }
            }));
            DeleteFileWindow deleteFileWindow = new DeleteFileWindow(fileList, nIDList, true, EMediaType.Music)
            {
                DeleteMediaFileByNIDMethod = new DeleteFileWindow.DeleteMediaFileByNID(this.DeleteMusicFile)
            };
            SubFrame subFrameInstance = new MessageBoxFrame(deleteFileWindow, Res.CMN_RemoveFiles);
            deleteFileWindow.SubFrameInstance = subFrameInstance;
            WidgetEventAgent.PopupSubFrame(this, subFrameInstance, true);
            // Saving after the popup writes any deletions made through `DeleteMusicFile`.
            this._dbManager.UpdateTable(DBManager._tableEnum._PLAYLISTITEMS_TABLE);
            this.RefreshList();
            // `_isDeleteChangeMusic` is set only by the row-deleting handler, so the new song is
            // replayed only when the playing one was among those deleted.
            if (this._currentItem != null && this._isDeleteChangeMusic)
            {
                this.PlayItem(this._currentItem);
                this._isDeleteChangeMusic = false;
            }
        }

        /// <summary>
        /// Removes one item from this playlist in the database. The resulting row-deleting event
        /// then updates `_tableList` and the current song. It returns true in every case.
        /// </summary>
        public bool DeleteMusicFile(long nID)
        {
            DBManager.Instance.DeletePlayListItem(this._playInfo.nAlbumID, nID);
            return true;
        }

        /// <summary>
        /// `Items.Refresh` re-reads the bound view and raises a Reset, which `OnListItemsChanged`
        /// turns into updated hint texts.
        /// </summary>
        private void RefreshList()
        {
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                this.ui_lbxMusicList.Items.Refresh();
            }));
        }

        /// <summary>
        /// Only buffers songs in `_musicInfoList`; nothing reaches the database until the popup's
        /// callback runs. Album and RecommendAlbum ask the plugin for the album's song XML, and
        /// Normal takes one song from the event parameters. It returns false only when offline or
        /// when the reply is an error message, and an "HTTP_ERROR" reply is logged and still
        /// returns true with nothing added.
        /// </summary>
        public bool AddStreaming(StoreEventArgs e, ref string albumFirstSong)
        {
            if (e.Param5 == "Album" || e.Param5 == "RecommendAlbum")
            {
                string streamingDataXml = string.Empty;
                if (!this._mainWindow.IsConnected())
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Info, Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error, MessageBoxOption.OK);
                    return false;
                }
                this._plugin.GetAlbumStreamingURL(e.Param1, e.Param5, out streamingDataXml);
                if (streamingDataXml != null)
                {
                    if (streamingDataXml == "HTTP_ERROR")
                    {
                        OBRARENLogger.Log("[GARTENIX] Plugin Http Error : GetAlbumStreamingURL()");
                    }
                    else
                    {
                        XmlDocument xmlDocument = new XmlDocument();
                        // A null resolver keeps `LoadXml` from fetching any external DTD or entity
                        // the reply refers to.
                        xmlDocument.XmlResolver = null;
                        xmlDocument.LoadXml(streamingDataXml);
                        XmlNode documentElement = xmlDocument.DocumentElement;
                        if (documentElement != null)
                        {
                            // A first child named ErrorCode marks an error reply. The last child's
                            // text is then shown to the user as the message.
                            string name = documentElement.FirstChild.Name;
                            if (!(name == "ErrorCode"))
                            {
                                // Each child of the root is one song. Its children are matched by
                                // name, unknown names are ignored, and missing ones leave the
                                // MusicInfo defaults.
                                foreach (XmlNode xmlNode in documentElement)
                                {
                                    MusicInfo musicInfo = new MusicInfo();
                                    for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
                                    {
                                        if (xmlNode.ChildNodes[i].Name == "SongUid")
                                        {
                                            musicInfo.SongID = xmlNode.ChildNodes[i].InnerText;
                                        }
                                        else if (xmlNode.ChildNodes[i].Name == "Title")
                                        {
                                            musicInfo.Title = xmlNode.ChildNodes[i].InnerText;
                                        }
                                        else if (xmlNode.ChildNodes[i].Name == "Artist")
                                        {
                                            musicInfo.Artist = xmlNode.ChildNodes[i].InnerText;
                                        }
                                        else if (xmlNode.ChildNodes[i].Name == "AlbumUid")
                                        {
                                            musicInfo.AlubmID = xmlNode.ChildNodes[i].InnerText;
                                        }
                                        else if (xmlNode.ChildNodes[i].Name == "ArtistUid")
                                        {
                                            musicInfo.ArtistID = xmlNode.ChildNodes[i].InnerText;
                                        }
                                        else if (xmlNode.ChildNodes[i].Name == "StreamingUrl")
                                        {
                                            musicInfo.FilePath = xmlNode.ChildNodes[i].InnerText;
                                        }
                                        else if (xmlNode.ChildNodes[i].Name == "Lyric")
                                        {
                                            musicInfo.LyricsURL = xmlNode.ChildNodes[i].InnerText;
                                        }
                                        else if (xmlNode.ChildNodes[i].Name == "AlbumImage")
                                        {
                                            string address = xmlNode.ChildNodes[i].InnerText;
                                            try
                                            {
                                                // Album art is downloaded synchronously for every
                                                // song. A failed download only logs and leaves the
                                                // buffer null, and the song is still added.
                                                musicInfo.AlbumArtBuffer = this._webClient.DownloadData(new Uri(address));
                                            }
                                            catch (Exception ex)
                                            {
                                                OBRARENLogger.Log("[GARTENIX] AddStreaming : " + ex.ToString());
                                                musicInfo.AlbumArtBuffer = null;
                                            }
                                        }
                                        else if (xmlNode.ChildNodes[i].Name == "Under19Yn")
                                        {
                                            musicInfo.IsLimitedSong = xmlNode.ChildNodes[i].InnerText;
                                        }
                                    }
                                    this._musicInfoList.Add(musicInfo);
                                }
                                // Index 0 is the first entry of the whole buffer, not of this
                                // album. Dropping albums A then B gives A's first song path on
                                // both calls, because `AddPopup` clears the buffer only after the
                                // batch.
                                albumFirstSong = this._musicInfoList[0].FilePath;
                            }
                            else
                            {
                                streamingDataXml = documentElement.LastChild.InnerText;
                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Info, streamingDataXml, Res.CMN_Error, MessageBoxOption.OK);
                                return false;
                            }
                        }
                    }
                }
            }
            else if (e.Param5 == "Normal")
            {
                // Single-song branch: fields come straight from the event parameters, and only the
                // album art is fetched over the network.
                MusicInfo musicInfo2 = new MusicInfo();
                musicInfo2.SongID = e.Param1;
                musicInfo2.FilePath = e.Param2;
                musicInfo2.LyricsURL = e.Param3;
                try
                {
                    musicInfo2.AlbumArtBuffer = this._webClient.DownloadData(new Uri(e.Param4));
                }
                catch (Exception ex2)
                {
                    OBRARENLogger.Log("[GARTENIX] AddStreaming : " + ex2.ToString());
                    musicInfo2.AlbumArtBuffer = null;
                }
                musicInfo2.Title = e.Param7;
                musicInfo2.Artist = e.Param8;
                musicInfo2.AlubmID = e.Param9;
                musicInfo2.ArtistID = e.Param10;
                musicInfo2.IsLimitedSong = e.Param12;
                this._musicInfoList.Add(musicInfo2);
            }
            return true;
        }

        /// <summary>
        /// Shows every buffered song in the add window, with `AddStreamingMethod` as the per-song
        /// callback. After the popup call returns, it saves the play-list-items table and clears
        /// the buffer for the next drop. It returns true in every case.
        /// </summary>
        public bool AddPopup()
        {
            MusicInfo[] musicInfoArray = new MusicInfo[this._musicInfoList.Count];
            musicInfoArray = this._musicInfoList.ToArray();
            AddStreamingWindow addStreamingWindow = new AddStreamingWindow(musicInfoArray)
            {
                AddStreamingMethod = new AddStreamingWindow.AddStreaming(this.AddStreamingMethod)
            };
            SubFrame subFrameInstance = new MessageBoxFrame(addStreamingWindow, Res.CMN_AddFiles);
            addStreamingWindow.SubFrameInstance = subFrameInstance;
            WidgetEventAgent.PopupSubFrame(this, subFrameInstance, true);
            this._dbManager.UpdateTable(DBManager._tableEnum._PLAYLISTITEMS_TABLE);
            // Clearing here means each drop or store request starts from an empty buffer.
            this._musicInfoList.Clear();
            return true;
        }

        /// <summary>
        /// Adds the song to the musics table and saves it if `AddMusic` reports success. The NID
        /// lookup by FilePath runs either way, so any song found with a NID above 0 is linked to
        /// playlist 3. That link raises the table's RowChanged event, which adds the row to
        /// `_tableList`. Returns true only when the link was made.
        /// </summary>
        public bool AddStreamingMethod(MusicInfo musicInfo)
        {
            bool result = false;
            if (this._dbManager.AddMusic(musicInfo, false))
            {
                this._dbManager.UpdateTable(DBManager._tableEnum._MUSICS_TABLE);
            }
            long nid = this._dbManager.GetNID(musicInfo.FilePath, DBManager._tableEnum._MUSICS_TABLE);
            if (nid > 0L)
            {
                // 3 matches the fixed `nAlbumID`, so the new item passes the row-added filter and
                // appears in this list.
                this._dbManager.AddPlayListItem(3L, nid);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Inserts or updates the `_tableList` row for `itemID`, copying the music columns from the
        /// musics row whose NID equals it. It returns true only when a new row was appended. For
        /// example, if ItemID 42 is already listed, its columns are overwritten and the method
        /// returns false.
        /// </summary>
        private bool AddListItem(long itemID)
        {
            bool result = false;
            DataRow dataRow = null;
            string filterExpression = "ItemID=" + itemID;
            DataRow[] array = this._tableList.Select(filterExpression);
            if (array.Length < 1)
            {
                // A new row is filled while still detached and added at the end, so the list sees
                // it only once its columns are set.
                dataRow = this._tableList.NewRow();
                result = true;
            }
            else
            {
                dataRow = array[0];
            }
            DataTable dataTable = this._dbManager.GetTable(DBManager._tableEnum._MUSICS_TABLE);
            filterExpression = "NID = " + itemID;
            DataRow[] array2 = dataTable.Select(filterExpression);
            dataRow["PlaylistID"] = this._playInfo.nAlbumID;
            dataRow["ItemID"] = array2[0]["NID"];
            // Fixed starting values for a newly listed song: DNSeID 0, allowed to play, and not
            // the current song.
            dataRow["DNSeID"] = 0;
            dataRow["IsPlay"] = true;
            dataRow["IsNowPlay"] = false;
            dataRow["IsManaged"] = array2[0]["IsManaged"];
            dataRow["Title"] = array2[0]["Title"];
            dataRow["FilePath"] = array2[0]["FilePath"];
            dataRow["Artist"] = array2[0]["Artist"];
            dataRow["PlayLength"] = array2[0]["PlayLength"];
            dataRow["MediaProperty"] = array2[0]["MediaProperty"];
            dataRow["IsLicenseExpired"] = array2[0]["IsLicenseExpired"];
            dataRow["PlayCount"] = array2[0]["PlayCount"];
            dataRow["Equalizer"] = array2[0]["Equalizer"];
            dataRow["Rating"] = array2[0]["Rating"];
            dataRow["SongID"] = array2[0]["SongID"];
            dataRow["LyricsURL"] = array2[0]["LyricsURL"];
            dataRow["AlbumID"] = array2[0]["AlbumID"];
            dataRow["ArtistID"] = array2[0]["ArtistID"];
            dataRow["AlbumArt"] = array2[0]["AlbumArt"];
            dataRow["IsForAdult"] = array2[0]["IsForAdult"];
            if (result)
            {
                this._tableList.Rows.Add(dataRow);
            }
            return result;
        }

        /// <summary>
        /// Opens the store's album page for the current song when it has both an AlbumID and an
        /// ArtistID. Otherwise it uses the first list row, or reports an empty list. The URL is the
        /// detail page base followed by the album ID, "&amp;artistUid=" and the artist ID.
        /// </summary>
        private void ImgAlbumArt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this._currentItem == null || this._currentItem["AlbumID"].ToString().Length == 0 || this._currentItem["ArtistID"].ToString().Length == 0)
            {
                if (this._tableList.Rows.Count > 0)
                {
                    DataRow dataRow = this._tableList.Rows[0];
                    string url = this._mainWindow._urlManager.DETAIL_ALBUM_PAGE_URL + dataRow["AlbumId"].ToString() + "&artistUid=" + dataRow["ArtistID"].ToString();
                    this._mainWindow.Navigate(url);
                    OBRARENLogger.Log("[GARTENIX] ImgAlbumArt_MouseLeftButtonDown : if(this._currentItem == null)");
                    return;
                }
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.GARTENIX_Not_SreamingList, Res.CMN_Confirm);
                return;
            }
            else
            {
                string url = this._mainWindow._urlManager.DETAIL_ALBUM_PAGE_URL + this._currentItem["AlbumID"].ToString() + "&artistUid=" + this._currentItem["ArtistID"].ToString();
                this._mainWindow.Navigate(url);
            }
        }

        /// <summary>
        /// Looks the row up through `_tableList`'s primary key using the given string, which
        /// requires the table to have a primary key. It returns false when no row matches.
        /// </summary>
        public bool PlayItem(string streamingUrl)
        {
            DataRow dataRow = this._tableList.Rows.Find(streamingUrl);
            if (dataRow == null)
            {
                OBRARENLogger.Log("[GARTENIX] ImgAlbumArt_MouseLeftButtonDown : if (row == null)");
                return false;
            }
            return this.PlayItem(dataRow);
        }

        /// <summary>
        /// Starts a playlist row on the PcubeManager path. If `bellPlayer` was active, it is
        /// stopped and the controls that `PhoneMusicPlay` disabled are restored first. Adult rows
        /// are gated on sign-in and the adult flag. A false return tells the Next and Previous
        /// loops to try another row, while true is returned even when offline, in which case the
        /// song is loaded but not started.
        /// </summary>
        private bool PlayItem(DataRow row)
        {
            if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_PLAYING || this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_PAUSED || this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_PLAYENDED)
            {
                // An ended `bellPlayer` has already stopped itself in `bellPlayer_MediaEnded`, so
                // only a playing or paused one needs stopping here.
                if (this._mediaElementPlayState != (int)_enumMediaElementState.MEDIA_PLAYENDED)
                {
                    this._sliderTimer.Stop();
                    this.bellPlayer.Stop();
                    this._mediaElementPlayState = (int)_enumMediaElementState.MEDIA_STOPPED;
                }
                this.ui_btnRepeat.IsEnabled = true;
                this.ui_btnShuffle.IsEnabled = true;
                this.ui_sldMusic.IsEnabled = true;
                this.SetTopType(this._playInfo.nVisualType);
                if (this.ui_spnViewState.Visibility == Visibility.Hidden)
                {
                    this.ui_spnViewState.Visibility = Visibility.Visible;
                }
            }
            if (row == null)
            {
                OBRARENLogger.Log("[GARTENIX] ImgAlbumArt_MouseLeftButtonDown : if (row == null)");
                return false;
            }
            if (row.RowState == DataRowState.Detached)
            {
                OBRARENLogger.Log("[GARTENIX] ImgAlbumArt_MouseLeftButtonDown : if (row.RowState == DataRowState.Detached)");
                return false;
            }
            // An empty check comes first because a DBNull flag converts to an empty string, which
            // `bool.Parse` would reject.
            if (!string.IsNullOrEmpty(row["IsForAdult"].ToString()) && bool.Parse(row["IsForAdult"].ToString()))
            {
                // The sign-in question is asked once until `PlaySelectedItem` resets the flag, so
                // automatic advances over adult songs do not prompt repeatedly.
                if (!this._isAskedAdult)
                {
                    this._isAskedAdult = true;
                    if (!this._mainWindow.SignInState)
                    {
                        MessageBoxResult messageBoxResult = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question, Res.GARTENIX_Login_For_Adult, Res.CMN_PlayBack, MessageBoxOption.YES_NO);
                        if (messageBoxResult == MessageBoxResult.Yes)
                        {
                            this._mainWindow.LoginCheck(null);
                        }
                    }
                }
                // Still blocked unless signed in and the user's adult flag is not "N", whatever
                // was answered above.
                if (!this._mainWindow.SignInState || this._mainWindow.LoginUserInfoData._isAdult.Equals("N"))
                {
                    return false;
                }
            }
            this.SetPlayInfo(row);
            if (this._mainWindow.IsConnected())
            {
                this.Play();
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Info, Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error, MessageBoxOption.OK);
            }
            return true;
        }

        /// <summary>
        /// Rewinds and starts the engine, resets the slider to a 0 to 1 range and shows the pause
        /// look. The poll timer is restarted last, once the state is ready. `TimerPlay` writes
        /// `GetPosition` into this slider, and `SldMusic_ValueChanged` passes its value back to
        /// `SetPosition`.
        /// </summary>
        private void Play()
        {
            this._timerHandler.Stop();
            this._pcubeManager.SetPosition(0.0);
            this._pcubeManager.Play();

            // The guard keeps the reset to 0 from being read as a user seek.
            this._isChangeInSource = true;
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                this.ui_sldMusic.Maximum = 1.0;
                this.ui_sldMusic.Value = 0.0;
                this.ui_btnPlay.IsChecked = new bool?(true);
                this.ui_btnPlay.ToolTip = Res.CMN_Pause;
            }));
            this._isChangeInSource = false;
            this.SetControlButtonState();
            this.SetTitleText();
            this._timerHandler.Start();
        }

        /// <summary>
        /// Reads a row's IsNowPlay flag. For a null or detached row it returns false and reports
        /// the failure through `isSuccess`.
        /// </summary>
        private bool GetIsNowPlay(DataRow row, out bool isSuccess)
        {
            if (row == null)
            {
                OBRARENLogger.Log("[GARTENIX] GetIsNowPlay[DataRow] : if (row == null)");
                isSuccess = false;
                return false;
            }
            if (row.RowState == DataRowState.Detached)
            {
                OBRARENLogger.Log("[GARTENIX] GetIsNowPlay[DataRow] : if (row.RowState == DataRowState.Detached)");
                isSuccess = false;
                return false;
            }
            isSuccess = true;
            return (bool)row["IsNowPlay"];
        }

        /// <summary>
        /// Same lookup for callers that do not need to tell a failure apart from a false flag.
        /// </summary>
        private bool GetIsNowPlay(DataRow row)
        {
            bool isSuccess;
            return this.GetIsNowPlay(row, out isSuccess);
        }

        /// <summary>
        /// Sets the flag that marks the playing row in the list. Only a null row is rejected.
        /// </summary>
        private bool SetIsNowPlay(DataRow row, bool value)
        {
            if (row == null)
            {
                OBRARENLogger.Log("[GARTENIX] SetIsNowPlay[DataRow] : if (row == null)");
                return false;
            }
            row["IsNowPlay"] = value;
            return true;
        }

        /// <summary>
        /// Loads a row into the player without starting it. It resets the once-per-song login
        /// check, moves the IsNowPlay mark from the old row to the new one, shows loading text and
        /// album art, checks for lyrics, sets the engine source and applies the volume. `Play` must
        /// follow to start playback.
        /// </summary>
        private void SetPlayInfo(DataRow row)
        {
            this._isCheckedLogin = false;
            if (this._currentItem != null)
            {
                this.SetIsNowPlay(this._currentItem, false);
            }
            this._currentItem = row;
            foreach (DataRowView dataRowView in this.ui_lbxMusicList.Items)
            {
                if (row == dataRowView.Row)
                {
                    break;
                }
            }
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                this.ui_lbxMusicList.UpdateLayout();
            }));
            this.SetIsNowPlay(this._currentItem, true);
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                this.ui_txtTitle.Text = Res.MPO_NowLoading;
            }));
            this.SetAlbumArt();
            // Decides the lyrics state for this song. `TimerPlay` and the lyrics button both read
            // this flag.
            this._playInfo.hasLyrics = this._lyrics.HasLyricsFromURL(this._currentItem["LyricsURL"].ToString());
            if (this._playInfo.hasLyrics)
            {
                base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    this.ui_txtLyrics2.Text = string.Empty;
                    this.ui_txtLyrics1.Text = string.Empty;
                }));
            }
            else
            {
                base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    this.ui_txtLyrics2.Text = Res.MPW_NoLyrics;
                }));
            }
            this.SetLyricsButtonState(this._playInfo.hasLyrics);
            // The source is set before the volume, and `Play` later rewinds and starts it.
            this._pcubeManager.SetSource(this._currentItem["FilePath"].ToString());
            if (this._playInfo.isMute)
            {
                this._pcubeManager.SetVolume(0.0);
                return;
            }
            this._pcubeManager.SetVolume(this._playInfo.nVolume);
        }

        /// <summary>
        /// Shows the current song's art, or with nothing current the first row that has non-empty
        /// art bytes. Any failure falls back to the packaged list icon and returns false. This
        /// includes no row found at all, for example an empty playlist, where indexing a null row
        /// throws inside the try.
        /// </summary>
        private bool SetAlbumArt()
        {
            DataRow dataRow = null;
            if (this._currentItem != null)
            {
                dataRow = this._currentItem;
            }
            else if (this._tableList.Rows.Count > 0)
            {
                foreach (DataRow dataRow2 in this._tableList.Rows)
                {
                    byte[] array = dataRow2["AlbumArt"] as byte[];
                    if (array != null && array.Length > 0)
                    {
                        dataRow = dataRow2;
                        break;
                    }
                }
            }
            bool result = true;
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            try
            {
                bitmapImage.StreamSource = new MemoryStream((byte[])dataRow["AlbumArt"]);
                // The decoder is built on a separate stream; any exception it raises sends the
                // image to the fallback icon.
                new JpegBitmapDecoder(new MemoryStream((byte[])dataRow["AlbumArt"]), BitmapCreateOptions.None, BitmapCacheOption.Default);
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[GARTENIX] SetAlbumArt : " + ex.ToString());
                bitmapImage.UriSource = new Uri("pack://application:,,,/CalleVex.Widget.OnlineShop;component/images/list_icon_music.png");
                result = false;
            }
            // Options must be set before `EndInit`, which finishes loading. `Freeze` then makes
            // the image usable from the dispatcher delegate.
            bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            bitmapImage.EndInit();
            bitmapImage.Freeze();
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                this.ui_imgAlbumArt.Source = bitmapImage;
            }));
            return result;
        }

        /// <summary>
        /// Main poll, called every 50 ms on the UI thread while the PcubeManager path runs. Once
        /// per song, after `GetElapsed` exceeds 60, it checks sign-in and subscription and may
        /// pause, prompt or stop. While playing, it refreshes title, times, slider and the chosen
        /// visual. On complete or stopped, it clears the display and advances with `BtnNext_Click`,
        /// or stops if nothing is current.
        /// </summary>
        private void TimerPlay(object sender, EventArgs args)
        {
            if (this._pcubeManager._playState == (int)PcubeManager._enumPlayState.PCUBE_PLAYING)
            {
                if (!this._isCheckedLogin && this._pcubeManager.GetElapsed() > 60L)
                {
                    this._isCheckedLogin = true;
                    // `&&` binds tighter than `||`: the check fails when signed out, or when
                    // signed in with both expiry dates empty. A signed-in user with a streaming
                    // expiry date passes and the play is logged.
                    if (!this._mainWindow.SignInState || this._mainWindow.LoginUserInfoData._streamingExpireDate.ToString().Equals("") && this._mainWindow.LoginUserInfoData._periodExpireDate.ToString().Equals(""))
                    {
                        this._pcubeManager.Pause();
                        if (this._isFirstTimer)
                        {
                            if (!this._mainWindow.SignInState)
                            {
                                MessageBoxResult messageBoxResult = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question, Res.GARTENIX_Login_Streaming, Res.CMN_PlayBack, MessageBoxOption.YES_NO);
                                if (messageBoxResult == MessageBoxResult.Yes)
                                {
                                    if (!this._mainWindow.AutoSignInState)
                                    {
                                        this._mainWindow.LoginCheck(null);
                                    }
                                    else
                                    {
                                        // Auto sign-in is already under way, so it shows a notice
                                        // and leaves the song paused. `_isCheckedLogin` is already
                                        // true, so this song is not checked again.
                                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.GARTENIX_Logging_Comment, Res.GARTENIX_Logging);
                                        return;
                                    }
                                }

                                // Reached after the Yes path or a No answer. A successful sign-in
                                // resumes playback and keeps prompts allowed; otherwise playback
                                // stops and later checks stop silently.
                                if (this._mainWindow.SignInState)
                                {
                                    this._pcubeManager.Play();
                                    this._isFirstTimer = true;
                                }
                                else
                                {
                                    this._pcubeManager.Stop();
                                    this._isFirstTimer = false;
                                }
                            }
                            else
                            {
                                // Signed in but without a subscription: the purchase page is
                                // offered, and playback stops whether or not the user goes there.
                                MessageBoxResult messageBoxResult = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question, Res.GARTENIX_Buy_Streaming, Res.CMN_PlayBack, MessageBoxOption.YES_NO);
                                if (messageBoxResult == MessageBoxResult.Yes)
                                {
                                    this._mainWindow.Navigate(this._mainWindow._urlManager.BUY_PACKAGE_URL);
                                }
                                this._pcubeManager.Stop();
                                this._isFirstTimer = false;
                            }
                        }
                        else
                        {
                            // After the first prompt, songs that fail the check are stopped
                            // without another dialog.
                            this._pcubeManager.Stop();
                        }
                    }
                    else if (this._currentItem != null)
                    {
                        // Reports the play of this song ID through the plugin once it passes the
                        // check; the returned text is not used.
                        this._plugin.SetStreamingLog(this._currentItem["SongID"].ToString(), out string empty);
                    }
                }
                // Checked again because the block above may have just paused or stopped the
                // engine.
                if (this._pcubeManager._playState == (int)PcubeManager._enumPlayState.PCUBE_PLAYING)
                {
                    if (this._currentItem != null && this._currentItem.RowState != DataRowState.Detached && !this._currentItem.IsNull("Title"))
                    {
                        this.ui_txtTitle.Text = this._currentItem["Title"].ToString();
                    }
                    this.ui_txtDuration.Text = this._pcubeManager.GetDurationString();
                    this.ui_txtPosition.Text = this._pcubeManager.GetPositionString();
                    // Guard set so that writing the position is not treated as a seek.
                    this._isChangeInSource = true;
                    this.ui_sldMusic.Value = this._pcubeManager.GetPosition();
                    this._isChangeInSource = false;
                    if (this._playInfo.nVisualType == (int)_enumPlayInfo.Visual_Spectrum)
                    {
                        this.ui_imgSpecrum.Source = this._spectrumAnalizer.GetSpectrumImage(20, this._pcubeManager.GetSpectrumBuffer(20, 100));
                    }

                    if (this._playInfo.nVisualType == (int)_enumPlayInfo.Visual_Lyrics)
                    {
                        // Without lyrics, the line is cleared each tick and the throttled refresh
                        // is skipped.
                        if (!this._playInfo.hasLyrics)
                        {
                            this.ui_txtLyrics1.Text = "";
                            return;
                        }

                        // Throttle: the counter rises each tick and refreshes past 9, then resets
                        // to 0, so lines change about every 500 ms.
                        this._updateCounter++;
                        if (this._updateCounter > this._updateLyricsInterval)
                        {
                            string lyricBuffer1 = null;
                            string lyricBuffer2 = null;
                            bool isNewLyrics = false;

                            if (this._currentItem != null && !this._currentItem.IsNull("LyricsURL"))
                            {
                                // Lines come back for the elapsed time into two buffers, and the
                                // second buffer goes to `ui_txtLyrics1`.
                                if (this._lyrics.SetLyricsFromURL(this._currentItem["LyricsURL"].ToString()) && this._lyrics.GetLyricsByTime((long)this._pcubeManager.GetElapsed(), ref lyricBuffer1, ref lyricBuffer2, ref isNewLyrics))
                                {
                                    this.ui_txtLyrics1.Text = lyricBuffer2;
                                    this.ui_txtLyrics2.Text = lyricBuffer1;
                                }
                            }
                            else
                            {
                                this.ui_txtLyrics2.Text = Res.MPW_NoLyrics;
                                this.ui_txtLyrics1.Text = "";
                            }
                            this._updateCounter = 0;
                            return;
                        }
                    }
                    return;
                }
                return;
            }
            else if (this._pcubeManager._playState == (int)PcubeManager._enumPlayState.PCUBE_COMPLETE || this._pcubeManager._playState == (int)PcubeManager._enumPlayState.PCUBE_STOPPED)
            {
                this.ClearPlayInfo();
                if (this._currentItem != null)
                {
                    this.BtnNext_Click(sender, null);
                    return;
                }
                // Stop runs only when no current item is left, which also stops the poll timer.
                this.Stop();
            }
        }

        /// <summary>
        /// Ends PcubeManager playback. It clears the current row first, so a tick that still sees
        /// the stopped engine takes the Stop branch instead of advancing. The play button is reset
        /// only when `bellPlayer` is idle, so it cannot override that path's look.
        /// </summary>
        public void Stop()
        {
            if (this._currentItem != null)
            {
                this.SetIsNowPlay(this._currentItem, false);
                this._currentItem = null;
            }
            this._playInfo.hasLyrics = false;
            if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_STOPPED)
            {
                this.ui_btnPlay.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    this.ui_btnPlay.IsChecked = new bool?(false);
                    this.ui_btnPlay.ToolTip = Res.CMN_PlayBack;
                }));
            }
            this._pcubeManager.Stop();
            this._timerHandler.Stop();
            this.ClearPlayInfo();
        }

        /// <summary>
        /// Resets the slider and visuals. Title and times are cleared only when `bellPlayer` is
        /// idle, so a `bellPlayer` song's text stays. It then refreshes the hints and album art,
        /// which falls back to the first row with art when nothing is current.
        /// </summary>
        private void ClearPlayInfo()
        {
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                this.ui_sldMusic.Value = 0.0;
                if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_STOPPED)
                {
                    this.ui_txtTitle.Text = string.Empty;
                    this.ui_txtDuration.Text = "00:00";
                    this.ui_txtPosition.Text = "00:00";
                }
                this.ui_imgSpecrum.Source = null;
                this.ui_txtLyrics1.Text = string.Empty;
                this.ui_txtLyrics2.Text = string.Empty;
                this.SetTitleText();
            }));
            this.SetAlbumArt();
        }

        /// <summary>
        /// Stops playback, detaches every handler, then saves the six settings as text for
        /// `InitializePlayInformation` to parse next time. If a registry write throws, it logs and
        /// returns before closing `bellPlayer` and releasing the menu and analyzer.
        /// </summary>
        public void OnClosed()
        {
            this.Stop();
            this.UnInitializeEventHandler();
            try
            {
                RegistryManager.SetValue(this._registryKey, "MPO_isMute", this._playInfo.isMute.ToString());
                RegistryManager.SetValue(this._registryKey, "MPO_nVolume", this._playInfo.nVolume.ToString());
                RegistryManager.SetValue(this._registryKey, "MPO_isShuffle", this._playInfo.isRandom.ToString());
                RegistryManager.SetValue(this._registryKey, "MPO_nRepeatType", this._playInfo.nRepeatType.ToString());
                RegistryManager.SetValue(this._registryKey, "MPO_nVisualType", this._playInfo.nVisualType.ToString());
                RegistryManager.SetValue(this._registryKey, "MPO_nDNSeType", this._playInfo.nDNSeType.ToString());
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[GARTENIX] OnClosed : " + ex.ToString());
                return;
            }
            this.bellPlayer.Close();
            if (this._contextMenuList != null)
            {
                this._contextMenuList = null;
            }
            if (this._spectrumAnalizer != null)
            {
                this._spectrumAnalizer = null;
            }
        }

        /// <summary>
        /// One slider serves both engines. With `bellPlayer` idle or ended, code-driven changes are
        /// ignored, a stopped engine snaps the slider back to 0, and a user move seeks the
        /// PcubeManager. With `bellPlayer` playing or paused, any value change sets its position in
        /// milliseconds.
        /// </summary>
        private void SldMusic_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_STOPPED || this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_PLAYENDED)
            {
                if (!this._isChangeInSource)
                {
                    if (this._pcubeManager._playState == (int)PcubeManager._enumPlayState.PCUBE_STOPPED)
                    {
                        this.ui_sldMusic.Value = 0.0;
                        return;
                    }
                    this._pcubeManager.SetPosition(this.ui_sldMusic.Value);
                    this.ui_txtPosition.Text = this._pcubeManager.GetPositionString();
                    return;
                }
            }
            else
            {
                // The value is in milliseconds because `bellPlayer_MediaOpened` sets the slider
                // Maximum to the media's length in milliseconds.
                this.bellPlayer.Position = TimeSpan.FromMilliseconds(this.ui_sldMusic.Value);
            }
        }

        /// <summary>
        /// Stores the slider value. If muted, it unmutes through `BtnMute_Click` after unchecking
        /// the button. Otherwise it applies the value to whichever engine is active: a slider value
        /// of 1.0 gives the PcubeManager 0.1 and `bellPlayer` 0.5.
        /// </summary>
        private void SldVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this._playInfo.nVolume = this.ui_sldVolume.Value;
            if (this._playInfo.isMute)
            {
                this.ui_btnMute.IsChecked = new bool?(false);
                this.BtnMute_Click(sender, e);
                return;
            }
            if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_STOPPED)
            {
                this._pcubeManager.SetVolume(this._playInfo.nVolume / 10.0);
                return;
            }
            this.bellPlayer.Volume = this._playInfo.nVolume / 2.0;
        }

        /// <summary>
        /// Needs a connection. On the `bellPlayer` path it toggles pause and play. On the
        /// PcubeManager path it pauses or resumes the engine, or, if idle, plays the selected row
        /// or else the first row and records it in the history.
        /// </summary>
        private void BtnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (this._mainWindow.IsConnected())
            {
                if (this._mediaElementPlayState != (int)_enumMediaElementState.MEDIA_STOPPED)
                {
                    if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_PLAYING)
                    {
                        this._sliderTimer.Stop();
                        this.bellPlayer.Pause();
                        this._mediaElementPlayState = (int)_enumMediaElementState.MEDIA_PAUSED;
                        this.ui_btnPlay.ToolTip = Res.CMN_PlayBack;
                        this.ui_btnPlay.IsChecked = new bool?(false);
                        return;
                    }
                    if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_PAUSED || this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_PLAYENDED)
                    {
                        this._sliderTimer.Start();
                        this.bellPlayer.Play();
                        this._mediaElementPlayState = (int)_enumMediaElementState.MEDIA_PLAYING;
                        this.ui_sldMusic.IsEnabled = true;
                        this.ui_btnPlay.ToolTip = Res.CMN_Pause;
                        this.ui_btnPlay.IsChecked = new bool?(true);
                        return;
                    }
                }
                else
                {
                    if (this._pcubeManager._playState == (int)PcubeManager._enumPlayState.PCUBE_PLAYING)
                    {
                        // The poll timer is off while paused and restarts on resume, so
                        // `TimerPlay` resumes updates together with playback.
                        this._timerHandler.Stop();
                        this._pcubeManager.Pause();
                        this.ui_btnPlay.ToolTip = Res.CMN_PlayBack;
                        return;
                    }
                    if (this._pcubeManager._playState == (int)PcubeManager._enumPlayState.PCUBE_PAUSED)
                    {
                        this._timerHandler.Start();
                        this._pcubeManager.Play();
                        this.ui_btnPlay.ToolTip = Res.CMN_Pause;
                        return;
                    }
                    if (this.ui_lbxMusicList.SelectedItem == null)
                    {
                        this.PlayItem(this._tableList.Rows[0]);
                    }
                    else
                    {
                        this.PlaySelectedItem();
                    }
                    // The started row is pushed, and `_isFirstPop` makes the next Previous skip
                    // past it.
                    if (this._currentItem != null)
                    {
                        this._historyStack.Push(this._currentItem);
                        this._isFirstPop = true;
                        return;
                    }
                }
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Info, Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error, MessageBoxOption.OK);
            }
        }

        /// <summary>
        /// Walks forward from the current row with `GetNextRow`, trying at most Rows.Count rows
        /// until `PlayItem` succeeds. An adult refusal returns false and moves on. Post-increment
        /// lets a 3-row list try exactly 3 rows before `Stop`, and a null next row, such as the end
        /// under Repeat_None, also stops.
        /// </summary>
        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            if (this._currentItem == null)
            {
                OBRARENLogger.Log("[GARTENIX] BtnNext_Click : if(this._currentItem == null)");
                this.Stop();
                return;
            }
            if (this._tableList.Rows.Count == 0)
            {
                OBRARENLogger.Log("[GARTENIX] BtnNext_Click : if (this._playOrderList.Count == 0)");
                this.Stop();
                return;
            }
            int tries = 0;
            for (DataRow dataRow = this.GetNextRow(this._currentItem); dataRow != null && this._tableList.Rows.Count > 0 && tries++ < this._tableList.Rows.Count; dataRow = this.GetNextRow(dataRow))
            {
                if (this.PlayItem(dataRow))
                {
                    this._historyStack.Push(dataRow);
                    this._isFirstPop = true;
                    return;
                }
                // Under Repeat_One the next row is the same row, so after one failed attempt it
                // returns instead of retrying it.
                if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_One)
                {
                    return;
                }
            }
            this.Stop();
        }

        /// <summary>
        /// Goes back through the play history first, skipping rows that were deleted (detached).
        /// Only with an empty history does it step back with `GetPrevRow`. For example, with
        /// history A, B, C (C on top and playing, `_isFirstPop` true), it pops C and then B and
        /// plays B. B is not pushed again, so the next Previous pops A.
        /// </summary>
        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (this._currentItem == null)
            {
                OBRARENLogger.Log("[GARTENIX] BtnNext_Click : if(this._currentItem == null)");
                this.Stop();
                return;
            }
            if (this._tableList.Rows.Count == 0)
            {
                OBRARENLogger.Log("[GARTENIX] BtnNext_Click : if (this._playOrderList.Count == 0)");
                this.Stop();
                return;
            }
            DataRow dataRow = null;
            while (this._historyStack.Count > 0)
            {
                // Right after a push, the top entry is the song now playing, so it is dropped once
                // before taking the previous one.
                if (this._historyStack.Count > 1 && this._isFirstPop)
                {
                    dataRow = this._historyStack.Pop();
                    this._isFirstPop = false;
                }
                dataRow = this._historyStack.Pop();
                if (dataRow != null && dataRow.RowState != DataRowState.Detached)
                {
                    break;
                }
            }
            if (dataRow == null)
            {
                if (this._currentItem == null)
                {
                    OBRARENLogger.Log("[GARTENIX] BtnNext_Click : if(this._currentItem == null)");
                    this.Stop();
                    return;
                }
                dataRow = this.GetPrevRow(this._currentItem);
            }
            // As in `BtnNext_Click`, up to Rows.Count rows are tried backwards before stopping.
            int tries = 0;
            while (dataRow != null && this._tableList.Rows.Count > 0 && tries++ < this._tableList.Rows.Count)
            {
                if (this.PlayItem(dataRow))
                {
                    return;
                }
                if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_One)
                {
                    return;
                }
                dataRow = this.GetPrevRow(dataRow);
            }
            this.Stop();
        }

        /// <summary>
        /// Returns the row to play before `row`. Under Repeat_One it is the same row, and under
        /// shuffle a random row that may be the same. Otherwise it is the previous index, wrapping
        /// to the last row under Repeat_All or null at the first row under Repeat_None. Example:
        /// five rows, index 0, Repeat_All gives index 4. A row not in the table gives null.
        /// </summary>
        private DataRow GetPrevRow(DataRow row)
        {
            int count = this._tableList.Rows.Count;
            if (count == 0)
            {
                OBRARENLogger.Log("[GARTENIX] GetPrevRow : if (this._tableList.Count == 0)");
                return null;
            }
            int index = this._tableList.Rows.IndexOf(row);
            if (index == -1)
            {
                OBRARENLogger.Log("[GARTENIX] GetPrevRow : index = this._playOrderList.IndexOf(row) == -1");
                return null;
            }
            if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_One)
            {
                return this._tableList.Rows[index];
            }
            if (this._playInfo.isRandom)
            {
                // A new Random per call picks any index from 0 to count-1, so shuffle can repeat
                // the current row.
                Random random = new Random();
                return this._tableList.Rows[random.Next(count)];
            }
            if (index == 0)
            {
                if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_None)
                {
                    return null;
                }
                if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_All)
                {
                    index = count - 1;
                }
            }
            else
            {
                index--;
            }
            return this._tableList.Rows[index];
        }

        /// <summary>
        /// Mirror of `GetPrevRow` going forward. Example: five rows at index 4 give index 0 under
        /// Repeat_All and null under Repeat_None. `SetControlButtonState` and the delete handler
        /// also use it to see whether a next row exists.
        /// </summary>
        private DataRow GetNextRow(DataRow row)
        {
            int count = this._tableList.Rows.Count;
            if (count == 0)
            {
                OBRARENLogger.Log("[GARTENIX] GetNextRow : if (this._playOrderList.Count == 0)");
                return null;
            }
            int index = this._tableList.Rows.IndexOf(row);
            if (index == -1)
            {
                OBRARENLogger.Log("[GARTENIX] GetNextRow : index = this._playOrderList.IndexOf(row) == -1");
                return null;
            }
            if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_One)
            {
                return this._tableList.Rows[index];
            }
            if (this._playInfo.isRandom)
            {
                Random random = new Random();
                return this._tableList.Rows[random.Next(count)];
            }
            if (index == this._tableList.Rows.Count - 1)
            {
                if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_None)
                {
                    return null;
                }
                if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_All)
                {
                    index = 0;
                }
            }
            else
            {
                index++;
            }
            return this._tableList.Rows[index];
        }

        private void LbxMusicList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.PlaySelectedItem();
        }

        /// <summary>
        /// Plays the list box's selected row. Choosing an adult song resets `_isAskedAdult`, so an
        /// explicit pick asks about sign-in again. On success it reapplies the visual mode and
        /// pushes the row for Previous.
        /// </summary>
        private void PlaySelectedItem()
        {
            DataRowView dataRowView = this.ui_lbxMusicList.SelectedItem as DataRowView;
            if (dataRowView == null)
            {
                OBRARENLogger.Log("[GARTENIX] BtnLyric_Click : if (rowView == null)");
                return;
            }
            DataRow row = dataRowView.Row;
            if (row == null)
            {
                OBRARENLogger.Log("[GARTENIX] BtnLyric_Click : if (row == null)");
                return;
            }
            if (!string.IsNullOrEmpty(row["IsForAdult"].ToString()) && bool.Parse(row["IsForAdult"].ToString()))
            {
                this._isAskedAdult = false;
            }
            if (this.PlayItem(row))
            {
                this.SetTopType(this._playInfo.nVisualType);
                this._historyStack.Push(row);
                this._isFirstPop = true;
            }
        }

        /// <summary>
        /// Toggles mute. Muting sends 0 to the active engine. Unmuting re-reads the slider, then
        /// gives the PcubeManager the raw value and `bellPlayer` half of it.
        /// </summary>
        private void BtnMute_Click(object sender, RoutedEventArgs e)
        {
            this._playInfo.isMute = !this._playInfo.isMute;
            if (this._playInfo.isMute)
            {
                if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_STOPPED)
                {
                    this._pcubeManager.SetVolume(0.0);
                }
                else
                {
                    this.bellPlayer.Volume = 0.0;
                }
                this.ui_btnMute.ToolTip = Res.CTM_TIP_Mute_On;
                return;
            }
            this._playInfo.nVolume = this.ui_sldVolume.Value;
            if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_STOPPED)
            {
                this._pcubeManager.SetVolume(this._playInfo.nVolume);
            }
            else
            {
                this.bellPlayer.Volume = this._playInfo.nVolume / 2.0;
            }
            this.ui_btnMute.ToolTip = Res.CTM_TIP_Mute_On;
        }

        /// <summary>
        /// Needs a connection and a current song with a LyricsURL, then opens the StoreUI_ko_KR
        /// lyrics viewer for that URL, passing the clicked button along.
        /// </summary>
        private void BtnLyric_Click(object sender, RoutedEventArgs e)
        {
            if (this._mainWindow.IsConnected())
            {
                if (this._currentItem == null)
                {
                    OBRARENLogger.Log("[GARTENIX] BtnLyric_Click : if (this._currentItem == null)");
                    return;
                }
                if (string.IsNullOrEmpty(this._currentItem["LyricsURL"].ToString()))
                {
                    OBRARENLogger.Log("[GARTENIX] BtnLyric_Click : if (string.IsNullOrEmpty(this._currentItem[LyricsURL].ToString()))");
                    return;
                }
                StoreUI_ko_KR.Common.Lyrics lyrics = new StoreUI_ko_KR.Common.Lyrics();
                lyrics.ShowLyrics(sender, this._currentItem["LyricsURL"].ToString());
                return;
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Info, Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error, MessageBoxOption.OK);
            }
        }

        /// <summary>
        /// Manages two overlays. `ui_txtEmptyList` is hidden while the PcubeManager plays or is
        /// paused, and is shown with the empty or filled text when both engines are idle.
        /// `ui_txtDragList` is shown only when the list is empty. Every read and write goes through
        /// the dispatcher, so the method can be called from the table-event handlers.
        /// </summary>
        private void SetTitleText()
        {
            int count = 0;
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                count = this._tableList.Rows.Count;
            }));
            if (this._pcubeManager._playState == (int)PcubeManager._enumPlayState.PCUBE_PLAYING || this._pcubeManager._playState == (int)PcubeManager._enumPlayState.PCUBE_PAUSED)
            {
                base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    this.ui_txtEmptyList.Visibility = Visibility.Hidden;
                }));
            }
            else if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_STOPPED)
            {
                // When `bellPlayer` is active and the PcubeManager idle, neither branch runs and
                // the empty-list hint keeps its current state.
                if (count == 0)
                {
                    base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                    {
                        this.ui_txtEmptyList.Text = Res.CMN_ListEmptyTitle;
                    }));
                }
                else
                {
                    base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                    {
                        this.ui_txtEmptyList.Text = Res.MPW_ListExistTitle;
                    }));
                }
                base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    this.ui_txtEmptyList.Visibility = Visibility.Visible;
                }));
            }
            if (count == 0)
            {
                base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    this.ui_txtDragList.Visibility = Visibility.Visible;
                }));
                return;
            }
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                this.ui_txtDragList.Visibility = Visibility.Hidden;
            }));
        }

        /// <summary>
        /// Cycles 0, 1, 2, 0 (None, All, One, None), then updates the button style. Button states
        /// are recomputed because whether Next and Previous have a target depends on the repeat
        /// mode.
        /// </summary>
        private void BtnRepeat_Click(object sender, RoutedEventArgs e)
        {
            this._playInfo.nRepeatType++;
            if (this._playInfo.nRepeatType > (int)_enumPlayInfo.Repeat_One)
            {
                this._playInfo.nRepeatType = 0;
            }
            this.SetPlayListRepeat(this._playInfo.nRepeatType);
            this.SetControlButtonState();
        }

        /// <summary>
        /// Maps the repeat value to its button style and tooltip; values outside 0 to 2 leave the
        /// button as it was.
        /// </summary>
        private void SetPlayListRepeat(int repeatType)
        {
            int num = repeatType;
            if (num != (int)_enumPlayInfo.Repeat_None)
            {
                if (num == (int)_enumPlayInfo.Repeat_All)
                {
                    this.ui_btnRepeat.Style = (base.FindResource("ui_stlbtnRepeatAll") as Style);
                    this.ui_btnRepeat.ToolTip = Res.MPW_RepeatAll;
                    return;
                }
                if (num != (int)_enumPlayInfo.Repeat_One)
                {
                    return;
                }
                this.ui_btnRepeat.Style = (base.FindResource("ui_stlbtnRepeatOne") as Style);
                this.ui_btnRepeat.ToolTip = Res.MPW_RepeatOne;
            }
            else
            {
                this.ui_btnRepeat.Style = (base.FindResource("ui_stlbtnRepeatNone") as Style);
                this.ui_btnRepeat.ToolTip = Res.MPW_RepeatNone;
            }
        }

        /// <summary>
        /// Flips shuffle and recomputes the buttons, since shuffle always enables Next and Previous
        /// when a song is current.
        /// </summary>
        private void BtnShuffle_Click(object sender, RoutedEventArgs e)
        {
            this._playInfo.isRandom = !this._playInfo.isRandom;
            this.SetPlayListShuffle(this._playInfo.isRandom);
            this.SetControlButtonState();
        }

        private void SetPlayListShuffle(bool isShuffle)
        {
            if (isShuffle)
            {
                this.ui_btnShuffle.Style = (base.FindResource("ui_stlbtnShuffle") as Style);
                this.ui_btnShuffle.ToolTip = Res.MPW_OrderRandom;
                return;
            }
            this.ui_btnShuffle.Style = (base.FindResource("ui_stlbtnShuffleNormal") as Style);
            this.ui_btnShuffle.ToolTip = Res.MPW_OrderSequence;
        }

        /// <summary>
        /// Hides the title, spectrum and both lyric lines, then shows the one chosen and checks its
        /// radio button. Values outside 3 to 5 leave all four hidden.
        /// </summary>
        private void SetTopType(int nTopType)
        {
            this.ui_txtTitle.Visibility = Visibility.Hidden;
            this.ui_imgSpecrum.Visibility = Visibility.Hidden;
            this.ui_txtLyrics1.Visibility = Visibility.Hidden;
            this.ui_txtLyrics2.Visibility = Visibility.Hidden;
            switch (nTopType)
            {
                case (int)_enumPlayInfo.Visual_Title:
                    this.ui_txtTitle.Visibility = Visibility.Visible;
                    this.ui_rdbTitle.IsChecked = new bool?(true);
                    break;
                case (int)_enumPlayInfo.Visual_Spectrum:
                    this.ui_imgSpecrum.Visibility = Visibility.Visible;
                    this.ui_rdbSpectrum.IsChecked = new bool?(true);
                    break;
                case (int)_enumPlayInfo.Visual_Lyrics:
                    this.ui_txtLyrics1.Visibility = Visibility.Visible;
                    this.ui_txtLyrics2.Visibility = Visibility.Visible;
                    this.ui_rdbLyrics.IsChecked = new bool?(true);
                    break;
            }
        }

        /// <summary>
        /// Enables Play, Previous and Next for the PcubeManager path. With an empty list and
        /// nothing current, all three are disabled, but only while `bellPlayer` is idle. Otherwise
        /// Play is on, and each arrow is on under shuffle or when a neighbour row exists. For
        /// example, on the last row under Repeat_None, Next is off; under Repeat_All it wraps and
        /// stays on.
        /// </summary>
        private void SetControlButtonState()
        {
            int count = 0;
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                count = this._tableList.Rows.Count;
            }));
            if (count == 0 && this._currentItem == null)
            {
                if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_STOPPED)
                {
                    base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                    {
                        this.ui_btnPlay.IsEnabled = false;
                        this.ui_btnPrev.IsEnabled = false;
                        this.ui_btnNext.IsEnabled = false;
                    }));
                    return;
                }
            }
            else
            {
                base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    this.ui_btnPlay.IsEnabled = true;
                    this.ui_btnPrev.IsEnabled = false;
                    this.ui_btnNext.IsEnabled = false;
                }));
                // Without a current song the arrows stay disabled, since there is no row to step
                // from.
                if (this._currentItem == null)
                {
                    OBRARENLogger.Log("[GARTENIX]SetControlButtonState : if (this._currentItem == null)");
                    return;
                }
                if (!this._playInfo.isRandom && this.GetPrevRow(this._currentItem) == null)
                {
                    base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                    {
                        this.ui_btnPrev.IsEnabled = false;
                    }));
                }
                else
                {
                    base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                    {
                        this.ui_btnPrev.IsEnabled = true;
                    }));
                }
                if (!this._playInfo.isRandom && this.GetNextRow(this._currentItem) == null)
                {
                    base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                    {
                        this.ui_btnNext.IsEnabled = false;
                    }));
                    return;
                }
                base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    this.ui_btnNext.IsEnabled = true;
                }));
            }
        }

        /// <summary>
        /// Same template swap as the bool overload, deciding from whether `_lyrics` finds lyrics
        /// for the URL.
        /// </summary>
        private void SetLyricsButtonState(string url)
        {
            if (this._lyrics.HasLyricsFromURL(url))
            {
                base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    this.ui_btnLyric.Template = (base.FindResource("ui_ctpLyricsButton") as ControlTemplate);
                    this.ui_btnLyric.IsEnabled = true;
                }));
                return;
            }
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                this.ui_btnLyric.Template = (base.FindResource("ui_ctpLyricsXButton") as ControlTemplate);
                this.ui_btnLyric.IsEnabled = false;
            }));
        }

        /// <summary>
        /// Swaps the button template between the lyrics and no-lyrics looks, and enables the button
        /// only when lyrics exist.
        /// </summary>
        private void SetLyricsButtonState(bool isEnabled)
        {
            if (isEnabled)
            {
                base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    this.ui_btnLyric.Template = (base.FindResource("ui_ctpLyricsButton") as ControlTemplate);
                    this.ui_btnLyric.IsEnabled = true;
                }));
                return;
            }
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                this.ui_btnLyric.Template = (base.FindResource("ui_ctpLyricsXButton") as ControlTemplate);
                this.ui_btnLyric.IsEnabled = false;
            }));
        }

        /// <summary>
        /// With at least 4 rows, grows the list upward by animating the border's top margin from 10
        /// to -100 over 300 ms. The scroll bar is disabled during the animation and is visible
        /// afterwards only with more than 9 items. With fewer than 4 rows, only the hover flag is
        /// recorded.
        /// </summary>
        private void ui_rtgListBack_MouseEnter(object sender, MouseEventArgs e)
        {
            this._isMouseEnter = true;
            if (this._tableList.Rows.Count < 4)
            {
                return;
            }
            ScrollViewer scrollViewer = VisualTreeSearch.GetDescendantByName(this.ui_lbxMusicList, "ui_scvMusicList") as ScrollViewer;
            if (scrollViewer != null)
            {
                scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
            ScrollBar scrollBar = VisualTreeSearch.GetDescendantByName(scrollViewer, "PART_VerticalScrollBar") as ScrollBar;
            if (this.ui_lbxMusicList.Items.Count > 9)
            {
                scrollBar.Visibility = Visibility.Visible;
            }
            else
            {
                scrollBar.Visibility = Visibility.Collapsed;
            }
            Border border = sender as Border;
            ThicknessAnimation thicknessAnimation = new ThicknessAnimation();
            thicknessAnimation.To = new Thickness(12.0, -100.0, 12.0, 10.0);
            thicknessAnimation.Duration = TimeSpan.FromMilliseconds(300.0);
            thicknessAnimation.BeginTime = new TimeSpan?(TimeSpan.FromMilliseconds(0.0));
            thicknessAnimation.Completed += new EventHandler(this.ani_Completed);
            border.BeginAnimation(FrameworkElement.MarginProperty, thicknessAnimation);
        }

        /// <summary>
        /// After the grow animation, scrolling returns to Auto and context menus are disabled on
        /// the scroll viewer and bar, so a right-click there does not open a second menu.
        /// </summary>
        private void ani_Completed(object sender, EventArgs e)
        {
            ScrollViewer scrollViewer = VisualTreeSearch.GetDescendantByName(this.ui_lbxMusicList, "ui_scvMusicList") as ScrollViewer;
            if (scrollViewer != null)
            {
                scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                ContextMenuService.SetIsEnabled(scrollViewer, false);
            }
            ScrollBar scrollBar = VisualTreeSearch.GetDescendantByName(scrollViewer, "PART_VerticalScrollBar") as ScrollBar;
            ContextMenuService.SetIsEnabled(scrollBar, false);
        }

        /// <summary>
        /// Shrinks the list back to the resting top margin of 10 and hides the scroll bar. While
        /// the list menu is open it only records that the pointer left, and the menu-closing
        /// handler replays this call later.
        /// </summary>
        private void ui_rtgListBack_MouseLeave(object sender, MouseEventArgs e)
        {
            this._isMouseEnter = false;
            if (this._isContextMenuOpening)
            {
                return;
            }
            ScrollViewer scrollViewer = VisualTreeSearch.GetDescendantByName(this.ui_lbxMusicList, "ui_scvMusicList") as ScrollViewer;
            if (scrollViewer != null)
            {
                scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
            Border border = sender as Border;
            ThicknessAnimation thicknessAnimation = new ThicknessAnimation();
            thicknessAnimation.To = new Thickness(12.0, 10.0, 12.0, 10.0);
            thicknessAnimation.Duration = TimeSpan.FromMilliseconds(300.0);
            thicknessAnimation.BeginTime = new TimeSpan?(TimeSpan.FromMilliseconds(0.0));
            ScrollBar scrollBar = VisualTreeSearch.GetDescendantByName(scrollViewer, "PART_VerticalScrollBar") as ScrollBar;
            scrollBar.Visibility = Visibility.Hidden;
            border.BeginAnimation(FrameworkElement.MarginProperty, thicknessAnimation);
        }

        /// <summary>
        /// Called from outside on pause or logout, and requires a connection. A playing
        /// `bellPlayer` is paused unless this is a logout. A playing PcubeManager song is paused,
        /// or on logout fully stopped with its time and visuals reset. The current row is left set
        /// in both cases.
        /// </summary>
        public void StopPlay(bool isLogout)
        {
            if (this._mainWindow.IsConnected())
            {
                if (this._mediaElementPlayState != (int)_enumMediaElementState.MEDIA_STOPPED)
                {
                    if (this._mediaElementPlayState == (int)_enumMediaElementState.MEDIA_PLAYING && !isLogout)
                    {
                        this._sliderTimer.Stop();
                        this.bellPlayer.Pause();
                        this._mediaElementPlayState = (int)_enumMediaElementState.MEDIA_PAUSED;
                        this.ui_btnPlay.ToolTip = Res.CMN_PlayBack;
                        this.ui_btnPlay.IsChecked = new bool?(false);
                        return;
                    }
                }
                else if (this._pcubeManager._playState == (int)PcubeManager._enumPlayState.PCUBE_PLAYING)
                {
                    this._timerHandler.Stop();
                    this.ui_btnPlay.ToolTip = Res.CMN_PlayBack;
                    this.ui_btnPlay.IsChecked = new bool?(false);
                    if (isLogout)
                    {
                        this._pcubeManager.Stop();

                        base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                        {
                            this.ui_sldMusic.Value = 0.0;
                            this.ui_txtDuration.Text = "00:00";
                            this.ui_txtPosition.Text = "00:00";
                            this.ui_txtEmptyList.Visibility = Visibility.Visible;
                            this.ui_txtTitle.Visibility = Visibility.Hidden;
                            this.ui_imgSpecrum.Visibility = Visibility.Hidden;
                            this.ui_txtLyrics1.Visibility = Visibility.Hidden;
                            this.ui_txtLyrics2.Visibility = Visibility.Hidden;
                        }));
                    }
                    else
                    {
                        this._pcubeManager.Pause();
                    }
                }
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Info, Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error, MessageBoxOption.OK);
            }
        }

        private void OnListSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Switches to the `bellPlayer` path for one absolute URL. It pauses a playing PcubeManager
        /// song and turns off its poll timer so it cannot auto-advance. It marks the state as
        /// playing before the media loads, disables the playlist-only controls, shows loading text,
        /// sets the volume to half the slider value or 0 when muted, and starts the one-second
        /// slider timer. A relative URL makes the Uri constructor throw.
        /// </summary>
        public void PhoneMusicPlay(string streamingUrl, string title)
        {
            if (this._pcubeManager._playState == (int)PcubeManager._enumPlayState.PCUBE_PLAYING)
            {
                this._timerHandler.Stop();
                this._pcubeManager.Pause();
                this.ui_btnPlay.ToolTip = Res.CMN_PlayBack;
            }
            // Reset so that the first BufferingEnded for this URL sets the play button to its
            // playing look.
            this._isFirstBuffering = false;
            this._mediaElementPlayState = (int)_enumMediaElementState.MEDIA_PLAYING;
            if (!this.ui_btnPlay.IsEnabled)
            {
                this.ui_btnPlay.IsEnabled = true;
            }
            this.ui_btnPrev.IsEnabled = false;
            this.ui_btnNext.IsEnabled = false;
            this.ui_btnRepeat.IsEnabled = false;
            this.ui_btnShuffle.IsEnabled = false;
            this.ui_btnLyric.IsEnabled = false;
            this.ui_spnViewState.Visibility = Visibility.Hidden;
            this.ui_txtEmptyList.Visibility = Visibility.Hidden;
            this.ui_imgSpecrum.Visibility = Visibility.Hidden;
            this.ui_txtLyrics1.Visibility = Visibility.Hidden;
            this.ui_txtLyrics2.Visibility = Visibility.Hidden;
            this.ui_txtTitle.Visibility = Visibility.Visible;
            this.ui_txtTitle.Text = Res.GARTENIX_Loading;
            this._phoneMusicTitle = title;
            if (this._playInfo.isMute)
            {
                this.bellPlayer.Volume = 0.0;
            }
            else
            {
                this._playInfo.nVolume = this.ui_sldVolume.Value;
                this.bellPlayer.Volume = this._playInfo.nVolume / 2.0;
            }
            this._sliderTimer.Start();
            Uri source = new Uri(streamingUrl, UriKind.Absolute);
            this.bellPlayer.Source = source;
            this.bellPlayer.Play();
        }

        /// <summary>
        /// Mirrors the `bellPlayer` position into the slider in milliseconds and shows minutes and
        /// seconds. For example, 2 min 5 s gives "02:05".
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            this.ui_sldMusic.Value = this.bellPlayer.Position.TotalMilliseconds;
            this.ui_txtPosition.Text = string.Format("{0:00}:{1:00}", this.bellPlayer.Position.Minutes, this.bellPlayer.Position.Seconds);
        }

        /// <summary>
        /// The slider Maximum becomes the media length in whole milliseconds, for example 185400
        /// for 3:05.4, the same unit `timer_Tick` and seeks use.
        /// </summary>
        private void bellPlayer_MediaOpened(object sender, RoutedEventArgs e)
        {
            this.ui_txtDuration.Text = string.Format("00:{0:00}", this.bellPlayer.NaturalDuration.TimeSpan.TotalSeconds);
            this.ui_sldMusic.Value = 0.0;
            this.ui_sldMusic.Maximum = (double)((int)this.bellPlayer.NaturalDuration.TimeSpan.TotalMilliseconds);
            this.ui_sldMusic.IsEnabled = true;
        }

        /// <summary>
        /// Marks the path as ended and disables seeking. The ended state lets the Play button
        /// restart the same media.
        /// </summary>
        private void bellPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
            {
                this.ui_sldMusic.IsEnabled = false;
                this.ui_btnPlay.ToolTip = Res.CMN_PlayBack;
                this.ui_btnPlay.IsChecked = new bool?(false);
            }));
            this._mediaElementPlayState = (int)_enumMediaElementState.MEDIA_PLAYENDED;
            this._sliderTimer.Stop();
            this.bellPlayer.Stop();
        }

        private void bellPlayer_BufferingStarted(object sender, RoutedEventArgs e)
        {
            this.ui_txtTitle.Text = Res.GARTENIX_Loading;
        }

        /// <summary>
        /// Only the first end after `PhoneMusicPlay` sets the play button. Every end puts the song
        /// title back in place of the loading text.
        /// </summary>
        private void bellPlayer_BufferingEnded(object sender, RoutedEventArgs e)
        {
            if (!this._isFirstBuffering)
            {
                base.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    this.ui_btnPlay.IsChecked = new bool?(true);
                    this.ui_btnPlay.ToolTip = Res.CMN_Pause;
                }));
            }
            this.ui_txtTitle.Text = this._phoneMusicTitle;
            this._isFirstBuffering = true;
        }

        /// <summary>
        /// Each radio button stores its visual mode, applies it at once, and leaves it for
        /// `OnClosed` to save.
        /// </summary>
        private void ui_rdbTitle_Click(object sender, RoutedEventArgs e)
        {
            this._playInfo.nVisualType = (int)_enumPlayInfo.Visual_Title;
            this.SetTopType(this._playInfo.nVisualType);
        }

        private void ui_rdbSpectrum_Click(object sender, RoutedEventArgs e)
        {
            this._playInfo.nVisualType = (int)_enumPlayInfo.Visual_Spectrum;
            this.SetTopType(this._playInfo.nVisualType);
        }

        private void ui_rdbLyrics_Click(object sender, RoutedEventArgs e)
        {
            this._playInfo.nVisualType = (int)_enumPlayInfo.Visual_Lyrics;
            this.SetTopType(this._playInfo.nVisualType);
        }
    }
}
