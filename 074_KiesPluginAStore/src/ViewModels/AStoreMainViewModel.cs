/*
 * A numeric selection drives test content in the main view model. Setting SelectedView builds a
 * sign-in, sign-up or password control, stores it as TestView and shows it. Setting
 * SelectedLayerView opens one named layer popup. Each setter stores the number, acts on it, then
 * raises its own change notification. Neither setter compares against the old value, so assigning
 * the same number again repeats the action.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views.Controls;
using Kies.Plugin.AStore.Views.Dialogs;
using Kies.UI;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class AStoreMainViewModel
    {

        int _selectedView;
        /// <summary>
        /// Index of the test view: 0 hides the panel, and 1 to 5 each pick one control.
        /// </summary>
        public int SelectedView
        {
            get { return _selectedView; }
            set
            {
                _selectedView = value;
                ChangeView(value);
                OnPropertyChanged("SelectedView");
            }
        }

        int _selectedLayerView;
        /// <summary>
        /// Index of the layer popup to request. The number stays stored after the popup is asked
        /// for.
        /// </summary>
        public int SelectedLayerView
        {
            get { return _selectedLayerView; }
            set
            {
                _selectedLayerView = value;
                ChangeLayerView(value);
                OnPropertyChanged("SelectedLayerView");
            }
        }

        /// <summary>
        /// Holds whichever control ChangeView last built. It is typed as object so that any of the
        /// five controls can be stored here.
        /// </summary>
        object _testView;
        public object TestView
        {
            get { return _testView; }
            set
            {
                _testView = value;
                OnPropertyChanged("TestView");
            }
        }

        /// <summary>
        /// Starts collapsed, so no test control shows until SelectedView is set to a value from 1
        /// to 5.
        /// </summary>
        Visibility _testVisibility = Visibility.Collapsed;
        public Visibility TestVisibility
        {
            get { return _testVisibility; }
            set
            {
                _testVisibility = value;
                OnPropertyChanged("TestVisibility");
            }
        }

        private void ChangeView(int value)
        {
            // Values outside 0 to 5 match no case and leave TestView and TestVisibility as they
            // were.
            switch (value)
            {
                case 0:
                    // Only hides the panel; the last TestView instance stays assigned.
                    TestVisibility = Visibility.Collapsed;
                    break;

                case 1:
                    // A new control is built on every selection, replacing the earlier instance
                    // even when the same index is chosen again.
                    TestView = new Views.Dialogs.ChangePassword();
                    TestVisibility = Visibility.Visible;
                    break;

                case 2:
                    TestView = new SellerMemberSignUp();
                    TestVisibility = Visibility.Visible;
                    break;

                case 3:
                    // SignIn and SignUp receive the Manager property, while the other controls are
                    // built without arguments.
                    TestView = new SignIn(Manager);
                    TestVisibility = Visibility.Visible;
                    break;

                case 4:
                    TestView = new SignUp(Manager);
                    TestVisibility = Visibility.Visible;
                    break;

                case 5:
                    TestView = new SignUpSuccess();
                    TestVisibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Maps 1 to 14 onto LayerPopupName values in a fixed order; for example, 13 passes Receipt
        /// to OpenLayerPopup. 0 and every other number open nothing.
        /// </summary>
        private void ChangeLayerView(int value)
        {
            switch (value)
            {
                case 0:
                    break;

                case 1:
                    OpenLayerPopup(LayerPopupName.EmailMessageBox);
                    break;

                case 2:
                    OpenLayerPopup(LayerPopupName.EmailRecommended);
                    break;

                case 3:
                    OpenLayerPopup(LayerPopupName.SellerMoreProduct);
                    break;

                case 4:
                    OpenLayerPopup(LayerPopupName.SourceCodeCopy);
                    break;

                case 5:
                    OpenLayerPopup(LayerPopupName.TermsNConditions);
                    break;

                case 6:
                    OpenLayerPopup(LayerPopupName.PropertiesWindow);
                    break;

                case 7:
                    OpenLayerPopup(LayerPopupName.ViewEligibleItems);
                    break;

                case 8:
                    OpenLayerPopup(LayerPopupName.ServiceAvailability);
                    break;

                case 9:
                    OpenLayerPopup(LayerPopupName.SelectDefaultPhone);
                    break;

                case 10:
                    OpenLayerPopup(LayerPopupName.AvailablePlatform);
                    break;

                case 11:
                    OpenLayerPopup(LayerPopupName.PlatformConfirm);
                    break;

                case 12:
                    OpenLayerPopup(LayerPopupName.SupportPhoneCorfirm);
                    break;

                case 13:
                    OpenLayerPopup(LayerPopupName.Receipt);
                    break;

                case 14:
                    OpenLayerPopup(LayerPopupName.ReportAnIssue);
                    // 14 is the highest mapped index. A larger SelectedLayerView is still stored
                    // and notified but requests no popup.
                    break;
            }
        }
    }
}
