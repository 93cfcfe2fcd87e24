/*
 * Opens the calendar's add and edit dialogs and writes accepted results back into
 * CurrentCalendarItems. PopupAll builds one tabbed dialog with blank event, to-do and D-day items.
 * These are seeded from the current date selection after per-device limits are checked through
 * GetMaxCount and the collection's counts. The small PopupAdd methods only choose what PopupAll
 * presets. PopupEditEvent edits a clone of an existing item and passes it to UpdateItem, while
 * AddItemPopup shows a view built by CreateAddItemView and adds the item. Each dialog is wrapped
 * in a MessageBoxFrame and shown through WidgetEventAgent.PopupSubFrame, its isChanged flag is
 * read once that call returns, and the shared _itemsView field is cleared afterwards, followed by
 * an IsDataChanged notification.
 */
namespace CalleVex.Widget.Calendar.ViewModel
{
    using CalleVex.Common.Data;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using CalleVex.Widget.Calendar.Helper;
    using CalleVex.Widget.Calendar.Popup;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    public partial class CalendarWorkSpaceViewModel : PimsWorkspaceViewModel, IContentType
    {
        /// <summary>
        /// Builds and shows the combined add dialog; defaultViewType only affects the initial tab
        /// and, for anniversaries, the event's Type. Any exception thrown anywhere in the method is
        /// logged and swallowed, so the caller gets no error.
        /// </summary>
        public void PopupAll(CalendarEnumType defaultViewType)
        {
            try
            {
                // Without a loaded collection nothing can be added, so the method returns before
                // any view is created.
                if (this.CurrentCalendarItems == null)
                {
                    return;
                }

                FrameworkElement cells = null;

                // The same view object is kept in cells, which goes into the frame, and in the
                // _itemsView field, which is cleared again once the dialog has closed.
                cells = new CalendarItemsView(this);
                _itemsView = cells as CalendarItemsView;

                // All three blank items get the same start and end times below; which of them is
                // stored later depends on which had its IsNewItem flag cleared while the dialog
                // was open.
                CalendarItem evnetItem = new CalendarItem();
                CalendarItem todoItem = new CalendarItem();
                CalendarItem ddayItem = new CalendarItem();
                DateTime dd;

                // On the All tab, or when no tab is set, the new items start and end at the
                // current moment regardless of the calendar selection.
                if (this.SelectedTabType == CalendarTab.All || this.SelectedTabType == default(CalendarTab))
                {
                    evnetItem.StartTime = ddayItem.StartTime = todoItem.StartTime = DateTime.Now;
                    evnetItem.EndTime = todoItem.EndTime = ddayItem.EndTime = DateTime.Now;
                }
                else
                {
                    // In the Days view the selected days keep their dates but take the current
                    // clock time, so a new item starts at the present time of day on the first
                    // selected day.
                    if (this.ContentCalendalViewModel.SelectedView == DevComponents.WpfSchedule.eCalendarView.Days)
                    {
                        DateTime? start = this.ContentCalendalViewModel.DateSelectionStart;
                        if (start == null)
                        {
                            evnetItem.StartTime = todoItem.StartTime = ddayItem.StartTime = DateTime.Now;
                            evnetItem.EndTime = todoItem.EndTime = ddayItem.EndTime = DateTime.Now;
                        }
                        else
                        {
                            DateTime left = this.ContentCalendalViewModel.DateSelectionStart.Value;
                            DateTime right = this.ContentCalendalViewModel.DateSelectionEnd.Value;

                            evnetItem.StartTime = todoItem.StartTime = ddayItem.StartTime = new DateTime(left.Year, left.Month, left.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                            // The end is the current time on the last selected day plus 30
                            // minutes, clamped to 23:59:59 of that day. For a selection ending 10
                            // Mar at 14:00 the end is 10 Mar 14:30; at 23:45 the sum 11 Mar 00:15
                            // passes the limit, so the end becomes 10 Mar 23:59:59.
                            dd = new DateTime(right.Year, right.Month, right.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).AddMinutes(30);
                            DateTime lastDay = new DateTime(right.Year, right.Month, right.Day, 23, 59, 59);
                            // The event's recurrence expiry date is set to the same end time as
                            // all three items.
                            evnetItem.RecurrenceExpireDate = evnetItem.EndTime = todoItem.EndTime = ddayItem.EndTime = (dd).CompareTo(lastDay) < 0 ? dd : lastDay;
                        }
                    }
                    else
                    {
                        // Outside the Days view the selection is used as is, with the end pushed
                        // 30 minutes later; a missing start or end falls back to the current time,
                        // and the event's recurrence expiry again matches the end.
                        evnetItem.StartTime = todoItem.StartTime = ddayItem.StartTime = this.ContentCalendalViewModel.DateSelectionStart.HasValue ? this.ContentCalendalViewModel.DateSelectionStart.Value : DateTime.Now;
                        evnetItem.EndTime = todoItem.EndTime = ddayItem.EndTime = evnetItem.RecurrenceExpireDate = this.ContentCalendalViewModel.DateSelectionEnd.HasValue ? this.ContentCalendalViewModel.DateSelectionEnd.Value.AddMinutes(30) : DateTime.Now;
                    }

                }
                evnetItem.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;
                todoItem.CalendarType = CalendarEnumType.CALENDARTYPE_TODO;
                ddayItem.CalendarType = CalendarEnumType.CALENDARTYPE_DDAY;

                // IsNewItem starts true on all three; the save step after the dialog stores only
                // the items whose flag is false by then.
                evnetItem.IsNewItem = todoItem.IsNewItem = ddayItem.IsNewItem = true;

                // Throughout this file a GetMaxCount result of 0 is treated as no limit: every
                // comparison against a maximum is skipped when it is 0.
                int maxTodoCount = GetMaxCount(CurrentCalendarItems, todoItem, CalendarEnumType.CALENDARTYPE_TODO);
                int maxDdayCount = GetMaxCount(CurrentCalendarItems, ddayItem, CalendarEnumType.CALENDARTYPE_DDAY);

                bool isEvent = true;
                // To-do and D-day availability starts from whether the collection supports them at
                // all, so an unsupported kind counts as unavailable in the checks below.
                bool isTodo = this.CurrentCalendarItems.IsSupportTask;
                bool isDday = this.CurrentCalendarItems.IsSupportDDay;

                List<SupportDataFieldWrapper> isNotSupportDataFields = new List<SupportDataFieldWrapper>();
                int eventMaxCount = 0;
                // Limits are only checked for device collections; otherwise isEvent stays true and
                // the other kinds keep their support flags.
                if (IsDevice)
                {
                    // A non-negative EventMaxCount means one limit for all events together,
                    // compared against GetEventCount, with the event typed as the first supported
                    // data field.
                    if (this.CurrentCalendarItems.EventMaxCount > -1)
                    {
                        evnetItem.Type = ((int)this.CurrentCalendarItems.SupportDataFields[0].TypeValue).ToString();
                        eventMaxCount = GetMaxCount(CurrentCalendarItems, evnetItem, CalendarEnumType.CALENDARTYPE_SCHEDULE);
                        if (eventMaxCount != 0 && this.CurrentCalendarItems.GetEventCount() >= eventMaxCount)
                        {
                            isEvent = false;
                        }
                    }
                    else 
                    {
                        //ITS:254154
                        //전체 타입 검사
                        isEvent = false;
                        // Otherwise each event type has its own limit. Events stay available if
                        // any type has room, and availableType starts as the first field's type so
                        // that it holds a value even when none has.
                        string availableType = ((int)this.CurrentCalendarItems.SupportDataFields[0].TypeValue).ToString();
                        // Walks the types from last to first, and every type with room overwrites
                        // availableType, so the lowest-indexed type with room is the one kept. For
                        // fields [A, B, C] with A and C full and B under its limit, the event gets
                        // type B and isNotSupportDataFields holds C, then A.
                        for (int i = this.CurrentCalendarItems.SupportDataFields.Count - 1; i >= 0; i--)
                        {
                            evnetItem.Type = ((int)this.CurrentCalendarItems.SupportDataFields[i].TypeValue).ToString();
                            eventMaxCount = GetMaxCount(CurrentCalendarItems, evnetItem, CalendarEnumType.CALENDARTYPE_SCHEDULE);

                            //최대 개수 지원 안하는 경우
                            if (eventMaxCount == 0)
                            {
                                isEvent = true;
                                availableType = evnetItem.Type;
                                continue;
                            }

                            //가능 타입 수집
                            int count = this.CurrentCalendarItems.GetTypeCount(evnetItem.CalendarType, evnetItem.Type);
                            if (count < eventMaxCount)
                            {
                                isEvent = true;
                                availableType = evnetItem.Type;
                                continue;
                            }

                            //최대 숫자가 넘는 경우 불가능 타입
                            isNotSupportDataFields.Add(this.CurrentCalendarItems.SupportDataFields[i]);
                        }
                        // If no type had room, this puts back the first field's type and isEvent
                        // stays false.
                        evnetItem.Type = availableType;
                    }

                    // The D-day and to-do limits are compared with GetTypeCount for their own
                    // calendar type and the event item's current Type.
                    if (this.CurrentCalendarItems.IsSupportDDay && maxDdayCount != 0 && this.CurrentCalendarItems.GetTypeCount(ddayItem.CalendarType, evnetItem.Type) >= maxDdayCount)
                    {
                        isDday = false;
                    }

                    if (this.CurrentCalendarItems.IsSupportTask && maxTodoCount != 0 && this.CurrentCalendarItems.GetTypeCount(todoItem.CalendarType, evnetItem.Type) >= maxTodoCount)
                    {
                        isTodo = false;
                    }
                }

                if (!isEvent && !isDday && !isTodo)
                {
                    eOverFlowTypes overflowTypes = eOverFlowTypes.Appointment;

                    if (this.CurrentCalendarItems.IsSupportTask)
                    {
                        overflowTypes |= eOverFlowTypes.Todo;
                    }

                    if (this.CurrentCalendarItems.IsSupportDDay)
                    {
                        overflowTypes |= eOverFlowTypes.DDay;
                    }

                    var returnPopup = new OverflowPopup(CurrentService.DisplayName, overflowTypes, CurrentService.DeviceProfileForApp, ePIMSAppType.CALENDAR);
                    SubFrame subFrame = new MessageBoxFrame(returnPopup, Res.CDB_NOTICE_TITLE);
                    returnPopup.SubFrameInstance = subFrame;

                    WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, subFrame, true);

                    // Returning here skips the add dialog and the IsDataChanged notification.
                    return;
                }

                // Some kinds are full but at least one is still available, so a notice lists the
                // full ones and the add dialog still opens afterwards.
                if (!isEvent || !isDday || !isTodo || isNotSupportDataFields.Count > 0)
                {
                    eOverFlowTypes overflowTypes = eOverFlowTypes.None;

                    if (!isEvent || isNotSupportDataFields.Count > 0)
                    {
                        overflowTypes |= eOverFlowTypes.Appointment;
                    }

                    if (this.CurrentCalendarItems.IsSupportTask && !isTodo)
                    {
                        overflowTypes |= eOverFlowTypes.Todo;
                    }

                    if (this.CurrentCalendarItems.IsSupportDDay && !isDday)
                    {
                        overflowTypes |= eOverFlowTypes.DDay;
                    }

                    // This check matters off-device: there isEvent stays true and an unsupported
                    // kind only sets isTodo or isDday to false. In that case no flag is added and
                    // no notice is shown.
                    if (overflowTypes != eOverFlowTypes.None)
                    {
                        var returnPopup = new OverflowPopup(CurrentService.DisplayName, overflowTypes, CurrentService.DeviceProfileForApp, ePIMSAppType.CALENDAR);
                        SubFrame subFrame = new MessageBoxFrame(returnPopup, Res.CDB_NOTICE_TITLE);
                        returnPopup.SubFrameInstance = subFrame;
                        WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, subFrame, true);
                    }
                }

                if (this.CurrentCalendarItems.IsSupportEvent)
                {
                    if (isEvent)
                    {
                        // Anniversaries are events with Type "1", the same value AddItemPopup
                        // reports as an anniversary when a limit is reached.
                        if (defaultViewType == CalendarEnumType.CALENDARTYPE_ANNIVERSARY)
                        {
                            evnetItem.Type = "1";
                        }

                        CalendarEventViewModel item = new CalendarEventViewModel(evnetItem, this);
                        CalendarEventView appointmentView = new CalendarEventView();
                        appointmentView.DataContext = item;
                        _itemsView.AddView(isEvent, appointmentView);
                        // The event's view model gets the list of full event types collected
                        // above; it stays empty unless the per-type check ran.
                        item._notSupportDataFields = isNotSupportDataFields;
                    }
                }

                if (this.CurrentCalendarItems.IsSupportTask)
                {
                    if (isTodo)
                    {
                        CalendarEventViewModel item = new CalendarEventViewModel(todoItem, this);
                        CalendarTodoView appointmentView = new CalendarTodoView();
                        appointmentView.DataContext = item;
                        _itemsView.AddView(isTodo, appointmentView);
                    }
                }

                if (this.CurrentCalendarItems.IsSupportDDay)
                {
                    if (isDday)
                    {
                        // The D-day's BasicDate is seeded with its start time before the view
                        // model is built.
                        ddayItem.BasicDate = ddayItem.StartTime;
                        CalendarEventViewModel item = new CalendarEventViewModel(ddayItem, this);
                        CalendarDDayView appointmentView = new CalendarDDayView();
                        appointmentView.DataContext = item;
                        _itemsView.AddView(isDday, appointmentView);
                    }
                }

                // For to-do or D-day the matching tab is selected; any other value leaves the
                // view's own default tab.
                if (defaultViewType == CalendarEnumType.CALENDARTYPE_TODO || defaultViewType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    string headerTitle = "";
                    if (defaultViewType == CalendarEnumType.CALENDARTYPE_TODO)
                    {
                        headerTitle = Res.SCH_ToDo;
                    }
                    else
                    {
                        headerTitle = Res.SCH_MainWnd_DDayTitle;
                    }

                    foreach (TabItem item in _itemsView.ui_tab.Items)
                    {
                        // Header is compared as an object reference against the resource string.
                        if (item.Header == (object)headerTitle)
                            _itemsView.ui_tab.SelectedItem = item;
                    }
                }
                {
                    // Shows the tabbed dialog, and isChanged is read as soon as PopupSubFrame
                    // returns.
                    SubFrame subFrame = new MessageBoxFrame(cells, Res.SCH_Event_add_event);
                    _itemsView.SubFrameInstance = subFrame;
                    WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, subFrame, true);

                    if (this._itemsView != null && this._itemsView.isChanged)
                    {
                        // An event whose IsNewItem flag was cleared during the dialog is stamped
                        // and gets its alarm converted with ComposeAlarmTimeTypeB unless AlarmType
                        // is "None". It is tagged with the selected account when the collection
                        // supports several, then added.
                        if (!evnetItem.IsNewItem)
                        {
                            evnetItem.SavedTime = DateTime.Now;
                            if (evnetItem.AlarmType != "None")
                            {
                                ComposeAlarmTimeTypeB(evnetItem);
                            }

                            if (this.CurrentCalendarItems.IsSupportMultiAccount)
                            {
                                evnetItem.SyncAccountName = this.SelectedAccount.Name;
                            }

                            CurrentCalendarItems.AddItem(evnetItem);
                        }

                        if (!todoItem.IsNewItem)
                        {
                            todoItem.SavedTime = DateTime.Now;
                            if (todoItem.AlarmType != "None")
                            {
                                ComposeAlarmTimeTypeB(todoItem);
                            }

                            CurrentCalendarItems.AddItem(todoItem);
                        }

                        // A saved D-day is reduced to the whole calendar day of its EndTime: an
                        // end of 12 Mar 15:30 gives 12 Mar 00:00:00 to 12 Mar 23:59:59.
                        if (!ddayItem.IsNewItem)
                        {
                            ddayItem.SavedTime = DateTime.Now;
                            ddayItem.StartTime = new DateTime(ddayItem.EndTime.Year, ddayItem.EndTime.Month, ddayItem.EndTime.Day, 0, 0, 0);
                            ddayItem.EndTime = new DateTime(ddayItem.EndTime.Year, ddayItem.EndTime.Month, ddayItem.EndTime.Day, 23, 59, 59);
                            CurrentCalendarItems.AddItem(ddayItem);
                        }

                        // Set whenever the dialog reports a change, even if none of the three
                        // items ended up added.
                        IsChangeStatus = true;
                    }

                    // Releases the dialog reference and notifies bindings of IsDataChanged,
                    // whether or not anything was saved.
                    _itemsView = null;
                    this.OnPropertyChanged("IsDataChanged");
                }
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace; the exception does not reach the caller.
                OBRARENLogger.Log(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens an edit dialog for an existing item. The view model works on a clone, and when the
        /// dialog reports a change the clone goes to UpdateItem while the original only gets
        /// IsUpdate and SavedTime. Unlike PopupAll, this method has no exception handler.
        /// </summary>
        public void PopupEditEvent(CalendarItem item)
        {
            if (this.CurrentCalendarItems == null)
            {
                return;
            }

            item.IsNewItem = false;
            FrameworkElement cells = null;

            // if need convert TYPE B to TYPE A, convert here
            if (item.AlarmType != "None")
            {
                // Before editing, the alarm values are rewritten in place on the original item.
                // The data field whose TypeValue matches the item's numeric Type is used, falling
                // back to the first field, and a Type that does not parse counts as 0.
                SupportDataFieldWrapper dataDiscover = this.CurrentCalendarItems.SupportDataFields[0];
                foreach (SupportDataFieldWrapper dfw in this.CurrentCalendarItems.SupportDataFields)
                {
                    int itemType = 0;
                    int.TryParse(item.Type, out itemType);
                    if ((int)dfw.TypeValue == itemType)
                    {
                        dataDiscover = dfw;
                        break;
                    }
                }

                // Type A일 경우 target TYPE 일 경우만 차이
                if (dataDiscover.SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TYPE_A && item.AlarmType == "Target")
                {
                    //Day

                    TimeSpan span = item.StartTime - item.AlarmTargetDate.Date;

                    // For a type A field, a "Target" alarm becomes a count of whole days between
                    // the alarm target date and the start. A start of 15 Mar 09:00 with target 1
                    // Mar gives 14 days, a non-zero multiple of 7, so AlarmMinutes becomes 2 and
                    // AlarmType "Week"; a 3-day gap gives 3 and "Day".
                    if (span.Days != 0 && span.Days % 7 == 0)
                    {
                        item.AlarmMinutes = span.Days / 7;
                        item.AlarmType = "Week";
                        // Week
                    }
                    else
                    {
                        item.AlarmMinutes = span.Days;
                        // A zero-day gap becomes "OnTime" only if the field offers an "OnTime"
                        // alarm entry; otherwise it stays "Day" with 0.
                        if (span.Days == 0 && dataDiscover.SupportDataField.AlarmInfoDatas.FindAll(tempItem => tempItem.Type == "OnTime").Count > 0)
                        {
                            item.AlarmType = "OnTime";
                        }
                        else
                        {
                            item.AlarmType = "Day";
                        }
                    }
                }

                else if (null != this.CurrentCalendarItems.SupportTodoType && this.CurrentCalendarItems.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TYPE_B && item.AlarmType == "Time")
                {
                    // For type B to-do alarms of kind "Time", the gap in calendar dates picks an
                    // entry of SupportTodoType.AlarmInfoDatas by fixed index. The list therefore
                    // needs enough entries for the branch taken, up to index 6 for the last one.
                    TimeSpan span = item.StartTime.Date - item.AlarmTargetDate.Date;


                    item.AlarmMinutes = 0;

                    // The order of checks matters. A same-day target takes entry 1 before an
                    // end-date match is tried, and the end-date match takes entry 2. Gaps of 1, 2
                    // and 7 days then take entries 3, 4 and 5 with AlarmMinutes 1, 2 and 1, and
                    // any other gap takes entry 6 with AlarmMinutes 0.
                    if (span.Days == 0)
                    {
                        item.AlarmType = this.CurrentCalendarItems.SupportTodoType.AlarmInfoDatas[1].Type;
                    }
                    else if (item.EndTime.Date == item.AlarmTargetDate.Date)
                    {
                        item.AlarmType = this.CurrentCalendarItems.SupportTodoType.AlarmInfoDatas[2].Type;
                    }
                    else if (span.Days == 1)
                    {
                        item.AlarmType = this.CurrentCalendarItems.SupportTodoType.AlarmInfoDatas[3].Type;
                        item.AlarmMinutes = 1;
                    }
                    else if (span.Days == 2)
                    {
                        item.AlarmType = this.CurrentCalendarItems.SupportTodoType.AlarmInfoDatas[4].Type;
                        item.AlarmMinutes = 2;
                    }
                    else if (span.Days == 7)
                    {
                        item.AlarmType = this.CurrentCalendarItems.SupportTodoType.AlarmInfoDatas[5].Type;
                        item.AlarmMinutes = 1;
                    }
                    else
                    {
                        item.AlarmType = this.CurrentCalendarItems.SupportTodoType.AlarmInfoDatas[6].Type;
                    }
                }
            }

            // The view model gets the clone, and the original item is never passed to UpdateItem.
            CalendarItem cloneItem = item.Clone() as CalendarItem;
            CalendarEventViewModel cevm = new CalendarEventViewModel(cloneItem, this);

            string editTitle = "";

            if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                int eventMaxCount = 0;
                string supportType = item.Type;
                List<SupportDataFieldWrapper> isNotSupportDataFields = new List<SupportDataFieldWrapper>();
                // Per-type limits are only checked on a device without a shared event limit and
                // with more than one data field; otherwise the list given to the view stays empty.
                if (IsDevice && this.CurrentCalendarItems.EventMaxCount <= -1 && this.CurrentCalendarItems.SupportDataFields != null && this.CurrentCalendarItems.SupportDataFields.Count > 1)
                {
                    // item.Type is overwritten for each GetMaxCount call and restored from
                    // supportType after the loop. Types without a limit are skipped, and the
                    // item's own current type is never listed as full, since the item already
                    // occupies it.
                    for (int i = this.CurrentCalendarItems.SupportDataFields.Count - 1; i >= 0; i--)
                    {
                        item.Type = ((int)this.CurrentCalendarItems.SupportDataFields[i].TypeValue).ToString();
                        eventMaxCount = GetMaxCount(CurrentCalendarItems, item, CalendarEnumType.CALENDARTYPE_SCHEDULE);

                        //최대 개수 지원 안하는 경우
                        if (eventMaxCount == 0)
                        {
                            continue;
                        }

                        //가능 타입 수집
                        if (((int)this.CurrentCalendarItems.SupportDataFields[i].TypeValue).ToString() != supportType && this.CurrentCalendarItems.GetTypeCount(item.CalendarType, item.Type) >= eventMaxCount)
                        {
                            isNotSupportDataFields.Add(this.CurrentCalendarItems.SupportDataFields[i]);
                        }
                    }
                    item.Type = supportType;
                }
                //불가 타입 전달
                cevm._notSupportDataFields = isNotSupportDataFields;

                CalendarEventView appointmentView = new CalendarEventView();
                appointmentView.DataContext = cevm;
                cells = new CalendarItemsView(this);
                _itemsView = cells as CalendarItemsView;
                _itemsView.AddView(appointmentView, false);
                editTitle = Res.SCH_Event + " " + Res.CTM_Edit;

                SubFrame subFrame = new MessageBoxFrame(cells, editTitle);
                _itemsView.SubFrameInstance = subFrame;
                WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, subFrame, true);

                // Only a changed dialog updates the collection; the clone's alarm goes through
                // ComposeAlarmTimeTypeB before UpdateItem.
                if (_itemsView.isChanged)
                {
                    item.IsUpdate = true;
                    IsChangeStatus = true;
                    item.SavedTime = DateTime.Now;
                    if (cloneItem.AlarmType != "None")
                    {
                        ComposeAlarmTimeTypeB(cloneItem);
                    }
                    UpdateItem(cloneItem);
                }
                else
                {
                    // On cancel the original item still holds the alarm values rewritten before
                    // the dialog, so it goes through ComposeAlarmTimeTypeB again.
                    if (item.AlarmType != "None")
                    {
                        // convert to type B
                        ComposeAlarmTimeTypeB(item);
                    }
                }
            }
            else if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // D-days are edited the same way, but UpdateItem receives the clone without any
                // alarm conversion.
                CalendarDDayView ddayView = new CalendarDDayView();
                ddayView.DataContext = cevm;
                cells = new CalendarItemsView(this);
                _itemsView = cells as CalendarItemsView;
                _itemsView.AddView(ddayView, false);

                editTitle = Res.SCH_MainWnd_DDayTitle + " " + Res.CTM_Edit;

                SubFrame subFrame = new MessageBoxFrame(cells, editTitle);
                _itemsView.SubFrameInstance = subFrame;
                WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, subFrame, true);

