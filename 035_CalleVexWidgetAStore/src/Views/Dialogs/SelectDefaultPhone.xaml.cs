/*
 * Dialog that lists the connected devices and asks the user to pick a default phone. The
 * constructor binds the device info list and picks one of two description texts depending on
 * whether there is more than one device. Loading pre-checks the first radio button. Yes passes the
 * checked device to the caller's callback, and Cancel passes null; both close the hosting
 * SubFrame, which must be assigned before either button is used. Unloading detaches the handler
 * and drops the manager and argument references.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.AStore.Controllers;
using System.Windows.Media.Animation;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Models;
using System;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    public partial class SelectDefaultPhone : UserControl
    {
        #region Fields

        AStoreManager _manager;
        AStoreDeviceSelectionArgs _args;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Hosting frame closed by both buttons; the code here never assigns it.
        /// </summary>
        public SubFrame KiesSubFrame
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructors and Destructor

        public SelectDefaultPhone(AStoreManager manager, AStoreDeviceSelectionArgs args)
        {
            this.InitializeComponent();

            _manager = manager;
            _args = args;
            ui_lbxDeviceList.ItemsSource = args.InfoList;

            // More than one device selects CDefaultPhoneDiscription; one or zero selects
            // CDefaultPhoneDiscription2.
            if (ui_lbxDeviceList.Items.Count>1)
            {
                ui_lblDecription.Text = CommonResource.StringResource.CDefaultPhoneDiscription;    
            }
            else
            {
                ui_lblDecription.Text = CommonResource.StringResource.CDefaultPhoneDiscription2;
            }

            this.Unloaded += this.SelectDefaultPhone_Unloaded;
        }

        #endregion Constructors and Destructor

        #region Event Handling

        /// <summary>
        /// Detaches itself and releases the references, so the button handlers must not run after
        /// the control unloads.
        /// </summary>
        void SelectDefaultPhone_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= this.SelectDefaultPhone_Unloaded;
            _manager = null;
            _args = null;
        }

        #endregion Event Handling

        #region Event Handlers

        public int GetCount()
        {
            return ui_lbxDeviceList.Items.Count;
        }

        /// <summary>
        /// Finds the checked radio button by walking each item container's visual tree. The
        /// position i in InfoList is used to index DeviceList, so the two lists must be in the same
        /// order.
        /// </summary>
        private void OnYes_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lbxDeviceList.Items.Count > 0)
            {
                for (int i = 0; i < ui_lbxDeviceList.Items.Count; i++)
                {
                    var b = ui_lbxDeviceList.ItemContainerGenerator.ContainerFromItem(ui_lbxDeviceList.Items[i]) as ListBoxItem;
                    var rdbb = VisualTreeSearch.GetDescendantByName(b, "ui_rdbDefaultPhone") as RadioButton;
                    if (rdbb != null)
                    {
                        if (rdbb.IsChecked == true)
                        {
                            // The callback is queued on the dispatcher and runs after the frame
                            // closes; the break keeps the captured i at the matched index.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                _args.CallbackDeviceNameToSender.Invoke(_args.DeviceList[i]);
                            }));

                            KiesSubFrame.Close();
                            break;
                        }
                    }
                }
            }
        }

        private void OnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Null tells the caller that no device was chosen.
            _args.CallbackDeviceNameToSender.Invoke(null);
            KiesSubFrame.Close();
        }
        #endregion Event Handlers

        /// <summary>
        /// Pre-checks the first device's radio button so Yes has a selection by default; if the
        /// first container or its button is not found, nothing is checked.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (ui_lbxDeviceList.Items.Count > 0)
            {
                var b = ui_lbxDeviceList.ItemContainerGenerator.ContainerFromItem(ui_lbxDeviceList.Items[0]) as ListBoxItem;
                var rdbb = VisualTreeSearch.GetDescendantByName(b, "ui_rdbDefaultPhone") as RadioButton;
                if (rdbb != null)
                {
                    rdbb.IsChecked = true;
                }
            }
        }
    }
}
