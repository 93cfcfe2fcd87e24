/*
 * Asks for a password to unlock a locked device function and runs inside a popup frame, whose host
 * handles the Closed and TitleChange events. On load it takes the device helper from DataContext,
 * decides whether the save checkbox is shown, and fills in the device name and messages. The
 * Confirm button and the Return key both send the typed password to the device's
 * ConfirmPrivacyLock. The returned LockResponseInfo is kept in _lockResponse, and SetDescription
 * uses it to choose which messages appear. An Unlock result closes the popup with DialogResult
 * true, while InputUnlocked hides the input so that the next Confirm closes it with false.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
public partial class LockedFunction : UserControl, IPopupFrame
{
    public event Close Closed;
    /// <summary>
    /// Closed is raised without a null check, so the host must subscribe before anything calls
    /// Close.
    /// </summary>
    public void Close() { Closed(); }

    public event SetTitle TitleChange;
    public void SetTitle(string title)
    {
        TitleChange(title);
    }

    public bool DialogResult
    {
        get { return _DialogResult; }
        set { _DialogResult = value; }
    }
    private bool _DialogResult;

    private IDeviceHelper _deviceHelper;
    /// <summary>
    /// It starts as ReEnter so that the first SetDescription shows the initial lock prompt, with
    /// _lockType formatted into the message.
    /// </summary>
    private LockResponseInfo _lockResponse = LockResponseInfo.ReEnter;
    private String _lockType = null;

    public LockedFunction(string lockType)
    {
        this.InitializeComponent();
        this._lockType = lockType;

        this.Loaded += this.OnLoaded;
    }

    /// <summary>
    /// Maps the latest lock response to the two description lines; for any response other than
    /// these three, the texts stay as they were.
    /// </summary>
    private void SetDescription()
    {
        if (_lockResponse == LockResponseInfo.ReEnter)
        {
            ui_txbDescription.Text = string.Format(Res.MSG_Lock, _lockType);
            ui_txbDescription2.Text = Res.MSG_EnterPassword;
        }
        else if (_lockResponse == LockResponseInfo.NotMatch)
        {
            ui_txbDescription.Text = Res.MSG_PasswordNotMatch;
            ui_txbDescription2.Text = Res.MSG_ReEnterPassword;
        }
        else if (_lockResponse == LockResponseInfo.InputUnlocked)
        {
            // InputUnlocked is a final state: the password box, the save checkbox and Cancel are
            // hidden, and OnOK then only closes the popup.
            ui_txbDescription.Text = Res.MSG_PasswordError4;
            ui_txbDescription2.Text = Res.MSG_Rebooting;
            ui_txbDescription2.Visibility = Visibility.Visible;
            ui_Textbox.Visibility = Visibility.Collapsed;
            ui_chkSave.Visibility = Visibility.Collapsed;
            btn_Cancel.Visibility = Visibility.Collapsed;
        }
    }

    private void OnLoaded(object sender, RoutedEventArgs args)
    {
        btn_Confirm.Focus();

        // Unsubscribing makes the setup below run once, even if the control is loaded again later.
        this.Loaded -= this.OnLoaded;

        // If DataContext is not an IDeviceHelper, the name, checkbox and descriptions keep their
        // markup values.
        this._deviceHelper = this.DataContext as IDeviceHelper;

        if (_deviceHelper == null)
            return;


        // The save option appears only when DCAProgID contains "DU" or the model name starts with
        // "SHW-"; every other device hides it.
        if (_deviceHelper.Device.DCAProgID.Contains("DU") || _deviceHelper.Device.ModelName.StartsWith("SHW-"))
            ui_chkSave.Visibility = Visibility.Visible;
        else
            ui_chkSave.Visibility = Visibility.Collapsed;

        ui_txDeviceName.Text = _deviceHelper.DeviceName;

        SetDescription();
    }

    private void OnOK(object sender, RoutedEventArgs e)
    {
        // Once the device reports InputUnlocked, Confirm only dismisses the popup with a false
        // result.
        if (_lockResponse == LockResponseInfo.InputUnlocked)
        {
            DialogResult = false;
            Close();
            return;
        }

        if (_deviceHelper != null && _deviceHelper.Device != null)
        {
            // An empty password shows a message and returns without contacting the device, so
            // _lockResponse stays unchanged.
            if (ui_Textbox.Password == null || ui_Textbox.Password.Length == 0)
            {
                KiesMessageBox.Show(Res.MSG_EnterPassword, _deviceHelper.Device.DisplayName);
                return;
            }

            // Any result other than Unlock, for example NotMatch, stays in _lockResponse, and the
            // SetDescription below switches the messages to match it.
            this._lockResponse = _deviceHelper.Device.ConfirmPrivacyLock(ui_Textbox.Password, ui_chkSave.IsChecked.Value);
            if (this._lockResponse == LockResponseInfo.Unlock)
            {
                DialogResult = true;
                Close();
                return;
            }
        }

        SetDescription();
    }

    private void OnCancel(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    private void ui_Textbox_KeyDown(object sender, KeyEventArgs e)
    {
        // Only the Return key is handled here; all other keys reach the password box as usual.
        if (e.Key == Key.Return)
        {
            if (_deviceHelper != null && _deviceHelper.Device != null)
            {
                // Return checks and sends the password the same way Confirm does.
                if (ui_Textbox.Password == null || ui_Textbox.Password.Length == 0)
                {
                    KiesMessageBox.Show(Res.MSG_EnterPassword, _deviceHelper.Device.DisplayName);
                    return;
                }
                // Here a null IsChecked counts as unchecked.
                this._lockResponse = _deviceHelper.Device.ConfirmPrivacyLock(ui_Textbox.Password, ui_chkSave.IsChecked == true);
                if (this._lockResponse == LockResponseInfo.Unlock)
                {
                    DialogResult = true;
                    Close();
                }
                SetDescription();
            }
        }
    }
}

} // namespace Kies.Plugin.DeviceHost.Popup
