/*
 * Sets up the application's main window and handles its top-left menu, title-bar clicks, window
 * state, custom resize grips and closing. Clicks on the logo build a context menu once; its items
 * open popups on ui_MainFrame or raise widget events. While the window is not full screen, a
 * native message hook limits maximizing to the monitor's work area. The constructor first checks
 * running processes against four name groups and stops startup if the user keeps any of them. It
 * then applies culture-specific layout and fonts and runs two splash windows, each on its own STA
 * thread: it waits on a ManualResetEvent before closing the first splash, and the Closed handler
 * shuts down the second before raising the static ApplicationClosed event. Close restores registry
 * settings, may ask about a running upload, and returns whether the frame reports success, which
 * callers use before killing the process or starting an updater.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO.Ports;
using System.Windows.Controls;
using System.Data;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Common.Util;
using CalleVex.UI.Dialogs;
using System.Diagnostics;
using CalleVex.UI.Controls;
using CalleVex.MainStage.Setting;
using System.Windows.Input;
using System.Windows.Markup;
using System.Reflection;
using CalleVex.Common;
using CalleVex.Common.Resources;
using System.Windows.Media.Effects;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace CalleVex.MainStage
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Null until OnBtnLogoClick first builds the menu, then kept for the window's lifetime;
        /// CreateContextMenu uses the null check as its success test.
        /// </summary>
        private ContextMenu m_TopLeftMenu;

        /// <summary>
        /// Gets the top left menu.
        /// </summary>
        /// <value>The top left menu.</value>
        public ContextMenu TopLeftMenu
        {
            get { return m_TopLeftMenu; }
        }
        /// <summary>
        /// Takes the two-letter language prefix of the stored culture, so "ko-KR" gives "ko", and
        /// passes it with the stored region to the frame's help popup. The culture string must be
        /// at least two characters long for Substring. itemHelp_Click repeats the same steps for
        /// the menu entry.
        /// </summary>
        void OnBtnHelp_Click(object sender, RoutedEventArgs e)
        {
            string lang = RegistryManager.LanguageCulture.Substring(0, 2);
            string region = RegistryManager.Region;

            this.ui_MainFrame.PopupHelp(lang, region, string.Empty);
        }

        /// <summary>
        /// Calls the logo click handler directly with a null event argument, so the menu is built
        /// if needed and opened, then reports whether m_TopLeftMenu now exists.
        /// </summary>
        public bool CreateContextMenu()
        {
            OnBtnLogoClick(this, null);
            if (m_TopLeftMenu != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The menu is built only on the first call, and later calls reopen the same instance.
        /// Handlers are therefore attached once, and the installed-program check below runs only at
        /// first build. PlacementTarget makes the popup position follow the logo button.
        /// </summary>
        void OnBtnLogoClick(object sender, RoutedEventArgs e)
        {
            if (m_TopLeftMenu == null)
            {
                m_TopLeftMenu = new ContextMenu();
                m_TopLeftMenu.PlacementTarget = this.ui_btnLogo;

                MenuItem itemGuide = new MenuItem();
                itemGuide.Header = CalleVex.Common.Resources.Res.ASW_UserGuide;
                m_TopLeftMenu.Items.Add(itemGuide);
                itemGuide.Click += new RoutedEventHandler(itemGuid_Click);

                MenuItem itemHelp = new MenuItem();
                itemHelp.Header = (string)CalleVex.Common.Resources.Res.CMN_Help;
                // InputGestureText only displays the shortcut next to the header; it does not bind
                // the key.
                itemHelp.InputGestureText = "F1";
                itemHelp.IsEnabled = true;
                itemHelp.Click += new RoutedEventHandler(itemHelp_Click);
                m_TopLeftMenu.Items.Add(itemHelp);

                MenuItem itemUpdate = new MenuItem();
                itemUpdate.Header = CalleVex.Common.Resources.Res.CMN_Update;
                m_TopLeftMenu.Items.Add(itemUpdate);
                itemUpdate.Click += new RoutedEventHandler(itemUpdate_Click);

                MenuItem itemSetting = new MenuItem();
                itemSetting.Header = CalleVex.Common.Resources.Res.CMN_Settings;
                itemSetting.Click += new RoutedEventHandler(itemSettings_Click);
                m_TopLeftMenu.Items.Add(itemSetting);

                // TopLeftMenu returns m_TopLeftMenu itself, so items added through the property
                // and through the field go into the same list.
                this.TopLeftMenu.Items.Add(new Separator());

                //Recovery
                MenuItem recovery_Item = new MenuItem();
                recovery_Item.Header = CalleVex.Common.Resources.Res.DER_Recovery;
                recovery_Item.Click += new RoutedEventHandler((object eventSource, RoutedEventArgs i) =>
                {
                    this.ui_MainFrame.PopupRecoveryWindow();
                });

                m_TopLeftMenu.Items.Add(recovery_Item);

                //----- Check the existence of Media device transfer application ------
                if (IsMDGAppliactionInstalled())
                {
                    // Added only when IsMDGAppliactionInstalled finds one of its two uninstall
                    // keys at the moment the menu is first built.
                    MenuItem mediaTransfer_Item = new MenuItem();
                    mediaTransfer_Item.Header = CalleVex.Common.Resources.Res.MDG_MENU_TITLE;
                    mediaTransfer_Item.Click += new RoutedEventHandler(itemMDGTransfer_Click);
                    this.TopLeftMenu.Items.Add(mediaTransfer_Item);
                }

                MenuItem itemInfo = new MenuItem();
                itemInfo.Header = CalleVex.Common.Resources.Res.CMN_ProgramInfo;
                this.TopLeftMenu.Items.Add(itemInfo);
                // AddHandler with MenuItem.ClickEvent attaches a routed handler just as the Click
                // += form does for the other items.
                itemInfo.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(itemProgramInfo_Click));

                MenuItem itemClosed = new MenuItem();
                itemClosed.Header = CalleVex.Common.Resources.Res.CMN_Close;
                itemClosed.InputGestureText = "Alt+F4";
                m_TopLeftMenu.Items.Add(itemClosed);
                // OnWindowCloseClick kills the process after a successful Close, so this item ends
                // the application rather than only closing the window.
                itemClosed.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(this.OnWindowCloseClick));
            }

            m_TopLeftMenu.IsOpen = true;
        }
        /// <summary>
        /// Checks the native registry view first and then the 32-bit view. Registry.GetValue
        /// returns null only when the key is missing. When the key exists but has no DisplayName,
        /// the default "" comes back, which is not null, so the result is still true. A value that
        /// is not a string becomes null through the as cast and counts as missing.
        /// </summary>
        private bool IsMDGAppliactionInstalled()
        {
            // If Installing MDG, Check Registry... 
            string mdgDisplayName = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\UnInstall\\{DD8E31B0-E088-4430-AA6A-6AB325676710}", "DisplayName", "") as string;
            if (mdgDisplayName != null)
            {
                return true;
            }
            else
            {
                // MDG X64는 Uninstall 키 값이 다름
                mdgDisplayName = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{DD8E31B0-E088-4430-AA6A-6AB325676710}", "DisplayName", "") as string;
                if(mdgDisplayName != null)
                {
                    return true;
                }
                return false;
            }
        }

        void itemMDGTransfer_Click(object sender, RoutedEventArgs e)
        {
            ui_MainFrame.PopupMDGTransfer();
        }

        void itemHelp_Click(object sender, RoutedEventArgs e)
        {
            string lang = RegistryManager.LanguageCulture.Substring(0, 2);
            string region = RegistryManager.Region;

            this.ui_MainFrame.PopupHelp(lang, region, string.Empty);
        }
        /// <summary>
        /// Opens settings on the software update tab by raising a PopupSettingEventArgs through
        /// WidgetEventAgent, while the settings item calls PopupSetting on the frame with no tab
        /// argument.
        /// </summary>
        void itemUpdate_Click(object sender, RoutedEventArgs e)
        {
            PopupSettingEventArgs eArg = new PopupSettingEventArgs(SettingTabList.SoftwareUpdate);
            WidgetEventAgent.CallEvent(this, eArg);
        }

        void itemSettings_Click(object sender, RoutedEventArgs e)
        {
            this.ui_MainFrame.PopupSetting();
        }

        void itemGuid_Click(object sender, RoutedEventArgs e)
        {
            this.ui_MainFrame.PopupUseGuide();
        }

        void itemProgramInfo_Click(object sender, RoutedEventArgs e)
        {
            this.ui_MainFrame.PopupProgramInfo();
        }

        //드래그 후 최대화 버튼 없어지면서 유부에따라 이동 및 최대화가 안일어나는것을 방지
        void OnMainTopCenterDown(object sender, MouseButtonEventArgs e)
        {
            // Two presses less than 300 ms apart count as a double click. Presses at ticks 10000
            // and 10250 differ by 250 and toggle maximize, while a gap of 300 or more starts a
            // drag. The timestamp is updated on every press, so a third quick press toggles again.
            bool doubleCheck = false;

            int currentTickCount = Environment.TickCount;
            // The positive check means the first press after startup, while the field still holds
            // -1, is always a single press. It also skips the comparison once
            // Environment.TickCount has wrapped to negative values.
            if (_lastTopFrameClickTickCount > 0)
            {
                if ((currentTickCount - _lastTopFrameClickTickCount) < 300)
                {
                    doubleCheck = true;
                }
            }
            _lastTopFrameClickTickCount = currentTickCount;

            if (doubleCheck)
            {
                // Reads the state of Application.Current.MainWindow, not of this instance, and
                // then sets this window's state.
                if (Application.Current.MainWindow.WindowState == WindowState.Maximized)
                    this.SetWindowState(WindowState.Normal);
                else
                    this.SetWindowState(WindowState.Maximized);
            }
            else
            {
                // DragMove requires the left mouse button to be down, otherwise it throws
                // InvalidOperationException; it returns once the button is released.
                this.DragMove();
            }
        }

        /// <summary>
        /// The process is killed right after Close reports success, so nothing queued after the
        /// window closes gets to run.
        /// </summary>
        void OnWindowCloseClick(object sender, RoutedEventArgs e)
        {
            if (Close())
            {
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Hides Window.Close with a bool result. The result is true only when the frame is not
        /// already in its close process and reports IsSuccessToClose after base.Close returns. The
        /// registry settings are restored first, even if the user then cancels. Any exception in
        /// that first block, including one from a null ui_MainFrame or _toWebDialog, is swallowed
        /// and closing goes on.
        /// </summary>
        public bool Close()
        {
            try
            {
                CalleVex.Common.Util.RegistryManager.SetActiveSyncSettingPopupEnable(true);
                CalleVex.Common.Util.RegistryManager.SetActiveSyncWindowPopupOriginalValue();
                CalleVex.Common.Util.RegistryManager.RemoveSavedActiveSyncWindowPopupOriginalValue();

                if(ui_MainFrame._toWebDialog.IsUploading)
                {
                    // The empty format argument fills any {0} placeholder in the resource text
                    // with nothing.
                    string str = string.Format(Res.WEB_Uploading_Close, "");
                    // Answering No returns false before base.Close, so the window stays open.
                    if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.QUESTION, str, string.Format(Res.WGD_Close, ""), MessageBoxOption.YESNO) == MessageBoxResult.No)
                        return false;
                }
            }
            catch
            {
            }

            if (ui_MainFrame != null)
            {

                // When the frame already reports IsCloseProcess, base.Close is skipped and false
                // is returned.
                if (!ui_MainFrame.IsCloseProcess)
                {
                    base.Close();
                    return ui_MainFrame.IsSuccessToClose;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts the updater executable under the roaming application-data folder only if Close
        /// reports success. The working folder is read before closing and passed together with the
        /// mode as one quoted argument: mode x and folder C:\App\ give "x;C:\App" in quotes.
        /// </summary>
        public void CloseNUpdateAgentExecute(string mode)
        {
            // Trailing backslashes are trimmed because, under the usual Windows command-line
            // parsing, a backslash right before the closing quote would escape that quote.
            var workingFolder = RegistryManager.WorkingFolder.TrimEnd('\\');
            if (Close())
            {
                var appData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                var _exeString = appData + @"\Quavilor\Kies\UpdateTemp\BRANELOR.Thunder.Update.exe";

                Process p = new Process();
                p.StartInfo.FileName = _exeString;
                p.StartInfo.Arguments = "\"" + mode + ";" + workingFolder + "\"";
                // UseShellExecute true starts the file through the shell; the Process object is
                // not kept after Start.
                p.StartInfo.UseShellExecute = true;

                p.Start();
            }

        }
       
        // 최대화 시 작업 영역에 맞도록 크기와 위치를 제한
        const Int32 WM_GETMINMAXINFO = 0x0024;

        /// <summary>
        /// GetMonitorInfo fills the MONITORINFO it is given, and that object's cbSize must already
        /// hold the structure size.
        /// </summary>
        [DllImport("user32")]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);

        [DllImport("User32")]
        internal static extern IntPtr MonitorFromWindow(IntPtr handle, Int32 flags);
        /// <summary>
        /// Gets the native handle through WindowInteropHelper and installs WindowProc on its
        /// HwndSource, so WM_GETMINMAXINFO reaches WmGetMinMaxInfo.
        /// </summary>
        public override void OnApplyTemplate()
        {
            IntPtr handle = (new System.Windows.Interop.WindowInteropHelper(this)).Handle;
            System.Windows.Interop.HwndSource.FromHwnd(handle).AddHook(new System.Windows.Interop.HwndSourceHook(WindowProc));
        }
        /// <summary>
        /// Handles only WM_GETMINMAXINFO, and only while the main window's IsFullScreen is false.
        /// In full-screen mode the message gets default processing, so maximizing is not limited to
        /// the work area. Setting handled stops HwndSource from passing the message on, and every
        /// path returns 0.
        /// </summary>
        private static IntPtr WindowProc(IntPtr hwnd,
           int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_GETMINMAXINFO:
                    if (!(bool)Application.Current.MainWindow.GetValue(DependencyProperties.IsFullScreenProperty))
                    {
                        WmGetMinMaxInfo(hwnd, lParam);
                        handled = true;
                    }
                    break;
            }

            return (IntPtr)(0);
        }
        /// <summary>
        /// Copies MINMAXINFO out of lParam, replaces the maximized position and size with the
        /// nearest monitor's work area, and writes the result back. A 1920x1080 monitor with a
        /// 40-pixel taskbar at the bottom has work area 0,0,1920,1040, which gives position (0,0)
        /// and size 1920x1040. A 60-pixel taskbar on the left gives position (60,0) and size
        /// 1860x1080.
        /// </summary>
        private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            MINMAXINFO mmi =
               (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));

            int MONITOR_DEFAULTTONEAREST = 0x00000002;
            // MONITOR_DEFAULTTONEAREST makes MonitorFromWindow return the closest monitor even
            // when the window lies off screen; a zero result leaves the structure unchanged.
            IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);

            if (monitor != IntPtr.Zero)
            {
                MONITORINFO monitorInfo = new MONITORINFO();
                GetMonitorInfo(monitor, monitorInfo);
                RECT rcWorkArea = monitorInfo.rcWork;
                RECT rcMonitorArea = monitorInfo.rcMonitor;

                // The position is the work area's offset from the monitor's own origin, so a
                // second monitor at x=1920 with no taskbar still gives (0,0).
                mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
                mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
                mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
                mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);
            }

            // mmi is a managed copy, so the changes reach the native message only through this
            // write-back.
            Marshal.StructureToPtr(mmi, lParam, true);
        }

        /// <summary>
        /// Sequential layout makes the two ints match the native POINT, so MINMAXINFO can be
        /// marshaled field by field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            /// <summary>
            /// x coordinate of point.
            /// </summary>
            public int x;
            /// <summary>
            /// y coordinate of point.
            /// </summary>
            public int y;

            /// <summary>
            /// Construct a point of coordinates (x,y).
            /// </summary>
            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// Laid out as four ints in left, top, right, bottom order like the native RECT; the
        /// properties, constructors and static Empty are not instance fields and do not change that
        /// layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
            /// <summary>
            /// Width takes the absolute difference, so left 10 and right 4 give 6, while Height
            /// keeps the sign, so top 10 and bottom 4 give -6.
            /// </summary>
            public int Width { get { return Math.Abs(this.right - this.left); } }
            public int Height { get { return this.bottom - this.top; } }



            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }


            public RECT(RECT rcSrc)
            {
                this.left = rcSrc.left;
                this.top = rcSrc.top;
                this.right = rcSrc.right;
                this.bottom = rcSrc.bottom;
            }


            /// <summary>
            /// True when either axis has no positive extent; left 5 and right 5 count as empty.
            /// </summary>
            public bool IsEmpty
            {
                get
                {
                    // BUGBUG : On Bidi OS (hebrew arabic) left > right
                    return left >= right || top >= bottom;
                }
            }


            // Return a user friendly representation of this struct
            public override string ToString()
            {
                // Empty keeps the default value with all four fields zero, so only such a
                // rectangle prints as RECT {Empty}.
                if (this == RECT.Empty) { return "RECT {Empty}"; }
                return "RECT { left : " + left + " / top : " + top + " / right : " + right + " / bottom : " + bottom + " }";
            }


            public override bool Equals(object obj)
            {
                if (!(obj is RECT)) { return false; }
                return (this == (RECT)obj);
            }


            /// <summary>Return the HashCode for this struct (not garanteed to be unique)</summary>
            public override int GetHashCode()
            {
                // Adds the four int hashes, which are the values themselves. Equal rectangles hash
                // the same, but (0,0,10,20) and (10,20,0,0) collide too.
                return left.GetHashCode() + top.GetHashCode() + right.GetHashCode() + bottom.GetHashCode();
            }


            // Operator overloads

            public static bool operator ==(RECT rect1, RECT rect2)
            {
                // Equality compares all four fields; Equals and ToString both rely on it.
                return (rect1.left == rect2.left && rect1.top == rect2.top && rect1.right == rect2.right && rect1.bottom == rect2.bottom);
            }

            public static bool operator !=(RECT rect1, RECT rect2)
            {

                return !(rect1 == rect2);
            }

            /// <summary>
            /// Never assigned, so every field keeps its default zero.
            /// </summary>
            public static readonly RECT Empty;
        }



        /// <summary>
        /// Declared as a class so it is passed to GetMonitorInfo by reference and filled in place.
        /// cbSize is set from the marshaled size when the object is constructed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class MONITORINFO
        {
            public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
            public RECT rcMonitor = new RECT();
            public RECT rcWork = new RECT();
            public int dwFlags = 0;
        }

        /// <summary>
        /// Field order must match the native structure, because WmGetMinMaxInfo reads and writes it
        /// directly at lParam; only ptMaxSize and ptMaxPosition are changed there.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        }
        
        /// <summary>
        /// Any value other than Normal, including Minimized, takes the maximize branch. The grips
        /// are visible only in Normal, and the maximize toggle's checked state and tooltip resource
        /// follow the state. Hidden keeps the grips' layout space, unlike the Collapsed used for
        /// full-screen mode.
        /// </summary>
        public void SetWindowState(WindowState state)
        {

            if (state == System.Windows.WindowState.Normal)
            {
                WindowState = WindowState.Normal;

                ui_grpResizer.Visibility = System.Windows.Visibility.Visible;
                ui_rctBottomGrip.Visibility = System.Windows.Visibility.Visible;
                ui_rctTopGrip.Visibility = System.Windows.Visibility.Visible;
                ui_rctLeftGrip.Visibility = System.Windows.Visibility.Visible;
                ui_rctRightGrip.Visibility = System.Windows.Visibility.Visible;
                ui_rctLeftTopGrip.Visibility = System.Windows.Visibility.Visible;
                ui_rctTopRightGrip.Visibility = System.Windows.Visibility.Visible;
                ui_rctRightBottomGrip.Visibility = System.Windows.Visibility.Visible;
                ui_rctBottomLeftGrip.Visibility = System.Windows.Visibility.Visible;
                ui_btnMaximize.IsChecked = false;
                ui_btnMaximize.ToolTip = CalleVex.Common.Resources.Res.STG_Tooltip_Maxmize_Title;
            }
            else
            {
                WindowState = WindowState.Maximized;

                ui_grpResizer.Visibility = System.Windows.Visibility.Hidden;
                ui_rctBottomGrip.Visibility = System.Windows.Visibility.Hidden;
                ui_rctTopGrip.Visibility = System.Windows.Visibility.Hidden;
                ui_rctLeftGrip.Visibility = System.Windows.Visibility.Hidden;
                ui_rctRightGrip.Visibility = System.Windows.Visibility.Hidden;
                ui_rctLeftTopGrip.Visibility = System.Windows.Visibility.Hidden;
                ui_rctTopRightGrip.Visibility = System.Windows.Visibility.Hidden;
                ui_rctRightBottomGrip.Visibility = System.Windows.Visibility.Hidden;
                ui_rctBottomLeftGrip.Visibility = System.Windows.Visibility.Hidden;
                ui_btnMaximize.IsChecked = true;
                ui_btnMaximize.ToolTip = CalleVex.Common.Resources.Res.STG_Tooltip_Normal_Title;
            }
        }
        /// <summary>
        /// Toggles between Normal and Maximized and updates the menu items to match: Restore is
        /// enabled only when maximized, Move, Resize and Maximize only when normal, and Minimize in
        /// both states.
        /// </summary>
        void OnMaximizeClick(object sender, RoutedEventArgs e)
        {
            if (this.WindowState == System.Windows.WindowState.Maximized)
            {
                SetWindowState(System.Windows.WindowState.Normal);
                ui_mnuRestore.IsEnabled = false;
                ui_mnuMove.IsEnabled = true;
                ui_mnuResize.IsEnabled = true;
                ui_mnuMinimize.IsEnabled = true;
                ui_mnuMaximize.IsEnabled = true;
            }
            else
            {
                SetWindowState(System.Windows.WindowState.Maximized);
                ui_mnuRestore.IsEnabled = true;
                ui_mnuMove.IsEnabled = false;
                ui_mnuResize.IsEnabled = false;
                ui_mnuMinimize.IsEnabled = true;
                ui_mnuMaximize.IsEnabled = false;
            }
        }

        #region Control Event

        /// <summary>
        /// Stores the tooltip preference in the registry and applies it at once through the global
        /// TipGuide flag; the constructor reads the stored value back at startup.
        /// </summary>
        void BtnTooltip_Checked(object sender, RoutedEventArgs e)
        {
            RegistryManager.TooltipEnabled = true;
            TipGuide.TooltipEnabled = true;
        }

        void BtnTooltip_UnChecked(object sender, RoutedEventArgs e)
        {
            RegistryManager.TooltipEnabled = false;
            TipGuide.TooltipEnabled = false;
        }
        #endregion

        void OnWindowMinimizeClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }
    }
}

/////*******************************************************************
/////*******************************************************************
///// Splash Launcher

namespace CalleVex.MainStage
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Thread that owns the first splash; it ends when that splash closes and shuts down its
        /// dispatcher.
        /// </summary>
        private System.Threading.Thread splashWindowPopupThread = null;

        /// <summary></summary>
        public CultureInfo _cultureInfo = null;

        /// <summary>
        /// Environment.TickCount of the last press on the top frame; -1 means no press has happened
        /// yet.
        /// </summary>
        private int _lastTopFrameClickTickCount = -1;

        /// <summary>
        /// Saved when full-screen mode turns on and restored when it turns off.
        /// </summary>
        private WindowState _beforeFullScreenState;

        /// <summary>
        /// Assigned in the static constructor; they stay null if registration throws while a
        /// debugger is attached.
        /// </summary>
        public static readonly DependencyProperty SplashVersionTextProperty   = null;
        public static readonly DependencyProperty SplashPercentProperty  = null;

        /// <summary>
        /// Created on the splash thread and reached from other threads only through its Dispatcher.
        /// It is set back to null once closed, which stops the change callbacks from forwarding.
        /// </summary>
        private SplashWindow _splashWindow = null;

        /// <summary>
        /// Signaled by the splash thread after the splash is shown, so the constructor can wait
        /// before closing it.
        /// </summary>
        private readonly ManualResetEvent _splashWindowCreated = new ManualResetEvent(false);

        /// <summary>
        /// Plain copies of the last values set through SplashPercent and SplashVersionText.
        /// </summary>
        private double _splashPercent = -1;
        private string _splashVersionText = null;

        /// <summary>
        /// The setter goes through the dependency property, whose callback forwards the value to
        /// the splash progress bar only when it actually changes; SetValue must be called on this
        /// window's thread.
        /// </summary>
        public double SplashPercent
        {
            get { return (double)GetValue(SplashPercentProperty); }
            set {            
                SetValue(SplashPercentProperty, value);
                _splashPercent = value;
            }
        }

        /// <summary>
        /// The dependency property behind this wrapper is registered under the name "SplashText".
        /// </summary>
        public string SplashVersionText
        {
            get { return (string)GetValue(SplashVersionTextProperty); }
            set
            {
                SetValue(SplashVersionTextProperty, value);
                _splashVersionText = value;
            }
        }

        private static EventHandler m_myEvent;
        /// <summary>
        /// Static event raised by MainWindow_Closed. The Synchronized accessors lock on the type,
        /// so concurrent subscribe and unsubscribe calls do not lose handlers.
        /// </summary>
        public static event EventHandler ApplicationClosed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_myEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_myEvent -= value; }
        }

        /// <summary>
        /// Registers both splash dependency properties with their change callbacks. A failure is
        /// passed to DipatcherExceptionHandler, except under a debugger, where it is dropped and
        /// the fields stay null.
        /// </summary>
        static MainWindow()
        {
            try
            {
                MainWindow.SplashVersionTextProperty = DependencyProperty.Register("SplashText",
                                                                                typeof(string),
                                                                                typeof(MainWindow),
                                                                                new PropertyMetadata("",
                                                                                new PropertyChangedCallback(OnSplashTextChanged)));
                MainWindow.SplashPercentProperty = DependencyProperty.Register("SplashPercent",
                                                                    typeof(double),
                                                                    typeof(MainWindow),
                                                                    new PropertyMetadata(
                                                                        (double)0,
                                                                        new PropertyChangedCallback(OnSplashPercentChanged)));
            }
            catch (Exception dpex)
            {
                if (!Debugger.IsAttached)
                {
                    DipatcherExceptionHandler.Instance.ThrowException(dpex);
                }
            }
        }
        /// <summary>
        /// Runs on the splash STA thread. It shows the splash, makes the window's Closed event shut
        /// down this thread's dispatcher, signals _splashWindowCreated, and then pumps messages in
        /// Dispatcher.Run. The Closed hook is what lets Dispatcher.Run return and the thread end.
        /// </summary>
        private void SplashWindowPopupThread()
        {
            this._splashWindow = new SplashWindow();
            this._splashWindow.Title = "Splash Window";
            this._splashWindow.ShowInTaskbar = false;
            this._splashWindow.Show();

            _splashWindow.Closed += (s, e) => _splashWindow.Dispatcher.InvokeShutdown(); ;
            this._splashWindowCreated.Set();

            System.Windows.Threading.Dispatcher.Run();
        }

        /// <summary>
        /// Runs on the widget splash STA thread and creates the window without showing it here. It
        /// publishes the window through WidgetBase's static properties as both interfaces; the as
        /// cast yields null for an interface the window does not implement. Nothing waits on this
        /// thread, so readers check WidgetSplash for null.
        /// </summary>
        private void WidgetSplashWindowPopupThread()
        {
            WidgetSplashWindow wds = new WidgetSplashWindow();
            wds.Title = "Widget Splash Window";
            wds.ShowInTaskbar = false;
            wds.Topmost = true;

            wds.Closed += (s, e) => wds.Dispatcher.InvokeShutdown();
            CalleVex.UI.Controls.WidgetBase.WidgetSplash = wds as CalleVex.UI.Controls.IWidgetSplash;
            CalleVex.UI.Controls.WidgetBase.WidgetPriorityLoad = wds as CalleVex.UI.Controls.IWidgetPriorityLoad;
            System.Windows.Threading.Dispatcher.Run();
        }

        /// <summary>
        /// Returns at once when the application is shutting down, skipping InitializeComponent and
        /// the Loaded hook. Otherwise the steps run in this order: process check, culture setup,
        /// splash threads, component load, sizing, closing the first splash.
        /// </summary>
        public MainWindow()
        {
            if (((App)Application.Current).IsShutDown == true)
            {
                return;
            }

            try
            {
                // Any result other than None means the user kept a listed program running. The
                // matching error is shown, the main dispatcher is shut down, and construction
                // stops.
                CheckNPSorPMPExistResult npsPMPExistResult = CheckNPSorPMPExist();
                if (npsPMPExistResult == CheckNPSorPMPExistResult.NewPCStudio)
                {
                    SubFrameWindow.MessageBoxWindowPopup(TypedMessagePanel.MessageType.ERROR, Res.CMN_MSG_ExistNPS, Res.CMN_MainTitle);
                    this.Dispatcher.InvokeShutdown();
                    return;
                }
                if (npsPMPExistResult == CheckNPSorPMPExistResult.PCManagerPlus)
                {
                    SubFrameWindow.MessageBoxWindowPopup(TypedMessagePanel.MessageType.ERROR, Res.CMN_MSG_ExistPMP, Res.CMN_MainTitle);
                    this.Dispatcher.InvokeShutdown();
                    return;
                }
                if (npsPMPExistResult == CheckNPSorPMPExistResult.Melon)
                {
                    SubFrameWindow.MessageBoxWindowPopup(TypedMessagePanel.MessageType.ERROR, Res.CMN_MSG_ExistMelon, Res.CMN_MainTitle);
                    this.Dispatcher.InvokeShutdown();
                    return;
                }
                if (npsPMPExistResult == CheckNPSorPMPExistResult.Dosirak)
                {
                    SubFrameWindow.MessageBoxWindowPopup(TypedMessagePanel.MessageType.ERROR, Res.CMN_MSG_ExistDosirak, Res.CMN_MainTitle);
                    this.Dispatcher.InvokeShutdown();
                            return;
                }

                // In debug mode a message box pauses startup before the reference monitor starts.
                if (RegistryManager.IsDebugMode())
                {
                    MessageBox.Show("For debugging..");
                    ReferenceMonitor.StartReferenceMonitor();
                }
                _cultureInfo = new CultureInfo(RegistryManager.LanguageCulture);
                // Upper-cased once so the comparisons below ignore case; "ar-ae" matches "AR-AE".
                var cultureInfo = RegistryManager.LanguageCulture.ToString().ToUpper();

                // For the two right-to-left cultures, the flow-direction resource is replaced only
                // if it already holds a FlowDirection, and the window's Language is set to the
                // stored culture.
                if (cultureInfo.Equals("AR-AE") || cultureInfo.Equals("HE-IL"))
                {
                    FlowDirectionManager.IsReverse = true;
                    object obj = Application.Current.Resources["ui_fdrFlow"];
                    if (obj is FlowDirection)
                    {
                        Application.Current.Resources["ui_fdrFlow"] = FlowDirection.RightToLeft;
                    }
                    var xmlLang = XmlLanguage.GetLanguage(RegistryManager.LanguageCulture.ToString());
                    this.Language = xmlLang;
                }

                if (cultureInfo.Equals("ZH-CN"))
                {
                    // The default font resource is replaced only when it exists as a FontFamily;
                    // zh-CN and ja-JP each get their own family.
                    FontFamily verdanaFont = Application.Current.Resources["ui_ffDefault"] as FontFamily;
                    if (verdanaFont != null)
                    {
                        Application.Current.Resources["ui_ffDefault"] = new FontFamily("SimSun,Arial");
                    }
                }

                if (cultureInfo.Equals("JA-JP"))
                {
                    FontFamily verdanaFont = Application.Current.Resources["ui_ffDefault"] as FontFamily;
                    if (verdanaFont != null)
                    {
                        Application.Current.Resources["ui_ffDefault"] = new FontFamily("MS P Gothic");
                    }
                }

                // Res.Culture is assigned only here, so the message boxes shown by
                // CheckNPSorPMPExist above use the resource culture in effect before this point.
                Res.Culture = _cultureInfo;

                // A WPF window needs an STA thread with its own dispatcher, so the splash gets its
                // own thread and keeps running while the main window loads.
                this.splashWindowPopupThread = new System.Threading.Thread(new ThreadStart(SplashWindowPopupThread));
                this.splashWindowPopupThread.SetApartmentState(System.Threading.ApartmentState.STA);
                this.splashWindowPopupThread.Name = "splashWindowPopupThread";
                this.splashWindowPopupThread.Start();

                this.SplashVersionText = string.Format("{0}: {1}", Res.CMN_Version, this.GetType().Assembly.GetName().Version.ToString());

                // A new thread is a foreground thread by default, so the process keeps running
                // until MainWindow_Closed shuts this dispatcher down.
                var wdsPopupThread = new System.Threading.Thread(new ThreadStart(WidgetSplashWindowPopupThread));
                wdsPopupThread.SetApartmentState(System.Threading.ApartmentState.STA);
                wdsPopupThread.Start();

                this.Closed += new EventHandler(MainWindow_Closed);

                InitializeComponent();

                TipGuide.TooltipEnabled = RegistryManager.TooltipEnabled;

                try
                {
                    OBRARENLogger.Log("MainWindow 타이틀 지정", LOG_LEVEL.DEBUG);

                    this.Title = Res.CMN_MainTitle;

                    // isai is true for the right-to-left cultures. For them each horizontal grip
                    // is wired to the opposite edge's resize action, and the corner resizer uses
                    // left-down.
                    bool isai = cultureInfo.Equals("AR-AE") || cultureInfo.Equals("HE-IL");

                    var wr = new WindowResizer(this);

                    if (isai)
                        wr.addResizerLeftDown(this.ui_grpResizer);
                    else
                        wr.addResizerRightDown(this.ui_grpResizer);
                    
                    wr.addResizerUp(this.ui_rctTopGrip);
                    wr.addResizerDown(this.ui_rctBottomGrip);
                    wr.addResizerLeft( (isai) ? this.ui_rctRightGrip : this.ui_rctLeftGrip );
                    wr.addResizerRight((isai) ? this.ui_rctLeftGrip : this.ui_rctRightGrip);
                    wr.addResizerLeftTop((isai) ? this.ui_rctTopRightGrip : this.ui_rctLeftTopGrip);
                    wr.addResizerTopRight((isai) ? this.ui_rctLeftTopGrip : this.ui_rctTopRightGrip);
                    wr.addResizerRightBottom((isai) ? this.ui_rctBottomLeftGrip : this.ui_rctRightBottomGrip);
                    wr.addResizerBottomLeft((isai) ? this.ui_rctRightBottomGrip : this.ui_rctBottomLeftGrip);

                    // Starts at the top-left corner with the work area's width. The branches below
                    // override this by primary screen height; heights from 700 to 750, or 500 and
                    // below, keep this width and the height from XAML.
                    this.Left = 0;
                    this.Top = 0;
                    this.Width = System.Windows.SystemParameters.WorkArea.Width;

                    if (System.Windows.SystemParameters.PrimaryScreenHeight < 700 && System.Windows.SystemParameters.PrimaryScreenHeight > 500)
                    {
                        // A screen between 500 and 700 high, such as 600, gets a window as tall as
                        // the screen, and that height is also the minimum.
                        this.MinHeight = SystemParameters.PrimaryScreenHeight;
                        this.Height = SystemParameters.PrimaryScreenHeight;
                    }
                    else if (System.Windows.SystemParameters.PrimaryScreenHeight > 750)
                    {
                        // Heights above 750 but below 770, such as 768, get a fixed 864x600. From
                        // 770 up, the window takes 90 percent of each dimension, so 1920x1080
                        // gives 1728x972.
                        if (System.Windows.SystemParameters.PrimaryScreenHeight < 770)
                        {
                            this.Height = 600;
                            this.Width = 864;
                        }
                        else
                        {
                            this.Height = System.Windows.SystemParameters.PrimaryScreenHeight * 0.9;
                            this.Width = System.Windows.SystemParameters.PrimaryScreenWidth * 0.9;
                        }
                        // With a 1920-wide screen and a 1728-wide window, Left is 960 - 864 = 96.
                        // Top centers against MaximizedPrimaryScreenHeight and is clamped at 0.
                        this.Left = (System.Windows.SystemParameters.PrimaryScreenWidth / 2) - (this.Width / 2);
                        this.Top = (System.Windows.SystemParameters.MaximizedPrimaryScreenHeight / 2) - (this.Height / 2);
                        if (this.Top < 0)
                        {
                            this.Top = 0;
                        }
                        this.MinHeight = 700;
                    }

                    this.PreviewKeyDown += new KeyEventHandler(OnPreviewKeyDown);

                    // Subscribes to the global DependencyProperties change event, so full-screen
                    // switches reach DependencyProperties_DependencyPropertyChanged.
                    DependencyProperties.DependencyPropertyChanged += new DependencyPropertyChangedEventHandler(DependencyProperties_DependencyPropertyChanged);
                }
                catch (Exception ex)
                {
                    // A failure in title, resizer or sizing setup only shows the stack trace;
                    // startup continues and the splash is still closed.
                    MessageBox.Show(ex.StackTrace);
                }

                // Splash Window: Close
                {
                    // Blocks until the splash thread has shown its window, then closes it
                    // synchronously on that thread's dispatcher. The window's Closed handler then
                    // shuts that dispatcher down, and the splash thread ends.
                    this._splashWindowCreated.WaitOne();
                    this._splashWindow.Dispatcher.Invoke
                    (
                        DispatcherPriority.Normal,
                        new Action
                        (
                            () => this._splashWindow.Close()
                        )
                    );
                    // Cleared so later SplashVersionText or SplashPercent changes no longer try to
                    // reach the closed splash.
                    this._splashWindow = null;
                }
            }
            catch (Exception swex)
            {
                // Startup failures go to the dispatcher exception handler unless a debugger is
                // attached, in which case they are ignored and construction goes on.
                if (!Debugger.IsAttached)
                {
                    DipatcherExceptionHandler.Instance.ThrowException(swex);
                }
            }
            // Hooked even after a caught startup failure, but never on the early-return paths.
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);;
        }

        /// <summary>
        /// Gives the widget splash the main window's native handle once the window has loaded.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (CalleVex.UI.Controls.WidgetBase.WidgetSplash != null && CalleVex.UI.Controls.WidgetBase.WidgetSplash is WidgetSplashWindow)
            {
                (CalleVex.UI.Controls.WidgetBase.WidgetSplash as WidgetSplashWindow).OwnerHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            }
        }

        /// <summary>
        /// Handles the global full-screen switch. On entry it saves the current state, sets the
        /// window to Normal, and collapses the top and bottom frames and every grip. The collapse
        /// must come after SetWindowState, which would otherwise make the grips visible again. On
        /// exit it restores the saved state and makes them all visible. WindowProc checks the same
        /// flag before limiting maximize.
        /// </summary>
        public void DependencyProperties_DependencyPropertyChanged(object obj, DependencyPropertyChangedEventArgs args)
        {
            if (args.Property == DependencyProperties.IsFullScreenProperty)
            {
                if ((bool)(args.NewValue))
                {
                    _beforeFullScreenState = WindowState;
                    SetWindowState(WindowState.Normal);
                    ui_grdTopFrame.Visibility = Visibility.Collapsed;
                    ui_grdBottomFrame.Visibility = Visibility.Collapsed;
                    ui_grpResizer.Visibility = Visibility.Collapsed;
                    ui_rctBottomGrip.Visibility = Visibility.Collapsed;
                    ui_rctTopGrip.Visibility = Visibility.Collapsed;
                    ui_rctLeftGrip.Visibility = Visibility.Collapsed;
                    ui_rctRightGrip.Visibility = Visibility.Collapsed;
                    ui_rctLeftTopGrip.Visibility = Visibility.Collapsed;
                    ui_rctTopRightGrip.Visibility = Visibility.Collapsed;
                    ui_rctRightBottomGrip.Visibility = Visibility.Collapsed;
                    ui_rctBottomLeftGrip.Visibility = Visibility.Collapsed;
                }
                else
                {
                    SetWindowState(_beforeFullScreenState);
                    ui_grdTopFrame.Visibility = Visibility.Visible;
                    ui_grdBottomFrame.Visibility = Visibility.Visible;
                    ui_grpResizer.Visibility = Visibility.Visible;
                    ui_rctBottomGrip.Visibility = Visibility.Visible;
                    ui_rctTopGrip.Visibility = Visibility.Visible;
                    ui_rctLeftGrip.Visibility = Visibility.Visible;
                    ui_rctRightGrip.Visibility = Visibility.Visible;
                    ui_rctLeftTopGrip.Visibility = Visibility.Visible;
                    ui_rctTopRightGrip.Visibility = Visibility.Visible;
                    ui_rctRightBottomGrip.Visibility = Visibility.Visible;
                    ui_rctBottomLeftGrip.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Stops the widget splash thread by running, synchronously on its own dispatcher, a step
        /// that clears IsAliveStatus and calls InvokeShutdown. It then drops the static reference
        /// so WidgetBase no longer reaches the closed splash, and finally raises ApplicationClosed
        /// with this window as the sender.
        /// </summary>
        private void MainWindow_Closed(object obj, EventArgs args)
        {
            if (CalleVex.UI.Controls.WidgetBase.WidgetSplash != null && CalleVex.UI.Controls.WidgetBase.WidgetSplash is WidgetSplashWindow)
            {
                WidgetSplashWindow wds = CalleVex.UI.Controls.WidgetBase.WidgetSplash as WidgetSplashWindow;
                wds.Dispatcher.Invoke(DispatcherPriority.Normal,
                (Action)(() =>
                {
                    wds.IsAliveStatus = false;
                    wds.Dispatcher.InvokeShutdown();
                }));

                CalleVex.UI.Controls.WidgetBase.WidgetSplash = null;
            }
            if (m_myEvent != null)
                m_myEvent.Invoke(this, new EventArgs());
        }
        public void OnPreviewKeyDown(object obj, KeyEventArgs args)
        {

        }
        /// <summary>
        /// Called on the main window's thread when the value changes. It copies the text to the
        /// splash label through a synchronous Invoke on the splash dispatcher, because the label
        /// belongs to the splash thread. Nothing happens once _splashWindow is null.
        /// </summary>
        private static void OnSplashTextChanged(DependencyObject depObj,
                                                DependencyPropertyChangedEventArgs e)
        {
            MainWindow mainWindow = depObj as MainWindow;
            if (mainWindow != null && mainWindow._splashWindow != null)
                mainWindow._splashWindow.Dispatcher.Invoke
                (
                    DispatcherPriority.Normal,
                    new Action
                    (
                        () => mainWindow._splashWindow.ui_tbkVer.Text = e.NewValue as string
                    )
                );
        }
        /// <summary>
        /// Follows the same pattern as OnSplashTextChanged, but for the progress bar; NewValue is
        /// unboxed as double to match the registered type.
        /// </summary>
        private static void OnSplashPercentChanged(DependencyObject depObj,
                                                DependencyPropertyChangedEventArgs e)
        {
            MainWindow mainWindow = depObj as MainWindow;
            if (mainWindow != null && mainWindow._splashWindow != null)
                mainWindow._splashWindow.Dispatcher.Invoke
                (
                    DispatcherPriority.Normal,
                    new Action
                    (
                        () => mainWindow._splashWindow.ui_pgbPercent.Value = (double)e.NewValue
                    ))
                ;
        }

        /// <summary>
        /// None means no listed process was left running; each other value names the group whose
        /// processes the user chose not to end.
        /// </summary>
        private enum CheckNPSorPMPExistResult
        {
            NewPCStudio = 0,
            PCManagerPlus = 1,
            Melon = 2,
            Dosirak = 3,
            None = 4
        }

        /// <summary>
        /// Takes one snapshot of running processes and checks four name groups in order, asking
        /// each time whether to end the matches. Yes ends them and moves on to the next group; No
        /// returns that group's value at once, so later groups are not checked. Names are compared
        /// ignoring case against ProcessName, which has no .exe suffix. An exception from Kill is
        /// not caught here and reaches the constructor's outer catch.
        /// </summary>
        private CheckNPSorPMPExistResult CheckNPSorPMPExist()
        {
            string[] psNames = { "AMCOMS~1", "PCManagerPlus_Main" };

            // get all running processes
            Process[] processes = Process.GetProcesses();

            List<Process> psList = new List<Process>();
            foreach (Process item in processes)
            {
                foreach (string psName in psNames)
                {
                    if (item.ProcessName.ToUpper() == psName.ToUpper())
                    {
                        psList.Add(item);
                    }
                }

                // KIESTRANS-3239 FUSBCommander가 실행되어있으면 강제종료함.(설치관련)
                if (item.ProcessName.ToUpper() == "FUSBCOMMANDER")
                {
                    // These two kills run inside the first scan, before any prompt, and happen
                    // even if startup stops afterwards.
                    item.Kill();
                }

                // KIESTRANS-3341 SelfMV2가 실행되어있으면 강제종료함.(SwingProject)
                if (item.ProcessName.ToUpper() == "SELFMV2")
                {
                    item.Kill();
                }
            }

            // find platform process
            if (psList.Count > 0)
            {
                // Yes ends every matched process of the first group; No returns the value that
                // makes the constructor stop.
                if (SubFrameWindow.MessageBoxWindowPopup(TypedMessagePanel.MessageType.ERROR, Res.CMN_MSG_KillPMP, Res.CMN_MainTitle, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                {
                    foreach (var item in psList)
                    {
                        item.Kill();
                    }
                }
                else
                {
                    return CheckNPSorPMPExistResult.PCManagerPlus;
                }
            }

            // The same list is reused for each group, so it is cleared before the next group fills
            // it.
            psList.Clear();

            {
                string[] psNames2 = { "NewPCStudio", "NPSAgent" };

                // Later groups scan the original snapshot again, so it still holds processes
                // already killed; their names do not match the later groups.
                foreach (Process item in processes)
                {
                    foreach (string psName in psNames2)
                    {
                        if (item.ProcessName.ToUpper() == psName.ToUpper())
                        {
                            psList.Add(item);
                        }
                    }
                }

                // find platform process
                if (psList.Count > 0)
                {
                    if (SubFrameWindow.MessageBoxWindowPopup(TypedMessagePanel.MessageType.ERROR, Res.CMN_MSG_KillNPS, Res.CMN_MainTitle, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                    {
                        foreach (var item in psList)
                        {
                            item.Kill();
                        }
                    }
                    else
                    {
                        return CheckNPSorPMPExistResult.NewPCStudio;
                    }
                }

                psList.Clear();
            }

            {
                string[] psNames2 = { "Dosirak" };

                foreach (Process item in processes)
                {
                    foreach (string psName in psNames2)
                    {
                        if (item.ProcessName.ToUpper() == psName.ToUpper())
                        {
                            psList.Add(item);
                        }
                    }
                }

                // find platform process
                if (psList.Count > 0)
                {
                    if (SubFrameWindow.MessageBoxWindowPopup(TypedMessagePanel.MessageType.ERROR, Res.CMN_MSG_KillDosirak, Res.CMN_MainTitle, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                    {
                        foreach (var item in psList)
                        {
                            item.Kill();
                        }
                    }
                    else
                    {
                        return CheckNPSorPMPExistResult.Dosirak;
                    }
                }

                
            }
             
            {
                psList.Clear();

                string[] psNames3 = { "Melon" };

                foreach (Process item in processes)
                {
                    foreach (string psName in psNames3)
                    {
                        if (item.ProcessName.ToUpper() == psName.ToUpper())
                        {
                            psList.Add(item);
                        }
                    }
                }

                // find SW platform process
                if (psList.Count > 0)
                {
                    if (SubFrameWindow.MessageBoxWindowPopup(TypedMessagePanel.MessageType.ERROR, Res.CMN_MSG_KillMelon, Res.CMN_MainTitle, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                    {
                        foreach (var item in psList)
                        {
                            item.Kill();
                        }
                    }
                    else
                    {
                        return CheckNPSorPMPExistResult.Melon;
                    }
                }
            }

            // Reached only when every group had no matches or the user agreed to end them.
            return CheckNPSorPMPExistResult.None;
        }
    }
}
