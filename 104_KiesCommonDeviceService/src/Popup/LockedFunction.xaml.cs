/*
 * Asks the user for the device lock password before a locked function can be used, and checks it
 * against the device. The device helper arrives as DataContext and is read once on load. OK or
 * Enter sends the password through ConfirmPrivacyLock, and the returned LockResponseInfo is kept
 * in _lockResponse so that SetDescription can redraw the text. A successful check closes with
 * DialogResult true. FAIL_4 switches to a reboot notice whose only button closes with false.
 */
using System.Windows;
using System.Windows.Input;
using Kies.UI.Dialogs;
using System.Windows.Controls;
using Kies.Common.DeviceService.ViewModel;
using Kies.Interface.Device;

namespace Kies.Common.DeviceService.Popup
{
    /// <summary>
    /// LockedFunction.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LockedFunction : UserControl, IPopupFrame
    {
        public event Kies.UI.Dialogs.Close Closed;

        public void Close()
        {
            Closed();
        }

        public event Kies.UI.Dialogs.SetTitle TitleChange;
        
        public void SetTitle(string title)
        {
            TitleChange(title);
        }

        bool _DialogResult = false;
        public bool DialogResult
        {
            set
            {
                _DialogResult = value;
            }

            get
            {
                return _DialogResult;
            }
        }

        /// <summary>
        /// Starts at NEW so that the first load shows the prompt text, and every password check
        /// overwrites it.
        /// </summary>
        LockResponseInfo _lockResponse = LockResponseInfo.NEW;
        IDeviceHelper _deviceHelper = null;
        /// <summary>
        /// Inserted into the MSG_Lock text while the state is NEW.
        /// </summary>
        string _lockType = "";

        public LockedFunction(string lockType)
        {
            InitializeComponent();
            _lockType = lockType;
            this.Loaded += OnLoaded;
        }

        /// <summary>
        /// Only NEW, NO_MATCH and FAIL_4 change the text; any other state, such as OK, leaves the
        /// text as it was.
        /// </summary>
        void SetDescription()
        {
            if (_lockResponse == LockResponseInfo.NEW)
            {
                ui_txbDescription.Text = string.Format(Kies.Locale.Resources.Res.MSG_Lock, _lockType);
                ui_txbDescription2.Text = Kies.Locale.Resources.Res.MSG_EnterPassword;
            }
            else if (_lockResponse == LockResponseInfo.NO_MATCH)
            {
                ui_txbDescription.Text = Kies.Locale.Resources.Res.MSG_PasswordNotMatch;
                ui_txbDescription2.Text = Kies.Locale.Resources.Res.MSG_ReEnterPassword;
            }
            else if (_lockResponse == LockResponseInfo.FAIL_4)
            {
                // Hides the password box, the save checkbox and Cancel, leaving the confirm button
                // as the only way out.
                ui_txbDescription.Text = Kies.Locale.Resources.Res.MSG_PasswordError4;
                ui_txbDescription2.Text = Kies.Locale.Resources.Res.MSG_Rebooting;
                ui_txbDescription2.Visibility = Visibility.Visible;   // for rebooting message
                ui_Textbox.Visibility = Visibility.Collapsed; // for setting password text ui
                ui_chkSave.Visibility = Visibility.Collapsed; // for saving text ui
                btn_Cancel.Visibility = Visibility.Collapsed; // for cancel button            
            }
        }

        void OnLoaded(object sender, RoutedEventArgs args)
        {
            btn_Confirm.Focus();

            this.Loaded -= OnLoaded;

            // Without an IDeviceHelper as DataContext the method returns before the device name
            // and description are filled, and OK and Enter then do nothing.
            _deviceHelper = this.DataContext as IDeviceHelper;

            if(null == _deviceHelper)
            {
                return;
            }

            ui_txDeviceName.Text = _deviceHelper.DeviceName;
            SetDescription();
            
        }

        void OnOK(object sender, RoutedEventArgs e)
        {
            // In FAIL_4 the button acts as a plain close with DialogResult false and does not
            // contact the device again.
            if (_lockResponse == LockResponseInfo.FAIL_4)
            {
                DialogResult = false;
                Close();
                return;
            }

            if (_deviceHelper != null && _deviceHelper.Device != null)
            {
                // An empty password is refused with a message box and never sent to the device.
                if (ui_Textbox.Password == null || ui_Textbox.Password.Length == 0)
                {
                    KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_EnterPassword, _deviceHelper.Device.DisplayName);
                    return;
                }

                // Casting IsChecked to bool throws if the checkbox reports null, whereas the Enter
                // path treats null as false.
                _lockResponse = _deviceHelper.Device.ConfirmPrivacyLock(ui_Textbox.Password, (bool)ui_chkSave.IsChecked);
                if(_lockResponse == LockResponseInfo.OK)
                {
                    DialogResult = true;
                    Close();
                }
                else // NEW, NO_MATCH, 
                {
                    // A failed check keeps the popup open and refreshes the text from the new
                    // state; for example, FAIL_4 switches to the reboot notice.
                    SetDescription();
                }

            }
        }

        void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        void ui_Textbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {

                if (_deviceHelper != null && _deviceHelper.Device != null)
                {
                    // Enter checks and sends the password the same way OK does.
                    if (ui_Textbox.Password == null || ui_Textbox.Password.Length == 0)
                    {
                        KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_EnterPassword, _deviceHelper.Device.DisplayName);
                        return;
                    }
                    _lockResponse = _deviceHelper.Device.ConfirmPrivacyLock(ui_Textbox.Password, ui_chkSave.IsChecked == true);
                    if (_lockResponse == LockResponseInfo.OK)
                    {
                        DialogResult = true;
                        Close();
                    }
                    // Also runs after an OK result has already closed the popup; SetDescription
                    // leaves the text unchanged for OK.
                    SetDescription();
                }
            }
        }
    }
}
