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
    /// <summary>
    /// Interaction logic for SelectDefaultPhoneView.xaml
    /// </summary>    
    /// <seealso cref="Kies.UI.Dialogs"/>
    public partial class SelectDefaultPhoneView : UserControl, IPopupFrame
    {
        /// <summary>
        /// Both fields are cleared on Unload, so the handlers below must not run after the popup is
        /// unloaded.
        /// </summary>
        private AStoreManager _manager = null;
        private AStoreDeviceSelectionArgs _args = null;
        public event Close Closed;
        public event SetTitle TitleChange;
        /// <summary>
        /// Gets or sets the return value of the PopUp form.
        /// </summary>
        public bool DialogResult { get; set; }

        /// <summary>
        /// Parameterless constructor: the list stays empty and both fields stay null.
        /// </summary>
        public SelectDefaultPhoneView()
        {
            InitializeComponent();
        }

        /// <summary>	
        /// constructor for SelectDefaultPhoneView
        /// </summary>
        /// <param name="manager">
        /// AStoreManager
        /// </param>
        /// <param name="args">
        /// AStoreDeviceSelectionArgs
        /// </param>
        public SelectDefaultPhoneView(AStoreManager manager, AStoreDeviceSelectionArgs args)
        {
            InitializeComponent();
            this._manager = manager;
            this._args = args;

            // The description text depends on whether the bound list has more than one entry; with
            // zero or one entry the second text is used.
            ui_lbxDeviceList.ItemsSource = args.InfoList;
            if (ui_lbxDeviceList.Items.Count > 1)
            {
                ui_lblDecription.Text = StringResource.CDefaultPhoneDiscription;
            }
            else
            {
                ui_lblDecription.Text = StringResource.CDefaultPhoneDiscription2;
            }

            // add for fix memory leak
            this.Unloaded += new RoutedEventHandler(SelectDefaultPhone_Unloaded);
        }

        #region event

        private void SelectDefaultPhone_Unloaded(object sender, RoutedEventArgs e)
        {
            // add for fix memory leak
            this.Unloaded -= new RoutedEventHandler(SelectDefaultPhone_Unloaded);
            this._manager = null;
            this._args = null;
        }


        /// <summary>
        /// Returns how many devices the list shows, which is the count of args.InfoList given to
        /// the constructor.
        /// </summary>
        public int GetCount()
        {
            return ui_lbxDeviceList.Items.Count;
        }
        /// <summary>
        /// Callback function when yes button is pushed.
        /// </summary>
        /// <param name="sender"> callback initiator. </param>
        /// <param name="e"> Parameter required in button pressed callback function. </param>        
        private void OnYes_Click(object sender, RoutedEventArgs e)
        {
            // The list is searched for the checked radio button by walking each generated
            // container. Only the first checked item is reported.
            if (ui_lbxDeviceList.Items.Count > 0)
            {
                ListBoxItem item;
                RadioButton rdbDefaultPhone; 

                for (int i = 0; i < ui_lbxDeviceList.Items.Count; i++)
                {
                    // ContainerFromItem returns null for items whose containers have not been
                    // generated, and such items are skipped.
                    item = ui_lbxDeviceList.ItemContainerGenerator.ContainerFromItem(ui_lbxDeviceList.Items[i]) as ListBoxItem;

                    rdbDefaultPhone = VisualTreeSearch.GetDescendantByName(item, "ui_rdbDefaultPhone") as RadioButton;

                    if (rdbDefaultPhone != null)
                    {
                        if (rdbDefaultPhone.IsChecked == true)
                        {
                            // The callback is queued on the dispatcher so it runs after the popup
                            // closes. It reads DeviceList by the same index as InfoList, so both
                            // lists must stay in the same order.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                _args.CallbackDeviceNameToSender(_args.DeviceList[i]);
                            }));

                            // The loop breaks right away, so the queued lambda sees the matching
                            // index.
                            ClosePopup();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callback function when cancel button is pushed.
        /// </summary>
        /// <param name="sender"> callback initiator. </param>
        /// <param name="e"> Parameter required in button pressed callback function. </param>       
        private void OnCancel_Click(object sender, RoutedEventArgs e)
        {
            // A null device name tells the sender that no phone was chosen.
            _args.CallbackDeviceNameToSender(null);

            ClosePopup();
        }

        /// <summary>	
        /// Checks the first device in the list.
        /// </summary>
        /// <param name="sender"> callback initiator. </param>
        /// <param name="e"> Parameter required in loaded callback function. </param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The first device is preselected so Yes always has a choice once the containers
            // exist.
            if (ui_lbxDeviceList.Items.Count > 0)
            {
                ListBoxItem item;
                RadioButton rdbDefaultPhone;

                item = ui_lbxDeviceList.ItemContainerGenerator.ContainerFromItem(ui_lbxDeviceList.Items[0]) as ListBoxItem;

                rdbDefaultPhone = VisualTreeSearch.GetDescendantByName(item, "ui_rdbDefaultPhone") as RadioButton;

                if (rdbDefaultPhone != null)
                {
                    rdbDefaultPhone.IsChecked = true;
                }
            }

        }

        #endregion

        #region PopUp func

        /// <summary>
        /// Raises Closed only when there is a subscriber.
        /// </summary>
        private void ClosePopup()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        /// <summary>
        /// Required by IPopupFrame. Closing is signalled through the Closed event.
        /// </summary>
        public void Close()
        {
        }

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }

        }

        #endregion
    }
}
