/*
 * Mirrors calendar data as appointments in a schedule CalendarModel and applies selection and
 * deletion from a CalendarOutlookCtrl view. The workspace view model supplies item-to-appointment
 * conversion, the selected tab, the selected account and the current item list, while View
 * supplies selection and date state, so both must be set before most members are used. ItemsSource
 * replaces every appointment; the add, update and delete methods edit single appointments matched
 * by UniqueID. DeleteItems collects targets into _delItems and asks for confirmation, then
 * DeleteItems_Worker removes them and the removed CalendarItems are returned to the caller. The
 * deletion code treats each Appointment's Tag as its source CalendarItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using DevComponents.WpfSchedule;
using DevComponents.WpfSchedule.Model;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.Calendar.Controls;

namespace CalleVex.Widget.Calendar.ViewModel
{
    public class CalendarOutlookCtrlViewModel : ViewModelBase
    {
        private CalendarOutlookCtrl _view;
        private CalendarWorkSpaceViewModel _workSpaceViewModel;
        /// <summary>
        /// Appointments chosen by the latest DeleteItems call, consumed by DeleteItems_Worker.
        /// </summary>
        private List<Appointment> _delItems;
        private eCalendarView _selectedView = eCalendarView.Month;

        public CalendarOutlookCtrlViewModel()
        {
            // Enabled by default so UpdateAppointmentView refreshes items until a caller switches
            // it off.
            DoUpdating = true;
        }

        #region Property used on the View

        public CalendarOutlookCtrl View 
        {
            get { return _view; }
            set { _view = value; }
        }
        
        public CalendarWorkSpaceViewModel WorkSpaceViewModel
        {
            get { return _workSpaceViewModel; }
            set { _workSpaceViewModel = value; }
        }

        /// <summary>
        /// Maps the workspace's CalendarTab to an eCalendarView and back. A tab other than Day,
        /// Week or Month leaves the previous value. Every read also calls RefreshCountFields, so
        /// bindings that read this property trigger a count refresh.
        /// </summary>
        public eCalendarView SelectedView 
        {
            get
            {
                switch (this.WorkSpaceViewModel.SelectedTabType)
                {
                    case CalendarTab.Day: _selectedView = eCalendarView.Day; break;
                    case CalendarTab.Week: _selectedView = eCalendarView.Week; break;
                    case CalendarTab.Month: _selectedView = eCalendarView.Month; break;
                }
                // 2013-05-20 달력 선택타입 변경 시 아래 메소드 호출하도록 수정
                this.WorkSpaceViewModel.RefreshCountFields();
                // 2013-05-20 달력 선택타입 변경 시 아래 메소드 호출하도록 수정
                return _selectedView;
            }
            set
            {
                _selectedView = value;
                switch (_selectedView)
                {
                    case eCalendarView.Day: WorkSpaceViewModel.SelectedTabType = CalendarTab.Day; break;
                    case eCalendarView.Week: WorkSpaceViewModel.SelectedTabType = CalendarTab.Week; break;
                    case eCalendarView.Month: WorkSpaceViewModel.SelectedTabType = CalendarTab.Month; break;
                }
            }
        }

        /// <summary>
        /// Read straight from the view's calendar control, so View must be set.
        /// </summary>
        public DateTime? DateSelectionStart
        {
            get { return this.View.ui_CalendarViewCtrl.DateSelectionStart; }
        }

        public DateTime? DateSelectionEnd
        {
            get { return this.View.ui_CalendarViewCtrl.DateSelectionEnd; }
        }

        private CalendarModel _calendarModel;
        /// <summary>
        /// Created on first read, so the getter never returns null unless null is assigned.
        /// </summary>
        public CalendarModel CalendarModel
        {
            get
            {
                if (_calendarModel == null)
                {
                    _calendarModel = new CalendarModel();
                }
                return _calendarModel;
            }
            set { _calendarModel = value; }
        }

        public bool DoUpdating
        {
            get; set;
        }

        /// <summary>
        /// Set-only. Existing appointments are cleared before the null check, so assigning null
        /// empties the calendar. Each item is marked saved and not updated, which keeps loaded
        /// items in the default color under AddCalendarItem2OutlookViewByColor. With multi-account
        /// support, only items whose SyncAccountName matches the selected account are added.
        /// Otherwise each add is wrapped so a failing item is logged and skipped without stopping
        /// the load.
        /// </summary>
        public CalendarItems ItemsSource
        {
            set
            {
                CalendarItems calendarItems = value;

                CalendarModel.ClearAppointment();
                if (calendarItems == null) return;

                this.CalendarModel.BeginUpdate();

                Appointment appointment;
                foreach (CalendarItem item in calendarItems.Items)
                {
                    item.IsSaved = true;
                    item.IsUpdate = false;

                    appointment = this.WorkSpaceViewModel.ConvertCalendarItem2Appointment(item);

                    if (calendarItems.IsSupportMultiAccount)
                    {
                        // TreeView 선택된 계정과 일치시
                        if (item.SyncAccountName == this.WorkSpaceViewModel.SelectedAccount.Name)
                        {
                            CalendarModel.Appointments.Add(appointment);
                        }
                    }
                    else
                    {
                        try
                        {
                            CalendarModel.Appointments.Add(appointment);
                        }
                        catch (Exception e)
                        {
                            OBRARENLogger.Log(String.Format("[Calendar] msg : {0} {1}", e.Message, e.StackTrace), LOG_LEVEL.ERROR);
                        }
                    }
                }

                // The null return happens before BeginUpdate, so every BeginUpdate here is paired
                // with this EndUpdate.
                this.CalendarModel.EndUpdate();
                if (this.View != null && this.View.ui_CalendarViewCtrl != null)
                {
                    this.View.ui_CalendarViewCtrl.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Always colors the text blue, marking the item as added or changed.
        /// </summary>
        public void AddCalendarItem2OutlookView(CalendarItem item)
        {
            Appointment appointment = this.WorkSpaceViewModel.ConvertCalendarItem2Appointment(item);
            appointment.TextColor = Brushes.Blue;
            CalendarModel.Appointments.Add(appointment);

            if (this.View != null)
            {
                this.View.ui_CalendarViewCtrl.UpdateLayout();
            }
        }

        /// <summary>
        /// Colors blue only when unsaved or updated. An item loaded through ItemsSource (IsSaved
        /// true, IsUpdate false) keeps the default color, and once IsUpdate becomes true it shows
        /// blue.
        /// </summary>
        public void AddCalendarItem2OutlookViewByColor(CalendarItem item)
        {
            Appointment appointment = this.WorkSpaceViewModel.ConvertCalendarItem2Appointment(item);
            if ((item.IsSaved == false) || item.IsUpdate == true)
            {
                appointment.TextColor = Brushes.Blue;
            }
            CalendarModel.Appointments.Add(appointment);

            if (this.View != null)
            {
                this.View.ui_CalendarViewCtrl.UpdateLayout();
            }
        }

        /// <summary>
        /// SelectdView Refresh가 끝났다면, 변경된 데이터만 갱신
        /// </summary>
        /// <param name="item"></param>
        public void UpdateAppointmentView(CalendarItem item)
        {
            // Replaces the first appointment with the same UniqueID by a fresh blue one. The break
            // is needed because the collection was changed inside the foreach. An item with no
            // matching appointment is not added.
            if (DoUpdating == false) return;

            foreach (Appointment target in CalendarModel.Appointments)
            {
                if (target.UniqueID == item.UniqueID)
                {
                    CalendarModel.Appointments.Remove(target);
                    AddCalendarItem2OutlookView(item);
                    break;
                }
            }
        }

        /// <summary>
        /// 반복 주기를 이번주, 이번달에서만 또는 항상으로 할때만 SelectedDay를 세팅
        /// </summary>
        /// <param name="item"></param>
        public void SetSelectedDayOfWeek(CalendarItem item)
        {
            // Acts only when the calendar control has a selected weekday. It overwrites any
            // earlier recurrence flag with a single bit, from Sunday = 1 through Saturday = 64, so
            // Wednesday gives 8.
            if (View.ui_CalendarViewCtrl.SelectedDayOfWeek != null)
            {
                item.RecurrenceType = "2";

                // Day Of week
                switch (View.ui_CalendarViewCtrl.SelectedDayOfWeek)
                {
                    case DayOfWeek.Sunday: item.RecurrenceFlag = 1; break;
                    case DayOfWeek.Monday: item.RecurrenceFlag = 2; break;
                    case DayOfWeek.Tuesday: item.RecurrenceFlag = 4; break;
                    case DayOfWeek.Wednesday: item.RecurrenceFlag = 8; break;
                    case DayOfWeek.Thursday: item.RecurrenceFlag = 16; break;
                    case DayOfWeek.Friday: item.RecurrenceFlag = 32; break;
                    case DayOfWeek.Saturday: item.RecurrenceFlag = 64; break;
                    default: break;
                }

                // 반복 주기
                // 캘린더 이번 주에서만 반복 에디터 수정
                item.RecurrenceEvery = 1;

                // 반복 종료 날짜
                item.RecurrenceExpireDate = View.ui_CalendarViewCtrl.CurrentDateNavigator.EndDate.AddSeconds(-1);
            }
        }

        /// <summary>
        /// Clears the selection, then scans from the end and removes only the last appointment
        /// whose Tag item has the same UniqueID. Every Tag must be a CalendarItem or the cast
        /// result is null.
        /// </summary>
        public void DeleteItem(CalendarItem item)
        {
            int i = 0;
            if (this.View != null)
            {
                this.View.ui_CalendarViewCtrl.UnSelectAllAppointment();
            }

            i = this.CalendarModel.Appointments.Count;
            for (int j = i - 1; j >= 0; j--)
            {
                if ((this.CalendarModel.Appointments[j].Tag as CalendarItem).UniqueID == item.UniqueID)
                {
                    this.CalendarModel.Appointments.RemoveAt(j);
                    break;
                }
            }
        }

        //2013-05-28 선택된 항목 전체 삭제 시 화면제어
        private void DeleteItems_Worker()
        {
            int i = 0;
            this.View.ui_CalendarViewCtrl.CalendarModel.IsContinueJob = (_delItems.Count > 0);

            int delCount = _delItems.Count;
            int deletedCount = 0;

            if (_delItems.Count == this.CalendarModel.Appointments.Count)
            {
                this.View.ui_CalendarViewCtrl.CalendarModel.IsContinueJob = false;
                this.CalendarModel.ClearAppointment();
                return;
            }

            this.CalendarModel.BeginUpdate();
            {
                foreach (var item in _delItems)
                {
                    i = 0;
                    this.View.ui_CalendarViewCtrl.UnSelectAllAppointment();
                    i = this.CalendarModel.Appointments.Count;
                    for (int j = i - 1; j >= 0; j--)
                    {
                        bool bIsBreak = false;
                        // Invoke runs the comparison and removal on the main view's UI thread and
                        // blocks until done. That is why bIsBreak is already set when it is
                        // checked right after.
                        CalendarWidget.MainView.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            if ((this.CalendarModel.Appointments[j].Tag as CalendarItem).UniqueID == (item.Tag as CalendarItem).UniqueID)
                            {
                                if (++deletedCount == delCount)
                                {
                                    this.CalendarModel.IsContinueJob = false;
                                }
                                this.CalendarModel.Appointments.RemoveAt(j);
                                // 캘린더 핸들러 호출하기 위해 false pass 원천 삭제.
                                bIsBreak = true;
                            }
                        }));

                        if (bIsBreak == true) break;
                    }
                }
            }
            this.CalendarModel.EndUpdate();
            // Drops the control's date and appointment selection after the batch so no removed
            // items stay selected.
            this.View.ui_CalendarViewCtrl.ClearSelection();
        }


        /// <summary>
        /// 선택된 달력 삭제
        /// </summary>
        /// <param name="isDeleteAll"></param>
        /// <returns> 선택된 달력이 없으면 null 리턴</returns>
        public List<CalendarItem> DeleteItems(bool isDeleteAll)
        {
            if (WorkSpaceViewModel.CurrentCalendarItems != null)
            {
                _delItems = new List<Appointment>();
                string titleMessage = Res.SCH_Event + " " + Res.CMN_Delete;

                if (isDeleteAll == false)
                {
                    //현재 선택된 item sub list에 넣어준다.
                    foreach (Appointment item in this.View.ui_CalendarViewCtrl.SelectedRealAppointments)
                    {
                        _delItems.Add(item);
                    }

                    // With no appointment selected, a Month view with a date range selected falls
                    // back to every appointment shown on the selected dates.
                    if (_delItems.Count == 0)
                    {
                        if (this.View.ui_CalendarViewCtrl.DateSelectionStart != null)
                        {
                            // 월간 달력 뷰에서 More appointment 가 나타난 경우 차례대로 삭제를 않되는 경우가 있음
                            if (this.View.ui_CalendarViewCtrl.DateSelectionEnd != null && this.View.ui_CalendarViewCtrl != null &&
                                this.View.ui_CalendarViewCtrl.SelectedView == eCalendarView.Month && this.View.ui_CalendarViewCtrl.MonthView != null)
                            {
                                //선택된 달력이 하나도 없을때는 선택된 day 위의 item들을 모두 삭제한다.
                                _delItems = this.View.ui_CalendarViewCtrl.MonthView.GetAppointmentViewInSelectionDate();
                            }
                        }
                    }
                }
                else
                {
                    //전체를 선택한다.
                    foreach (Appointment item in this.CalendarModel.Appointments)
                    {
                        _delItems.Add(item);
                    }
                }


                string confirmMessage = "";

                // For several items, the count is formatted into the plural message. For one item,
                // the name comes from Detail for a holiday, otherwise from Subject, falling back
                // to Detail and then to the start date as yyyy.MM.dd.
                if (_delItems.Count > 1)
                {
                    confirmMessage = _delItems.Count.ToString();
                    confirmMessage = String.Format(Res.SCH_MainWnd_DeleteItems, confirmMessage);
                }
                else if (_delItems.Count == 1)
                {
                    if ((_delItems[0].Tag as CalendarItem).CalendarType == CalendarEnumType.HOLIDAY)
                    {
                        confirmMessage = (_delItems[0].Tag as CalendarItem).Detail;
                    }
                    else if ((_delItems[0].Tag as CalendarItem).Subject.Length == 0)
                    {
                        if ((_delItems[0].Tag as CalendarItem).Detail.Length == 0)
                        {
                            // 휴일도 팝업은 비제목으로 나온다.
                            confirmMessage = (_delItems[0].Tag as CalendarItem).StartTime.ToString("yyyy.MM.dd");
                        }
                        else
                        {
                            confirmMessage = (_delItems[0].Tag as CalendarItem).Detail;
                        }
                    }
                    else
                    {
                        confirmMessage = (_delItems[0].Tag as CalendarItem).Subject;
                    }

                    // Newlines become spaces and carriage returns are removed, so "\r\n" turns
                    // into one space.
                    confirmMessage = confirmMessage.Replace("\n", " ");
                    confirmMessage = confirmMessage.Replace("\r", "");

                    // Cut to 20 characters plus "...": "Team meeting about budget" becomes "'Team
                    // meeting about b...'" after quoting.
                    if (confirmMessage.Length > 20)
                    {
                        confirmMessage = confirmMessage.Substring(0, 20) + "...";
                    }

                    confirmMessage = "'" + confirmMessage + "'";
                    confirmMessage = String.Format(Res.SCH_MainWnd_DeleteItem, confirmMessage);
                }
                else
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Critical, Res.SCH_NoSelectedItem, titleMessage, MessageBoxOption.OK);
                    return null;
                }

                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView, TypedMessagePanel.MessageType.Critical, confirmMessage, titleMessage, MessageBoxOption.OKCancel);

                // Only a Yes result deletes. The returned list is built from _delItems Tags in the
                // same order, after the worker has removed them from the model.
                if (result == MessageBoxResult.Yes)
                {
                    DeleteItems_Worker();

                    List<CalendarItem> removeCalendarItems = new List<CalendarItem>();
                    foreach (Appointment item in _delItems)
                    {
                        removeCalendarItems.Add(item.Tag as CalendarItem);
                    }

                    return removeCalendarItems;
                }
            }
            return null;
        }
        #endregion

        #region PropertyChagned Event handler
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
