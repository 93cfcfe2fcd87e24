/*
 * View model for one account pair in a sync transfer: it holds the source and destination
 * accounts, a transfer state and a checked flag as dependency properties so bindings update.
 * Whenever State changes, the OnPropertyChanged override rebuilds SelectionMessage from localized
 * resource strings, the device name and, for some states, the destination account.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Locale.Resources;
using System.Windows;

namespace DeviceHost.Popup
{
    public class SyncAccountInfoModel : DependencyObject
    {
        public static readonly DependencyProperty SrcSyncAccountProperty = DependencyProperty.Register("SrcSyncAccount", typeof(SyncAccountInfo), typeof(SyncAccountInfoModel), new UIPropertyMetadata(null));
        public static readonly DependencyProperty DstSyncAccountProperty = DependencyProperty.Register("DstSyncAccount", typeof(SyncAccountInfo), typeof(SyncAccountInfoModel), new UIPropertyMetadata(null));
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(SyncAccountInfoModelState), typeof(SyncAccountInfoModel), new UIPropertyMetadata(SyncAccountInfoModelState.SkipTransfer));
        public static readonly DependencyProperty SelectionMessageProperty = DependencyProperty.Register("SelectionMessage", typeof(string), typeof(SyncAccountInfoModel), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(SyncAccountInfoModel), new UIPropertyMetadata(false));

        /// <summary>
        /// Used only to fill the device-name placeholders of the resource messages.
        /// </summary>
        private string _deviceName;
        public SyncAccountInfoModel(string deviceName, SyncAccountInfo src, SyncAccountInfo dst, SyncAccountInfoModelState state, bool isChecked)
        {
            _deviceName = deviceName;
            // Source and destination are set before State because the State change immediately
            // builds the message from them; for example, passing NeedSelection reads src.IsLocal
            // during that assignment. Passing SkipTransfer raises no change, since it equals the
            // default, and SelectionMessage stays empty.
            SrcSyncAccount = src;
            DstSyncAccount = dst;
            State = state;
            IsChecked = isChecked;
        }

        public SyncAccountInfo SrcSyncAccount
        {
            get { return (SyncAccountInfo)GetValue(SrcSyncAccountProperty); }
            set { SetValue(SrcSyncAccountProperty, value); }
        }

        public SyncAccountInfo DstSyncAccount
        {
            get { return (SyncAccountInfo)GetValue(DstSyncAccountProperty); }
            set { SetValue(DstSyncAccountProperty, value); }
        }

        public SyncAccountInfoModelState State
        {
            get { return (SyncAccountInfoModelState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public string SelectionMessage
        {
            get { return (string)GetValue(SelectionMessageProperty); }
            // Private setter: the message is only derived from State, never set from outside.
            private set { SetValue(SelectionMessageProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }


        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // WPF calls this override only when a property's effective value changes, so setting
            // State to its current value leaves the message as it was.
            if (e.Property == StateProperty)
            {
                if (State == SyncAccountInfoModelState.ToLocalSyncAccount)
                {
                    SelectionMessage = string.Format(Res.MSG_TransferToDeviceAccount, _deviceName);
                }
                else if (State == SyncAccountInfoModelState.ToOneSyncAccount)
                {
                    string pattern;
                    if (SrcSyncAccount.IsLocal)
                    {
                        // Each part is formatted on its own, the first with the device name and
                        // the second with the destination account's text, then joined by a
                        // newline.
                        pattern = string.Format(Res.MSG_OnlyTransferToAccount, _deviceName) + "\n" + string.Format(Res.MSG_TransferToAccount1, DstSyncAccount.ToString());
                    }
                    else
                    {
                        pattern = string.Format(Res.MSG_NoSameAccountIn2, _deviceName) + "\n" + string.Format(Res.MSG_TransferToAccount, DstSyncAccount.ToString());
                    }

                    SelectionMessage = string.Format(pattern);
                }
                else if (State == SyncAccountInfoModelState.NeedSelection)
                {
                    string pattern;
                    if (SrcSyncAccount.IsLocal)
                    {
                        // Here the two resource strings are joined first and formatted once below,
                        // so the device name fills any placeholder in either part.
                        pattern = Res.MSG_OnlyTransferToAccount + "\n" + Res.MSG_SelectItemToTransfer3;
                    }
                    else
                    {
                        pattern = Res.MSG_NoSameAccountIn2 + "\n" + Res.MSG_SelectItemToTransfer;
                    }

                    SelectionMessage = string.Format(pattern, _deviceName);
                }
                else
                {
                    // Any other state, including SkipTransfer, clears the message.
                    SelectionMessage = string.Empty;
                }
            }
        }

        public override string ToString()
        {
            // The displayed text of a model is that of its source account.
            return SrcSyncAccount.ToString();
        }
    }
}
