/*
 * Presents a popup that lists the devices from the selection arguments, each row with a radio
 * button, and reports the chosen device back through the arguments' callback. On load, the first
 * row's radio button is checked. On confirm, the code finds the checked row by index, queues the
 * matching DeviceList entry to the callback on the dispatcher, and then closes. Closing without
 * confirming reports null instead. The host learns of closing and title changes only through the
 * Closed and TitleChange events.
 */
using System;
using System.Windows.Controls;

using Kies.UI.Dialogs;
using System.Windows;
using Kies.Plugin.AStore.Controllers;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    public partial class SelectDefaultPhone : UserControl, IPopupFrame, IPopupFrameClosing
    {
        #region "Implement IPopupFrame"
        public event Close Closed;
        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;
        public void Close()
        {
        }
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }
        #endregion

        #region "Implement IPopupFrameClosing"
        /// <summary>
        /// Closing is never cancelled here, and a close without a confirmed choice reports null to
        /// the callback.
        /// </summary>
        public void Closing(out bool Cancel)
        {
            Cancel = false;
            if (_isConfirmClicked == false)
            {
                _args.CallbackDeviceNameToSender.Invoke(null);
            }
        }
        #endregion

        public SelectDefaultPhone(AStoreManager manager, AStoreDeviceSelectionArgs args)
        {
            this.InitializeComponent();

            _manager = manager;
            _args = args;

            this.ui_lbxDeviceList.ItemsSource = args.InfoList;

            if (ui_lbxDeviceList.ItemsSource != null)
            {
                // More than one device selects the first description text, and a single device
                // selects the second.
                if (ui_lbxDeviceList.Items.Count > 1)
                {
                    this.ui_lblDecription.Text = Kies.Plugin.AStore.Models.CommonResource.StringResource.CDefaultPhoneDiscription;
                }
                else
                {
                    this.ui_lblDecription.Text = Kies.Plugin.AStore.Models.CommonResource.StringResource.CDefaultPhoneDiscription2;
                }

                this.Unloaded += new RoutedEventHandler(SelectDefaultPhone_Unloaded);
            }
        }

        private void OnYes_Click(object sender, RoutedEventArgs e)
        {
            // If a held device info says the device is connected, the callback gets null and the
            // popup closes with no device chosen.
            if (_deviceInfo != null && _deviceInfo.DeviceStateIs == AStoreDeviceIs.Connected)
            {
                _args.CallbackDeviceNameToSender.Invoke(null);
                this.ClosePopup();
            }
            else 
            {
                if (ui_lbxDeviceList.Items.Count > 0)
                {
                    // This is set before the search so that Closing skips its null report for a
                    // confirmed choice.
                    _isConfirmClicked = true;

                    for (int i = 0; i < ui_lbxDeviceList.Items.Count; i++)
                    {
                        // Each row's radio button is found by name inside that row's generated
                        // ListBoxItem container.
                        ListBoxItem lbi = ui_lbxDeviceList.ItemContainerGenerator.ContainerFromItem(ui_lbxDeviceList.Items[i]) as ListBoxItem;

                        RadioButton selKey = VisualTreeSearch.GetDescendantByName(lbi, "ui_rdbDefaultPhone") as RadioButton;
                        if (selKey != null && selKey.IsChecked == true)
                        {
                            // Copying i fixes the index for the deferred lambda, and row i maps to
                            // DeviceList[i]: for example, a checked third row sends DeviceList[2].
                            int tmpint = i;

                            // The callback runs later on the dispatcher, after ClosePopup has
                            // raised Closed, so _args is rechecked because unloading may have
                            // cleared it by then.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (_args != null)
                                {
                                    _args.CallbackDeviceNameToSender.Invoke(_args.DeviceList[tmpint]);
                                }
                            }));
                            this.ClosePopup();
                            return;
                        }
                    }
                }
            }
        }

        private void SelectDefaultPhone_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes itself, so this cleanup runs once.
            this.Unloaded -= new RoutedEventHandler(SelectDefaultPhone_Unloaded);

            _manager = null;
            _args = null;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (ui_lbxDeviceList.Items.Count > 0)
            {
                // Only the first row is looked up, which makes it the default choice.
                ListBoxItem lbi = ui_lbxDeviceList.ItemContainerGenerator.ContainerFromItem(ui_lbxDeviceList.Items[0]) as ListBoxItem;

                RadioButton selKey = VisualTreeSearch.GetDescendantByName(lbi, "ui_rdbDefaultPhone") as RadioButton;
                if (selKey != null)
                {
                    selKey.IsChecked = true;
                }
            }
        }

        private void ClosePopup()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        /// <summary>
        /// Set only by a confirm that found rows to search, and read by Closing.
        /// </summary>
        private bool _isConfirmClicked = false;
        private AStoreDeviceSelectionArgs _args=null;
        private AStoreDeviceEventArgs _deviceInfo=null;
        private AStoreManager _manager = null;
    }
}
