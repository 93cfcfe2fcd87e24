/*
 * Hosts the online shop page in a frame with back, forward, home and refresh buttons. It also
 * tracks whether the user is signed in, embeds a player and drives a download status bar. Store
 * events arrive in StoreEventProc, which starts playback, answers user and device queries, or
 * records the parameters of a download in downloadInfo and _contentContainer before
 * SelectDownloadBox opens the matching popup. DownloadEventProc keeps the batch counters, and the
 * 100 ms dispatcher timer TimerContentsDownload reads them to start queued DownloaderTask objects
 * while fewer than two web clients are busy and to write the progress text. The constructor
 * subscribes to the store, download and widget events, and OnClosed must run to sign out, stop the
 * timer, clear the lists and unsubscribe. Page loads go through Navigate, which checks
 * connectivity first; SpecialPageNavigate also compares a local DLL version with a version
 * reported by the plugin.
 */
#region
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml;
using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Media;
using StoreUI_ko_KR;
using StoreUI_ko_KR.Common;
using StorePluginLib;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using Path = System.Windows.Shapes.Path;
using TextBox = System.Windows.Controls.TextBox;

#endregion

namespace CalleVex.Widget.Onlineshop
{
    /// <summary>
    ///  OnlineshopMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OnlineshopMainWindow : UserControl
    {
        #region

        /// <summary>
        /// Address opened in the default browser by BtnJoin_Click through Process.Start.
        /// </summary>
        private string _joinurl = "http://member.example/member/accountManager.do";
        /// <summary>
        /// Plugin that answers GetPageVersion in SpecialPageNavigate and SignOut in the sign-out
        /// path; OnClosed sets it to null.
        /// </summary>
        private ContainerPlugin _plugin;
        /// <summary>
        /// Created together with _downloader on the first PopupDownloadTask event. The timer reads
        /// its Visibility to decide when a finished batch is cleared away.
        /// </summary>
        private DownloadMessageBoxFrame _downloadMsgFrame;
        /// <summary>
        /// Web clients of the current download batch. The timer counts how many are busy and uses
        /// the list size as the batch total in the status text.
        /// </summary>
        private List<WebClient> _webClinetList = new List<WebClient>();
        /// <summary>
        /// Popup holding the downloader list, the all-cancel button and the count labels that the
        /// timer updates.
        /// </summary>
        private DownloadTaskPopup _downloader;
        /// <summary>
        /// Lower bound used when the control resizes: the player list background is first raised to
        /// this value plus one if it is at or below it.
        /// </summary>
        private readonly int _nShopPlayerMinWidth = 217;
        private readonly int _nShopPlayerMargin = 50;
        private WidgetEventHandler _widgetEventHandler;
        /// <summary>
        /// Queue of download tasks for the current batch; _downloaderCount is the index of the next
        /// task the timer starts.
        /// </summary>
        private List<DownloaderTask> _downloadTasks = new List<DownloaderTask>();
        /// <summary>
        /// Signed-in user's data. ChangeUserInfo and DeviceUnRegistry edit it and write it back to
        /// the main window property.
        /// </summary>
        private RENLENIXUserData _loginUserInfo = new RENLENIXUserData();
        /// <summary>
        /// User data read from the main window in the constructor. The Download, SecurePage and
        /// LoginCheck branches test this field to decide whether a sign-in check is needed.
        /// </summary>
        private RENLENIXUserData userData;
        /// <summary>
        /// Connection IDs collected by the IsSupportBell event; the BellTransfer event turns them
        /// into popup items and then clears the list.
        /// </summary>
        private List<int> deviceId = new List<int>();
        private StoreEventHandler _storeEvent;
        /// <summary>
        /// Parameters of the latest Download event, read by SelectDownloadBox and handed to
        /// whichever download popup it opens.
        /// </summary>
        private DownloadEventInfo downloadInfo;
        /// <summary>
        /// Rebuilt on every signed-in Download event and exposed through ContentContainer.
        /// </summary>
        private PluginContentContainer _contentContainer;
        private OnlineShopPlayer _onlineshopPlayer;
        /// <summary>
        /// Browser used by SignOut_QuavilorMobile to load the logoff page.
        /// </summary>
        private DummyBrowser _browser = new DummyBrowser();
        /// <summary>
        /// Background timer ticking every 100 ms. BeginDownload starts it, and it stops itself once
        /// a finished batch has been cleared.
        /// </summary>
        private DispatcherTimer _timerContentsDownloadHandler;
        /// <summary>
        /// Ticks counted while a finished batch's status frame is hidden; after more than 100 ticks
        /// (about ten seconds at 100 ms) the batch state is reset.
        /// </summary>
        private int _hideTime;
        /// <summary>
        /// Cancelled or failed downloads, raised by CancelDownload and DownloadError and lowered by
        /// CancelFileDelete; any positive value switches the final status text to the cancel
        /// message.
        /// </summary>
        private int _cancelDownloadCount;
        /// <summary>
        /// Index of the next task in _downloadTasks to start; reset to 0 when a batch is cleared.
        /// </summary>
        private int _downloaderCount;
        /// <summary>
        /// Downloads still outstanding: set on BeginDownload to the list size minus those already
        /// done and lowered for each completed or deleted download; zero or less means the batch is
        /// finished.
        /// </summary>
        private int _webClientCount;
        /// <summary>
        /// Recomputed each tick as the list size minus _webClientCount and shown as the done count.
        /// </summary>
        private int _downloadedFileCount;
        /// <summary>
        /// Set when a widget event asks for the buy package or search page, so MainPageLoad leaves
        /// that page in place instead of loading the home page.
        /// </summary>
        private bool _isBuyPageNavigate = false;
        /// <summary>
        /// Records that the download animation storyboard has started, so Begin runs once per batch
        /// and Stop resets it.
        /// </summary>
        private bool _isBegin = false;
        /// <summary>
        /// When true, the next Navigate removes one back entry after navigating. Sign-out sets it
        /// so the page left behind by logging out is not reachable with Back.
        /// </summary>
        private bool _existBackEntry = false;

        /// <summary>
        /// URL 관리클래스 객체
        /// </summary>
        public UrlManager _urlManager = new UrlManager();

        /// <summary>
        /// Cancel-all request: each task started while it is set is cancelled straight after it
        /// starts. It clears once no task is left to start.
        /// </summary>
        private bool _isCancelAll = false;
        /// <summary>
        /// When true, Navigate walks to the end of the forward history before navigating. Sign-out
        /// clears it, and the back-entry removal in Navigate sets it again.
        /// </summary>
        private bool _isLastPage = true;
        /// <summary>
        /// Set when the server page version differs from the local DLL version; sign-out then skips
        /// navigating to the home page so the update guide stays shown.
        /// </summary>
        private bool _isNeedUpdate;
        /// <summary>
        /// URL remembered from a "Begin" playback event and played when the matching "End" event
        /// arrives.
        /// </summary>
        private string _firstPlayURL;

        #endregion

        #region constructor

        public OnlineshopMainWindow()
        {
            // Builds the player into ui_spnPlayer at that panel's size, then takes the sign-in
            // state from the main window's user data. If that is present, the user is shown as
            // signed in. If it is null, AutoSigninCheck may start a stored-credential login.
            // Events, registry defaults and the stopped download timer are set up last.
            InitializeComponent();

            _plugin = new ContainerPlugin();

            if (_plugin == null)
            {
                OBRARENLogger.Log("[GARTENIX] Plug-In Create Error");
                return;
            }

            // The player takes the panel's current width and height before being added as its
            // child.
            _onlineshopPlayer = new OnlineShopPlayer(this);
            _onlineshopPlayer.Width = ui_spnPlayer.Width;
            _onlineshopPlayer.Height = ui_spnPlayer.Height;

            ui_spnPlayer.Children.Add(_onlineshopPlayer);

            userData = new RENLENIXUserData();

            // Reads the user data kept on the main window, which ChangeUserInfo, DeviceUnRegistry,
            // sign-out and OnClosed also write; null leads to AutoSigninCheck.
            userData =
                (RENLENIXUserData)Application.Current.MainWindow.GetValue(DependencyProperties.KTFDRMUserDataProperty);

            if (userData == null)
            {
                AutoSigninCheck();
            }
            else
            {
                _loginUserInfo = userData;
                SignInState = true;
                ui_btnSignInPopup.Content = Res.CMN_Logout;
                ui_tbkUserId.Visibility = Visibility.Visible;
                // The user ID is shown with a resource suffix appended, e.g. the ID followed by
                // Res.GARTENIX_Id_AdditionalWord.
                ui_tbkUserId.Text = userData._userId + Res.GARTENIX_Id_AdditionalWord;
            }

            // Subscribes after the player exists, because StoreEventProc calls into
            // _onlineshopPlayer as soon as a store event arrives.
            AddEvents();

            RegistryKeyInit();

            // Creates the download timer in a stopped state; it first runs after a BeginDownload
            // event.
            InitializeDownloadTimer();
        }

        #endregion

        #region properties

        /// <summary>
        /// Container of content IDs from the latest signed-in Download event; null before the first
        /// one.
        /// </summary>
        public PluginContentContainer ContentContainer
        {
            get { return _contentContainer; }
        }

        /// <summary>
        /// Null until the first PopupDownloadTask event creates it.
        /// </summary>
        public DownloadMessageBoxFrame DownloadMsgFrame
        {
            get
            {
                return _downloadMsgFrame;
            }
        }

        public List<WebClient> WebClientList
        {
            get { return _webClinetList; }
            set
            {
                if (WebClientList != value)
                {
                    _webClinetList = value;
                }
            }
        }

        public List<DownloaderTask> DownloadTasks
        {
            get { return _downloadTasks; }
            set
            {
                if (DownloadTasks != value)
                {
                    _downloadTasks = value;
                }
            }
        }

        public DownloadTaskPopup DownloadTask
        {
            get
            {
                return _downloader;
            }
        }

        public RENLENIXUserData LoginUserInfoData
        {
            get { return _loginUserInfo; }
            set
            {
                if (LoginUserInfoData != value)
                {
                    _loginUserInfo = value;
                }
            }
        }

        /// <summary>
        /// Sign-in frame reference; OnClosed clears it.
        /// </summary>
        public SubFrame SubFrame { get; set; }

        /// <summary>
        /// True after a login event, a stored user at construction, or an auto sign-in; false after
        /// sign-out or an HTTP 401 navigation failure.
        /// </summary>
        public bool SignInState { get; set; }

        /// <summary>
        /// Item count of the current download: the ID count for single music (capped at 100), the
        /// album total for albums, or Param6 for the other types.
        /// </summary>
        public int TotalContentCount { get; set; }

        /// <summary>
        /// True while the stored-credential login from AutoSigninCheck is in progress. Download and
        /// secure-page requests then show a "logging in" message instead of the sign-in popup.
        /// </summary>
        public bool AutoSignInState { get; set; }

        /// <summary>
        /// Guard read by LoadSignInPopup so a second sign-in popup is not opened while one is open.
        /// </summary>
        public bool IsPopup { get; set; }

        /// <summary>
        /// When true at the end of a batch, the timer clears RegistryManager.IsDownloading and
        /// tells CTM to resume folder monitoring.
        /// </summary>
        public bool IsStartDownloading { get; set; }

        /// <summary>
        /// wininet connectivity query; IsConnected passes 0 for the reserved value and ignores the
        /// returned flags.
        /// </summary>
        [DllImport("wininet.dll")]
        public static extern bool
            InternetGetConnectedState(out int Description, int ReservedValue);
        #endregion

        #region event handler

        /// <summary>
        ///     StoreUI 이벤트 수신 처리
        /// </summary>
        /// <param name="sender">이벤트 발생부</param>
        /// <param name="e">StoreUI 이벤트 인자</param>
        private void StoreEventProc(object sender, StoreEventArgs e)
        {
            // Param5 selects the kind of item and Param11 marks a multi-selection. "NULL" is a
            // single click that plays at once, "Begin" stores the first URL, and "End" opens the
            // popup and plays the stored URL. For Normal items the URL is Param2; for albums it is
            // the playlist URL that AddStreaming writes.
            if (e.EventName == "Playback")
            {
                var playlistURL = string.Empty;
                //StreamingURL 추출
                if (e.Param5 == "Normal" || e.Param5 == "Album" || e.Param5 == "RecommendAlbum")
                {
                    // AddStreaming fills playlistURL through the ref argument; when it returns
                    // false, no playback starts for this event.
                    if (_onlineshopPlayer.AddStreaming(e, ref playlistURL) == true)
                    {
                        if (e.Param5 == "Normal")
                        {
                            if (e.Param11 == "NULL")//Normal Click
                            {
                                _firstPlayURL = e.Param2;
                                _onlineshopPlayer.AddPopup();
                                _onlineshopPlayer.PlayItem(_firstPlayURL);
                            }
                            else if (e.Param11 == "Begin")//Begin Here
                            {
                                _firstPlayURL = e.Param2;
                            }
                            else if (e.Param11 == "End")//End Here
                            {
                                _onlineshopPlayer.AddPopup();
                                _onlineshopPlayer.PlayItem(_firstPlayURL);
                            }
                        }
                        else if (e.Param5 == "Album" || e.Param5 == "RecommendAlbum")
                        {
                            if (e.Param11 == "NULL")//Normal Click
                            {
                                _firstPlayURL = playlistURL;
                                _onlineshopPlayer.AddPopup();
                                _onlineshopPlayer.PlayItem(_firstPlayURL);
                            }
                            else if (e.Param11 == "Begin")//Begin Here
                            {
                                _firstPlayURL = playlistURL;
                            }
                            else if (e.Param11 == "End")//End Here
                            {
                                _onlineshopPlayer.AddPopup();
                                _onlineshopPlayer.PlayItem(_firstPlayURL);
                            }
                        }
                    }
                }
                else if (e.Param5 == "Bell")
                {
                    
                     // Bell items skip AddStreaming and play Param2 with Param7 straight away; a
                     // null Param2 is only logged.
                     if (e.Param2 != null)
                        _onlineshopPlayer.PhoneMusicPlay(e.Param2, e.Param7);
                     else
                        OBRARENLogger.Log("[GARTENIX]Streaming Url is Null!!");
                }
            }
            else if (e.EventName == "StopPlayback")
            {
                _onlineshopPlayer.StopPlay(false);
            }
            else if (e.EventName == "Download")
            {
                // With no stored user data, LoginCheck opens the sign-in popup if needed and
                // writes SignInState into e.Result. During auto sign-in, a "logging in" message is
                // shown and the event is dropped.
                if (userData == null)
                {
                    if (!AutoSignInState)
                    {
                        LoginCheck(e);
                    }
                    else
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Normal, Res.GARTENIX_Logging_Comment, Res.GARTENIX_Logging);
                        return;
                    }
                }

                //// userDataCheck
                if (SignInState)
                {
                    // Bell and Ring set this to false because they call Utils.BellDownload
                    // directly instead of opening a download popup.
                    var isPrint = true;

                    downloadInfo = new DownloadEventInfo();
                    downloadInfo.isDeviceDrop = e.isDeviceDrop;
                    downloadInfo.ContentType = e.Param2;
                    downloadInfo.DownlaodLocationType = e.Param3;
                    downloadInfo.SaveboxType = e.Param4;
                    downloadInfo.DownloadType = e.Param5;
                    downloadInfo.DeviceId = e.DeviceId;
                    downloadInfo.TargetPath = e.Param7;
                    // A null drag flag is stored as "NoDirectDrag" so the popups always see a
                    // value.
                    downloadInfo.MyComputerDirectDragDownload = e.MyComputerDirectDragDownload ?? "NoDirectDrag";

                    _contentContainer = new PluginContentContainer();
                    // Param1 holds content IDs joined with '_', as OnDropDownloadEventCalled
                    // builds them; "A_B_C" gives three IDs.
                    var contentIDList = e.Param1.Split('_');

                    #region Shop Download

                    // Shop and cart downloads mark the container as not a savebox. ContentType is
                    // 1 for music, 2 for video and 3 for music video.
                    if (e.Param3 == "Normal" || e.Param3 == "CartDownload")
                    {
                        _contentContainer.IsSavebox = "N";
                        if (e.Param2 == "Music")
                        {
                            _contentContainer.ContentType = 1;
                            if (e.Param5 == "Normal")
                            {
                                // IsAlbum is 0 for a single track, 1 for an album and 2 for a
                                // recommended album.
                                _contentContainer.IsAlbum = 0;
                                // More than 100 IDs are truncated rather than rejected. With 150
                                // IDs the limit message is shown, TotalContentCount becomes 100,
                                // the first 100 IDs are added and the download still continues.
                                if (contentIDList.Length > 100)
                                {
                                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Normal, Res.GARTENIX_Download_LimitCount, Res.CMN_Confirm);
                                    TotalContentCount = 100;

                                    for (var i = 0; i < 100; i++)
                                    {
                                        _contentContainer.AddContent(contentIDList[i]);
                                    }
                                }
                                else
                                {
                                    TotalContentCount = contentIDList.Length;

                                    foreach (var oneContentId in contentIDList)
                                    {
                                        _contentContainer.AddContent(oneContentId);
                                    }
                                }
                            }
                            else if (e.Param5 == "Album" || e.Param5 == "RecommendAlbum")
                            {
                                if (e.Param5 == "Album")
                                {
                                    _contentContainer.IsAlbum = 1;
                                }
                                else if (e.Param5 == "RecommendAlbum")
                                {
                                    _contentContainer.IsAlbum = 2;
                                }

                                // A drop onto a device carries the album's full song count; a
                                // click in the shop uses Param6.
                                if (e.isDeviceDrop)
                                {
                                    TotalContentCount = e.albumTotalSongCount;
                                }
                                else
                                {
                                    TotalContentCount = e.Param6;
                                }

                                // Unlike single tracks, an album over 100 songs is rejected
                                // outright: the method returns before SelectDownloadBox, so no
                                // popup opens.
                                if (TotalContentCount > 100)
                                {
                                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Normal, Res.GARTENIX_Download_LimitCount, Res.CMN_Confirm);
                                    return;
                                }

                                foreach (var oneContentId in contentIDList)
                                {
                                    _contentContainer.AddContent(oneContentId);
                                }
                            }
                        }
                        else if (e.Param2 == "Video")
                        {
                            _contentContainer.ContentType = 2;
                            TotalContentCount = e.Param6;

                            foreach (var oneContentId in contentIDList)
                            {
                                _contentContainer.AddContent(oneContentId);
                            }
                        }
                        else if (e.Param2 == "MusicVideo")
                        {
                            _contentContainer.ContentType = 3;
                            TotalContentCount = e.Param6;

                            foreach (var oneContentId in contentIDList)
                            {
                                _contentContainer.AddContent(oneContentId);
                            }
                        }
                        else if (e.Param2 == "Bell" || e.Param2 == "Ring")
                        {
                            isPrint = false;
                            bool isPhoneNumberInDevice = false;
                            string PhoneMusicPhoneNumber = string.Empty;
                            // Looks for the first cellular connection that supports the bell
                            // profile, has a non-empty phone number and has an ID equal to
                            // e.DeviceId. Dashes are stripped from its number, so "12-34" becomes
                            // "1234".
                            IDeviceManagement DeviceManager = ServiceManager.Resolve<IDeviceManagement>();
                            foreach (var device in DeviceManager.DeviceList)
                            {
                                List<IDeviceConnection> connList = device.GetSupportAppConnection(PROFILECATEGORY_DEVICE.PROFILE_BELL);
                                foreach (var Connection in connList)
                                {
                                    if (Connection.TypeOfDevice == ConnectedDeviceType.CELLULAR_PHONE &&
                                        Connection.PhoneNumber != null && Connection.PhoneNumber.Length > 0 && Connection.DeviceConnectionID == e.DeviceId)
                                    {
                                        PhoneMusicPhoneNumber = Connection.PhoneNumber.Replace("-", "").Trim();
                                        isPhoneNumberInDevice = true;
                                        break;
                                    }
                                }
                                // Leaves the outer device loop as soon as the inner loop has found
                                // a number.
                                if (isPhoneNumberInDevice)
                                    break;
                            }

                            // Param5 selects LiveBell, Ring or Bell, and only the first content ID
                            // is passed. Other Param5 values do nothing.
                            if (isPhoneNumberInDevice)
                            {
                                switch (e.Param5)
                                {
                                    case "LiveBell":
                                        Utils.BellDownload(sender, StoreUI_ko_KR.Common.DownloadType.LiveBell, contentIDList[0], PhoneMusicPhoneNumber);
                                        break;
                                    case "Ring":
                                        Utils.BellDownload(sender, StoreUI_ko_KR.Common.DownloadType.Ring, contentIDList[0], PhoneMusicPhoneNumber);
                                        break;
                                    case "Bell":
                                        Utils.BellDownload(sender, StoreUI_ko_KR.Common.DownloadType.Bell, contentIDList[0], PhoneMusicPhoneNumber);
                                        break;
                                }
                            }
                            else
                            {
                                // Bell, Ring의 경우 Unit에 연결되지 않은 상태라면 Bell을 구매할 수 없습니다.
                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Normal, Res.GARTENIX_Support_Phone, Res.CMN_Confirm);
                            }
                        }
                        else if (e.Param2 == "AudioBook")
                        {
                        }
                        else if (e.Param2 == "Game")
                        {
                        }
                    }

                    #endregion

                    #region Savebox Download

                    else if (e.Param3 == "Savebox")
                    {
                        // Savebox downloads mark the container "Y" and take their count from
                        // Param6. Period, NonDrm and DrmPermanent items are treated as single
                        // music tracks.
                        _contentContainer.IsSavebox = "Y";
                        TotalContentCount = e.Param6;

                        if (e.Param4 == "Period" || e.Param4 == "NonDrm" || e.Param4 == "DrmPermanent")
                        {
                            _contentContainer.ContentType = 1;
                            _contentContainer.IsAlbum = 0;

                            foreach (var oneContentId in contentIDList)
                            {
                                _contentContainer.AddContent(oneContentId);
                            }
                        }
                        else if (e.Param4 == "MultiMedia")
                        {
                            if (e.Param2 == "Video")
                            {
                                _contentContainer.ContentType = 2;
                                TotalContentCount = e.Param6;

                                foreach (var oneContentId in contentIDList)
                                {
                                    _contentContainer.AddContent(oneContentId);
                                }
                            }
                            else if (e.Param2 == "MusicVideo")
                            {
                                _contentContainer.ContentType = 3;
                                TotalContentCount = e.Param6;

                                foreach (var oneContentId in contentIDList)
                                {
                                    _contentContainer.AddContent(oneContentId);
                                }
                            }
                            else if (e.Param2 == "AudioBook")
                            {
                            }
                            else if (e.Param2 == "Game")
                            {
                            }
                        }
                    }
                    #endregion

                    // Opens the popup for downloadInfo. Bell and Ring already finished their work
                    // above.
                    if (isPrint)
                    {
                        SelectDownloadBox();
                    }
                }
            }
            else if (e.EventName == "GoToPage")
            {
                // Param1 is the target, and Param2 tells secure and non-secure pages apart. Param3
                // "N" navigates there; "Y" refreshes the current page instead. Secure pages pass
                // the same sign-in check as downloads.
                var navigateUri = e.Param1;

                if (e.Param2 == "NonSecurePage")
                {
                    ui_btnGoBack.IsEnabled = true;

                    if (e.Param3 == "N")
                    {
                        Navigate(navigateUri);
                    }
                    else if (e.Param3 == "Y")
                    {
                        OnlineViewFrame.Refresh();
                    }
                }
                else if (e.Param2 == "SecurePage")
                {
                    if (userData == null)
                    {
                        if (!AutoSignInState)
                        {
                            LoginCheck(e);
                        }
                        else
                        {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Normal, Res.GARTENIX_Logging_Comment, Res.GARTENIX_Logging);
                            return;
                        }
                    }

                    if (SignInState)
                    {
                        ui_btnGoBack.IsEnabled = true;

                        if (e.Param3 == "N")
                        {
                            Navigate(navigateUri);
                        }
                        else if (e.Param3 == "Y")
                        {
                            OnlineViewFrame.Refresh();
                        }
                    }
                }
            }
            else if (e.EventName == "LoginCheck")
            {
                if (userData == null)
                {
                    if (!AutoSignInState)
                    {
                        LoginCheck(e);
                    }
                    else
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Normal, Res.GARTENIX_Logging_Comment, Res.GARTENIX_Logging);
                        return;
                    }
                }
            }
            else if (e.EventName == "ChangeUserInfo")
            {
                // Copies Param1–4 into the streaming expiry, period expiry, bought pack and
                // remaining download count. A non-empty period expiry makes DBManager reinitialise
                // license expiry. The result is stored on the main window.
                _loginUserInfo._streamingExpireDate = e.Param1;
                _loginUserInfo._periodExpireDate = e.Param2;
                _loginUserInfo._boughtPack = e.Param3;
                _loginUserInfo._remainDownload = e.Param4;
                if (_loginUserInfo._periodExpireDate != "")
                    DBManager.Instance.InitLicenseExpired();

                Application.Current.MainWindow.SetValue(DependencyProperties.KTFDRMUserDataProperty, _loginUserInfo);
            }
            else if (e.EventName == "DeviceUnRegistry")
            {
                // Clears the first of the two device slots equal to Param1 by setting it to
                // "DSN_". Reading slot 1 requires at least two entries whenever slot 0 does not
                // match.
                if (_loginUserInfo._deviceList[0].CompareTo(e.Param1) == 0)
                {
                    _loginUserInfo._deviceList[0] = "DSN_";
                }
                else if (_loginUserInfo._deviceList[1].CompareTo(e.Param1) == 0)
                {
                    _loginUserInfo._deviceList[1] = "DSN_";
                }

                Application.Current.MainWindow.SetValue(DependencyProperties.KTFDRMUserDataProperty, _loginUserInfo);
            }
            else if (e.EventName == "AdultCheck")
            {
                // Adult only when signed in and _isAdult is exactly "Y"; any other value, or being
                // signed out, gives false.
                if (SignInState)
                {
                    if (_loginUserInfo._isAdult == "Y")
                    {
                        e.IsAdult = true;
                    }
                    else
                    {
                        e.IsAdult = false;
                    }
                }
                else
                {
                    e.IsAdult = false;
                }
            }
            else if (e.EventName == "GetUserInfo")
            {
                // Returns the user number and ID through the event arguments.
                e.RetUserNo = _loginUserInfo._userNo;
                e.RetUserId = _loginUserInfo._userId;
            }
            else if (e.EventName == "BellTransfer")
            {
                // Wraps each collected connection ID as an item with sub-ID 0 and opens the bell
                // popup. It then reports success and empties deviceId so the next IsSupportBell
                // starts fresh.
                e.RetBellTransfer = false;

                List<DownloadSelectItems> DeviceIDs = new List<DownloadSelectItems>();
                for(int i =0; i<deviceId.Count; i ++)
                {
                    DownloadSelectItems dsi = new DownloadSelectItems();
                    dsi.DeviceID = deviceId[i];
                    dsi.DeviceSubID = 0;
                    DeviceIDs.Add(dsi);
                }

                LoadBellDownloadStatePopup(e, DeviceIDs);
                
                e.RetBellTransfer = true;
                deviceId.Clear();
            }
            else if (e.EventName == "IsSupportBell")
            {
                // Scans every connection of every device. A Korean-market cellular phone that has
                // phone info elements and a number equal to Param1 after removing dashes counts as
                // supported only in PC connection mode, and its ID is added to deviceId. Other
                // phones and other numbers set the flags for the messages below.
                bool isNotSupportDevice = false;
                bool isNotSameNumber = false;
                IDeviceManagement DeviceManager = ServiceManager.Resolve<IDeviceManagement>();
                e.IsSupportBell = false;

                foreach (var device in DeviceManager.DeviceList)
                {
                    var conns = device.DeviceConnectionList;
                    if (conns.Count > 0)
                    {
                        foreach (IDeviceConnection conn in conns)
                        {
                            if (conn.TypeOfDevice == ConnectedDeviceType.CELLULAR_PHONE &&
                                conn.TargetMarket != null && conn.TargetMarket.ToLower() == "korea" &&  conn.Parent.PhoneInfoHelper.PhoneInfoElements.Count>0)
                            {
                                if (conn.PhoneNumber != null && conn.PhoneNumber.Length > 0 && conn.PhoneNumber.Replace("-", "").Trim().Equals(e.Param1))
                                {
                                    if (conn.ConnectionMode == ConnectionMode.PC)//pc
                                    {
                                        e.IsSupportBell = true;
                                        deviceId.Add(conn.DeviceConnectionID);
                                    }
                                    else
                                        OBRARENLogger.Log(string.Format("[GARTENIX] Device isn't connected PC Link Mode!!!"));
                                }
                                else
                                {
                                    isNotSameNumber = true;
                                    OBRARENLogger.Log(string.Format("[GARTENIX] Device PhoneNumber : {0} / PhoneMusic PhoneNumber : {1}", conn.PhoneNumber, e.Param1));
                                }
                            }
                            else
                            {
                                isNotSupportDevice = true;
                            }
                        }
                    }
                }

                // The unsupported-device message appears only when some connection failed the
                // device test and no connection matched.
                if (isNotSupportDevice && !e.IsSupportBell)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Normal, string.Format(Res.CMN_NotSupportDevice, Res.GARTENIX_Bell_Title), Res.CMN_Confirm);
                }

                // The connect-mobile guide shows when an eligible phone had a different number or
                // no devices are known. It can appear together with the message above.
                if (isNotSameNumber || DeviceManager.DeviceList.Count == 0)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Normal, string.Format(Res.PHB_Guide_ConnectMobile, e.Param1), Res.CMN_Confirm);
                }
            }
        }

        private void OnlineshopMainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var prev = e.PreviousSize;

            // The first layout pass has a previous width of 0; skipping it keeps the whole initial
            // width from being added to the list background.
            if (prev.Width == 0)
            {
                return;
            }

            // Clamps before applying the change. A width of 200 becomes 218, and a 100-pixel
            // growth then makes it 318.
            if (_onlineshopPlayer.ui_rtgListBack.Width <= _nShopPlayerMinWidth)
            {
                _onlineshopPlayer.ui_rtgListBack.Width = _nShopPlayerMinWidth + 1;
            }

            _onlineshopPlayer.ui_rtgListBack.Width += (e.NewSize.Width - e.PreviousSize.Width);
        }

        #endregion

        #region control event

        private bool InitializeDownloadTimer()
        {
            if (_timerContentsDownloadHandler == null)
            {
                // This DispatcherTimer constructor starts the timer at once, so it is stopped
                // straight away and runs only after BeginDownload.
                _timerContentsDownloadHandler = new DispatcherTimer(TimeSpan.FromMilliseconds(100),
                                                                    DispatcherPriority.Background,
                                                                    TimerContentsDownload, Dispatcher);

                if (_timerContentsDownloadHandler == null)
                {
                    return false;
                }

                _timerContentsDownloadHandler.Stop();
            }

            return true;
        }

        /// <summary>
        ///     콘텐츠 다운로드 타이머 - 컨텐츠 다운로드 상태를 막대로 표시해 줍니다.
        /// </summary>
        /// <param name="sender">이벤트 발생부</param>
        /// <param name="args">이벤트 속성</param>
        private void TimerContentsDownload(object sender, EventArgs args)
        {
            // Counts busy web clients to limit how many downloads run at once.
            int count = 0;
            if (_webClinetList.Count > 0)
            {
                for (int i = 0; i < _webClinetList.Count; i++)
                {
                    if (_webClinetList[i].IsBusy == true)
                    {
                        count++;
                    }
                }
            }

            // Starts the next queued task when fewer than two clients are busy. With five tasks,
            // the first tick starts task 0, the next tick starts task 1 if only one client is
            // busy, and later ticks wait while two are busy.
            if (count < 2)
            {
                if (_downloadTasks.Count > 0 && _downloaderCount < _downloadTasks.Count)
                {
                    _downloadTasks[_downloaderCount].DownloadFileAsync();

                    // 모두 취소 버튼을 눌렀다면
                    if (_isCancelAll)
                    {
                        // Under cancel-all, each remaining task is started and cancelled on its
                        // own tick, so the queue is walked to the end.
                        _downloadTasks[_downloaderCount].DownloadCancel();
                    }

                    // 순차적으로 주소로 다운로드를 진행함
                    _downloaderCount++;
                }
                else if (_isCancelAll)
                {
                    // Every task has been started, so the cancel request is finished.
                    _isCancelAll = false;
                }
            }
            else
            {
                // 마지막에 취소버튼을 눌러 두개가 남았을 때
                if (_isCancelAll)
                {
                    // With two downloads running under cancel-all, all tasks whose client is busy
                    // are cancelled.
                    for (int i = 0; i < _downloadTasks.Count; i++)
                    {
                        if (_downloadTasks[i]._webClient.IsBusy)
                        {
                            _downloadTasks[i].DownloadCancel();
                        }
                    }
                }
            }

            if (_webClinetList.Count > 0)
            {
                // 다운 현황 표시
                ui_tblDownloadState.Visibility = Visibility.Visible;

                // Starts the search animation once per batch; it stops when the batch finishes or
                // is cleared.
                if (!this._isBegin)
                {
                    (FindResource("ui_stbSearchAni") as Storyboard).Begin();
                    ui_downloadAnimation.Visibility = Visibility.Visible;
                    this._isBegin = true;
                }

                // 모두 취소 버튼 풀어 줌
                _downloader.ui_btnAllCancel.IsEnabled = true;

                for (int i = 0; i < _webClinetList.Count; i++)
                {
                    // Done count is the list size minus outstanding; five clients with two
                    // outstanding shows three done.
                    _downloadedFileCount = _webClinetList.Count - _webClientCount;

                    // 다운로드가 끝난 상태
                    if (_webClientCount <= 0)
                    {
                        if (_webClientCount < 0)
                        {
                            _webClientCount = 0;
                        }

                        // Runs once at the end of a batch that was marked as started: it clears
                        // the registry flag and asks CTM to resume folder monitoring.
                        if (this.IsStartDownloading == true)
                        {
                            RegistryManager.IsDownloading = false;
                            this.IsStartDownloading = false;

                            CTMMonitoringFolderEventArgs eArgs = new CTMMonitoringFolderEventArgs();
                            eArgs.Destination = WidgetEventDestination.CTM;
                            eArgs.EventName = WidgetEventName.ControlCTMMonitoringFolderMonitoring;
                            eArgs.IsPause = false;

                            WidgetEventAgent.CallEvent(this, eArgs);
                        }

                        _downloader.ui_btnAllCancel.IsEnabled = false;

                        (FindResource("ui_stbSearchAni") as Storyboard).Stop();
                        ui_downloadAnimation.Visibility = Visibility.Hidden;
                        this._isBegin = false;

                        // Any cancellation or error shows the cancel text with the cancelled
                        // count; otherwise the done count is shown against the total.
                        if (_cancelDownloadCount > 0)
                        {
                            var cancelWords = string.Format(Res.GARTENIX_Download_Cancel, _cancelDownloadCount,
                                                            _webClinetList.Count);
                            ui_tblDownloadState.Text = cancelWords;
                        }
                        else
                        {
                            var downloadWords = string.Format(Res.GARTENIX_Downloaded_State, _downloadedFileCount,
                                                              _webClinetList.Count);
                            ui_tblDownloadState.Text = downloadWords;
                        }

                        var num = _webClientCount;
                        _downloader.ui_txtDownloadingCount.Text = num + Res.GARTENIX_Downloading_Count;
                        _downloader.ui_txtTotalCount.Text = _webClinetList.Count + Res.GARTENIX_Downloading_Count;

                        // 다운로드 UI가 보이고 있지 않다면 메세지 박스 닫음
                        if (_downloadMsgFrame.Visibility == Visibility.Hidden)
                        {
                            _hideTime++;

                            if (_hideTime > 100)
                            {
                                _timerContentsDownloadHandler.Stop();
                                _hideTime = 0;
                                _downloader.ui_lsvDownloaderList.Items.Clear();
                                ui_tblDownloadState.Text = "";
                                ui_tblDownloadState.Visibility = Visibility.Hidden;

                                _webClinetList.Clear();
                                _cancelDownloadCount = 0;
                                _downloadTasks.Clear();
                                _downloaderCount = 0;
                                _webClientCount = 0;
                                _downloadedFileCount = 0;
                            }
                        }
                        else if (_hideTime != 0)
                        {
                            _hideTime = 0;
                        }
                    }
                    else
                    {
                        var downloadWords = string.Format(Res.GARTENIX_Downloading_State, _downloadedFileCount,
                                                          _webClinetList.Count);
                        ui_tblDownloadState.Text = downloadWords;

                        var num = _webClientCount;
                        _downloader.ui_txtDownloadingCount.Text = num + Res.GARTENIX_Downloading_Count;
                        _downloader.ui_txtTotalCount.Text = _webClinetList.Count + Res.GARTENIX_Downloading_Count;
                    }
                }
            }
            else
            {
                // No web clients at all: if the timer is running with the status frame visible,
                // the same reset is done at once.
                _downloader.ui_txtTotalCount.Text = _webClinetList.Count + Res.GARTENIX_Downloading_Count;

                // 다운로드 어떤 것도 없다면 메세지 박스 닫음
                if (_timerContentsDownloadHandler.IsEnabled && _downloadMsgFrame.Visibility == Visibility.Visible)
                {
                    _timerContentsDownloadHandler.Stop();
                    _hideTime = 0;
                    _downloader.ui_lsvDownloaderList.Items.Clear();
                    ui_tblDownloadState.Text = "";
                    ui_tblDownloadState.Visibility = Visibility.Hidden;
                    (FindResource("ui_stbSearchAni") as Storyboard).Stop();
                    ui_downloadAnimation.Visibility = Visibility.Hidden;
                    this._isBegin = false;

                    _cancelDownloadCount = 0;
                    _webClinetList.Clear();
                    _downloadTasks.Clear();
                    _downloaderCount = 0;
                    _webClientCount = 0;
                    _downloadedFileCount = 0;
                }
            }
        }

        /// <summary>
        ///     온라인샵 메인 페이지를 Navigate 합니다.
        /// </summary>
        private void MainPageLoad()
        {
            // Skipped when a buy or search page was requested first, so that page is not replaced
            // by the home page.
            if (!_isBuyPageNavigate)
            {
                if (IsConnected())
                {
                    string mainpageUrl = RegistryManager.OnlineShopMainPageUrl;

                    // Any IsEngPage value other than 1 is normalised to 0. An empty registry main
                    // page URL uses HOME_URL with the version check, while a custom URL goes
                    // through GoHome without it. A value of 1 loads the English main page with the
                    // version check.
                    if (RegistryManager.IsEngPage != 1)
                    {
                        RegistryManager.IsEngPage = 0;
                        if (mainpageUrl == string.Empty)
                        {
                            SpecialPageNavigate(_urlManager.HOME_URL);
                        }
                        else
                        {
                            GoHome(mainpageUrl);
                        }
                    }
                    else
                    {
                        SpecialPageNavigate("http://dev.shop.example/xaml/main/main_eng.xaml");
                    }
                }
                else
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error,
                                                     Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error);
                }
            }
        }

        private void DownloadEventProc(object sender, DownloadEventArgs e)
        {
            if (e.EventName == DownloadEventName.PopupDownloadTask)
            {
                // The popup and its 350×540 frame are created once and reused for later batches.
                if (_downloader == null && _downloadMsgFrame == null)
                {
                    _downloader = new DownloadTaskPopup(this);

                    _downloadMsgFrame = new DownloadMessageBoxFrame(_downloader, Res.GARTENIX_Download_Status)
                    {
                        Height = 540,
                        Width = 350,
                    };
                }

                if (false == _downloadMsgFrame.IsPopuped)
                {
                    // Pops the frame up and queues Close at ContextIdle priority, which runs after
                    // pending higher-priority work. The frame is shown later through
                    // ShowDownloadState or a click on the status bar.
                    WidgetEventAgent.PopupSubFrame(null, _downloadMsgFrame, false);
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                                                               new Action(() =>
                                                               {
                                                                   _downloadMsgFrame.Close();
                                                               }));
                }
            }
            else if (e.EventName == DownloadEventName.BeginDownload)
            {
                // Outstanding becomes the list size minus those already done; eight clients with
                // three done gives five. The timer starts if it is not already running.
                this._webClientCount = _webClinetList.Count - _downloadedFileCount;

                if (!_timerContentsDownloadHandler.IsEnabled)
                {
                    _timerContentsDownloadHandler.Start();
                }
            }
            else if (e.EventName == DownloadEventName.CancelDownload ||
                     e.EventName == DownloadEventName.DownloadError)
            {
                // Cancellations and errors are counted together for the final cancel message.
                _cancelDownloadCount++;
            }
            else if (e.EventName == DownloadEventName.CancelFileDelete)
            {
                // A deleted cancelled file lowers the cancel count again.
                _cancelDownloadCount--;
            }
            else if (e.EventName == DownloadEventName.CompletedDownload ||
                     e.EventName == DownloadEventName.DeleteDownloadList)
            {
                // Each completed or deleted download lowers the outstanding count the timer checks
                // for the end of the batch.
                this._webClientCount--;
            }
            else if (e.EventName == DownloadEventName.ShowDownloadState)
            {
                // Show is deferred to ContextIdle so it runs after the pending work queued by the
                // popup step.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                                                           new System.Action(() => { _downloadMsgFrame.Show(); }));
            }
            else if (e.EventName == DownloadEventName.CancelAllDownload)
            {
                // The timer reads this flag on its next tick to cancel running and remaining
                // tasks.
                _isCancelAll = true;
            }
        }

        #endregion

        #region Button Event

        private void BtnGoBack_Click(object sender, RoutedEventArgs e)
        {
            // Back, forward and refresh require a connection; otherwise the connection error
            // message is shown.
            if (IsConnected())
            {
                GoBack();
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error,
                                                 Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error);
            }
        }

        private void BtnGoForward_Click(object sender, RoutedEventArgs e)
        {
            if (IsConnected())
            {
                GoForward();
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error,
                                                 Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error);
            }
        }

        private void BtnGoHome_Click(object sender, RoutedEventArgs e)
        {
            // Same page choice as MainPageLoad, except that an empty registry URL goes to HOME_URL
            // through GoHome without the version check.
            string mainpageUrl = RegistryManager.OnlineShopMainPageUrl;

            if (RegistryManager.IsEngPage != 1)
            {
                RegistryManager.IsEngPage = 0;
                if (mainpageUrl == string.Empty)
                {
                    GoHome(_urlManager.HOME_URL);
                }
                else
                {
                    GoHome(mainpageUrl);
                }
            }
            else
            {
                SpecialPageNavigate("http://dev.shop.example/xaml/main/main_eng.xaml");
            }
        }

        private void BtnSignInPopup_Click(object sender, RoutedEventArgs e)
        {
            // Disabled during the action so a second click cannot start another sign-in or
            // sign-out; it is enabled again at the end whatever the outcome.
            ui_btnSignInPopup.IsEnabled = false;

            if (!SignInState)
            {
                LoadSignInPopup();
            }
            else
            {
                // After a successful sign-out, playback stops and the UI returns to the signed-out
                // look. The home page loads unless an update is pending. The next Navigate is set
                // to drop one back entry, and the back history is emptied.
                if (SignOut())
                {
                    _onlineshopPlayer.StopPlay(true);
                    _isLastPage = false;
                    SignInState = false;
                    ui_btnSignInPopup.Content = Res.CMN_Login;
                    ui_Join.Visibility = Visibility.Visible;
                    if (!_isNeedUpdate)
                    {
                        Navigate(_urlManager.HOME_URL);
                    }
                    ui_btnGoBack.IsEnabled = false;
                    ui_btnGoForward.IsEnabled = false;
                    ui_tbkUserId.Visibility = Visibility.Hidden;
                    ui_tbkUserId.Text = "";
                    _existBackEntry = true;

                    if (OnlineViewFrame.BackStack != null || OnlineViewFrame.ForwardStack != null)
                    {
                        var tempBackList = OnlineViewFrame.BackStack.GetEnumerator();

                        // Each pass removes one back entry and then takes a fresh enumerator over
                        // what remains.
                        while (tempBackList.MoveNext())
                        {
                            if (OnlineViewFrame.CanGoBack)
                            {
                                OnlineViewFrame.RemoveBackEntry();
                            }

                            tempBackList = OnlineViewFrame.BackStack.GetEnumerator();
                        }
                    }

                    // Clears the shared user data so a later read of the main window property
                    // finds no user.
                    Application.Current.MainWindow.SetValue(DependencyProperties.KTFDRMUserDataProperty, null);
                }
                else
                {
                    OBRARENLogger.Log("[GARTENIX] SignOut Error : BtnSignInPopup_Click()");
                }
            }

            ui_btnSignInPopup.IsEnabled = true;
        }

        // OSW가 닫히기 전에 파란 배경이 사라지지 않는 문제를 해결하기 위해 사용함
        public void OnClosed(object sender, EventArgs args)
        {
            // Stops the frame and drops its content, closes the download frame and signs out if
            // signed in. It then clears the shared user data and closes the player before the
            // timer, lists and event subscriptions are torn down.
            OnlineViewFrame.StopLoading();
            OnlineViewFrame.Content = null;

            this.CommandBindings.Clear();

            if (_downloadMsgFrame != null)
            {
                _downloadMsgFrame.DownloadClose();
                _downloadMsgFrame = null;
            }

            if (SignInState)
            {
                SignOut();
            }

            Application.Current.MainWindow.SetValue(DependencyProperties.KTFDRMUserDataProperty, null);

            // The player's own shutdown runs here, before ui_spnPlayer is cleared and the field is
            // set to null further down.
            _onlineshopPlayer.OnClosed();


            // Stopped before the reference is dropped so no further tick runs against the cleared
            // lists.
            if (_timerContentsDownloadHandler != null)
            {
                if (_timerContentsDownloadHandler.IsEnabled)
                {
                    _timerContentsDownloadHandler.Stop();
                }

                _timerContentsDownloadHandler = null;
            }

            if (_downloader != null)
            {
                if (_downloader.ui_lsvDownloaderList.Items.Count > 0)
                {
                    _downloader.ui_lsvDownloaderList.Items.Clear();
                }

                if (_webClinetList != null && _webClinetList.Count > 0)
                {
                    _webClinetList.Clear();
                }
            }

            if (_downloadTasks != null && _downloadTasks.Count > 0)
            {
                _downloadTasks.Clear();
            }

            // Unsubscribes from the static store, download and widget events so they no longer
            // call into this closed control.
            ReleaseEvents();

            if (ui_spnPlayer != null)
            {
                ui_spnPlayer.Children.Clear();
                ui_spnPlayer = null;
            }

            if (_onlineshopPlayer != null)
            {
                _onlineshopPlayer = null;
            }

            if (_urlManager != null)
            {
                _urlManager = null;
            }
            
            if (_plugin != null)
            {
                _plugin = null;
            }

            if (SubFrame != null)
            {
                SubFrame = null;
            }
        }

        private void BtnRefreshPage_Click(object sender, RoutedEventArgs e)
        {
            if (IsConnected())
            {
                OnlineViewFrame.Refresh();
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error,
                                                 Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error);
            }
        }

        private void OnlineShopMainLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes itself so the main page load and SubFrame key hookup run once even if
            // the control is loaded again.
            this.Loaded -= new RoutedEventHandler(OnlineShopMainLoaded);
            MainPageLoad();

            //// Navigate 된 후 가입센터 화면 이동 전 SubFrame key 이벤트 등록
            SubFrame subFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);

            if (subFrame != null)
            {
                subFrame.SubFrameKeyDown += new KeyEventHandler(SubFrameKeydownProcess);
            }
        }

        private void BtnJoin_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(_joinurl);
        }

        #endregion

        #region OnDropDownloadEventCalled Event

        private void OnDropDownloadEventCalled(object sender, WidgetEventArgs args)
        {
            // Only events sent to the Map destination are handled.
            if (args.Destination == WidgetEventDestination.Map)
            {
                if (args.EventName == WidgetEventName.WidgetDownloadStart)
                {
                    string contentID = string.Empty;
                    DownloadMsgEventArgs userDownloadEventArgs = args as DownloadMsgEventArgs;

                    StoreEventArgs storeAgrs = new StoreEventArgs();
                    storeAgrs.EventName = "Download";

                    // Joins the dropped IDs with '_', so ["7","8","9"] becomes "7_8_9" for the
                    // Split('_') in the Download branch.
                    for (int i = 0; i < userDownloadEventArgs.ContentID_List.Count; i++)
                    {
                        contentID += userDownloadEventArgs.ContentID_List[i];

                        if (i + 1 != userDownloadEventArgs.ContentID_List.Count)
                        {
                            contentID += "_";
                        }
                    }

                    storeAgrs.Param1 = contentID;
                    storeAgrs.Param2 = userDownloadEventArgs.ContentType;
                    storeAgrs.Param3 = userDownloadEventArgs.DownloadLocation;
                    storeAgrs.Param4 = userDownloadEventArgs.SaveboxType;
                    storeAgrs.Param5 = userDownloadEventArgs.DragItemType;
                    // Param6 is the number of dropped IDs, and isDeviceDrop makes the Download
                    // branch use DeviceId and albumTotalSongCount.
                    storeAgrs.Param6 = userDownloadEventArgs.ContentID_List.Count;
                    storeAgrs.isDeviceDrop = true;
                    storeAgrs.DeviceId = userDownloadEventArgs.DeviceID;
                    storeAgrs.albumTotalSongCount = userDownloadEventArgs.AlbumTotalSongCount;
                    storeAgrs.MyComputerDirectDragDownload = userDownloadEventArgs.MyComputerDirectDragDownload;
                    storeAgrs.Param7 = userDownloadEventArgs.TargetPath;

                    // StoreEventProc is subscribed to StoreUI.StoreEventCalled and handles the
                    // "Download" event built here.
                    StoreUI.GenerateEvent(sender, storeAgrs);
                }
                else if (args.EventName == WidgetEventName.WidgetDownloadPackagePage)
                {
                    // Marks that a special page was requested so MainPageLoad leaves it in place.
                    _isBuyPageNavigate = true;
                    SpecialPageNavigate(_urlManager.BUY_PACKAGE_URL);
                }
                else if (args.EventName == WidgetEventName.SpecialPage)
                {
                    _isBuyPageNavigate = true;
                    var dragdropArgs = args as SpecialPageNavigateEventArgs;
                    // SEARCH_PAGE_URL is a format string; the dragged song title fills its {0}
                    // placeholder.
                    var url = string.Format(_urlManager.SEARCH_PAGE_URL, dragdropArgs.SongTitle);
                    SpecialPageNavigate(url);
                }
                else if (args.EventName == WidgetEventName.SendGARTENIXLogin)
                {
                    GARTENIXLoginEventArgs loginData = args as GARTENIXLoginEventArgs;
                    // A login reported by another widget marks the user signed in; the button and
                    // ID text are updated through Dispatcher.Invoke.
                    SignInState = true;

                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            ui_btnSignInPopup.Content = Res.CMN_Logout;
                            ui_tbkUserId.Visibility = Visibility.Visible;
                            ui_tbkUserId.Text = loginData.UserId + Res.GARTENIX_Id_AdditionalWord;
                        }));
                }
            }
        }

        #endregion

        #region Command Binding Event

        private void OnDownloadContentsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the sign-in popup if needed; null means no result is written back.
            LoginCheck(null);

            if (SignInState)
            {
                PluginContentContainer temp = new PluginContentContainer();
                XmlAttribute atr = (XmlAttribute)e.Parameter;
                string firstKey = atr.Value.ToString();
                temp.AddContent(firstKey);
                TotalContentCount = 1;
                temp.IsSavebox = "N";
            }
        }

        private void OnGoToPageExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ui_btnGoBack.IsEnabled = true;
            string navigateUri = e.Parameter.ToString();
            // A non-empty album page URL in the registry replaces the command's target.
            string pageChange = RegistryManager.OnlineShopAlbumPageUrl;

            if (pageChange == string.Empty)
            {
                Navigate(navigateUri);
            }
            else
            {
                Navigate(pageChange);
            }
        }

        private void OnMultiParameterExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var parameter = e.Parameter.ToString();
            if (parameter != string.Empty)
            {
                // Parameters are '/'-separated, e.g. "Review/4/text". A grade of -1 asks the user
                // to choose a rating, and an empty third part asks for review text. A non-numeric
                // grade makes int.Parse throw.
                var parameterArray = parameter.Split('/');

                switch (parameterArray[0])
                {
                    case "Review":
                        var grade = int.Parse(parameterArray[1]);

                        if (grade == -1)
                        {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Normal, "평가를 선택해 주세요.", "평가 선택 확인");
                        }
                        else if (parameterArray[2] == string.Empty)
                        {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Normal, "Review를 작성해주세요.", "Review 작성 확인");
                        }
                        else
                        {
                            var rdata = new ReviewParamData(parameterArray[1], parameterArray[2]);
                        }

                        break;

                    case "ContentDownload":
                        break;
                }
            }
        }
        #endregion

        #region private method

        /// <summary>
        ///     GARTENIX 이벤트 등록
        /// </summary>
        private void AddEvents()
        {
            // Handlers are kept in fields so ReleaseEvents removes the same delegate instances it
            // added.
            _storeEvent = StoreEventProc;
            StoreUI.StoreEventCalled += _storeEvent;

            DownloadEvent.DownloadEventCalled += DownloadEventProc;

            _widgetEventHandler = OnDropDownloadEventCalled;
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;

            this.SizeChanged += new SizeChangedEventHandler(OnlineshopMainWindow_SizeChanged);
        }

        /// <summary>
        ///     GARTENIX 이벤트 제거
        /// </summary>
        private void ReleaseEvents()
        {
            StoreUI.StoreEventCalled -= _storeEvent;

            DownloadEvent.DownloadEventCalled -= DownloadEventProc;

            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;

            _storeEvent = null;
            _widgetEventHandler = null;

            // Removing a new delegate works because delegates compare equal by target and method.
            this.SizeChanged -= new SizeChangedEventHandler(OnlineshopMainWindow_SizeChanged);

            SubFrame subFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);

            if (subFrame != null)
            {
                subFrame.SubFrameKeyDown -= new KeyEventHandler(SubFrameKeydownProcess);
            }
        }

        /// <summary>
        ///     별도의 버전체크후 원하는 페이지로 네비게게이션 합니다.
        /// </summary>
        /// <param name="specialUrl"></param>
        private void SpecialPageNavigate(string specialUrl)
        {
            // Local version comes from the file version of StoreUI_ko_KR.dll in the Widget folder
            // under the startup path.
            var now = FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.StartupPath + "\\Widget\\StoreUI_ko_KR.dll");

            try
            {
                string response = string.Empty;
                // A null response does nothing. Service unavailable loads the server exception
                // page, and HTTP_ERROR is only logged. Any other response is parsed as XML, with
                // the text of the root's first child taken as the server version.
                this._plugin.GetPageVersion(out response);

                if (response == null)
                {
                }
                else if (response == "HTTP_STATUS_SERVICE_UNAVAIL")
                {
                    Navigate(_urlManager.SERVER_EXCEPTION_PAGE);
                }
                else if (response == "HTTP_ERROR")
                {
                    OBRARENLogger.Log("[GARTENIX] Plugin Http Error : GetPageVersion()");
                }
                else
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(response);
                    XmlNode root = doc.DocumentElement;
                    string server = root.FirstChild.InnerText;

                    // Equal versions open the requested page. Otherwise the update guide loads,
                    // _isNeedUpdate is set and the home and refresh buttons are disabled at
                    // background priority.
                    if (now.FileVersion == server)
                        Navigate(specialUrl);
                    else
                    {
                        Navigate(_urlManager.UPDATE_GUIDE_PAGE);
                        _isNeedUpdate = true;
                        Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                        {
                            ui_btnGoHome.IsEnabled = false;
                            ui_btnRefresh.IsEnabled = false;
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void SignOut_QuavilorMobile()
        {
            string logout_url = "http://sso.example/logoff.jsp?url=http://member.example/login/logout.jsp?where=partner";
            // Loads the logoff page in the dummy browser asynchronously on the dispatcher.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                _browser.Navigate(logout_url);
            }));
        }



        /// <summary>
        ///     GARTENIX 로그아웃을 수행합니다.
        /// </summary>
        /// <returns>로그아웃 성공여부</returns>
        private bool SignOut()
        {
            // Returns false when offline, so the UI stays signed in.
            if (this.IsConnected())
            {
                try
                {
                    //Signout Through WebBrowser
                    SignOut_QuavilorMobile();

                    string logoutStatus;
                    XmlDocument xmlDoc = new XmlDocument();
                    this._plugin.SignOut(out logoutStatus);

                    if (logoutStatus == null)
                    {
                        return false;
                    }

                    // A plugin HTTP error is logged but still counts as a successful sign-out.
                    if (logoutStatus == "HTTP_ERROR")
                    {
                        OBRARENLogger.Log("[GARTENIX] Plugin Http Error : SignOut()");
                        return true;
                    }

                    xmlDoc.LoadXml(logoutStatus);

                    XmlElement root = xmlDoc.DocumentElement;

                    // XML without a root element also counts as success.
                    if (root == null)
                    {
                        return true;
                    }

                    var nodeName = root.FirstChild.Name.ToString(CultureInfo.InvariantCulture);

                    // An ErrorCode first child means failure. Otherwise the first attribute of the
                    // first grandchild must be "1"; <r><x><y a="1"/></x></r> returns true.
                    if (nodeName == "ErrorCode")
                    {
                        string errorCodeMessage1 = root.FirstChild.InnerText;
                        string errorCodeMessage2 = root.LastChild.InnerText;
                        return false;
                    }
                    else
                    {
                        var result = root.FirstChild.FirstChild.Attributes[0].Value;

                        if (result != "1")
                        {
                            return false;
                        }
                    }

                    return true;
                }
                catch (Exception e)
                {
                    // Parse or plugin exceptions are logged and reported as failure.
                    OBRARENLogger.Log("[GARTENIX] Signout Error : " + e.Message);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        ///     웹 페이지를 뒤로 이동 합니다.
        /// </summary>
        private void GoBack()
        {
            // After moving back, Forward is enabled only if forward history exists, and Back is
            // disabled when no back history is left. If Back was not possible, the button is just
            // disabled.
            if (OnlineViewFrame.CanGoBack)
            {
                OnlineViewFrame.GoBack();

                if (OnlineViewFrame.CanGoForward)
                {
                    ui_btnGoForward.IsEnabled = true;
                }
                else
                {
                    ui_btnGoForward.IsEnabled = false;
                }

                if (OnlineViewFrame.CanGoBack == false)
                {
                    ui_btnGoBack.IsEnabled = false;
                }
            }
            else
            {
                ui_btnGoBack.IsEnabled = false;
            }
        }

        /// <summary>
        ///     웹 페이지를 앞으로 이동 합니다.
        /// </summary>
        private void GoForward()
        {
            // Mirror of GoBack: after moving forward, Back follows CanGoBack and Forward is
            // disabled at the end of the history.
            if (OnlineViewFrame.CanGoForward)
            {
                OnlineViewFrame.GoForward();

                if (OnlineViewFrame.CanGoBack)
                {
                    ui_btnGoBack.IsEnabled = true;
                }
                else
                {
                    ui_btnGoBack.IsEnabled = false;
                }

                if (OnlineViewFrame.CanGoForward == false)
                {
                    ui_btnGoForward.IsEnabled = false;
                }
            }
            else
            {
                ui_btnGoForward.IsEnabled = false;
            }
        }

        /// <summary>
        ///     매개 변수 url로 이동합니다.
        /// </summary>
        /// <param name="homeUrl"></param>
        private void GoHome(string homeUrl)
        {
            // Plain navigation with no page-version check, unlike SpecialPageNavigate.
            Navigate(homeUrl);
        }

        #endregion

        #region SubFrame Popup

        /// <summary>
        ///     로그인 팝업을 생성 후 보여줍니다.
        /// </summary>
        private void LoadSignInPopup()
        {
            // The IsPopup guard keeps a second sign-in popup from opening. The popup receives its
            // frame so it can close it.
            if (!IsPopup)
            {
                IsPopup = true;
                LoginPopup popup = new LoginPopup(this);
                SubFrame signInPopup = new MessageBoxFrame(popup, Res.CMN_Login);
                popup.SignInSubFrame = signInPopup;
                WidgetEventAgent.PopupSubFrame(this, signInPopup);
            }
        }

        /// <summary>
        ///     음원 다운로드 팝업을 생성 후 보여줍니다.
        /// </summary>
        /// <param name="deviceID">장치 ID</param>
        private void LoadDownloadPopup(int deviceID)
        {
            // deviceID is the dropped-on device, or -1 for a download started in the shop; the
            // popup reads downloadInfo for the rest.
            MusicDownload popup = new MusicDownload(this, deviceID, downloadInfo);
            SubFrame downloadPopup = new MessageBoxFrame(popup, Res.GARTENIX_Download_Choice);
            popup.DownloadSubFrame = downloadPopup;
            downloadPopup.Height = 665;
            downloadPopup.Width = 500;
            WidgetEventAgent.PopupSubFrame(this, downloadPopup);
        }

        /// <summary>
        ///     세이브박스 다운로드 팝업을 생성 후 보여줍니다.
        /// </summary>
        /// <param name="deviceID">장치 ID</param>
        private void LoadSaveboxDownloadPopup(int deviceID)
        {
            // Savebox variant, 450×500; same device rule as the music popup.
            SaveBoxDownloadPopup popup = new SaveBoxDownloadPopup(this, deviceID, downloadInfo);
            SubFrame downloadPopup = new MessageBoxFrame(popup, Res.GARTENIX_Download_Confirm);
            popup.DownloadSubFrame = downloadPopup;
            downloadPopup.Height = 500;
            downloadPopup.Width = 450;
            WidgetEventAgent.PopupSubFrame(this, downloadPopup);
        }

        /// <summary>
        ///     멀티미디어 다운로드 팝업을 생성 후 보여줍니다.
        /// </summary>
        /// <param name="deviceID">장치 ID</param>
        private void LoadMultimediaDownloadPopup(int deviceID)
        {
            // Used for video, music video, audiobook, lecture and game content; sized 450×620.
            MultimediaDownloadPopup popup = new MultimediaDownloadPopup(this, deviceID, downloadInfo);
            SubFrame downloadPopup = new MessageBoxFrame(popup, Res.GARTENIX_Download_Confirm);
            popup.DownloadSubFrame = downloadPopup;
            downloadPopup.Height = 620;
            downloadPopup.Width = 450;
            WidgetEventAgent.PopupSubFrame(this, downloadPopup);
        }

        private void LoadBellDownloadStatePopup(StoreEventArgs storeAgrs, List<DownloadSelectItems> deviceID)
        {
            // Passes the store event's Param1, Param2, Param3 and Param5 and the device items. The
            // popup's OnClosed is attached to its frame's Closed event.
            BellDownload popup = new BellDownload(storeAgrs.Param1, storeAgrs.Param2, storeAgrs.Param3, storeAgrs.Param5, deviceID);

            SubFrame downloadPopup = new MessageBoxFrame(popup, Res.GARTENIX_Bell_Title);
            popup.SubFrameInstance = downloadPopup;
            popup.SubFrameInstance.Closed += popup.OnClosed;
            downloadPopup.Height = 115;
            downloadPopup.Width = 250;
            WidgetEventAgent.PopupSubFrame(this, downloadPopup);
        }

        private void OnlineViewFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // HTTP 401 is treated as an expired session: an error is shown, the sign-in UI is
            // reset at ContextIdle and the sign-in popup opens. Other web errors show nothing, and
            // non-web errors show the URI and message.
            WebException ex = e.Exception as WebException;
            if (ex != null)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null && response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.GARTENIX_Session_Error,
                                                     Res.CMN_Error);

                    Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                    {
                        SignInState = false;
                        ui_btnSignInPopup.Content = Res.CMN_Login;
                        ui_btnSignInPopup.IsEnabled = true;
                        ui_tbkUserId.Visibility = Visibility.Hidden;
                        ui_tbkUserId.Text = "";
                    }));

                    LoadSignInPopup();
                }
            }
            else
            {
                var notice = string.Format("Navigation to {0} failed: {1}.", e.Uri.OriginalString, e.Exception.Message);

                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, notice, Res.CMN_Error);
            }

            // Marking the failure handled stops WPF from raising the navigation exception.
            e.Handled = true;
        }

        private void DownloadState_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the status bar shows the download frame; the frame exists once a
            // PopupDownloadTask event has run.
            _downloadMsgFrame.Show();
        }

        #endregion

        #region Registry

        /// <summary>
        /// 레지스트리 Key 초기화 함수
        /// </summary>
        private void RegistryKeyInit()
        {
            // Writing the empty string back stores the key when its current value has zero length.
            if (RegistryManager.OnlineShopMainPageUrl.Length <= 0)
            {
                RegistryManager.OnlineShopMainPageUrl = "";
            }

            if (RegistryManager.OnlineShopAlbumPageUrl.Length <= 0)
            {
                RegistryManager.OnlineShopAlbumPageUrl = "";
            }
        }

        #endregion

        #region AutoSignIn

        private void AutoSigninCheck()
        {
            XmlParser parser = new XmlParser();

            // Option 1 starts a login with stored credentials. The button shows "logging in" and
            // is disabled. The stored ID and password are decrypted with DecryptStringUnique and
            // passed to GetAnypathUserInfo on a LoginPopup that is never shown.
            if (RegistryManager.AutoSignInOption == 1)
            {
                AutoSignInState = true;
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (Action)(() =>
                {
                    ui_btnSignInPopup.Content = Res.GARTENIX_Logging;
                    ui_btnSignInPopup.IsEnabled = false;
                }));

                RijndaelEncryption tempde = new RijndaelEncryption();

                string userID = tempde.DecryptStringUnique(RegistryManager.UserID);

                string userPwd = tempde.DecryptStringUnique(RegistryManager.UserPwd);

                LoginPopup login = new LoginPopup(this);
                login.GetAnypathUserInfo(userID, userPwd);
            }
            else
            {
                // Without auto sign-in, Download and secure-page requests open the sign-in popup
                // instead of the "logging in" message.
                AutoSignInState = false;
            }
        }

        #endregion

        #region SelectDownloadBox

        private void SelectDownloadBox()
        {
            // Shop music of type Normal, Album or RecommendAlbum opens the music popup, and other
            // listed media types open the multimedia popup. A savebox download opens its popup
            // only when DownloadType is "Normal"; other combinations open nothing. A device drop
            // passes its DeviceId, and anything else passes -1.
            if (downloadInfo.DownlaodLocationType == "Normal" || downloadInfo.DownlaodLocationType == "CartDownload")
            {
                if (downloadInfo.ContentType == "Music")
                {
                    if (downloadInfo.DownloadType == "Normal" || downloadInfo.DownloadType == "Album" ||
                        downloadInfo.DownloadType == "RecommendAlbum")
                    {
                        if (downloadInfo.isDeviceDrop)
                        {
                            LoadDownloadPopup(downloadInfo.DeviceId);
                        }
                        else
                        {
                            LoadDownloadPopup(-1);
                        }
                    }
                }
                else if (downloadInfo.ContentType == "Video" || downloadInfo.ContentType == "MusicVideo" ||
                         downloadInfo.ContentType == "AudioBook" || downloadInfo.ContentType == "Lecture" ||
                         downloadInfo.ContentType == "Game")
                {
                    if (downloadInfo.isDeviceDrop)
                    {
                        LoadMultimediaDownloadPopup(downloadInfo.DeviceId);
                    }
                    else
                    {
                        LoadMultimediaDownloadPopup(-1);
                    }
                }
            }
            else if (downloadInfo.DownlaodLocationType == "Savebox" && downloadInfo.DownloadType == "Normal")
            {
                if (downloadInfo.isDeviceDrop)
                {
                    LoadSaveboxDownloadPopup(downloadInfo.DeviceId);
                }
                else
                {
                    LoadSaveboxDownloadPopup(-1);
                }
            }
        }

        #endregion

        #region public method

        /// <summary>
        ///     웹 페이지로 이동합니다.
        /// </summary>
        /// <param name="uri">이동할 Url</param>
        public void Navigate(string uri)
        {
            // Offline shows the connection error instead of navigating.
            if (IsConnected())
            {
                try
                {
                    if (_isLastPage == true)
                    {
                        // Walks to the end of the forward history first when _isLastPage is set,
                        // keeping the Forward button disabled.
                        while (OnlineViewFrame.CanGoForward == true)
                        {
                            OnlineViewFrame.GoForward();
                            ui_btnGoForward.IsEnabled = false;
                        }
                    }

                    // An absolute URI is required; a relative or malformed string throws, and the
                    // catch below logs it. DateTime.Now is passed as the navigation state.
                    OnlineViewFrame.Navigate(new Uri(uri, UriKind.Absolute), DateTime.Now);

                    // After a sign-out, one back entry is removed from the new journal and
                    // _isLastPage is restored.
                    if (_existBackEntry == true)
                    {
                        OnlineViewFrame.RemoveBackEntry();
                        _existBackEntry = false;
                        _isLastPage = true;
                    }
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log("[GARTENIX] Navigation Error : " + e.Message);
                }
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error,
                                                 Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error);
            }
        }

        /// <summary>
        ///     GARTENIX 로그인 확인
        /// </summary>
        /// <param name="e">GARTENIX 로그인 후 이벤트 인자</param>
        public void LoginCheck(StoreEventArgs e)
        {
            // Opens the sign-in popup only when signed out; e.Result gets SignInState as it is at
            // the moment of the call.
            if (!SignInState)
            {
                LoadSignInPopup();
            }

            if (e != null)
            {
                e.Result = SignInState;
            }
        }

        /// <summary>
        /// 인터넷 연결 상태 확인 
        /// </summary>
        /// <returns> true : 연결상태, false : 끊김</returns>
        public bool IsConnected()
        {
            int Desc;

            // Returns wininet's connected result; the description flags are ignored.
            return InternetGetConnectedState(out Desc, 0);
        }

        /// <summary>
        /// SubFrame_KeyDown 이벤트 핸들러 - 키입력 이벤트 처리
        /// </summary>
        /// <param name="sender">이벤트 발생자</param>
        /// <param name="e">KeyEventArgs 인자</param>
        public void SubFrameKeydownProcess(object sender, KeyEventArgs e)
        {
            // F1 sends the easy guide event to Base with this assembly's name, the same as
            // OnOpenEasyGuide; other keys are ignored.
            switch (e.Key)
            {
                case Key.F1:
                    {
                        Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            PopupEasyGuideArgs eArgs = new PopupEasyGuideArgs();
                            eArgs.WidgetNamespace = Assembly.GetAssembly(this.GetType()).GetName().Name;
                            eArgs.EventName = WidgetEventName.WidgetPopupOnlineShopEasyGuide;
                            eArgs.Destination = WidgetEventDestination.Base;

                            WidgetEventAgent.CallEvent(this, eArgs);
                        }));
                    }
                    break;
            }
        }

        public enum DownloadType : int
        {
            /// <summary>
            /// Numbering starts at 1, so VIDEO is 2 and BELL is 8. MUSIC, VIDEO and MUSICVIDEO
            /// match the ContentType codes that StoreEventProc sets.
            /// </summary>
            MUSIC = 1
            ,
            VIDEO
            ,
            MUSICVIDEO
            ,
            AUDIOBOOK
            ,
            GAME
            ,
            LIVEBELL
            ,
            RING
            ,
            BELL
        }

        private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
        {
            OnOpenEasyGuide();
        }

        /// <summary>
        ///  안내화면 이벤트 호출 - Base 프로젝트로 이벤트 전송
        /// </summary>
        public void OnOpenEasyGuide()
        {
            // Builds the easy guide event with this assembly's name and sends it to the Base
            // destination on the dispatcher.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    PopupEasyGuideArgs eArgs = new PopupEasyGuideArgs();
                    eArgs.WidgetNamespace = Assembly.GetAssembly(this.GetType()).GetName().Name;
                    eArgs.EventName = WidgetEventName.WidgetPopupOnlineShopEasyGuide;
                    eArgs.Destination = WidgetEventDestination.Base;

                    WidgetEventAgent.CallEvent(this, eArgs);
                }));
        }

        #endregion
    }
}
