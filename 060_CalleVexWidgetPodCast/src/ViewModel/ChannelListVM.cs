/*
 * Keeps the podcast library's in-memory channel and group lists in step with the database and with
 * the flat list the view binds to. On construction it reads groups, channels, posts and media from
 * DBManager tables, builds the object graph, and later starts feed updates for subscribed
 * channels. ChannelCollection and GroupCollection hold the data: their change handlers place each
 * channel under its group or into LibraryAreaItemList, so adds and removes go through those two
 * collections. Add, update and delete operations are written through PodCastDBHelper, while
 * fetching, downloading and page switching go through the IMainModule given to the constructor.
 */
using CalleVex.UI.Common;
using CalleVex.Widget.PodCast.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CalleVex.Widget.PodCast.Commands;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Resources;
using CalleVex.Common;
using System.IO;
using CalleVex.Widget.PodCast.View.Popup;
using System.Data;
using CalleVex.Common.Data;
using CalleVex.Common.Util;

namespace CalleVex.Widget.PodCast.ViewModel
{
    public class ChannelListVM : ViewModelBase
    {
        #region [Member Variables]
        /// <summary>
        /// Main module supplied by the constructor and used for channel selection, page switching,
        /// downloads, feed fetching and command routing; InitializeChannelListData already calls
        /// it, so it must be set before loading.
        /// </summary>
        private IMainModule _mainMethods;
        /// <summary>
        /// Flat list the view shows: top-level channels and groups ordered by SortOrder, while
        /// channels that belong to a group live in that group's ChildChannelList instead.
        /// </summary>
        private ObservableCollection<LibraryAreaItem> _libraryAreaItemList;
        private ObservableCollection<PodCastChannelInfo> _channelCollection;
        private ObservableCollection<PodCastGroupInfo> _groupCollection;
        private LibraryAreaItem _selectedItem;
        private ICommand _podCastCommand;
        #endregion

