/*
 * Manages one system tray icon that is removed once the main window is shown. CreateIcon builds
 * the icon from the embedded resource, or from a file if that fails, and starts a 500 ms timer
 * that polls the RunningSideSyncMode registry value. CreateContextMenu must come after CreateIcon,
 * because it does nothing without the icon. Balloon messages become ToastPopupWindow instances
 * that are queued on the UI dispatcher and shown one after another. Opening the main window, from
 * the menu or when the registry value drops to 0, disposes the icon; after that, CancelAction,
 * tooltip and popup calls have no effect.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows;
using System.Drawing;
using Kies.MainFrame;
using Kies.UI.Dialogs;
using Microsoft.Win32;
using Kies.Common.Util;
using System.Threading;

namespace Kies.TrayIcon
{
    public static class TrayIconManager
    {
        /// <summary>
        /// Null before CreateIcon and again after the icon is disposed; most members check it to
        /// decide whether the tray is active.
        /// </summary>
        private static NotifyIcon notifyIcon;

        /// <summary>
        /// Set by CreateContextMenu and cleared together with the icon in StartKiesClick.
        /// </summary>
        private static MenuItem cancelBackupMenu = null;

        private static Action cancelAction = null;
        /// <summary>
        /// A non-null value enables the cancel menu item and null disables it. Without an icon, the
        /// assignment is dropped and the getter keeps returning the old action.
        /// </summary>
        public static Action CancelAction
        {
            set 
            { 
                if(notifyIcon != null)
                {
                    cancelAction = value;
                    SetBackupCancelMenuEnabled(value!=null);
                }
            }

            get
            {
                return cancelAction;
            }
        }

        /// <summary>
        /// The toast queued most recently. A new toast is chained behind it instead of being shown
        /// at once, and this returns to null when a window raises NomorePopupAction.
        /// </summary>
        private static ToastPopupWindow lastPopupWindow = null;
        /// <summary>
        /// Guards the read-and-replace of lastPopupWindow in ShowBalloonMessage.
        /// </summary>
        private static object lockObj = new object();

        private static System.Threading.Timer TrayIconOpenWindowCheckTimer = null;

        public static void CreateIcon()
        {
            // Repeat calls return early, so only one icon and one polling timer are created.
            if (notifyIcon != null)
                return;

            notifyIcon = new NotifyIcon();
            // The packaged resource is tried first; only if it has no stream is the icon loaded
            // from the working directory.
            var stream_ = System.Windows.Application.GetResourceStream(new Uri("/Kies;Component/kies_logo.ico", UriKind.Relative));
            if (stream_ != null && stream_.Stream != null)
            {
                notifyIcon.Icon = new Icon(stream_.Stream);
            }
            else
            {
                notifyIcon.Icon = new Icon("kies_logo.ico");
            }
            notifyIcon.Visible = true;
            notifyIcon.Text = Kies.Locale.Resources.Res.MNU_Kies;
            RunTrayIconOpenWindowCheckTimer();
        }

        public static void CreateContextMenu()
        {
            // Does nothing unless CreateIcon has already run.
            if (notifyIcon != null)
            {
                ContextMenu contextMenu1 = new System.Windows.Forms.ContextMenu();
                try
                {
                    MenuItem _startKiesMenu = new MenuItem();
                    _startKiesMenu.Name = "ui_menuStartKies";
                    _startKiesMenu.Enabled = true;
                    _startKiesMenu.Index = 0;
                    _startKiesMenu.Text = Kies.Locale.Resources.Res.MNU_StartKies;
                    _startKiesMenu.Click += new EventHandler(StartKiesClick);

                    cancelBackupMenu = new System.Windows.Forms.MenuItem();
                    cancelBackupMenu.Name = "ui_menuCancelBackup";
                    // Starts disabled even if CancelAction was set earlier; only a later
                    // assignment enables it.
                    cancelBackupMenu.Enabled = false;
                    cancelBackupMenu.Index = 1;
                    cancelBackupMenu.Text = Kies.Locale.Resources.Res.MNU_BackupCancel;
                    cancelBackupMenu.Click += new EventHandler(CancelBackupClick);

                    contextMenu1.MenuItems.AddRange(new MenuItem[] { _startKiesMenu, cancelBackupMenu });
                }
                catch
                {
                }

                // Attached even if building the items threw, in which case the menu may have no
                // items.
                notifyIcon.ContextMenu = contextMenu1;
            }
        }

        static void CancelBackupClick(object sender, EventArgs e)
        {
            // The cancel action runs only after the user answers Yes, and it is read at that
            // moment, so it may be null.
            if (KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_BackupCancelWarning, Kies.Locale.Resources.Res.MNU_Kies, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                if (CancelAction != null)
                    CancelAction();
            }
        }

        static void SetBackupCancelMenuEnabled(bool enabled)
        {
            // Writes Enabled only when the value actually changes, and skips the write while no
            // menu exists.
            if(cancelBackupMenu!=null && cancelBackupMenu.Enabled != enabled)
                cancelBackupMenu.Enabled = enabled;
        }

        public static void ShowBalloonMessage(string text)
        {
            // Defaults to the application title and a 3000 ms display time.
            ShowBalloonMessage(text, Kies.Locale.Resources.Res.MNU_Kies, 3000, null);
        }

        public static void ShowBalloonMessage(string text, string title)
        {
            ShowBalloonMessage(text, title, 3000, null);
        }

        public static void ShowBalloonMessage(string text, string title, int durationMs, Action nomorePopupActionCallback)
        {
            // Posted to the WPF dispatcher, so the window is built on the UI thread whatever
            // thread calls this; the method returns before the toast exists.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(
                () =>
                {
                    lock(lockObj)
                    {
                        if(notifyIcon!=null)
                        {
                            ToastPopupWindow window= new ToastPopupWindow(text, title, durationMs);
                            // When a toast raises this, the queue counts as empty, so the next
                            // toast is shown directly, and the caller's callback runs.
                            window.NomorePopupAction = () =>
                                {
                                    lastPopupWindow = null;

                                    if (nomorePopupActionCallback != null)
                                        nomorePopupActionCallback();
                                };

                            // Example: while toast A is pending, B arrives, so
                            // A.NextPopupShowAction becomes B.Show and B becomes the last toast; a
                            // later C chains behind B, giving the order A, B, C.
                            if (lastPopupWindow != null)
                            {
                                lastPopupWindow.NextPopupShowAction = new Action(window.Show);
                                lastPopupWindow = window;
                            }
                            else
                            {
                                lastPopupWindow = window;
                                lastPopupWindow.Show();
                            }
                        }
                    }
                }));
        }
        public static void SetTooltipText(string text)
        {
            if (notifyIcon != null)
            {
                App.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Checked again inside the posted action, because the icon may be disposed
                    // between posting and running.
                    if (notifyIcon != null)
                        notifyIcon.Text = text;
                }));
            }
        }
        private static void RunTrayIconOpenWindowCheckTimer()
        {
            if (TrayIconOpenWindowCheckTimer == null)
            {
                // Writes 1 before polling starts. The callback then runs at once (due time 0) and
                // every 500 ms after that on a thread-pool thread.
                RegistryManager.SetValue<int>("", "RunningSideSyncMode", 1, RegistryValueKind.DWord);
                TrayIconOpenWindowCheckTimer = new System.Threading.Timer(new TimerCallback(p =>
                    {
                        // Once the value reads 0, the timer stops and the main window is opened on
                        // the UI thread.
                        if (RegistryManager.GetValue<int>("", "RunningSideSyncMode", 0) == 0)
                        {
                            StopTrayIconOpenWindowCheckTimer();
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                StartKiesClick(null, null);
                                
                            }));
                        }
                    }), null, 0, 500);
            }
        }

        private static void StopTrayIconOpenWindowCheckTimer()
        {
            if (TrayIconOpenWindowCheckTimer != null)
            {
                TrayIconOpenWindowCheckTimer.Dispose();
                TrayIconOpenWindowCheckTimer = null;
                // The value is reset to 0 only when a timer was actually running.
                RegistryManager.SetValue<int>("", "RunningSideSyncMode", 0, RegistryValueKind.DWord);
            }
        }

        static void StartKiesClick(object sender, EventArgs e)
        {
            App app = System.Windows.Application.Current as App;

            if (app != null)
            {
                if (notifyIcon != null)
                {
                    // Clears the background side-sync flag before the window is made visible.
                    app.IsKiesAutoBackupSideSync = false;
                    app.MainWindow.Visibility = Visibility.Visible;
                    app.MainWindow.Show();
                    KiesPopupFrame.SetPopupOpacity(1);
                    // Disposing the icon ends tray mode; the null fields make later tray calls
                    // no-ops.
                    notifyIcon.Dispose();
                    notifyIcon = null;
                    cancelBackupMenu = null;
                }
            }
        }

        public static void Dispose()
        {
            if (notifyIcon != null)
            {
                notifyIcon.Dispose();
                notifyIcon = null;
            }
            // Also stops the polling timer, which writes 0 back to RunningSideSyncMode.
            StopTrayIconOpenWindowCheckTimer();
        }
    }
}
