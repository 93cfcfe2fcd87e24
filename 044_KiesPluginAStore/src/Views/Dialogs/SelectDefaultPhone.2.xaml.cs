using System;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Views.Controls;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.UI.Dialogs;
using System.Windows.Threading;
using Kies.UI.Util;
using Kies.Plugin.AStore.Models.CommonResource;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    /// <summary>
    /// SelectDefaultPhone.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectDefaultPhone : UserControl, IPopupFrame, IPopupFrameClosing
    {
        private AStoreManager _manager = null;
        private AStoreDeviceSelectionArgs _args = null;
        private bool _isConfirmClicked = false;

        public SelectDefaultPhone(AStoreManager manager, AStoreDeviceSelectionArgs args)
        {
            this.InitializeComponent();
			
            _manager = manager;
            _args = args;

            ui_lbxDeviceList.ItemsSource = args.InfoList;

            // The first description is used when more than one phone is listed. The second is used
            // for one phone or none.
            if (ui_lbxDeviceList.Items.Count > 1)
            {
                ui_lblDecription.Text = StringResource.CDefaultPhoneDiscription;
            }
            else
            {
                ui_lblDecription.Text = StringResource.CDefaultPhoneDiscription2;
            }
            
            this.Unloaded += new System.Windows.RoutedEventHandler(SelectDefaultPhone_Unloaded);
        }
        
        #region Events
        private void OnYes_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lbxDeviceList.Items.Count > 0)
            {
                // This is set before the search, so Closing skips the null callback even if no
                // radio button turns out to be checked.
                _isConfirmClicked = true;
                for (var i = 0; i < ui_lbxDeviceList.Items.Count; i++)
                {
                    var item = ui_lbxDeviceList.ItemContainerGenerator.ContainerFromItem(ui_lbxDeviceList.Items[i]) as ListBoxItem;
                    var radioButton = VisualTreeSearch.GetDescendantByName(item, "ui_rdbDefaultPhone") as RadioButton;
                    if (radioButton != null)
                    {
                        if (radioButton.IsChecked == true && radioButton.IsChecked.HasValue)
                        {                            
                            // The callback is deferred through the dispatcher and runs after
                            // ClosePopup. Because the method returns right away, the captured
                            // index i keeps the matched value.
                            this.Dispatcher.BeginInvoke(new Action(() => 
                                {
                                    // DeviceList is indexed by the InfoList position shown in the
                                    // list, so the two lists must stay in the same order and be at
                                    // least as long.
                                    _args.CallbackDeviceNameToSender(_args.DeviceList[i]);    
                                }));
                            
                            ClosePopup();
                            return;
                        }
                    }
                }
            }
        }

        private void OnCancel_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        private void SelectDefaultPhone_Unloaded(object sender, RoutedEventArgs e)
        {
            // The manager and args are released when the control unloads, so the callbacks must
            // not run after that point.
            this.Unloaded -= new System.Windows.RoutedEventHandler(SelectDefaultPhone_Unloaded);
            _manager = null;
            _args = null;
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The first phone is preselected so OK has a choice by default. If its container is
            // not generated yet, the search yields no radio button and nothing is checked.
            if (ui_lbxDeviceList.Items.Count > 0)
            {
                var item = ui_lbxDeviceList.ItemContainerGenerator.ContainerFromItem(ui_lbxDeviceList.Items[0]) as ListBoxItem;
                var radioButton = VisualTreeSearch.GetDescendantByName(item, "ui_rdbDefaultPhone") as RadioButton;
                if (radioButton != null)
                {
                    radioButton.IsChecked = true;
                }
            }
        }
    }

    public partial class SelectDefaultPhone
    {
        public event Close Closed;
        private void ClosePopup()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public void Close()
        {
        }

        public bool DialogResult
        {
            get;
            set;
        }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }
        /// <summary>
        /// Closing never cancels. It reports null to the caller only when OK was not pressed, so
        /// Cancel and other closes count as no choice.
        /// </summary>
        public void Closing(out bool Cancel)
        {
            Cancel = false;
            if (!_isConfirmClicked)
            {
                _args.CallbackDeviceNameToSender(null);
            }
        }
    }
}
