/*
 * Holds one podcast channel's feed data and user settings as bindable properties, and derives
 * ChannelState from its own flags and its posts' statuses. Assigning ChannelItemCollection hooks
 * that collection so each post added later has its PropertyChanged observed, and the channel also
 * listens to its own PropertyChanged. A change named Status, SubscriptChannel or InUpdateProcess
 * from either source reruns UpdateChannelState. Every setter raises PropertyChanged even when the
 * value has not changed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace CalleVex.Widget.PodCast
{
    public class PodCastChannelInfo : LibraryAreaItem, INotifyPropertyChanged
    {
        private string          _localImagePath;
        /// <summary>
        /// While true, the channel shows Updating unless one of its posts is downloading or waiting
        /// to download.
        /// </summary>
        private bool            _inUpdateProcess = false;

        private bool _subscriptChannel;
        private bool _useDefaultSetting;
        private int _maintainedPostCount;
        private int _autoDownloadPostCount;

        private int _nid;
        /// <summary>
        /// Null until assigned. UpdateChannelState and UpdateLastBuildDate enumerate it without a
        /// null check, so only OnPropertyChanged's guard protects the unassigned case.
        /// </summary>
        private ObservableCollection<PodCastPostItem> _channelItemCollection = null;

        public string LocalImagePath
        {
            get { return _localImagePath; }
            set
            {
                _localImagePath = value;
                NotifyPropertyChanged("LocalImagePath");
            }
        }

        public bool InUpdateProcess
        {
            get { return _inUpdateProcess; }
            set
            {
                _inUpdateProcess = value;
                NotifyPropertyChanged("InUpdateProcess");
            }
        }

        public int NID
        {
            get { return _nid; }
            set
            {
                _nid = value;
                NotifyPropertyChanged("NID");
            }
        }

        public bool SubscriptChannel
        {
            get { return _subscriptChannel; }
            set
            {
                _subscriptChannel = value;
                NotifyPropertyChanged("SubscriptChannel");
            }
        }

        public bool UseDefaultSetting
        {
            get { return _useDefaultSetting; }
            set
            {
                _useDefaultSetting = value;
                NotifyPropertyChanged("UseDefaultSetting");
            }
        }

        public int MaintainedPostCount
        {
            get { return _maintainedPostCount; }
            set
            {
                _maintainedPostCount = value;
                NotifyPropertyChanged("MaintainedPostCount");
            }
        }

        public int AutoDownloadPostCount
        {
            get { return _autoDownloadPostCount; }
            set
            {
                _autoDownloadPostCount = value;
                NotifyPropertyChanged("AutoDownloadPostCount");
            }
        }

        public ObservableCollection<PodCastPostItem> ChannelItemCollection
        {
            get { return _channelItemCollection; }
            set
            {
                // Detaching from the old collection stops it from driving this channel. The new
                // value must be non-null. Only posts added after this assignment get hooked, not
                // posts already in the collection.
                if (_channelItemCollection != null)
                {
                    _channelItemCollection.CollectionChanged -= OnChannelItemCollectionChanged;
                }

                _channelItemCollection = value;
                _channelItemCollection.CollectionChanged += OnChannelItemCollectionChanged;
            }
        }

        void OnChannelItemCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {

                case NotifyCollectionChangedAction.Add:
                    foreach (Object obj in e.NewItems)
                    {
                        PodCastPostItem item = obj as PodCastPostItem;
                        // Each added post's property changes go to OnPropertyChanged, so a change
                        // to its Status refreshes the channel state.
                        item.PropertyChanged += OnPropertyChanged;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (Object obj in e.OldItems)
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// Shared by the channel's own events and its posts' events. Status comes from posts, and
        /// the other two names come from this channel. ChannelState's own "ChannelState"
        /// notification is not in the list, so updating the state does not trigger itself.
        /// </summary>
        void OnPropertyChanged(object obj, PropertyChangedEventArgs args)
        {
            if (ChannelItemCollection == null)
                return;

            if (args.PropertyName == "Status"
                || args.PropertyName == "SubscriptChannel"
                || args.PropertyName == "InUpdateProcess")
            {
                UpdateChannelState();
            }
        }

        /// <summary>
        /// The states rank Downloading, then Updating, then Cancel for an unsubscribed channel,
        /// then New, then Normal. The loop stops at the first New post, so post order matters. With
        /// posts [Downloading, New], downloadingPost is already true and the result is Downloading.
        /// With [New, Downloading], the loop stops first and, if the channel is subscribed and not
        /// updating, the result is New.
        /// </summary>
        public void UpdateChannelState()
        {
            bool newPost = false;
            bool downloadingPost = false;

            foreach (PodCastPostItem item in ChannelItemCollection)
            {
                if (item.Status == PodCastPostItemStatus.New)
                {
                    newPost = true;
                    break;
                }
                else if (item.Status == PodCastPostItemStatus.Downloading || item.Status == PodCastPostItemStatus.DownloadStandby)
                {
                    downloadingPost = true;
                }
            }

            if (downloadingPost)
            {
                ChannelState = ChannelStatus.Downloading;
                return;
            }

            if (InUpdateProcess)
            {
                ChannelState = ChannelStatus.Updating;
                return;
            }

            if (SubscriptChannel == false)
            {
                ChannelState = ChannelStatus.Cancel;
                return;
            }

            if (newPost == true)
            {
                ChannelState = ChannelStatus.New;
                return;
            }

            ChannelState = ChannelStatus.Normal;
            return;
        }

        #region Property


        private string _channelURL;
        public string ChannelURL
        {
            get { return _channelURL; }
            set
            {
                _channelURL = value;
                NotifyPropertyChanged("ChannelURL");
            }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
            }
        }

        private string _summary;
        public string Summary
        {
            get { return _summary; }
            set
            {
                _summary = value;
                NotifyPropertyChanged("Summary");
            }
        }

        private string _link;
        public string Link
        {
            get { return _link; }
            set
            {
                _link = value;
                NotifyPropertyChanged("Link");
            }
        }

        private string _language;
        public string Language
        {
            get { return _language; }
            set
            {
                _language = value;
                NotifyPropertyChanged("Language");
            }
        }

        private string _category;
        public string Category
        {
            get { return _category; }
            set
            {
                _category = value;
                NotifyPropertyChanged("Category");
            }
        }

        public void UpdateLastBuildDate()
        {
            // Reset to DateTime.MinValue, then raised to the newest PublishDate. An empty
            // collection leaves MinValue, and every step up raises a separate notification.
            LastBuildDate = DateTime.MinValue;
            foreach (PodCastPostItem podCastItem in ChannelItemCollection)
            {
                if (LastBuildDate < podCastItem.PublishDate)
                    LastBuildDate = podCastItem.PublishDate;
            }

        }

        private DateTime _lastBuildDate;
        public DateTime LastBuildDate
        {
            get { return _lastBuildDate; }
            set
            {
                _lastBuildDate = value;
                NotifyPropertyChanged("LastBuildDate");
            }
        }

        private DateTime _lastUpdateDate; // 마지막 업데이트 시간이 될거다.
        public DateTime LastUpdateDate
        {
            get { return _lastUpdateDate; }
            set
            {
                _lastUpdateDate = value;
                NotifyPropertyChanged("LastUpdateDate");
            }
        }

        private string _webMaster;
        public string WebMaster
        {
            get { return _webMaster; }
            set
            {
                _webMaster = value;
                NotifyPropertyChanged("WebMaster");
            }
        }

        private string _imageUrl;
        public string ImageUrl
        {
            get { return _imageUrl; }
            set
            {
                _imageUrl = value;
                NotifyPropertyChanged("ImageUrl");
            }
        }

        private int _groupNID;
        public int GroupNID
        {
            get { return _groupNID; }
            set
            {
                _groupNID = value;
                NotifyPropertyChanged("GroupNID");
            }
        }

        /// <summary>
        /// Written only by UpdateChannelState in the code shown.
        /// </summary>
        private ChannelStatus _channelState;
        public ChannelStatus ChannelState
        {
            get { return _channelState; }
            set
            {
                _channelState = value;
                NotifyPropertyChanged("ChannelState");
            }
        }

        private int _unreadCount;
        public int UnreadCount
        {
            get { return _unreadCount; }
            set
            {
                _unreadCount = value;
                NotifyPropertyChanged("UnreadCount");
            }
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }
        #endregion
        
        public PodCastChannelInfo()
        {
            // Self-subscription, so setting SubscriptChannel or InUpdateProcess refreshes the
            // state. Because this happens before ChannelItemCollection is assigned, the null guard
            // in OnPropertyChanged keeps early setters from enumerating a null collection.
            PropertyChanged += OnPropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String strProperty)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(strProperty));
        }
    }
}
