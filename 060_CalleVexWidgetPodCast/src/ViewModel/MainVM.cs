/*
 * Runs the main screen of the podcast widget. It creates the channel list, channel detail and
 * download box view models on first use, shows one of them through CurrentPageType and Content,
 * and passes most data work on to them. Commands arrive as PodCastCommandArgs through
 * PodCastCommand or MainCommand. PodCastCommand_Executed finds a public method named "On" +
 * command name + "Command" by reflection and calls it. A DispatcherTimer asks the channel list to
 * check subscriptions every 30 minutes, and the update flag of a PodCastFeedEngine is copied into
 * InUpdateProcess. Playback, CD burning and device transfer go to other plugins through
 * WidgetEventAgent or DeviceDownloadHelper, and changes are saved through PodCastDBHelper.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Widget.PodCast.Common;
using CalleVex.Widget.PodCast.Commands;
using CalleVex.Widget.PodCast.Controls;
using System.Linq;
using CalleVex.Widget.PodCast.View.Popup;
using CalleVex.Widget.PodCast.View;
using System.Windows;
using System.Collections;
using System.Windows.Input;
using CalleVex.UI.Dialogs;
using CalleVex.Common.VideoConverter;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;
using System.Windows.Threading;
using System.Diagnostics.CodeAnalysis;

namespace CalleVex.Widget.PodCast.ViewModel
{
    /// <summary>
    /// 팟케스트 Main에서 사용하는 ViewModel 클래스 입니다.
    /// </summary>
    public class MainVM : ViewModelBase, IMainModule
    {
        #region 필드
        /// <summary>
        /// Backing fields for the three child view models. Each is filled on the first read of its
        /// property, with this instance passed in, and the same object is returned on every later
        /// read.
        /// </summary>
        private ChannelInfoVM _channelInfo;
        private ChannelListVM _channelList;
        private DownloadBoxVM _downloadBox;
        /// <summary>
        /// Holds the page last set through the CurrentPageType setter. Before any SetPage call it
        /// holds the enum's default value, and Content is still null.
        /// </summary>
        private PageType _currentPageType;
        /// <summary>
        /// Both relay commands are built on the first read of their property and reused after that.
        /// </summary>
        private ICommand _contextCommand;
        private ICommand _podCastCommand;
        /// <summary>
        /// Created in the constructor. Its InUpdateProcess changes reach this class through
        /// OnFeedEnginePropertyChanged.
        /// </summary>
        private PodCastFeedEngine _feedEngine;
        /// <summary>
        /// Copy of the engine's update flag, exposed through InUpdateProcess.
        /// </summary>
        private bool _inUpdateProcess;
        /// <summary>
        /// The child view model now shown. The CurrentPageType setter writes it, and so can any
        /// caller of the public Content setter.
        /// </summary>
        private ViewModelBase _content;
        #endregion

        #region 생성자
        /// <summary>
        /// Field initializers run before this constructor body. So _subscribeTimer and
        /// _mediaFileManager already exist when InitializeService attaches the tick handler. The
        /// timer starts before the feed engine is created, but its first tick comes only after the
        /// 30-minute interval.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public MainVM()
        {
            InitializeService();
            _feedEngine = new PodCastFeedEngine();
            // From here on, the engine's change notifications reach OnFeedEnginePropertyChanged.
            _feedEngine.PropertyChanged += OnFeedEnginePropertyChanged;
        }

        /// <summary>
        /// Filters the engine's notifications so that only "InUpdateProcess" is copied, and every
        /// other property name is ignored. The copy goes through the public setter, which raises
        /// this class's own notification, so bindings on MainVM follow the engine's update state.
        /// </summary>
        private void OnFeedEnginePropertyChanged(object obj, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "InUpdateProcess")
            {
                // Reads the current value from the engine instead of relying on the event args,
                // which carry only the property name.
                InUpdateProcess = _feedEngine.InUpdateProcess;
            }
        }

        #endregion

        #region 프로퍼티
        /// <summary>
        /// One instance serves both GetMusicInfo and GetVideoInfo.
        /// </summary>
        private readonly MediaFileManager _mediaFileManager = new MediaFileManager();
        /// <summary>
        /// Created by the field initializer. A DispatcherTimer built without an explicit dispatcher
        /// uses the dispatcher of the thread that constructs it, so Tick, and with it
        /// SubscribeChannelCheck, runs on the thread that creates MainVM.
        /// </summary>
        private DispatcherTimer _subscribeTimer = new DispatcherTimer();
        public ObservableCollection<DeviceItemMgr> Devices
        {
            get
            {
                // Each read asks DeviceDownloadHelper again, and nothing is cached. The result is
                // cast, so an object of another type throws InvalidCastException, and a null
                // result comes back as null.
                return (ObservableCollection<DeviceItemMgr>)DeviceDownloadHelper.GetDeviceListForPodCast();
            }
        }

        /// <summary>
        /// <B>데이터 모델입니다. 보통 Monitor로 불리는 컨테이너 역활의 View에 표시되는 DownloadBox Model입니다.</B>
        /// </summary>
        public DownloadBoxVM DownloadBox
        {
            get
            {
                // Created on first access, not in the constructor. The view model receives this
                // MainVM so it can call back into its services.
                if (_downloadBox == null)
                {
                    _downloadBox = new DownloadBoxVM(this);
                }
                return _downloadBox;
            }
        }

        /// <summary>
        /// <B>데이터 모델입니다. 보통 Monitor로 불리는 컨테이너 역활의 View에 표시되는 ChannelInfo Model입니다.</B>
        /// </summary>
        public ChannelInfoVM ChannelInfo
        {
            get
            {
                // Same lazy rule as DownloadBox. SelectChannel and the Channel page both go
                // through this property, so either one creates the detail view model.
                if (_channelInfo == null)
                {
                    _channelInfo = new ChannelInfoVM(this);
                }
                return _channelInfo;
            }
        }

        /// <summary>
        /// <B>데이터 모델입니다. 보통 Monitor로 불리는 컨테이너 역활의 View에 표시되는 ChannelList Model입니다.</B>
        /// </summary>


        public ChannelListVM ChannelList /*ChannelList ViewModel*/
        {
            get
            {
                // Same lazy rule. Almost every command handler reaches the channel list through
                // this property, so the first such call creates it, even before the AllChannel
                // page is shown.
                if (_channelList == null)
                {
                    _channelList = new ChannelListVM(this);
                }
                return _channelList;
            }
        }

        /// <summary>
        /// 보통 Monitor로 표시되는 컨테이너 역활의 View에 표시할 화면을 정의하는 PageType - SnapShot, All Channel, Channel, Downloads가 정의 되어 있습니다. 팟케스트에서 사용되는 Levle1 페이지 타입입니다.
        /// </summary>
        public PageType CurrentPageType
        {
            get { return _currentPageType; }
            private set
            {
                // The field is written before the switch. For PageType.Empty or an unknown value
                // it already holds the new value when NotSupportedException is thrown, and no
                // change notification is raised.
                _currentPageType = value;

                // Maps each page to the view model that Content exposes. For example,
                // SetPage(PageType.AllChannel) makes Content the ChannelList view model and
                // creates it if it does not exist yet.
                switch (value)
                {
                    case PageType.DownloadContents:
                        Content = DownloadBox;
                        break;
                    case PageType.AllChannel:
                        Content = ChannelList;
                        break;
                    case PageType.Channel:
                        Content = ChannelInfo;
                        break;
                    case PageType.Empty:
                    default:
                        throw new NotSupportedException();
                }
                // Raised only after Content has been replaced, so a listener of CurrentPageType
                // already sees the matching Content.
                OnPropertyChanged("CurrentPageType");
            }
        }


        public ICommand ContextCommand
        {
            get
            {
                // The execute handler receives the command parameter. The can-execute handler
                // always reports true.
                if (_contextCommand == null)
                    _contextCommand = new RelayCommand(ContextCommand_Executed, ContextCommand_CanExecute);
                return _contextCommand;
            }
        }

        public bool InUpdateProcess
        {
            get
            {
                return _inUpdateProcess;
            }
            set
            {
                // The notification is raised on every assignment, even when the value does not
                // change.
                _inUpdateProcess = value;
                OnPropertyChanged("InUpdateProcess");
            }
        }

        public ICommand PodCastCommand
        {
            get
            {
                // PodCastCommand_CanExecute limits only the two burn commands. The actual work is
                // chosen by name in PodCastCommand_Executed.
                if (_podCastCommand == null)
                    _podCastCommand = new RelayCommand(PodCastCommand_Executed, PodCastCommand_CanExecute);
                return _podCastCommand;
            }
        }
        #endregion

        /// <summary>
        /// Each call adds one more Tick handler and starts the timer. The constructor calls it
        /// once, so a further call makes every tick run SubscribeChannelCheck one extra time.
        /// </summary>
        public void InitializeService()
        {
            _subscribeTimer.Tick += OnSubscribeTimer_Tick;
            // The interval is set before Start, so the first tick comes 30 minutes after start and
            // then once every 30 minutes.
            _subscribeTimer.Interval = TimeSpan.FromMinutes(30);
            _subscribeTimer.Start();
        }
        private void OnSubscribeTimer_Tick(object sender, EventArgs e)
        {
            // Goes through the ChannelList property, so a tick creates the channel list view model
            // if no page has needed it yet.
            ChannelList.SubscribeChannelCheck();
        }

        public void UpdateUnreadPostCount(string channelURL)
        {
            // Passes the URL to the channel list unchanged. The same count is refreshed by several
            // command handlers below after post status changes.
            ChannelList.UpdateUnreadPostCount(channelURL);
        }

        public void AsyncFeedRss(PodCastFeedTask feedTask)
        {
            // Hands the task to the engine. The engine's update flag then flows back into
            // InUpdateProcess through OnFeedEnginePropertyChanged.
            _feedEngine.AsyncFeedRss(feedTask);
        }

        public MusicInfo GetMusicInfo(string filePath)
        {
            // The info object is built from the path and passed by ref, so the manager can fill it
            // in or replace it. A false return from the manager becomes null for the caller.
            MusicInfo info = new MusicInfo(filePath);
            if (_mediaFileManager.GetMusicInfo(ref info))
                return info;
            else
                return null;
        }

        public CalleVex.Common.VideoConverter.VideoInfo GetVideoInfo(string filePath)
        {
            // Same pattern as GetMusicInfo. The false flag goes unchanged to the manager's
            // GetVideoInfo, and a failed read returns null.
            CalleVex.Common.VideoConverter.VideoInfo info = new CalleVex.Common.VideoConverter.VideoInfo(filePath);
            if (_mediaFileManager.GetVideoInfo(ref info, false))
                return info;
            else
                return null;
        }

        /// <summary>
        /// PodCastPostItem (Channel에서 포함하는 PostItem)을 다운로드 합니다.
        /// </summary>
        /// <param name="postItem">다운로드 받을 PodCastPostItem(PodCast Post)</param>
        public void DownloadPost(PodCastPostItem postItem)
        {
            // Goes through the DownloadBox property, so the download box view model is created if
            // needed before the download is queued.
            DownloadBox.DownloadPost(postItem);
        }

        public PodCastChannelInfo CheckChannelExist(string channelURL)  // 특정 Channel이 팟케스트에 이미 등록되어 있는지 검사
        {
            // Only the argument loses its spaces. Stored URLs are compared as they are, and both
            // sides are upper-cased. So an argument with extra spaces and different letter case
            // still matches a stored URL, but a stored URL that contains a space never matches. A
            // null argument throws at Replace.
            channelURL = channelURL.Replace(" ", "");
            PodCastChannelInfo channelExist = null;

            // Linear scan of all channels. The first match is returned, and null means no match.
            // The loop variable is a local that shares its name with the _channelInfo field and
            // does not touch it.
            foreach (var _channelInfo in ChannelList.ChannelCollection)
            {
                if (_channelInfo.ChannelURL.ToUpper() == channelURL.ToUpper())
                {
                    channelExist = _channelInfo;
                    break;
                }
            }

            return channelExist;
        }

        /// <summary>
        /// 보통 Monitor로 표시되는 컨테이너 역활의 View에 표시할 Page 화면을 가져옵니다.
        /// </summary>
        /// <returns>보통 Monitor로 표시되는 컨테이너 역활의 View에 표시할 화면의 Level1 페이지 타입(PageType)</returns>
        public PageType GetPage()
        {
            // Returns the stored page without checking it, so before any SetPage this is the
            // enum's default value.
            return CurrentPageType;
        }

        /// <summary>
        /// 보통 Monitor로 표시되는 컨테이너 역활의 View에 표시할 Page 화면을 설정합니다.
        /// </summary>
        /// <param name="page">보통 Monitor로 표시되는 컨테이너 역활의 View에 표시할 화면의 Level1 페이지 타입(PageType)</param>
        public void SetPage(PageType page)
        {
            // Goes through the private setter, so PageType.Empty throws NotSupportedException
            // here.
            CurrentPageType = page;
        }
        /// <summary>
        /// 해당 Channel을 SubscriptionList에 추가 합니다.
        /// </summary>
        /// <param name="channelInfo">데이터 모델(ChannelInfo)</param>
        public void AddChannel(PodCastChannelInfo channelInfo)
        {
            // Uses the ChannelList overload that takes the whole channel object, not the URL-only
            // overload used by import.
            ChannelList.AddChannel(channelInfo);
        }

        /// <summary>
        /// Channel 및 데이터베이스를 삭제 합니다.
        /// </summary>
        /// <param name="channelInfo">데이터 모델(ChannelInfo)</param>
        /// <param name="deleteDownloadedFile">팟캐스트의 Channel을 삭제시 다운로드된 파일을 같이 삭제합니다. true - 같이 삭제, false - 같이 삭제하지 않음 </param>
        public void DeleteChannel(PodCastChannelInfo channelInfo, bool deleteDownloadedFile)
        {
            // The flag is passed on unchanged. Whether files are removed is decided inside the
            // channel list view model.
            ChannelList.DeleteChannel(channelInfo, deleteDownloadedFile);
        }

        /// <summary>
        /// Group을 SubscriptionList에 만듭니다.
        /// </summary>
        /// <param name="groupInfo">PodCast Group 모델(PodCastGroupInfo)</param>
        public void AddGroup(PodCastGroupInfo groupInfo)
        {
            ChannelList.AddGroup(groupInfo);
        }

        /// <summary>
        /// Group을 삭제 합니다.
        /// </summary>
        /// <param name="groupInfo">PodCast Group 모델(PodCastGroupInfo)</param>
        /// <param name="deleteDownloadedFile">팟캐스트의 Group 삭제시 Group에 포함된 Channel의 다운로드된 파일을 같이 삭제합니다.</param>
        public void DeleteGroup(PodCastGroupInfo groupInfo, bool deleteDownloadedFile)
        {
            // The group and the flag are passed on unchanged to the channel list view model.
            ChannelList.DeleteGroup(groupInfo, deleteDownloadedFile);
        }

        public bool CheckGroupExist(string newGroupName)
        {
            // Used by GetNewGroupName and by the add, rename and exists handlers, so all of them
            // share one rule for name collisions.
            return ChannelList.CheckGroupExist(newGroupName);
        }

        public bool CheckPostExist(PodCastChannelInfo channelInfo, string guid)
        {
            // Compares Guid values exactly and with case, across the channel's posts. It returns
            // false for a channel with no posts, and the channel must not be null.
            bool postExist = false;

            foreach (var post in channelInfo.ChannelItemCollection)
            {
                if (post.Guid == guid)
                {
                    postExist = true;
                    break;
                }
            }

            return postExist;
        }

        /// <summary>
        /// 전체 Channel 컬렉션을 반환 합니다.
        /// </summary>
        /// <returns>ObservableCollection형태로 반환</returns>
        public ObservableCollection<PodCastChannelInfo> GetAllChannelCollection()
        {
            // Returns whatever ChannelList.ChannelCollection yields. No copy is made here.
            return ChannelList.ChannelCollection;
        }

        /// <summary>
        /// 현제 다운로드중인 DownloadInfo컬렉션을 반환 합니다.
        /// </summary>
        /// <returns>ObservableCollection형태로 반환</returns>
        public ObservableCollection<PodCastDownloadInfo> GetDownloadInfoCollection()
        {
            // Returns whatever DownloadBox.DownloadFileCollection yields, with no copy.
            // OnCancelDownloadCommand reorders this same collection.
            return DownloadBox.DownloadFileCollection;
        }

        /// <summary>
        /// 다운로드가 완료된 DownloadInfo컬렉션을 반환 합니다.
        /// </summary>
        /// <returns>ObservableCollection형태로 반환</returns>
        public ObservableCollection<PodCastPostItem> GetDownloadCompletedPostCollection()
        {
            return DownloadBox.DownloadCompletedPostCollection;
        }

        /// <summary>
        /// Plugin에 의해서 UI상의 Channel을 직접 선택합니다.
        /// </summary>
        /// <param name="channelInfo">데이터 모델(ChannelInfo)</param>
        public void SelectChannel(PodCastChannelInfo channelInfo)
        {
            // Sets the channel and its post collection on the detail view model as two separate
            // assignments, and both are needed. The page is not switched here, so
            // SetPage(PageType.Channel) is still needed to show it.
            ChannelInfo.ChannelInfo = channelInfo;
            ChannelInfo.PodCastItemCollection = channelInfo.ChannelItemCollection;
        }

        #region 프로그램 종료 및 Close 처리
        /// <summary>
        /// 프로그램의 종료 혹은 Close시 호출할 메소드 입니다.
        /// </summary>
        private void OnClose()
        {
            // The timer is stopped first, so no subscription check starts while the channel list
            // is closing.
            _subscribeTimer.Stop();
            ChannelList.OnClose();
        }

        /// <summary>
        /// 프로그램의 종료 혹은 Close시 사용자 입력에 의해 종료 및 Close가 취소 될 때 Event를 발생 시킬 수 있는 메서드 입니다.
        /// </summary>
        /// <returns>true - 종료 및 Close 시작, false - 종료 및 Close 취소</returns>
        private bool OnPreviewClose()
        {
            // Returns the download box result unchanged.
            return DownloadBox.OnPreviewClose();
        }
        #endregion


        /// <summary>
        /// 전달된 Item List에 파일이 존재하는 PostItem이 있는지 검사 합니다.
        /// </summary>
        /// <param name="items">PostItem 혹은 DownloadItem 혹은 Channel의 Collection</param>
        /// <returns>true 포함됨, false 포함 되지 않음</returns>
        private bool IsMediaFileExistPost(IList items)
        {
            // True as soon as any target points to a media file that exists on disk. A
            // PodCastPostItem is checked directly, a PodCastDownloadInfo through its PostInfo, and
            // a PodCastChannelInfo through each of its posts. Groups and other types are skipped,
            // so a list of only groups gives false. Example: one channel whose third post alone
            // has a file present gives true.
            bool containPostItem = false;
            foreach (object item in items)
            {
                if (item is PodCastPostItem)
                {
                    PodCastPostItem _postItem = (PodCastPostItem)item;
                    // Needs a non-null, non-empty path and File.Exists. The burn and send handlers
                    // below check only the path string, so only this helper notices files deleted
                    // from disk.
                    if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0 &&
                        File.Exists(_postItem.Media.FilePath))
                    {
                        containPostItem = true;
                        break;
                    }
                }
                else if (item is PodCastDownloadInfo)
                {
                    PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;
                    if (_downloadInfo.PostInfo != null && _downloadInfo.PostInfo.Media != null &&
                        _downloadInfo.PostInfo.Media.FilePath != null && _downloadInfo.PostInfo.Media.FilePath.Length > 0 &&
                        File.Exists(_downloadInfo.PostInfo.Media.FilePath))
                    {
                        containPostItem = true;
                        break;
                    }
                }
                else if (item is PodCastChannelInfo)
                {
                    PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                    foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                    {
                        if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0 &&
                            File.Exists(_postItem.Media.FilePath))
                        {
                            containPostItem = true;
                            break;
                        }
                    }
                    // The inner break leaves only the channel's post loop. This second break ends
                    // the scan of the whole list.
                    if (containPostItem)
                        break;
                }
            }

            return containPostItem;
        }

        /// <summary>
        /// Item List에 List의 모든 아이템이 영상으로 되어있는지 판단 합니다.
        /// </summary>
        /// <param name="items">PostItem 혹은 DownloadItem 혹은 Channel의 Collection</param>
        /// <returns>ture - 영상,  false - 영상이 아닌 파일 포함</returns>
        private bool IsOnlyVideoDataPost(IList items)
        {
            // Looks for any audio item and returns the inverse. So an empty list, a list of only
            // groups, or posts whose Media is null all give true, not just real video lists.
            // Example: [video post, audio post] sets containMusicFile and returns false.
            bool containMusicFile = false;
            foreach (object item in items)
            {
                if (item is PodCastPostItem)
                {
                    PodCastPostItem _postItem = (PodCastPostItem)item;
                    if (_postItem.Media != null && _postItem.Media.MediaType == MediaType.Audio)
                    {
                        containMusicFile = true;
                        break;
                    }
                }
                else if (item is PodCastDownloadInfo)
                {
                    PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;
                    if (_downloadInfo.PostInfo != null && _downloadInfo.PostInfo.Media != null &&
                        _downloadInfo.PostInfo.Media.MediaType == MediaType.Audio)
                    {
                        containMusicFile = true;
                        break;
                    }
                }
                else if (item is PodCastChannelInfo)
                {
                    PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                    foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                    {
                        if (_postItem.Media != null && _postItem.Media.MediaType == MediaType.Audio)
                        {
                            containMusicFile = true;
                            break;
                        }
                    }
                    if (containMusicFile)
                        break;
                }
            }

            // True means no audio item was found anywhere in the list.
            return !containMusicFile;
        }

        private void BurnAudioCD(IList items)
        {
        }

        private void BurnDataCD(IList items)
        {
        }

        #region ViewModel.Command
        public ViewModelBase Content
        {
            get { return _content; }
            set
            {
                _content = value;
                OnPropertyChanged("Content");
            }
        }
        #region ViewModel.ContextCommand
        protected bool ContextCommand_CanExecute(object arg)
        {
            // When called through a command binding, the routed args are marked as executable as
            // well. In every case the command reports itself enabled.
            CanExecuteRoutedEventArgs args = arg as CanExecuteRoutedEventArgs;


            if (args != null)
            {
                args.CanExecute = true;
            }
            return true;
        }

        protected void ContextCommand_Executed(object arg)
        {
        }
        #endregion

        #region ViewModel.PodCastCommand
        /// <summary>
        /// PodCastCommand를 외부(Plugin등)에서 직접 호출 할 수 있도록 합니다.
        /// </summary>
        /// <param name="e">PodCast Command</param>
        public void MainCommand(PodCastCommandArgs e)
        {
            // Calls the execute handler directly and skips PodCastCommand_CanExecute. So, for
            // example, a BurnCDAudio request made this way is not blocked by the video-only check.
            PodCastCommand_Executed(e);
        }

        protected bool PodCastCommand_CanExecute(object arg)
        {
            // Starts at true. Every command except the two burn commands, and any argument that is
            // not PodCastCommandArgs, stays enabled.
            bool canExecute = true;
            PodCastCommandArgs e = arg as PodCastCommandArgs;
            if (e != null)
            {
                switch (e.CommandName)
                {
                    // An audio burn needs at least one audio post and at least one file present on
                    // disk. Example: [video post with file] is video-only, so it is disabled.
                    // [audio post without file, video post with file] is not video-only and has an
                    // existing file, so it is enabled.
                    case PodCastCommandName.BurnCDAudio:
                        BurnCDAudioArgs args1 = e as BurnCDAudioArgs;
                        // If the args object is not BurnCDAudioArgs, the command stays enabled.
                        if (args1 != null)
                        {
                            if (IsOnlyVideoDataPost(args1.Target))
                            {
                                canExecute = false;
                            }
                            else
                            {
                                canExecute = IsMediaFileExistPost(args1.Target);
                            }
                        }
                        break;
                    case PodCastCommandName.BurnCDData:
                        BurnCDDataArgs args2 = e as BurnCDDataArgs;
                        if (args2 != null)
                        {
                            // A data burn needs only one existing file of any media type.
                            canExecute = IsMediaFileExistPost(args2.Target);
                        }
                        break;
                }
            }
            return canExecute;
        }

        /// <summary>
        /// 팟케스트 관련 Command를 처리합니다.
        /// </summary>
        /// <param name="arg">PodCastCommand</param>
        protected void PodCastCommand_Executed(object arg)
        {
            // An argument that is not PodCastCommandArgs is ignored without any message.
            PodCastCommandArgs e = arg as PodCastCommandArgs;
            if (e != null)
            {
                bool isInvokeSuccess = true;
                // Type.GetType with a name that is not assembly-qualified searches the calling
                // assembly and the core library. The lookup works because the name is this class's
                // own.
                Type type = Type.GetType("CalleVex.Widget.PodCast.ViewModel.MainVM");
                System.Reflection.MethodInfo method = null;

                try
                {
                    // The handler name is built from the enum text: CommandName SetPage becomes
                    // "OnSetPageCommand". GetMethod(string) finds only public members, so handlers
                    // must be public. Two public overloads with the same name raise
                    // AmbiguousMatchException, which is treated as a missing handler.
                    method = type.GetMethod("On" + e.CommandName.ToString() + "Command");
                }
                catch (System.Reflection.AmbiguousMatchException)
                {
                    isInvokeSuccess = false;
                }
                if (isInvokeSuccess && method != null)
                {
                    // Every handler takes exactly one parameter, the command args object itself.
                    object[] parameters = new object[1]; parameters[0] = e;
                    try
                    {
                        // ArgumentException occurs when the handler's parameter type does not
                        // accept the args object. An exception thrown inside a handler arrives
                        // wrapped in TargetInvocationException, which is not caught here and
                        // reaches the caller.
                        method.Invoke(this, parameters);
                    }
                    catch (ArgumentException)
                    {
                        isInvokeSuccess = false;
                    }
                }
                else
                {
                    isInvokeSuccess = false;
                }

                if (isInvokeSuccess == false)
                {
                    // A missing handler, an overload clash or a parameter mismatch all end here
                    // with a popup that names the command, and nothing is thrown to the caller.
                    WidgetEventAgent.MessageBoxPopup(null, e.CommandName.ToString() + "Handler is not exist");
                }
            }
        }

        public void OnSetPageCommand(PodCastCommandArgs e)
        {
            // Each handler casts to its own args type and does nothing when the cast fails. So a
            // CommandName paired with the wrong args class does nothing, without any message.
            SetPageArgs args = e as SetPageArgs;
            if (args != null)
            {
                SetPage(args.Page);
            }
        }

        public void OnGetNewGroupNameCommand(PodCastCommandArgs e)
        {
            GetNewGroupNameArgs args = e as GetNewGroupNameArgs;
            if (args != null)
            {
                // The result is written back into the args object, and the caller reads
                // NewGroupName after the command returns.
                args.NewGroupName = GetNewGroupName();
            }
        }

        private string GetNewGroupName()
        {
            
            // Tries the resource base name followed by 1, 2, 3 and so on, with no separator, and
            // returns the first unused name. Example: if base+"1" and base+"2" exist, it returns
            // base+"3". If only base+"2" exists, it returns base+"1".
            int _makeGroupIndex = 1;
            string _newName = "";
            while(true)
            {
                _newName = Res.PHB_GroupName + _makeGroupIndex;
                if(!CheckGroupExist(_newName))
                {
                    break;
                }
                _makeGroupIndex++;
            }

            return _newName;
        }

        public void OnAddGroupCommand(PodCastCommandArgs e)
        {
            AddGroupArgs args = e as AddGroupArgs;
            if (args != null)
            {
                // The limit of 20 groups is checked before both paths. At 20 or more, a notice is
                // shown and Result is left unchanged. Example: with 19 groups an add succeeds and
                // makes 20, and the next add is refused.
                if (ChannelList.GroupCollection.Count >= 20)
                {
                    PopupHelper.MessageBoxPopup(Res.PCW_MessageGroupLengthExceed, Res.CMN_Notice, MessageBoxOption.OK);
                    return;
                }

                if (args.IsNew)
                {
                    // A new group gets a generated name that cannot collide, and Result is not set
                    // on this path.
                    ChannelList.AddGroup(new PodCastGroupInfo { Name = GetNewGroupName() });
                }
                else
                {
                    // A name supplied by the caller must be unused. Otherwise Result is Fail and
                    // ResultString holds two resource messages joined by "\n".
                    if (!CheckGroupExist(args.GroupName))
                    {
                        ChannelList.AddGroup(new PodCastGroupInfo { Name = args.GroupName });

                        args.Result = CommandResult.Success;
                    }
                    else
                    {
                        args.Result = CommandResult.Fail;
                        args.ResultString = Res.PCW_MessageExistGroup + "\n" + Res.PCW_MessageInsertOrderName;
                    }
                }
            }
        }

        public void OnCheckGroupExistCommand(PodCastCommandArgs e)
        {
            CheckGroupExistArgs args = e as CheckGroupExistArgs;
            if (args != null)
            {
                // The result is inverted on purpose. An existing name gives Fail and an unused one
                // gives Success, so a caller can read Success as "name available". ResultString
                // here is a fixed literal, not a resource.
                if (CheckGroupExist(args.GroupName))
                {
                    e.Result = CommandResult.Fail;
                    e.ResultString = "같은 그룹이 존재합니다";
                }
                else
                {
                    e.Result = CommandResult.Success;
                }
            }
        }

        public void OnUpdateAllChannelsCommand(PodCastCommandArgs e)
        {
            UpdateAllChannelseArgs args = e as UpdateAllChannelseArgs;
            if (args != null)
            {
                // Refreshes every channel through the channel list. The args object carries
                // nothing else that is used here.
                ChannelList.UpdateAllChannel();
            }
        }

        public void OnDownloadSettingCommand(PodCastCommandArgs e)
        {
            DownloadSettingArgs args = e as DownloadSettingArgs;
            if (args != null)
            {
                // The popup edits a fresh settings object filled with the current registry values.
                // The registry is written back only on OK, so Cancel leaves both stored counts
                // unchanged.
                var defaultDownloadSetting = new DefaultDownloadSetting();

                defaultDownloadSetting.AutoDownload = PodCastRegistryHelper.DefaultAutoDownloadCount;
                defaultDownloadSetting.RemainedPost = PodCastRegistryHelper.DefaultMaintainPostCount;

                if (PopupHelper.ModalPopup(defaultDownloadSetting, PodcastConstFactory.DOWNLOADSETTING) == MessageBoxResult.OK)
                {
                    PodCastRegistryHelper.DefaultAutoDownloadCount = defaultDownloadSetting.AutoDownload;
                    PodCastRegistryHelper.DefaultMaintainPostCount = defaultDownloadSetting.RemainedPost;
                }
            }
        }

        public void OnExportChannelListCommand(PodCastCommandArgs e)
        {
            ExportChannelListArgs args = e as ExportChannelListArgs;
            if (args != null)
            {
                // The file name given here is only the initial suggestion. The name actually used
                // comes from FileName after OK.
                SaveFileWindow fileSaveDialog = new SaveFileWindow();
                fileSaveDialog.InitialFileName = "podcast";
                string initialDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Quavilor\Kies\Podcast";
                // The initial folder under the user's Personal folder is created if missing, so
                // the dialog can open in it.
                if (!Directory.Exists(initialDirectoryPath))
                {
                    Directory.CreateDirectory(initialDirectoryPath);
                }
                // Set through the FileWindow type, not the dialog instance, so it is a static
                // member and keeps its value for later dialogs that read it.
                FileWindow.InitialDirectory = initialDirectoryPath;
                // The filter string pairs description and pattern. OPML comes first, followed by
                // the all-files entry from the resources.
                fileSaveDialog.Filter = "Opml file|*.opml|" + Res.CMN_FILETYPEALLFILES;

                if (PopupHelper.ModalPopup(fileSaveDialog, Res.PCW_ExportChannelList) == MessageBoxResult.OK)
                {
                    // Exports LibraryAreaItemList, the top-level list of groups and channels in
                    // display order, to the chosen path.
                    OpmlParser.WriteOpmlFileFromLibraryAreaList(fileSaveDialog.FileName, ChannelList.LibraryAreaItemList);

                    PopupHelper.MessageBoxPopup(Res.PCW_MessageExportChannelListComplete, Res.PCW_ExportChannelList, MessageBoxOption.OK);
                }
            }
        }

        public void OnImportChannelListCommand(PodCastCommandArgs e)
        {
            ImportChannelListArgs args = e as ImportChannelListArgs;
            if (args != null)
            {
                ImportChannelList importChannelListPopup = new ImportChannelList();

                if (PopupHelper.ModalPopup(importChannelListPopup, Res.PCW_ImportChannelList) == MessageBoxResult.OK)
                {
                    bool isAddAllChannel = true;

                    // Only PodCastChannelInfo entries are imported, and each one through the
                    // URL-only AddChannel overload. So nothing but the ChannelURL of an imported
                    // object is used, and other entry types are skipped.
                    foreach (object item in importChannelListPopup.ImportChannelItems)
                    {
                        if (item is PodCastChannelInfo)
                        {
                            if (!ChannelList.AddChannel(((PodCastChannelInfo)item).ChannelURL))
                            {
                                isAddAllChannel = false;
                            }
                        }
                    }
                }
            }
        }

        public void OnChangedPositionCommand(PodCastCommandArgs e)
        {
            ChangedPositionArgs args = e as ChangedPositionArgs;
            if (args != null)
            {
                // A TwoDepthIndex of -1 means a drop at the top level of LibraryAreaItemList at
                // OneDepthIndex. Otherwise OneDepthIndex names a group and TwoDepthIndex a
                // position in that group's ChildChannelList.
                if (args.TwoDepthIndex == -1)
                {
                    int tempIndex = args.OneDepthIndex;
                    foreach (object item in args.Target)
                    {
                        if (item is PodCastGroupInfo)
                        {
                            PodCastGroupInfo group = (PodCastGroupInfo)item;
                            int oldOneDeptIndex = ChannelList.LibraryAreaItemList.IndexOf(group);
                            if (oldOneDeptIndex >= 0)
                            {
                                // The drop index counts positions in the list before the item is
                                // lifted out, and Move removes it first. So an item coming from
                                // above the drop point must land one slot lower. Example:
                                // [a,G,b,c,d] with G dropped at 4 becomes Move(1,3), giving
                                // [a,b,c,G,d], so G ends up just before d.
                                if (oldOneDeptIndex < tempIndex)
                                {
                                    tempIndex--;
                                }
                                ChannelList.LibraryAreaItemList.Move(oldOneDeptIndex, tempIndex);
                                // Read again after the move, so the next dragged item is placed
                                // relative to where this one now sits.
                                tempIndex = ChannelList.LibraryAreaItemList.IndexOf(group);
                            }
                        }
                        else if (item is PodCastChannelInfo)
                        {
                            PodCastChannelInfo channelInfo = (PodCastChannelInfo)item;
                            // A channel dropped at the top level is first taken out of every group
                            // that lists it. Then it is moved if it was already top-level, or
                            // inserted at tempIndex if it came from a group.
                            foreach (LibraryAreaItem libraryAreaItem in ChannelList.LibraryAreaItemList)
                            {
                                if (libraryAreaItem is PodCastGroupInfo)
                                {
                                    PodCastGroupInfo group = (PodCastGroupInfo)libraryAreaItem;
                                    if (group.ChildChannelList.IndexOf(channelInfo) >= 0)
                                    {
                                        group.ChildChannelList.Remove(channelInfo);
                                    }
                                }
                            }
                            int oldOneDepthIndex = ChannelList.LibraryAreaItemList.IndexOf(channelInfo);
                            if (oldOneDepthIndex >= 0)
                            {
                                if (oldOneDepthIndex < tempIndex)
                                {
                                    tempIndex--;
                                }
                                ChannelList.LibraryAreaItemList.Move(oldOneDepthIndex, tempIndex);
                            }
                            else
                            {
                                // The insert path does not decrement, because the channel was not
                                // yet in this list.
                                ChannelList.LibraryAreaItemList.Insert(tempIndex, channelInfo);
                            }
                            tempIndex = ChannelList.LibraryAreaItemList.IndexOf(channelInfo);

                            // GroupNID -1 marks a channel that belongs to no group, and the change
                            // is saved at once for each channel.
                            channelInfo.GroupNID = -1;
                            PodCastDBHelper.UpdateChannel(channelInfo);
                        }
                    }
                }
                else
                {
                    // The indexer throws when OneDepthIndex is out of range. An entry that is not
                    // a group moves nothing, but UpdateSortOrder still runs at the end.
                    PodCastGroupInfo group = ChannelList.LibraryAreaItemList[args.OneDepthIndex] as PodCastGroupInfo;
                    if (group != null)
                    {
                        int tempIndex = args.TwoDepthIndex;
                        foreach (object item in args.Target)
                        {
                            if (item is PodCastChannelInfo)
                            {
                                PodCastChannelInfo channelInfo = (PodCastChannelInfo)item;
                                foreach (LibraryAreaItem libraryAreaItem in ChannelList.LibraryAreaItemList)
                                {
                                    // The channel is removed from other groups and from the top
                                    // level, so it ends up listed only in the target group. Its
                                    // own group is skipped here so that Move can reorder it inside
                                    // that group.
                                    if (libraryAreaItem is PodCastGroupInfo && libraryAreaItem != group)
                                    {
                                        PodCastGroupInfo tempGroup = (PodCastGroupInfo)libraryAreaItem;
                                        if (tempGroup.ChildChannelList.IndexOf(channelInfo) >= 0)
                                        {
                                            tempGroup.ChildChannelList.Remove(channelInfo);
                                        }
                                    }
                                }
                                if (ChannelList.LibraryAreaItemList.IndexOf(channelInfo) >= 0)
                                {
                                    ChannelList.LibraryAreaItemList.Remove(channelInfo);
                                }
                                int oldTwoDepthIndex = group.ChildChannelList.IndexOf(channelInfo);
                                if (oldTwoDepthIndex >= 0)
                                {
                                    // Same off-by-one rule as the top-level move: a channel coming
                                    // from above the drop slot lands one position lower.
                                    if (oldTwoDepthIndex < tempIndex)
                                    {
                                        tempIndex--;
                                    }
                                    group.ChildChannelList.Move(oldTwoDepthIndex, tempIndex);
                                }
                                else
                                {
                                    group.ChildChannelList.Insert(tempIndex, channelInfo);
                                }
                                tempIndex = group.ChildChannelList.IndexOf(channelInfo);
                                // The channel takes the group's NID, so the stored record matches
                                // its new parent.
                                channelInfo.GroupNID = group.NID;

                                PodCastDBHelper.UpdateChannel(channelInfo);
                            }
                        }
                    }
                }
            }
            // Sits outside the args check, so it runs on every call, even when the cast to
            // ChangedPositionArgs failed.
            ChannelList.UpdateSortOrder();
        }

        public void OnGroupRenameCommand(PodCastCommandArgs e)
        {
            GroupRenameArgs args = e as GroupRenameArgs;
            if (args != null)
            {
                // Keeping the current name is allowed, because the equality test returns before
                // CheckGroupExist is asked. A different name must be unused. Example: renaming a
                // group to its own exact name succeeds without any lookup.
                if (args.NewGroupName == args.GroupInfo.Name || !CheckGroupExist(args.NewGroupName))
                {
                    ChannelList.RenameGroup(args.GroupInfo, args.NewGroupName);
                    args.Result = CommandResult.Success;
                }
                else
                {
                    args.Result = CommandResult.Fail;
                    args.ResultString = Res.PCW_MessageExistGroup + "\n" + Res.PCW_MessageInsertOrderName;
                }
            }
        }

        public void OnUpdateCommand(PodCastCommandArgs e)
        {
            UpdateArgs args = e as UpdateArgs;
            // Target must be non-empty, and an empty target does nothing. Groups are expanded to
            // their child channels. Post and download items are ignored.
            if (args != null && args != null && args.Target.Count > 0)
            {
                foreach (object item in args.Target)
                {
                    if (item is PodCastGroupInfo)
                    {
                        PodCastGroupInfo group = (PodCastGroupInfo)item;
                        foreach (PodCastChannelInfo channelInfo in group.ChildChannelList)
                        {
                            ChannelList.UpdateChannel(channelInfo);
                        }
                    }
                    else if (item is PodCastChannelInfo)
                    {
                        PodCastChannelInfo channelInfo = (PodCastChannelInfo)item;
                        ChannelList.UpdateChannel(channelInfo);
                    }
                }
            }
        }

        public void OnDownloadCommand(PodCastCommandArgs e)
        {
            DownloadArgs args = e as DownloadArgs;
            if (args != null)
            {
                bool isAllExistedPostFile = true;
                // The targets are copied into a List first, so the loop walks a fixed snapshot
                // even if starting downloads changes the collection that was passed in.
                List<object> targetObjs = new List<object>();
                foreach (object tmp in args.PostItem)
                {
                    targetObjs.Add(tmp);
                }

                foreach (object item in targetObjs)
                {
                    if (item is PodCastDownloadInfo)
                    {
                        PodCastPostItem postItem = ((PodCastDownloadInfo)item).PostInfo;
                        // Only items without a path start a download. An item that has a path
                        // counts as downloaded even if the file is gone from disk. Media must be
                        // non-null here.
                        if (postItem.Media.FilePath == null || postItem.Media.FilePath.Length == 0)
                        {
                            DownloadPost(postItem);
                            isAllExistedPostFile = false;
                        }
                    }
                    else if (item is PodCastPostItem)
                    {
                        PodCastPostItem postItem = (PodCastPostItem)item;
                        if (postItem.Media.FilePath == null || postItem.Media.FilePath.Length == 0)
                        {
                            DownloadPost(postItem);
                            isAllExistedPostFile = false;
                        }
                    }
                }

                // The notice also appears when nothing was started: for an empty list, for one
                // holding only other types, or when every post already has a path.
                if (isAllExistedPostFile)
                {
                    PopupHelper.MessageBoxPopup(Res.PCW_MessageAlreadyDownloadPost, Res.CMN_Notice, MessageBoxOption.OK);
                }

            }
        }

        public void OnCancelDownloadCommand(PodCastCommandArgs e)
        {
            CancelDownloadArgs args = e as CancelDownloadArgs;
            if (args != null && args.Target.Count > 0)
            {
                // Confirmation comes before anything else. No leaves every download untouched.
                if (PopupHelper.MessageBoxPopup(Res.PCW_MessageCancelDownload, Res.CMN_Delete, MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                {
                    List<object> targetObjs = new List<object>();
                    foreach (object tmp in args.Target)
                    {
                        targetObjs.Add(tmp);
                    }

                    foreach (object item in targetObjs)
                    {
                        PodCastPostItem postInfo = null;
                        if (item is PodCastDownloadInfo)
                        {
                            postInfo = ((PodCastDownloadInfo)item).PostInfo;
                        }
                        else if (item is PodCastPostItem)
                        {
                            postInfo = (PodCastPostItem)item;
                        }

                        if (postInfo != null)
                        {
                            // Walks an array copy because the collection is changed inside the
                            // loop. The download entry is matched by reference to the post, and
                            // Remove followed by Add moves the first matching entry to the end of
                            // the collection.
                            PodCastDownloadInfo[] arrayDownloadFile = DownloadBox.DownloadFileCollection.ToArray();
                            foreach (var downloadFileItem in arrayDownloadFile)
                            {
                                if (downloadFileItem.PostInfo == postInfo)
                                {
                                    DownloadBox.DownloadFileCollection.Remove(downloadFileItem);
                                    DownloadBox.DownloadFileCollection.Add(downloadFileItem);
                                    break;
                                }
                            }
                            // The post's download is cancelled even when no matching entry was
                            // found in the download box.
                            postInfo.CancelDownload();
                        }
                    }
                }
            }
        }

        public void OnDeleteCommand(PodCastCommandArgs e)
        {
            DeleteArgs args = e as DeleteArgs;
            if (args != null)
            {
                // Target is copied into an array before anything else, so the counting pass and
                // the delete pass walk the same fixed set even if deletions change args.Target.
                object[] targets = new object[args.Target.Count];
                args.Target.CopyTo(targets, 0);

                //이벤트를 발생할 Target이 Group인지 Channel인지 Post인지 Download인지 판단 합니다.
                bool existGroup = false;
                bool existChannel = false;
                bool existDownload = false;
                // The counters feed the dialog text. channelCount is used for the channel message,
                // postCount for the post message, and cancelAndError for downloads in Cancel,
                // Complete or Error, the only ones that can be deleted.
                int channelCount = 0;
                int postCount = 0;
                int cancelAndError = 0;
                // Set when any post involved has a non-empty path, without checking the disk. It
                // decides whether the dialog offers the delete-files checkbox.
                bool existFileInChannel = false;

                foreach (object item in targets)
                {
                    if (item is PodCastGroupInfo)
                    {
                        existGroup = true;
                        PodCastGroupInfo groupInfo = (PodCastGroupInfo)item;
                        foreach (PodCastChannelInfo channelInfo in groupInfo.ChildChannelList)
                        {
                            foreach (PodCastPostItem postInfo in channelInfo.ChannelItemCollection)
                            {
                                if (postInfo.Media.FilePath != null && postInfo.Media.FilePath.Length > 0)
                                {
                                    existFileInChannel = true;
                                    break;
                                }
                            }

                            if (existFileInChannel)
                            {
                                break;
                            }
                        }
                        // This break leaves the outer loop, so the first group ends the scan and
                        // any items after it add nothing to the counts or flags.
                        break;
                    }
                    else if (item is PodCastChannelInfo)
                    {
                        existChannel = true;
                        PodCastChannelInfo channelInfo = (PodCastChannelInfo)item;
                        foreach (PodCastPostItem postInfo in channelInfo.ChannelItemCollection)
                        {
                            if (postInfo.Media.FilePath != null && postInfo.Media.FilePath.Length > 0)
                            {
                                existFileInChannel = true;
                                break;
                            }
                        }
                        channelCount++;
                    }
                    else if (item is PodCastPostItem)
                    {
                        PodCastPostItem postInfo = (PodCastPostItem)item;
                        if (postInfo.Media.FilePath != null && postInfo.Media.FilePath.Length > 0)
                        {
                            existFileInChannel = true;
                        }
                        postCount++;
                    }
                    else if (item is PodCastDownloadInfo)
                    {
                        PodCastDownloadInfo downloadInfo = (PodCastDownloadInfo)item;
                        existDownload = true;
                        if (downloadInfo.DownloadStatus == PodCastDownloadStatus.Cancel ||
                            downloadInfo.DownloadStatus == PodCastDownloadStatus.Complete ||
                            downloadInfo.DownloadStatus == PodCastDownloadStatus.Error)
                        {
                            // Downloads still running are counted for neither the message nor
                            // deletion.
                            cancelAndError++;
                        }
                    }
                }

                // Starts false, so a dialog without the checkbox leaves downloaded files on disk.
                bool? deleteDownloadedFile = false;
                MessageBoxResult result = MessageBoxResult.Yes;

                // Dialog priority is group, then channel, then download, then post. Example: 2
                // channels and 3 posts show the channel message with count 2, yet Yes deletes all
                // five. Downloads mixed with posts use the download dialog, so the posts are
                // deleted with their files kept.
                if (existGroup)
                {
                    if (existFileInChannel)
                    {
                        result = PopupHelper.MessageBoxPopup(Res.PCW_MessageDeleteGroup, Res.CMN_Delete, MessageBoxOption.YesNo, Res.PCW_MessageCheckDeleteChannelFile, out deleteDownloadedFile);
                    }
                    else
                    {
                        result = PopupHelper.MessageBoxPopup(Res.PCW_MessageDeleteGroup, Res.CMN_Delete, MessageBoxOption.YesNo);
                    }
                }
                else if (existChannel)
                {
                    string message = string.Format(Res.PCW_MessageDeleteChannel, channelCount);
                    if (existFileInChannel)
                    {
                        result = PopupHelper.MessageBoxPopup(message, Res.CMN_Delete, MessageBoxOption.YesNo, Res.PCW_MessageCheckDeleteChannelFile, out deleteDownloadedFile);
                    }
                    else
                    {
                        result = PopupHelper.MessageBoxPopup(message, Res.CMN_Delete, MessageBoxOption.YesNo);
                    }

                }
                else if (existDownload)
                {
                    // The count covers only downloads that finished, were cancelled or failed,
                    // matching what the delete pass removes.
                    string message = string.Format(Res.PCW_MessageDeletePost, cancelAndError);
                    result = PopupHelper.MessageBoxPopup(message, Res.CMN_Delete, MessageBoxOption.YesNo);
                }
                else
                {
                    string message = string.Format(Res.PCW_MessageDeletePost, postCount);
                    if (existFileInChannel)
                    {
                        result = PopupHelper.MessageBoxPopup(message, Res.CMN_Delete, MessageBoxOption.YesNo, Res.PCW_MessageCheckDeleteChannelFile, out deleteDownloadedFile);
                    }
                    else
                    {
                        result = PopupHelper.MessageBoxPopup(message, Res.CMN_Delete, MessageBoxOption.YesNo);
                    }
                }

                //MessageBox의 결과가 예일 때 실제 파일을 삭제 합니다.
                if (result == MessageBoxResult.Yes)
                {
                    foreach (object item in targets)
                    {
                        if (item is PodCastPostItem)
                        {
                            // After each post is deleted, the unread count of its channel is
                            // refreshed by URL.
                            ChannelList.DeletePost((PodCastPostItem)item, (bool)deleteDownloadedFile);
                            ChannelList.UpdateUnreadPostCount(((PodCastPostItem)item).ChannelURL);
                        }
                        else if (item is PodCastDownloadInfo)
                        {
                            PodCastDownloadInfo downloadInfo = (PodCastDownloadInfo)item;
                            // Same status filter as the counting pass, so downloads in progress
                            // are not removed.
                            if (downloadInfo.DownloadStatus == PodCastDownloadStatus.Cancel ||
                                downloadInfo.DownloadStatus == PodCastDownloadStatus.Complete ||
                                downloadInfo.DownloadStatus == PodCastDownloadStatus.Error)
                            {
                                DownloadBox.DeleteDownloadInfo(downloadInfo);
                            }
                        }
                        else if (item is PodCastChannelInfo)
                        {
                            ChannelList.DeleteChannel((PodCastChannelInfo)item, (bool)deleteDownloadedFile);
                        }
                        else if (item is PodCastGroupInfo)
                        {
                            ChannelList.DeleteGroup((PodCastGroupInfo)item, (bool)deleteDownloadedFile);
                        }
                    }
                }
            }
        }

        public void OnCancelSubscriptionCommand(PodCastCommandArgs e)
        {
            CancelSubscriptionArgs args = e as CancelSubscriptionArgs;
            if (args != null)
            {
                // The confirmation is shown before Target is checked, so an empty target still
                // prompts and then does nothing. The main frame is the owner, and the panel is of
                // the indeterminate-progress type.
                if (WidgetEventAgent.MessageBoxPopup(PodCastWidget.GetMainFrame(), TypedMessagePanel.MessageType.IndeterminateProgress,
                PodcastConstFactory.CANCELSUBSCRIPTIONMESSAGE, PodcastConstFactory.CANCELSUBSCRIPTION, MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                {
                    if (args.Target.Count > 0)
                    {
                        foreach (object item in args.Target)
                        {
                            if (item is PodCastChannelInfo)
                            {
                                PodCastChannelInfo channelInfo = (PodCastChannelInfo)item;

                                // The flag is saved first, and then the posts are pruned. Posts
                                // with a downloaded path are kept. Only posts with no path are
                                // removed, and with file deletion off.
                                channelInfo.SubscriptChannel = false;
                                PodCastDBHelper.UpdateChannel(channelInfo);

                                // An array copy lets DeletePost remove posts from
                                // ChannelItemCollection while this loop runs.
                                PodCastPostItem[] postItemArray = channelInfo.ChannelItemCollection.ToArray();
                                foreach (PodCastPostItem postItem in postItemArray)
                                {
                                    if (postItem.Media.FilePath == null || postItem.Media.FilePath.Length == 0)
                                    {
                                        ChannelList.DeletePost(postItem, false);
                                    }
                                }
                            }
                            else if (item is PodCastGroupInfo)
                            {
                                PodCastGroupInfo groupInfo = (PodCastGroupInfo)item;
                                // A group applies the same steps to each child channel, and the
                                // group itself stays. Post items in the target are ignored.
                                foreach (PodCastChannelInfo channelInfo in groupInfo.ChildChannelList)
                                {
                                    channelInfo.SubscriptChannel = false;
                                    PodCastDBHelper.UpdateChannel(channelInfo);

                                    PodCastPostItem[] postItemArray = channelInfo.ChannelItemCollection.ToArray();
                                    foreach (PodCastPostItem postItem in postItemArray)
                                    {
                                        if (postItem.Media.FilePath == null || postItem.Media.FilePath.Length == 0)
                                        {
                                            ChannelList.DeletePost(postItem, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void OnSubscriptionCommand(PodCastCommandArgs e)
        {
            SubscriptionArgs args = e as SubscriptionArgs;
            if (args != null)
            {
                if (args.Target.Count > 0)
                {
                    foreach (object item in args.Target)
                    {
                        if (item is PodCastChannelInfo)
                        {
                            PodCastChannelInfo channelInfo = (PodCastChannelInfo)item;

                            // No confirmation here. The flag is set and saved, then
                            // ChannelList.UpdateChannel is called for the channel, the same call
                            // OnUpdateCommand makes.
                            channelInfo.SubscriptChannel = true;
                            PodCastDBHelper.UpdateChannel(channelInfo);
                            ChannelList.UpdateChannel(channelInfo);

                        }
                        else if (item is PodCastGroupInfo)
                        {
                            PodCastGroupInfo groupInfo = (PodCastGroupInfo)item;
                            // A group re-subscribes each of its child channels in turn, and each
                            // one is saved and updated separately.
                            foreach (PodCastChannelInfo channelInfo in groupInfo.ChildChannelList)
                            {
                                channelInfo.SubscriptChannel = true;
                                PodCastDBHelper.UpdateChannel(channelInfo);
                                ChannelList.UpdateChannel(channelInfo);
                            }
                        }
                    }
                }
            }
        }

        public void OnReadContentsCommand(PodCastCommandArgs e)
        {
            ReadContentsArgs args = e as ReadContentsArgs;
            if (args != null)
            {
                if (args.Target.Count > 0)
                {
                    foreach (object item in args.Target)
                    {
                        if (item is PodCastPostItem)
                        {
                            PodCastPostItem postItem = (PodCastPostItem)item;
                            // Only New becomes Default, and other statuses are left alone. For a
                            // single post, the unread count is refreshed by URL only when the post
                            // actually changed.
                            if ((postItem.Status == PodCastPostItemStatus.New))
                            {
                                postItem.Status = PodCastPostItemStatus.Default;
                                PodCastDBHelper.UpdatePost(postItem);
                                ChannelList.UpdateUnreadPostCount(postItem.ChannelURL);
                            }
                        }
                        else if (item is PodCastChannelInfo)
                        {
                            PodCastChannelInfo channelInfo = (PodCastChannelInfo)item;
                            foreach (PodCastPostItem postItem in channelInfo.ChannelItemCollection)
                            {
                                if (postItem.Status == PodCastPostItemStatus.New)
                                {
                                    postItem.Status = PodCastPostItemStatus.Default;
                                    PodCastDBHelper.UpdatePost(postItem);
                                }
                            }
                            // For a channel, the count is refreshed once after the loop through
                            // the channel overload, even if no post changed.
                            ChannelList.UpdateUnreadPostCount(channelInfo);
                        }
                        else if (item is PodCastGroupInfo)
                        {
                            PodCastGroupInfo groupInfo = (PodCastGroupInfo)item;
                            foreach (PodCastChannelInfo channelInfo in groupInfo.ChildChannelList)
                            {
                                foreach (PodCastPostItem postItem in channelInfo.ChannelItemCollection)
                                {
                                    if (postItem.Status == PodCastPostItemStatus.New)
                                    {
                                        postItem.Status = PodCastPostItemStatus.Default;
                                        PodCastDBHelper.UpdatePost(postItem);
                                    }
                                }
                                // Each child channel of a group gets its own count refresh after
                                // its posts are marked.
                                ChannelList.UpdateUnreadPostCount(channelInfo);
                            }
                        }
                    }
                }
            }
        }

        public void OnUnReadContentsCommand(PodCastCommandArgs e)
        {
            UnReadContentsArgs args = e as UnReadContentsArgs;
            if (args != null)
            {
                if (args.Target.Count > 0)
                {
                    foreach (object item in args.Target)
                    {
                        if (item is PodCastPostItem)
                        {
                            PodCastPostItem postItem = (PodCastPostItem)item;
                            // The reverse rule: only Default becomes New. Posts in other states,
                            // such as NotDownloaded, stay as they are, and the count is refreshed
                            // only for a post that changed.
                            if (postItem.Status == PodCastPostItemStatus.Default)
                            {
                                postItem.Status = PodCastPostItemStatus.New;
                                PodCastDBHelper.UpdatePost(postItem);
                                ChannelList.UpdateUnreadPostCount(postItem.ChannelURL);
                            }
                        }
                        else if (item is PodCastChannelInfo)
                        {
                            PodCastChannelInfo channelInfo = (PodCastChannelInfo)item;
                            foreach (PodCastPostItem postItem in channelInfo.ChannelItemCollection)
                            {
                                if (postItem.Status == PodCastPostItemStatus.Default)
                                {
                                    postItem.Status = PodCastPostItemStatus.New;
                                    PodCastDBHelper.UpdatePost(postItem);
                                }
                            }
                            // As with marking read, a channel's count is refreshed once after all
                            // its posts are handled.
                            ChannelList.UpdateUnreadPostCount(channelInfo);
                        }
                        else if (item is PodCastGroupInfo)
                        {
                            PodCastGroupInfo groupInfo = (PodCastGroupInfo)item;
                            foreach (PodCastChannelInfo channelInfo in groupInfo.ChildChannelList)
                            {
                                foreach (PodCastPostItem postItem in channelInfo.ChannelItemCollection)
                                {
                                    if (postItem.Status == PodCastPostItemStatus.Default)
                                    {
                                        postItem.Status = PodCastPostItemStatus.New;
                                        PodCastDBHelper.UpdatePost(postItem);
                                    }
                                }
                                ChannelList.UpdateUnreadPostCount(channelInfo);
                            }
                        }
                    }
                }
            }
        }

        public void OnChannelInfoCommand(PodCastCommandArgs e)
        {
            ChannelInfoArgs args = e as ChannelInfoArgs;
            if (args != null)
            {
                // The popup works on args.Target with the channel list view model as DataContext.
                // Saving to the database happens only on OK.
                ChannelInfo channelInfoPopup = new ChannelInfo { DataContext = ChannelList };

                channelInfoPopup.PodCastChannelInfo = args.Target;

                if (PopupHelper.ModalPopup(channelInfoPopup, PodcastConstFactory.CHANNELINFO) == MessageBoxResult.OK)
                {
                    PodCastDBHelper.UpdateChannel(args.Target);
                    bool testGroup = false;
                    // Group membership is rebuilt from GroupNID. The channel becomes a child of
                    // every group whose NID matches and is removed from the others. Example:
                    // GroupNID 7 with group 7 present moves it into group 7. A GroupNID matching
                    // no group removes it from all groups.
                    foreach (var groupItem in ChannelList.GroupCollection)
                    {
                        if (groupItem.NID == args.Target.GroupNID)
                        {
                            if (!groupItem.ChildChannelList.Contains(args.Target))
                            {
                                groupItem.ChildChannelList.Add(args.Target);
                            }
                            testGroup = true;
                        }
                        if (groupItem.NID != args.Target.GroupNID && groupItem.ChildChannelList.Contains(args.Target))
                        {
                            groupItem.ChildChannelList.Remove(args.Target);
                        }
                    }
                    // Whether a group matched decides the top level. A grouped channel leaves the
                    // top-level list, and an ungrouped one is appended at its end, not at its
                    // former position.
                    if (testGroup && ChannelList.LibraryAreaItemList.Contains(args.Target))
                    {
                        ChannelList.LibraryAreaItemList.Remove(args.Target);
                    }
                    if (!testGroup && !ChannelList.LibraryAreaItemList.Contains(args.Target))
                    {
                        ChannelList.LibraryAreaItemList.Add(args.Target);
                    }
                }

            }
        }

        /// <summary>
        /// BurnCD (Data)에 Item 추가 전달 과정 (공유 폴더를 이용한 전달)
        /// </summary>
        /// <param name="e"></param>
        public void OnBurnCDDataCommand(PodCastCommandArgs e)
        {
            BurnCDDataArgs args = e as BurnCDDataArgs;
            if (args != null)
            {
                // The first pass only asks whether any target has a non-empty path, without
                // checking the disk, and group items are ignored. If none has one, nothing happens
                // and no message is shown.
                bool isExistPostItem = false;
                foreach (object item in args.Target)
                {
                    if (item is PodCastPostItem)
                    {
                        PodCastPostItem _postItem = (PodCastPostItem)item;
                        if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                        {
                            isExistPostItem = true;
                            break;
                        }
                    }
                    else if (item is PodCastDownloadInfo)
                    {
                        PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;
                        if (_downloadInfo.PostInfo != null &&
                            _downloadInfo.PostInfo.Media != null &&
                            _downloadInfo.PostInfo.Media.FilePath != null &&
                            _downloadInfo.PostInfo.Media.FilePath.Length > 0)
                        {
                            isExistPostItem = true;
                            break;
                        }
                    }
                    else if (item is PodCastChannelInfo)
                    {
                        PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                        foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                        {
                            if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                            {
                                isExistPostItem = true;
                                break;
                            }
                        }
                        if (isExistPostItem)
                            break;
                    }
                }

                if (isExistPostItem)
                {
                    // The event goes to the burn plugin and carries file paths only.
                    FileWidgetEventArgs _args = new FileWidgetEventArgs();
                    _args.Destination = WidgetEventDestination.PlugInBurn;
                    _args.EventName = WidgetEventName.CommonCommand_BurnCDData;

                    List<string> lst = new List<string>();
                    bool isExistDownloadedFile = false;
                    // The second pass gathers every path and flags any post that has none.
                    // Example: a channel with 3 posts, one of them downloaded, sends 1 path and
                    // raises the flag.
                    foreach (object item in args.Target)
                    {
                        if (item is PodCastPostItem)
                        {
                            PodCastPostItem _postItem = (PodCastPostItem)item;
                            if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                            {
                                lst.Add(_postItem.Media.FilePath);
                            }
                            else
                            {
                                isExistDownloadedFile = true;
                            }
                        }
                        else if (item is PodCastDownloadInfo)
                        {
                            PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;

                            if (_downloadInfo.PostInfo != null &&
                                _downloadInfo.PostInfo.Media != null &&
                                _downloadInfo.PostInfo.Media.FilePath != null &&
                                _downloadInfo.PostInfo.Media.FilePath.Length > 0)
                            {
                                lst.Add(_downloadInfo.PostInfo.Media.FilePath);
                            }
                            else
                            {
                                isExistDownloadedFile = true;
                            }
                        }
                        else if (item is PodCastChannelInfo)
                        {
                            PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                            foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                            {
                                if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                                {
                                    lst.Add(_postItem.Media.FilePath);
                                }
                                else
                                {
                                    isExistDownloadedFile = true;
                                }
                            }
                        }
                    }

                    // The notice appears before the event is raised but does not stop it. The
                    // posts that have paths are still sent.
                    if (isExistDownloadedFile)
                    {
                        PopupHelper.MessageBoxPopup(Res.PCW_MessageNotDownloadFile + "\n" + Res.PCW_MessageAddBurnOnlyComplete, Res.CMN_Notice, MessageBoxOption.OK);
                    }

                    // FilePaths receives an array copy of the gathered list.
                    _args.FilePaths = new string[lst.Count];
                    lst.CopyTo(_args.FilePaths, 0);

                    WidgetEventAgent.CallEvent(this, _args);
                }
            }
        }

        /// <summary>
        /// BurnCD (Audio)에 Item 추가 전달 과정 (공유 폴더를 이용한 전달)
        /// </summary>
        /// <param name="e"></param>
        public void OnBurnCDAudioCommand(PodCastCommandArgs e)
        {
            BurnCDAudioArgs args = e as BurnCDAudioArgs;
            if (args != null)
            {
                // Same pre-check as the data burn: at least one target must have a non-empty path,
                // or nothing happens.
                bool isExistPostItem = false;
                foreach (object item in args.Target)
                {
                    if (item is PodCastPostItem)
                    {
                        PodCastPostItem _postItem = (PodCastPostItem)item;
                        if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                        {
                            isExistPostItem = true;
                            break;
                        }
                    }
                    else if (item is PodCastDownloadInfo)
                    {
                        PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;
                        if (_downloadInfo.PostInfo != null &&
                            _downloadInfo.PostInfo.Media != null &&
                            _downloadInfo.PostInfo.Media.FilePath != null &&
                            _downloadInfo.PostInfo.Media.FilePath.Length > 0)
                        {
                            isExistPostItem = true;
                            break;
                        }
                    }
                    else if (item is PodCastChannelInfo)
                    {
                        PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                        foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                        {
                            if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                            {
                                isExistPostItem = true;
                                break;
                            }
                        }
                        if (isExistPostItem)
                            break;
                    }
                }

                if (isExistPostItem)
                {
                    FileWidgetEventArgs _args = new FileWidgetEventArgs();
                    _args.Destination = WidgetEventDestination.PlugInBurn;
                    // Paths of every media type are sent. The audio-only rule lives in
                    // PodCastCommand_CanExecute, which MainCommand skips.
                    _args.EventName = WidgetEventName.CommonCommand_BurnCDAudio;

                    List<string> lst = new List<string>();
                    bool isExistDownloadedFile = false;
                    // Same gathering and flagging as the data burn, including posts that belong to
                    // channel targets.
                    foreach (object item in args.Target)
                    {
                        if (item is PodCastPostItem)
                        {
                            PodCastPostItem _postItem = (PodCastPostItem)item;
                            if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                            {
                                lst.Add(_postItem.Media.FilePath);
                            }
                            else
                            {
                                isExistDownloadedFile = true;
                            }
                        }
                        else if (item is PodCastDownloadInfo)
                        {
                            PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;

                            if (_downloadInfo.PostInfo != null &&
                                _downloadInfo.PostInfo.Media != null &&
                                _downloadInfo.PostInfo.Media.FilePath != null &&
                                _downloadInfo.PostInfo.Media.FilePath.Length > 0)
                            {
                                lst.Add(_downloadInfo.PostInfo.Media.FilePath);
                            }
                            else
                            {
                                isExistDownloadedFile = true;
                            }
                        }
                        else if (item is PodCastChannelInfo)
                        {
                            PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                            foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                            {
                                if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                                {
                                    lst.Add(_postItem.Media.FilePath);
                                }
                                else
                                {
                                    isExistDownloadedFile = true;
                                }
                            }
                        }
                    }

                    // Same notice as the data burn, shown before the event and without stopping
                    // it.
                    if (isExistDownloadedFile)
                    {
                        PopupHelper.MessageBoxPopup(Res.PCW_MessageNotDownloadFile + "\n" + Res.PCW_MessageAddBurnOnlyComplete, Res.CMN_Notice, MessageBoxOption.OK);
                    }

                    _args.FilePaths = new string[lst.Count];
                    lst.CopyTo(_args.FilePaths, 0);

                    WidgetEventAgent.CallEvent(this, _args);
                }
            }
        }

        public void OnBurnCDOpenCommand(PodCastCommandArgs e)
        {
            BurnCDOpenArgs args = e as BurnCDOpenArgs;
            if (args != null)
            {
                // Same path pre-check as the direct burn commands. It decides between the option
                // popup and the "nothing to burn" messages.
                bool isExistPostItem = false;
                foreach (object item in args.Target)
                {
                    if (item is PodCastPostItem)
                    {
                        PodCastPostItem _postItem = (PodCastPostItem)item;
                        if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                        {
                            isExistPostItem = true;
                            break;
                        }
                    }
                    else if (item is PodCastDownloadInfo)
                    {
                        PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;
                        if (_downloadInfo.PostInfo != null &&
                            _downloadInfo.PostInfo.Media != null &&
                            _downloadInfo.PostInfo.Media.FilePath != null &&
                            _downloadInfo.PostInfo.Media.FilePath.Length > 0)
                        {
                            isExistPostItem = true;
                            break;
                        }
                    }
                    else if (item is PodCastChannelInfo)
                    {
                        PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                        foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                        {
                            if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                            {
                                isExistPostItem = true;
                                break;
                            }
                        }
                        if (isExistPostItem)
                            break;
                    }
                }

                if (isExistPostItem)
                {
                    SelectBurningOptionPopup _selectBurningOption = new SelectBurningOptionPopup();
                    // The popup is told whether the selection has no audio item, using the rule of
                    // IsOnlyVideoDataPost, which also gives true for a selection with no media at
                    // all.
                    _selectBurningOption.IsOnlyVideoFile = IsOnlyVideoDataPost(args.Target);
                    // Nothing is sent unless the popup closes with OK.
                    if (PopupHelper.ModalPopup(_selectBurningOption, PodcastConstFactory.BURNCDTITLE) == MessageBoxResult.OK)
                    {
                        FileWidgetEventArgs _args = new FileWidgetEventArgs();
                        _args.Destination = WidgetEventDestination.PlugInBurn;

                        // The popup's choice picks the event name, and the file list is the same
                        // either way.
                        if (_selectBurningOption.BurnDataCD)
                            _args.EventName = WidgetEventName.CommonCommand_BurnCDData;
                        else
                            _args.EventName = WidgetEventName.CommonCommand_BurnCDAudio;

                        List<string> lst = new List<string>();
                        bool isExistDownloadedFile = false;
                        foreach (object item in args.Target)
                        {
                            if (item is PodCastPostItem)
                            {
                                PodCastPostItem _postItem = (PodCastPostItem)item;
                                if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                                {
                                    lst.Add(_postItem.Media.FilePath);
                                }
                                else
                                {
                                    isExistDownloadedFile = true;
                                }
                            }
                            else if (item is PodCastDownloadInfo)
                            {
                                PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;

                                if (_downloadInfo.PostInfo != null &&
                                    _downloadInfo.PostInfo.Media != null &&
                                    _downloadInfo.PostInfo.Media.FilePath != null &&
                                    _downloadInfo.PostInfo.Media.FilePath.Length > 0)
                                {
                                    lst.Add(_downloadInfo.PostInfo.Media.FilePath);
                                }
                                else
                                {
                                    isExistDownloadedFile = true;
                                }
                            }
                            else if (item is PodCastChannelInfo)
                            {
                                PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                                foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                                {
                                    if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                                    {
                                        lst.Add(_postItem.Media.FilePath);
                                    }
                                    else
                                    {
                                        isExistDownloadedFile = true;
                                    }
                                }
                            }
                        }

                        if (isExistDownloadedFile)
                        {
                            PopupHelper.MessageBoxPopup(Res.PCW_MessageNotDownloadFile + "\n" + Res.PCW_MessageAddBurnOnlyComplete, Res.CMN_Notice, MessageBoxOption.OK);
                        }

                        _args.FilePaths = new string[lst.Count];
                        lst.CopyTo(_args.FilePaths, 0);

                        WidgetEventAgent.CallEvent(this, _args);
                    }
                }
                else
                {
                    // The message shown when no file exists depends on the current page. On any
                    // other page type, no message is shown.
                    if (CurrentPageType == PageType.AllChannel)
                    {
                        PopupHelper.MessageBoxPopup(PodcastConstFactory.MESSAGE_BURNCD_CHANNELITEMCOUNTZER, Res.CMN_Notice, MessageBoxOption.OK);
                    }
                    else if (CurrentPageType == PageType.Channel || CurrentPageType == PageType.DownloadContents)
                    {
                        PopupHelper.MessageBoxPopup(PodcastConstFactory.MESSAGE_BURNCD_POSTITEMCOUNTZERO, Res.CMN_Notice, MessageBoxOption.OK);
                    }
                }
            }
        }

        public void OnSendToDeviceOpenCommand(PodCastCommandArgs e)
        {
            SendToDeviceOpenArgs args = e as SendToDeviceOpenArgs;
            if (args != null)
            {
                // Unlike the burn check, this scan records both flags across all targets. Group
                // items are not scanned here, even though they are expanded later, so a target
                // made only of groups counts as having no files.
                bool isExistPostItem = false;
                bool isExistTargetNotAvaliable = false;
                foreach (object item in args.Target)
                {
                    if (item is PodCastPostItem)
                    {
                        PodCastPostItem _postItem = (PodCastPostItem)item;
                        if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                        {
                            isExistPostItem = true;
                        }
                        else
                        {
                            isExistTargetNotAvaliable = true;
                        }
                    }
                    else if (item is PodCastDownloadInfo)
                    {
                        PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;
                        if (_downloadInfo.PostInfo != null &&
                            _downloadInfo.PostInfo.Media != null &&
                            _downloadInfo.PostInfo.Media.FilePath != null &&
                            _downloadInfo.PostInfo.Media.FilePath.Length > 0)
                        {
                            isExistPostItem = true;
                        }
                        else
                        {
                            isExistTargetNotAvaliable = true;
                        }
                    }
                    else if (item is PodCastChannelInfo)
                    {
                        PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                        foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                        {
                            if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                            {
                                isExistPostItem = true;
                            }
                            else
                            {
                                isExistTargetNotAvaliable = true;
                            }
                        }
                    }
                }

                if (isExistPostItem)
                {
                    if (isExistTargetNotAvaliable)
                    {
                        // A warning when some targets lack files. Sending still goes ahead with
                        // those that have files.
                        string sMessage = Res.PCW_MessageNotDownloadFile + "\n" + Res.PCW_MessageSendDeviceOnlyComplete;
                        PopupHelper.MessageBoxPopup(sMessage, Res.CMN_Notice, MessageBoxOption.OK);
                    }

                    SelectPodCastDevicePopup selectDevice = new SelectPodCastDevicePopup();
                    // Devices queries the helper again, so the picker shows the device list as it
                    // is now.
                    selectDevice.SelectDevices = Devices;
                    // The popup's return value is ignored. A null SelectDevice means no device was
                    // chosen, and nothing is sent.
                    PopupHelper.ModalPopup(selectDevice, PodcastConstFactory.SENDTODEVICETITLE);

                    if (selectDevice.SelectDevice != null)
                    {
                        // Every post is gathered, downloaded or not. SendPostToDevice filters out
                        // those without a file.
                        List<PodCastPostItem> lstPostItem = new List<PodCastPostItem>();

                        foreach (object item in args.Target)
                        {
                            if (item is PodCastPostItem)
                            {
                                PodCastPostItem _postItem = (PodCastPostItem)item;
                                lstPostItem.Add(_postItem);
                            }
                            else if (item is PodCastDownloadInfo)
                            {
                                PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;
                                if (_downloadInfo.PostInfo != null)
                                {
                                    lstPostItem.Add(_downloadInfo.PostInfo);
                                }
                            }
                            else if (item is PodCastChannelInfo)
                            {
                                PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                                foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                                {
                                    lstPostItem.Add(_postItem);
                                }
                            }
                            else if (item is PodCastGroupInfo)
                            {
                                PodCastGroupInfo _pcGroupInfo = (PodCastGroupInfo)item;
                                foreach (PodCastChannelInfo _channelInfo in _pcGroupInfo.ChildChannelList)
                                {
                                    foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                                    {
                                        lstPostItem.Add(_postItem);
                                    }
                                }
                            }
                        }

                        SendPostToDevice(lstPostItem, selectDevice.SelectDevice);
                    }
                }
                else
                {
                    if (CurrentPageType == PageType.AllChannel)
                    {
                        PopupHelper.MessageBoxPopup(PodcastConstFactory.MESSAGE_SENDDEVICE_CHANNELITEMCOUNTZERO, Res.CMN_Notice, MessageBoxOption.OK);
                    }
                    else if (CurrentPageType == PageType.Channel || CurrentPageType == PageType.DownloadContents)
                    {
                        PopupHelper.MessageBoxPopup(PodcastConstFactory.MESSAGE_SENDDEVICE_POSTITEMCOUNTZERO, Res.CMN_Notice, MessageBoxOption.OK);
                    }
                }
            }
        }

        private void SendPostToDevice(IEnumerable<PodCastPostItem> items, DeviceItemMgr device)
        {
            List<PodCastTransferItem> arTransferItems = new List<PodCastTransferItem>();

            foreach (PodCastPostItem item in items)
            {
                // Skips posts with null Media, an empty path or MediaType.Nothing. Files are not
                // checked on disk.
                if (item.Media != null && item.Media.FilePath != null && item.Media.FilePath.Length > 0 &&
                    item.Media.MediaType != MediaType.Nothing)
                {
                    if (item.Media.MediaType == MediaType.Audio)
                    {
                        PodCastTransferItem temp = new PodCastTransferItem();
                        temp.sourcePath = item.Media.FilePath;
                        // The cast type is compared after lowercasing. "podcast" puts audio in the
                        // Music folder under "Podcast\" plus the channel name, and "datacast" uses
                        // the Datacast folder with the channel name only. For any other type, the
                        // item is added with only sourcePath set.
                        if (device.SupportCastType.ToLower() == "podcast")
                        {
                            temp.folderType = PodCastFolderType.Music;
                            // The channel title goes through PodCastUtil.ConvertAvailableFileName
                            // before it becomes a subfolder name.
                            temp.subFolder = "Podcast\\" + PodCastUtil.ConvertAvailableFileName(item.ChannelTitle);
                        }
                        else if (device.SupportCastType.ToLower() == "datacast")
                        {
                            temp.folderType = PodCastFolderType.Datacast;
                            temp.subFolder = PodCastUtil.ConvertAvailableFileName(item.ChannelTitle);
                        }
                        arTransferItems.Add(temp);
                    }
                    else if (item.Media.MediaType == MediaType.Video)
                    {
                        PodCastTransferItem temp = new PodCastTransferItem();
                        temp.sourcePath = item.Media.FilePath;
                        if (device.SupportCastType.ToLower() == "podcast")
                        {
                            // Video follows the same rules as audio, except that a "podcast"
                            // device gets the Video folder.
                            temp.folderType = PodCastFolderType.Video;
                            temp.subFolder = "Podcast\\" + PodCastUtil.ConvertAvailableFileName(item.ChannelTitle);
                        }
                        else if (device.SupportCastType.ToLower() == "datacast")
                        {
                            temp.folderType = PodCastFolderType.Datacast;
                            temp.subFolder = PodCastUtil.ConvertAvailableFileName(item.ChannelTitle);
                        }
                        arTransferItems.Add(temp);
                    }
                }
            }

            // All items go in one request. If nothing qualified, an empty array is still sent.
            DeviceDownloadHelper.RequestDownloadPodCast(device.DeviceConnection, arTransferItems.ToArray());
        }

        public void OnSendToDeviceCommand(PodCastCommandArgs e)
        {
            SendToDeviceArgs args = e as SendToDeviceArgs;
            if (args != null)
            {
                bool isExistPostItem = false;
                bool isExistTargetNotAvaliable = false;
                // Tracks the kind of the last scanned item. Posts and downloads reset it to false,
                // channels set it to true, and groups leave it as it is. Example: [channel, post]
                // ends false and shows the post message.
                bool isExistChannel = false;
                foreach (object item in args.Target)
                {
                    if (item is PodCastPostItem)
                    {
                        isExistChannel = false;
                        PodCastPostItem _postItem = (PodCastPostItem)item;
                        if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                        {
                            isExistPostItem = true;
                        }
                        else
                        {
                            isExistTargetNotAvaliable = true;
                        }
                    }
                    else if (item is PodCastDownloadInfo)
                    {
                        isExistChannel = false;
                        PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;
                        if (_downloadInfo.PostInfo != null &&
                            _downloadInfo.PostInfo.Media != null &&
                            _downloadInfo.PostInfo.Media.FilePath != null &&
                            _downloadInfo.PostInfo.Media.FilePath.Length > 0)
                        {
                            isExistPostItem = true;
                        }
                        else
                        {
                            isExistTargetNotAvaliable = true;
                        }
                    }
                    else if (item is PodCastChannelInfo)
                    {
                        isExistChannel = true;
                        PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                        foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                        {
                            if (_postItem.Media != null && _postItem.Media.FilePath != null && _postItem.Media.FilePath.Length > 0)
                            {
                                isExistPostItem = true;
                            }
                            else
                            {
                                isExistTargetNotAvaliable = true;
                            }
                        }
                    }
                }

                if (isExistPostItem)
                {
                    // Same warning as the open variant when some targets have no file.
                    if (isExistTargetNotAvaliable)
                    {
                        string sMessage = Res.PCW_MessageNotDownloadFile + "\n" + Res.PCW_MessageSendDeviceOnlyComplete;
                        PopupHelper.MessageBoxPopup(sMessage, Res.CMN_Notice, MessageBoxOption.OK);
                    }

                    List<PodCastPostItem> lstPostItem = new List<PodCastPostItem>();

                    foreach (object item in args.Target)
                    {
                        if (item is PodCastPostItem)
                        {
                            PodCastPostItem _postItem = (PodCastPostItem)item;
                            lstPostItem.Add(_postItem);
                        }
                        else if (item is PodCastDownloadInfo)
                        {
                            PodCastDownloadInfo _downloadInfo = (PodCastDownloadInfo)item;
                            if (_downloadInfo.PostInfo != null)
                            {
                                lstPostItem.Add(_downloadInfo.PostInfo);
                            }
                        }
                        else if (item is PodCastChannelInfo)
                        {
                            PodCastChannelInfo _channelInfo = (PodCastChannelInfo)item;
                            foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                            {
                                lstPostItem.Add(_postItem);
                            }
                        }
                        else if (item is PodCastGroupInfo)
                        {
                            PodCastGroupInfo _pcGroupInfo = (PodCastGroupInfo)item;
                            foreach (PodCastChannelInfo _channelInfo in _pcGroupInfo.ChildChannelList)
                            {
                                foreach (PodCastPostItem _postItem in _channelInfo.ChannelItemCollection)
                                {
                                    lstPostItem.Add(_postItem);
                                }
                            }
                        }
                    }

                    // The device comes from the args, so no picker is shown.
                    SendPostToDevice(lstPostItem, args.Device);

                }
                else
                {
                    if (isExistChannel)
                    {
                        PopupHelper.MessageBoxPopup(PodcastConstFactory.MESSAGE_SENDDEVICE_CHANNELITEMCOUNTZERO, Res.CMN_Notice, MessageBoxOption.OK);
                    }
                    else
                    {
                        PopupHelper.MessageBoxPopup(PodcastConstFactory.MESSAGE_SENDDEVICE_POSTITEMCOUNTZERO, Res.CMN_Notice, MessageBoxOption.OK);
                    }
                }
            }
        }

        public void OnPlayPostItemCommand(PodCastCommandArgs e)
        {
            PlayPostItemArgs args = e as PlayPostItemArgs;
            if (args != null)
            {
                // PostItem and its Media must be non-null. A path means the post was downloaded at
                // some point.
                if (args.PostItem.Media.FilePath != null && args.PostItem.Media.FilePath.Length > 0)
                {
                    if (!File.Exists(args.PostItem.Media.FilePath))
                    {
                        // A stale path, where the file is gone, sets the post to NotDownloaded and
                        // clears the path, so later commands treat it as not downloaded. The
                        // method returns either way, so nothing plays and the post is not marked
                        // read.
                        args.PostItem.Status = PodCastPostItemStatus.NotDownloaded;
                        args.PostItem.Media.FilePath = null;

                        if (PopupHelper.MessageBoxPopup(Res.PCW_MessageErrorDeletedDownloadFile + "\n" + Res.PCW_MessageDownloadAgain, Res.CMN_Notice, MessageBoxOption.YesNo)
                            == MessageBoxResult.Yes)
                        {
                            DownloadPost(args.PostItem);
                        }
                        return;
                    }

                    // Chooses the audio or the video player plugin by media type, and sends a
                    // single-element FilePaths.
                    if (args.PostItem.Media.MediaType == MediaType.Audio)
                    {
                        FileWidgetEventArgs _args = new FileWidgetEventArgs();
                        _args.Destination = WidgetEventDestination.PlugInAudioPlayer;
                        _args.EventName = WidgetEventName.CommonCommand_PlayAudio;
                        _args.FilePaths = new string[1];
                        _args.FilePaths[0] = args.PostItem.Media.FilePath;
                        WidgetEventAgent.CallEvent(this, _args);
                    }
                    else if (args.PostItem.Media.MediaType == MediaType.Video)
                    {
                        FileWidgetEventArgs _args = new FileWidgetEventArgs();
                        _args.Destination = WidgetEventDestination.PlugInVideoPlayer;
                        _args.EventName = WidgetEventName.CommonCommand_PlayVideo;
                        _args.FilePaths = new string[1];
                        _args.FilePaths[0] = args.PostItem.Media.FilePath;
                        WidgetEventAgent.CallEvent(this, _args);
                    }

                    // The post is marked Default and saved after dispatch, even for a media type
                    // that matched neither branch.
                    PodCastPostItem postItem = args.PostItem;
                    postItem.Status = PodCastPostItemStatus.Default;
                    PodCastDBHelper.UpdatePost(postItem);
                    
                    ChannelList.UpdateUnreadPostCount(postItem.ChannelURL);
                }
                else
                {
                    // A post with no path starts a download instead of playing.
                    DownloadPost(args.PostItem);
                }
            }
        }

        public void OnModifyChannelCommand(PodCastCommandArgs e)
        {
            ModifyChannelArgs args = e as ModifyChannelArgs;
            if (args != null)
            {
                // Only saves the new channel data. The in-memory collections and view models are
                // not touched here.
                PodCastDBHelper.UpdateChannel(args.NewChannelInfo);
            }
        }

        public void OnAddChannelCommand(PodCastCommandArgs e)
        {
            AddChannelArgs args = e as AddChannelArgs;
            if (args != null)
            {
                // The channel is added through the overload that takes the whole object, not just
                // a URL.
                ChannelList.AddChannel(args.ChannelInfo);
            }
        }

        public void OnSelectChannelCommand(PodCastCommandArgs e)
        {
            SelectChannelArgs args = e as SelectChannelArgs;
            if (args != null)
            {

                // Fills the channel detail view model only. The visible page does not change.
                SelectChannel(args.ChannelInfo);
            }
        }

        public void OnCreateAddChannelVMCommand(PodCastCommandArgs e)
        {
            CreateAddChannelVMArgs args = e as CreateAddChannelVMArgs;
            PodCastChannelInfo channelInfo = null;
            if (args != null)
            {
                // The clipboard fills in the URL only when its text starts with "http:" after
                // lowercasing. So "HTTP:" matches, while text starting with "https:" does not.
                // Otherwise a null channel is passed on.
                if (Clipboard.ContainsText() && Clipboard.GetText().ToLower().StartsWith("http:"))
                {
                    channelInfo = new PodCastChannelInfo();
                    channelInfo.ChannelURL = Clipboard.GetText();
                }

                // The false flag is passed on unchanged, and the created view model is returned
                // through the args object.
                args.AddChannelVM = ChannelList.CreateAddChannelVM(channelInfo, false);
            }
        }

        public void OnCloseCommand(PodCastCommandArgs e)
        {
            CloseArgs args = e as CloseArgs;
            if (args != null)
            {
                // Runs the close steps: stop the timer first, then close the channel list.
                OnClose();
            }
        }

        public void OnPreviewCloseCommand(PodCastCommandArgs e)
        {
            PreviewCloseArgs args = e as PreviewCloseArgs;
            if (args != null)
            {
                // The download box result is copied into CancelClose unchanged, so what true means
                // is decided by DownloadBox.
                args.CancelClose = DownloadBox.OnPreviewClose();
            }
        }
        #endregion

        #endregion
    }
}
