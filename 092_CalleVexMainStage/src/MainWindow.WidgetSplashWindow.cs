/*
 * Provides a small splash window that widgets can show and hide through IWidgetSplash, and that
 * preloads priority widgets through IWidgetPriorityLoad. PriorityLoadAll queues work on the
 * dispatcher: it loads each widget assembly listed for the main stage and creates its widget type.
 * For widgets flagged as priority-load, it builds the sub frame and briefly parents it in a hidden
 * panel before a second queued pass clears that panel. While IsAliveStatus is set, closing the
 * window only hides it, so the same instance can be shown again.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using System.Windows.Threading;

namespace CalleVex.MainStage
{
    #region WidgetSplashWindow

    public partial class WidgetSplashWindow : Window, IWidgetSplash, IWidgetPriorityLoad
    {
        [DllImport("user32.dll")]
        public static extern int GetClientRect(IntPtr hWnd, ref RECT lpRect);
        [DllImport("user32.dll")]
        public static extern int ClientToScreen(IntPtr hWnd, ref RECT lpRect);
        public struct RECT
        {
            public int nLeft;
            public int nTop;
            public int nWidth;
            public int nHeight;
        }

        /// <summary>
        /// Ticks once per second and only while the splash is shown; SplashShow starts it and
        /// SplashHide stops it.
        /// </summary>
        DispatcherTimer _timer;
        int _timerloger;

        public WidgetSplashWindow()
        {
            this.InitializeComponent();
            this.Closing += new System.ComponentModel.CancelEventHandler(WidgetSplashWindow_Closing);

            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Tick += new EventHandler(OnTimer);
        }

        public bool IsAliveStatus { get; set; }

        void OnTimer(object sender, EventArgs args)
        {
            // Cycles the counter through 0 to 9: after 9 it wraps to 0.
            _timerloger = (_timerloger + 1) % 10;
        }

        void WidgetSplashWindow_Closing(object obj, System.ComponentModel.CancelEventArgs args)
        {
            // Cancelling keeps the window object alive, so later SplashShow calls reuse it instead
            // of touching a closed window.
            if (this.IsAliveStatus)
            {
                args.Cancel = true;
                this.SplashHide();
            }
        }

        public void PriorityLoadAll()
        {
            // BeginInvoke queues the loading and returns at once, so callers cannot assume any
            // widget is loaded when this method returns.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
                () =>
                {
                    string[] widgetNamespaces = RegistryManager.GetWidgetNamespacesofStage(RegistryManager.Stage.MAIN);
                    for (int i = 0; i < widgetNamespaces.Length; i++)
                    {
                        Assembly widgetAssembly = null;
                        try
                        {
                            // Assemblies are expected at WorkingFolder\Widget\<namespace>.dll. A
                            // missing file is logged, while any other load error skips the widget
                            // silently.
                            widgetAssembly = Assembly.LoadFrom(RegistryManager.WorkingFolder + @"\Widget\" + widgetNamespaces[i] + ".dll");
                        }
                        catch (System.IO.FileNotFoundException ex)
                        {
                            OBRARENLogger.Log("Load Failure :" + ex.FileName);
                            continue;
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        
                        // Substring keeps the leading dot. For example, "A.B.Music" gives
                        // ".Music", so the type looked up is "A.B.Music.MusicWidget".
                        string folder = widgetNamespaces[i].Substring(widgetNamespaces[i].LastIndexOf("."));
                        Type widgetType = null;
                        try
                        {
                            // Assembly.GetType returns null when no such type exists, and the null
                            // check below then skips this widget.
                            widgetType = widgetAssembly.GetType(widgetNamespaces[i] + folder + "Widget");
                        }
                        catch (Exception)
                        {
                        }

                        if (widgetType != null)
                        {
                            WidgetBase widgetInst = null;
                            try 
	                        {	        
		                        widgetInst = (WidgetBase)Activator.CreateInstance(widgetType);
	                        }
	                        catch (Exception)
	                        {
                                OBRARENLogger.Log("CreateInstance Failure :" + widgetType);
		                        continue;
	                        }
                            widgetInst.ShowSplashWindow = false;

                            // Priority Load Widget
                            if (widgetInst.IsPriorityLoadWidget)
                            {
                                // Sets the mode flag before InitializeSubFrame so the widget can
                                // tell it is being preloaded rather than opened.
                                widgetInst.IsPriorityLoadMode = true;

                                try
                                {
                                    widgetInst.InitializeSubFrame();
                                    // Parenting the sub frame in the temporary panel puts it in
                                    // the visual tree so that it is laid out once.
                                    ui_tempLoadPanel.Children.Add(widgetInst.MainSubFrame);
                                }
                                catch (Exception ex)
                                {
                                    OBRARENLogger.Log("SubFrame Initialize Failure :" + widgetType + ex);
                                }
                            }
                        }
                    }

                    // Queued behind the current work at the same priority, so the sub frames stay
                    // in the panel until the dispatcher reaches this item, and are then all
                    // removed.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
                        () =>
                            {
                                ui_tempLoadPanel.Children.Clear();
                            }));
                }));
        }

        public void PriorityLoad(string widgetNamespace)
        {
        }

        public bool IsPriorityLoadComplete(string widgetNamespace)
        {
            return true;
        }

        #region IWidgetSplash

        public IntPtr OwnerHandle { set; get; }

        /// <summary>
        /// Uses the synchronous Invoke so the window is positioned and visible when this returns.
        /// StartupRect must be set beforehand, or the window takes the default empty Rect.
        /// </summary>
        public void SplashShow()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                () =>
                    {
                        Left = this.StartupRect.Left;
                        Top = this.StartupRect.Top;

                        Width = this.StartupRect.Width;
                        Height = this.StartupRect.Height;

                        this.Show();
                        _timer.Start();
                    }));
        }

        public void SplashHide()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                () =>
                    {
                        this.Hide();
                        _timer.Stop();
                    }));
        }

        private bool _isShow = false;
        /// <summary>
        /// Invoke runs the check to completion before returning, so _isShow is current. Hidden or
        /// Collapsed both give false.
        /// </summary>
        public bool IsSplashShow()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                () =>
                    {
                        _isShow = this.Visibility == Visibility.Visible ? true : false;
                    }));

            return _isShow;
        }

        private string _widgetName;
        public string WidgetName
        {
            get { return _widgetName; }
            set
            {
                _widgetName = value;

                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                () =>
                {
                }));
            }
        }

        private Rect _startupRect;
        /// <summary>
        /// Always stores a 48×48 rectangle centred on the given rect, or on the application's main
        /// window when Rect.Empty is passed. For example, Left 100 and Width 400 give X = (200 +
        /// 400) / 2 - 24 = 276.
        /// </summary>
        public Rect StartupRect 
        {
            get { return _startupRect; }
            set 
            {
                if (value == Rect.Empty)
                {
                    const double minWidth = 48;
                    const double minHeight = 48;

                    // Requires Application.Current.MainWindow to exist when an empty rect is
                    // assigned.
                    Window mainWindow = Application.Current.MainWindow;

                    // Center of the main frame.
                    _startupRect = new Rect((mainWindow.Left * 2 + mainWindow.Width) / 2 - (minWidth / 2),      // X
                                            (mainWindow.Top * 2 + mainWindow.Height) / 2 - (minHeight / 2),   // Y
                                            minWidth,       // Width
                                            minHeight);     // Height
                }
                else
                {
                    const double minWidth = 48;
                    const double minHeight = 48;

                    _startupRect = new Rect((value.Left * 2 + value.Width) / 2 - (minWidth / 2),      // X
                                            (value.Top * 2 + value.Height) / 2 - (minHeight / 2),   // Y
                                            minWidth,       // Width
                                            minHeight);     // Height
                }
            }
        }

        #endregion
    }
    #endregion
}
