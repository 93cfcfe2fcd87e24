/*
 * Drives one upload-site tile: it logs in through an IWebApi, queues dropped or handed-over files,
 * and reports upload progress and results back into the tile's grids and counters. The StateMode
 * property is the hub. Each assignment swaps the visible grid, and login results, upload results,
 * timers and button handlers all move the tile by setting it. API callbacks come in through
 * Api_Result and UploadProgress and are marshalled onto the dispatcher, where Api_ResultProcess
 * and UpdateUploadInfo change the shared counters, byte totals and waiting lists. Files that are
 * not ready are copied to a temporary location first and join the upload once their copy
 * completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using System.ComponentModel;
using System.Windows.Threading;
using CalleVex.UI.Events;
using System.Security.Cryptography;
using System.Text;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Interfaces.FileService;
using System.Timers;
using CalleVex.UI.Common;
using CalleVex.Common;
using MessageType = CalleVex.UI.Dialogs.TypedMessagePanel.MessageType;


namespace CalleVex.Network.ToWeb
{
    /// <summary>
    /// ToWebSiteItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ToWebSiteItem : UserControl, INotifyPropertyChanged
    {
        #region variable
        /// <summary>
        /// Raised after a login succeeds or a logout succeeds, with the site type both as its
        /// integer value and as its enum name.
        /// </summary>
        public delegate void LoginStatusChanged(int Sitenum, string sitetype, bool LoginStatus);
        public event LoginStatusChanged LoginStatusChangedEvent;

        /// <summary>
        /// Raised from Storyboard_LeaveCompleted once the hide animation has finished and the
        /// content grid is collapsed.
        /// </summary>
        public delegate void CompletedLeaveAnimation();
        public event ToWebSiteItem.CompletedLeaveAnimation CompletedLeaveAnimationEvent;

        /// <summary>
        /// Raised at the end of every Upload call that has an API object. It is invoked without a
        /// null check, so a subscriber must be attached before Upload runs.
        /// </summary>
        public delegate void TowebBorderVisible();
        public event ToWebSiteItem.TowebBorderVisible TowebBorderVisibleEvent;

        /// <summary>
        /// Screen state of the tile. The State setter maps each value to exactly one visible grid,
        /// or to none for Stoped.
        /// </summary>
        public enum StateMode
        {
            BeforeLogin = 0,
            Loging = 1,
            AfterLogin = 2,
            Upload = 3,
            Complete = 4,
            Stoped = 5,
            // Names the main stage (092) reads: not logged in and logged in.
            None = BeforeLogin,
            /// <summary>
            /// IsLogin treats every value except BeforeLogin as logged in, so the aliases compare
            /// equal to the first and third members.
            /// </summary>
            Login = AfterLogin,
        }

        /// <summary>
        /// Result of the file most recently reported by the API. Continue means still in progress;
        /// Complete and Fail make UpdateUploadInfo count the file and take it off the waiting list.
        /// </summary>
        public enum UploadStates
        {
            Continue = 0,
            Complete = 1,
            Fail = 2,
        }

        #region string

        /// <summary>
        /// EncryptString and DecryptString use the ASCII bytes of these two constants as the
        /// Rijndael key and IV. Their lengths must therefore be ones Rijndael accepts, and changing
        /// either one makes earlier ciphertext undecryptable.
        /// </summary>
        private const string _rgbKey = "YOUR_32_CHARACTER_ENCRYPTION_KEY";
        private const string _rgbIV = "YOUR_16_CHAR_IV_";
        #endregion
        #region static DependencyProperty
        /// <summary>
        /// Backs SiteType. The default NotSupport applies only until the constructor assigns the
        /// real type.
        /// </summary>
        private static DependencyProperty SiteTypeProperty = DependencyProperty.Register("SiteType", typeof(WebApiType), typeof(ToWebSiteItem),
                new System.Windows.FrameworkPropertyMetadata(WebApiType.NotSupport));
        #endregion
        #region local bool
        /// <summary>
        /// Remember-ID choice copied from the login popup. SaveLoginInfo writes it to the registry
        /// for every site that has a remembered ID.
        /// </summary>
        private bool _CheckedASaveID = false;
        /// <summary>
        /// Set and cleared by the text box focus handlers so that other code can tell whether
        /// typing is in progress.
        /// </summary>
        public bool TextFocused = false;
        /// <summary>
        /// Set by a single left press and consumed by the next preview mouse move over the logo. A
        /// press followed by a move then acts as a click.
        /// </summary>
        private bool bMouseClick = false;
        private bool bflagVisble = false;
        #endregion
        #region property backup variable
        #region network related 

        /// <summary>
        /// API object for the current site type, taken from WebApiManager when SiteType is set.
        /// Most operations do nothing when it is null.
        /// </summary>
        private IWebApi _api;
        /// <summary>
        /// Backing value only; always assign through State so that the grids and side effects
        /// follow.
        /// </summary>
        private StateMode _state;

        #endregion


        private string _ID = "";
        /// <summary>
        /// Last percentage assigned to Progress. It is not clamped, even though the text shown
        /// stops at 100.
        /// </summary>
        private double _progress;
        private bool _useBrowserLogin;
        private string _LogoPath;
        private ToWebDropTargetAdvisor _dropTargetAdvisor;
        #endregion
        #region local variable

        #region general count

        /// <summary>
        /// These four counters are bound through INotifyPropertyChanged. TotalCount and
        /// WaitingCount grow in AddToWaitingFileList, and a file leaves WaitingCount when it moves
        /// to SuccessCount or FailCount.
        /// </summary>
        private int _totalCount;
        private int _waitingCount;
        private int _successCount;
        private int _failCount;

        #endregion

        #region private member variable

        /// <summary>
        /// All byte sums feeding the progress formula. _totalUploadSize is the denominator.
        /// _uploadCompleteSize plus _currentUploadSize, and _copyCompleteSize plus
        /// _copyCurrentSize, make up the numerator.
        /// </summary>
        private long _totalUploadSize;
        private long _uploadCompleteSize;
        private long _currentTotalSize;
        private long _currentUploadSize;

        /// <summary>
        /// Copy bytes for files staged through the copy list. Because they are added to the
        /// numerator too, copying moves the bar before the upload starts.
        /// </summary>
        private long _copyCurrentSize;
        private long _copyCompleteSize;

        /// <summary>
        /// Files ready to be sent. UpdateUploadInfo removes them by full path as results arrive,
        /// and ReUpload resends whatever is still here.
        /// </summary>
        private ObservableCollection<ToWebFileObj> _uploadWaitingFileList = new ObservableCollection<ToWebFileObj>();

        //업로드전 실제 파일이 존재하지 않을 경우 임시폴더에 가져오도록 할때 사용하기 위해
        private ObservableCollection<ToWebFileObj> _copyWaitingFileList = new ObservableCollection<ToWebFileObj>();

        /// <summary>
        /// Path of the file the API last reported on. UpdateUploadInfo uses it to find the list
        /// entry to remove, and RemoveDeviceFile uses it to spare the file in flight.
        /// </summary>
        private string _currentFilePath = "";
        private UploadStates _uploadState;

        /// <summary>
        /// These timers are System.Timers.Timer instances, so Elapsed runs on a pool thread. The
        /// callbacks post UI work back through the Dispatcher.
        /// </summary>
        private Timer _completeTimer;
        private Timer _reconnectTimer;

        /// <summary>
        /// Fires 3 seconds after entering AfterLogin and marks the tile as already animating away.
        /// </summary>
        private Timer _loginCompleteTimer;

        /// <summary>
        /// Counts network retries for the current upload: 0 allows one automatic ReUpload, and 1
        /// makes the next network error final. It is reset by Upload and by each successful file.
        /// </summary>
        private int _retryCount;

        #endregion

        /// <summary>
        /// True while a login popup or confirmation is open. It blocks a second popup, and it stops
        /// Storyboard_LeaveCompleted from collapsing the tile underneath.
        /// </summary>
        private bool IsLoginPopup = false;
        /// <summary>
        /// Registry path for this site's settings. For example, a SiteName of Daum gives the ToWeb
        /// root followed by a backslash and Daum.
        /// </summary>
        public string CurrentRegistryRoot
        {
            get
            {
                return _toWebRoot + "\\" + this.SiteName;
            }
        }
        private string _toWebRoot = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\Network\\ToWeb";

        /// <summary>
        /// Stored and returned only; nothing here reads it to choose a login path.
        /// </summary>
        private bool _useIDandPassword = true;

        /// <summary>
        /// Confirmation text for the stop buttons, formatted once with an empty argument.
        /// </summary>
        private string msg = string.Format(Res.WEB_MSG_StopUploading, "");
        #endregion

        static ToWebSiteItem()
        {

        }

        /// <summary>
        /// The call order matters. InitializeComponent must come before the SiteType assignment,
        /// because that setter sets the logo image and, for an already authenticated API, switches
        /// grids and starts _loginCompleteTimer. The login timer is therefore created first of all.
        /// </summary>
        public ToWebSiteItem(WebApiType type)
            : base()
        {
            // A 3000 ms interval; see OnLoginCompleteTimerCallback.
            this._loginCompleteTimer = new Timer(3000);
            this._loginCompleteTimer.Elapsed += new ElapsedEventHandler(OnLoginCompleteTimerCallback);
            this.Name = "ToWebSiteItem";
            InitializeComponent();

            this._dropTargetAdvisor = new ToWebDropTargetAdvisor();
            // The drop advisor gets a comma-separated list of the drag formats from the other
            // managers. GetFileList decodes these names again.
            string items = "PhotoManager";
            items += "," + "VideoManager";
            items += "," + "VideoPlayer";
            items += "," + "ImageViewer";
            this._dropTargetAdvisor.SupportedFormats = items;
            // Registering the advisor as the drop target makes DragDropManager route compatible
            // drags here.
            this.SetValue(DragDropManager.DropTargetProperty, this._dropTargetAdvisor);
            // Bindings in the XAML resolve against this control's own properties, such as the
            // counters and Progress.
            this.DataContext = this;
            this.MouseLeftButtonDown += new MouseButtonEventHandler(this.TbkStatusLeftMouseDown);

            // SiteName is only filled in by the SiteType setter, so the status text below must
            // come after this line.
            this.SiteType = type;


            // 1000 ms delay between entering Stoped and CompleteTimer resetting the tile.
            this._completeTimer = new Timer(1000);
            this._completeTimer.Elapsed += new ElapsedEventHandler(OnCompleteTimerCallback);

            // 10000 ms delay before OnReconnectTimerCallback re-sends the waiting list.
            this._reconnectTimer = new Timer(10000);
            this._reconnectTimer.Elapsed += new ElapsedEventHandler(OnReconnectTimerCallback);
            
            this.ui_tbkStatusSub_BeforeLogin.Text = SiteName;

            // Daum is the one site whose status text is a localised resource rather than the enum
            // name.
            if (SiteName.Equals(WebApiType.Daum.ToString()))
                this.ui_tbkStatusSub_BeforeLogin.Text= Res.WEB_Site_DaumSiteName;

            DragEnter += new DragEventHandler(ToWebSiteItem_DragEnter);
            DragLeave += new DragEventHandler(ToWebSiteItem_DragLeave);

            MouseLeave += new MouseEventHandler(ToWebSiteItem_MouseLeave);

            this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ToWebSiteItem_PreviewMouseLeftButtonDown);
            this.PreviewDragEnter += new DragEventHandler(ToWebSiteItem_PreviewDragEnter);

            // The logo is the hover target that reveals the tile, and it also records presses for
            // the click emulation in ui_imgLogo_PreviewMouseMove.
            ui_imgLogo.MouseEnter += new MouseEventHandler(ToWebSiteItem_MouseEnter);
            ui_imgLogo.MouseLeftButtonDown += new MouseButtonEventHandler(TbkStatusLeftMouseDown);

            ui_imgLogo.PreviewMouseMove += new MouseEventHandler(ui_imgLogo_PreviewMouseMove);

            // Tooltip on the logo, placed above it; tipguide_PrePopup shifts it left before each
            // display.
            TipGuide tipguide = new TipGuide(ui_imgLogo, System.Windows.Application.Current.MainWindow);
            tipguide.Subject = "";
            tipguide.Description = Res.WEB_Tooltip;
            tipguide.Placement = PlacementMode.Top;
            tipguide.PrePopup += new CustomPopupEventHandler(tipguide_PrePopup);
            this.SetValue(TipGuideManager.TipGuideProperty, tipguide);

            // The content grid starts hidden and not hit-testable. The mouse enter and leave
            // animations turn it on while they run.
            ui_grdContent.Visibility = Visibility.Collapsed;
            ui_grdContent.IsHitTestVisible = false;

            ui_grdGeneral.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ui_grdGeneral_IsVisibleChanged);
            ui_grdGeneral.Drop += new DragEventHandler(GrdGeneralDrop);
        }

        /// <summary>
        /// Acts as the click on the logo. A press sets bMouseClick, and the first move afterwards
        /// with the button already released performs the action. Any move resets the flag, so
        /// moving with the button still down cancels the click.
        /// </summary>
        void ui_imgLogo_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!bMouseClick)
            {
                return;
            }
            if (e.LeftButton == MouseButtonState.Released)
            {
                // Opacity 0 means the tile is hidden, so no action is taken.
                if (ui_grdGeneral.Opacity == 0)
                {
                    return;
                }
                // After a finished upload the click opens the uploaded page. When logged in it
                // opens the site's main page. When logged out only a click that started on the
                // logo itself opens it.
                if (this.State == StateMode.Complete)
                {
                    this.ViewUploadedPage();
                }
                else if (this.IsLogin)
                {
                    this.ShowMainPage();
                }
                else
                {
                    if (e.OriginalSource == ui_imgLogo) 
                    { 
                        this.ShowMainPage(); 
                    }
                }
            }
            bMouseClick = false;
        }

        void ui_grdGeneral_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// When the tile is hidden the event is marked handled. Drops are refused when the data
        /// carries the ToWebSiteItem format, so one tile cannot be dropped onto another.
        /// </summary>
        void ToWebSiteItem_PreviewDragEnter(object sender, DragEventArgs e)
        {
            if (this.ui_grdGeneral.Opacity == 0)
            {
                e.Handled = true;
            }

            if (e.Data.GetDataPresent("ToWebSiteItem"))
            {
                this.AllowDrop = false;
            }
            else
            {
                this.AllowDrop = true;
            }
        }

        /// <summary>
        /// While hidden (opacity 0), presses are swallowed before the child controls see them.
        /// </summary>
        void ToWebSiteItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.ui_grdGeneral.Opacity == 0)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Moves the tooltip left by its own desired width plus 40. For a 120-pixel-wide tip the
        /// offset becomes -160.
        /// </summary>
        void tipguide_PrePopup(object obj, CustomPopupEventArgs args)
        {
            if (obj is TipGuide)
            {
                ((TipGuide)obj).HorizontalOffset = -((TipGuide)obj).Child.DesiredSize.Width - 40;
            }
        }

        /// <summary>
        /// FindResource throws when the key is absent, so this returns null only when the resource
        /// exists but is not a Storyboard.
        /// </summary>
        public Storyboard MouseLeaveAnimation
        {
            get 
            { 
                return this.FindResource("OnMouseLeave1") as Storyboard; }
        }

        public Storyboard MouseEnterAnimation
        {
            get 
            { 
                return this.FindResource("OnMouseEnter1") as Storyboard; 
            }
        }

        /// <summary>
        /// The two flags record which storyboard was started last. Each Animate method stops the
        /// other storyboard before starting its own, so the two never run together.
        /// </summary>
        public bool IsAnimateMouseEnter { get; set; }
        public bool IsAnimateMouseLeave { get; set; }
        /// <summary>
        /// Hides the tile. It does nothing while already hiding, uploading or logging in, so an
        /// active transfer or login stays visible. The content grid is made visible for the
        /// animation, and Storyboard_LeaveCompleted collapses it afterwards.
        /// </summary>
        public void AnimateMouseLeave()
        {
            if (IsAnimateMouseLeave) return;
            if (this.IsUploading) return;

            if (State == StateMode.Loging) return;

            if (this.IsAnimateMouseEnter)
            {
                this.IsAnimateMouseEnter = false;
                MouseEnterAnimation.Stop();
            }

            Storyboard story = MouseLeaveAnimation;

            if (story != null)
            {
                this.ui_grdContent.Visibility = Visibility.Visible;
                this.ui_grdContent.IsHitTestVisible = true;

                story.Begin();
                this.IsAnimateMouseLeave = true;
                this.IsAnimateMouseEnter = false;
            }
            else
            {
                // With no storyboard, the tile is hidden at once by opacity, which is the value
                // the other handlers test.
                this.ui_grdGeneral.Opacity = 0;
            }
        }

        /// <summary>
        /// Delayed version used after login popups and logout. It skips the already-hiding check
        /// and starts the storyboard after iTime seconds; for example, 0.6 waits 0.6 s.
        /// </summary>
        private void AnimateMouseLeave(double iTime)
        {
            if (this.IsUploading) return;

            if (State == StateMode.Loging) return;

            if (this.IsAnimateMouseEnter)
            {
                this.IsAnimateMouseEnter = false;
                MouseEnterAnimation.Stop();
            }

            Storyboard story = MouseLeaveAnimation;

            if (story != null)
            {
                this.ui_grdContent.Visibility = Visibility.Visible;
                this.ui_grdContent.IsHitTestVisible = true;

                story.BeginTime = TimeSpan.FromSeconds(iTime);
                story.Begin();
                this.IsAnimateMouseLeave = true;
                this.IsAnimateMouseEnter = false;
            }
            else
            {
                this.ui_grdGeneral.Opacity = 0;
            }
            // BeginTime is set back to zero so that later calls to the parameterless overload
            // start the shared storyboard at once.
            story.BeginTime = new TimeSpan(0, 0, 0);
        }


        /// <summary>
        /// Shows the tile unless it is already showing. Any hide in progress is stopped first.
        /// Storyboard_EnterCompleted then clears IsAnimateMouseEnter and sets full opacity.
        /// </summary>
        public void AnimateMouseEnter()
        {
            if (!this.IsAnimateMouseEnter)
            {
                if (this.IsAnimateMouseLeave)
                {
                    this.IsAnimateMouseLeave = false;
                    this.MouseLeaveAnimation.Stop();
                }
                Storyboard story = this.MouseEnterAnimation;
                if (story != null)
                {
                    this.ui_grdContent.Visibility = Visibility.Visible;
                    this.ui_grdContent.IsHitTestVisible = true;
                    story.Begin();
                    this.IsAnimateMouseEnter = true;
                    this.IsAnimateMouseLeave = false;
                }
                else
                {
                    this.ui_grdGeneral.Opacity = 1;
                }
            }
        }

        /// <summary>
        /// The tile stays open while logging in. Otherwise it hides only if its content grid is
        /// currently shown.
        /// </summary>
        void ToWebSiteItem_MouseLeave(object sender, MouseEventArgs e)
        {
            if (State != StateMode.Loging)
            {
                if (this.ui_grdContent.IsVisible)
                {
                    this.AnimateMouseLeave();
                }
            }
        }

        /// <summary>
        /// Ending a drag over the tile hides it the same way as mouse leave, subject to the same
        /// upload and login guards.
        /// </summary>
        void ToWebSiteItem_DragLeave(object sender, DragEventArgs e)
        {
            this.AnimateMouseLeave();
        }

        void ToWebSiteItem_MouseEnter(object sender, MouseEventArgs e)
        {
            TowebSiteItemVisible();
        }
        /// <summary>
        /// Shared by logo hover, drag enter and Upload: it makes the general grid visible before
        /// starting the show animation.
        /// </summary>
        private void TowebSiteItemVisible()
        {
            this.ui_grdGeneral.Visibility = Visibility.Visible;
            this.AnimateMouseEnter();
        }

        void ToWebSiteItem_DragEnter(object sender, DragEventArgs e)
        {
            TowebSiteItemVisible();
        }

        private void SetGuideText()
        {
            
        }

        #region INotifyPropertyChanged Members
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the bindings. Setters call it after storing the new value.
        /// </summary>
        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }
        #endregion

        #region public property

        /// <summary>
        /// The setter is the entry point that configures the whole tile. It stores the type,
        /// derives SiteName from the enum name, and fetches the API with its event handlers. An
        /// already authenticated API goes straight to AfterLogin, which also picks the logo;
        /// otherwise the logo is picked here. Finally it reads any remembered ID.
        /// </summary>
        public WebApiType SiteType
        {
            get
            {
                return (WebApiType)(this.GetValue(SiteTypeProperty));
            }
            set
            {
                this.SetValue(SiteTypeProperty, value);
                this.SiteName = value.ToString();
               
                // GetWebApi subscribes UploadProgress and Api_Result to the returned API each time
                // this setter runs.
                _api = GetWebApi(value);
                if ((_api != null) && (_api.IsAuthenticated))
                {
                    this.State = StateMode.AfterLogin;
                }
                else if (value == WebApiType.Flickr)
                {
                    this.LogoPath = "Images/popup_web_flickr.png";
                }
                else if (value == WebApiType.Picasa)
                {
                    this.LogoPath = "Images/popup_web_picasa.png";
                }
                else if (value == WebApiType.Daum)
                {
                    this.LogoPath = "Images/popup_web_daum.png";
                }
                else if (value == WebApiType.YouTube)
                {
                    this.LogoPath = "Images/popup_web_youtube.png";
                }
                else if (value == WebApiType.Kaixin)
                {
                    this.LogoPath = "Images/popup_web_kaixin.png";
                }
                else if (value == WebApiType.RenRen)
                {
                    this.LogoPath = "Images/popup_web_renren.png";
                }
                else if (value == WebApiType.Facebook)
                {
                    this.LogoPath = "Images/popup_web_facebook.png";
                }
                else if (value == WebApiType.NaverBlog)
                {
                    this.LogoPath = "Images/popup_web_naver.png";
                }
                else if (value == WebApiType.Myspace)
                {
                    this.LogoPath = "Images/popup_web_myspace.png";
                }

                if (value != WebApiType.Flickr)
                {
                    this.SetGuideText();
                }

                // Runs last, so the remembered ID from the registry overwrites ID for sites whose
                // remember flag is set.
                this.LoadLoginInfo();
            }
        }


        public string SiteName { get; set; }

        /// <summary>
        /// Maps the site to its registry settings key. Any type not listed, including YouTube and
        /// Picasa, falls to YouTube.
        /// </summary>
        public CalleVex.Common.Util.RegistryManager.SettingToWebType ToWebSiteType
        {
            get
            {
                switch (this.SiteType)
                {
                    case WebApiType.Daum:
                        return RegistryManager.SettingToWebType.Daum;
                    case WebApiType.NaverBlog:
                        return RegistryManager.SettingToWebType.NaverBlog;
                    case WebApiType.Flickr:
                        return RegistryManager.SettingToWebType.Flickr;
                    case WebApiType.Picasa:
                        return RegistryManager.SettingToWebType.Picasa;
                    case WebApiType.Kaixin:
                        return RegistryManager.SettingToWebType.Kaixin;
                    case WebApiType.RenRen:
                        return RegistryManager.SettingToWebType.RenRen;
                    case WebApiType.Facebook:
                        return RegistryManager.SettingToWebType.Facebook;
                    case WebApiType.Myspace:
                        return RegistryManager.SettingToWebType.Myspace;
                    default:
                        return RegistryManager.SettingToWebType.YouTube;
                }
            }
        }


        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Setting the path also loads the image. The path is relative to the application, e.g.
        /// Images/popup_web_daum.png.
        /// </summary>
        public string LogoPath
        {
            get
            {
                return _LogoPath;
            }
            set
            {
                _LogoPath = value;
                this.ui_imgLogo.Source = new BitmapImage(new Uri(value, UriKind.Relative));
            }
        }

        #endregion

        #region public function

        /// <summary>
        /// Each case collapses every other grid and shows the one for the new state. Some cases
        /// have side effects: AfterLogin saves login info, starts the 3 s login timer and switches
        /// the status image held in Tag. Complete raises a completion toast with SuccessCount.
        /// Stoped hides all grids and starts the 1 s complete timer, which later resets the tile.
        /// </summary>
        public StateMode State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;

                switch (value)
                {
                    case StateMode.Loging:
                        // The account grid shows alone during a login.
                        this.ui_grdAccount.Visibility = Visibility.Visible;
                        this.ui_grdBeforeLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdAfterLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdUpload.Visibility = Visibility.Collapsed;
                        this.ui_grdComplete.Visibility = Visibility.Collapsed;
                        this.ui_grdStop.Visibility = Visibility.Collapsed;
                        break;
                    case StateMode.BeforeLogin:
                        this.ui_grdAccount.Visibility = Visibility.Collapsed;
                        this.ui_grdBeforeLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdAfterLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdUpload.Visibility = Visibility.Collapsed;
                        this.ui_grdComplete.Visibility = Visibility.Collapsed;
                        this.ui_grdStop.Visibility = Visibility.Collapsed;
                        this.ui_grdBeforeLogin.Visibility = Visibility.Visible;

                        // Flickr and Picasa are tested with separate ifs; the chain from Daum on
                        // is exclusive, and each type matches at most one branch.
                        if (this.SiteType == WebApiType.Flickr)
                        {
                            this.LogoPath = "Images/popup_web_flickr.png";
                        }
                        if (this.SiteType == WebApiType.Picasa)
                        {
                            this.LogoPath = "Images/popup_web_picasa.png";
                        }
                        if (this.SiteType == WebApiType.Daum)
                        {
                            this.LogoPath = "Images/popup_web_daum.png";
                        }
                        else if (this.SiteType == WebApiType.YouTube)
                        {
                            this.LogoPath = "Images/popup_web_youtube.png";
                        }
                        else if (this.SiteType == WebApiType.Kaixin)
                        {
                            this.LogoPath = "Images/popup_web_kaixin.png";
                        }
                        else if (this.SiteType == WebApiType.RenRen)
                        {
                            this.LogoPath = "Images/popup_web_renren.png";
                        }
                        else if (this.SiteType == WebApiType.Facebook)
                        {
                            this.LogoPath = "Images/popup_web_facebook.png";
                        }
                        else if (this.SiteType == WebApiType.NaverBlog)
                        {
                            this.LogoPath = "Images/popup_web_naver.png";
                        }
                        else if (this.SiteType == WebApiType.Myspace)
                        {
                            this.LogoPath = "Images/popup_web_myspace.png";
                        }
                        break;
                    case StateMode.AfterLogin:

                        this.ui_grdAccount.Visibility = Visibility.Collapsed;
                        this.ui_grdBeforeLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdAfterLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdUpload.Visibility = Visibility.Collapsed;
                        this.ui_grdComplete.Visibility = Visibility.Collapsed;
                        this.ui_grdStop.Visibility = Visibility.Collapsed;


                        ui_grdAfterLogin.Visibility = Visibility.Visible;
                        // The remember-ID flag and ID are written every time the tile enters this
                        // state, including from the SiteType setter.
                        SaveLoginInfo();

                        if (this.SiteType == WebApiType.Flickr)
                        {
                            this.LogoPath = "Images/popup_web_flickr.png";
                        }
                        if (this.SiteType == WebApiType.Picasa)
                        {
                            this.LogoPath = "Images/popup_web_picasa.png";
                        }
                        else if (this.SiteType == WebApiType.Daum)
                        {
                            this.LogoPath = "Images/popup_web_daum.png";
                        }
                        else if (this.SiteType == WebApiType.YouTube)
                        {
                            this.LogoPath = "Images/popup_web_youtube.png";
                        }
                        else if (this.SiteType == WebApiType.Kaixin)
                        {
                            this.LogoPath = "Images/popup_web_kaixin.png";
                        }
                        else if (this.SiteType == WebApiType.RenRen)
                        {
                            this.LogoPath = "Images/popup_web_renren.png";
                        }
                        else if (this.SiteType == WebApiType.Facebook)
                        {
                            this.LogoPath = "Images/popup_web_facebook.png";
                        }
                        else if (this.SiteType == WebApiType.NaverBlog)
                        {
                            this.LogoPath = "Images/popup_web_naver.png";
                        }
                        else if (this.SiteType == WebApiType.Myspace)
                        {
                            this.LogoPath = "Images/popup_web_myspace.png";
                        }
                        this._loginCompleteTimer.Start();


                        // Tag may hold an external status Image, which is switched to the
                        // logged-in icon when present.
                        Image imgLogo = this.Tag as Image;
                        if (imgLogo != null)
                        {
                            imgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/Images/ToWeb/imgStatusLogIn.png"));
                        }
                        

                        break;
                    case StateMode.Upload:


                        this.ui_grdAccount.Visibility = Visibility.Collapsed;
                        this.ui_grdBeforeLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdAfterLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdComplete.Visibility = Visibility.Collapsed;
                        this.ui_grdStop.Visibility = Visibility.Collapsed;


                        ui_grdUpload.Visibility = Visibility.Visible;

                        // For NaverBlog the percentage bar is replaced by a waiting indicator, and
                        // Complete hides that indicator again.
                        if (this.SiteType == WebApiType.NaverBlog)
                        {
                            this.ui_pgbUpload.Visibility = Visibility.Collapsed;
                            this.ui_pgbWaitingProgress.Visibility = System.Windows.Visibility.Visible;
                        }

                        break;
                    case StateMode.Complete:

                        if (this.SiteType == WebApiType.NaverBlog)
                        {
                            this.ui_pgbWaitingProgress.Visibility = System.Windows.Visibility.Collapsed;
                        }


                        this.ui_grdAccount.Visibility = Visibility.Collapsed;
                        this.ui_grdBeforeLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdAfterLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdUpload.Visibility = Visibility.Collapsed;
                        this.ui_grdStop.Visibility = Visibility.Collapsed;

                        ui_grdComplete.Visibility = Visibility.Visible;
                        // Toast announcing how many files succeeded; MinimizeStatusPopup asks the
                        // receiver to shrink its status popup.
                        PopupAlertMessageEventArgs args = new PopupAlertMessageEventArgs();
                        args.Message = String.Format(Res.CMN_Toast_ServiceTransfer_Complete, this.SuccessCount);
                        args.MinimizeStatusPopup = true;
                        WidgetEventAgent.CallEvent(this, args);
                        break;
                    case StateMode.Stoped:


                        this.ui_grdAccount.Visibility = Visibility.Collapsed;
                        this.ui_grdBeforeLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdAfterLogin.Visibility = Visibility.Collapsed;
                        this.ui_grdUpload.Visibility = Visibility.Collapsed;
                        this.ui_grdComplete.Visibility = Visibility.Collapsed;
                        this.ui_grdStop.Visibility = Visibility.Collapsed;


                        // The stop grid is collapsed too, so nothing shows until the complete
                        // timer's CompleteTimer sets AfterLogin or BeforeLogin.
                        StartUploadCompleteAnimation();

                        this._completeTimer.Start();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the rounded percentage. Convert.ToUInt32 rounds half to even, so 37.5 shows 38,
        /// and anything from 100 upward shows 100. The value must not be below -0.5, or
        /// Convert.ToUInt32 throws OverflowException.
        /// </summary>
        public double Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                UInt32 u32progress = Convert.ToUInt32(value);
                if (u32progress < 100)
                {
                    string str = u32progress.ToString();
                    this.ui_tbkUploadPercentage.Text = str;
                }
                else
                {
                    string str = "100";
                    this.ui_tbkUploadPercentage.Text = str;
                }

                this.Notify("Progress");
            }
        }

        public int TotalCount
        {
            get
            {
                return _totalCount;
            }
            set
            {
                _totalCount = value;
                this.Notify("TotalCount");
            }
        }

        public int WaitingCount
        {
            get
            {
                return _waitingCount;
            }
            set
            {
                _waitingCount = value;
                this.Notify("WaitingCount");
            }
        }
        public int SuccessCount
        {
            get
            {
                return _successCount;
            }
            set
            {
                _successCount = value;
                this.Notify("SuccessCount");
                this.Notify("EndCount");
            }
        }

        /// <summary>
        /// SuccessCount and FailCount both notify EndCount as well, because it is derived from
        /// them.
        /// </summary>
        public int FailCount
        {
            get
            {
                return _failCount;
            }
            set
            {
                _failCount = value;
                this.Notify("FailCount");
                this.Notify("EndCount");
            }
        }

        /// <summary>
        /// Successes plus failures plus one. With 2 successes and 1 failure it reads 4.
        /// </summary>
        public int EndCount
        {
            get
            {
                return this._successCount + this._failCount + 1;
            }
        }

        public bool UseIDandPassword
        {
            get
            {
                return _useIDandPassword;
            }
            set
            {
                _useIDandPassword = value;
            }
        }

        public bool UseBrowserLogin
        {
            get
            {
                return _useBrowserLogin;
            }
            set
            {
                _useBrowserLogin = value;
            }
        }

        /// <summary>
        /// True in every state except BeforeLogin, including Loging, Upload, Complete and Stoped.
        /// </summary>
        public bool IsLogin
        {
            get
            {
                if (this.State == StateMode.BeforeLogin)
                {
                    return false;
                }

                return true;
            }
        }

        public bool IsUploading
        {
            get
            {
                if (this.State == StateMode.Upload)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Waiting files may be dragged only when no upload is running.
        /// </summary>
        public bool IsWaitingFileDragable
        {
            get
            {
                return !this.IsUploading;
            }
        }

        public ObservableCollection<ToWebFileObj> UploadWaitingFileList
        {
            get
            {
                return _uploadWaitingFileList;
            }
        }

        public ObservableCollection<ToWebFileObj> CopyWaitingFileList
        {
            get
            {
                return _copyWaitingFileList;
            }
        }

        

        #endregion

        #region private function

        /// <summary>
        /// Fetches the API for a type and subscribes this tile's progress and result handlers. A
        /// null API is returned unchanged and left unsubscribed.
        /// </summary>
        private IWebApi GetWebApi(WebApiType type)
        {
            IWebApi api = WebApiManager.GetApi(type);
            if (api != null)
            {
                api.UploadProgress += new UploadProgressDelegate(UploadProgress);
                api.Result += new ToWebResultDelegate(Api_Result);
            }
            return api;
        }

        /// <summary>
        /// API results may come from another thread. Invoke runs Api_ResultProcess synchronously on
        /// the UI thread, so the caller waits until it finishes. Exceptions thrown during dispatch
        /// are discarded here.
        /// </summary>
        void Api_Result(object sender, ToWebResultEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ApiResultDispatcherDelegage(Api_ResultProcess), sender, e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Central reaction to API results, keyed first by action and then by error code. Login
        /// results set the state and may restart queued uploads. Upload results update counters or
        /// retry. Logout, cancel and result-page results clear the tile.
        /// </summary>
        void Api_ResultProcess(object sender, ToWebResultEventArgs e)
        {
            switch (e.Action)
            {
                case ToWebAction.Join:
                    switch (e.ErrorCode)
                    {
                        case ToWebErrorCode.Success:
                        case ToWebErrorCode.Network:
                        case ToWebErrorCode.ID_Password:
                        case ToWebErrorCode.InvalidData:
                        case ToWebErrorCode.InvalidReturn:
                            break;
                    }
                    break;
                case ToWebAction.Login:
                    // The login button is re-enabled before anything else, whatever the outcome.
                    EndLoginAnimation();
                    switch (e.ErrorCode)
                    {
                        case ToWebErrorCode.Success:

                            if (this.SiteType == WebApiType.Flickr)
                            {
                                // Flickr logs in through a web page rather than with a typed ID,
                                // so the displayed ID is read back from the Flickr API object.
                                this.ID = ((ApiFlickr)_api).UserName;
                            }

                            this.State = StateMode.AfterLogin;
                            this.ui_btnLogo.ToolTip = String.Format(ID);
                            this.ui_tbkStatusSub_AfterLogin.Text = this.SiteName;

                            LoginStatusChangedEvent((int)this.SiteType, this.SiteType.ToString(), true);

                            // Files queued while logged out are sent now. Upload with an empty
                            // list sends the whole waiting list.
                            if (WaitingCount > 0)
                            {
                                this.Upload(new ObservableCollection<ToWebFileObj>());
                            }

                            break;
                        case ToWebErrorCode.Network:
                            // Late failures are ignored once a login has already succeeded.
                            if (this.State == StateMode.AfterLogin)
                            {
                                return;
                            }
                            WidgetEventAgent.MessageBoxPopup(this, MessageType.Error, Res.WEB_MSG_LoginErr_Network, this.SiteName);
                            this.State = StateMode.BeforeLogin;
                            break;
                        case ToWebErrorCode.InvalidReturn:
                            if (this.State == StateMode.AfterLogin)
                            {
                                return;
                            }
                            WidgetEventAgent.MessageBoxPopup(this, MessageType.Information, Res.WEB_MSG_LoginErr_IDPW, this.SiteName);
                            this.State = StateMode.BeforeLogin;
                            break;
                        case ToWebErrorCode.ID_Password:
                            if (this.State == StateMode.AfterLogin)
                            {
                                return;
                            }
                            // A wrong ID or password reopens the login popup. IsLoginPopup is
                            // cleared first, because Login_Popup does nothing while it is set.
                            WidgetEventAgent.MessageBoxPopup(this, MessageType.Information, Res.WEB_MSG_LoginErr_IDPW, this.SiteName);
                            IsLoginPopup = false;
                            Login_Popup();
                            break;
                        case ToWebErrorCode.Naver_Error:
                            WidgetEventAgent.MessageBoxPopup(this, MessageType.Information, e.InnerMessage, this.SiteName);
                            IsLoginPopup = false;
                            this.State = StateMode.BeforeLogin;
                            break;
                        default:
                            this.State = StateMode.BeforeLogin;
                            break;
                    }
                    break;
                case ToWebAction.Logout:
                    switch (e.ErrorCode)
                    {
                        // On logout the typed ID is kept only for sites whose remember-ID flag is
                        // set. Flickr and Picasa are not in this switch, so their ID stays.
                        case ToWebErrorCode.Success:

                            switch (this.SiteType)
                            {
                                case WebApiType.Daum:
                                    if (!RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Daum))
                                    {
                                        this.ID = "";
                                    }
                                    break;
                                case WebApiType.NaverBlog:
                                    if (!RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.NaverBlog))
                                    {
                                        this.ID = "";
                                    }
                                    break;
                                case WebApiType.YouTube:
                                    if (!RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.YouTube))
                                    {
                                        this.ID = "";
                                    }
                                    break;
                                case WebApiType.Kaixin:
                                    if (!RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Kaixin))
                                    {
                                        this.ID = "";
                                    }
                                    break;
                                case WebApiType.RenRen:
                                    if (!RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.RenRen))
                                    {
                                        this.ID = "";
                                    }
                                    break;
                                case WebApiType.Myspace:
                                    if (!RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Myspace))
                                    {
                                        this.ID = "";
                                    }
                                    break;
                                case WebApiType.Facebook:
                                    if (!RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Facebook))
                                    {
                                        this.ID = "";
                                    }
                                    break;
                            }

                            this.ui_btnLogo.ToolTip = null;
                            this.State = StateMode.BeforeLogin;
                            this.Clear();
                            LoginStatusChangedEvent((int)this.SiteType, this.SiteType.ToString(), false);
                            break;
                        default:
                            break;
                    }
                    break;
                case ToWebAction.Upload:
                    // Upload results that arrive after the tile has left Upload, for example after
                    // cancel, are ignored.
                    if (this.State != StateMode.Upload)
                    {
                        return;
                    }

                    this._currentFilePath = e.uploadingFile;

                    switch (e.ErrorCode)
                    {
                        case ToWebErrorCode.ID_Password:
                            break;
                        case ToWebErrorCode.Success:
                            this._uploadState = UploadStates.Complete;
                            this._retryCount = 0;
                            this.UpdateUploadInfo();
                            break;
                        case ToWebErrorCode.Network:
                            // The first network error re-sends the waiting list once. A second
                            // error ends the batch: it shows an error, drops to BeforeLogin and
                            // clears all queues. The failed file is not counted in either branch.
                            this._uploadState = UploadStates.Fail;

                            if (this._retryCount == 0)
                            {
                                this._retryCount++;
                                this.ReUpload();
                            }
                            else
                            {
                                string strMessage = Res.WEB_MSG_UploadErr_Network;
                                WidgetEventAgent.MessageBoxPopup(this, MessageType.Error, strMessage, this.SiteName, MessageBoxOption.Confirm);
                                this.State = StateMode.BeforeLogin;
                                PopupAlertMessageEventArgs args = new PopupAlertMessageEventArgs();
                                args.Message = string.Format(Res.CMN_Toast_Transfer_Failed_NetworkDisconnect);
                                args.MinimizeStatusPopup = true;
                                WidgetEventAgent.CallEvent(this, args);

                                this.Clear();
                            }
                            break;
                        case ToWebErrorCode.InvalidData:
                            FileInfo file = new FileInfo(this._currentFilePath);
                            string str = "";
                            // An oversized existing file gets the size-limit message, with the
                            // limit shown in whole megabytes by integer division by 1048576. A
                            // limit of 104857600 bytes shows 100. Other invalid data gets the
                            // generic file error.
                            if (file.Exists && file.Length > this._api.LimitLength)
                            {
                                str = String.Format(Res.WEB_MSG_LimitLength, (this._api.LimitLength / 1048576L).ToString(), ToWebHelper.GetFileName(this._currentFilePath));
                            }
                            else
                            {
                                str = String.Format(Res.WEB_MSG_UploadErr_File, ToWebHelper.GetFileName(this._currentFilePath));
                            }
                            WidgetEventAgent.MessageBoxPopup(this, MessageType.Error, str, this.SiteName);
                            this._uploadState = UploadStates.Fail;
                            this.UpdateUploadInfo();
                            break;
                        case ToWebErrorCode.InvalidReturn:
                            // Reports that the file was sent but the server did not return a valid
                            // result, then counts it as failed.
                            string message = "결과값 오류입니다. \n\"" + ToWebHelper.GetFileName(this._currentFilePath) + "\" 는 전송을 완료 하였으나 \n웹서버에서 올바른 결과 값을 전달하지 않았습니다.";
                            WidgetEventAgent.MessageBoxPopup(this, MessageType.Error, message, this.SiteName);
                            this._uploadState = UploadStates.Fail;
                            this.UpdateUploadInfo();
                            break;
                    }
                    break;
                case ToWebAction.Cancel:
                    switch (e.ErrorCode)
                    {
                        case ToWebErrorCode.Success:
                            // Cancel leads to Stoped, whose 1 s timer later returns the tile to a
                            // logged-in or logged-out state.
                            this.State = StateMode.Stoped;
                            this.Clear();
                            break;
                    }
                    break;
                case ToWebAction.ShowMainPage:
                    switch (e.ErrorCode)
                    {
                        case ToWebErrorCode.Success:
                            break;
                    }
                    break;
                case ToWebAction.ViewResultPage:
                    switch (e.ErrorCode)
                    {
                        case ToWebErrorCode.Success:
                            // Opening the result page clears finished counters, but never during
                            // an active upload.
                            if (this.State != StateMode.Upload)
                            {
                                this.Clear();
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Progress callback from the API. The fields are written on the calling thread, and the
        /// display update is queued on the dispatcher. The int sizes are widened to long.
        /// </summary>
        private void UploadProgress(string filePath, int total, int current, bool bComplete)
        {
            this._currentFilePath = filePath;
            this._currentTotalSize = total;
            this._currentUploadSize = current;
            this._uploadState = UploadStates.Continue;
            DispatcherDelegate dispachDel = delegate()
            {
                this.UpdateUploadInfo();
            };
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, dispachDel);
        }

        /// <summary>
        /// On the UI thread. A finished or failed file is counted, removed from the waiting list by
        /// full path, and its size moved into the completed bytes; when WaitingCount reaches 0 the
        /// state becomes Complete. Progress is always recomputed. For example, total 400 bytes, 100
        /// done, 50 in flight and no copies gives 150/400, which is 37.5.
        /// </summary>
        private void UpdateUploadInfo()
        {
            if (_uploadState != UploadStates.Continue)
            {
                if (_uploadState == UploadStates.Complete)
                {
                    SuccessCount = SuccessCount + 1;
                }
                else if (_uploadState == UploadStates.Fail)
                {
                    FailCount = FailCount + 1;
                }
                // The loop keeps scanning after a match, so when two entries share a path the last
                // one is removed.
                ToWebFileObj remove = null;
                foreach (ToWebFileObj item in UploadWaitingFileList)
                {
                    if (item.FullPath == _currentFilePath)
                    {
                        remove = item;
                    }
                }
                if (remove != null)
                {
                    UploadWaitingFileList.Remove(remove);
                }
                _uploadCompleteSize += _currentTotalSize;
                _currentUploadSize = 0;
                WaitingCount = WaitingCount - 1;

                if (WaitingCount == 0)
                {
                    State = StateMode.Complete;
                }
            }

            this.Progress = (_totalUploadSize > 0) ? (double)(_uploadCompleteSize + _currentUploadSize + _copyCompleteSize + _copyCurrentSize) / (double)_totalUploadSize * 100 : 0;

        }

        /// <summary>
        /// Opens the login UI for the site and leaves the tile in Loging when a login is started.
        /// Flickr and Picasa ask for confirmation before browser authentication. The other sites
        /// show LoginPopup with the current ID and the remember flag from the registry. The login
        /// button stays disabled while the popup is open.
        /// </summary>
        public void Login_Popup()
        {
            State = StateMode.Loging;
            if (this.SiteType == WebApiType.Flickr)
            {
                if (!IsLoginPopup)
                {
                    this.ui_btnGeneralLogin.IsEnabled = false;
                    this.IsLoginPopup = true;
                    if (WidgetEventAgent.MessageBoxPopup(this, MessageType.Information, Res.WEB_MSG_Webpage_Open, Res.SET_SERVICE_AddUser, MessageBoxOption.OKCancle) == MessageBoxResult.OK)
                    {
                        Authenticate("");
                    }
                    else
                    {
                        State = StateMode.BeforeLogin;
                    }
                    IsLoginPopup = false;
                    this.ui_btnGeneralLogin.IsEnabled = true;
                }
            }
            else if (this.SiteType == WebApiType.Picasa)
            {
                if (!IsLoginPopup)
                {
                    this.ui_btnGeneralLogin.IsEnabled = false;
                    this.IsLoginPopup = true;
                    if (WidgetEventAgent.MessageBoxPopup(this, MessageType.Information, Res.WEB_MSG_Webpage_Open, Res.SET_SERVICE_AddUser, MessageBoxOption.OKCancle) == MessageBoxResult.OK)
                    {
                        Authenticate("");
                    }
                    else
                    {
                        State = StateMode.BeforeLogin;
                    }
                    IsLoginPopup = false;
                    this.ui_btnGeneralLogin.IsEnabled = true;
                }
            }
            else
            {
                if (!IsLoginPopup)
                {
                    this.ui_btnGeneralLogin.IsEnabled = false;

                    LoginInfo LOGIN_info = new LoginInfo();
                    LOGIN_info.sitetype = this.SiteType;
                    // IsLoginPopup takes the new LoginInfo's ispopupd value rather than true.
                    IsLoginPopup = LOGIN_info.ispopupd;

                    if (this.SiteType == WebApiType.Daum)
                    {
                        LoginPopup.Popup(this, ref LOGIN_info, ID, RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Daum), SiteType);
                    }
                    else if (this.SiteType == WebApiType.NaverBlog)
                    {
                        LoginPopup.Popup(this, ref LOGIN_info, ID, RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.NaverBlog), SiteType);
                    }
                    else if (this.SiteType == WebApiType.YouTube)
                    {
                        LoginPopup.Popup(this, ref LOGIN_info, ID, RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.YouTube), SiteType);
                    }
                    else if (this.SiteType == WebApiType.Kaixin)
                    {
                        LoginPopup.Popup(this, ref LOGIN_info, ID, RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Kaixin), SiteType);
                    }
                    else if (this.SiteType == WebApiType.RenRen)
                    {
                        LoginPopup.Popup(this, ref LOGIN_info, ID, RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.RenRen), SiteType);
                    }
                    else if (this.SiteType == WebApiType.Facebook)
                    {
                        LoginPopup.Popup(this, ref LOGIN_info, ID, RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Facebook), SiteType);
                    }
                    else if (this.SiteType == WebApiType.Myspace)
                    {
                        LoginPopup.Popup(this, ref LOGIN_info, ID, RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Myspace), SiteType);
                    }

                    // On acceptance the typed ID and save choice are stored before Authenticate,
                    // because the AfterLogin state later persists both. Either outcome hides the
                    // tile after 0.6 s.
                    if (!LOGIN_info.Cancle)
                    {
                        this.ID = LOGIN_info.id;
                        _CheckedASaveID = LOGIN_info.saveID;
                        this.Authenticate(LOGIN_info.passwd);
                        this.AnimateMouseLeave(0.6);
                    }
                    else
                    {
                        State = StateMode.BeforeLogin;
                        this.AnimateMouseLeave(0.6);
                    }

                    IsLoginPopup = false;
                    this.ui_btnGeneralLogin.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Login without a popup, used by the Enter key in the password box. The non-browser sites
        /// authenticate with the stored ID and an empty password string.
        /// </summary>
        public void Login()
        {
            State = StateMode.Loging;
            if (this.SiteType == WebApiType.Flickr)
            {
                if (WidgetEventAgent.MessageBoxPopup(this, MessageType.Information, Res.WEB_MSG_Webpage_Open, Res.SET_SERVICE_AddUser, MessageBoxOption.OKCancle) == MessageBoxResult.OK)
                {
                    Authenticate("");
                }
                else
                {
                    State = StateMode.BeforeLogin;
                }
            }
            else if (this.SiteType == WebApiType.Picasa)
            {
                if (WidgetEventAgent.MessageBoxPopup(this, MessageType.Information, Res.WEB_MSG_Webpage_Open, Res.SET_SERVICE_AddUser, MessageBoxOption.OKCancle) == MessageBoxResult.OK)
                {
                    Authenticate("");
                }
                else
                {
                    State = StateMode.BeforeLogin;
                }
            }
            else
            {
                Authenticate("");
            }
        }

        /// <summary>
        /// Starts the temp copy for each staged file not already in copy-wait. Each one reports
        /// through fileObject_CopyToLocalProgressEvent.
        /// </summary>
        private void CopyToTemp()
        {
            if (_copyWaitingFileList.Count > 0)
            {
                foreach (ToWebFileObj file in _copyWaitingFileList)
                {
                    if (!file.IsCopyWait)
                    {
                        file.CopyToLocalProgressEvent += new CopyToLocalProgressDelegate(fileObject_CopyToLocalProgressEvent);
                        file.BeginCopyToTemp();
                    }
                }
            }
        }

        /// <summary>
        /// When a copy finishes, the handler unsubscribes (delegate equality matches the instance
        /// added earlier) and takes the file off the copy list. A successful copy is handed to
        /// UploadCopyCompleteFile. A failed copy shows an alarm and is counted as a failed upload.
        /// Either way its bytes count as finished, so the progress numerator still reaches the
        /// total.
        /// </summary>
        void fileObject_CopyToLocalProgressEvent(object sender, CopyToLocalProgressArgs e)
        {
            ToWebFileObj file = sender as ToWebFileObj;
            if (file != null)
            {
                if (e.Complete)
                {
                    file.CopyToLocalProgressEvent -= new CopyToLocalProgressDelegate(fileObject_CopyToLocalProgressEvent);
                    if (_copyWaitingFileList.Contains(file))
                    {
                        _copyWaitingFileList.Remove(file);

                        if (e.IsSuccess == true)
                        {
                            this.UploadCopyCompleteFile(file);

                            this._copyCompleteSize += e.Total;
                            this._copyCurrentSize = 0;

                        }
                        else
                        {
                            WidgetEventAgent.MessageBoxPopup(this, Res.WEB_Alarm_ProtectedFile);
                            //failed file
                            this._copyCompleteSize += e.Total;
                            this._copyCurrentSize = 0;

                            this._uploadState = UploadStates.Fail;
                            this.UpdateUploadInfo();
                        }
                    }
                }
                else
                {
                    // While a copy is running, only the current copy bytes change. The progress
                    // recomputed below uses the same formula as UpdateUploadInfo.
                    _copyCurrentSize = e.Current;
                }
                Progress = (_totalUploadSize > 0) ? (double)(_uploadCompleteSize + _currentUploadSize + _copyCompleteSize + _copyCurrentSize) / (double)_totalUploadSize * 100 : 0;
            }
        }

        /// <summary>
        /// Unsupported files are ignored entirely. A supported file is always counted and its
        /// JobSize added to the total. It is queued for upload if ready, or staged for copying
        /// otherwise. A supported file with size 0 is counted but placed in neither list.
        /// </summary>
        private void AddToWaitingFileList(ToWebFileObj fileObject)
        {
            if (this.IsSupportFile(fileObject))
            {
                if (fileObject.FileSize > 0)
                {
                    if (fileObject.IsUploadReady)
                    {
                        UploadWaitingFileList.Add(fileObject);
                    }
                    else
                    {
                        CopyWaitingFileList.Add(fileObject);
                    }
                }
                _totalUploadSize += fileObject.JobSize;
                TotalCount++;
                WaitingCount++;
            }
        }

        /// <summary>
        /// A null list is accepted and does nothing.
        /// </summary>
        private void AddToWaitingFileList(ObservableCollection<ToWebFileObj> fileList)
        {
            if (fileList == null)
            {
                return;
            }

            foreach (ToWebFileObj fileObject in fileList)
            {
                AddToWaitingFileList(fileObject);
            }
        }

        /// <summary>
        /// Returns 0 for a missing file.
        /// </summary>
        private int GetFileSize(string filePath)
        {
            FileInfo info = new FileInfo(filePath);
            if (info.Exists)
            {
                return (int)info.Length;
            }
            return 0;
        }

        /// <summary>
        /// Both overloads keep only items the current API supports. Without an API they return an
        /// empty list.
        /// </summary>
        internal ObservableCollection<ToWebFileObj> GetValidFileList(List<ToWebFileObj> fileList)
        {
            ObservableCollection<ToWebFileObj> retList = new ObservableCollection<ToWebFileObj>();
            if (_api != null)
            {
                foreach (ToWebFileObj item in fileList)
                {
                    if (this.IsSupportFile(item))
                    {
                        retList.Add(item);
                    }
                }
            }

            return retList;
        }

        internal ObservableCollection<string> GetValidFileList(List<string> fileList)
        {
            ObservableCollection<string> retList = new ObservableCollection<string>();
            if (_api != null)
            {
                foreach (string item in fileList)
                {
                    if (this.IsSupportFile(item))
                    {
                        retList.Add(item);
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// For each site with a remembered ID, writes the save-ID choice, then the ID too when
        /// remembering and the stored value differs. Every such case sets bFlag even without a
        /// change, so CallRegistryChanged follows. Flickr and Picasa write nothing.
        /// </summary>
        private void SaveLoginInfo()
        {
            bool bFlag = false;
            switch (this.SiteType)
            {
                case WebApiType.Daum:
                    RegistryManager.SetToWebRememberID(RegistryManager.SettingToWebType.Daum, this._CheckedASaveID);
                    bFlag = true;
                    if ((RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.Daum) != ID) && (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Daum)))
                    {
                        RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.Daum, this.ID);
                        bFlag = true;
                    }
                    break;
                case WebApiType.NaverBlog:
                    RegistryManager.SetToWebRememberID(RegistryManager.SettingToWebType.NaverBlog, this._CheckedASaveID);
                    bFlag = true;
                    if ((RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.NaverBlog) != ID) && (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.NaverBlog)))
                    {
                        RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.NaverBlog, this.ID);
                        bFlag = true;
                    }
                    break;
                case WebApiType.Myspace:
                    RegistryManager.SetToWebRememberID(RegistryManager.SettingToWebType.Myspace, this._CheckedASaveID);
                    bFlag = true;
                    if ((RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.Myspace) != ID) && (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Myspace)))
                    {
                        RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.Myspace, this.ID);
                        bFlag = true;
                    }
                    break;
                case WebApiType.YouTube:
                    RegistryManager.SetToWebRememberID(RegistryManager.SettingToWebType.YouTube, this._CheckedASaveID);
                    bFlag = true;
                    if ((RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.YouTube) != ID) && (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.YouTube)))
                    {
                        RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.YouTube, this.ID);
                        bFlag = true;
                    }
                    break;
                case WebApiType.Kaixin:
                    RegistryManager.SetToWebRememberID(RegistryManager.SettingToWebType.Kaixin, this._CheckedASaveID);
                    bFlag = true;
                    if ((RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.Kaixin) != ID) && (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Kaixin)))
                    {
                        RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.Kaixin, this.ID);
                        bFlag = true;
                    }
                    break;
                case WebApiType.RenRen:
                    RegistryManager.SetToWebRememberID(RegistryManager.SettingToWebType.RenRen, this._CheckedASaveID);
                    bFlag = true;
                    if ((RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.RenRen) != ID) && (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.RenRen)))
                    {
                        RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.RenRen, this.ID);
                        bFlag = true;
                    }
                    break;
                case WebApiType.Facebook:
                    RegistryManager.SetToWebRememberID(RegistryManager.SettingToWebType.Facebook, this._CheckedASaveID);
                    bFlag = true;
                    if ((RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.Facebook) != ID) && (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Facebook)))
                    {
                        RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.Facebook, this.ID);
                        bFlag = true;
                    }
                    break;
            }

            if (bFlag)
            {
                RegistryManager.CallRegistryChanged();
            }
        }

        /// <summary>
        /// Loads the remembered ID only when that site's remember flag is set. Otherwise ID keeps
        /// its current value.
        /// </summary>
        public void LoadLoginInfo()
        {
            switch (this.SiteType)
            {
                case WebApiType.Daum:
                    if (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Daum))
                    {
                        ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.Daum);
                    }
                    break;
                case WebApiType.NaverBlog:
                    if (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.NaverBlog))
                    {
                        ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.NaverBlog);
                    }
                    break;
                case WebApiType.YouTube:
                    if (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.YouTube))
                    {
                        ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.YouTube);
                    }
                    break;
                case WebApiType.Facebook:
                    if (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Facebook))
                    {
                        ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.Facebook);
                    }
                    break;
                case WebApiType.Kaixin:
                    if (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Kaixin))
                    {
                        ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.Kaixin);
                    }
                    break;
                case WebApiType.RenRen:
                    if (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.RenRen))
                    {
                        ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.RenRen);
                    }
                    break;
                case WebApiType.Myspace:
                    if (RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.Myspace))
                    {
                        ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.Myspace);
                    }
                    break;
            }
        }

        /// <summary>
        /// Posts Login onto the dispatcher and returns null at once, without waiting for it to run.
        /// </summary>
        private object ThreadLogin()
        {
            DispatcherDelegate dispachDel = delegate()
            {
                this.Login();
            };

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, dispachDel);

            return null;
        }
        #endregion

        #region static
        /// <summary>
        /// Rijndael-encrypts the text with the class key and IV and returns Base64. Empty input is
        /// returned unchanged. The result is read only after the finally block: closing the writer
        /// flushes the final padded block through the CryptoStream, and MemoryStream.ToArray still
        /// works on a closed stream.
        /// </summary>
        public static string EncryptString(string inputText)
        {
            if (inputText == string.Empty)
            {
                return inputText;
            }

            MemoryStream memoryStream = null;
            CryptoStream cryptoStream = null;
            StreamWriter streamWriter = null;
            RijndaelManaged rijndaelManaged = null;

            try
            {
                rijndaelManaged = new RijndaelManaged();
                rijndaelManaged.Key = UTF8Encoding.ASCII.GetBytes(_rgbKey);		// set rijndaelManaged's Key 
                rijndaelManaged.IV = UTF8Encoding.ASCII.GetBytes(_rgbIV);		// set rijndaelManaged's IV
                ICryptoTransform rijndaelEncryptor = rijndaelManaged.CreateEncryptor(rijndaelManaged.Key, rijndaelManaged.IV);

                memoryStream = new MemoryStream();
                cryptoStream = new CryptoStream(memoryStream, rijndaelEncryptor, CryptoStreamMode.Write);
                streamWriter = new StreamWriter(cryptoStream);

                streamWriter.Write(inputText);
            }
            finally
            {
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }
                if (cryptoStream != null)
                {
                    cryptoStream.Close();
                }
                if (memoryStream != null)
                {
                    memoryStream.Close();
                }
                if (rijndaelManaged != null)
                {
                    rijndaelManaged.Clear();
                }
            }

            return Convert.ToBase64String(memoryStream.ToArray());
        }


        /// <summary>
        /// Reverse of EncryptString: decodes Base64, then decrypts with the same key and IV. Empty
        /// input is returned unchanged. Convert.FromBase64String throws FormatException on
        /// malformed input, and a wrong key or damaged data makes the decrypt step throw; neither
        /// is caught here.
        /// </summary>
        public static string DecryptString(string inputText)
        {
            if (inputText == string.Empty)
            {
                return inputText;
            }

            MemoryStream memoryStream = null;
            CryptoStream cryptoStream = null;
            StreamReader streamReader = null;
            RijndaelManaged rijndaelManaged = null;

            string plainText = null;

            try
            {
                rijndaelManaged = new RijndaelManaged();
                rijndaelManaged.Key = UTF8Encoding.ASCII.GetBytes(_rgbKey);		// set rijndaelManaged's Key
                rijndaelManaged.IV = UTF8Encoding.ASCII.GetBytes(_rgbIV);			// set rijndaelManaged's IV
                ICryptoTransform rijndaelDecryptor = rijndaelManaged.CreateDecryptor(rijndaelManaged.Key, rijndaelManaged.IV);

                memoryStream = new MemoryStream(Convert.FromBase64String(inputText));
                cryptoStream = new CryptoStream(memoryStream, rijndaelDecryptor, CryptoStreamMode.Read);
                streamReader = new StreamReader(cryptoStream);

                plainText = streamReader.ReadToEnd();	// read decrypted data!
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
                if (cryptoStream != null)
                {
                    cryptoStream.Close();
                }
                if (memoryStream != null)
                {
                    memoryStream.Close();
                }
                if (rijndaelManaged != null)
                {
                    rijndaelManaged.Clear();
                }
            }

            return plainText;
        }
        #endregion

        #endregion

        #region exported function

        /// <summary>
        /// Resets counters, both queues, all byte sums and the current file, so the next batch
        /// starts from zero. It does not change State.
        /// </summary>
        public void Clear()
        {
            this.Progress = 0;
            this._uploadWaitingFileList.Clear();
            this._copyWaitingFileList.Clear();
            this.TotalCount = 0;
            this.SuccessCount = 0;
            this.FailCount = 0;
            this.WaitingCount = 0;
            this._totalUploadSize = 0;
            this._uploadCompleteSize = 0;
            this._currentTotalSize = 0;
            this._currentUploadSize = 0;
            this._copyCompleteSize = 0;
            this._copyCurrentSize = 0;
            this._currentFilePath = "";
            this._uploadState = UploadStates.Continue;
        }
        /// <summary>
        /// False whenever no API is set; otherwise the API decides.
        /// </summary>
        public bool IsSupportFile(ToWebFileObj fileObject)
        {
            return (_api != null) && _api.IsSupportFile(fileObject);
        }

        public bool IsSupportFile(string filePath)
        {
            return (_api != null) && _api.IsSupportFile(filePath);
        }

        /// <summary>
        /// Filters dropped files to the supported ones. If none remain it shows the no-file
        /// message; otherwise it passes them to Upload.
        /// </summary>
        public void DoDrop(List<ToWebFileObj> fileList)
        {
            ObservableCollection<ToWebFileObj> SupListFiles = GetValidFileList(fileList);

            if (SupListFiles == null || SupListFiles.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.WEB_MSG_NoFile, SiteName);
                return;
            }

            this.Upload(SupListFiles);
        }

        /// <summary>
        /// Handles a device going away. The API is told first. Queued uploads from that device,
        /// except the file in flight, and staged copies from it are removed and counted as
        /// failures. Their bytes are added to the completed sums so progress can still finish. If
        /// an upload is running and nothing waits any more, the tile stops.
        /// </summary>
        public void RemoveDeviceFile(int deviceConnectionID)
        {
            if (WaitingCount == 0)
            {
                return;
            }
            _api.RemoveDeviceFile(deviceConnectionID);
            int iCount = _uploadWaitingFileList.Count;
            ToWebFileObj file = null;
            for (int index = 0; index < iCount; index++)
            {
                file = _uploadWaitingFileList[index];
                if (file.DeviceConnectionID == deviceConnectionID && _currentFilePath != file.FullPath)
                {
                    // RemoveAt shifts later items down, so index and iCount step back to revisit
                    // the same slot. With 3 items and slot 0 removed, the next pass looks at slot
                    // 0 again out of 2.
                    this._uploadWaitingFileList.RemoveAt(index);
                    index--;
                    iCount--;
                    this.WaitingCount = this.WaitingCount - 1;
                    this.FailCount = this.FailCount + 1;
                    this._uploadCompleteSize += file.FileSize;
                }
            }
            iCount = _copyWaitingFileList.Count;
            file = null;
            for (int index = 0; index < iCount; index++)
            {
                file = _copyWaitingFileList[index];
                if (file.DeviceConnectionID == deviceConnectionID)
                {
                    this._copyWaitingFileList.RemoveAt(index);
                    index--;
                    iCount--;
                    this._uploadCompleteSize += file.FileSize;
                    this._copyCompleteSize += file.FileSize;
                    this._copyCurrentSize = 0;
                    this.WaitingCount = this.WaitingCount - 1;
                    this.FailCount = this.FailCount + 1;
                    file.CancelCopyToTemp();
                }
            }
            if (IsUploading && WaitingCount <= 0)
            {
                State = StateMode.Stoped;
            }
        }

        /// <summary>
        /// True if any queued upload or staged copy came from the device. A WaitingCount of 0 skips
        /// the scan.
        /// </summary>
        public bool HasDeviceFile(int deviceConnectionID)
        {
            if (WaitingCount == 0)
            {
                return false;
            }

            int iCount = _uploadWaitingFileList.Count;
            ToWebFileObj file = null;
            for (int index = 0; index < iCount; index++)
            {
                file = _uploadWaitingFileList[index];
                if (file.DeviceConnectionID == deviceConnectionID)
                {
                    return true;
                }
            }
            iCount = _copyWaitingFileList.Count;
            file = null;
            for (int index = 0; index < iCount; index++)
            {
                file = _copyWaitingFileList[index];
                if (file.DeviceConnectionID == deviceConnectionID)
                {
                    return true;
                }
            }
            return false;
        }
        #region exported function(general callee)

        public void ShowMainPage()
        {
            if (_api != null)
            {
                _api.ShowMainPage();
            }
        }

        /// <summary>
        /// Asks for confirmation before opening the sign-up flow through the API.
        /// </summary>
        public void Join()
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, MessageType.Question, SiteName + " User", Res.WEB_MSG_RequireAccount, MessageBoxOption.OKCancle, Res.WEB_Register);
            if (result == MessageBoxResult.OK)
            {
                if (_api != null)
                {
                    _api.Join();
                }
            }
        }

        /// <summary>
        /// Disables the login button and then starts authentication with the stored ID. The Login
        /// result in Api_ResultProcess re-enables it.
        /// </summary>
        public void Authenticate(string Password)
        {
            if (_api != null)
            {
                StartLoginAnimation();
                _api.Authenticate(ID, Password);
            }
        }

        /// <summary>
        /// Saves login info and logs out through the API, then clears the tile and shows the
        /// logged-out icon on the Tag image. The Logout result may clear it again.
        /// </summary>
        public void Logout()
        {
            if (this.IsLogin && _api != null)
            {
                SaveLoginInfo();
                _api.Logout();
                this.State = StateMode.BeforeLogin;
                this.Clear();

                Image imgLogo = this.Tag as Image;
                if (imgLogo != null)
                {
                    imgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/Images/ToWeb/imgStatusLogOut.png"));
                }
            }
        }

        /// <summary>
        /// Re-sends the whole waiting list, used for the network retry and by the reconnect timer.
        /// It acts only in BeforeLogin or Upload, and from BeforeLogin it first resets Progress and
        /// switches to Upload.
        /// </summary>
        public void ReUpload()
        {


            if (_api != null)
            {

                if (this.State == StateMode.BeforeLogin || this.State == StateMode.Upload)
                {
                    if (this.State != StateMode.Upload)
                    {
                        this.Progress = 0;
                        this.State = StateMode.Upload;
                    }
                    this._currentUploadSize = 0;
                    this._api.Upload(this.UploadWaitingFileList);
                }
            }
        }

        /// <summary>
        /// Entry point for every batch. It may open the login popup and the metadata popup. It
        /// fills empty titles and descriptions from the file name, queues the files, and starts the
        /// API upload only when logged in or already uploading. An empty list re-sends everything
        /// queued, which is how queued files go out after login. Staged copies start right after
        /// the API call.
        /// </summary>
        public void Upload(ObservableCollection<ToWebFileObj> fileList)
        {
            OBRARENLogger.Log("Upload Function Start");
            this._retryCount = 0;


            if (_api != null)
            {

                if (this.State == StateMode.BeforeLogin)
                {
                    this.Login_Popup();
                }

                if (RegistryManager.IsToWebInputUse(this.ToWebSiteType))
                {
                    DataEnteringPopup.Popup(this, ref fileList, this.SiteType);
                }

                // The metadata popup signals cancel through the first item's CANCLE flag, which
                // ends the call before anything is queued.
                if (fileList != null && fileList.Count > 0 && fileList[0].CANCLE)
                {
                    return;
                }

                string Combination = "";

                // 전송 할 파일 정보
                foreach (ToWebFileObj P_info in fileList)
                {
                    Combination = ToWebHelper.GetFileTitle(P_info.FullPath);

                    if (P_info.Title == "")
                    {
                        P_info.Title = Combination;
                    }
                    if (P_info.Desc == "")
                    {
                        P_info.Desc = Combination;
                    }
                }

                // A new batch after a finished one clears the old counters first, so progress and
                // counts start again at zero.
                if (this.State == StateMode.Complete)
                {
                    Clear();
                    this.State = StateMode.Upload;
                }

                // Files are queued in BeforeLogin as well, so they wait for a later login. Loging,
                // Complete (already switched above) and Stoped do not take part in this test.
                if (this.State == StateMode.BeforeLogin || this.State == StateMode.AfterLogin || this.State == StateMode.Upload)
                {
                    this.AddToWaitingFileList(fileList);
                }
                if (this.State == StateMode.AfterLogin || this.State == StateMode.Upload)
                {
                    if (this.State != StateMode.Upload)
                    {
                        this.Progress = 0;
                        this.State = StateMode.Upload;
                    }
                    OBRARENLogger.Log("Api Call");
                    if (fileList == null || fileList.Count == 0)
                    {
                        this._api.Upload(this.UploadWaitingFileList);
                    }
                    else
                    {
                        this._api.Upload(fileList);
                    }
                    this.CopyToTemp();
                }

                TowebSiteItemVisible();
                TowebBorderVisibleEvent();
            }
            OBRARENLogger.Log("Upload Function End");
        }

        /// <summary>
        /// Called once a staged copy succeeds. If the copy is supported, ready and non-empty it
        /// joins the waiting list. It is sent on its own when logged in or uploading.
        /// </summary>
        private void UploadCopyCompleteFile(ToWebFileObj fileObject)
        {
            if (_api != null)
            {
                if (this.IsSupportFile(fileObject))
                {
                    if (fileObject.IsUploadReady && fileObject.FileSize > 0)
                    {
                        UploadWaitingFileList.Add(fileObject);
                    }
                }
                if (this.State == StateMode.AfterLogin || this.State == StateMode.Upload)
                {
                    ObservableCollection<ToWebFileObj> uploadFileList = new ObservableCollection<ToWebFileObj>();
                    uploadFileList.Add(fileObject);
                    this._api.Upload(uploadFileList);
                }
            }
        }

        /// <summary>
        /// Asks the API to cancel and aborts every staged copy. The state change comes later from
        /// the Cancel result in Api_ResultProcess.
        /// </summary>
        public void Cancel()
        {
            if (_api != null)
            {
                _api.Cancel();
            }

            foreach (ToWebFileObj file in _copyWaitingFileList)
            {
                file.CancelCopyToTemp();
            }
            this._reconnectTimer.Stop();
        }

        public void ViewUploadedPage()
        {
            if (_api != null)
            {
                _api.ViewUploadedPage();
            }
        }

        #endregion

        #endregion

        #region private function

        private void StartLoginAnimation()
        {
            this.ui_btnGeneralLogin.IsEnabled = false;
        }

        private void EndLoginAnimation()
        {
            this.ui_btnGeneralLogin.IsEnabled = true;
        }

        /// <summary>
        /// Tells the main popup to show its alert message before turning on the transfer effect.
        /// </summary>
        private void StartUploadCompleteAnimation()
        {
            WidgetEventArgs eventargs = new WidgetEventArgs();
            eventargs.Destination = WidgetEventDestination.MainPopup;
            eventargs.EventName = WidgetEventName.PopupAlertMessageShow;
            WidgetEventAgent.CallEvent(this, eventargs);

            TransferAvailableEffectOn();
        }

        private void EndUploadCompleteAnimation()
        {
            TransferAvailableEffectOff();
        }
        #endregion

        #region UI control event Call Back


        private void Btn_GenerlaJoinClick(object sender, RoutedEventArgs e)
        {
            this.Join();
        }

        private void BtnSiteLogin_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            Login_Popup();
            e.Handled = true;
        }

        private void BtnSiteLogout_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Logout();
            this.AnimateMouseLeave(0.6);
        }

        /// <summary>
        /// The button named ui_btnGeneralStop_Stop5 only hides the tile. Every other stop button
        /// asks Yes/No and cancels on Yes.
        /// </summary>
        private void BtnStop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            btnImgHandler BtnStop = sender as btnImgHandler;
            if (BtnStop == null)
            {
                return;
            }
            else if (BtnStop.Name.Equals("ui_btnGeneralStop_Stop5"))
            {
                this.AnimateMouseLeave();
            }
            else
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, MessageType.Question, msg, SiteName, MessageBoxOption.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    this.Cancel();
                }
            }
        }

        private void Tbx_IDGotFocus(object sender, RoutedEventArgs e)
        {


        }
        private void Tbx_Focesud(object sender, RoutedEventArgs e)
        {

            TextFocused = true;
        }

        private void Tbx_LostFocesud(object sender, RoutedEventArgs e)
        {

            TextFocused = false;
        }

        private void Tbx_IDLostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void ui_tbxPasswordGuide_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Hides the password placeholder text once the box already holds a password.
        /// </summary>
        void Pbx_GotFocus(object sender, RoutedEventArgs e)
        {
            string tag = (sender as PasswordBox).Tag.ToString();
            if ((sender as PasswordBox).Password.Length > 0)
            {
                Style style = (sender as PasswordBox).Style;
                SetterBaseCollection setterCollection = style.Setters;
                (this.FindName("ui_txbPassword") as TextBlock).Visibility = Visibility.Hidden;
            }
        }

        private void Pbx_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void PbxGeneralPasswordKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Login();
            }
        }

        /// <summary>
        /// Only a single press arms the click emulation, so double clicks never trigger it.
        /// </summary>
        private void TbkStatusLeftMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed && e.ClickCount == 1)
            {
                if (!bMouseClick)
                {
                    bMouseClick = true;
                }
            }
        }

        /// <summary>
        /// Clears the whole waiting queue after a Yes to the stop prompt.
        /// </summary>
        private void BtnWaitCancel_Click(object sender, RoutedEventArgs e)
        {
            string msg = string.Format(Res.WEB_MSG_StopUploading,"");
            if (WidgetEventAgent.MessageBoxPopup(this, MessageType.Question, msg, SiteName, MessageBoxOption.YesNo) == MessageBoxResult.Yes)
            {
                this.Clear();
            }
        }

        /// <summary>
        /// The cancel button and background for the waiting panel appear only while files are
        /// queued, the pointer is over the panel, and the tile is logged out.
        /// </summary>
        private void BtnWaitingPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.UploadWaitingFileList.Count + this.CopyWaitingFileList.Count > 0 && this.ui_spnWaitingPanel.IsMouseOver && this.State == StateMode.BeforeLogin)
            {
                this.ui_btnWaitCancel.Visibility = Visibility.Visible;
                this.ui_imgPanelBg.Visibility = Visibility.Visible;
            }
        }

        private void BtnWaitingPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!this.ui_spnWaitingPanel.IsMouseOver)
            {
                this.ui_btnWaitCancel.Visibility = Visibility.Collapsed;
                this.ui_imgPanelBg.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region effect
        internal void TransferAvailableEffectOn()
        {
        }

        internal void TransferAvailableEffectOff()
        {
        }
        #endregion


        #region UI Control Event Function

        /// <summary>
        /// Drop feedback runs only when the advisor reports the dragged data as droppable.
        /// </summary>
        public void OnGrdGeneralDragEnter(object sender, DragEventArgs e)
        {
            if (_dropTargetAdvisor.EnableDrop)
            {
                this.TransferAvailableEffectOn();
            }
        }

        public void OnGeneralDragLeave(object sender, DragEventArgs e)
        {
            this.TransferAvailableEffectOff();
        }

        /// <summary>
        /// Removes the drop feedback before decoding the drop, whatever the data holds.
        /// </summary>
        public void OnGeneralDrop(object sender, DragEventArgs e)
        {
            this.TransferAvailableEffectOff();
            DropComplete(e);
        }

        public void OnGeneralDragOver(object sender, DragEventArgs e)
        {
            if (_dropTargetAdvisor.EnableDrop)
            {
                this.TransferAvailableEffectOn();
            }
        }

        private void GrdGeneralDrop(object sender, DragEventArgs e)
        {

        }

        #endregion

        #region timer callback

        /// <summary>
        /// Runs on a timer thread. It marks the tile as already hiding, so calls to the
        /// parameterless AnimateMouseLeave return early until AnimateMouseEnter resets the flag.
        /// </summary>
        private void OnLoginCompleteTimerCallback(object sender, ElapsedEventArgs e)
        {
            this._loginCompleteTimer.Stop();
            this.IsAnimateMouseLeave = true;
            this.IsAnimateMouseEnter = false;
        }

        /// <summary>
        /// Re-sends queued files when any remain; with nothing waiting it does nothing.
        /// </summary>
        private void AutoUpload()
        {
            if (WaitingCount > 0)
            {
                Upload(new ObservableCollection<ToWebFileObj>());
            }
        }

        /// <summary>
        /// One-shot: the timer is stopped before the reset is posted to the UI thread. If the last
        /// file result was Complete, the uploaded page is opened from this timer thread.
        /// </summary>
        private void OnCompleteTimerCallback(object sender, ElapsedEventArgs e)
        {
            this._completeTimer.Stop();

            DispatcherDelegate dispachDel = delegate()
            {
                this.CompleteTimer();
            };
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, dispachDel);

            if (this._uploadState == UploadStates.Complete)
            {
                this.ViewUploadedPage();
            }
        }

        /// <summary>
        /// Ends a batch: clears counters and returns to AfterLogin, or to BeforeLogin when the
        /// state is BeforeLogin, since IsLogin is false only there. The tile is hidden if the
        /// pointer is not over it.
        /// </summary>
        private void CompleteTimer()
        {
            EndUploadCompleteAnimation();
            Clear();
            if (IsLogin)
            {
                State = StateMode.AfterLogin;
            }
            else
            {
                State = StateMode.BeforeLogin;
            }
            if (!IsMouseOver)
            {
                AnimateMouseLeave();
            }
        }

        /// <summary>
        /// One-shot: stops itself and posts ReUpload to the dispatcher.
        /// </summary>
        private void OnReconnectTimerCallback(object sender, ElapsedEventArgs e)
        {
            this._reconnectTimer.Stop();

            DispatcherDelegate dispachDel = delegate()
            {
                this.ReUpload();
            };
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, dispachDel);
        }
        #endregion

        #region drag and drop

        /// <summary>
        /// Decodes the drop data and passes any files to DoDrop; an empty result is ignored
        /// silently.
        /// </summary>
        private void DropComplete(DragEventArgs e)
        {
            List<ToWebFileObj> fileList = GetFileList(e.Data);
            if (fileList != null && fileList.Count > 0)
            {
                this.DoDrop(fileList);
            }
        }

        /// <summary>
        /// Turns drag data into file objects according to the format chosen by GetFormatString. The
        /// advisor's own format and the ImageViewer format carry IFileSystemObject_ lists. FileDrop
        /// and the string[] format carry paths. The manager formats carry DataRow or DataRowView
        /// items with a FilePath column, and UnicodeText carries one string. Each foreach casts its
        /// elements, so an element of another type throws InvalidCastException.
        /// </summary>
        internal List<ToWebFileObj> GetFileList(IDataObject obj)
        {
            List<ToWebFileObj> fileList = new List<ToWebFileObj>();
            string format = GetFormatString(obj);


            // No recognised format, or data that is not DraggedData, gives an empty list.
            if (string.IsNullOrEmpty(format))
            {
                return fileList;
            }

            DraggedData draggedData = obj.GetData(format) as DraggedData;
            if (draggedData == null)
            {
                return fileList;
            }

            IList items;
            // This test is separate from the else-if chain below, so the matching branch there may
            // also run for the same format.
            if (this._dropTargetAdvisor.SupportedFormat == format)
            {
                if (draggedData.Data is IList)
                {
                    items = (IList)draggedData.Data;
                    foreach (IFileSystemObject_ item in items)
                    {
                        fileList.Add(new ToWebFileObj(item));
                    }
                }
            }

            if (DataFormats.FileDrop == format)
            {
                if (draggedData.Data is string[])
                {
                    string[] files = (string[])draggedData.Data;
                    foreach (string item in files)
                    {
                        fileList.Add(new ToWebFileObj(item));
                    }
                }
            }
            else if ("VideoManager" == format || "PhotoManager" == format)
            {
                if (draggedData.Data is IList)
                {
                    items = (IList)draggedData.Data;
                    foreach (DataRow item in items)
                    {
                        fileList.Add(new ToWebFileObj(item["FilePath"].ToString()));
                    }
                }
            }
            else if ("VideoPlayer" == format)
            {
                if (draggedData.Data is IList)
                {
                    items = (IList)draggedData.Data;
                    foreach (DataRowView item in items)
                    {
                        fileList.Add(new ToWebFileObj(item["FilePath"].ToString()));
                    }
                }
            }
            else if (DataFormats.GetDataFormat("string[]").Name == format)
            {
                if (draggedData.Data is string[])
                {
                    string[] files = (string[])draggedData.Data;
                    foreach (string item in files)
                    {
                        fileList.Add(new ToWebFileObj(item));
                    }
                }
            }
            else if ("ImageViewer" == format)
            {
                if (draggedData.Data is IList)
                {
                    items = (IList)draggedData.Data;
                    foreach (IFileSystemObject_ item in items)
                    {
                        fileList.Add(new ToWebFileObj(item));
                    }
                }
            }
            else if ("UnicodeText" == format)
            {
                string url = draggedData.Data as string;
                fileList.Add(new ToWebFileObj(url));
            }

            return fileList;
        }

        /// <summary>
        /// The advisor's SupportedFormat wins. After it, the first FormatList entry present in the
        /// data is chosen, and null means nothing matched.
        /// </summary>
        private string GetFormatString(IDataObject obj)
        {
            if (obj.GetDataPresent(this._dropTargetAdvisor.SupportedFormat))
            {
                return this._dropTargetAdvisor.SupportedFormat;
            }

            if (this._dropTargetAdvisor.FormatList != null)
            {
                foreach (string item in this._dropTargetAdvisor.FormatList)
                {
                    if (obj.GetDataPresent(item))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uploads paths handed over by other parts of the program. It hides the web popup first,
        /// then drops the wrapped paths the same way as a drag.
        /// </summary>
        public void ContentsToWebFile(string[] ifileList)
        {
            List<ToWebFileObj> fileList = new List<ToWebFileObj>();
            foreach (string item in ifileList)
            {
                fileList.Add(new ToWebFileObj(item));
            }

            WidgetEventArgs eventargs = new WidgetEventArgs();
            eventargs.Destination = WidgetEventDestination.MainPopup;
            eventargs.EventName = WidgetEventName.ToWebPopupHide;
            WidgetEventAgent.CallEvent(this, eventargs);

            if (fileList != null && fileList.Count > 0)
            {
                this.DoDrop(fileList);
            }
        }

        /// <summary>
        /// Opens the uploaded page and then posts CompleteTimer, which resets the tile at once
        /// without waiting for the complete timer.
        /// </summary>
        private void ui_btnCompletelink_Click(object sender, RoutedEventArgs e)
        {
            this.ViewUploadedPage();
            DispatcherDelegate dispachDel = delegate()
            {
                this.CompleteTimer();
            };
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, dispachDel);
        }

        public Image GetImageLogo()
        {
            return this.ui_imgLogo;
        }

        /// <summary>
        /// Completion handler of the show storyboard: it leaves the content interactive and fully
        /// opaque, and clears the entering flag.
        /// </summary>
        private void Storyboard_EnterCompleted(object sender, EventArgs e)
        {
            this.ui_grdContent.Visibility = Visibility.Visible;
            this.ui_grdContent.IsHitTestVisible = true;
            this.IsAnimateMouseEnter = false;
            this.ui_grdGeneral.Opacity = 1;
        }

        /// <summary>
        /// Completion handler of the hide storyboard. Unless a login popup is open, it sets opacity
        /// to 0, collapses the content and raises CompletedLeaveAnimationEvent for listeners.
        /// </summary>
        private void Storyboard_LeaveCompleted(object sender, EventArgs e)
        {
            if (IsLoginPopup) return;

            this.IsAnimateMouseLeave = false;
            this.ui_grdGeneral.Opacity = 0;

            this.ui_grdContent.Visibility = Visibility.Collapsed;
            this.ui_grdContent.IsHitTestVisible = false;
            if (this.CompletedLeaveAnimationEvent != null)
            {
                this.CompletedLeaveAnimationEvent();
            }

        }
        #endregion
  }
}
