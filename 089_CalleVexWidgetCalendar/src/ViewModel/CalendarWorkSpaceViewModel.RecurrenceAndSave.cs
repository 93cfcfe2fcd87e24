/*
 * Converts device calendar items into schedule-control appointment data: appointment kind, tooltip
 * text, reminder time and recurrence pattern. It also runs the save-as dialog flow and a few
 * view-model actions: moving the navigator selection, releasing or applying a file password,
 * deleting selected items and refreshing count labels. The save flow shares state with the rest of
 * the class: `_outFolderPath`, `CurrentService`, `CurrentCalendarItems`, `Password`, `IsLocked`
 * and `IsChangeStatus`. `ComposeRecurrence` reads `RecurrenceFlag` bits in the device layout and
 * uses `RmoveDayOfWeekBit` to clear weekday bits in the control's own enum layout. Defining TRACE
 * keeps the `Trace.WriteLine` calls in this file compiled in.
 */
#define TRACE
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Net.Mail;
using System.Globalization;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.UI;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using DevComponents.WpfSchedule.Model;
using DevComponents.WpfSchedule;

using CalleVex.Services.DeviceDataServiceImpl;
using DeviceDataService = CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Widget.Calendar.Helper;

namespace CalleVex.Widget.Calendar.ViewModel
{
    public partial class CalendarWorkSpaceViewModel : PimsWorkspaceViewModel, IContentType
    {
        /// <summary>
        /// Maps the device calendar category to the control's appointment kind: schedule to
        /// Appointment, to-do to Task1 and anniversary to Task2. Any other category value falls
        /// through to Exception.
        /// </summary>
        private eAppointmentType CovertCalendarType(CalendarEnumType type)
        {
            switch (type)
            {
                case CalendarEnumType.CALENDARTYPE_SCHEDULE:
                    return eAppointmentType.Appointment;
                case CalendarEnumType.CALENDARTYPE_TODO:
                    return eAppointmentType.Task1;
                case CalendarEnumType.CALENDARTYPE_ANNIVERSARY:
                    return eAppointmentType.Task2;
                default:
                    return eAppointmentType.Exception;
            }
        }

        /// <summary>
        /// Flattens the detail text to one line so the tooltip shows the start time on its first
        /// line and the detail on its second. Newlines become spaces first and carriage returns are
        /// then dropped, so "a\r\nb" becomes "a\r b" and then "a b".
        /// </summary>
        private string ComposeTooltip(CalendarItem item)
        {
            String detail = item.Detail;
            detail = detail.Replace("\n", " ");
            detail = detail.Replace("\r", "");

            // The date pattern comes from the configured language culture with user overrides
            // turned off, so it does not follow the machine's own regional settings.
            DateTimeFormatInfo format = new CultureInfo(RegistryManager.LanguageCulture, false).DateTimeFormat;
            // Anniversaries, and schedules whose Type is "1", show only the culture's short date
            // ("d"). Every other item gets the date plus an AM/PM designator and a 12-hour clock
            // time.
            if (item.CalendarType == CalendarEnumType.CALENDARTYPE_ANNIVERSARY || (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE && item.Type == "1"))
            {
                return String.Format("{0}\r\n{1}", item.StartTime.ToString("d", format), detail);
            }
            else
            {
                return string.Format("{0}\r\n{1}", item.StartTime.ToString("yyyy-MM-dd tt hh:mm", format), detail);
            }
        }