                if (_itemsView.isChanged)
                {
                    item.IsUpdate = true;
                    IsChangeStatus = true;
                    item.SavedTime = DateTime.Now;
                    UpdateItem(cloneItem);
                }

            }
            else if (item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // To-do editing follows the event path: on a change the clone's alarm is converted
                // before the update, and on cancel ComposeAlarmTimeTypeB is run on the original
                // again.
                CalendarTodoView todoView = new CalendarTodoView();
                todoView.DataContext = cevm;
                cells = new CalendarItemsView(this);
                _itemsView = cells as CalendarItemsView;
                _itemsView.AddView(todoView, false);

                editTitle = Res.SCH_ToDo + " " + Res.CTM_Edit;
                SubFrame subFrame = new MessageBoxFrame(cells, editTitle);
                _itemsView.SubFrameInstance = subFrame;
                WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, subFrame, true);

                if (_itemsView.isChanged)
                {
                    item.IsUpdate = true;
                    IsChangeStatus = true;
                    item.SavedTime = DateTime.Now;
                    if (cloneItem.AlarmType != "None")
                    {
                        ComposeAlarmTimeTypeB(cloneItem);
                    }
                    UpdateItem(cloneItem);
                }
                else
                {
                    if (item.AlarmType != "None")
                    {
                        // convert to type B
                        ComposeAlarmTimeTypeB(item);
                    }
                }
            }
            else
            {
                // Any other calendar type opens the combined add dialog instead of an edit dialog.
                this.PopupAll(CalendarEnumType.CALENDARTYPE_NONE);
            }

            // Also reached after the PopupAll fallback, which has already cleared _itemsView
            // itself.
            _itemsView = null;
            this.OnPropertyChanged("IsDataChanged");
        }

        /// <summary>
        /// These entry points call PopupAll with the kind whose tab should be chosen first.
        /// </summary>
        public void PopupAddDDay()
        {
            this.PopupAll(CalendarEnumType.CALENDARTYPE_DDAY);
        }

        public void PopupAddEvent()
        {
            this.PopupAll(CalendarEnumType.CALENDARTYPE_SCHEDULE);
        }

        /// <summary>
        /// Opens the combined dialog with the new event preset to Type "1".
        /// </summary>
        public void PopupAddAnniversary()
        {
            this.PopupAll(CalendarEnumType.CALENDARTYPE_ANNIVERSARY);
        }

        public void PopupAddTodo()
        {
            this.PopupAll(CalendarEnumType.CALENDARTYPE_TODO);
        }

        /// <summary>
        /// Shows an add dialog for an item the caller has built. It returns false only when a
        /// device limit is reached and the overflow notice was shown; a cancelled dialog still
        /// returns true.
        /// </summary>
        public bool AddItemPopup(CalendarItem item)
        {
            int maxEventCount = 0;
            int maxTodoCount = 0;
            int maxDdayCount = 0;

            string addTitle = "";
            // The title and the single limit to check are chosen by CalendarType, and anything
            // other than D-day or to-do is handled as an event.
            if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                addTitle = Res.SCH_Tooltip_AddDDay;
                maxDdayCount = GetMaxCount(CurrentCalendarItems, item, CalendarEnumType.CALENDARTYPE_DDAY);
            }
            else if (item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                addTitle = Res.SCH_ToDo_add_todo;
                maxTodoCount = GetMaxCount(CurrentCalendarItems, item, CalendarEnumType.CALENDARTYPE_TODO);
            }
            else
            {
                addTitle = Res.SCH_Tooltip_AddEvent;
                maxEventCount = GetMaxCount(CurrentCalendarItems, item, CalendarEnumType.CALENDARTYPE_SCHEDULE);
            }

            if (IsDevice)
            {
                bool isOver = false;
                if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    if (maxDdayCount != 0 && this.CurrentCalendarItems.GetTypeCount(item.CalendarType, item.Type) >= maxDdayCount)
                    {
                        isOver = true;
                    }
                }
                else if (item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if (maxTodoCount != 0 && this.CurrentCalendarItems.GetTypeCount(item.CalendarType, item.Type) >= maxTodoCount)
                    {
                        isOver = true;
                    }
                }
                else
                {
                    // With a shared event limit (EventMaxCount above -1) the total event count is
                    // compared; otherwise only the count of events with this item's Type. A limit
                    // of 0 never blocks.
                    if (maxEventCount != 0 && (this.CurrentCalendarItems.EventMaxCount > -1 ? this.CurrentCalendarItems.GetEventCount() : this.CurrentCalendarItems.GetTypeCount(item.CalendarType, item.Type)) >= maxEventCount)
                    {
                        isOver = true;
                    }
                }
                if (isOver)
                {
                    eOverFlowTypes overflowTypes = eOverFlowTypes.None;
                    if (item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                    {
                        overflowTypes = eOverFlowTypes.Todo;
                    }
                    else if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                    {
                        overflowTypes = eOverFlowTypes.DDay;
                    }
                    else
                    {
                        // Events of Type "1" are reported as anniversaries, all others as
                        // appointments.
                        overflowTypes = item.Type == "1" ? eOverFlowTypes.Anniversary : eOverFlowTypes.Appointment;
                    }
                    var returnPopup = new OverflowPopup(CurrentService.DisplayName, overflowTypes, CurrentService.DeviceProfileForApp, ePIMSAppType.CALENDAR);
                    SubFrame subFrame = new MessageBoxFrame(returnPopup, Res.CDB_NOTICE_TITLE);
                    returnPopup.SubFrameInstance = subFrame;

                    WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, subFrame, true);

                    return false;
                }
            }
            // CreateAddItemView builds the view for the item, and a fresh CalendarItemsView
            // wrapped around it becomes the dialog.
            FrameworkElement cells = CreateAddItemView(item);
            _itemsView = new CalendarItemsView(this);
            _itemsView.AddView(cells, false);

            OBRARENLogger.Log(string.Format("[Calendar AddItemPopup startTime:{0}, endTime:{1}", item.StartTime, item.EndTime));

            SubFrame subFrame2 = new MessageBoxFrame(_itemsView, addTitle);
            _itemsView.SubFrameInstance = subFrame2;
            WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, subFrame2, true);

            // After a change the passed item is stamped and normalized before adding: all-day
            // items are stretched to 00:00:00 on the start day through 23:59:59 on the end day.
            if (_itemsView.isChanged)
            {
                item.SavedTime = DateTime.Now;
                if (item.IsAllDay)
                {
                    item.StartTime = new DateTime(item.StartTime.Year, item.StartTime.Month, item.StartTime.Day, 0, 0, 0);
                    item.EndTime = new DateTime(item.EndTime.Year, item.EndTime.Month, item.EndTime.Day, 23, 59, 59);
                }
                // A D-day is then collapsed to the single day of its EndTime, overriding the
                // all-day range: 4 to 6 Jun becomes 6 Jun 00:00:00 to 6 Jun 23:59:59.
                if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    item.StartTime = new DateTime(item.EndTime.Year, item.EndTime.Month, item.EndTime.Day, 0, 0, 0);
                    item.EndTime = new DateTime(item.EndTime.Year, item.EndTime.Month, item.EndTime.Day, 23, 59, 59);
                }
                if (item.AlarmType != "None")
                {
                    ComposeAlarmTimeTypeB(item);
                }

                CurrentCalendarItems.AddItem(item);
                IsChangeStatus = true;
            }

            // Cleared and notified on both outcomes, saved or cancelled.
            _itemsView = null;
            this.OnPropertyChanged("IsDataChanged");
            return true;
        }
    }
}
