/*
 * Backs the dialog that offers a firmware update. The constructor fills the message and the two
 * version strings, and these raise change notifications for binding. The update and cancel
 * commands each expect the dialog window as their parameter. They close it with DialogResult true
 * or false, so whoever showed the dialog reads the user's choice from ShowDialog.
 */
using System;
using Kies.MVVM;
using DeviceHost.Popup;
using System.Windows.Input;

namespace DeviceHost.ViewModel
{
    class CheckFirmwareUpdateVersionVM : ViewModelBase
    {
        private string _FirmwareUpdateMessage = "";
        private string _CurrentFirmwareVersion = "";
        private string _NewFirmwareVersion = "";

        /// <summary>
        /// The localized popup text is used as a composite format, with DeviceName filling argument
        /// {0}. Assigning through the property setters raises change notifications even during
        /// construction.
        /// </summary>
        public CheckFirmwareUpdateVersionVM(string DeviceName, string currentversion, string newversion)
        {
            string message = Kies.Locale.Resources.Res.MSG_FWU_ExistNewVersionPopup;
            this.FirmwareUpdateMessage = string.Format(message, DeviceName);
            this.CurrentFirmwareVersion = currentversion;
            this.NewFirmwareVersion = newversion;
        }

        /// <summary>
        /// This plain auto-property raises no change notification, so a value assigned from code is
        /// not pushed to a bound view.
        /// </summary>
        public Boolean IsDoNotAskLater { get; set; }

        public string FirmwareUpdateMessage
        {
            get { return _FirmwareUpdateMessage; }
            set
            {
                // Skipping equal values avoids raising notifications that carry no change; the two
                // version properties below follow the same pattern.
                if (_FirmwareUpdateMessage != value)
                {
                    _FirmwareUpdateMessage = value;
                    OnPropertyChanged("FirmwareUpdateMessage");
                }
            }
        }

        public string CurrentFirmwareVersion
        {
            get { return _CurrentFirmwareVersion; }
            set
            {
                if (_CurrentFirmwareVersion != value)
                {
                    _CurrentFirmwareVersion = value;
                    OnPropertyChanged("CurrentFirmwareVersion");
                }
            }
        }

        public string NewFirmwareVersion
        {
            get { return _NewFirmwareVersion; }
            set
            {
                if (_NewFirmwareVersion != value)
                {
                    _NewFirmwareVersion = value;
                    OnPropertyChanged("NewFirmwareVersion");
                }
            }
        }

        private RelayCommand _UpdateCommand;
        public ICommand UpdateCommand
        {
            get
            {
                if (_UpdateCommand == null)
                {
                    // The command is created on first read and reused afterwards. It can always
                    // execute and passes the command parameter on unchanged.
                    _UpdateCommand = new RelayCommand(
                        execute => this.UpdateCommand_execute(execute),
                        canexecute => { return true; });
                }

                return this._UpdateCommand;
            }
        }

        /// <summary>
        /// A parameter that is not a CheckFirmwareUpdateVersion window is ignored and the dialog
        /// stays open. Otherwise DialogResult is set before Close, so ShowDialog returns true.
        /// </summary>
        public void UpdateCommand_execute(object sender)
        {
            CheckFirmwareUpdateVersion window = sender as CheckFirmwareUpdateVersion;
            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }


        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new RelayCommand(
                        execute => this.CancelCommand_execute(execute),
                        canexecute => { return true; });
                }

                return this._CancelCommand;
            }
        }

        /// <summary>
        /// This mirrors the update path but sets DialogResult false, which ShowDialog returns to
        /// report that the user cancelled.
        /// </summary>
        public void CancelCommand_execute(object sender)
        {
            CheckFirmwareUpdateVersion window = sender as CheckFirmwareUpdateVersion;
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }
    }
}
