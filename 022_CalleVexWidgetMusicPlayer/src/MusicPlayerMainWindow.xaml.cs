/*
 * Keeps the music player widget's controls in step with its saved settings, its song list and the
 * keyboard and mouse. InitializeUI fills in the sliders, fold state, mute, shuffle, repeat, title
 * and play order from _playInfo and registry data. InitializeEventHandler attaches the drop,
 * mouse, list, table and widget-event handlers, and UnInitializeEventHandler detaches them. Most
 * UI changes go through Dispatcher.Invoke, so these helpers can be called from threads other than
 * the UI thread. The shared _keyState field is set by mouse clicks: 0 after a click on the frame
 * and 1 after a click on the list. It decides whether the arrow keys and wheel change volume and
 * seek, or whether Enter and Delete act on the selected song.
 */
namespace CalleVex.Widget.MusicPlayer
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class MusicPlayerMainWindow : UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// 초기 프로그램을 실행하면 UI 구성요소를 세팅한다.
        /// </summary>
        private void InitializeUI()
        {
            // The seek slider is reset to 0 while _isChangeInSource is true, which marks the
            // change as coming from code. The flag is cleared right after, so later slider changes
            // are not marked this way.
            this._isChangeInSource = true;
            this.ui_sldMusic.Value = 0.0;
            this._isChangeInSource = false;

            // The slider is switched to its VOLUME control type before the saved volume from
            // _playInfo is assigned to it.
            this.ui_sldVolume.controlType = (int)CalleVex.UI.Controls.RatingSlider.ControlType.VOLUME;
            this.ui_sldVolume.Value = this._playInfo.nVolume;

            // The empty-list guide starts hidden and is raised to ZIndex 3 so it draws above
            // siblings with a lower ZIndex. SetTitleText shows it later if the table has no rows.
            this.ui_stkGuide.Visibility = Visibility.Hidden;
            Panel.SetZIndex(this.ui_stkGuide, 3);

            // The lyrics button starts in its disabled "X" template. SetLyricsButtonState(string)
            // turns it on only when lyrics are found for a file.
            this.ui_btnLyric.Template = this.FindResource("ui_ctpLyricsXButton") as ControlTemplate;
            this.ui_btnLyric.IsEnabled = false;

            // An empty Rect means the registry holds no saved rectangle for this widget. In that
            // case the folded height is used and _isNotRegister is set; otherwise the saved
            // rectangle's height is used.
            Rect rect = CalleVex.Common.Util.RegistryManager.GetWidgetRect("CalleVex.Widget.MusicPlayer.MusicPlayerWidget");

            if (rect.IsEmpty == true)
            {
                this._prevHeight = this._heightFold;
                this._isNotRegister = true;
            }
            else
            {
                this._prevHeight = rect.Height;
                this._isNotRegister = false;
            }

            // PrevHeight is then read under _registryKey, with 0 as the third argument, and parsed
            // as a double. That value becomes both _prevHeight and the starting iTmpCurrentHeight.
            // double.Parse throws a FormatException if the stored text is not a number.
            this._prevHeight = double.Parse((CalleVex.Common.Util.RegistryManager.GetDataEx(this._registryKey, "PrevHeight", 0)).ToString());
            this.iTmpCurrentHeight = this._prevHeight;

            // The fold state depends on exact equality with _heightFold. A saved height equal to
            // the folded height starts the widget folded with the fold toggle unchecked; any other
            // height starts it unfolded with the toggle checked. A checked toggle therefore means
            // unfolded.
            if (this._prevHeight == this._heightFold)
            {
                this.ui_btnFold.IsChecked = false;
                this._isFold = true;
            }
            else
            {
                this.ui_btnFold.IsChecked = true;
                this._isFold = false;
            }

            // The mute toggle's checked state is taken directly from _playInfo.isMute.
            this.ui_btnMute.IsChecked = this._playInfo.isMute;

            if (this._playInfo.isMute == true)
            {
                this.ui_btnMute.ToolTip = CalleVex.Common.Resources.Res.CTM_TIP_Mute_On;
            }
            else
            {
                this.ui_btnMute.ToolTip = CalleVex.Common.Resources.Res.CTM_TIP_Mute_On;
            }

            this.ui_sldVolume.Value = this._playInfo.nVolume;
            // Shuffle, repeat, preset, visual type and title are applied from _playInfo. The play
            // order is built last, after the lyrics button has been put in its disabled state.
            this.SetPlayListShuffle(this._playInfo.isRandom);
            this.SetPlayListRepeat((_enumPlayInfo)this._playInfo.nRepeatType);
            this.SetPreset();
            this.SetTopType(this._playInfo.nVisualType);
            this.SetTitleText();
            this.SetLyricsButtonState(false);
            this.MakePlayOrderList();

            // The key state starts at 0, so the arrow keys and wheel control volume and seek until
            // the list is clicked.
            this._keyState = 0;
        }

        /// <summary>
        /// 넘겨준 파일 패스 명에 해당하는 로우를 리스트에서 하이라이트 시킨다.
        /// </summary>
        /// <param name="filePath">파일 패스</param>
        /// <returns></returns>
        private bool SetSelectedItemByFilepath(string filePath)
        {
            // The current selection is cleared first, on the UI thread. If the path is then not
            // found, the list is left with nothing selected and false is returned.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                this.ui_dtgList.SelectedItem = null;
                this.ui_dtgList.SelectedItems.Clear();
            }));

            System.Data.DataRow row = null;
            // DataRowCollection.Find looks the row up by primary key, so _tableList must have a
            // primary key holding the file path; without a primary key Find throws
            // MissingPrimaryKeyException.
            row = this._tableList.Rows.Find(filePath);

            if (row == null)
            {
                CalleVex.Common.Util.OBRARENLogger.Log("[MPW] SetSelectedItemByFilepath : if (row == null)");
                return false;
            }                         

            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                // The row becomes SelectedItem, and then SelectedItems is checked for an entry
                // with the same FilePath cell. The row is added only if none is found, so it is
                // not listed twice.
                this.ui_dtgList.SelectedItem = row;

                bool isExist = false;
                foreach (System.Data.DataRow rowTemp in this.ui_dtgList.SelectedItems)
                {
                    if (rowTemp["FilePath"] == row["FilePath"])
                    {
                        isExist = true;
                        break;
                    }
                }
                if (isExist == false)
                {
                    this.ui_dtgList.SelectedItems.Add(row);
                }
            }));
            
            return true;
        }

        /// <summary>
        /// 넘겨준 파일 패스 명에 해당하는 로우를 리스트에서 하이라이트 시킨다.
        /// </summary>
        /// <param name="filePath">파일 패스</param>
        /// <returns></returns>
        private bool SetSelectedItemsByFilepath(string filePath)
        {
            // Unlike SetSelectedItemByFilepath, this keeps the existing selection and adds the row
            // to it. Calling it once per path builds up a multi-selection, and no duplicate check
            // is made.
            System.Data.DataRow row = null;
            row = this._tableList.Rows.Find(filePath);

            if (row == null)
            {
                CalleVex.Common.Util.OBRARENLogger.Log("[MPW] SetSelectedItemByFilepath : if (row == null)");
                return false;
            }

            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                this.ui_dtgList.SelectedItems.Add(row);
            }));            
            return true;
        }

        /// <summary>
        /// 폴드/언폴드에 따라 버튼을 바꾼다.
        /// </summary>
        private void SetFoldState()
        {
            // If any of the three recorded heights is still 0, the widget is treated as unfolded:
            // the toggle is checked and _isFold is cleared.
            if (this.iTmpCurrentHeight == 0 || this.iTmpCurrentMinHeight == 0 || this.iTmpCurrentMaxHeight == 0)
            {
                this.ui_btnFold.IsChecked = true;
                this._isFold = false;

                return;
            }

            // The frame counts as folded only when its ActualHeight exactly equals its MinHeight.
            if (this._mainSubFrame.ActualHeight == this._mainSubFrame.MinHeight)
            {
                this.ui_btnFold.IsChecked = false;
                this._isFold = true;
            }
            else
            {
                this.ui_btnFold.IsChecked = true;
                this._isFold = false;
            }
        }

        /// <summary>
        /// 위젯 높이를 필요한 상황에 늘려주기 위해 호출한다.
        /// </summary>
        private void SetWidgetHeight()
        {
            double widgetHeight = 0;
            double albumHeight = 0;
            double gridHeight = 0;
            int itemCount = 0;

            // The frame height and the item count are read on the UI thread into locals, and the
            // size is worked out on the calling thread.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                widgetHeight = this._mainSubFrame.Height;
                itemCount = this.ui_dtgList.Items.Count;
            }));           

            // The grid height allows one header row plus each item at 18 each, plus 35. For
            // example, 3 items give (3+1)*18+35 = 107 and 4 items give 125. From 5 items on, the
            // height is capped at 125.
            if (itemCount < 5)
            {
                gridHeight = (itemCount + 1) * 18 + 35;
            }
            else
            {
                gridHeight = 125;
            }

            // The frame is only ever grown, never shrunk. albumHeight stays 0 here, so with 3
            // items the frame is raised to _heightFold + 107 if it is currently shorter.
            if (widgetHeight < this._heightFold + gridHeight + albumHeight)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this._mainSubFrame.Height = this._heightFold + gridHeight + albumHeight;
                }));
            }
        }

        /// <summary>
        /// 리스트의 사이즈에 따라 "리스트가 비어있습니다."를 보여주거나 감춘다.
        /// </summary>
        private void SetTitleText()
        {
            int count = 0;

            // The row count is read on the UI thread so that the title and the guide both use the
            // same value.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                count = this._tableList.Rows.Count;
            }));         
            
            // The title text is replaced only when the player is stopped: an empty-list message
            // for 0 rows and a list-present message otherwise. While a song plays or is paused,
            // the title is left as it is.
            if (this._musicPlayManager._playState == (int)CalleVex.Media.Play.BassManager._enumPlayState.Stop)
            {
                if (count == 0)
                {
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                    {
                        this.ui_txtTitle.Text = CalleVex.Common.Resources.Res.CMN_ListEmptyTitle;
                    }));
                }
                else
                {
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                    {
                        this.ui_txtTitle.Text = CalleVex.Common.Resources.Res.MPW_ListExistTitle;
                    }));
                }
            }

            // The guide's visibility depends only on the row count, whatever the play state.
            if (count == 0)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_stkGuide.Visibility = System.Windows.Visibility.Visible;
                }));
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_stkGuide.Visibility = System.Windows.Visibility.Hidden;
                }));
            }
        }

        /// <summary>
        /// 가사 유무에 따라 가사 버튼을 비활성화 시킨다.
        /// </summary>
        private void SetLyricsButtonState(string filepath)
        {
            // HasLyrics is called inside the UI-thread invoke. The template and IsEnabled are
            // always changed together, so the button's look matches whether it can be clicked.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                if (this._lyrics.HasLyrics(filepath))
                {
                    this.ui_btnLyric.Template = this.FindResource("ui_ctpLyricsButton") as ControlTemplate;
                    this.ui_btnLyric.IsEnabled = true;
                }
                else
                {
                    this.ui_btnLyric.Template = this.FindResource("ui_ctpLyricsXButton") as ControlTemplate;
                    this.ui_btnLyric.IsEnabled = false;
                }
            }));           
        }

        /// <summary>
        /// 가사 유무에 따라 가사 버튼을 비활성화 시킨다.
        /// </summary>
        private void SetLyricsButtonState(bool isEnabled)
        {
            // This gives the same two button states without a lyrics lookup. InitializeUI calls it
            // with false so the button starts disabled.
            if (isEnabled == true)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_btnLyric.Template = this.FindResource("ui_ctpLyricsButton") as ControlTemplate;
                    this.ui_btnLyric.IsEnabled = true;
                }));               
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_btnLyric.Template = this.FindResource("ui_ctpLyricsXButton") as ControlTemplate;
                    this.ui_btnLyric.IsEnabled = false;
                }));                
            }
        }

        /// <summary>
        /// 이전곡, 다음곡 버튼을 곡 리스트에 따라 비활성화 시킨다.
        /// </summary>
        private void SetControlButtonState()
        {
            // Passing null makes the overload base Prev and Next on _currentItem.
            this.SetControlButtonState(null);
        }

        /// <summary>
        /// 이전곡, 다음곡 버튼을 곡 리스트에 따라 비활성화 시킨다.
        /// </summary>
        private void SetControlButtonState(MusicItem newRow)
        {
            // With nothing playable and no current item, all three buttons are disabled and
            // nothing more is checked.
            if (this.GetPlayableCount() == 0 && this._currentItem == null)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_btnPlay.IsEnabled = false;
                    this.ui_btnPrev.IsEnabled = false;
                    this.ui_btnNext.IsEnabled = false;
                }));                

                return;                            
            }
            else
            {
                // Otherwise Play is enabled, and Prev and Next are reset to disabled. Below, each
                // is turned back on only if a neighbour exists.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_btnPlay.IsEnabled = true;
                    this.ui_btnPrev.IsEnabled = false;
                    this.ui_btnNext.IsEnabled = false;
                }));                
            }

            MusicItem row = null;

            // A row passed in takes precedence over _currentItem. If neither exists, Prev and Next
            // stay disabled.
            if (newRow != null)
            {
                row = newRow;
            }
            else if (this._currentItem != null)
            {
                row = this._currentItem;
            }
            else
            {
                return;
            }

            if (row == null)
            {
                CalleVex.Common.Util.OBRARENLogger.Log("[MPW]SetControlButtonState : row is null... ");
                return;
            }

            // GetPrevRow and GetNextRow are checked separately, so at one end of the order only
            // one of the two buttons can be enabled.
            if (this.GetPrevRow(row) == null)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_btnPrev.IsEnabled = false;
                }));               
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_btnPrev.IsEnabled = true;
                }));               
            }

            if (this.GetNextRow(row) == null)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_btnNext.IsEnabled = false;
                }));                
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_btnNext.IsEnabled = true;
                }));               
            }
        }  

        /// <summary>
        /// 이벤트 핸들러들을 초기화 한다.
        /// </summary>
        private void InitializeEventHandler()
        {
            // 전역에서 사용되어질 이벤트 핸들러들을 초기화 시켜준다.
            this._listItems = this.ui_dtgList.Items;
            // The SelectedItems collection is kept as INotifyCollectionChanged so that the same
            // instance can be unsubscribed in UnInitializeEventHandler.
            this._listSelectedItems = this.ui_dtgList.SelectedItems as System.Collections.Specialized.INotifyCollectionChanged;
            // WPF raises Drop only on elements with AllowDrop set. The time, control and list
            // grids all feed OnDrop_Widget.
            this.ui_grdTime.AllowDrop = true;
            this.ui_grdControl.AllowDrop = true;
            this.ui_grdList.AllowDrop = true;

            this.ui_grdTime.Drop += this.OnDrop_Widget;
            this.ui_grdControl.Drop += this.OnDrop_Widget;
            this.ui_grdList.Drop += this.OnDrop_Widget;

            // The right-button handler is attached to the whole control, while the time and
            // control grids also get their own right-button-up handlers.
            this.PreviewMouseRightButtonDown += this.DtgList_PreviewMouseRightButtonDown;
            this.ui_grdTime.PreviewMouseRightButtonUp += this.GrdTime_PreviewMouseRightButtonUp;
            this.ui_grdControl.PreviewMouseRightButtonUp += this.GrdControl_PreviewMouseRightButtonUp;

            // A left click inside the list switches _keyState to 1, so Enter and Delete act on the
            // selected song.
            this.ui_dtgList.PreviewMouseLeftButtonDown += this.DtgList_PreviewMouseLeftButtonDown;
            
            ((System.Collections.Specialized.INotifyCollectionChanged)this.ui_dtgList.Items.SortDescriptions).CollectionChanged += OnListItems_CollectionChanged;

            // Add and Reset changes to the list items drive the widget height, the title and the
            // play-order rebuild in OnListItemsChanged.
            this._listItems.CollectionChanged += this.OnListItemsChanged;
            this._listSelectedItems.CollectionChanged += this.OnListSelectedItemsChanged;
            // The row events are attached to the table returned by GetTable.
            // UnInitializeEventHandler calls GetTable again to detach them, which only works if it
            // returns the same table instance.
            this._dbManager.GetTable(CalleVex.Common.Data.DBManager._tableEnum.TablePlayListItems).RowChanged += this.OnTablePlayListItems_RowChanged;
            this._dbManager.GetTable(CalleVex.Common.Data.DBManager._tableEnum.TablePlayListItems).RowDeleting += this.OnTablePlayListItems_RowDeleting;
            

            // The delegate is kept in a field so the same instance can be removed from the static
            // WidgetEventAgent event. A static event that still holds the handler keeps this
            // control reachable.
            this._widgetEventHandler = new CalleVex.UI.Events.WidgetEventHandler(OnWidgetEventCalled);
            CalleVex.UI.Events.WidgetEventAgent.WidgetEventCalled += this._widgetEventHandler;

            this.Loaded += MusicPlayerMainWindow_Loaded;
        }

        /// <summary>
        /// MusicPlayerMainWindow_Loaded
        /// </summary>
        private void MusicPlayerMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once in WPF, so _isInitialized limits the drop-target
            // setup to the first time.
            if (this._isInitialized == true)
            {
                return;
            }
            this._isInitialized = true;

            // Each grid gets its own drop advisor that accepts the MusicManager, ListFormat and
            // MusicPlayer formats with Audio media.
            this.ui_grdTime.SetValue(CalleVex.UI.Common.DragDropManager.DropTargetProperty, new CalleVex.UI.Common.XceedGridDropTargetAdvisor() { SupportedFormats = "MusicManager,ListFormat,MusicPlayer", MediaFormats = "Audio" });
            this.ui_grdControl.SetValue(CalleVex.UI.Common.DragDropManager.DropTargetProperty, new CalleVex.UI.Common.XceedGridDropTargetAdvisor() { SupportedFormats = "MusicManager,ListFormat,MusicPlayer", MediaFormats = "Audio" });
            this.ui_grdList.SetValue(CalleVex.UI.Common.DragDropManager.DropTargetProperty, new CalleVex.UI.Common.XceedGridDropTargetAdvisor() { SupportedFormats = "MusicManager,ListFormat,MusicPlayer", MediaFormats = "Audio" });

            if (CalleVex.Common.Util.RegistryManager.IsLyricsServiceAvailable() == false)
            {
                this.ui_rdbLyrics.IsEnabled = true;
            }
            System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// 이벤트 핸들러들을 끝낸다.
        /// </summary>
        private void UnInitializeEventHandler()
        {
            // 전역에서 사용되어진 이벤트 핸들러들을 종료한다.
            this.ui_grdTime.Drop -= this.OnDrop_Widget;
            // The detach steps mirror InitializeEventHandler, so each handler added there is
            // removed here with the same delegate.
            this.ui_grdControl.Drop -= this.OnDrop_Widget;
            this.ui_grdList.Drop -= this.OnDrop_Widget;

            this.PreviewMouseRightButtonDown -= this.DtgList_PreviewMouseRightButtonDown;
            this.ui_grdTime.PreviewMouseRightButtonUp -= this.GrdTime_PreviewMouseRightButtonUp;
            this.ui_grdControl.PreviewMouseRightButtonUp -= this.GrdControl_PreviewMouseRightButtonUp;

            this.ui_dtgList.PreviewMouseLeftButtonDown -= this.DtgList_PreviewMouseLeftButtonDown;          

            ((System.Collections.Specialized.INotifyCollectionChanged)this.ui_dtgList.Items.SortDescriptions).CollectionChanged -= OnListItems_CollectionChanged;

            this._listItems.CollectionChanged -= this.OnListItemsChanged;
            this._listSelectedItems.CollectionChanged -= this.OnListSelectedItemsChanged;
            this._dbManager.GetTable(CalleVex.Common.Data.DBManager._tableEnum.TablePlayListItems).RowChanged -= this.OnTablePlayListItems_RowChanged;
            this._dbManager.GetTable(CalleVex.Common.Data.DBManager._tableEnum.TablePlayListItems).RowDeleting -= this.OnTablePlayListItems_RowDeleting;

            // The frame's handlers are removed before the reference is cleared. After this,
            // _mainSubFrame is null, so SetFoldState, SetWidgetHeight and the Escape key would
            // throw if they ran.
            this._mainSubFrame.Closed -= this.OnClosed;
            this._mainSubFrame.SizeChanged -= this.OnSizeChanged;
            this._mainSubFrame.PopupCaptionContextMenu -= this.OnPopupCaptionContextMenu;
            this._mainSubFrame.SubFrameKeyDown -= OnMainSubFrame_SubFrameKeyDown;
            this._mainSubFrame.PreviewMouseLeftButtonDown -= OnMainSubFrame_PreviewMouseLeftButtonDown;
            this._mainSubFrame.PreviewMouseWheel -= OnMainSubFrame_PreviewMouseWheel;
            this._mainSubFrame = null;

            // The stored delegate is removed from the static event and then dropped, which
            // releases the static event's hold on this control.
            CalleVex.UI.Events.WidgetEventAgent.WidgetEventCalled -= this._widgetEventHandler;
            this._widgetEventHandler = null;
            this.Loaded -= MusicPlayerMainWindow_Loaded;
        }

        /// <summary>
        /// PreviewKeyDown 이벤트를 처리한다.
        /// </summary>
        public void OnMainSubFrame_SubFrameKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only key-down events are handled; key releases are ignored.
            if (!e.IsDown)
            {
                return;
            }

            // Keys are handled according to the last mouse click. In state 0 the arrows change
            // volume and seek, and e.Handled is set for every key, not just the arrows. In state
            // 1, Enter and Delete act on the list selection. State 2 matches neither case, so only
            // the shortcuts below apply.
            switch (this._keyState)
            {
                case 0:
                    switch (e.Key)
                    {
                        case System.Windows.Input.Key.Up:   // 볼륨 업
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                            {
                                // Each Up or Down press moves the volume slider by 0.5.
                                this.ui_sldVolume.Value += 0.5;
                            }));                            
                            break;
                        case System.Windows.Input.Key.Down: // 볼륨 다운
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                            {
                                this.ui_sldVolume.Value -= 0.5;
                            }));                           
                            break;
                        case System.Windows.Input.Key.Right:    // 우 : 10초 앞으로 이동
                            if (this._musicPlayManager._playState != (int)CalleVex.Media.Play.BassManager._enumPlayState.Stop)
                            {
                                // GetDiffPosition(10) returns the slider distance for ten seconds.
                                // Right adds it and Left subtracts the same positive value, and
                                // both do nothing while stopped.
                                double diff2 = this._musicPlayManager.GetDiffPosition(10);
                                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                                {
                                    this.ui_sldMusic.Value += diff2;
                                }));                                
                            }
                            break;
                        case System.Windows.Input.Key.Left: // 좌 : 10초 뒤로 이동
                            if (this._musicPlayManager._playState != (int)CalleVex.Media.Play.BassManager._enumPlayState.Stop)
                            {
                                double diff1 = this._musicPlayManager.GetDiffPosition(10);
                                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                                {
                                    this.ui_sldMusic.Value -= diff1;
                                }));                                
                            }
                            break;
                    }
                    e.Handled = true;
                    break;
                case 1:
                    switch (e.Key)
                    {
                        case System.Windows.Input.Key.Return:   // 엔터 : 곡 선택 후 엔터 시 곡 재생
                            // Enter plays the selection through the same handler as the context
                            // menu's Play item, passing null event args.
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                            {
                                this.MenuItem_Click_Play(sender, null);
                            }));                            
                            break;
                        case System.Windows.Input.Key.Delete:   // 딜리트 : 곡 선택 후 딜리트 시 곡 리스트에서 제외
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                            {
                                this.BtnDeleteMusic_Click(sender, null);
                            }));                            
                            break;
                    }
                    break;
            }

            // The shortcuts below run in every key state, after the state-specific handling above.
            switch (e.Key)
            {
                case System.Windows.Input.Key.O:    // O : 파일 선택창
                    // O opens the file picker only while either Ctrl key is held.
                    if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
                    {
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                        {
                            this.BtnAddMusic_Click(sender, null);
                        }));                        
                    }
                    break;
                case System.Windows.Input.Key.Space:    // 스페이스 바 : 재생/정지                    
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                    {
                        // Space toggles play and pause through the Play button's click handler.
                        this.BtnPlay_Click(this, null);
                    }));                    
                    break;
                case System.Windows.Input.Key.Prior:    // 페이지 업 : 이전곡
                    // Page Up and Page Down (Key.Prior and Key.Next) change the track only while
                    // not stopped, and are marked handled only in that case.
                    if (this._musicPlayManager._playState != (int)CalleVex.Media.Play.BassManager._enumPlayState.Stop)
                    {
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                        {
                            this.BtnPrev_Click(this, null);
                        }));                        
                        e.Handled = true;
                    }
                    break;
                case System.Windows.Input.Key.Next:     // 페이지 다운 : 다음곡
                    if (this._musicPlayManager._playState != (int)CalleVex.Media.Play.BassManager._enumPlayState.Stop)
                    {
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                        {
                            this.BtnNext_Click(this, null);
                        }));                        
                        e.Handled = true;
                    }
                    break;
                case System.Windows.Input.Key.M:        // M : 음소거                    
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                    {
                        // Because the click handler is called directly and not through the button,
                        // the toggle's checked state is copied back from _playInfo.isMute
                        // afterwards.
                        this.BtnMute_Click(this, null);
                        this.ui_btnMute.IsChecked = this._playInfo.isMute;
                    }));                    
                    break;
                case System.Windows.Input.Key.Escape:   // Esc : 최소화
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                    {
                        // Esc minimizes the frame, passing false to Minimize.
                        this._mainSubFrame.Minimize(false);
                    }));
                    
                    break;
            }
        }

        public void OnMainSubFrame_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Preview events tunnel from outer to inner elements. A click on the list inside the
            // frame therefore resets the state to 0 here first, and
            // DtgList_PreviewMouseLeftButtonDown then sets it to 1.
            this._keyState = 0;
        }

        private void DtgList_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this._keyState = 1;
        }

        private void DtgAlbum_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // State 2 turns off both the arrow-key volume and seek handling and the list's Enter
            // and Delete handling.
            this._keyState = 2;
        }

        /// <summary>
        /// MouseWheel 이벤트를 처리한다.
        /// </summary>        
        public void OnMainSubFrame_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // The wheel is ignored while any element holds mouse capture.
            if (e.MouseDevice.Captured != null)
            {
                return;
            }

            // The wheel changes the volume only in state 0. In other states the event stays
            // unhandled and goes on to other elements.
            if (this._keyState != 0)
            {
                return;
            }

            // Only the sign of Delta matters: each notch moves the volume by 0.5, and a Delta of 0
            // falls into the decrease branch.
            if (e.Delta > 0)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_sldVolume.Value += 0.5;
                }));                
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    this.ui_sldVolume.Value -= 0.5;
                }));                
            }
            e.Handled = true;
        }

        private void OnListItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A change in sort descriptions is recorded in _isSorted only while a song is current.
            // OnListItemsChanged clears the flag after rebuilding the play order.
            if (this._currentItem != null)
            {
                this._isSorted = true;
            }
        }

        /// <summary>
        /// ItemsSource 를 통해 변경된 행이 추가,삭제 되었을 때 구독되는 이벤트 핸들러입니다.
        /// ItemSource =>  ObservableCollection<DataRow>() OR DataTable.DefaultView or DataView
        /// </summary>
        private void OnListItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {               
            // Only Add and Reset resize the widget and refresh the title. Remove and Move skip
            // this block.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add ||
                e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                int count = 0;
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    count = this.ui_dtgList.Items.Count;
                }));                

                this.SetWidgetHeight();
                this.SetTitleText();

                // With no current song the play order is always rebuilt. With a current song it is
                // rebuilt only when the added row belongs to the playing album, or, when no items
                // were added, when the current album matches _playInfo.nAlbumID.
                if (this._currentItem == null)
                {
                    //재생 목록이 없으면 재생 리스트를 다시 만들어줌.
                    this.MakePlayOrderList();
                }
                else if (this._currentItem != null && e.NewItems != null && e.NewItems.Count > 0)
                {
                    // Only the first added item is checked. Its PlayListID is compared as a string
                    // with the current item's nAlbumID; for example, PlayListID 7 matches nAlbumID
                    // 7.
                    System.Data.DataRow newRow = e.NewItems[0] as System.Data.DataRow;
                    if (newRow["PlayListID"].ToString().Equals(this._currentItem.nAlbumID.ToString()))
                    {
                        //재생 중인 리스트에 곡을 추가.
                        this.MakePlayOrderList();
                    }
                }
                else if (this._currentItem != null && this._currentItem.nAlbumID == this._playInfo.nAlbumID)
                {
                    this.MakePlayOrderList();

                    if (this._isSorted == true)
                    {
                        this._isSorted = false;
                    }
                }
            }

            // While _isChangeList is false, each row added to the list is also added to the
            // selection, which adds to anything already selected.
            if (this._isChangeList == false)
            {
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add ||
                    e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
                {
                    System.Data.DataRow newRow = e.NewItems[0] as System.Data.DataRow;

                    if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                    {
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                        {
                            this.ui_dtgList.SelectedItems.Add(newRow);
                        }));                        
                    }
                }
            }
        }    
    
        /// <summary>
        /// PropertyChanged 이벤트를 처리한다.
        /// </summary>
        private void OnListSelectedItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            System.Collections.Specialized.NotifyCollectionChangedAction action = e.Action;            
        }
    }
}
