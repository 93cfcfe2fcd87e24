/*
 * Hosts a media-sharing widget that either builds its own view inside a sub-frame or hands the
 * user over to a separately installed program. The choice comes from a per-user registry value
 * read in InitializeSubFrame. In the local path the widget creates the main view and frame and
 * stores them in static fields that GetMainFrame and GetMainView hand to other code. It also hooks
 * key and close events, and the close handler tears down players, native service layers, list view
 * models and view bindings in a fixed, staged order. In the external path, background threads
 * launch or locate the program's window and bring it to the front.
 */
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
namespace CalleVex.Widget.DLNA
{
    using CalleVex.UI.Controls;
    using CalleVex.UI.Events;
    using CalleVex.Widget.DLNA.View;
    using CalleVex.Widget.DLNA.ViewModels;
    using System.Diagnostics;
    using System;
    using Microsoft.Win32;
    using System.IO;
    using System.Threading;
    using CalleVex.Common.Resources;
    using System.Runtime.InteropServices;
    using CalleVex.Common;
    using CalleVex.Common.Util;
    using System.Windows.Data;
    using CalleVex.UI;

    public class DLNAWidget : WidgetBase
    {
        #region Variable

        /// <summary>
        /// Static, so every instance and every caller of GetMainFrame/GetMainView share one frame
        /// and one view. Both stay null until the local branch of InitializeSubFrame runs, and both
        /// are set back to null at the end of the close handler.
        /// </summary>
        private static SubFrame _mainFrame = null;
        private static DLNAMainWindow _mainView = null;

        private static string downloadUrl = @"http://downloads.example/AllShare.jsp";
        private static string mutexID = "Guid({16B60BC5-322B-4685-B72C-127B8F9FE1C4})";
        /// <summary>
        /// Process started by activateAllShare; the same background thread later blocks on it with
        /// WaitForExit.
        /// </summary>
        private Process Proc;
        /// <summary>
        /// Set by UseAllShareLink from the install-path registry value, then read by
        /// activateAllShare on another thread.
        /// </summary>
        private string exePath = "";
        private static Mutex _mutex;
        private const string REG_KEY_ENABLELUA = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\policies\System";
        private const string REG_VALUE_ENABLELUA = "EnableLUA";
        #endregion

        /// <summary>
        /// FindWindow
        /// </summary>
        /// <param name="lpClassName"></param>
        /// <param name="lpWindowName"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// ShowWindow
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="nCmdShow"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);

        /// <summary>
        /// SetForegroundWindow
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        #region Function

