/*
 * Popup content that lists candidate devices, each with a radio button, and reports the chosen one
 * back through the selection args. The constructor binds args.InfoList and picks the description
 * text, and Loaded pre-checks the first row. Yes or Cancel invoke the args callback before raising
 * Closed for the hosting popup. The row at index i in InfoList selects entry i of args.DeviceList,
 * so the two lists are expected to line up. Unload drops the references to the manager and the
 * args.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.Interface.Device;
using Kies.Plugin.AStore.Controllers;
using Kies.UI.Dialogs;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class SelectDefaultPhoneView : UserControl, IPopupFrame
    {
        private AStoreManager _manager = null;
        private AStoreDeviceSelectionArgs _args = null;

        /// <summary>
        /// For WPF Designer
        /// </summary>
        public SelectDefaultPhoneView()
        {
            this.InitializeComponent();
        }

        public SelectDefaultPhoneView(AStoreManager manager, AStoreDeviceSelectionArgs args)
        {
            InitializeComponent();
            this._manager = manager;
            this._args = args;

            this.ui_lbxDeviceList.ItemsSource = args.InfoList;
            // More than one device uses the first description text; a single device or an empty
            // list uses the second.
            if (this.ui_lbxDeviceList.Items.Count > 1)
            {
                ui_lblDecription.Text = StringResource.CDefaultPhoneDiscription;
            }
            else
            {
                ui_lblDecription.Text = StringResource.CDefaultPhoneDiscription2;
            }

            this.Unloaded += SelectDefaultPhone_Unloaded;
        }

        void SelectDefaultPhone_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= SelectDefaultPhone_Unloaded;

            _manager = null;
            _args = null;
        }

        public int GetCount()
        {
            return ui_lbxDeviceList.Items.Count;
        }

        private void OnYes_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lbxDeviceList.Items.Count > 0)
            {
                for (int i = 0; i < ui_lbxDeviceList.Items.Count; i++)
                {
                    // The radio button lives inside each item's template, so it is looked up by
                    // name under the generated ListBoxItem container.
                    ListBoxItem item = ui_lbxDeviceList.ItemContainerGenerator.ContainerFromItem(ui_lbxDeviceList.Items[i]) as ListBoxItem;

                    RadioButton rbtn = VisualTreeSearch.GetDescendantByName(item, "ui_rdbDefaultPhone") as RadioButton;
                    if (rbtn != null)
                    {
                        if (rbtn.IsChecked == true)
                        {
                            // The callback runs later on the dispatcher. The break right after
                            // keeps the captured loop variable i at the matched index until then.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    _args.CallbackDeviceNameToSender(_args.DeviceList[i]);
                                }));

                            ClosePopup();
                            break;
                        }
                    }
                }
            }
        }

        private void OnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel reports null as the chosen device.
            _args.CallbackDeviceNameToSender(null);
            ClosePopup();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (ui_lbxDeviceList.Items.Count > 0)
            {
                ListBoxItem item = ui_lbxDeviceList.ItemContainerGenerator.ContainerFromItem(ui_lbxDeviceList.Items[0]) as ListBoxItem;

                RadioButton rbtn = VisualTreeSearch.GetDescendantByName(item, "ui_rdbDefaultPhone") as RadioButton;
                if (rbtn != null)
                {
                    rbtn.IsChecked = true;
                }
            }
        }

        #region IPopupFrame Members

        public event Close Closed;
        /// <summary>
        /// Copies Closed to a local before the null check, so the call uses the same delegate that
        /// was tested.
        /// </summary>
        private void ClosePopup()
        {
            Close closed = Closed;
            if(closed != null)
            {
                closed();
            }
        }
        /// <summary>
        /// Does nothing; this view closes only by raising Closed.
        /// </summary>
        public void Close()
        {
        }

        public bool DialogResult { get; set; }
        #endregion
        #region IPopupFrameTitle
        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }
        #endregion
    }
}
