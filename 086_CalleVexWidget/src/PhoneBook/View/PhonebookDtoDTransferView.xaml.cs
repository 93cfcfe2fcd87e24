/*
 * Popup content for the device-to-device phone-book transfer, showing numbered steps, a progress
 * bar and a failure message. Its DataContext is the transfer's workspace view model. On first load
 * it initializes that model's current service, subscribes OnNotifyHandler for progress and moves
 * to the confirm step. PresentState is the step marker that DtoDTransfer's callback reads and
 * advances, and each change is raised through PropertyChanged for the bindings. Closing
 * ParentFrame by any path runs DisposeWorkSpace, which disposes the view model and resets the
 * widget's static mode flags once.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.UI.Controls;
using CalleVex.Widget.PhoneBook.ViewModel;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Events;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Common;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Threading;


namespace CalleVex.Widget.PhoneBook.View
{
    public partial class PhonebookDtoDTransferView : UserControl, INotifyPropertyChanged
    {

        public MessageBoxFrame ParentFrame { get; set; }
        public string FilePath { get; set; }

        /// <summary>
        /// Starts at INIT; the Loaded handler moves it to CONFIRM_SOURCE_AS_TARGET.
        /// </summary>
        private PresentStateEnum _PresentState = PresentStateEnum.INIT;
        /// <summary>
        /// Target device; DtoDTransfer's callback matches its connection ID to pick the target
        /// service.
        /// </summary>
        public IDeviceConnection dstConnection { get; set; }
        public PresentStateEnum PresentState {
            get
            {
                return _PresentState;
            }
            set
            {
                // PropertyChanged is raised even when the value is unchanged.
                _PresentState = value;
                OnPropertyChanged("PresentState");
            }
        }

        /// <summary>
        /// Holds the source phone book after its service is disposed, until it is merged into the
        /// target.
        /// </summary>
        public PhoneBookData SrcData = new PhoneBookData();
        

        public PhonebookDtoDTransferView()
        {
            InitializeComponent();
            this.Loaded += PhonebookDtoDTransferView_Loaded;
        }

        private bool isDisposed = false;



        /// <summary>
        /// Runs only once, because the handler unsubscribes itself. It needs the DataContext to be
        /// the workspace view model with a current service, and ParentFrame to be set; otherwise a
        /// NullReferenceException is thrown.
        /// </summary>
        void PhonebookDtoDTransferView_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= PhonebookDtoDTransferView_Loaded;

            PhonebookWorkSpaceViewModel viewModel = this.DataContext as PhonebookWorkSpaceViewModel;
            viewModel.CurrentService.Initialize();
            viewModel.ChangedNotifyHandler(OnNotifyHandler);
            
            PresentState = PresentStateEnum.CONFIRM_SOURCE_AS_TARGET;
            ParentFrame.Closed += Frame_Closed;

            Message1 = "1. " + Res.PHB_D2D_LoadSource;
            Message2 = "2. " + Res.PHB_D2D_LoadTarget;
            Message3 = "3. " + Res.PHB_D2D_SaveTarget;

            OBRARENLogger.Log("PhonebookDtoDTransfer.PhonebookDtoDTransferView_Loaded OK");

        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            OBRARENLogger.Log("PhonebookDtoDTransfer.ui_btnConfirm_Click OK");
            OnOK();
            
        }


        /// <summary>
        /// Closing the frame is what ends the transfer here: Frame_Closed then disposes the
        /// workspace.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            OBRARENLogger.Log("PhonebookDtoDTransfer.ui_btnCancel_Click OK");
            CloseWindow(true);
        }

        private void ui_btnFailedOK_Click(object sender, RoutedEventArgs e)
        {
            OBRARENLogger.Log("PhonebookDtoDTransfer.Faile OK");
            CloseWindow(true);
        }

        /// <summary>
        /// Called after the workspace switches to the target service, so that service's progress
        /// also reaches OnNotifyHandler. It does nothing when the DataContext is not the workspace
        /// view model.
        /// </summary>
        public void SetOnNotifyHandler()
        {
            PhonebookWorkSpaceViewModel viewModel = this.DataContext as PhonebookWorkSpaceViewModel;
            if (viewModel != null)
            {
                viewModel.ChangedNotifyHandler(OnNotifyHandler);
            }
        }
        /// <summary>
        /// Resets the text and value to 0 but leaves Maximum as it was; the next progress
        /// notification sets Maximum again.
        /// </summary>
        public void InitializeProgressBar()
        {
            int val = 0;
            ui_tblkValue.Text = string.Format("{0}%", val);
            ui_prgbar.Value = (double)val;

        }

        /// <summary>
        /// Maps a failure reason to a resource message. The three data errors share one message,
        /// and any reason not listed falls back to the unknown-error text.
        /// </summary>
        public void SetFailUI(SerivceErrorReason err)
        {
            string failed = "";
            if (err == SerivceErrorReason.DEVICE_IN_USE)
            {
                failed = Res.CMN_DeviceInUse;
            }
            else if (err == SerivceErrorReason.CANNOT_SAVE_DATA || err == SerivceErrorReason.INVALID_DATA || err == SerivceErrorReason.CANNOT_LOAD_DATA)
            {
                failed = Res.CMN_DeviceDataWasChanged_Reloading;
            }
            else if (err == SerivceErrorReason.NOSPACE)
            {
                failed = Res.CMN_MemoryFull;
            }
            else if (err == SerivceErrorReason.COMM_ERROR)
            {
                failed = Res.CMN_ERROR_Device_No_response;
            }
            else if (err == SerivceErrorReason.LOADING_FAILED)
            {
                failed = Res.CMN_ERROR_Loading_failed;
            }
            else if (err == SerivceErrorReason.WM_CAPACITY_NOT_ENOUGH)
            {
                failed = Res.PHB_MSG_WMFullSavingFail;
            }
            else
            {
                failed = Res.CMN_ERROR_Unknown;
            }
            ui_tblkFailed.Text = failed;



        }


        /// <summary>
        /// Forces a full display, setting Maximum to 100 so a value of 100 fills the bar.
        /// </summary>
        public void SetSaved()
        { 
            ui_tblkValue.Text = string.Format("100%");
            ui_prgbar.Maximum = (double)(100);
            ui_prgbar.Value = 100;
        }
        
        void Frame_Closed(object obj, SubFrameCloseEventArgs args)
        {

            OBRARENLogger.Log("PhonebookDtoDTransfer.Frame_Closed");
            DisposeWorkSpace(obj);
        }

        /// <summary>
        /// The Closed handler is detached first, and isDisposed makes the rest run at most once.
        /// </summary>
        private void DisposeWorkSpace(object obj)
        {
            OBRARENLogger.Log("PhonebookDtoDTransfer.DisposeWorkSpace OK");
            MessageBoxFrame frame = obj as MessageBoxFrame;
            frame.Closed -= Frame_Closed;
            if (!this.isDisposed)
            {
                this.isDisposed = true;

                PhoneBookWidget._ezStartStart = false;
                PhoneBookWidget._mode = ModeType.None;
                PhonebookWorkSpaceViewModel viewModel = this.DataContext as PhonebookWorkSpaceViewModel;
                viewModel.Dispose();

                // When the view model has no services left and the widget check reports inactive,
                // every process named DeviceDataService is killed.
                if (viewModel.Services.Count == 0 && !PhonebookItem.CheckPimsWidgetActive)
                {
                    OBRARENLogger.Log("PhonebookDtoDTransfermyProcess.Kill();");
                    Process[] MyProcess = Process.GetProcessesByName("DeviceDataService");   // 확장자는 쓰지 않습니다.
                    foreach (Process mp in MyProcess)
                    {
                        OBRARENLogger.Log("PhonebookDtoDTransfermyProcess.Kill " + mp.Id);
                        mp.Kill();                               // 강제 종료
                    }
                }
            }

            
            
        }

        private delegate void PopupWidget();
        /// <summary>
        /// Sends the event that asks the main widget to open the backup and restore popup.
        /// </summary>
        private void CallPhonebookWidget()
        {
            OBRARENLogger.Log("PhonebookDtoDTransfer.CallPhonebookWidget OK");           
            PopupBackupRestoreWidget arg = new PopupBackupRestoreWidget();
            arg.Destination = WidgetEventDestination.WIDGETMAIN;
            arg.EventName = WidgetEventName.POPUP_PIM_BACKUPRESTORE;
            WidgetEventAgent.CallEvent(this, arg);



        }
        

        /// <summary>
        /// Passing true gives MessageBoxResult.OK and false gives Cancel; with no ParentFrame
        /// nothing happens.
        /// </summary>
        private void CloseWindow(bool value)
        {
            OBRARENLogger.Log("PhonebookDtoDTransfer.CloseWindow");
            if (ParentFrame != null)
            {
                if (value)
                {
                    ParentFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
                }
                else
                {
                    ParentFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;
                }
                ParentFrame.Close();
            }
        }
        /// <summary>
        /// The frame is closed first. If the transfer had reached DONE, the backup and restore
        /// popup is queued at ApplicationIdle so it opens after the close is processed.
        /// </summary>
        protected virtual void OnOK()
        {
            OBRARENLogger.Log("PhonebookDtoDTransfer.OnOK");
            CloseWindow(true);
            if (PresentState == PresentStateEnum.DONE)
            {
                PopupWidget tmp = new PopupWidget(CallPhonebookWidget);                
                this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, tmp);
            }
            

        }

        /** Notification Hanlder for Service State Changed **/
        public virtual void OnNotifyHandler(IService service, ServiceEventArgs e)
        {
            // Progress is shown only during the LOADING or SAVED states, and a negative remaining
            // count is ignored. For example, a total of 200 with 50 remaining gives 150 done and
            // 75%; a total of 0 or less shows 0%.
            if (service.State == ServiceState.LOADING || service.State == ServiceState.SAVED)
            {
                OBRARENLogger.Log("PhonebookDtoDTransfer[" + service.DisplayName + "]" + string.Format("{0} / {1}", e.remainedActionCount, e.totalActionCount));
                if (e.remainedActionCount < 0)
                {
                    return;
                }

                int transed = e.totalActionCount - e.remainedActionCount;
                int total = e.totalActionCount;

                int percent = (total <= 0) ? 0 : (transed * 100) / total;
                if (percent < 0)
                {
                    percent = 0;
                }

                switch (service.State)
                {
                    case ServiceState.CANCELING:
                        break;

                    default:
                        {
                            // The bar works in raw action counts while the text shows the
                            // percentage.
                            ui_prgbar.Maximum = total;
                            ui_prgbar.Value = transed;
                            ui_tblkValue.Text = string.Format("{0}%", percent);

                        }
                        break;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Step labels, filled with numbered resource texts on first load.
        /// </summary>
        private string _Message1;
        public string Message1
        {
            get
            {
                return _Message1;
            }
            set
            {
                _Message1 = value;
                OnPropertyChanged("Message1");
            }
        }


        private string _Message2;
        public string Message2
        {
            get
            {
                return _Message2;
            }
            set
            {
                _Message2 = value;
                OnPropertyChanged("Message2");
            }
        }


        private string _Message3;
        public string Message3
        {
            get
            {
                return _Message3;
            }
            set
            {
                _Message3 = value;
                OnPropertyChanged("Message3");
            }
        }



    }
}