        /// <summary>
        /// Returns the start time shifted by `AlarmMinutes` in the unit named by `AlarmType`. The
        /// same number is read as hours for "Hour" and as weeks for "Week", so "Week" with 2 gives
        /// the start plus 14 days. Any other alarm type returns null, meaning no reminder.
        /// </summary>
        private DateTime? GetReminderTime(CalendarItem calItem)
        {
            if (calItem.AlarmType == "Minute")
            {
                return calItem.StartTime.AddMinutes(calItem.AlarmMinutes);
            }
            else if (calItem.AlarmType == "Hour")
            {
                return calItem.StartTime.AddHours(calItem.AlarmMinutes);
            }
            else if (calItem.AlarmType == "Week")
            {
                return calItem.StartTime.AddDays(calItem.AlarmMinutes * 7);
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the appointment's recurrence from the device fields. `RecurrenceType` "1" to
        /// "6" select daily, weekly, monthly by date, monthly by weekday, yearly by date and yearly
        /// by weekday. The weekly branch can write a derived flag back into
        /// `calItem.RecurrenceFlag`. Any earlier recurrence on the appointment is replaced by the
        /// new object.
        /// </summary>
        private void ComposeRecurrence(ref Appointment appointment, CalendarItem calItem)
        {
            appointment.Recurrence = new AppointmentRecurrence();

            // Daily: a flag of 1 limits repetition to weekdays and any other value repeats on all
            // days. Unlike the other branches, the interval is copied even when it is zero or
            // negative.
            if (calItem.RecurrenceType == "1") // 반복주기(Daily)
            {
                appointment.Recurrence.RecurrenceType = eRecurrencePatternType.Daily;
                // 요일별 반복
                appointment.Recurrence.Daily.RepeatOnDaysOfWeek = (calItem.RecurrenceFlag == 1) ? eDailyRecurrenceRepeat.WeekDays : eDailyRecurrenceRepeat.All;
                // 반복주기
                appointment.Recurrence.Daily.RepeatInterval = calItem.RecurrenceEvery;
            }
            else if (calItem.RecurrenceType == "2") // 반복주기(Weekly)
            {
                appointment.Recurrence.RecurrenceType = eRecurrencePatternType.Weekly;

                // A zero flag means no weekday was chosen, so the start date's weekday becomes the
                // only repeat day. This value is stored back into `calItem`; for example, a start
                // on a Wednesday sets the flag to 0x0008.
                if (calItem.RecurrenceFlag == 0)
                {
                    DateTime dailDate = calItem.StartTime;
                    switch (dailDate.DayOfWeek)
                    {
                        case DayOfWeek.Sunday:
                            calItem.RecurrenceFlag = 0x0001;
                            break;
                        case DayOfWeek.Monday:
                            calItem.RecurrenceFlag = 0x0002;
                            break;
                        case DayOfWeek.Tuesday:
                            calItem.RecurrenceFlag = 0x0004;
                            break;
                        case DayOfWeek.Wednesday:
                            calItem.RecurrenceFlag = 0x0008;
                            break;
                        case DayOfWeek.Thursday:
                            calItem.RecurrenceFlag = 0x0010;
                            break;
                        case DayOfWeek.Friday:
                            calItem.RecurrenceFlag = 0x0020;
                            break;
                        case DayOfWeek.Saturday:
                            calItem.RecurrenceFlag = 0x0040;
                            break;
                    }
                }

                // 반복될요일 선택
                if (((calItem.RecurrenceFlag & 0x0001) == 0) && ((int)appointment.Recurrence.Weekly.RepeatOnDaysOfWeek & 0x0040) > 0)
                {
                    // In the device flag, Sunday is 0x0001 and Saturday is 0x0040. The enum bits
                    // tested here sit one place over: Sunday at 0x0040 and Monday through Saturday
                    // at 0x0001 through 0x0020. Each check clears a day that is set on the
                    // appointment but missing from the flag. The days kept are those present in
                    // both, so a flag of 0x0022 (Monday and Friday) leaves at most Monday and
                    // Friday.
                    appointment.Recurrence.Weekly.RepeatOnDaysOfWeek = RmoveDayOfWeekBit(appointment.Recurrence.Weekly.RepeatOnDaysOfWeek, eDayOfWeekRecurrence.Sunday);
                }

                if (((calItem.RecurrenceFlag & 0x0002) == 0) && ((int)appointment.Recurrence.Weekly.RepeatOnDaysOfWeek & 0x0001) > 0)
                {
                    appointment.Recurrence.Weekly.RepeatOnDaysOfWeek = RmoveDayOfWeekBit(appointment.Recurrence.Weekly.RepeatOnDaysOfWeek, eDayOfWeekRecurrence.Monday);
                }

                if (((calItem.RecurrenceFlag & 0x0004) == 0) && ((int)appointment.Recurrence.Weekly.RepeatOnDaysOfWeek & 0x0002) > 0)
                {
                    appointment.Recurrence.Weekly.RepeatOnDaysOfWeek = RmoveDayOfWeekBit(appointment.Recurrence.Weekly.RepeatOnDaysOfWeek, eDayOfWeekRecurrence.Tuesday);
                }

                if (((calItem.RecurrenceFlag & 0x0008) == 0) && ((int)appointment.Recurrence.Weekly.RepeatOnDaysOfWeek & 0x0004) > 0)
                {
                    appointment.Recurrence.Weekly.RepeatOnDaysOfWeek = RmoveDayOfWeekBit(appointment.Recurrence.Weekly.RepeatOnDaysOfWeek, eDayOfWeekRecurrence.Wednesday);
                }

                if (((calItem.RecurrenceFlag & 0x0010) == 0) && ((int)appointment.Recurrence.Weekly.RepeatOnDaysOfWeek & 0x0008) > 0)
                {
                    appointment.Recurrence.Weekly.RepeatOnDaysOfWeek = RmoveDayOfWeekBit(appointment.Recurrence.Weekly.RepeatOnDaysOfWeek, eDayOfWeekRecurrence.Thursday);
                }

                if (((calItem.RecurrenceFlag & 0x0020) == 0) && ((int)appointment.Recurrence.Weekly.RepeatOnDaysOfWeek & 0x0010) > 0)
                {
                    appointment.Recurrence.Weekly.RepeatOnDaysOfWeek = RmoveDayOfWeekBit(appointment.Recurrence.Weekly.RepeatOnDaysOfWeek, eDayOfWeekRecurrence.Friday);
                }

                if (((calItem.RecurrenceFlag & 0x0040) == 0) && ((int)appointment.Recurrence.Weekly.RepeatOnDaysOfWeek & 0x0020) > 0)
                {
                    appointment.Recurrence.Weekly.RepeatOnDaysOfWeek = RmoveDayOfWeekBit(appointment.Recurrence.Weekly.RepeatOnDaysOfWeek, eDayOfWeekRecurrence.Saturday);
                }

                // The interval is copied only when it is positive; otherwise the control's default
                // interval stays.
                if (calItem.RecurrenceEvery > 0)
                {
                    // 반복주기
                    appointment.Recurrence.Weekly.RepeatInterval = calItem.RecurrenceEvery;
                }
            }
            else if (calItem.RecurrenceType == "3") // 반복주기(Monthly)
            {
                appointment.Recurrence.RecurrenceType = eRecurrencePatternType.Monthly;
                // Monthly by date repeats on the start date's day number, so a start on the 31st
                // gives day 31.
                appointment.Recurrence.Monthly.RepeatOnDayOfMonth = calItem.StartTime.Day;

                if (calItem.RecurrenceEvery > 0)
                {
                    // 반복주기
                    appointment.Recurrence.Monthly.RepeatInterval = calItem.RecurrenceEvery;
                }
            }
            else if (calItem.RecurrenceType == "4") // 반복주기(Monthly2)
            {
                // Monthly by weekday. The weekday comes from the lowest set bit among 0x0001
                // (Sunday) to 0x0040 (Saturday), checked in that order. The week ordinal comes
                // from the lowest set bit among 0x0080 (first) to 0x0800 (last). A flag of 0x0102
                // therefore means the second Monday. If no bit in a group is set, that setting
                // keeps the control's default.
                appointment.Recurrence.RecurrenceType = eRecurrencePatternType.Monthly;

                // 요일
                if ((calItem.RecurrenceFlag & 0x0001) == 0x0001)
                {
                    appointment.Recurrence.Monthly.RelativeDayOfWeek = DayOfWeek.Sunday;
                }
                else if ((calItem.RecurrenceFlag & 0x0002) == 0x0002)
                {
                    appointment.Recurrence.Monthly.RelativeDayOfWeek = DayOfWeek.Monday;
                }
                else if ((calItem.RecurrenceFlag & 0x0004) == 0x0004)
                {
                    appointment.Recurrence.Monthly.RelativeDayOfWeek = DayOfWeek.Tuesday;
                }
                else if ((calItem.RecurrenceFlag & 0x0008) == 0x0008)
                {
                    appointment.Recurrence.Monthly.RelativeDayOfWeek = DayOfWeek.Wednesday;
                }
                else if ((calItem.RecurrenceFlag & 0x0010) == 0x0010)
                {
                    appointment.Recurrence.Monthly.RelativeDayOfWeek = DayOfWeek.Thursday;
                }
                else if ((calItem.RecurrenceFlag & 0x0020) == 0x0020)
                {
                    appointment.Recurrence.Monthly.RelativeDayOfWeek = DayOfWeek.Friday;
                }
                else if ((calItem.RecurrenceFlag & 0x0040) == 0x0040)
                {
                    appointment.Recurrence.Monthly.RelativeDayOfWeek = DayOfWeek.Saturday;
                }

                // 몇번째 요일
                if ((calItem.RecurrenceFlag & 0x0080) == 0x0080)
                {
                    appointment.Recurrence.Monthly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.First;
                }
                else if ((calItem.RecurrenceFlag & 0x0100) == 0x0100)
                {
                    appointment.Recurrence.Monthly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Second;
                }
                else if ((calItem.RecurrenceFlag & 0x0200) == 0x0200)
                {
                    appointment.Recurrence.Monthly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Third;
                }
                else if ((calItem.RecurrenceFlag & 0x0400) == 0x0400)
                {
                    appointment.Recurrence.Monthly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Fourth;
                }
                else if ((calItem.RecurrenceFlag & 0x0800) == 0x0800)
                {
                    appointment.Recurrence.Monthly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Last;
                }

                if (calItem.RecurrenceEvery > 0)
                {
                    appointment.Recurrence.Monthly.RepeatInterval = calItem.RecurrenceEvery;
                }
            }
            else if (calItem.RecurrenceType == "5") // 반복주기(Yearly)
            {
                appointment.Recurrence.RecurrenceType = eRecurrencePatternType.Yearly;
                // Yearly by date uses the start date's month and day, for example 14 March every
                // year.
                appointment.Recurrence.Yearly.RepeatOnMonth = calItem.StartTime.Month;
                appointment.Recurrence.Yearly.RepeatOnDayOfMonth = calItem.StartTime.Day;
            }
            else if (calItem.RecurrenceType == "6") // 반복주기(Yearly2)
            {
                // Yearly by weekday takes its month from the start date and decodes the weekday
                // and ordinal bits exactly as type "4" does. No repeat interval is set for either
                // yearly type.
                appointment.Recurrence.RecurrenceType = eRecurrencePatternType.Yearly;
                appointment.Recurrence.Yearly.RepeatOnMonth = calItem.StartTime.Month;

                // 요일
                if ((calItem.RecurrenceFlag & 0x0001) == 0x0001)
                {
                    appointment.Recurrence.Yearly.RelativeDayOfWeek = DayOfWeek.Sunday;
                }
                else if ((calItem.RecurrenceFlag & 0x0002) == 0x0002)
                {
                    appointment.Recurrence.Yearly.RelativeDayOfWeek = DayOfWeek.Monday;
                }
                else if ((calItem.RecurrenceFlag & 0x0004) == 0x0004)
                {
                    appointment.Recurrence.Yearly.RelativeDayOfWeek = DayOfWeek.Tuesday;
                }
                else if ((calItem.RecurrenceFlag & 0x0008) == 0x0008)
                {
                    appointment.Recurrence.Yearly.RelativeDayOfWeek = DayOfWeek.Wednesday;
                }
                else if ((calItem.RecurrenceFlag & 0x0010) == 0x0010)
                {
                    appointment.Recurrence.Yearly.RelativeDayOfWeek = DayOfWeek.Thursday;
                }
                else if ((calItem.RecurrenceFlag & 0x0020) == 0x0020)
                {
                    appointment.Recurrence.Yearly.RelativeDayOfWeek = DayOfWeek.Friday;
                }
                else if ((calItem.RecurrenceFlag & 0x0040) == 0x0040)
                {
                    appointment.Recurrence.Yearly.RelativeDayOfWeek = DayOfWeek.Saturday;
                }

                // 몇번째 요일
                if ((calItem.RecurrenceFlag & 0x0080) == 0x0080)
                {
                    appointment.Recurrence.Yearly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.First;
                }
                else if ((calItem.RecurrenceFlag & 0x0100) == 0x0100)
                {
                    appointment.Recurrence.Yearly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Second;
                }
                else if ((calItem.RecurrenceFlag & 0x0200) == 0x0200)
                {
                    appointment.Recurrence.Yearly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Third;
                }
                else if ((calItem.RecurrenceFlag & 0x0400) == 0x0400)
                {
                    appointment.Recurrence.Yearly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Fourth;
                }
                else if ((calItem.RecurrenceFlag & 0x0800) == 0x0800)
                {
                    appointment.Recurrence.Yearly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Last;
                }
            }

            // Range limits apply only to the six recognized recurrence codes.
            if (calItem.RecurrenceType == "1" || calItem.RecurrenceType == "2" || calItem.RecurrenceType == "3" || calItem.RecurrenceType == "4" || calItem.RecurrenceType == "5" || calItem.RecurrenceType == "6")
            {
                // Expire type "0" ends on a date only when a real date is stored. With
                // `DateTime.MinValue` it falls to the else branch and repeats without end.
                if (calItem.RecurrenceExpireType == "0" && calItem.RecurrenceExpireDate != DateTime.MinValue)
                {
                    // 특정날짜에 끝나는 반복
                    appointment.Recurrence.RangeLimitType = eRecurrenceRangeLimitType.RangeEndDate;
                    appointment.Recurrence.RangeEndDate = calItem.RecurrenceExpireDate;
                }
                else if (calItem.RecurrenceExpireType == "1")
                {
                    // 지정된 횟수가 발생된 후 끝나는 반복
                    appointment.Recurrence.RangeLimitType = eRecurrenceRangeLimitType.RangeNumberOfOccurrences;
                    // The occurrence count given to the control is one less than the stored value,
                    // so a stored 5 becomes 4.
                    appointment.Recurrence.RangeNumberOfOccurrences = calItem.RecurrenceExpireValue - 1;
                }
                else
                {
                    appointment.Recurrence.RangeLimitType = eRecurrenceRangeLimitType.NoRangeEnd;
                }
            }
        }

        /// <summary>
        /// Clears the bits of `removeBit` from `source` and leaves every other bit as it was. By De
        /// Morgan's law, ~(~source | removeBit) equals source &amp; ~removeBit. Removing Friday
        /// from Monday|Friday leaves Monday, and removing an unset bit changes nothing.
        /// </summary>
        private eDayOfWeekRecurrence RmoveDayOfWeekBit(eDayOfWeekRecurrence source, eDayOfWeekRecurrence removeBit)
        {
            int i = ~(int)source;
            i |= (int)removeBit;
            return (eDayOfWeekRecurrence)~i;
        }

        /// <summary>
        /// Clears the remembered output folder, so when `SaveFileDialogPopup` runs it starts in the
        /// widget data folder. Also resets `IsChangeStatus`. The model name is the current
        /// service's display name only in device mode and null otherwise.
        /// </summary>
        public bool SaveAsFileDialog()
        {
            _outFolderPath = "";
            IsChangeStatus = false;
            string defaultFileName = GetDefaultFileNameOfCurrentService();

            string modelName = base.IsDevice ? CurrentService.DisplayName : null;//if not device - null

            return SaveAsFileDialog(defaultFileName, modelName);
        }

        /// <summary>
        /// Shows the save-as dialog and writes the current calendar to a .ssc file, or hands the
        /// save to the widget side in device mode. It returns false if no calendar is loaded,
        /// `saveData` is null, no file name was chosen, the save service reports a security or
        /// busy-file fault, or the PC-side save throws.
        /// </summary>
        private bool SaveFileDialogPopup(CalendarItems saveData, string defaultFileName, string modelName)
        {
            if (this.CurrentCalendarItems == null)
            {
                WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView, Res.PHB_AlertNotLoadPhonebook);
                return false;
            }

            if (saveData == null)
            {
                return false;
            }

            string savedFilePath = "";
            string saveFolderPath = "";
            // A non-empty `_outFolderPath` takes priority; otherwise the dialog opens in the
            // widget's data path.
            if (_outFolderPath != null && _outFolderPath.Length > 0)
            {
                saveFolderPath = _outFolderPath;
            }
            else
            {
                saveFolderPath = _widget.PimsEnv._widgetDataPath;
            }

            string pw = "";
            DeviceDataService.IService service = null;
            bool fileSaveSuccess = false;

            // Creates the folder if it is missing, so the dialog's initial directory exists.
            if (!Directory.Exists(saveFolderPath))
            {
                Directory.CreateDirectory(saveFolderPath);
            }

            CustomSaveFileWindow dialog = new CustomSaveFileWindow();
            FileWindow.InitialDirectory = saveFolderPath;
            dialog.InitialFileName = defaultFileName;
            dialog.Password = pw;
            dialog.FilterSetting = FiltetSetAdd("Save");
            // Device mode allows overwriting and takes the opened path and changed state from
            // `_theOther`'s first service. PC mode forbids overwriting and uses the current
            // service's path.
            if (base.IsDevice)
            {
                dialog.OverWritingOption = true;
                if (_theOther != null && _theOther.Services.Count > 0)
                {
                    dialog.OpenedFilePath = _theOther.Services[0].FilePath;
                    dialog.IsDataChanged = _theOther.IsDataChanged;
                }
            }
            else
            {

                dialog.OverWritingOption = false;
                dialog.OpenedFilePath = (CurrentService != null) ? CurrentService.FilePath : null;
            }
            dialog.CurrentUsedFileName = dialog.OpenedFilePath;
            // A warning about the file in use is turned on whenever an opened file path is known.
            dialog.IsAlertCurrentUsedFile = dialog.OpenedFilePath != null;

            MessageBoxFrame windowspopup = new MessageBoxFrame(dialog, Common.Resources.Res.CMN_SaveAs_File);
            // The file name, password and OK result are read right after this call returns.
            WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, windowspopup, true);

            // An empty file name ends the save before the OK result is even checked.
            if (dialog.FileName == null || dialog.FileName == string.Empty)
            {
                return false;
            }

            if (windowspopup.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                savedFilePath = dialog.FileName;
                FileInfo fileexinfo = new FileInfo(savedFilePath);

                // Only a .ssc extension (checked case-insensitively) creates a save service.
                // Cancel or any other extension leaves `service` null and `fileSaveSuccess` false.
                if (fileexinfo.Extension.ToUpper().Equals(".SSC"))
                {
                    pw = dialog.Password;

                    FileInfo fileinfo = new FileInfo(savedFilePath);
                    if (File.Exists(savedFilePath) && fileinfo.IsReadOnly)
                    {
                        // The user is asked whether to clear the read-only flag. If that fails it
                        // is only traced, and answering No still goes on to create the service.
                        MessageBoxResult tMessageResult = WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView, Res.CMN_CheckReadOnlyFile, Res.SCH_MainTitle, MessageBoxOption.YesNo);
                        if (tMessageResult == MessageBoxResult.Yes)
                        {
                            try
                            {
                                fileinfo.IsReadOnly = false;
                            }
                            catch
                            {
                                Trace.WriteLine("[CalendarWorkSpaceViewModel] Serialize Fail..Exception (fileinfo.IsReadOnly = false;)..");
                            }
                        }
                    }
                    service = _serviceProvider.CreateLocalFileService(Common.Util.PROFILECATEGORY_DEVICE.Calendar, savedFilePath, modelName, base.IsDevice, pw);
                    // This flag marks only that a service was created for the path; nothing has
                    // been written yet.
                    fileSaveSuccess = true;

                    // In easy-start mode the saved path is remembered as the recent file and the
                    // environment settings are saved straight away.
                    if (_isEasyStartMode && _widget.PimsEnv != null)
                    {
                        _widget.PimsEnv._recentFilePath = savedFilePath;
                        PimsEnvironment.Save(_widget.PimsEnv);
                    }
                }
            }