        #region [Properties]
        public ObservableCollection<LibraryAreaItem> LibraryAreaItemList
        {
            get
            {
                if (_libraryAreaItemList == null)
                {
                    _libraryAreaItemList = new ObservableCollection<LibraryAreaItem>();
                }
                return _libraryAreaItemList;
            }
        }
        /// <summary>
        /// Created on first access with its change handler attached, so every channel added or
        /// removed here is also placed into or taken out of a group or LibraryAreaItemList.
        /// </summary>
        public ObservableCollection<PodCastChannelInfo> ChannelCollection
        {
            get
            {
                if (_channelCollection == null)
                {
                    _channelCollection = new ObservableCollection<PodCastChannelInfo>();
                    _channelCollection.CollectionChanged += new NotifyCollectionChangedEventHandler(OnChannelCollectionChanged);
                }
                return _channelCollection;
            }
        }
        /// <summary>
        /// Created lazily like ChannelCollection; groups must be added here before their channels,
        /// because the channel handler looks groups up only at add time and nothing in this class
        /// moves a channel later.
        /// </summary>
        public ObservableCollection<PodCastGroupInfo> GroupCollection
        {
            get
            {
                if (_groupCollection == null)
                {
                    _groupCollection = new ObservableCollection<PodCastGroupInfo>();
                    _groupCollection.CollectionChanged += new NotifyCollectionChangedEventHandler(OnGroupCollectionChanged);
                }
                return _groupCollection;
            }
        }
        /// <summary>
        /// Mirrors group adds and removes into LibraryAreaItemList; added groups are appended at
        /// the end, not placed by SortOrder. Other actions such as Reset, Replace or Move are
        /// ignored, so clearing GroupCollection leaves LibraryAreaItemList unchanged.
        /// </summary>
        private void OnGroupCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems)
                        {
                            LibraryAreaItemList.Add(item as LibraryAreaItem);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            LibraryAreaItemList.Remove(item as LibraryAreaItem);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Puts each added channel into the ChildChannelList of every group whose NID equals its
        /// GroupNID; only when no group matches is it inserted into LibraryAreaItemList. Removal
        /// repeats the same lookup, so a channel's GroupNID must not change while it is in the
        /// collection, or the removal looks in the wrong place.
        /// </summary>
        private void OnChannelCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems)
                        {
                            PodCastChannelInfo channelInfo = item as PodCastChannelInfo;
                            if (channelInfo != null)
                            {
                                bool isGroupChannel = false;
                                foreach (var groupItem in GroupCollection)
                                {
                                    if (groupItem.NID == channelInfo.GroupNID)
                                    {
                                        groupItem.ChildChannelList.Add(channelInfo);
                                        isGroupChannel = true;
                                    }
                                }

                                if (!isGroupChannel)
                                {
                                    bool isChannelAddOk = false;
                                    // Inserts before the first item whose SortOrder is strictly
                                    // greater. Example: orders [0, 2, 5] and a new channel with 3
                                    // give [0, 2, 3, 5]; a channel from AddChannel with
                                    // int.MaxValue finds no greater item and is appended below.
                                    for (int i = 0; i < LibraryAreaItemList.Count; i++)
                                    {
                                        LibraryAreaItem libraryItem = LibraryAreaItemList[i];
                                        if (libraryItem.SortOrder > channelInfo.SortOrder)
                                        {
                                            LibraryAreaItemList.Insert(i, (LibraryAreaItem)channelInfo);
                                            isChannelAddOk = true;
                                            break;
                                        }
                                    }
                                    if (!isChannelAddOk)
                                    {
                                        LibraryAreaItemList.Add((LibraryAreaItem)channelInfo);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            PodCastChannelInfo channelInfo = item as PodCastChannelInfo;
                            if (channelInfo != null)
                            {
                                bool isGroupChannel = false;
                                foreach (var groupItem in GroupCollection)
                                {
                                    if (groupItem.NID == channelInfo.GroupNID)
                                    {
                                        groupItem.ChildChannelList.Remove(channelInfo);
                                        isGroupChannel = true;
                                    }
                                }
                                if (!isGroupChannel)
                                {
                                    LibraryAreaItemList.Remove((LibraryAreaItem)channelInfo);
                                }
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// For each item at i it first looks backward for an earlier item with a larger order whose
        /// predecessor is smaller; failing that, it looks forward for a later item with a smaller
        /// order that is last or whose successor is larger. Example: [1, 3, 2] at i=1 finds nothing
        /// before, then j=2 holds 2 and is last, so 3 is reinserted at index 2, giving [1, 2, 3].
        /// Equal orders never trigger a move.
        /// </summary>
        private void SortLibraryAreaList()
        {
            if (LibraryAreaItemList.Count >= 2)
            {
                for (int i = 1; i < LibraryAreaItemList.Count; i++)
                {
                    bool isBreak = false;
                    for (int j = i - 1; j >= 0; j--)
                    {
                        if (LibraryAreaItemList[i].SortOrder < LibraryAreaItemList[j].SortOrder)
                        {
                            if (j == 0 || LibraryAreaItemList[j - 1].SortOrder < LibraryAreaItemList[i].SortOrder)
                            {
                                LibraryAreaItem temp = LibraryAreaItemList[i];
                                // Removing before inserting shifts later indices down by one; in
                                // the backward case j is below i, so index j is unaffected, while
                                // in the forward case the item lands just after the one formerly
                                // at j.
                                LibraryAreaItemList.Remove(temp);
                                LibraryAreaItemList.Insert(j, temp);
                                isBreak = true;
                                break;
                            }
                        }
                    }
                    if (!isBreak && i + 1 < LibraryAreaItemList.Count)
                    {
                        for (int j = i + 1; j < LibraryAreaItemList.Count; j++)
                        {
                            if (LibraryAreaItemList[i].SortOrder > LibraryAreaItemList[j].SortOrder)
                            {
                                if (j == LibraryAreaItemList.Count - 1 || LibraryAreaItemList[j + 1].SortOrder > LibraryAreaItemList[i].SortOrder)
                                {
                                    LibraryAreaItem temp = LibraryAreaItemList[i];
                                    LibraryAreaItemList.Remove(temp);
                                    LibraryAreaItemList.Insert(j, temp);
                                    isBreak = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only channel selections are forwarded to the main module, before the change notice; a
        /// selected group is stored and announced but selects no channel.
        /// </summary>
        public LibraryAreaItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                if (value is PodCastChannelInfo)
                {
                    _mainMethods.SelectChannel((PodCastChannelInfo)value);
                }
                OnPropertyChanged("SelectedItem");
            }
        }
        #endregion

        #region MainModule Call Methods
        /// <summary>
        /// Persists the current display order when the list closes.
        /// </summary>
        public void OnClose()
        {
            UpdateSortOrder();
        }
        /// <summary>
        /// Renumbers from 0 in LibraryAreaItemList order, gives a group's children the numbers
        /// right after the group, and writes each item to the database. Example: [channel A, group
        /// G with c1 and c2, channel B] gives A=0, G=1, c1=2, c2=3, B=4. This replaces the
        /// int.MaxValue that AddChannel assigns.
        /// </summary>
        public void UpdateSortOrder()
        {
            int sortOrder = 0;
            foreach (LibraryAreaItem item in LibraryAreaItemList)
            {
                item.SortOrder = sortOrder;
                sortOrder++;
                if (item is PodCastChannelInfo)
                {
                    PodCastChannelInfo channelInfo = (PodCastChannelInfo)item;
                    PodCastDBHelper.UpdateChannel(channelInfo);
                }
                else if (item is PodCastGroupInfo)
                {
                    PodCastGroupInfo groupInfo = (PodCastGroupInfo)item;
                    PodCastDBHelper.UpdateGroup(groupInfo);
                    foreach (PodCastChannelInfo childChannel in groupInfo.ChildChannelList)
                    {
                        childChannel.SortOrder = sortOrder;
                        sortOrder++;
                        PodCastDBHelper.UpdateChannel(childChannel);
                    }
                }
            }
        }
        /// <summary>
        /// Rejects a duplicate title with a notice and requires a non-empty ChannelURL, returning
        /// false otherwise; the channel joins the collections only after the database insert
        /// succeeds.
        /// </summary>
        public bool AddChannel(PodCastChannelInfo channelInfo)
        {
            if (CheckChannelTitleExist(channelInfo.Title))
            {
                //The channel already exists. Please change the name and try again.
                PopupHelper.MessageBoxPopup(Res.PCW_MessageExistChannel,
                                              Res.CMN_Notice,
                                              MessageBoxOption.Ok);
                return false;

            }
            if (channelInfo.ChannelURL != null && channelInfo.ChannelURL.Length > 0)
            {
                channelInfo.SubscriptChannel = true;
                channelInfo.UseDefaultSetting = true;
                channelInfo.ChannelState = ChannelStatus.Normal;
                channelInfo.LastUpdateDate = DateTime.UtcNow;
                // Makes the collection handler place a new top-level channel after every existing
                // item; UpdateSortOrder below turns this into a real position.
                channelInfo.SortOrder = int.MaxValue;
                if (PodCastDBHelper.AddChannel(channelInfo))
                {
                    int count = 0;
                    // Each fetched post is written to the database before the channel joins
                    // ChannelCollection.
                    foreach (PodCastPostItem item in channelInfo.ChannelItemCollection)
                    {
                        PodCastDBHelper.AddPost(item, false);
                        count++;
                    }
                    // Adding here runs OnChannelCollectionChanged to place the channel; it must
                    // happen before MaintainChannel, because DeletePost only removes posts of
                    // channels found in ChannelCollection.
                    ChannelCollection.Add(channelInfo);

                    MaintainChannel(channelInfo);
                    UpdateUnreadPostCount(channelInfo);
                    channelInfo.UpdateLastBuildDate();

                    UpdateSortOrder();

                    return true;

                }
            }
            return false;

        }
        /// <summary>
        /// Updates only the first channel with a matching URL; an unknown URL does nothing.
        /// </summary>
        public void UpdateUnreadPostCount(string channelURL)
        {
            foreach (PodCastChannelInfo channelInfo in ChannelCollection)
            {
                if (channelInfo.ChannelURL == channelURL)
                {
                    UpdateUnreadPostCount(channelInfo);
                    break;
                }
            }
        }
        /// <summary>
        /// Counts posts whose Status is New; no other status is counted.
        /// </summary>
        public void UpdateUnreadPostCount(PodCastChannelInfo channelInfo)
        {
            int unreadCount = 0;
            foreach (PodCastPostItem item in channelInfo.ChannelItemCollection)
            {
                if (item.Status == PodCastPostItemStatus.New)
                {
                    unreadCount++;
                }
            }
            channelInfo.UnreadCount = unreadCount;
        }
        /// <summary>
        /// Deletes posts from a copied array, because DeletePost removes from ChannelItemCollection
        /// and changing a collection during foreach throws. Posts stay deleted even if the
        /// channel's database delete fails and false is returned. On success the channel leaves
        /// ChannelCollection, and so its group or the library list, and a Channel page falls back
        /// to AllChannel.
        /// </summary>
        public bool DeleteChannel(PodCastChannelInfo channelInfo, bool deleteDownloadedFile)
        {
            PodCastPostItem[] itemList = new PodCastPostItem[channelInfo.ChannelItemCollection.Count];
            channelInfo.ChannelItemCollection.CopyTo(itemList, 0);
            foreach (PodCastPostItem item in itemList)
            {
                DeletePost(item, deleteDownloadedFile);
            }
            if (PodCastDBHelper.DeleteChannel(channelInfo.NID))
            {
                ChannelCollection.Remove(channelInfo);
                if (_mainMethods.GetPage() == PageType.Channel)
                {
                    _mainMethods.SetPage(PageType.AllChannel);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Requires a non-empty name and a successful database insert; it does not consult
        /// CheckGroupExist, and the collection handler appends the new group to
        /// LibraryAreaItemList.
        /// </summary>
        public bool AddGroup(PodCastGroupInfo groupInfo)
        {
            if (groupInfo.Name != null && groupInfo.Name.Length > 0)
            {
                if (PodCastDBHelper.AddGroup(groupInfo))
                {
                    GroupCollection.Add(groupInfo);
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Exact, case-sensitive name comparison over GroupCollection.
        /// </summary>
        public bool CheckGroupExist(string newGroupName)
        {
            foreach (PodCastGroupInfo groupInfo in GroupCollection)
            {
                if (groupInfo.Name == newGroupName)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Exact, case-sensitive title comparison; AddChannel uses it to reject duplicates.
        /// </summary>
        public bool CheckChannelTitleExist(string channelTitle)
        {
            foreach (PodCastChannelInfo channelInfo in ChannelCollection)
            {
                if (channelInfo.Title == channelTitle)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Renames in place and returns the same instance; no empty-name or duplicate check is made
        /// here.
        /// </summary>
        public PodCastGroupInfo RenameGroup(PodCastGroupInfo oldGroupInfo, string newName)
        {
            oldGroupInfo.Name = newName;
            PodCastDBHelper.UpdateGroup(oldGroupInfo);
            return oldGroupInfo;
        }
        /// <summary>
        /// Deletes child channels from a copied array, because each DeleteChannel takes the channel
        /// out of this ChildChannelList through the collection handler. The group leaves
        /// GroupCollection, and so the library list, only if its database delete succeeds.
        /// </summary>
        public void DeleteGroup(PodCastGroupInfo groupInfo, bool deleteDownloadedFile)
        {
            PodCastChannelInfo[] channelInfoList = new PodCastChannelInfo[groupInfo.ChildChannelList.Count];
            groupInfo.ChildChannelList.CopyTo(channelInfoList, 0);
            foreach (PodCastChannelInfo channelInfo in channelInfoList)
            {
                DeleteChannel(channelInfo, deleteDownloadedFile);
            }
            if (PodCastDBHelper.DeleteGroup(groupInfo.NID))
            {
                GroupCollection.Remove(groupInfo);
            }
        }
        /// <summary>
        /// Acts on every channel in ChannelCollection whose URL equals the post's; a post whose
        /// channel is not there is only followed by the state refresh at the end. If deleting the
        /// file throws, a notice is shown and the method returns before anything else is removed or
        /// refreshed.
        /// </summary>
        public void DeletePost(PodCastPostItem postItem, bool deleteDownloadedFile)
        {
            foreach (PodCastChannelInfo channelInfo in ChannelCollection)
            {
                if (postItem.ChannelURL == channelInfo.ChannelURL)
                {
                    if (deleteDownloadedFile)
                    {
                        try
                        {
                            if (postItem.Media.FilePath != null && postItem.Media.FilePath.Length > 0 && File.Exists(postItem.Media.FilePath))
                            {
                                File.Delete(postItem.Media.FilePath);
                            }
                        }
                        catch (Exception)
                        {
                            PopupHelper.MessageBoxPopup(Res.MMW_MSG_DeleteFail,
                                                              Res.CMN_Notice,
                                                              MessageBoxOption.Ok);
                            return;
                        }
                    }
                    postItem.CancelDownload();
                    channelInfo.ChannelItemCollection.Remove(postItem);
                    PodCastDBHelper.DeletePost(postItem.NID);

                    // Iterates a snapshot array so removing from the live download collection does
                    // not disturb the loop; entries match by reference to this post object.
                    PodCastDownloadInfo[] downloadInfoList = _mainMethods.GetDownloadInfoCollection().ToArray();
                    foreach (PodCastDownloadInfo info in downloadInfoList)
                    {
                        if (info != null && info.PostInfo == postItem)
                        {
                            _mainMethods.GetDownloadInfoCollection().Remove(info);
                        }
                    }

                    _mainMethods.GetDownloadCompletedPostCollection().Remove(postItem);
                }
            }

            // Refreshes state on channels with this URL in the main module's channel list rather
            // than ChannelCollection.
            foreach (PodCastChannelInfo channelInfo in _mainMethods.GetAllChannelCollection())
            {
                if (channelInfo.ChannelURL == postItem.ChannelURL)
                {
                    channelInfo.UpdateChannelState();
                }
            }
        }
        /// <summary>
        /// One-shot handler: it detaches itself first, then adds the fetched channel on Success or
        /// shows a notice on NotPodCast; any other result is dropped without a message.
        /// </summary>
        public void PodCastAddFeedCompleted(object obj, PodCastFeedTask args)
        {
            args.Completed -= new FeedComplete(PodCastAddFeedCompleted);
            if (args.IsSuccess == UpdateResult.Success)
            {
                AddChannel(args.ChannelInfo);
            }
            else if (args.IsSuccess == UpdateResult.NotPodCast)
            {
                PopupHelper.MessageBoxPopup(Res.PCW_MessageNotPodcastChannel,
                                              Res.CMN_Notice,
                                              MessageBoxOption.Ok);
            }
        
        }

        /// <summary>
        /// One-shot handler for UpdateChannel. On Success it merges into the existing channel only
        /// posts published strictly after its LastUpdateDate, then stamps the time, persists, trims
        /// and recounts. On NotAuthority it asks for address details on the UI thread and
        /// unsubscribes the channel if the dialog is not confirmed. When OldChannelInfo is set,
        /// InUpdateProcess is cleared at the end so UpdateChannel will run for it again.
        /// </summary>
        public void PodCastUpdateFeedCompleted(object obj, PodCastFeedTask args)
        {
            args.Completed -= new FeedComplete(PodCastUpdateFeedCompleted);
            if (args.IsSuccess == UpdateResult.Success)
            {
                try
                {
                    DateTime lastUpdateTime = args.OldChannelInfo.LastUpdateDate;
                    foreach (PodCastPostItem item in args.ChannelInfo.ChannelItemCollection)
                    {
                        DateTime postPublishTime = item.PublishDate;
                        // Example: with LastUpdateDate 10:00, posts at 09:30 and 10:15 add only
                        // the 10:15 post; a post at exactly 10:00 is skipped.
                        if (postPublishTime > lastUpdateTime)
                        {
                            PodCastDBHelper.AddPost(item, false);
                            args.OldChannelInfo.ChannelItemCollection.Add(item);
                        }
                    }
                    args.OldChannelInfo.LastUpdateDate = DateTime.UtcNow;
                    PodCastDBHelper.UpdateChannel(args.OldChannelInfo);
                    MaintainChannel(args.OldChannelInfo);
                    UpdateUnreadPostCount(args.OldChannelInfo);
                }
                catch (Exception ex)
                {
                    // Failures are appended with a timestamp to a Unicode log file under the
                    // user's application data folder, so the flag reset below still runs.
                    string logDirPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor";
                    System.IO.File.AppendAllText(logDirPath + "\\Log_Exception.log", "\r\n" + System.DateTime.Now.ToString() + " :\r(PodCast:WebClient_DownloadFileAsyncCompleted)" + ex.Source + ex.Message + "\r\n", System.Text.Encoding.Unicode);
                }
            }
            else if (args.IsSuccess == UpdateResult.NotAuthority)
            {
                // Invoke waits until the delegate, including the modal dialog, finishes, so
                // InUpdateProcess is cleared only after the user answers.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        var popup = new AddressDlg();
                        popup.DataContext = CreateAddChannelVM(args.OldChannelInfo, true);

                        if (PopupHelper.ModalPopup(popup, Res.PCW_AddChannel) != MessageBoxResult.OK)
                        {
                            args.OldChannelInfo.SubscriptChannel = false;
                            PodCastDBHelper.UpdateChannel(args.OldChannelInfo);
                        }
                    }
                    )
                    );
            }

            if (args.OldChannelInfo != null)
            {
                args.OldChannelInfo.InUpdateProcess = false;
            }
        }
        /// <summary>
        /// Applies retention and auto-download counts, taken from the registry defaults when
        /// UseDefaultSetting is set, then prepares the channel folder and persists the channel. A
        /// count of 0 or less turns that step off.
        /// </summary>
        private void MaintainChannel(PodCastChannelInfo channelInfo)
        {
            int maintainCount = 0;
            
            if (channelInfo.UseDefaultSetting)
            {
                maintainCount = PodCastRegistryHelper.DefaultMaintainPostCount;
            }
            else
            {
                maintainCount = channelInfo.MaintainedPostCount;
            }

            if (maintainCount > 0)
            {
                if (channelInfo.ChannelItemCollection.Count > maintainCount)
                {
                    // Removes from index 0 until the limit is met. Example: 12 posts with a limit
                    // of 10 delete the first two. The count check stops the loop when DeletePost
                    // removed nothing, for instance when the channel is not in ChannelCollection,
                    // which would otherwise loop forever.
                    while (channelInfo.ChannelItemCollection.Count > maintainCount)
                    {
                        int countBefore = channelInfo.ChannelItemCollection.Count;
                        DeletePost(channelInfo.ChannelItemCollection[0], false);
                        if (channelInfo.ChannelItemCollection.Count == countBefore)
                        {
                            break;
                        }
                    }
                }
            }
            
            int autoDownloadCount = 0;
            if (channelInfo.UseDefaultSetting)
            {
                autoDownloadCount = PodCastRegistryHelper.DefaultAutoDownloadCount;
            }
            else
            {
                autoDownloadCount = channelInfo.AutoDownloadPostCount;
            }

            // Clamped to the post count and taken from the end of the collection. Example: 5 posts
            // and a setting of 2 download indices 4 and 3.
            if (autoDownloadCount > channelInfo.ChannelItemCollection.Count)
            {
                autoDownloadCount = channelInfo.ChannelItemCollection.Count;
            }
            if (autoDownloadCount > 0)
            {
                for (int i = 0; i < autoDownloadCount; i++)
                {
                    _mainMethods.DownloadPost(channelInfo.ChannelItemCollection[channelInfo.ChannelItemCollection.Count - (i + 1)]);
                }
            }

            // Folder is the download root, then Podcast, then the title passed through
            // ConvertAvailableFileName; InitializeChannelListData builds the same path, so both
            // must change together for LocalImagePath to agree.
            string pathString = RegistryManager.GetDownloadFolderPath() +
                                "\\Podcast\\"
                                + PodCastUtil.ConvertAvailableFileName(channelInfo.Title);

            if(false == Directory.Exists(pathString))
            {
                Directory.CreateDirectory(pathString);
            }

            channelInfo.LocalImagePath = pathString + "\\" + "channel.jpg";
            PodCastUtil.WriteChannelFileFromChannelInfo(channelInfo);

            PodCastDBHelper.UpdateChannel(channelInfo);
        }

        /// <summary>
        /// Requests a feed update for each channel; UpdateChannel skips those already updating or
        /// not subscribed.
        /// </summary>
        public void UpdateAllChannel()
        {
            foreach (PodCastChannelInfo channelInfo in ChannelCollection)
            {
                UpdateChannel(channelInfo);
            }
        }

        /// <summary>
        /// Builds the dialog model used both for adding a channel and, with isModify true, for
        /// re-entering a channel's address after NotAuthority; it receives this GroupCollection
        /// reference.
        /// </summary>
        public AddChannelVM CreateAddChannelVM(PodCastChannelInfo channelInfo, bool isModify)
        {
            return new AddChannelVM(_mainMethods)
            {
                OldChannelInfo = channelInfo,
                IsModify = isModify,
                GroupCollection = this.GroupCollection
            };
        }

        /// <summary>
        /// Ignores null, in-progress and unsubscribed channels, then starts an asynchronous fetch
        /// of the channel URL whose result arrives in PodCastUpdateFeedCompleted.
        /// </summary>
        public void UpdateChannel(PodCastChannelInfo channelInfo)
        {
            if (channelInfo == null || channelInfo.InUpdateProcess || !channelInfo.SubscriptChannel)
            {
                return;
            }
            PodCastFeedTask task = new PodCastFeedTask(channelInfo);
            task.Url = channelInfo.ChannelURL;
            task.Completed += new FeedComplete(PodCastUpdateFeedCompleted);
            _mainMethods.AsyncFeedRss(task);
        }
        /// <summary>
        /// Returns true once the fetch is queued, not when the channel is stored; the add happens
        /// later in PodCastAddFeedCompleted and may still fail on a duplicate title. An empty URL,
        /// or one the main module already reports, returns false.
        /// </summary>
        public bool AddChannel(string channelURL)
        {
            if (channelURL == null || channelURL.Length == 0
                || _mainMethods.CheckChannelExist(channelURL) != null)
                return false;

            PodCastFeedTask task = new PodCastFeedTask(null);
            task.Url = channelURL;
            task.Completed += new FeedComplete(PodCastAddFeedCompleted);
            _mainMethods.AsyncFeedRss(task);
            return true;
        }
        #endregion

        #region Constructors
        public ChannelListVM(IMainModule mainMethods)
        {
            _mainMethods = mainMethods;
            
            InitializeChannelListData();
        }

        /// <summary>
        /// Loads groups before channels so each channel's group already exists when
        /// OnChannelCollectionChanged runs. For each channel every post row is scanned, and a post
        /// is kept only if at least one media row for its NID parses. Parse failures for a group or
        /// a post are logged and that entry is skipped.
        /// </summary>
        public void InitializeChannelListData()
        {
            DataTable groupInfoTable = DBManager.Instance.GetTable(DBManager._tableEnum.TablePodCastGroups);
            DataRow[] groupInfoList = groupInfoTable.Select("", "SortOrder");
            DataTable channelInfoTable = DBManager.Instance.GetTable(DBManager._tableEnum.TablePodCastChannels);
            DataRow[] channelInfoList = channelInfoTable.Select("", "SortOrder");
            DataTable postInfoTable = DBManager.Instance.GetTable(DBManager._tableEnum.TablePodCastPosts);
            DataTable mediaInfoTable = DBManager.Instance.GetTable(DBManager._tableEnum.TablePodCastMedias);
            foreach (DataRow groupInfoRow in groupInfoList)
            {
                try
                {
                    PodCastGroupInfo groupInfo = PodCastDBHelper.GetGroupInfoFromRow(groupInfoRow);
                    if (groupInfo != null)
                    {
                        GroupCollection.Add(groupInfo);
                    }
                }
                catch (Exception)
                {
                    OBRARENLogger.Log("[InitializeChannelListData] GroupCollection Add Failed");
                }
            }
            // Channels are added in table row order; the handler's SortOrder insertion and
            // SortLibraryAreaList below arrange the library list.
            foreach (DataRow channelInfoRow in channelInfoTable.Rows)
            {
                PodCastChannelInfo channelInfo = PodCastDBHelper.GetChannelInfoFromRow(channelInfoRow);
                if (channelInfo != null)
                {
                    channelInfo.ChannelItemCollection = new ObservableCollection<PodCastPostItem>();
                    foreach (DataRow postInfoRow in postInfoTable.Rows)
                    {
                        try
                        {
                            bool isSuccess = false;
                            PodCastPostItem postItem = PodCastDBHelper.GetPostFromRow(postInfoRow);
                            if (postItem.ChannelURL == channelInfo.ChannelURL)
                            {
                                try
                                {
                                    // With several media rows, the last one parsed becomes the
                                    // post's Media.
                                    DataRow[] mediaList = mediaInfoTable.Select("PostNID=" + postItem.NID);
                                    foreach (DataRow mediaInfoRow in mediaList)
                                    {
                                        PodCastMediaInfo mediaInfo = PodCastDBHelper.GetMediaFromRow(mediaInfoRow);
                                        if (mediaInfo != null)
                                        {
                                            postItem.Media = mediaInfo;

                                            // A post marked NotDownloaded whose media file exists
                                            // on disk is treated as New.
                                            if (postItem.Status == PodCastPostItemStatus.NotDownloaded && File.Exists(postItem.Media.FilePath))
                                            {
                                                postItem.Status = PodCastPostItemStatus.New;
                                            }
                                            isSuccess = true;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    OBRARENLogger.Log("[InitializeChannelListData] PodCastMediaInfo Add Failed");
                                }
                                postItem.ChannelTitle = channelInfo.Title;
                                if (isSuccess)
                                {
                                    channelInfo.ChannelItemCollection.Add(postItem);
                                    // New and Downloading posts are also listed in the main
                                    // module's download-completed collection.
                                    if ((postItem.Status == PodCastPostItemStatus.New) || (postItem.Status == PodCastPostItemStatus.Downloading))
                                    {
                                        _mainMethods.GetDownloadCompletedPostCollection().Add(postItem);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            OBRARENLogger.Log("[InitializeChannelListData] ChannelItemCollection Add Failed");
                        }
                    }
                    channelInfo.UpdateChannelState();
                    channelInfo.UpdateLastBuildDate();

                    // Same folder path as MaintainChannel builds.
                    string directoryPath = RegistryManager.GetDownloadFolderPath() + "\\Podcast\\" + PodCastUtil.ConvertAvailableFileName(channelInfo.Title);

                    if (false == Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath);
                    }

                    channelInfo.LocalImagePath = System.IO.Path.Combine(directoryPath, "channel.jpg");

                    ChannelCollection.Add(channelInfo);
                }
            }

            // Runs only after every group and channel has been added.
            SortLibraryAreaList();

            // Feed updates start at ContextIdle priority, after the dispatcher finishes
            // higher-priority work, so loading does not wait on network fetches.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                    new Action(() =>
                    {
                        SubscribeChannelCheck();
                    }));
        }
        #endregion

        #region Command

        /// <summary>
        /// Created once on first access and reused afterwards.
        /// </summary>
        public ICommand PodCastCommand
        {
            get
            {
                if (_podCastCommand == null)
                {
                    _podCastCommand = new RelayCommand(PodCastCommand_Executed,
                        PodCastCommand_CanExecute);
                }

                return _podCastCommand;
            }
        }

        /// <summary>
        /// Queues an update for every subscribed channel; loading schedules it once.
        /// </summary>
        public void SubscribeChannelCheck()
        {
            foreach (PodCastChannelInfo channelInfo in ChannelCollection)
            {
                if (channelInfo.SubscriptChannel)
                {
                    UpdateChannel(channelInfo);
                }
            }
        }
        #region POD Cast PodCastCommands
        /// <summary>
        /// Always allows execution; the argument is not inspected.
        /// </summary>
        protected bool PodCastCommand_CanExecute(object arg)
        {
            PodCastCommandArgs args = arg as PodCastCommandArgs;
            return true;
        }

        /// <summary>
        /// Forwards every PodCastCommandArgs to the main module whatever its CommandName; arguments
        /// of other types are ignored.
        /// </summary>
        protected void PodCastCommand_Executed(object arg)
        {
            PodCastCommandArgs args = arg as PodCastCommandArgs;
            if (args != null)
            {
                switch (args.CommandName)
                {
                    default:
                        _mainMethods.MainCommand(args);
                        break;

                }
            }
        }
        #endregion
        #endregion Command

    }
}
