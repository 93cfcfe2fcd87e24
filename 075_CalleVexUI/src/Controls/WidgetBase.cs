using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common.Util;
using CalleVex.UI.Dialogs;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// 위젯의 가장 최상류 베이스 클래스
    /// 장치를 인식하여 특정 작업을 수행하는 위젯이 있는 경우는 DeviceWidgetBase를 참조할것
    /// </summary>
    public class WidgetBase
    {
        #region Private Member

        /// <summary>
        /// Assigned only through MainSubFrame, whose setter wires the close, pre-close, loaded and
        /// maximize handlers; OnSubFrameClose unhooks them again.
        /// </summary>
        private SubFrame _mainSubFrame;
        /// <summary>
        /// Holds a startup message set before any frame exists; it is handed to the frame once one
        /// is assigned, then cleared.
        /// </summary>
        private WidgetEventArgs _tempStartupMessage;

        #endregion

        #region Public Properety

        /// <summary>
        /// 공용 위젯 스플래쉬 설정시 위젯이 로드되는 동안 스플래쉬윈도위가 나타나게 된다.
        /// </summary>
        public static IWidgetSplash WidgetSplash { get; set; }

        /// <summary>
        /// 위젯우선로드 설정
        /// </summary>
        public static IWidgetPriorityLoad WidgetPriorityLoad { get; set; }

        /// <summary>
        /// 해상도에 따른 툴의 불러오기 사이즈를 설정
        /// </summary>
        public double StartUpWidth { get; set; }
        public double StartUpHeight { get; set; }

        /// <summary>
        /// Defaults: no priority loading, the splash is shown, and the splash is shown before the
        /// frame loads.
        /// </summary>
        public WidgetBase()
        {
            IsPriorityLoadWidget = false;
            IsPriorityLoadMode = false;
            ShowSplashWindow = true;
            FrameLoadFirst = false;
        }

        /// <summary>
        /// Shared by every widget, so a change made for one applies to all of them.
        /// </summary>
        static WidgetBase()
        {
            IsWindow = false;
        }

        #endregion


        /// <summary>
        /// 대표 이미지 경로
        /// </summary>
        public string WidgetIconUri { get; set; }

        /// <summary>
        ///  윈도우로 나타나는 PopupWidget에 대한 설정
        /// </summary>
        public static bool IsWindow { get; set; }

        /// <summary>
        /// Window형태타입에 상단 이미지 경로
        /// </summary>
        public string WidgetTopIconUri { get; set; }

        /// <summary>
        /// SubFrame으로 만들어진 Inner Frame
        /// </summary>
        public virtual SubFrame MainSubFrame
        {
            get
            {
                return _mainSubFrame;
            }
            set
            {
                _mainSubFrame = value;

                // Assigning null only clears the field; handlers on a frame assigned earlier stay
                // attached.
                if (value != null)
                {
                    _mainSubFrame.IsRootFrame = true;
                    _mainSubFrame.SubFrameClose += OnSubFrameClose;
                    _mainSubFrame.SubFramePreClose += OnSubFramePreClose;
                    _mainSubFrame.FrameLoaded += OnSubFrameFrameLoaded;
                    _mainSubFrame.SubFrameMaximize += OnSubFrameMaximize;

                    // Delivers a message buffered before the frame existed, so it is not lost;
                    // clearing it keeps StartupMessage reading from one place.
                    if (_tempStartupMessage != null)
                    {
                        _mainSubFrame.StartupMessage = _tempStartupMessage;
                        _tempStartupMessage = null;
                    }
                }
            }
        }

        /// <summary>
        /// Agent를 통해 Widget에 전달된 파라미터
        /// </summary>
        public WidgetEventArgs StartupMessage
        {
            get
            {
                // The frame, when present, owns the message; otherwise the buffered copy is
                // returned.
                if (_mainSubFrame != null)
                    return _mainSubFrame.StartupMessage;

                return _tempStartupMessage;
            }
            set
            {
                // Before a frame is assigned the value is buffered, and the MainSubFrame setter
                // passes it on later.
                if (_mainSubFrame != null)
                    _mainSubFrame.StartupMessage = value;
                else
                    _tempStartupMessage = value;
            }
        }

        #region Widget delegate define

        /// <summary>
        /// 위젯닫힘 델리게이터
        /// </summary>
        public delegate void WidgetCloseHanlder(object obj, EventArgs args);

        /// <summary>
        /// 위젯 닫힘을 연결합니다.
        /// </summary>
        public event WidgetCloseHanlder WidgetClose;

        /// <summary>
        /// 위젯띄우기 델리게이터
        /// </summary>
        /// <param name="widgetobj"></param>
        /// <param name="widgetNamespace"></param>
        public static void CallWidgetPopupEvent(object widgetobj, string widgetNamespace)
        {
            // With no subscriber the call does nothing and no event args are built.
            if (WidgetPopup != null)
            {
                WidgetPopupEventArgs args = new WidgetPopupEventArgs();
                args.WidgetNamespace = widgetNamespace;
                WidgetPopup(widgetobj, args);
            }
        }

        /// <summary>
        /// 팝업띄우기 델리게이터
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        public delegate void WidgetPopupHandler(object obj, WidgetPopupEventArgs args);
        public static event WidgetPopupHandler WidgetPopup;

        #endregion

        #region 위젯 기본 프로퍼티
        //이하는 메니져 통해서만 공급
        /// <summary>
        /// 위젯으로 전달되는 파라메터
        /// </summary>
        public WidgetEventArgs WidgetArgument { get; set; }

        /// <summary>
        /// 위젯의 타이틀
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 위젯 설명
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 우선로드위젯 여부
        /// true = 우선로드위젯
        /// </summary>
        public bool IsPriorityLoadWidget { get; set; }

        /// <summary>
        /// 우선로드모드 여부
        /// true = 위젯들은 우선로드모드로 동작합니다.
        /// </summary>
        public bool IsPriorityLoadMode { get; set; }

        /// <summary>
        /// 위젯 스플래쉬 여부
        /// false = 위젯 스플래쉬를 띄우지 않습니다.
        /// </summary>
        public bool ShowSplashWindow { get; set; }

        /// <summary>
        /// SubFrame Load 우선 여부
        /// True = MainSubFrame우선로드, False = 위젯스플래쉬로드우선
        /// <remarks>
        /// MainSubFrame이 우선로드되면 위젯스플래쉬가 나타나지 않습니다.
        /// </remarks>
        /// </summary>
        public bool FrameLoadFirst { get; set; }

        /// <summary>
        /// The data service that the widget shows now (IPimsWidget); a widget without services
        /// shows none.
        /// </summary>
        public virtual CalleVex.Common.Interfaces.DeviceDataService.IService CurrentService
        {
            get { return null; }
        }

        public bool IsCurrentService(CalleVex.Common.Interfaces.DeviceDataService.IService service)
        {
            return service != null && service == CurrentService;
        }

        /// <summary>
        /// 우선로드시작 여부
        /// </summary>
        private static bool IsPriorityLoadStart { get; set; }

        /// <summary>
        /// 우선로드 시작
        /// </summary>
        public void StartPriorityLoad()
        {
            // With no priority loader registered this does nothing.
            if (WidgetPriorityLoad != null)
                WidgetPriorityLoad.PriorityLoadAll();
        }

        /// <summary>
        /// 위젯최초설치시 호출됩니다.
        /// </summary>
        public virtual void OnInstalled()
        {
        }

        public virtual void OnUninstalled()
        {
        }
        #endregion

        #region Virtual Member

        /// <summary>
        /// SubFrame을 초기화한다.
        /// </summary>
        public virtual void InitializeSubFrame()
        {
            // The splash appears only when the frame is not set to load first, a splash is
            // registered, and this widget allows it.
            if (FrameLoadFirst == false && WidgetSplash != null && ShowSplashWindow == true)
            {
                WidgetSplash.WidgetName = Title;
                // Places the splash over the main window's current bounds;
                // Application.Current.MainWindow must already exist at this point.
                WidgetSplash.StartupRect = new Rect(System.Windows.Application.Current.MainWindow.Left, System.Windows.Application.Current.MainWindow.Top,
                        System.Windows.Application.Current.MainWindow.ActualWidth, System.Windows.Application.Current.MainWindow.ActualHeight);
                WidgetSplash.SplashShow();
            }
        }

        #region [TEST ]
        public void OnSubFrameFrameLoaded(object obj, EventArgs args)
        {
            // Hides the splash when the frame has loaded, using the same conditions that allowed
            // it to be shown.
            if (WidgetSplash != null && ShowSplashWindow == true)
            {
                WidgetSplash.SplashHide();
            }
        }

        /// <summary>
        /// Saves the frame's last canvas position and size under the widget type's full name, so
        /// each widget type keeps one stored rectangle.
        /// </summary>
        public void OnSubFramePreClose(object obj, SubFrameEventArgs args)
        {
            if (MainSubFrame != null)
            {
                Type t = GetType();

                Rect rect = new Rect(Canvas.GetLeft(MainSubFrame), Canvas.GetTop(MainSubFrame), MainSubFrame.ActualWidth, MainSubFrame.ActualHeight);

                // Popup windows and maximized frames are not saved, so the next start restores the
                // normal-size rectangle.
                if (IsWindow == false && MainSubFrame.IsMaximized == false)
                {
                    RegistryManager.SetWidgetRect(t.FullName, rect);
                }
            }
        }

        /// <summary>
        /// Raises WidgetClose before detaching, so subscribers still run while the frame is wired
        /// up.
        /// </summary>
        public void OnSubFrameClose(object obj, SubFrameEventArgs args)
        {
            if (WidgetClose != null)
                WidgetClose(this, new EventArgs());

            // Detaching releases this widget from the frame's events; _mainSubFrame must not be
            // null here.
            _mainSubFrame.SubFrameClose -= OnSubFrameClose;
            _mainSubFrame.SubFramePreClose -= OnSubFramePreClose;
            _mainSubFrame.FrameLoaded -= OnSubFrameFrameLoaded;
            _mainSubFrame.SubFrameMaximize -= OnSubFrameMaximize;
        }

        /// <summary>
        /// Saves the rectangle just before maximizing, so the pre-maximize bounds are kept.
        /// </summary>
        public void OnSubFrameMaximize(object obj, SubFrameEventArgs args)
        {
            if (IsWindow == false && MainSubFrame != null)
            {
                Type t = GetType();

                Rect rect = new Rect(Canvas.GetLeft(MainSubFrame), Canvas.GetTop(MainSubFrame), MainSubFrame.ActualWidth, MainSubFrame.ActualHeight);

                RegistryManager.SetWidgetRect(t.FullName, rect);
            }
        }

        #endregion

        #endregion
    }
}