            // Device mode outside easy start does not write here. It raises a save request
            // carrying the new service, the password and the current items, and returns true once
            // the event is raised.
            if (base.IsDevice && fileSaveSuccess == true && !_isEasyStartMode)// device mode
            {
                try
                {
                    CalendarWidget.MainFrame.LastFocusedElement = null;
                    LocalSaveEventArgs tgetway = new LocalSaveEventArgs();
                    tgetway.action = ActionType.SaveFile;
                    tgetway.service = service;
                    tgetway.password = pw;
                    tgetway.data = CurrentCalendarItems;

                    this.RaiseRequestActionEvent(tgetway);//Widget Side 의 Save Data 요청(EventAgent 형태)                        
                }
                catch
                {
                    Log("[CalendarWorkSpaceViewModel] RequestSaveData Failed..");
                    return false;
                }
            }
            else //pc mode  - save to file
            {
                // Used in PC mode, and in device mode when easy start is on or no .ssc service was
                // created.
                try
                {
                    bool isPasswordExist = false;
                    // A non-empty password is stored both on the view model and on the service. An
                    // empty one clears the view model's password; the service's password is
                    // cleared explicitly only for device mode in easy start.
                    if (pw != null && pw.Length > 0)
                    {
                        isPasswordExist = true;
                        Password = pw;
                        service.InputPassword = pw;
                    }
                    else
                    {
                        isPasswordExist = false;
                        Password = string.Empty;
                        if (base.IsDevice && _isEasyStartMode)
                        {
                            service.InputPassword = string.Empty;
                        }
                    }

                    // Only security and busy-file results count as failures; any other result is
                    // treated as a successful save.
                    var rt = service.RequestSaveData(CurrentCalendarItems);

                    if (rt == DeviceDataService.SaveFailReason.DeviceSecurityFault)
                    {
                        WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView, Res.CDB_ERR_UNAUTHORITY);
                        return false;
                    }
                    else if (rt == DeviceDataService.SaveFailReason.OccupiedProcessFault)
                    {
                        WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView, Res.CMN_AlertFileSaveState);
                        return false;
                    }

