/*
 * Merges calendar items from one collection into the workspace's CurrentCalendarItems, finding
 * duplicates and asking the user through a DuplicatePopup whether to overwrite, add or exclude
 * them. CheckDuplicate walks a snapshot of the source items, uses CheckDuplicateCalendarItem to
 * group matching items on both sides, and uses AddjustSubjectDetail to build copies whose subject
 * and detail fit the fields the receiving side supports. The remaining helpers build the
 * list-header count labels from the active tab and the calendar control's date range, widen a
 * range to whole weeks, format D-Day text and pick item colors. GetCountLabelString also writes
 * the _TotalCountLabel backing field and raises the label and visibility notifications.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using CalleVex.UI.Common;
using DevComponents.WpfSchedule;
using CalleVex.Common;
using CalleVex.Common.Data;
using System.Windows.Controls;
using Microsoft.Win32;
using CalleVex.Common.Resources;
using System.Windows.Controls.Primitives;
using DevComponents.WpfSchedule.Model;
using CalleVex.Widget.Calendar.Popup;
using System.Windows.Threading;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Widget.Calendar.Helper;
using CalendarItem = CalleVex.Common.Data.CalendarItem;

namespace CalleVex.Widget.Calendar.ViewModel
{
    public partial class CalendarWorkSpaceViewModel : PimsWorkspaceViewModel, IContentType
    {
        #region For Command Handlers
        /// <summary>
        /// Creates the RelayCommand on first access and caches it in _PC_SetLockReleaseCommand, so
        /// every later read returns the same instance; the command parameter is ignored.
        /// </summary>
        public ICommand PC_SetLockReleaseCommand
        {
            get
            {
                return _PC_SetLockReleaseCommand ??
                    (_PC_SetLockReleaseCommand = new RelayCommand(param => _PC_SetLockReleaseCommand_Executed()));
            }
        }

        /// <summary>
        /// Forwards straight to SetLockRelease with no extra checks.
        /// </summary>
        void _PC_SetLockReleaseCommand_Executed()
        {
            SetLockRelease();
        }

        #endregion
       
        #region For Private Members

        /// <summary>
        /// 그룹웨어 모두 포맷으로 보내거나 받을때 데이터 충돌을 체크 한다.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="isSendToDevice">단말기로 전송하는지 여부</param>
        /// <returns></returns>
        private object CheckDuplicate(CalendarItems source, CalendarItems target, bool isSendToDevice)
        {
            #region Declare Data
            // The three lists play different roles: baseCalItems is a fixed snapshot that drives
            // the loop, movedCalItems shrinks as groups are handled so a group is resolved once,
            // and targetCalItems keeps the target's content as it was before any change.
            List<CalendarItem> baseCalItems = new List<CalendarItem>();
            List<CalendarItem> movedCalItems = new List<CalendarItem>();
            List<CalendarItem> targetCalItems = new List<CalendarItem>();
            #endregion
            #region Update Target
            // For a device send, the workspace collection is refilled with the target's items. The
            // change handler is detached during the adds and reattached afterwards, and
            // ChangeLog.Added is cleared, so the preloaded items are not logged as new additions.
            if (isSendToDevice)
            {
                CurrentCalendarItems.Items.Clear();
                CurrentCalendarItems.Items.CollectionChanged -= CurrentCalendarItems_CollectionChanged;
                foreach (var item in target.Items)
                    CurrentCalendarItems.Items.Add(item);
                CurrentCalendarItems.Items.CollectionChanged += CurrentCalendarItems_CollectionChanged;
                CurrentCalendarItems.ChangeLog.Added.Clear();
            }
            // From here on target is the workspace's own collection in both directions, so every
            // overwrite, add and removal lands in CurrentCalendarItems.
            target = CurrentCalendarItems;
            #endregion
            #region Check Hiden Append 
            // Collects the source field types that have no entry with the same TypeValue among the
            // target's fields. Items carrying such a type are remapped further down.
            List<ScheduleEnumType> addNewFiledIds = new List<ScheduleEnumType>();
            {
                foreach (var field in source.SupportDataFields)
                {
                    if (target.SupportDataFields.FindAll(item => item.TypeValue == field.TypeValue).Count == 0)
                    {
                        addNewFiledIds.Add(field.TypeValue);
                    }
                }
            } 
            #endregion
            // Source items are shared by reference, so resetting IsChecked here changes the
            // caller's objects too.
            foreach (var item in source.Items)
            {
                item.IsChecked = false;
                movedCalItems.Add(item);
                baseCalItems.Add(item);
            }
            foreach (var item in target.Items)
                targetCalItems.Add(item);

            // isApplyAll and option persist across iterations. Once the user ticks apply-all,
            // every later duplicate group reuses the stored option without showing the popup
            // again.
            bool isApplyAll = false;
            DuplicateOption option = DuplicateOption.None;
            foreach (var currentItem in baseCalItems)
            {
                // On a device send, D-Day and to-do items are skipped entirely when the target
                // lacks support for them. They are never added, even when they have no duplicate.
                if (isSendToDevice && currentItem.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY && !target.IsSupportDDay)
                    continue;
                if (isSendToDevice && currentItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO && !target.IsSupportTask)
                    continue;

                // A fresh popup and frame are built for every item, even when none is shown,
                // because the popup carries this item's prompt state.
                DuplicatePopup popup = new DuplicatePopup();
                SubFrame frame = new CalleVex.UI.Controls.MessageBoxFrame(popup, Res.CTM_CheckDuplicatescheduleTitle);
                popup.SubFrameInstance = frame;

                if (addNewFiledIds != null && addNewFiledIds.Count > 0)
                {
                    // Type holds the enum's integer as a string, so the unsupported types are
                    // compared through ((int)type).ToString(). A match rewrites the source item
                    // itself to the target's first field type, and this needs the target to have
                    // at least one field.
                    if (addNewFiledIds.FindAll(type => currentItem.Type == ((int)type).ToString()).Count > 0)
                    {
                        currentItem.Type = ((int)target.SupportDataFields[0].TypeValue).ToString();
                    }
                }

                // The source group holds every item still in movedCalItems that matches
                // currentItem, including currentItem itself. A count of 0 means an earlier
                // iteration already handled the group and removed it, so the item is skipped
                // further down.
                var selectedItems = movedCalItems.FindAll(calItem => CheckDuplicateCalendarItem(calItem, currentItem));

                List<CalendarItem> sourceItems = selectedItems;

                // Target matches are looked up with the adjusted copy, because on a device send
                // the subject and detail may have been moved between fields and the target holds
                // items in that adjusted shape.
                var tempAddjustedItem = AddjustSubjectDetail(source, target, currentItem, isSendToDevice);
                var items = targetCalItems.FindAll(calItem => CheckDuplicateCalendarItem(calItem, tempAddjustedItem));

                // The branches split on group sizes: one-to-one, one-to-many, many-to-one and
                // many-to-many, then an already-handled item, and finally source items with no
                // target match, which are added without a prompt.
                int index;
                if (sourceItems.Count == 1 && items.Count == 1)
                {
                    if (isApplyAll == false)
                    {
                        popup.DuplcatedItem = AddjustSubjectDetail(source, target, sourceItems[0], isSendToDevice);

                        // Only this branch sends the popup to D2DUI during a device-to-device
                        // transfer. The other branches always use the main view.
                        if (IsD2dTransfer && D2DUI != null)
                            WidgetEventAgent.PopupSubFrame(D2DUI, frame, true);
                        else
                            WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, frame, true);

                        isApplyAll = popup.IsApplyAll;
                        option = popup.Option;

                        // Any result other than OK aborts the whole merge and returns null.
                        // Changes already written to target in earlier iterations are not undone.
                        if (popup.Result != MessageBoxResult.OK) { return null; }
                    }


                    // Overwrite replaces the matched target item with an adjusted clone. The
                    // target's UniqueID is copied onto the source item before cloning so the clone
                    // inherits it, and the saved RecordID is written back after the assignment, so
                    // the stored item keeps both identifiers.
                    if (option == DuplicateOption.Overwrite)
                    {
                        // items[0] comes from the pre-merge snapshot, and IndexOf finds its
                        // current position in target.Items.
                        index = target.Items.IndexOf(items[0]);
                        int id = target.Items[index].RecordID;
                        sourceItems[0].UniqueID = target.Items[index].UniqueID;
                        target.Items[index] = AddjustSubjectDetail(source, target, sourceItems[0], isSendToDevice).Clone() as CalendarItem;
                        target.Items[index].RecordID = id;
                    }
                    else if (option == DuplicateOption.Add)
                        target.AddItem(AddjustSubjectDetail(source, target, sourceItems[0], isSendToDevice));
                    else if (option == DuplicateOption.Exclude)
                    {
                        // Exclude marks the item as handled and adds nothing to the target.
                        movedCalItems.Remove(sourceItems[0]);
                        continue;
                    }
                    // The item is removed from movedCalItems after an overwrite or add, so no
                    // later iteration picks it up again.
                    movedCalItems.Remove(sourceItems[0]);
                }
                else if (sourceItems.Count == 1 && items.Count > 1)
                {
                    if (isApplyAll == false)
                    {
                        popup.DuplcatedItem = AddjustSubjectDetail(source, target, sourceItems[0], isSendToDevice);
                        WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, frame, true);

                        isApplyAll = popup.IsApplyAll;
                        option = popup.Option;

                        if (popup.Result != MessageBoxResult.OK) { return null; }
                    }

                    if (option == DuplicateOption.Overwrite)
                    {
                        index = target.Items.IndexOf(items[0]);
                        int id = target.Items[index].RecordID;

                        sourceItems[0].UniqueID = target.Items[index].UniqueID;
                        target.Items[index] = AddjustSubjectDetail(source, target, sourceItems[0], isSendToDevice).Clone() as CalendarItem;
                        target.Items[index].RecordID = id;
                        // After the first match is overwritten, the other target duplicates are
                        // deleted from the last back to index 1. For three matches, items[2] and
                        // then items[1] are removed, and items[0] stays as the overwritten entry.
                        for (int nLoop = items.Count - 1; nLoop > 0; nLoop--)
                        {
                            target.Items.RemoveAt(target.Items.IndexOf(items[nLoop]));
                        }
                    }
                    else if (option == DuplicateOption.Add)
                        target.AddItem(AddjustSubjectDetail(source, target, sourceItems[0], isSendToDevice));
                    else if (option == DuplicateOption.Exclude)
                    {
                        movedCalItems.Remove(sourceItems[0]);
                        continue;
                    }
                    movedCalItems.Remove(sourceItems[0]);
                }
                else if (sourceItems.Count > 1 && items.Count == 1)
                {
                    if (isApplyAll == false)
                    {
                        popup.DuplcatedItem = AddjustSubjectDetail(source, target, sourceItems[0], isSendToDevice);
                        WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, frame, true);

                        isApplyAll = popup.IsApplyAll;
                        option = popup.Option;

                        if (popup.Result != MessageBoxResult.OK) { return null; }
                    }

                    // Many-to-one: the first source item overwrites the single target match.
                    if (option == DuplicateOption.Overwrite)
                    {
                        index = target.Items.IndexOf(items[0]);
                        int id = target.Items[index].RecordID;
                        sourceItems[0].UniqueID = target.Items[index].UniqueID;
                        target.Items[index] = AddjustSubjectDetail(source, target, sourceItems[0], isSendToDevice).Clone() as CalendarItem;
                        target.Items[index].RecordID = id;
                        // The remaining source duplicates are appended unadjusted, from last to
                        // index 1. For three source items, sourceItems[2] and then sourceItems[1]
                        // are added.
                        for (int nLoop = sourceItems.Count - 1; nLoop > 0; nLoop--)
                        {
                            target.AddItem(sourceItems[nLoop]);
                        }
                    }
                    else if (option == DuplicateOption.Add)
                    {
                        // Add appends an adjusted copy of every item in the source group and
                        // leaves the existing target match in place.
                        foreach (var sourceItem in sourceItems)
                            target.AddItem(AddjustSubjectDetail(source, target, sourceItem, isSendToDevice));
                    }
                    else if (option == DuplicateOption.Exclude)
                    {
                        foreach (var sourceItem in sourceItems)
                            movedCalItems.Remove(sourceItem);
                        continue;
                    }
                    // The whole source group is removed, so when the loop reaches the group's
                    // other members their source count is 0 and they are skipped.
                    foreach (var sourceItem in sourceItems)
                        movedCalItems.Remove(sourceItem);
                }
                else if (sourceItems.Count > 1 && items.Count > 1)
                {
                    if (isApplyAll == false)
                    {
                        popup.DuplcatedItem = AddjustSubjectDetail(source, target, sourceItems[0], isSendToDevice);
                        WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, frame, true);

                        isApplyAll = popup.IsApplyAll;
                        option = popup.Option;

                        if (popup.Result != MessageBoxResult.OK) { return null; }
                    }

                    if (option == DuplicateOption.Overwrite)
                    {
                        // Pairs source and target matches by position. With 3 source and 2 target
                        // matches, i=0 and i=1 overwrite items[0] and items[1], and i=2 is
                        // appended. When the target has more matches than the source, the extra
                        // target items stay untouched.
                        for (int i = 0; i < sourceItems.Count; i++)
                        {
                            if (i <= items.Count - 1)
                            {
                                index = target.Items.IndexOf(items[i]);
                                int id = target.Items[index].RecordID;
                                sourceItems[i].UniqueID = target.Items[index].UniqueID;
                                target.Items[index] = AddjustSubjectDetail(source, target, sourceItems[i], isSendToDevice).Clone() as CalendarItem;
                                target.Items[index].RecordID = id;
                            }
                            else
                                target.AddItem(AddjustSubjectDetail(source, target, sourceItems[i], isSendToDevice));
                        }
                    }
                    else if (option == DuplicateOption.Add)
                    {
                        foreach (var sourceItem in sourceItems)
                            target.AddItem(AddjustSubjectDetail(source, target, sourceItem, isSendToDevice));
                    }
                    else if (option == DuplicateOption.Exclude)
                    {
                        foreach (var sourceItem in sourceItems)
                            movedCalItems.Remove(sourceItem);
                        continue;
                    }
                    foreach (var sourceItem in sourceItems)
                        movedCalItems.Remove(sourceItem);
                }
                else if (sourceItems.Count == 0)
                    continue;
                else
                {
                    // No target match exists, so an adjusted copy is added without a prompt. The
                    // item stays in movedCalItems, so each member of a duplicate source group with
                    // no target match is added on its own iteration.
                    target.AddItem(AddjustSubjectDetail(source, target, currentItem, isSendToDevice));
                    popup = null;
                    frame = null;
                }
            }
            // Returns CurrentCalendarItems with all resolutions applied; null is returned only
            // when a popup is cancelled.
            return target;
        }

        /// <summary>
        /// Both items need equal Type, Subject and Detail. Schedules also need exactly equal start
        /// and end times. To-dos compare start and end by calendar day. D-Days compare BasicDate
        /// and EndTime by day. Any other type is never a duplicate. itemA's CalendarType chooses
        /// the rule, so the result can depend on argument order.
        /// </summary>
        private bool CheckDuplicateCalendarItem(CalendarItem itemA, CalendarItem itemB)
        {
            if (itemA.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                return (
                    itemA.Type == itemB.Type &&
                    itemA.Subject == itemB.Subject &&
                    itemA.Detail == itemB.Detail &&
                    itemA.StartTime == itemB.StartTime &&
                    itemA.EndTime == itemB.EndTime
                    );
            else if (itemA.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                return (
                    itemA.Type == itemB.Type &&
                    itemA.Subject == itemB.Subject &&
                    itemA.Detail == itemB.Detail &&
                    DateTimeHelper.IsSameDay(itemA.StartTime, itemB.StartTime) &&
                    DateTimeHelper.IsSameDay(itemA.EndTime, itemB.EndTime)
                    );
            else if (itemA.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                return (
                    itemA.Type == itemB.Type &&
                    itemA.Subject == itemB.Subject &&
                    itemA.Detail == itemB.Detail &&
                    DateTimeHelper.IsSameDay(itemA.BasicDate, itemB.BasicDate) &&
                    DateTimeHelper.IsSameDay(itemA.EndTime, itemB.EndTime)
                    );
            else
                return false;
        }

        /// <summary>
        /// Always works on a clone, so the passed item is never changed here, and without a device
        /// send the clone is returned as is. A side whose SupportDataFields is null falls back to
        /// CurrentCalendarItems for the source or to the other workspace's CurrentCalendarItems for
        /// the target; these are evaluated before the early return.
        /// </summary>
        private CalendarItem AddjustSubjectDetail(CalendarItems source, CalendarItems target, CalendarItem sourceItem, bool isSendToDevice)
        {
            CalendarItem adjItem = sourceItem.Clone() as CalendarItem;
                 
            CalendarItems srcParam = (source.SupportDataFields == null ? CurrentCalendarItems : source) as CalendarItems;
            CalendarItems destParam = (target.SupportDataFields == null ? (_theOther as CalendarWorkSpaceViewModel).CurrentCalendarItems : target) as CalendarItems;

            if (!isSendToDevice)
            {
                return adjItem;
            }
            // The flags record whether each side keeps a title (the *Type flags) and a content
            // field (the *Description flags). They stay false unless the side's support info sets
            // them.
            SupportType srcType = null;
            SupportType destType = null;
            bool isSrcType = false;
            bool isSrcDescription = false;
            bool isDestType = false;
            bool isDestDescription = false;

            // To-do items read the Title and Content flags of each side's SupportTodoType.
            if (sourceItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                if (srcParam.SupportTodoType != null)
                {
                    isSrcType = srcParam.SupportTodoType.Title;
                    isSrcDescription = srcParam.SupportTodoType.Content;
                }

                if (destParam.SupportTodoType != null)
                {
                    isDestType = destParam.SupportTodoType.Title;
                    isDestDescription = destParam.SupportTodoType.Content;
                }
            }
            else if (sourceItem.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                if (srcParam.SupportDDayType != null)
                {
                    isSrcType = false;
                    isSrcType = srcParam.SupportDDayType.Content;
                }
            }
            else
            {
                // For schedules and other types, each side's field entry is the one whose
                // TypeValue, as an integer string, equals the item's Type. Failing that, the
                // side's first entry is used when it has any.
                CalendarItems params1 = srcParam as CalendarItems;
                CalendarItems params2 = destParam as CalendarItems;

                foreach (SupportDataFieldWrapper supportDataFieldWrapper in params1.SupportDataFields)
                {
                    int typeValue = (int)supportDataFieldWrapper.TypeValue;
                    string type = typeValue.ToString();
                    if (type == sourceItem.Type)
                    {
                        srcType = supportDataFieldWrapper.SupportDataField;
                        break;
                    }
                }

                if (srcType == null)
                {
                    if (params1.SupportDataFields.Count > 0)
                        srcType = srcParam.SupportDataFields[0].SupportDataField;
                }

                foreach (SupportDataFieldWrapper supportDataFieldWrapper in params2.SupportDataFields)
                {
                    string type = ((int)supportDataFieldWrapper.TypeValue).ToString();
                    if (type == sourceItem.Type)
                    {
                        destType = supportDataFieldWrapper.SupportDataField;
                        break;
                    }
                }

                if (destType == null)
                {
                    if (params2.SupportDataFields.Count > 0)
                        destType = destParam.SupportDataFields[0].SupportDataField;
                }

                isSrcType = srcType.Subject;
                isSrcDescription = srcType.Content;
                isDestType = destType.Subject;
                isDestDescription = destType.Content;
            }

            // Source keeps title and content but destination only content: the subject moves into
            // Detail, or the detail is kept when the subject is empty, and Subject is cleared. A
            // subject "Meeting" therefore arrives as Detail "Meeting" with an empty Subject.
            if ((isSrcType && isSrcDescription != false) && (!isDestType && isDestDescription != false))
            {
                adjItem.Detail = sourceItem.Subject.Length > 0 ? sourceItem.Subject : sourceItem.Detail;
                adjItem.Subject = "";
            }
            else if (!isSrcType && isSrcDescription != false)
            {
                if ((isDestType) && (isDestDescription != false))
                {
                    adjItem.Subject = sourceItem.Detail;
                    adjItem.Detail = "";
                }
            }
            
            // A to-do sent to a destination with titles but with an empty subject gets
            // Res.CMN_NoTitle. The exception is when the destination stores content and the detail
            // is non-empty.
            if (sourceItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                if (isDestType && adjItem.Subject.Length == 0)
                {
                    if (!(isDestDescription && adjItem.Detail.Length > 0))
                        adjItem.Subject = Res.CMN_NoTitle;
                }
            }

            return adjItem;
        }

        /// <summary>
        /// Builds the scheduler title with CRLF removed plus a counter of at least three digits,
        /// starting at 001, and increments until no "&lt;name&gt;.ssc" exists in the widget data
        /// path. If 001 and 002 exist, title+"003" is returned; past 999 the counter simply widens
        /// to four digits.
        /// </summary>
        private string GetDefaultFileNameOfCurrentService()
        {
            string dataPath = _widget.PimsEnv._widgetDataPath;
            string title = Res.SCH_Scheduler_Title;
            title = title.Replace("\r\n", "");
            int fileIndex = 1;
            string fileName = string.Format("{0}{1:d3}", title, fileIndex);
            while (File.Exists(dataPath + "\\" + fileName + ".ssc"))
            {
                fileIndex++;
                fileName = string.Format("{0}{1:d3}", title, fileIndex);
            }
            return fileName;
        }

        /// <summary>
        /// List뷰 헤더에 현재 표시되는 항목에 대한 갯수 표시 텍스트를 반환한다.
        /// </summary>
        /// <returns></returns>
        private string GetCountLabelString(CalendarEnumType calendarType)
        {
            string countString = string.Empty;
            List<CalendarItem> calItems = new List<CalendarItem>();
            string temp = string.Empty;
            switch (calendarType)
            {
                case CalendarEnumType.CALENDARTYPE_SCHEDULE:
                    temp = Res.SCH_MainWnd_CalTye_Appointment;
                    break;
                case CalendarEnumType.CALENDARTYPE_ANNIVERSARY:
                    temp = Res.SCH_MainWnd_CalTye_Anniversary;
                    break;
                case CalendarEnumType.CALENDARTYPE_DDAY:
                    temp = Res.SCH_MainWnd_DDayTitle;
                    break;
                case CalendarEnumType.CALENDARTYPE_TODO:
                    temp = Res.SCH_ToDo;
                    break;
                default:
                    temp = Res.SCH_MainWnd_CalTye_Appointment;
                    break;
            }

            // Any exception in the block below collapses all four count labels, resets the total
            // to Res.SCH_AllItems formatted with 0 and returns the countString built so far.
            try
            {
                // Day tab: countString becomes "{type total}({day}{day word}:{items of that type
                // on the day})". If GetTypeCount gives 12 and three items fall on the 5th, the
                // result is "12(5<day word>:3)". The list is cleared, and CALENDARTYPE_NONE is
                // passed in place of the type filter to build the total label.
                if (SelectedTabType == CalendarTab.Day)
                {
                    CurrentCalendarItems.GetItemsInDate(ContentCalendalViewModel.View.ui_CalendarViewCtrl.DayViewDate, calendarType, calItems);
                    countString = string.Format("{0}({1}{2}:{3})", CurrentCalendarItems.GetTypeCount(calendarType), ContentCalendalViewModel.View.ui_CalendarViewCtrl.DayViewDate.Day, Res.CMN_Day, calItems.Count);
                    calItems.Clear();
                    CurrentCalendarItems.GetItemsInDate(ContentCalendalViewModel.View.ui_CalendarViewCtrl.DayViewDate, CalendarEnumType.CALENDARTYPE_NONE, calItems);
                    _TotalCountLabel = string.Format("({0}{1}:{2})", ContentCalendalViewModel.View.ui_CalendarViewCtrl.DayViewDate.Day, Res.CMN_Day, calItems.Count);
                }
                else if (SelectedTabType == CalendarTab.Week)
                {
                    // Week tab: the same shape, using the week range and the week number that
                    // DateHelper.WeekNumber_Entire4DayWeekRule computes from the week's start
                    // date.
                    CurrentCalendarItems.GetItemsBetweenDate(ContentCalendalViewModel.View.ui_CalendarViewCtrl.WeekViewStartDate, ContentCalendalViewModel.View.ui_CalendarViewCtrl.WeekViewEndDate, calendarType, calItems);
                    countString = string.Format("{0}({1}{2}:{3})", CurrentCalendarItems.GetTypeCount(calendarType), DateHelper.WeekNumber_Entire4DayWeekRule(ContentCalendalViewModel.View.ui_CalendarViewCtrl.WeekViewStartDate), Res.SCH_Week, calItems.Count);
                    calItems.Clear();
                    CurrentCalendarItems.GetItemsBetweenDate(ContentCalendalViewModel.View.ui_CalendarViewCtrl.WeekViewStartDate, ContentCalendalViewModel.View.ui_CalendarViewCtrl.WeekViewEndDate, CalendarEnumType.CALENDARTYPE_NONE, calItems);
                    _TotalCountLabel = string.Format("({0}{1}:{2})", DateHelper.WeekNumber_Entire4DayWeekRule(ContentCalendalViewModel.View.ui_CalendarViewCtrl.WeekViewStartDate), Res.SCH_Week, calItems.Count);
                }
                else if (SelectedTabType == CalendarTab.Month)
                {
                    // Month tab: uses the month of MonthViewStartDate. Unlike the day and week
                    // totals, the total label is also prefixed with the full item count of the
                    // collection.
                    CurrentCalendarItems.GetItemsBetweenDate(ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthViewStartDate, ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthViewEndDate, calendarType, calItems);
                    countString = string.Format("{0}({1}{2}:{3})", CurrentCalendarItems.GetTypeCount(calendarType), ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthViewStartDate.Month, Res.SCH_Month, calItems.Count);
                    calItems.Clear();
                    CurrentCalendarItems.GetItemsBetweenDate(ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthViewStartDate, ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthViewEndDate, CalendarEnumType.CALENDARTYPE_NONE, calItems);
                    _TotalCountLabel = string.Format("{0}({1}{2}:{3})", CurrentCalendarItems.Items.Count, ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthViewStartDate.Month, Res.SCH_Month, calItems.Count);
                }
                else
                {
                    // List tab: counts what the list view currently shows. Anniversaries are
                    // schedule items whose Type is "1", appointments are schedule items with any
                    // other Type, and every other type is matched on CalendarType.
                    List<CalendarItem> allItems = new List<CalendarItem>();
                    foreach (CalendarItem item in ContentListViewModel.View.ui_calendarListView.Items)
                        allItems.Add(item);

                    int count = 0;
                    if (calendarType == CalendarEnumType.CALENDARTYPE_ANNIVERSARY)
                        count = allItems.FindAll(item => item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE && item.Type == "1").Count;
                    else if (calendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                        count = allItems.FindAll(item => item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE && item.Type != "1").Count;
                    else
                        count = allItems.FindAll(item => calendarType == CalendarEnumType.CALENDARTYPE_ANNIVERSARY ? item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE && item.Type == "1" : item.CalendarType == calendarType).Count;

                    countString = string.Format("{0}", count);
                    _TotalCountLabel = allItems.Count.ToString();
                }
                // Raises TotalCountLabel after the backing field is written directly, then makes
                // the count labels visible again in case an earlier failure collapsed them.
                _TotalCountLabel = string.Format(_TotalCountLabel);
                this.OnPropertyChanged("TotalCountLabel");
                IsAppointmentCountLabelVisibility = Visibility.Visible;
                IsAnniversaryCountLabelVisibility = Visibility.Visible;
                IsDDayCountLabelVisibility = Visibility.Visible;
                this.OnPropertyChanged("IsTaskCountLabelVisibility");
            }
            catch { IsAppointmentCountLabelVisibility = IsAnniversaryCountLabelVisibility = IsDDayCountLabelVisibility = IsTaskCountLabelVisibility = Visibility.Collapsed; _TotalCountLabel = string.Format(Res.SCH_AllItems, 0); this.OnPropertyChanged("TotalCountLabel"); return countString; }

            return countString;
        }

        /// <summary>
        /// Calendar 뷰에서 보여주기위해 주어진 기준일의 이전 달의 일요일인 날짜 객체를 반환한다.
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        private DateTime? GetFirstDateOfView(DateTime start)
        {
            // Steps back one day at a time to the Sunday on or before start, so a Wednesday moves
            // back three days and a Sunday stays put. The time is then reset to midnight.
            DateTime? dateToDisplay = start;
            while (dateToDisplay.Value.DayOfWeek != DayOfWeek.Sunday)
                dateToDisplay = dateToDisplay.Value.AddDays(-1);

            dateToDisplay = new DateTime(dateToDisplay.Value.Year, dateToDisplay.Value.Month, dateToDisplay.Value.Day, 0, 0, 0);
            return dateToDisplay;
        }

        /// <summary>
        /// Calendar 뷰에서 보여주기 위해 주어진 기준일의 다음달의 토요일인 날짜 객체를 반환한다.
        /// </summary>
        /// <param name="end"></param>
        /// <returns></returns>
        private DateTime? GetLastDateOfView(DateTime end)
        {
            // Steps forward to the Saturday on or after end, then resets the time to midnight, so
            // a view range ends on a full week.
            DateTime? dateToDisplay = end;
            while (dateToDisplay.Value.DayOfWeek != DayOfWeek.Saturday)
                dateToDisplay = dateToDisplay.Value.AddDays(1);
            dateToDisplay = new DateTime(dateToDisplay.Value.Year, dateToDisplay.Value.Month, dateToDisplay.Value.Day, 0, 0, 0);
            return dateToDisplay;
        }

        private string ComposeDetail(CalendarItem item)
        {
            //내용보기 칼럼에 표시 되는 것과 같은 형태의 문자열을 반환한다.
            string resestitutedDetail = item.Detail;
            // The difference is measured from today's midnight. Only D-Day items get the D-Day
            // prefix, and every other item returns its Detail unchanged.
            TimeSpan diff = item.StartTime - DateTime.Today;
            resestitutedDetail = (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY) ? ComposeDDayString(diff, resestitutedDetail) : resestitutedDetail;
            return resestitutedDetail;
        }

        /// <summary>
        /// 기념일 비고 칼럼 텍스트를 요청한 경우 기준 날짜로부터 떨어진 기간값을 계산해서 문자열로 반환한다.
        /// </summary>
        /// <param name="span">기념일과 시스템 시간과의 차이값 (TimeSpan 객체)</param>
        /// <param name="subject">원래 비고 옵션을 처리하고 반환할 원래 비고 텍스트</param>
        /// <returns></returns>
        private string ComposeDDayString(TimeSpan span, string subject)
        {
            // TimeSpan.Days truncates toward zero. A start 36 hours before today gives Days -1 and
            // "D+1 …". A start at 18:00 today gives 0 and "D-Day …". A start two days ahead gives
            // "D-2 …".
            if (span.Days == 0)
                return "D-Day " + subject;
            else if (span.Days < 0)
                // Days가 Timespan객체 안에서는 음수로 표현되기 때문에 - DDay 인 경우 양수로 바꾼다
                return string.Format("D+{0} {1}", span.Days * -1, subject);
            else
                return string.Format("D-{0} {1}", span.Days, subject);
        }
        #region Method For App
        /// <summary>
        /// 일정 아이템의 타입에 따른 색상을 반환한다.
        /// </summary>
        /// <param name="calendarItem">일정 아이템</param>
        /// <returns>색상을 나타내는 문자열</returns>
        private string GetItemColor(CalendarItem calendarItem)
        {
            // Schedules with Type "1" are blue and other schedules orange, to-dos green and D-Days
            // yellow. Any other type is orange, so the initial blue value is always replaced by
            // the switch.
            string itemColor = Appointment.CategoryBlue;
            switch (calendarItem.CalendarType)
            {
                case CalendarEnumType.CALENDARTYPE_SCHEDULE:
                    itemColor = calendarItem.Type == "1" ? Appointment.CategoryBlue : Appointment.CategoryOrange;
                    break;
                case CalendarEnumType.CALENDARTYPE_TODO:
                    itemColor = Appointment.CategoryGreen;
                    break;
                case CalendarEnumType.CALENDARTYPE_DDAY:
                    itemColor = Appointment.CategoryYellow;
                    break;
                default:
                    itemColor = Appointment.CategoryOrange;
                    break;
            }
            return itemColor;
        }

        #endregion
        #endregion
    }
}
