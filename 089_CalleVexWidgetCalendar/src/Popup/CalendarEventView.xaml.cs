/*
 * Code-behind for the event add/edit popup. On first load it takes its CalendarEventViewModel from
 * DataContext, links itself into it and fills the text boxes from the model. OnSaveButtonClicked
 * later copies the edited text back, so the model sees edits only when that method runs, and it
 * depends on Loaded having set the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.Calendar.ViewModel;

namespace CalleVex.Widget.Calendar.Popup
{
    /// <summary>
    /// 일정 추가,갱신 POPUP이 가진 View.
    /// </summary>
    public partial class CalendarEventView : UserControl
    {
        #region Field

        /// <summary>
        /// Set in the Loaded handler and null until then.
        /// </summary>
        CalendarEventViewModel vm;

        #endregion

        #region Property

        /// <summary>
        /// 일정을 관리하는 ViewModel을 가져온다.
        /// </summary>
        public CalendarEventViewModel VM
        {
            get
            {
                return vm;
            }
        }

        #endregion

        #region Constructor

        public CalendarEventView()
        {
            InitializeComponent();
            this.Loaded += CalendarEventView_Loaded;
        }

        #endregion

        #region Methods

        void CalendarEventView_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be a CalendarEventViewModel here, otherwise vm is null and
            // the next line throws.
            vm = this.DataContext as CalendarEventViewModel;
            vm.View = this;

            ui_tbxCntents.Text = vm.Detail;
            ui_tbxEventPlace.Text = vm.Location;
            ui_tbxTitleOfEvent.Text = vm.Subject;
			ui_tbxAttendees.Text = vm.Attendees; 

            ui_tbxCntents.TextChanged += Event_TextChanged;
            ui_tbxEventPlace.TextChanged += Event_TextChanged;
            ui_tbxTitleOfEvent.TextChanged += Event_TextChanged;

            ui_cbbRecurrenceList.DropDownClosed += ComboBox_DropDownClosed;

            // Detaching itself makes this setup run only once, even if the control is loaded
            // again.
            this.Loaded -= CalendarEventView_Loaded;
        }

        /// <summary>
        /// 뷰 이벤트 핸들러를 제거하는 소멸자.
        /// </summary>
        ~CalendarEventView()
        {
            ui_tbxCntents.TextChanged -= Event_TextChanged;
            ui_tbxEventPlace.TextChanged -= Event_TextChanged;
            ui_tbxTitleOfEvent.TextChanged -= Event_TextChanged;

            ui_cbbRecurrenceList.DropDownClosed -= ComboBox_DropDownClosed;
        }

        /// <summary>
        /// OK 버튼을 클리했을때 아이템을 Commit하는 method.
        /// </summary>
        public void OnSaveButtonClicked()
        {
            vm.Detail = ui_tbxCntents.Text;
            vm.Location = ui_tbxEventPlace.Text;
            vm.Subject = ui_tbxTitleOfEvent.Text;
			vm.Attendees = ui_tbxAttendees.Text; 

            // The item is flagged as new when either SubjectValue or DetailValue is set; otherwise
            // IsNewItem is left as it was.
            if (vm.SubjectValue || vm.DetailValue)
            {
                vm.Item.IsNewItem = true;
            }
            
        }

        void Event_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox combox = sender as ComboBox;
            string SelectedText = combox.SelectedItem as string;

            // Acts only when the last entry of RecurrenceDropDownList is selected, checked both by
            // index and by text.
            if (combox.SelectedIndex == vm.RecurrenceDropDownList.Count - 1 && SelectedText == vm.RecurrenceDropDownList[vm.RecurrenceDropDownList.Count - 1])
            {
                // Assigning an empty string first makes the next assignment a real change, so a
                // setter that compares old and new values still reacts when the last entry is
                // chosen again.
                vm.RecurrenceDropDownType = "";
                vm.RecurrenceDropDownType = vm.RecurrenceDropDownList[vm.RecurrenceDropDownList.Count - 1];
            }
        }

        #endregion
    }
}