                    // Only PC mode adopts the new file as the current service, clears the changed
                    // flag and sets the lock to match whether a password was given.
                    if (!base.IsDevice)
                    {
                        IsDataChanged = false;
                        CurrentService = service;

                        if (isPasswordExist)
                        {
                            IsLocked = true;
                        }
                        else
                        {
                            IsLocked = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("[CalendarWorkSpaceViewModel][Save AS] RequestSaveData Failed.." + ex.ToString());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// "Open" offers four filters: all calendar formats, .ssc, the three NPS extensions and
        /// .dif. Any other window type offers only .ssc, which matches the single extension the
        /// save path accepts.
        /// </summary>
        private FilterSets FiltetSetAdd(string windowType)
        {
            FilterSets filtersets = new FilterSets();

            if (windowType == "Open")
            {
                filtersets.Items.Add(new FilterSet(CalleVex.Common.Resources.Res.SCH_Extension_ALL, "|*.ssc;*.nsf;*.ntf;*.naf;*.dif|", "", false, false));
                filtersets.Items.Add(new FilterSet(CalleVex.Common.Resources.Res.SCH_Extension_SSC, "|*.ssc|", "", false, false));
                filtersets.Items.Add(new FilterSet(CalleVex.Common.Resources.Res.SCH_Extension_NPS, "|*.nsf;*.ntf;*.naf|", "", false, false));
                filtersets.Items.Add(new FilterSet(CalleVex.Common.Resources.Res.SCH_Extension_DIF, "|*.dif|", "", false, false));
            }
            else
            {
                filtersets.Items.Add(new FilterSet(CalleVex.Common.Resources.Res.SCH_Extension_SSC, "|*.ssc|", "", true, true));
            }

            return filtersets;
        }

        /// <summary>
        /// Compares the configured culture name in upper case, so "ko-kr" counts as Asian and
        /// "en-US" does not. Only the five listed cultures return true.
        /// </summary>
        private bool IsAsianContry()
        {
            string language = RegistryManager.LanguageCulture;
            language = language.ToUpper();

            if (language == "KO-KR" || language == "JA-JP" || language == "ZH-CN" || language == "ZH-HK" || language == "ZH-TW")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Moves the calendar's date selection after the navigator changes the period; a null start
        /// does nothing. The Month case ignores `isNextDate`. The Week case needs a non-null end
        /// date whenever the start is set. Tabs other than Month and Week are left as they are.
        /// </summary>
        private void RefreshSelectedDayByNavigator(DateTime? selectedStartDate, DateTime? selectedEndDate, bool isNextDate)
        {
            if (selectedStartDate != null)
            {
                switch (SelectedTabType)
                {
                    case CalendarTab.Month:
                        {
                            // One minute before midnight of the view's end date gives the last
                            // moment of the day before it. Its year and month become the month to
                            // select in.
                            DateTime? monthEnd = ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthViewEndDate.Date.AddMinutes(-1);
                            // Keeps the selected day number but caps it at `monthEnd`'s day. If
                            // the end date is 1 March 2024, `monthEnd` is 29 February 23:59, so a
                            // selected 31st becomes 29 February.
                            int day = (selectedStartDate.Value.Day <= monthEnd.Value.Day) ? selectedStartDate.Value.Day : monthEnd.Value.Day;

                            ContentCalendalViewModel.View.ui_CalendarViewCtrl.DateSelectionStart = ContentCalendalViewModel.View.ui_CalendarViewCtrl.DateSelectionEnd = new DateTime(monthEnd.Value.Year, monthEnd.Value.Month, day);
                            break;
                        }
                    case CalendarTab.Week:
                        {
                            // Week view shifts both ends of the selection by exactly seven days,
                            // forward when `isNextDate` is true and backward otherwise.
                            selectedStartDate = selectedStartDate.Value.AddDays((isNextDate ? 7 : -7));
                            selectedEndDate = selectedEndDate.Value.AddDays((isNextDate ? 7 : -7));

                            ContentCalendalViewModel.View.ui_CalendarViewCtrl.DateSelectionStart = selectedStartDate;
                            ContentCalendalViewModel.View.ui_CalendarViewCtrl.DateSelectionEnd = selectedEndDate;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Opens the password-change popup with the current password. Release unlocks, reports it,
        /// clears the service's password and marks the change log. Apply asks for a new password
        /// and stores it only if the popup returns a non-empty value. In every case `IsDataChanged`
        /// is re-raised so bindings re-read it.
        /// </summary>
        public void SetLockRelease()
        {
            var rs = PasswordChangePopup.PasswordChangePopupWindow(CalendarWidget.MainView, Password);
            if (rs == PasswordChangePopup.PasswordChangeType.Release)
            {
                this.IsLocked = false;
                WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView, TypedMessagePanel.MessageType.Information, String.Format(Res.PHB_ReleasePassword, this.CurrentService.DisplayName), Res.PHB_ReleasePasswordTitle, MessageBoxOption.OK);
                CurrentService.InputPassword = null;
                CurrentCalendarItems.ChangeLog.IsChangedPassword = true;
            }
            else if (rs == PasswordChangePopup.PasswordChangeType.Apply)
            {
                string pw = PasswordApplyPopup.PasswordApplyPopupWindow(CalendarWidget.MainView, CurrentService.FileName);
                if (!string.IsNullOrEmpty(pw))
                {
                    Password = pw;
                    CurrentService.InputPassword = Password;
                    CurrentCalendarItems.ChangeLog.IsChangedPassword = true;
                }
            }

            OnPropertyChanged("IsDataChanged");
        }

        /// <summary>
        /// Deletes the selected items, or all items when `isAll` is true, through the view model of
        /// the active tab: the list for All, and the calendar for Month, Week and Day. Any other
        /// tab returns without raising `IsDataChanged`.
        /// </summary>
        public void DelteItems(bool isAll)
        {
            List<CalendarItem> temp = null;
            if (SelectedTabType == CalendarTab.All)
            {
                temp = ContentListViewModel.DeleteItems(isAll);
            }
            else if (SelectedTabType == CalendarTab.Month || SelectedTabType == CalendarTab.Week || SelectedTabType == CalendarTab.Day)
            {
                temp = ContentCalendalViewModel.DeleteItems(isAll);
            }
            else
            {
                return;
            }

            if (temp != null && temp.Count > 0)
            {
                foreach (var item in temp)
                {
                    // Removes each item that the sub-view-model returned from the shared item
                    // list. The change status is set and the list view refreshed only when at
                    // least one item was deleted.
                    CurrentCalendarItems.Items.Remove(item);
                }

                IsChangeStatus = true;
                ContentListViewModel.View.ui_calendarListView.Items.Refresh();
            }
           
            OnPropertyChanged("IsDataChanged");
        }

        /// <summary>
        /// Raises change notifications for the four count labels, and for their visibility flags
        /// plus the total, so bindings re-read them after the item set changes.
        /// </summary>
        public void RefreshCountFields()
        {
            OnPropertyChanged("IsAnniversaryCountLabelVisibility");
            OnPropertyChanged("IsAppointmentCountLabelVisibility");
            OnPropertyChanged("IsTaskCountLabelVisibility");
            OnPropertyChanged("IsDDayCountLabelVisibility");
            OnPropertyChanged("IsTotalCountLabelVisibility");

            OnPropertyChanged("AppointmentCountLabel");
            OnPropertyChanged("AnniversaryCountLabel");
            OnPropertyChanged("DDayCountLabel");
            OnPropertyChanged("TaskCountLabel");
        }
    }
}
