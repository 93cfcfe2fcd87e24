/*
 * Defines bindable data objects for podcast posts and for entries in the library area.
 * PodCastPostItem and PodCastGroupInfo each implement INotifyPropertyChanged by hand: every
 * property setter stores the value and then raises PropertyChanged with the property's name, even
 * when the same value is assigned again, so bound WPF views refresh. LibraryAreaItem is the common
 * base for library entries and works out its ChannelType from the runtime type of the instance. A
 * post item can also announce a download cancellation through DownloadCanceled, which
 * CancelDownload raises for whoever has subscribed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace CalleVex.Widget.PodCast
{
    #region Contents

    /// <summary>Download Item Informaiton Class</summary>
    public class PodCastPostItem:INotifyPropertyChanged
    {
        #region Fields

        private bool _isChecked;
        private string _title;
        private string _channelURL;
        private string _subTitle;
        private string _description;
        private string _author;
        private string _summary;
        private string _keywords;
        private string _link;
        private string _guid;
        private DateTime _publishDate;
        private PodCastMediaInfo _media;
        /// <summary>
        /// Holds the post's state. DownloadBox reads Status when its context menu opens, and
        /// Downloaded and New decide which of the read and unread entries are enabled.
        /// </summary>
        private PodCastPostItemStatus _status;
        private string _channelTitle;
        private int _nid;

        #endregion

        #region Construct/Destruct

        /// <summary>
        /// Media is created here, so code can read Media members on a freshly built item without a
        /// null check.
        /// </summary>
        public PodCastPostItem()
        {
            this.Media = new PodCastMediaInfo();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised only by CancelDownload, with the item as sender and an empty EventArgs.
        /// </summary>
        public event DownloadCancelHandler DownloadCanceled;
        
        #endregion

        #region Methods
        /// <summary>
        /// 番組ID
        /// </summary>
        public int NID
        {
            set
            {
                _nid = value;
                NotifyPropertyChanged("NID");
            }
            get
            {
                return _nid;
            }
        }
        /// <summary>
        /// Asks subscribers to cancel this item's download. When nobody has subscribed the null
        /// check skips the invoke and the call does nothing.
        /// </summary>
        public void CancelDownload()
        {
            if (this.DownloadCanceled != null)
            {
                DownloadCanceled.Invoke(this, new EventArgs());
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// 選択
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }

        public string ChannelTitle
        {
            get { return this._channelTitle; }
            set
            {
                this._channelTitle = value;
                NotifyPropertyChanged("ChannelTitle");
            }
        }

        /// <summary>
        /// タイトル
        /// </summary>
        public string Title
        {
            get { return this._title; }
            set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }

        /// <summary>
        /// 番組URL
        /// </summary>
        public string ChannelURL
        {
            get { return this._channelURL; }
            set
            {
                _channelURL = value;
                NotifyPropertyChanged("ChannelURL");                
            }
        }

        /// <summary>
        /// サブタイトル
        /// </summary>
        public string SubTitle
        {
            get { return this._subTitle; }
            set
            {
                _subTitle = value;
                NotifyPropertyChanged("SubTitle");
            }
        }

        /// <summary>
        /// 説明
        /// </summary>
        public string Description
        {
            get { return this._description; }
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
            }
        }

        /// <summary>
        /// 作者
        /// </summary>
        public string Author
        {
            get { return this._author; }
            set
            {
                _author = value;
                NotifyPropertyChanged("Author");
            }
        }

        /// <summary>
        /// 概要
        /// </summary>
        public string Summary
        {
            get { return this._summary; }
            set
            {
                _summary = value;
                NotifyPropertyChanged("Summary");
            }
        }

        /// <summary>
        /// キーワード
        /// </summary>
        public string Keywords
        {
            get { return this._keywords; }
            set
            {
                _keywords = value;
                NotifyPropertyChanged("Keywords");
            }
        }

        /// <summary>
        /// リンク
        /// </summary>
        public string Link
        {
            get { return this._link; }
            set
            {
                _link = value;
                NotifyPropertyChanged("Link");
            }
        }

        /// <summary>
        /// ガイド
        /// </summary>
        public string Guid
        {
            get { return this._guid; }
            set
            {
                _guid = value;
                NotifyPropertyChanged("Guid");
            }
        }

        /// <summary>
        /// 日付
        /// </summary>
        public DateTime PublishDate
        {

            get { return this._publishDate; }
            set
            {
                _publishDate = value;
                NotifyPropertyChanged("PublishDate");
            }
        }

        /// <summary>
        /// メディア情報
        /// </summary>
        public PodCastMediaInfo Media
        {
            get { return this._media; }
            set
            {
                _media = value;
                NotifyPropertyChanged("Media");
            }
        }

        /// <summary>
        /// 状態
        /// </summary>
        public PodCastPostItemStatus Status
        {
            get { return this._status; }
            set
            {
                _status = value;
                NotifyPropertyChanged("Status");
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Each class declares its own event. NotifyPropertyChanged passes the property name as a
        /// plain string, so each string must match its property name exactly for bindings to pick
        /// up the change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared by every setter above. It checks for subscribers first, so setting properties
        /// before any view has bound to the item does not throw.
        /// </summary>
        protected void NotifyPropertyChanged(String strProperty)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(strProperty));
        }

        #endregion
    }

    /// <summary>
    /// Base for entries in the library area. The kind is never stored; it is derived from the
    /// concrete type each time ChannelType is read.
    /// </summary>
    public class LibraryAreaItem
    {
        public ChannelType ChannelType
        {
            get
            {
                // Checks run in this order. A PodCastGroupInfo gives Group, a PodCastChannelInfo
                // or any type derived from it gives Channel, and a plain LibraryAreaItem or any
                // other subclass gives Error.
                if (this is PodCastGroupInfo)
                {
                    return ChannelType.Group;
                }
                else if (this is PodCastChannelInfo)
                {
                    return ChannelType.Channel;
                }
                else
                {
                    return ChannelType.Error;
                }
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so bound views are not told when it
        /// changes.
        /// </summary>
        public int SortOrder { get; set; }
    }

    /// <summary>Library Group Information Class</summary>
    public class PodCastGroupInfo : LibraryAreaItem, INotifyPropertyChanged
    {
        #region Fields

        private GroupReadState _groupState;
        /// <summary>
        /// Stays null until ChildChannelList is first read, and is then created once and kept.
        /// </summary>
        private ObservableCollection<PodCastChannelInfo> _childChannelList;

        private string _name;
        private string _description;

        private int _nid;
        #endregion

        #region Properties

        /// <summary>
        /// グループ情報ID
        /// </summary>
        public int NID
        {
            set
            {
                _nid = value;
                NotifyPropertyChanged("NID");
            }
            get
            {
                return _nid;
            }
        }

        /// <summary>
        /// グループ名
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// グループ説明
        /// </summary>
        public string Description
        {
            get { return this._description; }
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
            }
        }

        /// <summary>
        /// 番組情報リスト
        /// </summary>
        public ObservableCollection<PodCastChannelInfo> ChildChannelList
        {
            // Creates the collection on first access and then returns the same instance. There is
            // no setter, so callers change a group's channels by editing this collection. Those
            // edits raise the collection's CollectionChanged, not this class's PropertyChanged.
            get
            {
                if (_childChannelList == null)
                {
                    _childChannelList =
                        new ObservableCollection<PodCastChannelInfo>();
                    // The handler is attached once, at the moment the collection is created, so it
                    // is never subscribed twice.
                    _childChannelList.CollectionChanged +=
                        OnChildChannelListChanged;

                }
                return _childChannelList;
            }
        }

        /// <summary>
        /// 既読フラグ
        /// </summary>
        public GroupReadState GroupState
        {
            get { return _groupState; }
            set
            {
                _groupState = value;
                NotifyPropertyChanged("GroupState");
            }
        }
        #endregion

        #region Eventhandlers

        private void OnChildChannelListChanged(
            object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Same pattern as PodCastPostItem's notifier. It is repeated here because LibraryAreaItem
        /// does not implement INotifyPropertyChanged itself.
        /// </summary>
        protected void NotifyPropertyChanged(String strProperty)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(strProperty));
        }

        #endregion

    }
    #endregion
}
