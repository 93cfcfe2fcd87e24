/*
 * Code-behind for the phonebook workspace that keeps the search box, clear button and view-style
 * radio buttons in step with the PhonebookWorkSpaceViewModel set as ui_ctcContentVM's DataContext.
 * The constructor hooks Loaded. Loaded subscribes to the widget event agent and hooks Unloaded.
 * Unloaded unsubscribes and hooks Loaded again, so the view listens only while it is in the tree.
 * Phonebook events asking for a view-type change check the matching style button. Search text is
 * trimmed and passed to the content view model's SearchStr.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CalleVex.UI.Events;
using CalleVex.Widget.PhoneBook.ViewModel;

namespace CalleVex.Widget.PhoneBook.View
{
    /// <summary>
    /// PhonebookWorkSpaceView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhonebookWorkSpaceView : UserControl
    {
        #region " Constructor "

        /// <summary>
        /// <see cref="PhonebookWorkSpaceView"/> 클래스의 새 인스턴스를 초기화합니다.
        /// </summary>
        public PhonebookWorkSpaceView()
        {
            InitializeComponent();
            // The search box starts empty, so the clear button starts hidden; TextChanged toggles
            // it from then on.
            this.ui_btnClear.Visibility = Visibility.Hidden;
            // Normal style is checked until a ChangeViewType event selects another style.
            ui_rdbImageStyle_Normal.IsChecked = true;
            this.Loaded += PhonebookWorkSpaceView_Loaded;
        }

        #endregion

        #region " Event Raiser "

        void PhonebookWorkSpaceView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Dropping the widget event here stops events reaching a view that has left the tree;
            // re-adding Loaded lets it subscribe again if the view is shown again.
            this.Unloaded -= PhonebookWorkSpaceView_Unloaded;
            WidgetEventAgent.WidgetEventCalled -= WidgetEventAgent_WidgetEventCalled;
            this.Loaded += PhonebookWorkSpaceView_Loaded;
        }

        void PhonebookWorkSpaceView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-added to the tree, so the handler
            // detaches itself and Unloaded re-hooks it, keeping a single widget event subscription.
            this.Loaded -= PhonebookWorkSpaceView_Loaded;
            WidgetEventAgent.WidgetEventCalled += WidgetEventAgent_WidgetEventCalled;

            this.Unloaded += PhonebookWorkSpaceView_Unloaded;

        }

        /// <summary>
        /// 위젯 이벤트 핸들러
        /// </summary>
        void WidgetEventAgent_WidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if(args.Destination == WidgetEventDestination.PhonebookWidget)
            {
                if(args.EventName == WidgetEventName.PhonebookWidget_EventStack)
                {
                    // Events with this name are expected to be PhonebookEvent and ChangeViewEvent
                    // instances; the as-casts give null for any other type.
                    PhonebookEvent pe = args as PhonebookEvent;
                    if(pe.PeventName == PhonebookEventName.ChangeViewType)
                    {
                        ChangeViewEvent ce = args as ChangeViewEvent;

                        PhonebookWorkSpaceViewModel WorkSpaceVM = this.ui_ctcContentVM.DataContext as PhonebookWorkSpaceViewModel;
                        // The event applies only to the workspace whose IsDevice flag matches the
                        // event's, so a view with the other flag ignores it.
                        if (WorkSpaceVM != null && ce.IsDevice == WorkSpaceVM.IsDevice)
                        {
                            // All three buttons are cleared first, so if the style matches none of
                            // the branches below, no button is left checked.
                            ui_rdbImageStyle_Normal.IsChecked = false;
                            ui_rdbImageStyle_Group.IsChecked = false;
                            ui_rdbImageStyle_Card.IsChecked = false;

                            if (ce.style == Common.Interfaces.DeviceDataService.WidgetListViewStyle.Normal)
                            {
                                ui_rdbImageStyle_Normal.IsChecked = true;
                            }
                            else if (ce.style == Common.Interfaces.DeviceDataService.WidgetListViewStyle.Group)
                            {
                                ui_rdbImageStyle_Group.IsChecked = true;
                            }
                            else if (ce.style == Common.Interfaces.DeviceDataService.WidgetListViewStyle.Card)
                            {
                                ui_rdbImageStyle_Card.IsChecked = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region " Memeber Event "
        private void ui_tbxLockImage_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            PhonebookWorkSpaceViewModel WorkSpaceVM = this.ui_ctcContentVM.DataContext as PhonebookWorkSpaceViewModel;

            if(WorkSpaceVM == null)
            {
                 return;
            }

            // If the DataContext is not a PhonebookWorkSpaceViewModel, the click does nothing.
            WorkSpaceVM.SetLockRelease();
        }

        private void ui_tbxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The text is trimmed before use: "  abc " becomes "abc", and whitespace-only input
            // counts as empty, which hides the clear button and sets SearchStr to "".
            string rev_str = (e.Source as TextBox).Text;
            rev_str = rev_str.Trim();

            if(rev_str.Length > 0)
            {
                ui_btnClear.Visibility = Visibility.Visible;
            }
            else
            {
                ui_btnClear.Visibility = Visibility.Hidden;

            }

            PhonebookWorkSpaceViewModel WorkSpaceVM = this.ui_ctcContentVM.DataContext as PhonebookWorkSpaceViewModel;

            if (WorkSpaceVM != null && WorkSpaceVM.ContentViewModel != null)
            {
                WorkSpaceVM.ContentViewModel.SearchStr = rev_str;
            }

        }

        private void ui_tbxSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            this.ui_tbxSearch.Text = this.ui_tbxSearch.Text;
        }

        private void ui_btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Emptying the box raises TextChanged, which hides the clear button and sets SearchStr
            // to an empty string.
            this.ui_tbxSearch.Text = "";

        }




        #endregion
    }
}
