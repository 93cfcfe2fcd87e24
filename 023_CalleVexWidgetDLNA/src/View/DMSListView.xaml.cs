/*
 * Lets the user browse DLNA media servers (DMS) as a list of expanders, each holding a tree of
 * folders, and feed the chosen folder's media into the shared content list. The constructor binds
 * the list box, a notice and AllowDropState to view-model singletons, and ClearBindings undoes
 * those hookups. Tree selection and left clicks start one background loader at a time, which
 * browses the folder through DmcManager.DAPI_BROWSE, fills its SubElement, then pushes item lists
 * into ContentListViewModel with a DIRTYPE derived from the items' media types. Context-menu
 * handlers refresh a server or folder, remove a server, rescan the network, or play the first
 * folder that holds items. Changes to bound collections go through
 * Application.Current.Dispatcher.Invoke, each MediaElement's ThisLock guards its loading together
 * with the subElementLoaded flag, and browse failures go through ReportBrowseError.
 */
using System;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections;

using CalleVex.Widget.DLNA.ViewModels;

namespace CalleVex.Widget.DLNA.View
{
    public partial class DMSListView : UserControl
    {
        //------------------------------------------------------------
        #region Instance variables/Object references

        /// <summary>
        /// Drag and Drop 가능 여부를 제어하기 위한 Property
        /// </summary>
        public static readonly DependencyProperty AllowDropStateProperty =
            DependencyProperty.Register("AllowDropState", typeof(bool), typeof(DMSListView));

        /// <summary>
        /// Drag and Drop 가능 여부를 제어하기 위한 Property
        /// </summary>
        public bool AllowDropState
        {
            // Registered without metadata, so the value is false until the binding set up in the
            // constructor supplies the view model's AllowDropState.
            get { return (bool)GetValue(AllowDropStateProperty); }
            set { SetValue(AllowDropStateProperty, value); }
        }

        #endregion

        //------------------------------------------------------------
        #region Constructor(s)/Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public DMSListView()
        {
            // Window 초기화
            try
            {
                // InitializeComponent creates the named elements LB_DMS and Notice_NotShared, so
                // it must run before the assignments below; a failure anywhere in this block is
                // only logged and leaves the control partly wired.
                this.InitializeComponent();

                //화면 간 이동에 딜레이를 줄이기 위해 DMS 리스트만 초기에 바인딩 한다.
                LB_DMS.ItemsSource = DMSListViewModel.Instance.DMS_LIST;

                //ItemsSource 바인딩시에 List에 0개일 시 Binding이 클리어 되는 경우 occur
                Notice_NotShared.DataContext = DLNAManager.Instance;

                // The binding's source is set explicitly to the view-model singleton, so the value
                // does not depend on this control's DataContext.
                var b = new Binding("AllowDropState");
                b.Source = DMSListViewModel.Instance;
                this.SetBinding(AllowDropStateProperty, b);
            }
            catch (Exception exp)
            {
                // The exception is logged and not rethrown, so the control is still created.
                Global.DebugLog(exp.ToString());
            }
        }

        #endregion

        //------------------------------------------------------------
        #region Method(s)

        /// <summary>
        /// 각종 이벤트 핸들러 같은 이벤트 참조 변수들을 null 로 할당한다.
        /// DMSListViewModel.cs 에서 DLNAManager.cs 의 인스턴스를 초기화 할 때
        /// DMSListView.cs 에서 사점을 유지하기 때문에 맞춰준다.
        /// </summary>
        public void ClearBindings()
        {
            // Reverses each hookup made in the constructor and also drops command bindings, so
            // that after this call the control holds none of these references to the
            // DMSListViewModel and DLNAManager singletons.
            BindingOperations.ClearBinding(this, DMSListView.AllowDropStateProperty);
            LB_DMS.ItemsSource = null;
            Notice_NotShared.DataContext = null;
            CommandBindings.Clear();
        }

        /// <summary>
        /// Deselects items in a tree recursively; a null tree is ignored.
        /// </summary>
        public static void ClearTreeViewSelection(TreeView tv)
        {
            if (tv != null)
                ClearTreeViewItemsControlSelection(tv.Items, tv.ItemContainerGenerator);
        }

        private static void ClearTreeViewItemsControlSelection(ItemCollection ic, ItemContainerGenerator icg)
        {
            // Either argument being null ends the walk at this level without error.
            if ((ic != null) && (icg != null))
            {
                for (int i = 0; i < ic.Count; i++)
                {
                    // ContainerFromIndex returns null for items whose containers have not been
                    // generated, such as children of a collapsed node, so those items and
                    // everything beneath them are skipped.
                    TreeViewItem tvi = icg.ContainerFromIndex(i) as TreeViewItem;
                    if (tvi != null)
                    {
                        // Children are cleared before their parent, so a whole realised branch is
                        // processed even when the parent itself keeps its selection.
                        ClearTreeViewItemsControlSelection(tvi.Items, tvi.ItemContainerGenerator);
                        // An item under the mouse pointer keeps its selection; when
                        // TV_DMS_LIST_SelectedItemChanged clears every server's tree, this leaves
                        // the item just clicked selected and clears the rest.
                        if (!tvi.IsMouseOver)
                            tvi.IsSelected = false;
                    }
                }
            }
        }

