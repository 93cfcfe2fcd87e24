/*
 * Popup content for the calendar easy-start save. On its first load it initializes the workspace's
 * current service and subscribes to the parent frame's Closed event. OK closes the frame with an
 * OK result and then queues, at idle priority, an event asking the Calendar widget to pop up.
 * Cancel closes with a Cancel result. Closing through a button or through the frame itself resets
 * the static CalendarWidget mode flags and disposes the workspace view model. The isDisposed flag
 * makes that cleanup run once. SetFailUI turns a service error reason into a message in the
 * failure text block.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.Calendar.ViewModel;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.Calendar.View
{
    /// <summary>
    /// CalendarEzSaveView クラス
    /// 2012/07/24 syncStart
    /// シンプルインターフェースから起動したときの画面。
    /// </summary>
    public partial class CalendarEzSaveView : UserControl
    {
        /// <summary>
        /// 破棄済みかどうか
        /// </summary>
        private bool isDisposed;

        #region Properties
        /// <summary>
        /// ポップアップ窓のプロパティ
        /// オプション設定のウィンドウと、カレンダーの窓を切り替えするためのプロパティ
        /// </summary>
        public MessageBoxFrame ParentFrame { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// parameter
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// parameter
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Set state
        /// </summary>
        public ServiceState State
        {
            set
            {
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        ///  CalendarEzSaveView Constructor
        /// </summary>
        public CalendarEzSaveView()
        {
            InitializeComponent();

            // WPF can raise Loaded again when a control re-enters the visual tree. The handler
            // removes itself on its first call, so Initialize and the Closed subscription happen
            // once.
            Loaded += new RoutedEventHandler(this.CalendarEzSaveView_Loaded);
        }

        /// <summary>
        ///  CalendarEzSaveView Loaded event 
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">current object</param>
        private void CalendarEzSaveView_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= new RoutedEventHandler(this.CalendarEzSaveView_Loaded);

            // CalendarEasyStart sets DataContext to a CalendarWorkSpaceViewModel before the popup
            // is shown. The cast result is used without a null check.
            CalendarWorkSpaceViewModel wsvm = DataContext as CalendarWorkSpaceViewModel;

            wsvm.CurrentService.Initialize();

            // ParentFrame is set by CalendarEasyStart before the popup opens. This subscription
            // covers closes that do not go through the view's buttons.
            this.ParentFrame.Closed += Frame_Closed;
        }
        #endregion

        #region Events Handling
        /// <summary>
        /// クリックしたときのイベント（保存する）
        /// また、ファイル名、場所、タイトルなどを取得する
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">current object</param>
        private void ui_btnSaveAsClick(object sender, RoutedEventArgs e)
        {
            CalendarWorkSpaceViewModel wsvm = DataContext as CalendarWorkSpaceViewModel;
            IService service = wsvm.CurrentService;
        }
        #endregion

        #region Ok, Cancel 
        /// <summary>
        /// Cancelボタンを押して
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">current object</param>
        private void ui_btnCalcel_Click(object sender, RoutedEventArgs e)
        {
            this.OnCancel();
        }

        /// <summary>
        /// OKボタンを押して
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">current object</param>
        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        /// <summary>
        /// OKボタンを押して
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">current object</param>
        private void ui_btnFailedOK_Click(object sender, RoutedEventArgs e)
        {
            // The failure screen's OK closes with an OK result but does not queue the calendar
            // popup the way OnOK does.
            this.CloseWindow(true);
        }

        /// <summary>
        /// OnOK の処理
        /// </summary>
        protected virtual bool PrepareOK()
        {
            // Derived views can override this to return false, which makes OnOK stop before
            // anything is closed or logged.
            return true;
        }

        /// <summary>
        /// OnOK の処理
        /// </summary>
        protected virtual void OnOK()
        {
            if (this.PrepareOK() == false)
            {
                return;
            }
            OBRARENLogger.Log("CalendarEzSaveView.OnOK");

            // The frame is closed and cleaned up first. The calendar popup request is only queued
            // afterwards.
            this.CloseWindow(true);

            PopupWidget pw = CallCalendarWidget;
            // ApplicationIdle priority delays the call until the dispatcher has finished pending
            // higher-priority work, such as the close and layout.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, pw);
        }

        /// <summary>
        /// イージースタート画面は閉じる時、Calendarウィジェットを表示する。
        /// </summary>
        private void CallCalendarWidget()
        {
            // The request is sent as a WidgetEventAgent event from this view, aimed at the
            // Calendar widget with the PopupWidget event name.
            PopupBackupRestoreWidget widEvt = new PopupBackupRestoreWidget();
            widEvt.Destination = WidgetEventDestination.Calendar;
            widEvt.EventName = WidgetEventName.PopupWidget;
            WidgetEventAgent.CallEvent(this, widEvt);
        }

        /// <summary>
        /// Dispatcher.BeginInvoke takes a Delegate, so CallCalendarWidget is wrapped in this
        /// delegate type before being passed.
        /// </summary>
        delegate void PopupWidget();

        /// <summary>
        /// OnCancel の処理
        /// </summary>
        protected virtual void OnCancel()
        {
            this.CloseWindow(false);
        }

        /// <summary>
        /// ウィンドウを閉じる
        /// </summary>
        /// <param name="value"></param>
        private void CloseWindow(bool value)
        {
            OBRARENLogger.Log("CalendarEzSaveView.CloseWindow");
            // With no ParentFrame set, this method does nothing: no result is set and no cleanup
            // runs.
            if (this.ParentFrame != null)
            {
                // true maps to OK and false to Cancel. The result is stored on the frame before
                // Close is called.
                if (value == true)
                {
                    this.ParentFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
                }
                else
                {
                    this.ParentFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;
                }

                this.ParentFrame.Close();
                // This is the same cleanup as in Frame_Closed. Whichever of the two runs first
                // does it, and isDisposed stops the other from disposing the workspace again.
                if (!this.isDisposed)
                {
                    CalendarWidget._ezStartStart = false;
                    CalendarWidget._mode = ModeType.None;
                    CalendarWorkSpaceViewModel wsvm = DataContext as CalendarWorkSpaceViewModel;
                    wsvm.Dispose();

                    this.isDisposed = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// エラー表示
        /// </summary>
        /// <param name="err">エラーの状態</param>
        /// <returns>nothing</returns>
        public void SetFailUI(SerivceErrorReason err)
        {
            string text = "";

            // Three protocol-level errors share the "data changed, reloading" text. Any reason not
            // listed here falls through to the unknown-error text.
            if (err == SerivceErrorReason.StorageBusy)
            {
                text = Res.CMN_DeviceInUse;
            }
            else if (err == SerivceErrorReason.InvalidData || err == SerivceErrorReason.OverflowFrameSize || err == SerivceErrorReason.UnexpectedResponse)
            {
                text = Res.CMN_DeviceDataWasChanged_Reloading;
            }
            else if (err == SerivceErrorReason.DeviceFull)
            {
                text = Res.CMN_MemoryFull;
            }
            else if (err == SerivceErrorReason.ReceiveTimeoutError)
            {
                text = Res.CMN_ERROR_Device_No_response;
            }
            else if (err == SerivceErrorReason.LoadFailed)
            {
                text = Res.CMN_ERROR_Loading_failed;
            }
            else if (err == SerivceErrorReason.NotEnoughFreeMemory)
            {
                text = Res.PHB_MSG_WMFullSavingFail;
            }
            else
            {
                text = Res.CMN_ERROR_Unknown;
            }

            this.ui_tblkFailed.Text = text;
        }

        private delegate void StartEzMode();

        private void ui_btnYes_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// ダイアログで×ボタンを押したとき　ダイアログのコンテントが終了してないときの対応
        /// </summary>
        /// <param name="obj">送信する メッセージ ハンドラです</param>
        /// <param name="args">データ</param>
        void Frame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            OBRARENLogger.Log("CalendarEzSaveView.Frame_Closed");
            // The sender is expected to be the MessageBoxFrame subscribed to in the Loaded
            // handler. Unsubscribing here means this handler runs at most once.
            MessageBoxFrame mbf = obj as MessageBoxFrame;
            mbf.Closed -= this.Frame_Closed;
            // This guards against a second dispose when CloseWindow has already cleaned up.
            if (!this.isDisposed)
            {
                this.isDisposed = true;
                CalendarWidget._ezStartStart = false;
                CalendarWidget._mode = ModeType.None;
                CalendarWorkSpaceViewModel wsvm = DataContext as CalendarWorkSpaceViewModel;
                wsvm.Dispose();
            }
        }
    }
}
