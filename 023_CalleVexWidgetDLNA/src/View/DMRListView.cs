/*
 * Shows the list of media renderers, each with its own play list, and routes user actions on those
 * lists to the matching DMRElement. Each ListBox, Expander and player gets its DMRElement from its
 * DataContext, and the Loaded handlers hand the controls back to that element. One shared context
 * menu serves every play list. Before each opening it is pointed at the clicked ListBox and its
 * items are enabled to fit the element's play state. Refresh stops and empties all renderers,
 * shows the search notice and asks the network layer to rescan.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections;
using System.Windows.Threading;
using CalleVex.UI.Dialogs;
using CalleVex.Widget.DLNA.ViewModels;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// DMRListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DMRListView : UserControl
    {
        /// <summary>
        /// One menu is shared by all play lists. Its items are reached by position, so the order
        /// set in InitContextMenu (0 play or pause, 1 delete, 2 delete all, 3 exit player) must
        /// match the indexes used in playList_ContextMenuOpening.
        /// </summary>
        private ContextMenu _listContextMenu = new ContextMenu();

        public DMRListView()
        {
            this.InitializeComponent();

            this.InitContextMenu();

            // Binds to the view model's singleton collection, so renderers added or removed there
            // show up here without further code. ClearBindings undoes this binding.
            LB_DMR_LIST.ItemsSource = CalleVex.Widget.DLNA.ViewModels.DMRListViewModel.Instance.DMR_LIST;

            Notice_NotShared.DataContext = DLNAManager.Instance;
        }

        //Element
        private void Expander_Loaded(object sender, RoutedEventArgs e)
        {
            Expander expander = sender as Expander;
            // Drops are taken on the whole expander, header included, not only on the list inside
            // it.
            expander.Drop += new DragEventHandler(LB_DMR_LIST_Drop);
            expander.AllowDrop = true;

            DMRElement element = expander.DataContext as DMRElement;
            // Stores the control on the element so the element can reach its own expander later.
            element.DMRExpander = expander;
        }

        //DMR ListView
        private void ListBox_Loaded(object sender, RoutedEventArgs e)
        {
            ListBox listbox = sender as ListBox;
            // These handlers are attached in code when each per-renderer ListBox loads, since each
            // template instance creates a new ListBox.
            listbox.ContextMenuOpening += new ContextMenuEventHandler(playList_ContextMenuOpening);
            listbox.SelectionChanged += new SelectionChangedEventHandler(playList_SelectionChanged);
            listbox.MouseDoubleClick += new MouseButtonEventHandler(playList_MouseDoubleClick);

            DMRElement element = listbox.DataContext as DMRElement;
            element.DMRListBox = listbox;
        }

        private void DMRPlayer_Loaded(object sender, RoutedEventArgs e)
        {
            DMRPlayer player = sender as DMRPlayer;
            DMRElement element = player.DataContext as DMRElement;
            // Runs on every Loaded event of the player, so a player that loads again calls
            // InitTimer again.
            element.InitTimer();
        }

        private void playList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBox listbox = sender as ListBox;
            DMRElement element = listbox.DataContext as DMRElement;

            element.PlaySelectedMedia();
        }

        private void playList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ListBox listbox = sender as ListBox;
            DMRElement element = (DMRElement)listbox.DataContext;

            // Every item first points at the ListBox being opened and starts disabled. The click
            // handlers find their renderer through this DataContext, and the checks below enable
            // only what applies.
            foreach (MenuItem item in _listContextMenu.Items)
            {
                item.DataContext = listbox;
                item.IsEnabled = false;
            }

            if (element.PlayState == Global._enumPlayState.StatePlay)
            {
                // The first item reads Pause only while playing and when the selection is the
                // track now playing. For example, with PlayIndex 2 and item 2 selected it shows
                // Pause, and with item 0 selected it shows PlayBack.
                if (listbox.SelectedIndex == element.PlayIndex)
                    ((MenuItem)_listContextMenu.Items[0]).Header = CalleVex.Common.Resources.Res.MPW_Pause;
                else
                    ((MenuItem)_listContextMenu.Items[0]).Header = CalleVex.Common.Resources.Res.CMN_PlayBack;
            }
            else
                ((MenuItem)_listContextMenu.Items[0]).Header = CalleVex.Common.Resources.Res.CMN_PlayBack;

            if(listbox.Items.Count > 0 )
            {
                // With a selection, play, delete and delete all are enabled. Without one, only
                // delete all is. For example, a 3-item list with no selection while paused enables
                // delete all and exit only.
                if(listbox.SelectedItems.Count > 0 )
                {
                    ((MenuItem)_listContextMenu.Items[0]).IsEnabled = true;
                    ((MenuItem)_listContextMenu.Items[1]).IsEnabled = true;
                    ((MenuItem)_listContextMenu.Items[2]).IsEnabled = true;
                }
                else
                {
                    ((MenuItem)_listContextMenu.Items[2]).IsEnabled = true;
                }

                if (element.PlayState == Global._enumPlayState.StatePlay || element.PlayState == Global._enumPlayState.StateTransitioning || element.PlayState == Global._enumPlayState.StatePause)
                {
                    ((MenuItem)_listContextMenu.Items[3]).IsEnabled = true;
                }
            }

            // The menu is opened by hand, which places the shared menu for this list.
            _listContextMenu.IsOpen = true;
        }

        private void playList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listbox = sender as ListBox;
            DMRElement element = listbox.DataContext as DMRElement;
        }

        private void LB_DMR_LIST_Drop(object sender, DragEventArgs e)
        {
            Global.DebugLog("LB_DMR_LIST_Drop(ENTER)");

            Expander expander = sender as Expander;

            DMRElement element = expander.DataContext as DMRElement;

            try
            {
                // Expects an ArrayList of MediaElement under this format name. A drop without that
                // format leaves fileList null, and the loop's exception is caught below, so
                // nothing is added.
                ArrayList fileList = e.Data.GetData("System.Collections.ArrayList") as ArrayList;
                foreach (MediaElement mp in fileList)
                {
                    element.AddPlayListItem(mp);
                }
            }
            catch
            {
                Global.DebugLog(e.ToString());
            }
          
            Global.DebugLog("LB_DMR_LIST_Drop(EXIT)");
        }
   
        //DMR Info
        private void Refresh_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool needToWarnUser = false;
                // The user is asked to confirm only when some renderer is playing, paused or
                // transitioning. Any answer other than Yes leaves everything untouched.
                foreach (DMRElement dmr in CalleVex.Widget.DLNA.ViewModels.DMRListViewModel.Instance.DMR_LIST)
                {
                    if (dmr.PlayState == Global._enumPlayState.StatePlay || dmr.PlayState == Global._enumPlayState.StatePause ||
                        dmr.PlayState == Global._enumPlayState.StateTransitioning)
                    {
                        needToWarnUser = true;
                        break;
                    }
                }

                if (needToWarnUser)
                {
                    MessageBoxResult result = CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(CalleVex.Widget.DLNA.DLNAWidget.GetMainView(),
                        Common.Resources.Res.CHW_DMR_RefreshMsg, MessageBoxOption.YesNo);

                    if (result != MessageBoxResult.Yes)
                        return;
                }

                // The collection is copied to an array before it is cleared. The loop then stops
                // and empties each former element after it has already left the bound list.
                lock (CalleVex.Widget.DLNA.ViewModels.DMRListViewModel.Instance.DMR_LIST)
                {
                    if (CalleVex.Widget.DLNA.ViewModels.DMRListViewModel.Instance.DMR_LIST.Count > 0)
                    {
                        CalleVex.Widget.DLNA.ViewModels.DMRElement[] dmrlist = new CalleVex.Widget.DLNA.ViewModels.DMRElement[CalleVex.Widget.DLNA.ViewModels.DMRListViewModel.Instance.DMR_LIST.Count];
                        CalleVex.Widget.DLNA.ViewModels.DMRListViewModel.Instance.DMR_LIST.CopyTo(dmrlist, 0);
                        CalleVex.Widget.DLNA.ViewModels.DMRListViewModel.Instance.DMR_LIST.Clear();

                        foreach (var dmrElem in dmrlist)
                        {
                            if (dmrElem.PlayState == Global._enumPlayState.StatePlay || dmrElem.PlayState == Global._enumPlayState.StatePause ||
                                dmrElem.PlayState == Global._enumPlayState.StateTransitioning)
                            {
                                // StopMedia is given false here, whereas the menu's stop and
                                // delete-all paths pass true.
                                dmrElem.StopMedia(false);
                            }
                            //당장 recounting 들어갈것이므로 PlayList Clear!
                            dmrElem.KillAddPlayThread();
                            dmrElem.PlayList.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }

            // Invoke runs synchronously on the UI thread. It shows the searching notice and starts
            // its timer with a 10-second interval before the rescan is requested.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                            new Action(
                                            delegate()
                                            {
                                                try
                                                {
                                                    DLNAMainWindow mainView = DLNAWidget.GetMainView();
                                                    mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.Visibility = Visibility.Visible;
                                                    mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.ui_waitProgress.IsBeginStroyBoard = Visibility.Visible;
                                                    mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Interval = TimeSpan.FromSeconds(10);
                                                    mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Start();
                                                }
                                                catch (Exception ex)
                                                {
                                                    Global.DebugLog(ex.ToString());
                                                }
                                            }
                                            )
                                        );

            // The rescan has its own try block. A failure while clearing or showing the notice is
            // logged and does not stop the rescan.
            try
            {
                DmcManager.Instance.getDAPI().DAPI_NETWORK_RESCAN();
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        private void ListBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Delete removes every selected item in one RemovePlayListItems call. The
                // selection is copied into a MediaList first.
                if (e.Key == Key.Delete)
                {
                    ListBox listbox = sender as ListBox;
                    DMRElement dmr = listbox.DataContext as DMRElement;
                    MediaList mediaList = new MediaList();
                    foreach (MediaElement me in listbox.SelectedItems)
                    {
                        mediaList.Add(me);
                    }
                    dmr.RemovePlayListItems(mediaList);
                }
                else if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    // Ctrl+V selects every item in the list.
                    ListBox listbox = sender as ListBox;
                    listbox.SelectAll();
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.Message);
            }
        }

        private void InitContextMenu()
        {
            // Items are added in the order the opening handler indexes them. Each click handler
            // reads its ListBox back from the item's DataContext.
            MenuItem playItem = new MenuItem();
            playItem.Header = CalleVex.Common.Resources.Res.CMN_PlayBack;
            playItem.Click += new RoutedEventHandler(PlayMenuClick);
            _listContextMenu.Items.Add(playItem);

            MenuItem removeSelectedItem = new MenuItem();
            removeSelectedItem.Header = CalleVex.Common.Resources.Res.CMN_Delete;
            removeSelectedItem.Click += new RoutedEventHandler(RemoveSelectedList);
            _listContextMenu.Items.Add(removeSelectedItem);

            MenuItem removeAllItem = new MenuItem();
            removeAllItem.Header = CalleVex.Common.Resources.Res.CMN_DeleteAll;
            removeAllItem.Click += new RoutedEventHandler(RemoveAllPlayList);
            _listContextMenu.Items.Add(removeAllItem);

            MenuItem exitItem = new MenuItem();
            exitItem.Header = CalleVex.Common.Resources.Res.CHW_PlayerExit;
            exitItem.Click += new RoutedEventHandler(StopMenuClick);
            _listContextMenu.Items.Add(exitItem);
          }

        private void PlayMenuClick(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            ListBox listbox = menuItem.DataContext as ListBox;

            DMRElement element = listbox.DataContext as DMRElement;
            if (element != null)
            {
                // When the selection is the current track, PlayMedia is called. Any other
                // selection goes through PlaySelectedMedia, as a double-click does.
                if (element.PlayIndex == listbox.SelectedIndex)
                    element.PlayMedia();
                else
                    element.PlaySelectedMedia();
            }
        }

        private void StopMenuClick(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            ListBox listbox = menuItem.DataContext as ListBox;
            
            DMRElement element = (DMRElement)listbox.DataContext;
            if (element != null)
                element.StopMedia(true);
        }

        private void PropertyMenuClick(object sender, RoutedEventArgs e)
        {
        }

        private void RemoveSelectedList(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                ListBox listbox = menuItem.DataContext as ListBox;
                DMRElement dmr = listbox.DataContext as DMRElement;

                MediaList mediaList = new MediaList();
                foreach (MediaElement me in listbox.SelectedItems)
                {
                    mediaList.Add(me);
                }

                dmr.RemovePlayListItems(mediaList);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        private void RemoveAllPlayList(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                ListBox listbox = menuItem.DataContext as ListBox;
                DMRElement element = listbox.DataContext as DMRElement;
                // A stop is sent when the element is not stopped or still has an action in
                // progress. The list is then cleared, and the stored state for this UDN is forced
                // to Stop.
                if (element.PlayState != Global._enumPlayState.StateStop || element.DMRAction != Global._enumDMRAction.ActionIdle)
                {
                    element.StopMedia(true);
                }

                element.PlayList.Clear();
                CalleVex.Widget.DLNA.ViewModels.DMRListViewModel.Instance.SetPlayState(element.UDN, Global._enumPlayState.StateStop);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

		/// <summary>
		/// Remove existing bindings.
		/// </summary>
		public void ClearBindings()
		{
			// Detaches the view from the view model and manager singletons so they no longer feed
			// this control.
			LB_DMR_LIST.ItemsSource = null;
			Notice_NotShared.DataContext = null;
			this.CommandBindings.Clear();
		}
    }
}