        #endregion

        //------------------------------------------------------------
        # region EventHandlers

        private void Expander_Drop(object sender, DragEventArgs e)
        {
            // Uploads dropped items to the server whose expander received the drop: the server
            // comes from the expander's DataContext and the payload is read as an ArrayList stored
            // under the format name "System.Collections.ArrayList".
            try
            {
                Expander exp = sender as Expander;
                DMSElement dmsElement = exp.DataContext as DMSElement;
                if (dmsElement != null)
                {
                    // If the drop carries no data in that format, the as-cast yields null and that
                    // null is what the upload call receives.
                    ArrayList selectedList = e.Data.GetData("System.Collections.ArrayList") as ArrayList;
                    ContentListViewModel.Instance.UploadToDeviceListThread(dmsElement, selectedList);
                }
            }
            catch (Exception exp)
            {
                Global.DebugLog(exp.ToString());
            }
        }

        /// <summary>
        /// Closes an expander again when its tree has no items, by unchecking the first
        /// ToggleButton found in the expander's visual tree.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            Expander exp = sender as Expander;
            TreeView tv = exp.Content as TreeView;
            ToggleButton tb = CalleVex.Common.Util.VisualTreeSearch.GetDescendantByType(exp, typeof(System.Windows.Controls.Primitives.ToggleButton)) as ToggleButton;
            if (tv != null)
            {
                if (!tv.HasItems)
                {
                    tb.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// 콘텐츠 리스트의 항목이 우측 버튼을 눌렀을 때, 해당 항목을 선택상태로 만들어 준다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TV_DMS_LIST_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Selecting the item on right-button release makes it the tree's SelectedItem before
            // its context menu acts on it.
            TreeViewItem tvi = sender as TreeViewItem;
            if (tvi != null)
            {
                tvi.IsSelected = true;
            }
        }

        /// <summary>
        /// 미디어 폴더를 새로고침
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click_FolderRefresh(object sender, RoutedEventArgs e)
        {
            // Reloads one folder's children on demand: its SubElement is emptied and refilled from
            // a fresh browse of the folder's id on its server.
            MenuItem menuItem;
            MediaElement folder;
            ArrayList elementList;
            dapi_err_code ret;
            try
            {
                menuItem = sender as MenuItem;
                if (menuItem == null)
                {
                    Global.DebugLog("Item is null");
                    return;
                }
                folder = menuItem.DataContext as MediaElement;
                if (folder == null)
                {
                    Global.DebugLog("MediaElemet is null");
                    return;
                }

                // The same ThisLock is taken by the background loaders before they test
                // SubElement.Count and subElementLoaded, so a refresh cannot interleave with a
                // load of the same folder.
                lock (folder.ThisLock)
                {
                    // Clearing comes before the browse, so the old children are gone whatever the
                    // browse returns.
                    folder.SubElement.Clear();

                    elementList = null;
                    // Passing null by ref lets the browse supply a new list; a successful browse
                    // may still leave it null, which the check below treats as no children.
                    ret = DmcManager.Instance.DAPI_BROWSE(folder.dmsUdn, folder.Id, ref elementList);
                    if (ret != dapi_err_code.DERR_NO_ERROR)
                    {
                        // The folder stays empty.
                        ReportBrowseError(ret);
                        return;
                    }
                    if (elementList != null)
                    {
                        foreach (MediaElement element in elementList)
                        {
                            // Each child is added through the dispatcher; from this click handler,
                            // already on the UI thread, Invoke runs the delegate at once.
                            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Action(() =>
                                {
                                    folder.SubElement.Add(element);
                                }));
                        }
                    }
                    Global.DebugLog("SUB_ELEMENT_LOADED:" + folder.Title);
                    // Set only after a successful browse, even when no children came back, so
                    // DmsList_SelectedItemChanged_ThreadProc and DmsListExpandThreadProc will not
                    // browse this folder again.
                    folder.subElementLoaded = true;
                }
            }
            catch (Exception exp)
            {
                Global.DebugLog("ERR:" + exp.ToString());
            }
        }

