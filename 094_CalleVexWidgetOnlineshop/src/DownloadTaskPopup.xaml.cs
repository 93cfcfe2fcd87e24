/*
 * Popup that shows the download folder read from the registry and keeps it current by polling once
 * a second on the control's dispatcher. The text and tooltip are rewritten only when the path
 * actually changes. The last polled path is the one the open-folder button sends to the MyComputer
 * destination. Cancel-all asks for confirmation before raising a download-wide cancel event, and
 * unloading the control stops the polling timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Web;
using System.Security.Cryptography;
using System.Windows.Threading;
using Microsoft.Win32;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Util;


namespace CalleVex.Widget.Onlineshop
{
    public partial class DownloadTaskPopup : UserControl
    {
        OnlineshopMainWindow _mainFrame;
        private DispatcherTimer _refreshSavePathTimerHandler;
        private string _savePath;

        //생성자
        public DownloadTaskPopup(OnlineshopMainWindow mainFrame)
        {
            InitializeComponent();
            _mainFrame = mainFrame;

            // 다운로드 경로
            this._savePath = RegistryManager.GetDownloadFolderPath();
            this.ui_txbSavePath.Text = _savePath;
            this.ui_txbSavePath.ToolTip = _savePath;

            this.InitializeRefreshSavePathTimer();
        }

        // 다운로드경로 갱신
        private bool InitializeRefreshSavePathTimer()
        {
            // The null check means repeated calls create at most one timer.
            if (_refreshSavePathTimerHandler == null)
            {
                // A one-second interval at Background priority runs each poll on this control's
                // dispatcher after higher-priority UI work.
                this._refreshSavePathTimerHandler = new DispatcherTimer(TimeSpan.FromMilliseconds(1000), DispatcherPriority.Background, TimerRefreshSavePath, this.Dispatcher);

                if (this._refreshSavePathTimerHandler == null)
                {
                    return false;
                }

                this._refreshSavePathTimerHandler.Start();
            }
            return true;
        }

        private void TimerRefreshSavePath(object sender, EventArgs args)
        {
            string savePath = RegistryManager.GetDownloadFolderPath();

            // Only a changed path rewrites the text block and tooltip, so an unchanged poll costs
            // just the registry read.
            if (savePath != _savePath)
            {
                this._savePath = savePath;
                this.ui_txbSavePath.Text = savePath;
                this.ui_txbSavePath.ToolTip = savePath;
            }
        }

        // 전체취소 버튼
        void DownloadAllCancel_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult resultBox = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Common.Resources.Res.GARTENIX_Downloading_Comment , Common.Resources.Res.CMN_Confirm, MessageBoxOption.YesNo);

            // Any answer other than Yes, including closing the box, leaves the downloads running.
            if (resultBox == MessageBoxResult.Yes)
            {
                DownloadEventArgs newEventArgs = new DownloadEventArgs();
                newEventArgs.EventName = DownloadEventName.CancelAllDownload;
                DownloadEvent.GenerateDownloadEvent(sender, newEventArgs);
            }
        }

        // 폴더열기 버튼
        void ui_OpenSaveFolder_Click(object sender, RoutedEventArgs e)
        {
            MyComputerEventArgs newEventArgs = new MyComputerEventArgs();
            newEventArgs.EventName = WidgetEventName.ChangeState;
            newEventArgs.Destination = WidgetEventDestination.MyComputer;
            // InitPath uses the cached path, which can lag a registry change by up to one poll
            // interval.
            newEventArgs.InitPath = this._savePath;
            
            WidgetEventAgent.CallEvent(this, newEventArgs);
        }

        private void DownloadTaskPopup_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stopping here ends the polling once the control leaves the visual tree.
            this._refreshSavePathTimerHandler.Stop();
        }
    }
}
