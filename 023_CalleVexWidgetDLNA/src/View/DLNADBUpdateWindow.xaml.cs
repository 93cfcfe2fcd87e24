/*
 * Shows a popup while the media server service rebuilds its database, and closes it once the
 * rebuild ends. When the control loads, a background thread polls the service every second until
 * the build reports done, the service stops running or an exception is caught. The thread then
 * shows a result message on the UI thread, waits two seconds and closes the SubFrameInstance
 * frame. The Cancel button, the frame's PreviewClose event and Unloaded all send a force-stop to
 * the service. They share the isCompleted and isExit flags with the worker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Threading;
using System.Resources;
using System.Runtime.CompilerServices;

using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.Media;
using CalleVex.Common;
using CalleVex.UI.Controls;
using System.ServiceProcess;
using CalleVex.Common.Resources;
using System.Windows.Threading;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// DLNA DB 업데이트 팝업 View XML Side
    /// </summary>
    public partial class DLNADBUpdateWindow : UserControl
    {
        /// <summary>
        /// Set under lock so that a repeated Loaded event starts only one worker thread.
        /// </summary>
        private bool _loadedFlag = false;
        private Thread _updateThread = null;
        /// <summary>
        /// Set by the worker when the service reports build status 1. Cancel, PreviewClose and
        /// Unloaded check it to skip the force-stop.
        /// </summary>
        private bool isCompleted = false;
        /// <summary>
        /// Set on the UI thread when a force-stop is sent. A second Cancel or close then passes
        /// through instead of stopping again.
        /// </summary>
        private bool isExit = false;
        /// <summary>
        /// Set by the worker when the service is found not running during polling.
        /// </summary>
        private bool isFailed = false;

        public DLNADBUpdateWindow()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                if (_loadedFlag)
                    return;

                _loadedFlag = true;
            }
            {
                ThreadStart entry = new ThreadStart(UpdateThread);

                _updateThread = new Thread(entry);
                // A background thread does not keep the process alive if the app exits during a
                // rebuild.
                _updateThread.IsBackground = true;
                _updateThread.Start();
            }

            // The frame for PreviewClose comes from the inherited MainSubFrame dependency
            // property.
            SubFrame _subFrameInstance = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);

            if (_subFrameInstance != null)
            {
                _subFrameInstance.PreviewClose += new FeedbackEventHandler(PreviewClose);
            }
        }

        /// <summary>
        /// While the service runs and the build is unfinished, the first close attempt sends a
        /// force-stop and vetoes the close. The worker's loop then ends, and the worker shows the
        /// cancel message and closes the frame.
        /// </summary>
        private void PreviewClose(object obj, FeedbackEventArgs args)
        {
            ServiceControllerStatus dmsStatus = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (dmsStatus == ServiceControllerStatus.Running)
            {
                if (isCompleted == false && isExit == false)
                {
                    DmsManager.Instance.send_DMS_MSG_CMD_SET_FORCE_SYNC_STOP();
                    isExit = true;
                    args.ContinueEvent = false;
                }
            }
        }

        /// <summary>
        /// Returns when status is 1 (isCompleted) or the service is not running (isFailed). A
        /// caught exception sets neither flag, so UpdateThread shows the completion message unless
        /// isExit is set.
        /// </summary>
        private void DBUpdate()
        {
            try
            {
                while (true)
                {
                    ServiceControllerStatus dmsStatus = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                    if (dmsStatus != ServiceControllerStatus.Running)
                    {
                        isFailed = true;
                        break;
                    }
                    int status;
                    int progrssPercent;
                    // Any status other than 1, or a nonzero return code, only logs and polls again
                    // after one second.
                    int retCodrSync = DmsManager.Instance.send_DMS_MSG_CMD_GET_BUILD_STATUS(out status, out progrssPercent);
                    if (0 == retCodrSync)
                    {
                        if (status != 1)
                        {
                            string message = "DB Updating";
                            Global.DebugLog(message);
                        }
                        else
                        {
                            isCompleted = true;
                            break;
                        }
                    }
                    else
                    {
                        string message = "DB Updating";
                        Global.DebugLog(message);
                    }

                    Thread.Sleep(1000);
                }
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());

            }
        }
        /// <summary>
        /// The message is chosen with isExit first. A cancelled build whose service then stopped
        /// shows the cancel message, not the error.
        /// </summary>
        public void UpdateThread()
        {
            DBUpdate();
            string strMsg = "";
            if (isExit)
            {
                strMsg = Res.MUA_UpdateCanceled;

            }
            else if (isFailed)
            {
                strMsg = Res.CHW_Msg_QuitServerByError + "\n" + Res.DSW_MSG_NODEVICE_DES2;
            }
            else
            {
                strMsg = Res.CHW_Msg_UpdateComplete;
            }

            // The text block and grids belong to the UI thread, so they are updated through the
            // dispatcher.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, 
                new Action(
                    delegate()
                    { 
                        this.tb_UpdateComplete.Text = strMsg;
                        grd_UpdateComplete.Visibility = Visibility.Visible;
                        grd_Update.Visibility = Visibility.Hidden;
                    }
                ));
            // Keeps the result message visible for two seconds before the frame closes.
            Thread.Sleep(2000);
            SubFrameInstance.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                new Action(
                    () =>
                    {
                        SubFrameInstance.Close();
                    }
                ));
        }

        /// <summary>
        /// Cancel has three cases. If the service is not running, the frame closes at once. If the
        /// build is still running, a force-stop is sent and the window stays open for the worker to
        /// report. Otherwise the frame closes.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ServiceControllerStatus dmsStatus = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (dmsStatus != ServiceControllerStatus.Running)
            {
                SubFrameInstance.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                    new Action(()=> {SubFrameInstance.Close();}));
                return;
            }
            else
            {
                if (isCompleted == false && isExit == false)
                {
                    DmsManager.Instance.send_DMS_MSG_CMD_SET_FORCE_SYNC_STOP();
                    isExit = true;
                }
                else
                {
                    SubFrameInstance.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                        new Action(()=> {SubFrameInstance.Close();}));
                    return;
                }
            }
        }

        /// <summary>
        /// If the build did not complete and the service is still running, a force-stop is sent
        /// first. Then a live worker thread is aborted and the frame is closed.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (isCompleted == false)
            {
                ServiceControllerStatus dmsStatus = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                if (dmsStatus == ServiceControllerStatus.Running)
                {
                    DmsManager.Instance.send_DMS_MSG_CMD_SET_FORCE_SYNC_STOP();
                }
            }
            if (_updateThread != null && _updateThread.IsAlive)
            {
                _updateThread.Abort();
            }
            SubFrameInstance.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                new Action(
                    ()=>{SubFrameInstance.Close();}
                ));
        }

        private SubFrame _subFrameInstance = null;
        /// <summary>
        /// The frame that the worker, Cancel and Unloaded close. It is assigned from outside this
        /// control.
        /// </summary>
        public SubFrame SubFrameInstance
        {
            get { return _subFrameInstance; }
            set { _subFrameInstance = value; }
        }
    }
}
