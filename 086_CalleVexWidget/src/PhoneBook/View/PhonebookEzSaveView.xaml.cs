/*
 * Shows progress for an "easy start" phonebook save and handles how it ends. EasyStart.StartEzSave
 * builds the workspace view model and selects the non-file service for the connected device. It
 * then sets the static PhoneBookWidget mode flags and shows the view in a popup frame. The view
 * subscribes to service notifications on Loaded and drives separate progress bars for loading and
 * saving. EasyStart's state callback hides the popup for the file dialog on StartSave, closes it
 * on SaveFinished and shows the failure text on Failed. Closing, whether through the buttons or
 * the frame's Closed event, resets the static flags and disposes the view model once, guarded by
 * isDisposed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Controls.PIMs;
using CalleVex.UI.Events;
using CalleVex.Widget.PhoneBook.ViewModel;

namespace CalleVex.Widget.PhoneBook.View
{
    /// <summary>
    /// PhonebookEzSaveView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhonebookEzSaveView : UserControl
    {
        /// <summary>
        /// Must be set before Loaded fires, because the Loaded handler subscribes to its Closed
        /// event; StartEzSave sets it before showing the frame.
        /// </summary>
        public MessageBoxFrame ParentFrame { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// OnlySave keeps CallPhonebookWidget from raising the backup/restore widget after OK.
        /// </summary>
        public BackupNRestoreType BnRType { get; set; }
        private bool isDisposed = false;
        /// <summary>
        /// Cleared by SetFailUI so that OK after a failure does not open the backup/restore widget.
        /// </summary>
        private bool IsPopupPhonebook = true;
        private delegate void StartEzMode();
        private delegate void PopupWidget();

        public PhonebookEzSaveView()
        {
            this.InitializeComponent();
            this.Loaded += this.PhonebookEzSaveView_Loaded;
        }

        private void PhonebookEzSaveView_Loaded(object sender, RoutedEventArgs e)
        {
            // Detached first so a later reload of the control does not subscribe twice.
            this.Loaded -= this.PhonebookEzSaveView_Loaded;
            // The as-cast yields null unless DataContext is a PhonebookWorkSpaceViewModel, and the
            // result is used unchecked.
            PhonebookWorkSpaceViewModel viewModel = this.DataContext as PhonebookWorkSpaceViewModel;
            viewModel.ChangedNotifyHandler(OnNotifyHandler);
            this.ParentFrame.Closed += this.Frame_Closed;
        }

        private void Frame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            OBRARENLogger.Log("PhonebookEzSaveView.Frame_Closed");
            var frame = obj as MessageBoxFrame;
            // Both this handler and CloseWindow reset the static flags and dispose the view model;
            // isDisposed makes sure only the first one to run does it.
            frame.Closed -= this.Frame_Closed;

            // 한 번만 업무 처리 하도록
            if (this.isDisposed == false)
            {
                this.isDisposed = true;
                PhoneBookWidget._ezStartStart = false;
                PhoneBookWidget._mode = ModeType.None;
                var viewModel = this.DataContext as PhonebookWorkSpaceViewModel;
                if (viewModel.CurrentService != null)
                {
                    OBRARENLogger.Log("PhonebookEzSaveView.Frame_Closed[workspace.CurrentService]" + viewModel.CurrentService.State);
                }
                viewModel.Dispose();
            }
        }

        #region Event
        private void ui_btnSaveAsClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as PhonebookWorkSpaceViewModel;
            // CurrentService stays null when StartEzSave found no service matching the device
            // connection, so the click does nothing.
            if (viewModel.CurrentService == null)
            {
                return;
            }
            viewModel.SaveAsEzStart(this.FilePath);
        }

        #endregion

        #region Event
        private void ui_btnCalcel_Click(object sender, RoutedEventArgs e)
        {
            this.OnCancel();
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        private void ui_btnFailedOK_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }
        #endregion

        #region Method

        protected virtual bool PrepareOK()
        {
            return true;
        }

        protected virtual void OnOK()
        {
            // Hook for subclasses: returning false leaves the frame open and skips the widget
            // popup.
            if (!PrepareOK())
            {
                return;
            }

            OBRARENLogger.Log("PhonebookEzSaveView.OnOK");

            // The frame is closed and the view model disposed first. The widget event is queued at
            // ApplicationIdle, so it runs only after the dispatcher has finished that work.
            this.CloseWindow(true);
            PopupWidget pw = new PopupWidget(this.CallPhonebookWidget);
            this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, pw);
        }

        private void CallPhonebookWidget()
        {
            // Both conditions must hold: no failure was reported and the mode is not OnlySave.
            if (IsPopupPhonebook == true && this.BnRType != BackupNRestoreType.OnlySave)
            {
                var widgetEventArgs = new PopupBackupRestoreWidget()
                {
                    Destination = WidgetEventDestination.Shell,
                    EventName = WidgetEventName.PopupBackupRestoreWidget
                };

                WidgetEventAgent.CallEvent(this, widgetEventArgs);
            }
        }

        protected virtual void OnCancel()
        {
            this.CloseWindow(false);
        }

        private void CloseWindow(bool value)
        {
            OBRARENLogger.Log("PhonebookEzSaveView.CloseWindow");
            if (this.ParentFrame != null)
            {
                if (value)
                {
                    this.ParentFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
                }
                else
                {
                    this.ParentFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;
                }

                // If Close raises Closed synchronously, Frame_Closed does the cleanup and sets
                // isDisposed first, so the block below is skipped.
                this.ParentFrame.Close();

                if (!isDisposed)
                {
                    PhoneBookWidget._ezStartStart = false;
                    PhoneBookWidget._mode = ModeType.None;
                    PhonebookWorkSpaceViewModel viewModel = this.DataContext as PhonebookWorkSpaceViewModel;
                    viewModel.Dispose();
                    isDisposed = true;
                }
            }
        }

        /// <summary>
        /// Maps a service error reason to a resource message. The USB-unplug, SIM-unplug and
        /// unavailable-connection cases share one message, and any unlisted reason falls back to
        /// the unknown-error text.
        /// </summary>
        public void SetFailUI(SerivceErrorReason err)
        {
            string msg = "";
            if (err == SerivceErrorReason.DeviceInUse)
            {
                msg = Res.CMN_DeviceInUse;
            }
            else if (err == SerivceErrorReason.DeviceSimUnplugged || err == SerivceErrorReason.DeviceUSBUnplugged  || err == SerivceErrorReason.ConnectionWasUnavaileble)
            {
                msg = Res.CMN_DeviceDataWasChanged_Reloading;
            }
            else if (err == SerivceErrorReason.DeviceMemoryFull)
            {
                msg = Res.CMN_MemoryFull;
            }
            else if (err == SerivceErrorReason.DeviceTimeout)
            {
                msg = Res.CMN_ERROR_Device_No_response;
            }
            else if (err == SerivceErrorReason.UnknownLoadException)
            {
                msg = Res.CMN_ERROR_Loading_failed;
            }
            else if (err == SerivceErrorReason.FileMemoryFull)
            {
                msg = Res.PHB_MSG_WMFullSavingFail;
            }
            else
            {
                msg = Res.CMN_ERROR_Unknown;
            }
            
            ui_tblkFailed.Text = msg;

            IsPopupPhonebook = false;
        }

        public virtual void OnNotifyHandler(IService service, ServiceEventArgs e)
        {
            if (service.State == ServiceState.Loading)
            {
                // A negative remaining count is ignored, leaving the bar unchanged.
                if (e.remainedActionCount < 0)
                {
                    return;
                }
                // Example: total 40 and remaining 10 give count 30 and 30*100/40 = 75%. A total of
                // 0 shows 0%.
                var count = e.totalActionCount - e.remainedActionCount;
                var total = e.totalActionCount;
                ui_progressDynamic.Maximum = total;
                ui_progressDynamic.Value = count;
                int percent = total <= 0 ? 0 : (int)((count * 100) / total);
                // Negative when remaining exceeds total, so it is clamped to 0.
                percent = (percent < 0) ? 0 : percent;
                ui_tbxCounter.Text = String.Format("{0}%", percent);
            }
            else if (service.State == ServiceState.Saving)
            {
                if (e.remainedActionCount < 0)
                {
                    return;
                }
                var count = e.totalActionCount - e.remainedActionCount;
                var total = e.totalActionCount;
                ui_prgSaving.Maximum = total;
                ui_prgSaving.Value = count;
                int percent = total <= 0 ? 0 : (int)((count * 100) / total);
                percent = (percent < 0) ? 0 : percent;
                ui_tbxSaving.Text = String.Format("{0}%", percent);
            }
        }
        #endregion
    }

    /// <summary>
    /// Sets up and runs an easy-start save: creates the view and view model, shows the popup, and
    /// reacts to save state changes through AfterServiceStateChanged.
    /// </summary>
    public class EasyStart
    {
        #region attributes
        private IPimsWidget _widget;
        private PhonebookWorkSpaceViewModel workspace;
        private PhonebookEzSaveView view;
        private PimsEzStartMessageBoxFrame _popup;
        public BackupNRestoreType BnRType { get; set; }
        #endregion
        #region Method
        public void StartEzSave(IDeviceConnection dc, IPimsWidget widget, string FilePath)
        {
            this._widget = widget;
            string modelName = null;

            // With a phone number the label reads "Model (number)"; otherwise it is just the model
            // name.
            if (dc.PhoneNumber.Length > 0)
            {
                modelName = String.Format("{0} ({1})", dc.ModelName, dc.PhoneNumber);
            }
            else
            {
                modelName = dc.ModelName;
            }
            workspace = new PhonebookWorkSpaceViewModel(_widget, modelName, true);

            // Assigned before the view is shown, so state changes raised during the save reach
            // this class.
            workspace._afterStateChanged = this.AfterServiceStateChanged;

            view = new PhonebookEzSaveView();
            view.BnRType = this.BnRType;

            view.FilePath = FilePath;

            view.DataContext = workspace;
            this._widget.Main = view;

            PhonebookWorkSpaceViewModel viewModel = view.DataContext as PhonebookWorkSpaceViewModel;
            // Must run before the loop below, which reads workspace.Services.
            viewModel.InitializeManualy();

            // Each service with the same connection ID that is not file-backed is passed to
            // SetService in turn.
            foreach (var s in workspace.Services)
            {
                if ((dc.DeviceConnectionID == s.DeviceConnectionID) &&
                    (s.StorageLocation != StorageLocationType.File))
                {
                    workspace.SetService(s);
                }
            }

            // Reset to None/false by the view's CloseWindow or Frame_Closed.
            PhoneBookWidget._mode = ModeType.EasyStart;
            PhoneBookWidget._ezStartStart = true;
            _popup = new PimsEzStartMessageBoxFrame(view, "");
            view.ParentFrame = _popup;
            _popup.Show();

            WidgetEventAgent.PopupSubFrame(null, _popup, true);
        }

        private bool AfterServiceStateChanged()
        {
            // StartSave hides the popup so the file dialog is shown on its own.
            if (workspace.EzSaveState == ServiceState.StartSave)
            {
                _popup.Hide();
                // Cleared while the dialog is open so no further state changes re-enter this
                // callback; restored once saving proceeds, and the SaveFinished branch clears it.
                workspace._afterStateChanged = null;

                bool SaveResult = workspace.SaveAsFileDialog();

                // 파일 저장 실패이므로 창을 끈다.
                if (!SaveResult)
                {
                    // Closing the frame raises its close path in the view, which resets the flags
                    // and disposes the view model.
                    _popup.Close();
                }
                else
                {
                    workspace._afterStateChanged = this.AfterServiceStateChanged;
                    _popup.Show();
                }
                    
            }
            else if (workspace.EzSaveState == ServiceState.SaveFinished)
            {
                // Detached before closing so no further state change reaches a closed popup.
                workspace._afterStateChanged = null;
                _popup.Close();
            }
            else if (workspace.EzSaveState == ServiceState.Failed)
            {
                // On failure the popup stays open with the error text; the user's OK then closes
                // it without opening the widget.
                if (view != null)
                {
                    view.SetFailUI(workspace.EzStateFailReason);
                }
            }

            // The return value is always true, whatever the state.
            return true;
        }
        #endregion

        CalleVex.Common.Data.PhoneBookData saveData = new PhoneBookData();
    }
}