        /// <summary>
        /// Plays the first folder in this folder's subtree that holds items: the folder is found,
        /// browsed for its items, loaded into the content list with a derived DIRTYPE, selected,
        /// and the list entry at index 0 is played.
        /// </summary>
        private void MenuItem_Click_FolderPlay(object sender, RoutedEventArgs e)
        {
            MediaElement folder = (sender as MenuItem).DataContext as MediaElement;

            //폴더 내에 재생할 수 있는 타입을 가진 객체를 찾을때가지 순회하여 검색
            //하나라도 찾았으면 즉시 중단
            MediaElement playableMedia = FindPlayableMedia(folder);

            // Null means no folder in the subtree returned any items, so the click does nothing.
            if (playableMedia == null)
            {
                return;
            }

            try
            {
                // The found folder is browsed again for its items, since FindPlayableMedia returns
                // only the folder and not its list.
                ArrayList elementList = BrowseMediaElement(playableMedia, false);
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        try
                        {
                            // The list type is SOUND, VIDEO or IMAGE only when every item shares
                            // that media type: for example [Sound, Sound] gives SOUND, [Sound,
                            // Video] gives UNKNOWN, a single Image gives IMAGE, and an empty list
                            // gives UNKNOWN.
                            DIRTYPE type = DIRTYPE.UNKNOWN;
                            bool isOnlyOneKind = true;
                            if (elementList != null && elementList.Count > 0)
                            {
                                MediaElement firstMediaElement = (MediaElement)elementList[0];
                                if (firstMediaElement != null)
                                {
                                    // The loop does not stop at the first mismatch; it only needs
                                    // to clear isOnlyOneKind once.
                                    foreach (MediaElement item in elementList)
                                    {
                                        if (item.MediaType != firstMediaElement.MediaType)
                                        {
                                            isOnlyOneKind = false;
                                        }
                                    }
                                    if (isOnlyOneKind)
                                    {
                                        switch (firstMediaElement.MediaType)
                                        {
                                            case CalleVex.Media.EMediaType.Sound:
                                                type = DIRTYPE.SOUND;
                                                break;
                                            case CalleVex.Media.EMediaType.Video:
                                                type = DIRTYPE.VIDEO;
                                                break;
                                            case CalleVex.Media.EMediaType.Image:
                                                type = DIRTYPE.IMAGE;
                                                break;
                                            default:
                                                type = DIRTYPE.UNKNOWN;
                                                break;
                                        }
                                    }
                                    else {
                                        type = DIRTYPE.UNKNOWN;
                                    }
                                }
                            }
                            else
                            {
                                type = DIRTYPE.UNKNOWN;
                            }

                            // Passes true for the second argument, whereas
                            // DmsList_SelectedItemChanged_ThreadProc passes whether the folder has
                            // subfolders.
                            ContentListViewModel.Instance.SetListViewType(type, true, playableMedia.dmsUdn);
                            ContentListViewModel.Instance.RootElement.SubElement.AddMediaList(elementList, playableMedia.Id, playableMedia.Title);
                        }
                        catch (Exception exp)
                        {
                            Global.DebugLog(exp.ToString());
                        }
                    }));
                // Dispatcher.Invoke blocks until its delegate has run, so selection and playback
                // of index 0 happen after the content list has been filled.
                ContentListViewModel.Instance.SetSelectedMedia(playableMedia);
                ContentListViewModel.Instance.PlayListItem(0);
            }
            catch (Exception exp)
            {
                Global.DebugLog("Exception:" + exp.Message);
            }
        }

        #endregion //EventHandlers

        //------------------------------------------------------------
        #region Function(s)/Private Method(s)

        private MediaElement FindPlayableMedia(MediaElement media)
        {
            // Searches depth first in pre-order: a folder's own items are checked before its
            // subfolders, in browse order. For example, if A has no items and its subfolders are B
            // (no items, with a subfolder D holding songs) then C (holding videos), the result is
            // D, not C.
            if (ExistPlayableMediaIn(media))
            {
                return media;
            }
            else
            {
                // The browse with true supplies the child folders to descend into;
                // BrowseMediaElement never returns null, so this loop is safe even when a browse
                // fails.
                foreach (MediaElement item in BrowseMediaElement(media, true))
                {
                    // Returns the deeper result, so a hit further down starts play from the
                    // folder that directly holds the items.
                    MediaElement found = FindPlayableMedia(item);
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Reports whether a folder has items, meaning the browse with false returned at least one
        /// element; a failed browse yields an empty list, so the result is false after the error
        /// has been reported.
        /// </summary>
        private bool ExistPlayableMediaIn(MediaElement me)
        {
            ArrayList elementList;
            lock (me.ThisLock)
            {
                elementList = BrowseMediaElement(me, false);
                if (elementList.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// DMS를 Browsing 하는 루틴
        /// </summary>
        /// <param name="me">Browsing 대상 자신을 가리키는 객체</param>
        /// <param name="IsContainer">하위 객체까지 포함할지에 대한 여부</param>
        /// <returns>Browsing한 하위 객체들의 컬렉션 Item은 MediaElements</returns>
        private ArrayList BrowseMediaElement(MediaElement me, bool IsContainer)
        {
            // Both FindPlayableMedia and ExistPlayableMediaIn rely on this wrapper, which reports
            // errors and always returns a list.
            ArrayList ret = null;

            dapi_err_code errCode = DmcManager.Instance.DAPI_BROWSE(me.dmsUdn, me.Id, ref ret, IsContainer);

            // A browse error is reported, but whatever list the call produced is still returned,
            // and an empty list replaces null.
            if (errCode != dapi_err_code.DERR_NO_ERROR)
            {
                ReportBrowseError(errCode);
            }
            //네트워크 통신에 오류가 있을 수 있으니 요청이 실패하더라도 null을 반환하지 않는다.
            return (ret != null) ? ret : new ArrayList();

        }

        /// <summary>
        /// Restarts server discovery: every listed server is removed, its add thread stopped and
        /// its media cleared, the search notice is shown with a 10-second timer, and the DAPI is
        /// asked to rescan the network.
        /// </summary>
        void GET_DMS_LIST(object sender, System.Windows.RoutedEventArgs e)
        {
            //사용자가 스캔(탐색 버튼)버튼을 누른 경우 DMS List가 그대로 보이도록 한다.
            //그렇기 위해서는 DMS Item에서 Thread멈추고 Media를 All Clear하고 리스트 Clear 한다.
            try
            {
                // Holding the list's lock keeps other code that locks DMS_LIST from changing it
                // while it is copied and cleared.
                lock (DMSListViewModel.Instance.DMS_LIST)
                {
                    // The list is copied into an array first because it is cleared before the
                    // elements are shut down, and the loop then works from the copy.
                    DMSElement[] dmsElement = new DMSElement[DMSListViewModel.Instance.DMS_LIST.Count];
                    DMSListViewModel.Instance.DMS_LIST.CopyTo(dmsElement, 0);
                    DMSListViewModel.Instance.DMS_LIST.Clear();
                    foreach (DMSElement element in dmsElement)
                    {
                        //Add DMS Thread Stop
                        element.KillAddDMSThread();

                        //Media Clear
                        element.MEDIA.Clear();
                    }
                }
            }
            catch (Exception exp)
            {
                Global.DebugLog(exp.ToString());
            }

            // Dispatcher.Invoke puts the notice changes on the UI thread and waits for them to
            // finish.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() =>
                {
                    try
                    {
                        // The notice is reached through the main window's DMS_LIST_VIEW, not
                        // through this instance.
                        DLNAMainWindow mainview = DLNAWidget.GetMainView();
                        mainview.DMS_LIST_VIEW.Notice_DataSearch.Visibility = Visibility.Visible;
                        mainview.DMS_LIST_VIEW.Notice_DataSearch.ui_waitProgress.IsBeginStroyBoard = Visibility.Visible;
                        // The interval is reset to 10 seconds before every start, so each rescan
                        // gets a full period.
                        mainview.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Interval = TimeSpan.FromSeconds(10);
                        mainview.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Start();
                    }
                    catch (Exception exp)
                    {
                        Global.DebugLog(exp.ToString());
                    }
                }));
            // The rescan has its own try block, so it is requested even when clearing the list or
            // showing the notice failed.
            try
            {
                // Network ReScan 호출.(DMC invite 메시지 발생, DMS List 변경중 삭제 됐던 것 화면에 표시)
                DmcManager.Instance.getDAPI().DAPI_NETWORK_RESCAN();
            }
            catch (Exception exp)
            {
                Global.DebugLog("ERR:" + exp.Message);
            }
        }

        #region Gesture, DnD Actions
        /// <summary>
        /// Removes the selected server: it is matched by UDN in DMS_LIST, then on the UI thread its
        /// add thread is stopped, its media cleared, it is removed, and the content list is reset;
        /// an empty list afterwards shows the not-found notice.
        /// </summary>
        void REMOVE_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DMSElement target = LB_DMS.SelectedItem as DMSElement;
                bool isExist = false; // ListBox에 해당 Item이 있는지
                lock (CalleVex.Widget.DLNA.ViewModels.DMSListViewModel.Instance.DMS_LIST)
                {
                    foreach (var item in CalleVex.Widget.DLNA.ViewModels.DMSListViewModel.Instance.DMS_LIST)
                    {
                        // Matching by UDN swaps target for the instance actually stored in the
                        // list, which is the one that Remove must receive.
                        if (target.UDN == item.UDN)
                        {
                            isExist = true;
                            target = item as DMSElement;
                            break;
                        }
                    }

                    if (isExist && target != null)
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                            new Action(() =>
                            {
                                try
                                {
                                    //Add DMS Thread Stop
                                    target.KillAddDMSThread();

                                    //Media Clear
                                    target.MEDIA.Clear();

                                    DMSListViewModel.Instance.DMS_LIST.Remove(target);
                                    ContentListViewModel.Instance.ResetItemSource(false);
                                }
                                catch (Exception exp)
                                {
                                    Global.DebugLog(exp.ToString());
                                }
                            }));
                    }
                    // Checked after the Invoke above has returned, so removal of the last server,
                    // for example a count going from 1 to 0, is already reflected here.
                    if (DMSListViewModel.Instance.DMS_LIST.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                            new Action(() =>
                            {
                                try
                                {
                                    DLNAMainWindow mainview = DLNAWidget.GetMainView();
                                    mainview.DMS_LIST_VIEW.Notice_NotSearchNot.Visibility = Visibility.Visible;
                                }
                                catch (Exception exp)
                                {
                                    Global.DebugLog(exp.ToString());
                                }
                            }));
                    }
                }
            }
            catch (Exception exp)
            {
                Global.DebugLog(exp.ToString());
            }
        }

        // 우클릭 새로고침
        void MenuItem_Click_Refresh(object sender, RoutedEventArgs e)
        {
            // Reloads the selected server's top level: its add thread is stopped, its media
            // cleared, and the root container browsed again, with each returned entry added as a
            // root.
            try
            {
                lock (DMSListViewModel.Instance.DMS_LIST)
                {
                    DMSElement target = LB_DMS.SelectedItem as DMSElement;

                    foreach (DMSElement element in DMSListViewModel.Instance.DMS_LIST)
                    {
                        if (target.UDN == element.UDN)
                        {
                            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Action(() =>
                                    {
                                        try
                                        {
                                            element.KillAddDMSThread();
                                            element.MEDIA.Clear();
                                            // This locks the server object itself, not any
                                            // MediaElement.ThisLock.
                                            lock (element)
                                            {
                                                ArrayList rootMedias = null;
                                                // In UPnP ContentDirectory the root container has
                                                // object id "0".
                                                dapi_err_code errCode = DmcManager.Instance.DAPI_BROWSE(element.UDN, "0", ref rootMedias); // browse rootContainer
                                                if (errCode != dapi_err_code.DERR_NO_ERROR)
                                                {
                                                    // Handled like ReportBrowseError, except that the
                                                    // popup is owned by the main view; any other error
                                                    // is only logged, and in both cases MEDIA stays
                                                    // empty.
                                                    if (errCode == dapi_err_code.DERR_NO_RESPONSE)
                                                    {
                                                        Global.DebugLog("ERR:" + errCode);
                                                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                                                            new Action(() =>
                                                            {
                                                                string content = CalleVex.Common.Resources.Res.CHW_Msg_DisconnectedDeviceForSearching + "\n" + CalleVex.Common.Resources.Res.CHW_Msg_BackToSharedList;
                                                                CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), content, CalleVex.Common.Resources.Res.CHW_Title_DisconnectedDevice, CalleVex.UI.Dialogs.MessageBoxOption.OkOnly);
                                                                ContentListViewModel.Instance.ResetItemSource(false);
                                                            }));
                                                    }
                                                    else
                                                    {
                                                        Global.DebugLog("ERR:" + errCode);
                                                    }
                                                    // This return leaves only the dispatched delegate;
                                                    // the outer loop still reaches its break.
                                                    return;
                                                }
                                                if (rootMedias != null)
                                                {
                                                    foreach (MediaElement media in rootMedias)
                                                    {
                                                        Global.DebugLog("Add " + media.Title);
                                                        media.IsRoot = true;
                                                        // IsExistItems is set only when at least one root
                                                        // entry came back; an empty result leaves it
                                                        // unchanged.
                                                        element.IsExistItems = true;
                                                        element.MEDIA.Add(media);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception exp)
                                        {
                                            Global.DebugLog(exp.ToString());
                                        }
                                    }));
                            // Only the first server with a matching UDN is refreshed.
                            break;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Global.DebugLog("ERR:" + exp.Message);
            }
        }

        /// <summary>
        /// On tree selection, the selection is cleared in every other server's tree, and the
        /// content list is reloaded only when the selected server is the one that list already
        /// shows; TV_DMS_LIST_MouseLeftButtonUp covers the opposite case, so each click loads
        /// through exactly one of the two handlers.
        /// </summary>
        private void TV_DMS_LIST_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Selections held in Global.DirectoryItem and Global.DirectoryExpanderItem are dropped
            // first, so only one item across the views stays selected.
            if (Global.DirectoryItem != null)
            {
                Global.DirectoryItem.IsSelected = false;
            }
            if (Global.DirectoryExpanderItem != null)
            {
                Global.DirectoryExpanderItem.IsSelected = false;
            }
            Global.DebugLog("TV_DMS_LIST_SelectedItemChanged(ENTER)");
            try
            {
                TreeView tv = null;
                MediaElement me = null;
                DMSElement dmsElement = null;
                // Invoke runs the delegate to completion before returning, so the locals assigned
                // inside it can be read afterwards.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                        {
                            tv = sender as TreeView;

                            if (tv == null)
                                return;

                            // Each server entry's expander is found through its generated
                            // ListBoxItem, and that server's tree is cleared; entries whose
                            // containers have not been generated are skipped.
                            foreach (object item in LB_DMS.Items)
                            {
                                ListBoxItem lbItem = LB_DMS.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;

                                if (lbItem != null)
                                {
                                    Expander exp = CalleVex.Common.Util.VisualTreeSearch.GetDescendantByType(lbItem,
                                        typeof(Expander)) as Expander;
                                    if (exp != null)
                                    {
                                        if (exp.HasContent)
                                        {
                                            TreeView tmpTv = exp.Content as TreeView;
                                            ClearTreeViewSelection(tmpTv);
                                        }
                                    }
                                }
                            }

                            me = tv.SelectedItem as MediaElement;
                            dmsElement = (DMSElement)tv.DataContext;

                            // Mouse.DirectlyOver may be an element that is not a UIElement, in
                            // which case Global.DMSItem keeps its earlier value.
                            if (System.Windows.Input.Mouse.DirectlyOver as UIElement != null)
                            {
                                Global.DMSItem = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType((System.Windows.Input.Mouse.DirectlyOver as UIElement), typeof(TreeViewItem)) as TreeViewItem;
                            }
                            // The notice does not stop the load; the UDN check and loader still
                            // run for a server that is not yet loaded.
                            if (dmsElement.State != DMSElement.DMSState.DMSState_Loaded)
                            {
                                //로딩 중이거나 로딩 대기 중인 DMS 에 대한 처리
                                CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Notify, CalleVex.Common.Resources.Res.CHW_Msg_processing_dmslist, CalleVex.Common.Resources.Res.CMN_Information, CalleVex.UI.Dialogs.MessageBoxOption.OkOnly);

                            }

                        }));

                // CompareTo returns 0 only for equal strings, so the load happens here only for
                // the server the content list already belongs to.
                if (dmsElement.UDN.CompareTo(ContentListViewModel.Instance.DmsUDN) == 0)
                {
                    TV_DMS_LIST_SelectedItem(dmsElement.UDN, me);
                }
            }
            catch (Exception exp)
            {
                Global.DebugLog(exp.ToString());
            }

            Global.DebugLog("TV_DMS_LIST_SelectedItemChanged(EXIT)");
        }

        /// <summary>
        /// Loads the clicked folder when its server differs from the one the content list shows,
        /// and warns first if that server has not finished loading.
        /// </summary>
        private void TV_DMS_LIST_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Global.DebugLog("TV_DMS_LIST_MouseLeftButtonUp(ENTER)");
            try
            {
                TreeView tv = null;
                MediaElement me = null;
                DMSElement dmsElement = null;
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        tv = sender as TreeView;

                        if (tv == null)
                            return;

                        me = tv.SelectedItem as MediaElement;
                        dmsElement = (DMSElement)tv.DataContext;

                        if (dmsElement.State != DMSElement.DMSState.DMSState_Loaded)
                        {
                            //로딩 중이거나 로딩 대기 중인 DMS 에 대한 처리
                            CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Notify, CalleVex.Common.Resources.Res.CHW_Msg_processing_dmslist, CalleVex.Common.Resources.Res.CMN_Information, CalleVex.UI.Dialogs.MessageBoxOption.OkOnly);

                        }

                    }));

                if (dmsElement.UDN.CompareTo(ContentListViewModel.Instance.DmsUDN) != 0)
                {
                    TV_DMS_LIST_SelectedItem(dmsElement.UDN, me);
                }
            }
            catch (Exception exp)
            {
                Global.DebugLog(exp.ToString());
            }

            Global.DebugLog("TV_DMS_LIST_MouseLeftButtonUp(EXIT)");
        }

        /// <summary>
        /// Starts the background load for a folder, with at most one running loader kept in
        /// ContentListViewModel.SelectedItemChangedThread; a null folder starts nothing.
        /// </summary>
        private void TV_DMS_LIST_SelectedItem(string udn, MediaElement me)
        {
            try
            {
                Global.DebugLog("TV_DMS_LIST_SelectedItem : TITLE=" + ((me == null) ? "null" : me.Title));

                if (me == null)
                    return;

                if (ContentListViewModel.Instance.SelectedItemChangedThread != null &&
                    ContentListViewModel.Instance.SelectedItemChangedThread.IsAlive)
                {
                    // A loader that is still running for an earlier selection is aborted, so its
                    // results do not follow those of the new selection.
                    ContentListViewModel.Instance.SelectedItemChangedThread.Abort();
                    Global.DebugLog("Thread Abort:" + me.Title);
                }

                ContentListViewModel.Instance.SelectedItemChangedThread = new Thread(
                    () =>
                    {
                        DmsList_SelectedItemChanged_ThreadProc(udn, me);
                    });

                // As a background thread, the loader does not keep the process alive when the
                // application exits.
                ContentListViewModel.Instance.SelectedItemChangedThread.IsBackground = true;
                ContentListViewModel.Instance.SelectedItemChangedThread.Start();
            }
            catch (Exception exp)
            {
                Global.DebugLog(exp.ToString());
            }
        }

        /// <summary>
        /// A server that does not respond to a browse sends the content list back to the server
        /// list. Any other error is only logged.
        /// </summary>
        private void ReportBrowseError(dapi_err_code ret)
        {
            if (ret == dapi_err_code.DERR_NO_RESPONSE)
            {
                // Invoke marshals the popup and the content-list reset onto the UI thread; when
                // called from a background loader, that thread waits until the delegate returns.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        string content = CalleVex.Common.Resources.Res.CHW_Msg_DisconnectedDeviceForSearching + "\n" + CalleVex.Common.Resources.Res.CHW_Msg_BackToSharedList;
                        CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, content, CalleVex.Common.Resources.Res.CHW_Title_DisconnectedDevice, CalleVex.UI.Dialogs.MessageBoxOption.OkOnly);
                        ContentListViewModel.Instance.ResetItemSource(false);
                    }));
            }
            else
            {
                Global.DebugLog("ERR:" + ret);
            }
        }

        /// <summary>
        /// Loads a selected folder in the background: its children are fetched once if needed, then
        /// its own items are browsed and put into the content list with a derived DIRTYPE, each
        /// child folder's items are appended in turn, and PlayIndex is set to -1. Any browse error
        /// is reported and ends the procedure.
        /// </summary>
        private void DmsList_SelectedItemChanged_ThreadProc(string udn, MediaElement me)
        {
            try
            {
                Global.DebugLog("TV_DMS_LIST_SelectedItemChanged_ThreadProc(ENTER)");
                ArrayList loadedList = null;
                dapi_err_code ret = dapi_err_code.DERR_NO_ERROR;
                lock (me.ThisLock)
                {
                    // A folder is browsed only if it has no children and has never been loaded, so
                    // a folder that loaded as empty is not browsed again.
                    if (me.SubElement.Count == 0 && !me.subElementLoaded)
                    {
                        //Connection Test 를 하지 않고 DAPI_BROWSE 에서 끊긴 DMS에 대해 Error를 출력한다.
                        //또한 에러가 발생되면 무조건 DMS List로 돌아가도록 한다.
                        ArrayList elementList = null;
                        ret = DmcManager.Instance.DAPI_BROWSE(udn, me.Id, ref elementList);
                        // Null becomes an empty list, so a successful browse with no children
                        // still reaches the step that sets the loaded flag.
                        loadedList = (elementList != null) ? elementList : new ArrayList();
                    }
                    else
                    {
                        Global.DebugLog("SUB_ELEMENT ALREADY LOADED:" + me.Title);
                    }
                }
                // When loading was skipped, ret keeps its initial DERR_NO_ERROR and execution
                // continues.
                if (ret != dapi_err_code.DERR_NO_ERROR)
                {
                    ReportBrowseError(ret);
                    return;
                }
                if (loadedList != null)
                {
                    // All children are added and the flag set in one step on the UI thread.
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new Action(() =>
                        {
                            // The condition is tested again on the UI thread because the lock has
                            // already been released and MenuItem_Click_FolderRefresh may have
                            // filled the folder meanwhile.
                            if (me.SubElement.Count == 0 && !me.subElementLoaded)
                            {
                                foreach (MediaElement element in loadedList)
                                {
                                    me.SubElement.Add(element);
                                }
                                me.subElementLoaded = true;
                            }
                        }));
                    Global.DebugLog("SUB_ELEMENT_LOADED:" + me.Title);
                }

                // Tells SetListViewType whether the folder has subfolders, for example true when
                // two child folders were loaded.
                bool folder = me.SubElement.Count > 0;
                ArrayList mediaList = null;
                // The browse with false fetches this folder's own items for the content list,
                // unlike the child-folder browse above.
                dapi_err_code browseRet = DmcManager.Instance.DAPI_BROWSE(udn, me.Id, ref mediaList, false);
                if (browseRet != dapi_err_code.DERR_NO_ERROR)
                {
                    ReportBrowseError(browseRet);
                    return;
                }

                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        try
                        {
                            // Same derivation as in MenuItem_Click_FolderPlay: a single shared
                            // media type picks SOUND, VIDEO or IMAGE, and anything else gives
                            // UNKNOWN.
                            DIRTYPE type = DIRTYPE.UNKNOWN;
                            bool isOnlyOneKind = true;
                            if (mediaList != null && mediaList.Count > 0)
                            {
                                MediaElement firstMediaElement = (MediaElement)mediaList[0];
                                if (firstMediaElement != null)
                                {
                                    foreach (MediaElement item in mediaList)
                                    {
                                        if (item.MediaType != firstMediaElement.MediaType)
                                        {
                                            isOnlyOneKind = false;
                                        }
                                    }
                                    if (isOnlyOneKind)
                                    {
                                        switch (firstMediaElement.MediaType)
                                        {
                                            case CalleVex.Media.EMediaType.Sound:
                                                type = DIRTYPE.SOUND;
                                                break;
                                            case CalleVex.Media.EMediaType.Video:
                                                type = DIRTYPE.VIDEO;
                                                break;
                                            case CalleVex.Media.EMediaType.Image:
                                                type = DIRTYPE.IMAGE;
                                                break;
                                            default:
                                                type = DIRTYPE.UNKNOWN;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        type = DIRTYPE.UNKNOWN;
                                    }
                                }
                            }
                            else
                            {
                                type = DIRTYPE.UNKNOWN;
                            }

                            ContentListViewModel.Instance.SetListViewType(type, folder, udn);
                            ContentListViewModel.Instance.RootElement.SubElement.AddMediaList(mediaList, me.Id, me.Title);
                        }
                        catch (Exception exp)
                        {
                            Global.DebugLog(exp.ToString());
                        }
                    }));

                // Each child folder's items are appended under that folder's id and title, after
                // the parent's list; the first failed browse reports the error and skips the
                // remaining folders.
                foreach (MediaElement subElement in me.SubElement)
                {
                    ArrayList subElementList = null;
                    dapi_err_code subRet = DmcManager.Instance.DAPI_BROWSE(udn, subElement.Id, ref subElementList, false);
                    if (subRet != dapi_err_code.DERR_NO_ERROR)
                    {
                        ReportBrowseError(subRet);
                        return;
                    }
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new Action(() =>
                        {
                            try
                            {
                                ContentListViewModel.Instance.RootElement.SubElement.AddMediaList(subElementList, subElement.Id, subElement.Title);
                            }
                            catch (Exception exp)
                            {
                                Global.DebugLog(exp.ToString());
                            }
                        }));
                }
                // Reached only when every browse succeeded, since each error path returns before
                // this line.
                ContentListViewModel.Instance.ListViewInfo.PlayIndex = -1;
                Global.DebugLog("TV_DMS_LIST_SelectedItemChanged_ThreadProc(EXIT)");
            }
            catch (Exception exp)
            {
                Global.DebugLog(exp.ToString());
            }
        }

        private void TV_DMS_LIST_Expanded(object sender, RoutedEventArgs e)
        {
            //사용하지 않음.
        }

        /// <summary>
        /// Loads the grandchildren of a folder: every child not yet loaded is browsed under its own
        /// ThisLock, its results are added through the dispatcher, and the child is then marked
        /// loaded.
        /// </summary>
        private void DmsListExpandThreadProc(MediaElement me, string udn)
        {
            Global.DebugLog("DMSListView.DmsListExpandThreadProc(ENTER)");
            try
            {
                foreach (MediaElement element in me.SubElement)
                {
                    Global.DebugLog("Before lock");
                    lock (element.ThisLock)
                    {
                        // Same once-only condition as in DmsList_SelectedItemChanged_ThreadProc,
                        // with the test and the load under one lock.
                        if (element.SubElement.Count == 0 && (!element.subElementLoaded))
                        {
                            ArrayList elementList = null;
                            dapi_err_code ret = DmcManager.Instance.DAPI_BROWSE(udn, element.Id, ref elementList);
                            if (ret != dapi_err_code.DERR_NO_ERROR)
                            {
                                ReportBrowseError(ret);
                                // Returns on the first failed browse, leaving the remaining
                                // children unloaded and that child's flag unset.
                                return;
                            }
                            if (elementList != null)
                            {
                                foreach (MediaElement el in elementList)
                                {
                                    Global.DebugLog("TITLE - " + el.Title + " - " + el.Id);
                                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                                        new Action(() =>
                                        {
                                            element.SubElement.Add(el);
                                        }));
                                }
                            }
                            // Set inside the lock after the adds, and also when a successful
                            // browse returned null.
                            element.subElementLoaded = true;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Global.DebugLog(exp.ToString());
            }
            Global.DebugLog("DMSListView.DmsListExpandThreadProc(EXIT)");
        }

        #endregion

        #endregion //Methods
    }
}