        public DLNAWidget()
        {
            this.Title = Res.WIDGETDOCK_ITEMTITLE_CHW;
            this.Description = Res.CHW_MainDescription;

            this.WidgetIconUri = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/form_dock_dlna.png";
            this.WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/dlna_title_icon.png";

            this.StartUpWidth = 895;
            this.StartUpHeight = 560;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void InitializeSubFrame()
        {
            // Base initialization runs first so its setup is in place before this method assigns
            // MainSubFrame and hooks events.
            base.InitializeSubFrame();

            // Registry.GetValue returns the given default "" when the value is missing and null
            // when the key is missing. Either way the comparison below fails, so only the exact,
            // case-sensitive string "LOCAL" selects the built-in view.
            string sMode = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies", "AllShareMode", "");
            if (!("LOCAL".Equals(sMode)))
            {
                // This branch sets no sub-frame, close handler or key handler, so _mainFrame and
                // _mainView stay null and the static getters below throw.
                UseAllShareLink();
            }
            else
            {
                _mainView = new DLNAMainWindow();
                _mainFrame = new BigSubFrame(_mainView, this.Title, null, this.WidgetTopIconUri);

                this.MainSubFrame = _mainFrame;

                this.MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.DLNA;component/Images/dlna_title_icon_dim.png"));

                this.MainSubFrame.MinWidth = 895;
                this.MainSubFrame.MinHeight = 389;
                this.MainSubFrame.Width = this.StartUpWidth;
                this.MainSubFrame.Height = this.StartUpHeight;
                // With the start-up size of 895 by 560, the view gets 895 - 32 = 863 wide and 560
                // - 96 - 1 = 463 high.
                _mainView.Width = this.StartUpWidth - (16 * 2);
                _mainView.Height = this.StartUpHeight - (32 * 3) - 1;
                _mainView.DlnaSubFrame = this.MainSubFrame;

                // Registered only here, so the teardown in DLNAWidget_WidgetClose runs only for
                // widgets built in local mode.
                this.WidgetClose += new WidgetCloseHanlder(DLNAWidget_WidgetClose);
                this.MainSubFrame.SubFrameKeyDown += new System.Windows.Input.KeyEventHandler(MainSubFrame_SubFrameKeyDown);

                if (this.MainSubFrame as BigSubFrame != null)
                {
                    BigSubFrame tmp = this.MainSubFrame as BigSubFrame;

                    // Binds the dim property of both buttons to the frame's IsDIM, so the buttons
                    // dim and undim along with the frame without further code.
                    Binding binding001 = new Binding("IsDIM");
                    binding001.Source = tmp;
                    _mainView.ui_btnPopupGuide.SetBinding(btnSystemGroupStyle.IsDimProperty, binding001);
                    _mainView.ui_btnSetting.SetBinding(btnSystemGroupStyle.IsDimProperty, binding001);
                }
            }
        }

        private void MainSubFrame_SubFrameKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {            
            // Only the first press of a held key reaches the player; auto-repeat events are
            // dropped.
            if (e.IsRepeat)
                return;

            // KeyStates is a flags value, so these equality tests drop only events whose state is
            // exactly Toggled or exactly None, meaning the key is not down. A press arriving as
            // Down, or as Down combined with Toggled, still passes through.
            if ( e.KeyStates == KeyStates.Toggled || e.KeyStates == KeyStates.None )
                return;

            PlayerManager.Instance.SetKeyDown(sender, e);
        }

        /// <summary>
        /// Tears down everything built in local mode. Each stage has its own try/catch, so an
        /// exception in one stage is only logged and the later stages still run. A null _mainView
        /// therefore makes only the stages that touch it fail and log.
        /// </summary>
        private void DLNAWidget_WidgetClose(object obj, System.EventArgs args)
        {
            Global.DebugLog("DLNAWidget_WidgetClose(ENTER)");

            // Cleared before anything else is stopped, so code that checks this flag sees the
            // widget as no longer working for the rest of the teardown.
            DLNAManager.AllShraeWidgetWorking = false;

            try
            {
                if (_mainView != null)
                {
                    if (_mainView.mainVM.initThread != null && _mainView.mainVM.initThread.IsAlive)
                    {
                        // The init thread is stopped before the search timers and lists are
                        // cleared, so it cannot add entries to collections that are being emptied.
                        _mainView.mainVM.initThread.Abort();
                    }
                    _mainView.mainVM.initThread = null;

                    _mainView.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Stop();
                    _mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Stop();
                }
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }

            try
            {
                // Full screen is left before the media is stopped and the player closed, using the
                // same toggle call that entered it.
                if (PlayerManager.Instance.PlayerInfo.FullScreen)
                    PlayerManager.Instance.FullScreenPlayer();

                PlayerManager.Instance.StopMedia(false);

                Global.DebugLog("[1] Close Player");

                PlayerManager.Instance.SetClose();

                DMRListViewModel.Instance.SetClose();
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }

            Global.DebugLog("[2] Stop DAPI");
            try
            {
                dapi_err_code dapiErr = dapi_err_code.DERR_NO_ERROR;
                dapiErr = DmcManager.Instance.getDAPI().DAPI_TERMINATE();
                if (dapiErr != dapi_err_code.DERR_NO_ERROR)
                {
                    Global.DebugLog("Fail to close DAPI:" + dapiErr);
                }
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }

            Global.DebugLog("[3] Stop DRAPI");
            try
            {
                // The renderer layer is stopped only if it reports the started state, and
                // terminated only if that stop returned no error. A failed stop skips termination
                // and is only logged.
                if (DmrManager.Instance.DmrState == DRAPI_STATE.DRAPI_STARTED)
                {
                    derr err = derr.DRERR_NO_ERROR;
                    err = DmrManager.Instance.DMRHelper.DMR_STOP();
                    if (err == derr.DRERR_NO_ERROR)
                    {
                        err = DmrManager.Instance.DMRHelper.DMR_TERMINATE();
                        if (err != derr.DRERR_NO_ERROR)
                        {
                            Global.DebugLog("Fail to terminate DRAPI:" + err);
                        }
                    }
                    else
                    {
                        Global.DebugLog("Fail to stop DRAPI:" + err);
                    }
                }
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }


            try
            {
                Global.DebugLog("[4] Stop DirectoryList");

                // The worker thread that adds media info is killed before the lists are cleared,
                // so it cannot refill them afterwards.
                DirectoryListViewModel.Instance.KillAddMediaInfoThread();

                foreach( var d in DirectoryListViewModel.Instance.DIR_LIST )
                {
                    d.MEDIALIST.Clear();
                }

                DirectoryListViewModel.Instance.DIR_LIST.Clear();
                DirectoryListViewModel.Instance.SelectedItems.Clear();

                _mainView.DIR_LIST_VIEW.ClearBindings();
                _mainView.DIR_LIST_VIEW = null;
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }


            try
            {
                Global.DebugLog("[5] Stop DMSList");

                // The loop and Clear run under a lock on DMS_LIST itself, so other code that locks
                // the same list cannot change it while each element's worker thread is killed.
                lock (DMSListViewModel.Instance.DMS_LIST)
                {
                    foreach (DMSElement dms in DMSListViewModel.Instance.DMS_LIST)
                    {
                        dms.KillAddDMSThread();
                    }

                    DMSListViewModel.Instance.DMS_LIST.Clear();
                }

                _mainView.DMS_LIST_VIEW.ClearBindings();
                _mainView.DMS_LIST_VIEW = null;
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }

            try
            {
                // Header layouts are saved while the list views still exist; the later steps clear
                // their bindings and set them to null.
                _mainView.CONTENT_LIST_VIEW.SaveListViewHeader();
                _mainView.IMAGE_LIST_VIEW.SaveListViewHeader();
                _mainView.VIDEO_LIST_VIEW.SaveListViewHeader();
                _mainView.SOUND_LIST_VIEW.SaveListViewHeader();

                Global.DebugLog("[6] Stop ContentListVIew");

                ContentListViewModel.Instance.RootElement.SubElement.Clear();

                ContentListViewModel.contentsList = null;
                ContentListViewModel.imageList = null;
                ContentListViewModel.soundList = null;
                ContentListViewModel.videoList = null;

                _mainView.CONTENT_LIST_VIEW.ClearBindins();
                _mainView.IMAGE_LIST_VIEW.ClearBindins();
                _mainView.VIDEO_LIST_VIEW.ClearBindins();
                _mainView.SOUND_LIST_VIEW.ClearBindins();

                _mainView.CONTENT_LIST_VIEW = null;
                _mainView.IMAGE_LIST_VIEW = null;
                _mainView.VIDEO_LIST_VIEW = null;
                _mainView.SOUND_LIST_VIEW = null;
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }

            try
            {
                Global.DebugLog("[7] Stop DMRList");

                DMRListViewModel.Instance.DMR_LIST.Clear();

                _mainView.DMR_LIST_VIEW.ClearBindings();
                _mainView.DMR_LIST_VIEW = null;
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }

            try
            {
                Global.DebugLog("[8] Clear Player");
                if(PlayerManager.Instance.dlnaPlayer != null)
                {
                    // The end-position event is removed before the player reference is dropped, so
                    // it no longer calls back into this widget.
                    PlayerManager.Instance.dlnaPlayer.removeEndPositionEvent();
                    PlayerManager.Instance.dlnaPlayer = null;
                }
            }
            catch ( Exception ex ) { Global.DebugLog(ex.ToString()); }

            try
            {
                Global.DebugLog("[9] Clear MainWindow");
                _mainView.ClearBindings();
                _mainView = null;
                _mainFrame = null;

                // Runs after the view, frame and list references are cleared, so their memory can
                // be reclaimed right away.
                GC.Collect();
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }

            Global.DebugLog("DLNAWidget_WidgetClose(EXIT)");
        }
        #endregion

        /// <summary>
        /// Throws NotSupportedException instead of returning null whenever no local-mode frame
        /// exists: before initialization, in external mode, or after the widget has closed.
        /// </summary>
        internal static SubFrame GetMainFrame()
        {
            if (_mainFrame == null)
            {
                throw new NotSupportedException();
            }
            return _mainFrame;
        }

        internal static DLNAMainWindow GetMainView()
        {
            if (_mainView == null)
            {
                throw new NotSupportedException();
            }
            return _mainView;
        }


        #region UseAllShareForDLNA

        /// <summary>
        /// If the install-path value is missing, GetValue returns null and the path becomes only
        /// the file name with a leading backslash, which File.Exists then checks like any other
        /// path.
        /// </summary>
        private void UseAllShareLink()
        {
            try
            {
                this.exePath = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\Quavilor\\AllShare", "InstallPath", "") + "\\AllShare.exe";
                bool bResult = File.Exists(exePath);
                if (bResult)
                {
                    // Launching and waiting happen on a background thread, so the UI thread is not
                    // blocked and the thread does not keep the process alive.
                    Thread thAllShare = new Thread(activateAllShare);
                    thAllShare.IsBackground = true;
                    thAllShare.Start();
                }
                else
                {
                    // When the program is not found, the splash is hidden, the download page opens
                    // in the browser, and a polling thread waits for the program's window to
                    // appear.
                    CalleVex.UI.Controls.WidgetBase.WidgetSplash.SplashHide();
                    System.Diagnostics.Process.Start("iexplore.exe", downloadUrl);

                    Thread th = new System.Threading.Thread(CheckAllShareRunningState);
                    th.IsBackground = true;
                    th.Start();
                }
            }
            catch (Exception e)
            {
                // Any failure here, such as from the registry read or process start, is logged and
                // the widget is left without a view.
                OBRARENLogger.OutputDebugString(e.ToString());
            }
        }

        private void activateAllShare()
        {
            // A true result means the named mutex was free, so a new process is started. Otherwise
            // the existing window, if found by title, is restored and brought to the front.
            if (checkAllShareProcess())
            {
                Proc = Process.Start(exePath);
                // The splash is hidden only after the 3000 ms pause. WaitForExit then blocks this
                // background thread until the started program exits.
                Thread.Sleep(3000);
                CalleVex.UI.Controls.WidgetBase.WidgetSplash.SplashHide();
                if (Proc != null)
                {
                    Thread th = new System.Threading.Thread(CheckAllShareRunningState);
                    th.IsBackground = true;
                    th.Start();
                    Proc.WaitForExit();
                    Global.DebugLog("Exit AllShare");
                }
            }
            else
            {
                CalleVex.UI.Controls.WidgetBase.WidgetSplash.SplashHide();
                IntPtr hWnd = FindWindow(null, "AllShare");
                if (hWnd != IntPtr.Zero)
                {
                    ShowWindow(hWnd, 9); //9 = RECTORE //1 = Normal
                    SetForegroundWindow(hWnd);
                }
            }
        }

        private bool checkAllShareProcess()
        {
            try
            {
                // Opens or creates the named mutex and tries to take it without waiting. If
                // another holder owns it, WaitOne(0) returns false and the method reports false.
                // On success the mutex is released and closed at once, so this method only probes
                // and never keeps ownership. Any exception also yields false.
                _mutex = new Mutex(false, DLNAWidget.mutexID);
                if (!_mutex.WaitOne(0, false))
                {
                    //Check whether AllShare proess is running. If it is runnig the Mutex object is no more.
                    _mutex.Close();
                    return false;
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return false;
            }
            _mutex.ReleaseMutex();
            _mutex.Close();
            return true;
        }

        /// <summary>
        /// Polls every 1000 ms with no limit on attempts, and the loop ends only once a window with
        /// the program's title is found, restored and brought to the front. Because it runs on a
        /// background thread, it does not keep the process alive if the window never appears.
        /// </summary>
        private void CheckAllShareRunningState()
        {
            bool bAllShareFlag = true;
            while (bAllShareFlag)
            {
                IntPtr hWnd = FindWindow(null, "AllShare");
                if (hWnd != IntPtr.Zero)
                {
                    ShowWindow(hWnd, 9); //9 = RECTORE //1 = Normal
                    SetForegroundWindow(hWnd);
                    Global.DebugLog("AllShare starts!!!");
                    break;
                }
                Thread.Sleep(1000);
            }

        }
        #endregion
    }
}
