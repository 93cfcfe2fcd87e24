/*
 * Turns one ADO result row describing an Outlook appointment into typed fields, then into a
 * phone-side CalendarItem held in _Calendar. The constructor matches each non-empty column by name
 * and fills the fields. It then calls GetCAlendarItemPublic with no target object, so the
 * field-based branch builds the item. For recurring rows it reads the recurrence pattern through
 * the Outlook object model, falling back to a Redemption session shared by all instances, and
 * GetExceptionItem appends deleted and altered occurrences to the master's ExItems. Per-category
 * alarm types come from the static _dicAlarmProfile, which must be filled before construction to
 * take effect.
 */
namespace Kies.Plugin.SyncProviderLib
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using ADODB;
    using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
    using Redemption;
    using System.Globalization;

    using MO = Microsoft.Office.Interop.Outlook;
    using RC = Redemption;

    /// <summary>
    /// Class for pulling information about a meeting from Outlook into a property bag for our use.
    /// </summary>
    public class RedemptionScheduleParsing
    {
        /// <summary>
        /// Stores an appointments entries used to identify the item.
        /// </summary>
        public string             EntryID;

        /// <summary>
        /// Stores the body-text of an appointment.
        /// </summary>
        public string             Body                           = string.Empty;

        /// <summary>
        /// Stores the busy status of an appointment.
        /// </summary>
        public rdoBusyStatus      BusyStatus                     = rdoBusyStatus.olBusy;

        /// <summary>
        /// Stores the categories used on an appointment.
        /// </summary>
        public string             Categories                     = string.Empty;

        /// <summary>
        /// Stores a value indicating if the appointment is an all day event.
        /// </summary>
        public bool               AllDayEvent;

        /// <summary>
        /// Stores the duration of an appointment.
        /// </summary>
        public string             Duration                       = string.Empty;

        /// <summary>
        /// Stores the end-date of an appoinment
        /// </summary>
        public DateTime           End;

        /// <summary>
        /// Stores the importance level of an appointment.
        /// </summary>
        public rdoImportance      Importance                     = rdoImportance.olImportanceNormal;

        /// <summary>
        /// Stores a value indicating if the appointment is a recurring event.
        /// </summary>
        public bool               IsRecurring;

        /// <summary>
        /// Stores the last modification date/time of an appointment.
        /// </summary>
        public DateTime           LastModificationTime;

        /// <summary>
        /// Stores the recurrence-repeat expiration value.
        /// </summary>
        public DateTime           RecurrenceExpireDate;

        /// <summary>
        /// Stores the location of an appointment.
        /// </summary>
        public string             Location                       = string.Empty;

        /// <summary>
        /// Stores the minutes before start for reminders.
        /// </summary>
        public int                ReminderMinutesBeforeStart;

        /// <summary>
        /// Stores a value indicating if reminders are on or off.
        /// </summary>
        public bool               ReminderSet;

        /// <summary>
        /// Stores the sensivitiy of an appointment.
        /// </summary>
        public rdoSensitivity     Sensitivity;

        /// <summary>
        /// Stores the start-date of an appointment
        /// </summary>
        public DateTime           Start;

        /// <summary>
        /// Stores the name-text of an appointment
        /// </summary>
        public string             Subject                        = string.Empty;
        /// <summary>
        /// Set when the row has a non-empty value in the second MAPI-named column; the constructor
        /// then returns at once, so later columns, _Calendar and the recurrence data are left
        /// unfilled.
        /// </summary>
        public bool IsBirthdayOrAnniversary;
        /// <summary>
        /// Set when Body, after one trailing CRLF is trimmed, is 255 characters or longer; the
        /// constructor returns at that point with _Calendar unbuilt.
        /// </summary>
        public bool IsMemoExel255Char;

        /// <summary>
        /// Result of the constructor: schedule fields, the alarm and, for recurring rows, the
        /// recurrence data and the exception entries in ExItems.
        /// </summary>
        public CalendarItem _Calendar = new CalendarItem();

        /// <summary>
        /// Picks the alarm type for a category number string. A null profile map gives
        /// ALARM_HALF_HOUR. A category name missing from the map gives the value of the first entry
        /// the enumeration yields, or ALARM_HALF_HOUR if the map is empty. Otherwise it returns the
        /// mapped value.
        /// </summary>
        protected EnumProfileAlarmTimeType GetScheduleAlarmType(string sCategoryEnum)
        {
            // The lookup key is the upper-cased enum name after its first underscore, so the map's
            // keys must be in that upper-case form to match.
            string sCategory = ConvertCategoryEnum2String(sCategoryEnum);
            if (_dicAlarmProfile == null)
                return EnumProfileAlarmTimeType.ALARM_HALF_HOUR;

            if (!_dicAlarmProfile.ContainsKey(sCategory))
            {
                foreach (KeyValuePair<string, EnumProfileAlarmTimeType> x in _dicAlarmProfile)
                {
                    return x.Value;
                }
                return EnumProfileAlarmTimeType.ALARM_HALF_HOUR;
            }
            else
                return _dicAlarmProfile[sCategory];
        }

        /// <summary>
        /// Turns a numeric category string into the part of its ScheduleEnumType name after the
        /// first underscore, upper-cased. For example, a member named x_y yields Y. Non-numeric
        /// input gives an empty string. A name without an underscore comes back whole, because
        /// IndexOf returns -1 and -1 + 1 is 0. An integer with no named member also comes back
        /// whole, as its digits.
        /// </summary>
        private string ConvertCategoryEnum2String(string sCategoryEnum)
        {
            int nEnum = 0;
            if( ! int.TryParse(sCategoryEnum, out nEnum) )
                return string.Empty;

            ScheduleEnumType eEnum = (ScheduleEnumType)nEnum;
            string strEnum = eEnum.ToString().ToUpperInvariant();
            return strEnum.Substring(strEnum.IndexOf("_") + 1);
        }

    /// <summary>
    /// Initializes a new instance of the RedemptionScheduleParsing class.
    /// </summary>
    /// <param name="columns">An a result-row passed downfrom ADO.</param>
    public RedemptionScheduleParsing (Fields columns, string StoreId, bool SupportRecurrenceException, MO.MAPIFolder folder)
    {
      // Walks every column of the row once. Names are matched exactly and case-sensitively, so
      // EntryID, AllDayEvent and LastModificationTime must arrive in that mixed case and the rest
      // in upper case; unknown names are ignored.
      for (int count = 0; count < columns.Count; count++)
      {
        string fieldName = columns[count].Name as string;
        DataTypeEnum fieldType = columns[count].Type;
        object fieldValue = columns[count].Value;

                 // Columns whose text is empty are skipped, and their fields keep their defaults
                 // (Busy, Normal importance, empty strings, DateTime.MinValue).
                 if (!string.IsNullOrEmpty(fieldValue.ToString()))
        {
          string convValue = fieldValue.ToString();

            switch (fieldName)
            {
              case "EntryID":
                this.EntryID = convValue;
                break;

                            case "AllDayEvent":
                                var AllDayEventStr = convValue;
                if(string.IsNullOrEmpty(AllDayEventStr)) break;
                // Convert.ToBoolean accepts only True or False text, in any case; other text
                // throws out of the constructor.
                this.AllDayEvent = Convert.ToBoolean(AllDayEventStr);
                break;

              case "BODY":
                                // Strips one trailing CRLF: Lunch followed by CR LF (7 characters)
                                // becomes Lunch (5). The Length > 1 test keeps the two-character
                                // Substring in range.
                                if(convValue.Length > 1 && convValue.Substring(convValue.Length - 2,2).Equals("\r\n"))
                {
                  this.Body = convValue.Substring(0, convValue.Length - 2);
                }else 
                {
                  this.Body = convValue;
                }
                                // A body of 255 or more characters sets IsMemoExel255Char and ends
                                // the constructor, so the remaining columns are not read and
                                // _Calendar stays unbuilt.
                                if(this.Body.Length >= 255) {
                                    IsMemoExel255Char = true;
                                    return;
                                }
                break;

              case "BUSYSTATUS":
                // Unboxing cast: the column value must be boxed as the enum's underlying integer
                // type, or an InvalidCastException is thrown. IMPORTANCE and SENSITIVITY follow
                // the same rule.
                this.BusyStatus = (rdoBusyStatus)fieldValue;
                break;

              case "CATEGORIES":
                this.Categories = convValue;
                break;

                            case "END":
                                var endStr = convValue;
                if(string.IsNullOrEmpty(endStr)) break;
                // DateTime.Parse uses the current culture, so the text must match its format.
                // START, LastModificationTime and the recurrence end column are parsed the same
                // way.
                DateTime end = DateTime.Parse(endStr);

                this.End = end;
                break;

              case "DURATION":
                this.Duration = convValue;
                break;

              case "IMPORTANCE":
                this.Importance = (rdoImportance)fieldValue;
                break;

                            case "ISRECURRING":
                if(string.IsNullOrEmpty(convValue)) break;
                this.IsRecurring = Convert.ToBoolean(convValue);
                break;

                            case "LastModificationTime":
                                var LastModificationTimeStr = convValue;
                if(string.IsNullOrEmpty(LastModificationTimeStr)) break;
                this.LastModificationTime = DateTime.Parse(LastModificationTimeStr);
                break;

              case "LOCATION":
                this.Location = convValue;
                break;

              case "REMINDERMINUTESBEFORESTART":
                // Convert.ToInt32 throws on non-numeric text.
                this.ReminderMinutesBeforeStart = Convert.ToInt32(convValue);
                break;

                            case "REMINDERSET":
                if(string.IsNullOrEmpty(convValue)) break;
                this.ReminderSet = Convert.ToBoolean(convValue);
                break;

              case "SENSITIVITY":
                this.Sensitivity = (rdoSensitivity)fieldValue;
                break;

                            case "START":
                                var startStr = convValue;
                if(string.IsNullOrEmpty(startStr)) break;
                DateTime start = DateTime.Parse(startStr);

                                this.Start = start;
                break;

              case "SUBJECT":
                this.Subject = convValue;
                break;

              // The value of this MAPI-named column is parsed as a date into RecurrenceExpireDate.
              case "\"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/FFFFFFFF82360040\"":
                                var recurStr = convValue;
                if(string.IsNullOrEmpty(recurStr)) break;
                DateTime recur = DateTime.Parse(recurStr);
                this.RecurrenceExpireDate = recur;
                break;
                // Any non-empty value here sets IsBirthdayOrAnniversary and returns from the
                // constructor, so no CalendarItem is built.
                case "\"http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/85840102\"" :
                    IsBirthdayOrAnniversary = true;
                                return;
            }
          }
      }

      // A null target selects the branch that copies the parsed fields into _Calendar. This must
      // run before the recurrence step, which adds to the same item.
      GetCAlendarItemPublic(_Calendar, null);
      if(IsRecurring)
      {
            // Session setup in SetRecurrenceData runs outside its own try, so failures there land
            // in this catch and are ignored, keeping whatever was already written to _Calendar.
            try
            {
                this.SetRecurrenceDataOUTLOOK(StoreId, SupportRecurrenceException, folder);
            }
            catch (System.Exception ex)
            {
            	
            }
      }
    }

        /// <summary>
        /// Fetches the item through the folder's Outlook session using EntryID and the store id,
        /// then converts its recurrence pattern into _Calendar. When exceptions are supported and
        /// present, it marks _Calendar as the master, with UID set to EntryID, before listing the
        /// exceptions. Any exception thrown here hands the same work to the Redemption path in
        /// SetRecurrenceData.
        /// </summary>
        private void SetRecurrenceDataOUTLOOK(string StoreId, bool SupportRecurrenceException, MO.MAPIFolder folder)
        {
            MO.AppointmentItem Event = null;
            try
            {
                //Connect to the MAPI object referenced by the Outlook Object model object getting entryid and store id
                Event = ((MO._NameSpace)folder.Session).GetItemFromID(this.EntryID, StoreId) as MO.AppointmentItem;

                // The as cast gives null when the fetched item is not an appointment, and then
                // nothing is added.
                if (Event != null)
                {
                    MO.RecurrencePattern rp = Event.GetRecurrencePattern();
                    SyncHelper.ConvertRecurrenceOutlook2Phone(this.IsRecurring, (MO.RecurrencePattern)rp, this._Calendar);
                    if (rp != null)
                    {
                        if (SupportRecurrenceException && rp.Exceptions.Count > 0)
                        {
                            // This UID is copied to every exception entry, which ties each entry
                            // to the master.
                            _Calendar.UID = EntryID;
                            _Calendar.ExType = RecurrenceExcptionType.Master;
                            GetExceptionItem(_Calendar, rp.Exceptions);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                SetRecurrenceData(StoreId, SupportRecurrenceException, folder);
            }
        }

        /// <summary>
        /// Redemption session created on the first fallback and shared by all instances for the
        /// rest of the process. It is attached to the MAPI object of a new Outlook Application
        /// object's session.
        /// </summary>
        public static RDOSession _session = null;
        /// <summary>
        /// Category-name to alarm-type map read by GetScheduleAlarmType. Being public and static,
        /// it is filled from outside and applies to every instance.
        /// </summary>
        public static Dictionary<string, EnumProfileAlarmTimeType> _dicAlarmProfile;

        /// <summary>
        /// Redemption counterpart of SetRecurrenceDataOUTLOOK: it takes the same steps through RDO
        /// objects, and every failure inside its try is ignored.
        /// </summary>
        private void SetRecurrenceData(string StoreId, bool SupportRecurrenceException, MO.MAPIFolder folder)
        {
            // Lazy one-time setup. It sits outside the try, so failures here propagate to the
            // caller.
            if (_session == null)
            {
                _session = new RDOSession();
                MO.ApplicationClass Outlook = new MO.ApplicationClass();
                _session.MAPIOBJECT = ((MO._NameSpace)Outlook.Session).MAPIOBJECT;
            }
            RDOAppointmentItem Event = null;
            try
            {
                //Connect to the MAPI object referenced by the Outlook Object model object getting entryid and store id
                Event = _session.GetMessageFromID(EntryID, StoreId, null) as RDOAppointmentItem;

                if (Event != null)
                {
                    RDORecurrencePattern rp = Event.GetRecurrencePattern();
                    SyncHelper.ConvertRecurrenceOutlook2PhoneUsingRC(this.IsRecurring, rp, this._Calendar);
                    if (rp != null)
                    {
                        if (SupportRecurrenceException && rp.Exceptions.Count > 0)
                        {
                            _Calendar.UID = EntryID;
                            _Calendar.ExType = RecurrenceExcptionType.Master;
                            GetExceptionItem(_Calendar, rp.Exceptions);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Fills a CalendarItem from an Outlook AppointmentItem passed as TargetObject, or, for any
        /// other argument including null, from this instance's parsed fields. Both branches apply
        /// the same rules: an all-day end moves back one minute, the end is clamped to the start,
        /// DateType is Solar, and the alarm is either converted from the reminder or cleared to 0
        /// and None.
        /// </summary>
        private void GetCAlendarItemPublic(CalendarItem Calendar, object TargetObject)
        {
            MO.AppointmentItem Event;
            if (TargetObject is MO.AppointmentItem)
            {
                Event = (MO.AppointmentItem)TargetObject;

                Calendar.CalendarType = CalendarEnumType.Schedule;

                // Type holds the category index as a decimal string; GetScheduleAlarmType turns it
                // back into a category name for the alarm lookup.
                Calendar.Type = ((int)CategoryItem.GetCategoryIndex(Event.Categories)).ToString();


                if (Event.Subject != null)
                {
                    Calendar.Subject = Event.Subject;
                }

                DateTime Start = Event.Start;
                Calendar.StartTime = Event.Start;

                DateTime End = Event.End;
                Calendar.EndTime = Event.End;

                // All-day items end at midnight of the following day. Taking one minute off keeps
                // the end on the last day, so 00:00 to the next day's 00:00 becomes 00:00 to
                // 23:59.
                if (Event.AllDayEvent == true)
                {
                    Calendar.EndTime = Calendar.EndTime.AddMinutes(-1);
                }

                // Keeps the end from coming before the start: a start of 10:00 with an end of
                // 09:00 ends at 10:00.
                if (Calendar.StartTime > Calendar.EndTime)
                {
                    Calendar.EndTime = Calendar.StartTime;
                }

                Calendar.DateType = "Solar";

                String Body = null;
                // Any exception while reading Body is swallowed, and Detail is left unchanged.
                try
                {
                    Body = Event.Body;
                }
                catch (System.Exception ex)
                {
                }

                if (Body != null)
                {
                    Calendar.Detail = Body;
                }

                if (Event.Location != null)
                {
                    Calendar.Location = Event.Location;
                }

                if (Event.ReminderSet == true)
                {
                    EnumProfileAlarmTimeType scheduleAlarmType = GetScheduleAlarmType(Calendar.Type);
                    SyncHelper.ConvertOutlookAlarm2PhoneAlarm(Event.Start, Event.ReminderMinutesBeforeStart, Calendar, scheduleAlarmType);
                }
                else
                {
                    Calendar.AlarmMinutes = 0;
                    Calendar.AlarmType = "None";
                }

                Calendar.IsAllDay = Event.AllDayEvent;
                // Status, sensitivity and priority come from this instance's parsed fields, even
                // in this branch, rather than from Event.
                Calendar.Status = SyncHelper.ConvertStatusOutlook2Phone((MO.OlBusyStatus)this.BusyStatus);
                Calendar.Sensitivity = SyncHelper.ConvertSensitiveOutlook2Phone((MO.OlSensitivity)this.Sensitivity);
                Calendar.PriorityType = SyncHelper.ConvertImportanceOutlook2Phone((MO.OlImportance)this.Importance);
            }
            else
            {
                // Field-based branch, taken by the constructor through its null target.
                Calendar.CalendarType = CalendarEnumType.Schedule;

                Calendar.Type = ((int)CategoryItem.GetCategoryIndex(this.Categories)).ToString();

                Calendar.Subject = this.Subject;

                Calendar.StartTime = this.Start;

                Calendar.EndTime = this.End;

                if (this.AllDayEvent == true)
                {
                    Calendar.EndTime = Calendar.EndTime.AddMinutes(-1);
                }

                if (Calendar.StartTime > Calendar.EndTime)
                {
                    Calendar.EndTime = Calendar.StartTime;
                }

                Calendar.DateType = "Solar";

                String Body = null;
                try
                {
                    Body = this.Body;
                }
                catch (System.Exception ex)
                {
                }
                if (Body != null)
                {
                    Calendar.Detail = Body;
                }

                Calendar.Location = this.Location;

                // Reminder results are written to _Calendar rather than to the Calendar argument;
                // when called from the constructor, the two are the same object.
                if (ReminderSet == true)
                {
                    EnumProfileAlarmTimeType scheduleAlarmType = GetScheduleAlarmType(_Calendar.Type);
                    SyncHelper.ConvertOutlookAlarm2PhoneAlarm(this.Start, ReminderMinutesBeforeStart, _Calendar, scheduleAlarmType);
                }
                else
                {
                    _Calendar.AlarmMinutes = 0;
                    _Calendar.AlarmType = "None";
                }

                Calendar.IsAllDay = this.AllDayEvent;
                Calendar.Status = SyncHelper.ConvertStatusOutlook2Phone((MO.OlBusyStatus)this.BusyStatus);
                Calendar.Sensitivity = SyncHelper.ConvertSensitiveOutlook2Phone((MO.OlSensitivity)this.Sensitivity);
                Calendar.PriorityType = SyncHelper.ConvertImportanceOutlook2Phone((MO.OlImportance)this.Importance);
            }
        }

        /// <summary>
        /// Adds one CalendarItem per Redemption exception to schedule.ExItems, creating the list on
        /// first use. Deleted occurrences become DeletedItem entries with Type "0". Altered ones
        /// become AlteredItem entries built from the exception's own appointment, and an altered
        /// entry whose item is null is skipped. A failure outside the inner try blocks stops the
        /// loop, and entries already added are kept.
        /// </summary>
        private void GetExceptionItem(CalendarItem schedule, RDOExceptions exception)
        {
            try
            {
                foreach (RDOException rdoException in exception)
                {
                    CalendarItem exItem = new CalendarItem();
                    if (rdoException.Deleted == true)
                    {
                        exItem.ExType = RecurrenceExcptionType.DeletedItem;
                        exItem.CalendarType = CalendarEnumType.Schedule;
                        exItem.Type = "0";
                    }
                    else if (rdoException.Deleted == false)
                    {
                        exItem.ExType = RecurrenceExcptionType.AlteredItem;
                        RDOAppointmentItem Event = rdoException.Item as RDOAppointmentItem;
                        if (Event == null)
                            continue;

                        // Copies the remaining properties; the block below then sets subject,
                        // times, location and body directly from Event.
                        GetCAlendarItemPublic(exItem, Event);

                        try
                        {
                            // Each assignment runs in one try, so a throwing property stops the
                            // later assignments but keeps the earlier ones.
                            exItem.Subject = Event.Subject ?? string.Empty;
                            exItem.StartTime = Event.Start;
                            exItem.EndTime = Event.AllDayEvent ? Event.End.AddMinutes(-1) : Event.End;
                            if (exItem.StartTime > exItem.EndTime)
                            {
                                exItem.EndTime = exItem.StartTime;
                            }
                            exItem.IsAllDay = Event.AllDayEvent;
                            exItem.Location = Event.Location ?? string.Empty;
                            exItem.Detail = Event.Body ?? string.Empty;
                        }
                        catch (System.Exception ex)
                        {
                        }

                        // Builds originalDate from the altered item's day and seconds with the
                        // original occurrence's hour and minute; when hour and minute already
                        // match, it is simply the item's start. Example: an occurrence at 09:00
                        // moved to the next day at 11:00 gives that next day at 09:00.
                        try
                        {
                            DateTime eventStart = Event.Start;

                            DateTime originalDate;
                            if (rdoException.OriginalDate.Hour == eventStart.Hour && rdoException.OriginalDate.Minute == eventStart.Minute)
                            {
                                originalDate = new DateTime(eventStart.Year, eventStart.Month, eventStart.Day, eventStart.Hour, eventStart.Minute, eventStart.Second);
                            }
                            else
                            {
                                originalDate = new DateTime(eventStart.Year, eventStart.Month, eventStart.Day, rdoException.OriginalDate.Hour, rdoException.OriginalDate.Minute, eventStart.Second);
                            }

                            // When no exception in the collection has exactly that original date,
                            // an extra DeletedItem at originalDate is appended before the altered
                            // entry.
                            bool bAppendItem = true;
                            foreach (RDOException eachException in exception)
                            {
                                if (eachException.OriginalDate == originalDate)
                                {
                                    bAppendItem = false;
                                    break;
                                }
                            }

                            if (bAppendItem == true)
                            {
                                CalendarItem tempItem = new CalendarItem();
                                tempItem.ExType = RecurrenceExcptionType.DeletedItem;
                                tempItem.CalendarType = CalendarEnumType.Schedule;
                                tempItem.Type = "0";
                                tempItem.ExDate = originalDate;
                                tempItem.UID = schedule.UID;
                                if (schedule.ExItems == null)
                                {
                                    schedule.ExItems = new List<CalendarItem>();
                                }

                                schedule.ExItems.Add(tempItem);
                            }
                        }
                        catch (System.Exception ex)
                        {
                        }
                    }

                    // For an all-day master, ExDate is OriginalDate as it stands. Otherwise it is
                    // OriginalDate's day with the master's time of day, so a master start of
                    // 14:30:00 gives that day at 14:30:00.
                    if (schedule.IsAllDay == true)
                    {
                        exItem.ExDate = rdoException.OriginalDate;
                    }
                    else
                    {
                        exItem.ExDate = new DateTime(rdoException.OriginalDate.Year, rdoException.OriginalDate.Month, rdoException.OriginalDate.Day, schedule.StartTime.Hour, schedule.StartTime.Minute, schedule.StartTime.Second);
                    }

                    exItem.UID = schedule.UID;
                    if (schedule.ExItems == null)
                    {
                        schedule.ExItems = new List<CalendarItem>();
                    }

                    schedule.ExItems.Add(exItem);
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Outlook object model version of the method above, with the same entry and ExDate rules.
        /// Altered occurrences are filled only by GetCAlendarItemPublic from the exception's
        /// AppointmentItem, with no separate copy step.
        /// </summary>
        private void GetExceptionItem(CalendarItem schedule, MO.Exceptions exception)
        {
            try
            {
                foreach (MO.Exception rdoException in exception)
                {
                    CalendarItem exItem = new CalendarItem();
                    if (rdoException.Deleted == true)
                    {
                        exItem.ExType = RecurrenceExcptionType.DeletedItem;
                        exItem.CalendarType = CalendarEnumType.Schedule;
                        exItem.Type = "0";
                    }
                    else if (rdoException.Deleted == false)
                    {
                        exItem.ExType = RecurrenceExcptionType.AlteredItem;
                        MO.AppointmentItem Event = rdoException.AppointmentItem;


                        GetCAlendarItemPublic(exItem, Event);

                        try
                        {
                            DateTime Start = Event.Start;

                            DateTime originalDate;
                            if (rdoException.OriginalDate.Hour == Start.Hour && rdoException.OriginalDate.Minute == Start.Minute)
                            {
                                originalDate = new DateTime(Start.Year, Start.Month, Start.Day, Start.Hour, Start.Minute, Start.Second);
                            }
                            else
                            {
                                originalDate = new DateTime(Start.Year, Start.Month, Start.Day, rdoException.OriginalDate.Hour, rdoException.OriginalDate.Minute, Start.Second);
                            }

                            bool bAppendItem = true;
                            foreach (MO.Exception eachException in exception)
                            {
                                if (eachException.OriginalDate == originalDate)
                                {
                                    bAppendItem = false;
                                    break;
                                }
                            }

                            if (bAppendItem == true)
                            {
                                CalendarItem tempItem = new CalendarItem();
                                tempItem.ExType = RecurrenceExcptionType.DeletedItem;
                                tempItem.CalendarType = CalendarEnumType.Schedule;
                                tempItem.Type = "0";
                                tempItem.ExDate = originalDate;
                                tempItem.UID = schedule.UID;
                                if (schedule.ExItems == null)
                                {
                                    schedule.ExItems = new List<CalendarItem>();
                                }

                                schedule.ExItems.Add(tempItem);
                            }
                        }
                        catch (System.Exception ex)
                        {
                        }
                    }

                    if (schedule.IsAllDay == true)
                    {
                        exItem.ExDate = rdoException.OriginalDate;
                    }
                    else
                    {
                        exItem.ExDate = new DateTime(rdoException.OriginalDate.Year, rdoException.OriginalDate.Month, rdoException.OriginalDate.Day, schedule.StartTime.Hour, schedule.StartTime.Minute, schedule.StartTime.Second);
                    }

                    exItem.UID = schedule.UID;
                    if (schedule.ExItems == null)
                    {
                        schedule.ExItems = new List<CalendarItem>();
                    }

                    schedule.ExItems.Add(exItem);
                }
            }
            catch (System.Exception ex)
            {
            }
        }

    }
}
