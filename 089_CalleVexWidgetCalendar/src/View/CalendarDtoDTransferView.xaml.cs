/*
 * Shows the progress of a calendar save between two devices inside a MessageBoxFrame. When the
 * control loads, it initializes the workspace's current service and registers OnNotifyHandler for
 * service notifications. It then marks the state as Saving, hooks the frame's Closed event and
 * fills three numbered step messages. During Saving or DataSaving, service notifications drive the
 * progress bar and percent text, while SetSaved and SetFailUI show the final outcome. Every close
 * path (either button or the frame itself) resets CalendarWidget's static mode flags and disposes
 * the workspace once, guarded by the shared isDisposed flag.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Widget.Calendar.ViewModel;

namespace CalleVex.Widget.Calendar.View
{
    /// <summary>
    /// CalendarDtoDTransferView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CalendarDtoDTransferView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Host frame that receives the dialog result. CloseWindow does nothing at all when this is
        /// null, but the Loaded handler subscribes to its Closed event unconditionally, so it must
        /// be set before the control loads.
        /// </summary>
        public MessageBoxFrame ParentFrame { get; set; }
        public String FilePath { get; set; }
        public IDeviceConnection dstConnection { get; set; }

        /// <summary>
        /// Backing field; the setter raises PropertyChanged so bindings on this control refresh.
        /// The control acts as its own binding source for these properties.
        /// </summary>
        private PresentStateEnum _PresentState;
        public PresentStateEnum PresentState
        {
            get { return this._PresentState; }
            set
            {
                this._PresentState = value;
                this.OnPropertyChanged("PresentState");
            }
        }

        /// <summary>
        /// Null when DataContext is not a CalendarWorkSpaceViewModel. Loaded, CloseWindow and
        /// DisposeWorkSpace dereference it without checking.
        /// </summary>
        public CalendarWorkSpaceViewModel WorkSpace
        {
            get { return this.DataContext as CalendarWorkSpaceViewModel; }
        }

        private string _Message1;
        public string Message1
        {
            get { return this._Message1; }
            set
            {
                this._Message1 = value;
                this.OnPropertyChanged("Message1");
            }
        }

        private string _Message2;
        public string Message2
        {
            get { return this._Message2; }
            set
            {
                this._Message2 = value;
                this.OnPropertyChanged("Message2");
            }
        }

        private string _Message3;
        public string Message3
        {
            get { return this._Message3; }
            set
            {
                this._Message3 = value;
                this.OnPropertyChanged("Message3");
            }
        }

        private void CalendarDtoDTransferView_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means a second Loaded (for example after the control is re-added
            // to the visual tree) does not re-initialize the service or register the handler
            // twice.
            this.Loaded -= CalendarDtoDTransferView_Loaded;
            WorkSpace.CurrentService.Initialize();
            // From here on, service progress events reach OnNotifyHandler, which moves the
            // progress bar.
            WorkSpace.ChangedNotifyHandler(OnNotifyHandler);

            PresentState = PresentStateEnum.Saving;

            // Catches closes not started by this view's buttons, so the workspace is still
            // disposed.
            ParentFrame.Closed += new SubFrameCloseEventHandler(Frame_Closed);

            Message1 = "1. " + Res.SCH_D2D_LoadSource;
            Message2 = "2. " + Res.SCH_D2D_LoadTarget;
            Message3 = "3. " + Res.SCH_D2D_SaveTarget;

        }

        public CalendarItems SrcData = new CalendarItems();
        public CalendarDtoDTransferView()
        {
            InitializeComponent();
            // Setup that needs WorkSpace and ParentFrame runs on Loaded rather than in the
            // constructor.
            this.Loaded += CalendarDtoDTransferView_Loaded;
        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Both cancel paths pass true, so the frame reports MessageBoxResult.OK here too.
            OBRARENLogger.Log("CalendarDtoDTransfer.Saviing Cancel");
            CloseWindow(true);
        }
        private void ui_btnFailedOK_Click(object sender, RoutedEventArgs e)
        {
            OBRARENLogger.Log("CalendarDtoDTransfer.Saviing Cancel");
            CloseWindow(true);
        }

        /// <summary>
        /// Re-registers the progress handler; it is a no-op when no workspace view model is the
        /// DataContext.
        /// </summary>
        public void SetOnNotifyHandler()
        {
            if (WorkSpace != null)
            {
                WorkSpace.ChangedNotifyHandler(OnNotifyHandler);
            }
        }

        /// <summary>
        /// Resets the text to "0%" and the bar value to 0. Maximum keeps whatever OnNotifyHandler
        /// last set.
        /// </summary>
        public void InitializeProgressBar()
        {
            int percentage = 0;

            this.ui_tblkValue.Text = string.Format("{0}%", percentage);
            this.ui_prgbar.Value = 0;
        }

        /// <summary>
        /// Maps a service error reason to a resource message shown in ui_tblkFailed. DataChange,
        /// DataCorruption and DataLost share one message, and any reason not listed gets the
        /// unknown-error text.
        /// </summary>
        public void SetFailUI(SerivceErrorReason err)
        {
            string msg = "";

            if (err == SerivceErrorReason.Connection_Busy)
            {
                msg = Res.CMN_DeviceInUse;
            }
            else if (err == SerivceErrorReason.DataChange || err == SerivceErrorReason.DataCorruption || err == SerivceErrorReason.DataLost)
            {
                msg = Res.CMN_DeviceDataWasChanged_Reloading;
            }
            else if (err == SerivceErrorReason.AllocationFailed)
            {
                msg = Res.CMN_MemoryFull;
            }
            else if (err == SerivceErrorReason.Connection_Fail)
            {
                msg = Res.CMN_ERROR_Device_No_response;
            }
            else if (err == SerivceErrorReason.DataLoad_Fail)
            {
                msg = Res.CMN_ERROR_Loading_failed;
            }
            else if (err == SerivceErrorReason.WriteMemory_Exceed)
            {
                msg = Res.PHB_MSG_WMFullSavingFail;
            }
            else
            {
                msg = Res.CMN_ERROR_Unknown;
            }

            this.ui_tblkFailed.Text = msg;
        }


        /// <summary>
        /// Maximum is reset as well because OnNotifyHandler sets it to totalActionCount. For
        /// example, after a run with 40 actions, Maximum would still be 40 and a Value of 100 would
        /// not read as 100 of 100.
        /// </summary>
        public void SetSaved()
        {
            this.ui_tblkValue.Text = string.Format("100%");
            this.ui_prgbar.Maximum = 100;
            this.ui_prgbar.Value = 100;
        }

        private void Frame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            OBRARENLogger.Log("CalendarDtoDTransfer.Frame_Closed");

            DisposeWorkSpace(obj);
        }

        /// <summary>
        /// Assumes the sender is a MessageBoxFrame. It unhooks Closed so the handler runs once per
        /// frame. isDisposed is shared with CloseWindow, so whichever runs first resets the mode
        /// flags and disposes, and the other skips.
        /// </summary>
        private void DisposeWorkSpace(object obj)
        {
            MessageBoxFrame frame = obj as MessageBoxFrame;
            frame.Closed -= Frame_Closed;

            if (isDisposed == false)
            {
                isDisposed = true;
                CalendarWidget._ezStartStart = false;
                CalendarWidget._mode = ModeType.None;
                WorkSpace.Dispose();
            }
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        bool isDisposed = false;
        /// <summary>
        /// Closes (and disposes) first. Only after a completed save does it queue
        /// CallCalendarWidget at ApplicationIdle priority, so the backup/restore event fires after
        /// the close has been processed.
        /// </summary>
        protected virtual void OnOK()
        {
            OBRARENLogger.Log("CalendarDtoDTransfer.OnOK");
            CloseWindow(true);

            if (PresentState == PresentStateEnum.SavingCompleted)
            {
                PopupWidget pw = new PopupWidget(CallCalendarWidget);
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, pw);
            }
        }

        /// <summary>
        /// Delegate type used to hand CallCalendarWidget to Dispatcher.BeginInvoke.
        /// </summary>
        delegate void PopupWidget();
        void CallCalendarWidget()
        {
            // Sends a BackupRestore event to the workspace destination through WidgetEventAgent.
            PopupBackupRestoreWidget args = new PopupBackupRestoreWidget();
            args.Destination = WidgetEventDestination.WorkSpace;
            args.EventName = WidgetEventName.BackupRestore;
            WidgetEventAgent.CallEvent(this, args);
        }

        /// <summary>
        /// true maps to OK and false to Cancel, though every caller here passes true. The
        /// isDisposed check stops this and DisposeWorkSpace from disposing twice, whichever runs
        /// first.
        /// </summary>
        private void CloseWindow(bool value)
        {
            OBRARENLogger.Log("CalendarDtoDTransfer.CloseWindow");
            if (ParentFrame != null)
            {
                if (value == true)
                {
                    ParentFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
                }
                else
                {
                    ParentFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;
                }
                ParentFrame.Close();

                if (isDisposed == false)
                {
                    CalendarWidget._ezStartStart = false;
                    CalendarWidget._mode = ModeType.None;
                    WorkSpace.Dispose();
                    isDisposed = true;
                }
            }
        }

        private delegate void StartEzMode();

        /// <summary>
        /// Updates only while the service is Saving or DataSaving, and ignores negative remaining
        /// counts. Example: total 40 with remaining 10 gives i = 30, bar Maximum 40 and Value 30,
        /// and text "75%". A total of 0 shows "0%". Integer division truncates, so 1 of 3 shows
        /// "33%".
        /// </summary>
        public virtual void OnNotifyHandler(IService service, ServiceEventArgs e)
        {
            if (service.State == ServiceState.Saving || service.State == ServiceState.DataSaving)
            {
                OBRARENLogger.Log(string.Format("{0} / {1}", e.remainedActionCount, e.totalActionCount));

                if (e.remainedActionCount < 0)
                {
                    return;
                }

                int i = e.totalActionCount - e.remainedActionCount;
                int j = e.totalActionCount;
                int percentage = (j <= 0) ? 0 : (i * 100) / j;
                // A remaining count above the total makes i negative, so the text is clamped to
                // 0%.
                percentage = (percentage < 0) ? 0 : percentage;

                ui_prgbar.Maximum = j;
                ui_prgbar.Value = i;

                ui_tblkValue.Text = string.Format("{0}%", percentage);
            }
        }

        #region PropertyChagned Event handler
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local keeps the null check valid even if a handler unsubscribes between
            // the check and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e_ = new PropertyChangedEventArgs(propertyName);
                handler(this, e_);
            }
        }
        #endregion
    }
}
