/*
 * Static methods each take one backup record and copy its fields onto a CalleVex item: a new
 * PhonebookItem for a contact, a caller's PhoneBookGroupItem plus member links for a group, and a
 * new CalendarItem for an event or to-do. Enum values go through the TelTypes and ImTypes tables
 * or small switch helpers, and unknown values fall to None or an empty string instead of failing.
 * Date text goes through SBUToDateTime. Calendar repetition goes through SBUToRecurrence, which
 * the calendar conversion calls only when a first rule exists. The two read-only tables are the
 * only state shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using CalleVex.Common.Data;
using Kies.Common.MDG;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    /// <summary>
    /// Reads backup-file (SBU) records into the CalleVex data items that the backup, restore and
    /// transfer dialogs list. The records are those of Kies.Common.MDG; each field goes where the
    /// Kies line's converter (Kies.Common.MDG.SBUItemConverter, which also gives a backed-up file's
    /// kind) puts it, onto the CalleVex item's own members. It stands in the restore dialog's own
    /// namespace, so that dialog's calls reach it before the Kies line's converter; the transfer
    /// dialog names it by an alias.
    /// </summary>
    public class SBUItemConverter
    {
        /// <summary>
        /// Each backup phone type maps to the item's phone type. A type missing from this table
        /// becomes TEL_TYPE.None at the lookup below.
        /// </summary>
        private static readonly Dictionary<CONTACTITEM_TELTYPE, TelNumbers.TEL_TYPE> TelTypes = new Dictionary<CONTACTITEM_TELTYPE, TelNumbers.TEL_TYPE>
        {
            { CONTACTITEM_TELTYPE.TELTYPE_BUSINESS, TelNumbers.TEL_TYPE.LandlineBusiness },
            { CONTACTITEM_TELTYPE.TELTYPE_HOME, TelNumbers.TEL_TYPE.LandlinePrivate },
            { CONTACTITEM_TELTYPE.TELTYPE_DEFAULT, TelNumbers.TEL_TYPE.Landline },
            { CONTACTITEM_TELTYPE.TELTYPE_DEFAULTFAX, TelNumbers.TEL_TYPE.Fax },
            { CONTACTITEM_TELTYPE.TELTYPE_BUSINESSFAX, TelNumbers.TEL_TYPE.FaxBusiness },
            { CONTACTITEM_TELTYPE.TELTYPE_HOMEFAX, TelNumbers.TEL_TYPE.FaxPrivate },
            { CONTACTITEM_TELTYPE.TELTYPE_DEFAULTMOBILE, TelNumbers.TEL_TYPE.Mobile },
            { CONTACTITEM_TELTYPE.TELTYPE_HOMEMOBILE, TelNumbers.TEL_TYPE.MobilePrivate },
            { CONTACTITEM_TELTYPE.TELTYPE_BUSINESSMOBILE, TelNumbers.TEL_TYPE.MobileBusiness },
            { CONTACTITEM_TELTYPE.TELTYPE_PAGER, TelNumbers.TEL_TYPE.Pager },
            { CONTACTITEM_TELTYPE.TELTYPE_RADIO, TelNumbers.TEL_TYPE.RadioTel },
            { CONTACTITEM_TELTYPE.TELTYPE_CARPHONE, TelNumbers.TEL_TYPE.CarPhone },
            { CONTACTITEM_TELTYPE.TELTYPE_ASSISTANT, TelNumbers.TEL_TYPE.Assistant },
            { CONTACTITEM_TELTYPE.TELTYPE_VIDEO, TelNumbers.TEL_TYPE.Video },
            { CONTACTITEM_TELTYPE.TELTYPE_BUSINESSVIDEO, TelNumbers.TEL_TYPE.VideoBusiness },
            { CONTACTITEM_TELTYPE.TELTYPE_HOMEVIDEO, TelNumbers.TEL_TYPE.VideoPrivate },
            { CONTACTITEM_TELTYPE.TELTYPE_INTERNET, TelNumbers.TEL_TYPE.InternetPhone },
            { CONTACTITEM_TELTYPE.TELTYPE_BUSINESSINTERNET, TelNumbers.TEL_TYPE.InternetPhoneBusiness },
            { CONTACTITEM_TELTYPE.TELTYPE_HOMEINTERNET, TelNumbers.TEL_TYPE.InternetPhonePrivate },
            { CONTACTITEM_TELTYPE.TELTYPE_PUSHTOTALK, TelNumbers.TEL_TYPE.PushToTalk },
            { CONTACTITEM_TELTYPE.TELTYPE_SIP, TelNumbers.TEL_TYPE.VOIP },
            { CONTACTITEM_TELTYPE.TELTYPE_COMPANY, TelNumbers.TEL_TYPE.CompanyMain },
            { CONTACTITEM_TELTYPE.TELTYPE_ETC, TelNumbers.TEL_TYPE.Etc },
            { CONTACTITEM_TELTYPE.TELTYPE_DTMF, TelNumbers.TEL_TYPE.DTMF },
            { CONTACTITEM_TELTYPE.TELTYPE_BBS, TelNumbers.TEL_TYPE.BBS },
            { CONTACTITEM_TELTYPE.TELTYPE_MODEM, TelNumbers.TEL_TYPE.Modem },
            { CONTACTITEM_TELTYPE.TELTYPE_VOICEMESSAGE, TelNumbers.TEL_TYPE.VoiceMessage },
            { CONTACTITEM_TELTYPE.TELTYPE_CUSTOM, TelNumbers.TEL_TYPE.Custom },
        };

        /// <summary>
        /// Maps messenger services. DEFAULT maps to Other, and any service not listed becomes None
        /// at the lookup below.
        /// </summary>
        private static readonly Dictionary<CONTACTITEM_IMTYPE, NormalData.TYPE> ImTypes = new Dictionary<CONTACTITEM_IMTYPE, NormalData.TYPE>
        {
            { CONTACTITEM_IMTYPE.IMTYPE_AIM, NormalData.TYPE.AIM },
            { CONTACTITEM_IMTYPE.IMTYPE_MSN, NormalData.TYPE.WindowsLive },
            { CONTACTITEM_IMTYPE.IMTYPE_YAHOO, NormalData.TYPE.Yahoo },
            { CONTACTITEM_IMTYPE.IMTYPE_SKYPE, NormalData.TYPE.Skype },
            { CONTACTITEM_IMTYPE.IMTYPE_QQ, NormalData.TYPE.QQ },
            { CONTACTITEM_IMTYPE.IMTYPE_GTalk, NormalData.TYPE.GoogleTalk },
            { CONTACTITEM_IMTYPE.IMTYPE_ICQ, NormalData.TYPE.ICQ },
            { CONTACTITEM_IMTYPE.IMTYPE_JABBER, NormalData.TYPE.Jabber },
            { CONTACTITEM_IMTYPE.IMTYPE_CUSTOM, NormalData.TYPE.Custom },
            { CONTACTITEM_IMTYPE.IMTYPE_DEFAULT, NormalData.TYPE.Other },
        };

        /// <summary>
        /// Writes into the TelNum, Email, Url, Messenger and Address arrays that a new
        /// PhonebookItem already holds, so the lengths of those arrays cap how many entries are
        /// kept.
        /// </summary>
        public static PhonebookItem SBUToPhonebookItem(SBUContact contact)
        {
            PhonebookItem item = new PhonebookItem();

            item.RecordID = contact.m_index;
            item.TitleName = contact.m_field.prefix;
            item.FirstName = contact.m_field.givenName;
            item.MiddleName = contact.m_field.additional;
            item.LastName = contact.m_field.familyName;
            item.SuffixName = contact.m_field.suffix;
            item.DisplayName = contact.m_field.fmtName;
            item.NickName = contact.m_field.nickName;
            item.ReadingFirstName = contact.m_field.xReadingFirstName;
            item.ReadingLastName = contact.m_field.xReadingLastName;

            // Each list fills the item's slots in order; entries beyond the slots are dropped.
            for (int i = 0; i < contact.m_telephoneList.Count && i < item.TelNum.Length; i++)
            {
                Telephone tel = contact.m_telephoneList[i];
                TelNumbers.TEL_TYPE type;
                item.TelNum[i].TelNum = tel.number;
                // Example: TELTYPE_HOMEMOBILE becomes MobilePrivate, while a type not in the table
                // gives None.
                item.TelNum[i].TelType = TelTypes.TryGetValue(tel.eType, out type) ? type : TelNumbers.TEL_TYPE.None;
                // The speed dial is found by the exact text of the number, so the same number
                // written differently gets -1.
                item.TelNum[i].TelShortCut = SBUToShortCut(contact.m_shortCutList, tel.number);
            }
            for (int i = 0; i < contact.m_emailList.Count && i < item.Email.Length; i++)
            {
                item.Email[i].Value = contact.m_emailList[i].addr;
                // Only the home, business and default kinds are recognized. Any other e-mail kind
                // becomes None.
                item.Email[i].Type = ToNormalType(contact.m_emailList[i].eType == CONTACTITEM_EMAILTYPE.EMAILTYPE_HOME,
                    contact.m_emailList[i].eType == CONTACTITEM_EMAILTYPE.EMAILTYPE_BUSINESSE,
                    contact.m_emailList[i].eType == CONTACTITEM_EMAILTYPE.EMAILTYPE_DEFAULT);
            }
            for (int i = 0; i < contact.m_urlList.Count && i < item.Url.Length; i++)
            {
                item.Url[i].Value = contact.m_urlList[i].addr;
                item.Url[i].Type = ToNormalType(contact.m_urlList[i].eType == CONTACTITEM_URLTYPE.URLTYPE_HOME,
                    contact.m_urlList[i].eType == CONTACTITEM_URLTYPE.URLTYPE_BUSINESS,
                    contact.m_urlList[i].eType == CONTACTITEM_URLTYPE.URLTYPE_DEFAULT);
            }
            for (int i = 0; i < contact.m_imList.Count && i < item.Messenger.Length; i++)
            {
                NormalData.TYPE type;
                item.Messenger[i].Value = contact.m_imList[i].addr;
                item.Messenger[i].Type = ImTypes.TryGetValue(contact.m_imList[i].eType, out type) ? type : NormalData.TYPE.None;
            }
            for (int i = 0; i < contact.m_addressList.Count && i < item.Address.Length; i++)
            {
                Address address = contact.m_addressList[i];
                item.Address[i].Type = ToNormalType(address.eType == CONTACTITEM_ADDRTYPE.ADDRTYPE_HOME,
                    address.eType == CONTACTITEM_ADDRTYPE.ADDRTYPE_BUSINESS, address.eType == CONTACTITEM_ADDRTYPE.ADDRTYPE_DEFAULT);
                // The domestic text is matched without regard to case. Null or unknown text gives
                // None.
                item.Address[i].DomesticType = ToDomesticType(address.xDomestic);
                item.Address[i].AddrCountry = address.country;
                item.Address[i].AddrExt = address.extended;
                item.Address[i].AddrLocality = address.locality;
                item.Address[i].AddrPobox = address.postOffice;
                item.Address[i].AddrPostalCode = address.postalCode;
                item.Address[i].AddrRegion = address.region;
                item.Address[i].AddrStreet = address.street;
            }

            item.CompanyName = contact.m_org.name;
            item.Department = contact.m_org.unit;
            item.OfficeLocation = contact.m_org.pos;
            item.JobTitle = contact.m_field.title;
            item.AssistantName = contact.m_field.assistantName;
            item.AsisstantNumber = contact.m_field.assistantTel;
            item.Manager = contact.m_field.xManager;

            // An undefined birthday leaves both birthday fields at their defaults. Otherwise the
            // date type's raw number is stored.
            if (contact.m_birthday.eDateType != CONTACTITEM_DATETYPE.DATETYP_UNDEF)
            {
                item.BirthdayType = (int)contact.m_birthday.eDateType;
                item.Birthday = SBUToDateTime(contact.m_birthday.strDay);
            }
            // The item holds one anniversary: the first.
            if (contact.m_anniversaryList.Count > 0)
            {
                // The anniversary's date type is also stored as its raw number.
                item.AnniversaryType = (int)contact.m_anniversaryList[0].eDateType;
                item.Anniversary = SBUToDateTime(contact.m_anniversaryList[0].strDay);
            }

            item.BloodType = contact.m_field.xBlood;
            item.Hobby = contact.m_field.xHobby;
            item.Memo = contact.m_field.note;
            // Any non-zero value counts as on.
            item.VoiceRecognition = contact.m_field.xSpeechRecognition != 0;
            item.TwophoneMode = contact.m_field.xMode;

            // An icon photo is its icon number; image bytes travel as Base64 in PhotoDecode.
            if (contact.m_photo.eType == CONTACTITEM_PHOTOTYPE.PHOTOTYPE_UNDEF)
            {
                // NONE leaves both Photo and PhotoDecode unset.
                item.Photo_Type = "NONE";
            }
            else if (contact.m_photo.eType == CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ICON)
            {
                item.Photo_Type = "IMAGE_ICON";
                item.Photo = contact.m_field.iconIndex.ToString();
            }
            else
            {
                item.Photo_Type = "IMAGE_PHOTO";
                // A photo with no data keeps the IMAGE_PHOTO label but gets no PhotoDecode.
                if (contact.m_photo.data != null)
                {
                    item.PhotoDecode = Convert.ToBase64String(contact.m_photo.data);
                }
            }

            item.GovermentID = contact.m_field.xGovID;
            item.CustomerID = contact.m_field.xCustomerID;
            item.Account = contact.m_field.xAccount;
            item.Spouse = contact.m_field.spouse;
            item.Children = contact.m_field.children;

            return item;
        }

        /// <summary>
        /// Fills the caller's item and appends to the caller's match list instead of returning new
        /// objects, so both must be non-null. The group name must be non-null too, because it is
        /// upper-cased below.
        /// </summary>
        public static void SBUToPhonebookGroupItem(SBUContGroup group, ref PhoneBookGroupItem item, ref GroupMatchItems match)
        {
            item.RecordID = group.m_index;
            item.GroupName = group.m_field.name;
            item.DisplayGroupName = group.m_field.name;
            item.TwoPhoneMode = group.m_field.mode;

            // Unlike contacts, an undefined photo here sets no PhotoType at all, and no image
            // bytes are copied for a photo.
            if (group.m_photo.eType == CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ICON)
            {
                item.PhotoType = "IMAGE_ICON";
                item.Photo = group.m_field.iconIndex.ToString();
            }
            else if (group.m_photo.eType != CONTACTITEM_PHOTOTYPE.PHOTOTYPE_UNDEF)
            {
                item.PhotoType = "IMAGE_PHOTO";
            }

            // The group named DEFAULT, in any case, carries the DEFAULT attribute.
            string strName = item.GroupName.ToUpper(CultureInfo.InvariantCulture);
            if (strName.Equals("DEFAULT"))
            {
                item.Attribute = strName;
            }

            // One match a member: record IDs count from 1 within the group.
            for (int i = 0; i < group.m_contactIndexesList.Count; ++i)
            {
                GroupMacthItem data = new GroupMacthItem();
                // Example: members [15, 42] of group 3 give the matches (1, 15, 3) and (2, 42, 3).
                data.RecordID = i + 1;
                data.PB_ID = group.m_contactIndexesList[i];
                data.GROUP_ID = group.m_index;
                match.Add(data);
            }
        }

        public static CalendarItem SBUToCalendarItem(SBUCalendar cal)
        {
            CalendarItem item = new CalendarItem();
            item.RecordID = cal.m_index;
            item.CalendarType = cal.m_field.eType == CALENDARITEM_TYPE.CALTYPE_TODO
                ? CalendarEnumType.CALENDARTYPE_TODO : CalendarEnumType.CALENDARTYPE_SCHEDULE;

            // Type is the number of the schedule category; no category is an appointment, and an
            // unknown one leaves Type empty.
            ScheduleEnumType category;
            if (string.IsNullOrEmpty(cal.m_field.categories))
            {
                item.Type = ((int)ScheduleEnumType.SCHTYPE_APPOINTMENT).ToString();
            }
            else if (Enum.TryParse("SCHTYPE_" + cal.m_field.categories.ToUpper(CultureInfo.InvariantCulture), out category))
            {
                // The category is upper-cased and prefixed, so "abc" is tried as SCHTYPE_ABC. The
                // number of the matched enum value is stored as text, not its name.
                item.Type = ((int)category).ToString();
            }

            item.Subject = cal.m_field.summary;
            item.Detail = cal.m_field.description;
            item.Location = cal.m_field.location;
            // An empty start or end leaves the item's time unset, instead of taking the current
            // time that SBUToDateTime gives for short text.
            if (cal.m_field.startDT.Length > 0)
            {
                item.StartTime = SBUToDateTime(cal.m_field.startDT);
            }
            if (cal.m_field.endDT.Length > 0)
            {
                item.EndTime = SBUToDateTime(cal.m_field.endDT);
            }

            // With no alarm, every alarm field keeps its default.
            if (cal.m_alarm.Xtype != CALENDARITEM_ALARMTYPE.ALARMTYPE_NONE)
            {
                item.AlarmType = ToAlarmType(cal.m_alarm.Xtype);
                item.AlarmMinutes = cal.m_alarm.Xvalue;
                item.AlarmBeforeTargetValue = cal.m_alarm.Xbeforetargetvalue;
                // Each alarm date is parsed only when present, for the same reason as the start
                // and end times.
                if (cal.m_alarm.runtime.Length > 0)
                {
                    item.AlarmTargetDate = SBUToDateTime(cal.m_alarm.runtime);
                }
                if (cal.m_alarm.Xbeforetargettime.Length > 0)
                {
                    item.AlarmBeforeTargetTime = SBUToDateTime(cal.m_alarm.Xbeforetargettime);
                }
            }

            // Only the first rule slot decides whether the item repeats at all. A second rule on
            // its own is ignored.
            if (cal.m_recurrence.eType[0] != CALENDARITEM_RECUR_TYPE.RECUR_NONE)
            {
                SBUToRecurrence(cal, item);
            }

            // An unlisted priority gives an empty string.
            item.Priority = cal.m_field.ePriority == CALENDARITEM_PRIORITY.PRIORITY_HIGH ? "High"
                : cal.m_field.ePriority == CALENDARITEM_PRIORITY.PRIORITY_MID ? "Normal"
                : cal.m_field.ePriority == CALENDARITEM_PRIORITY.PRIORITY_LOW ? "Low" : "";
            item.IsAllDay = cal.m_field.bIsAllDay;
            item.IsHoliday = cal.m_field.xIsHoliday;
            item.Sensitivity = cal.m_field.xSensitivity;
            item.Status = ToStatus(cal.m_field.eStatus);
            item.DateType = cal.m_field.xDateType;
            item.CategoryNames = cal.m_field.xCategory;
            item.IconType = cal.m_field.xIconType;

            return item;
        }

        /// <summary>
        /// With one rule: its number as the type (yearly by month reads as yearly by day), its
        /// interval and count. A second, monthly-by-position rule makes a yearly-by-month rule
        /// every year on that position. Flag holds the week days (1 for every single day) and the
        /// week of the month as 128 &lt;&lt; (n - 1). Expire type: "0" until a date, "1" after a
        /// count, "2" never.
        /// </summary>
        private static void SBUToRecurrence(SBUCalendar cal, CalendarItem item)
        {
            Recurrence recur = cal.m_recurrence;
            int rule;
            string until;
            // One rule: slot 0 and the first until date supply everything.
            if (recur.eType[1] == CALENDARITEM_RECUR_TYPE.RECUR_NONE)
            {
                rule = 0;
                until = recur.strfirstUntileDate;
                CALENDARITEM_RECUR_TYPE type = recur.eType[0] == CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_BYMONTH
                    ? CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_BYDAY : recur.eType[0];
                // RECUR_YEARLY_EXT is not given a number and leaves RecurrenceType empty.
                item.RecurrenceType = type == CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_EXT ? "" : ((int)type).ToString();
                item.RecurrenceEvery = recur.interval[0];
                // Example: a daily rule with interval 2 keeps theDayOfWeeks[0] as its flag. Only
                // an interval of 1 forces the flag to 1.
                item.RecurrenceFlag = recur.eType[0] == CALENDARITEM_RECUR_TYPE.RECUR_DAILY && recur.interval[0] == 1
                    ? 1 : recur.theDayOfWeeks[0];
            }
            else if (recur.eType[1] == CALENDARITEM_RECUR_TYPE.RECUR_MONTHLY_BYPOS)
            {
                // The position and until date come from the second slot, and the interval is
                // forced to 1.
                rule = 1;
                until = recur.strSecondUntileDate;
                item.RecurrenceType = ((int)CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_BYMONTH).ToString();
                item.RecurrenceEvery = 1;
                item.RecurrenceFlag = recur.theDayOfWeeks[1];
            }
            else
            {
                // Any other second rule leaves type, interval, flag and expiry unset. Only the
                // start date below is filled.
                rule = -1;
                until = "";
            }

            if (rule >= 0)
            {
                // The expiry count always comes from slot 0, even when the second rule is the one
                // used.
                item.RecurrenceExpireValue = recur.duration[0];
                // Example: a duration of 0 gives "2", 5 gives "1" with value 5, and -1 leaves the
                // type empty.
                item.RecurrenceExpireType = recur.duration[0] == 0 ? "2" : recur.duration[0] > 0 ? "1" : "";
                if (item.RecurrenceFlag > 0 && recur.value[rule] >= 1 && recur.value[rule] <= 5)
                {
                    // Example: flag 4 with week value 2 becomes 4 | (128 << 1) = 260. A zero flag,
                    // or a week outside 1 to 5, adds nothing.
                    item.RecurrenceFlag |= 128 << (recur.value[rule] - 1);
                }
                if (until.Length > 0)
                {
                    // An until date overrides the count-based type with "0", but
                    // RecurrenceExpireValue still keeps the count.
                    item.RecurrenceExpireDate = SBUToDateTime(until);
                    item.RecurrenceExpireType = "0";
                }
            }

            if (cal.m_field.startDT.Length > 0)
            {
                item.RecurrenceStartDate = SBUToDateTime(cal.m_field.startDT);
            }
            if (item.RecurrenceType == "5")
            {
                // This copies whatever RecurrenceStartDate holds, which is its default value when
                // startDT is empty.
                item.RecurrenceEveryDate = item.RecurrenceStartDate;
            }
        }

        private static string ToAlarmType(CALENDARITEM_ALARMTYPE eType)
        {
            switch (eType)
            {
                case CALENDARITEM_ALARMTYPE.ALARMTYPE_MINUTE: return "Minute";
                case CALENDARITEM_ALARMTYPE.ALARMTYPE_HOUR: return "Hour";
                case CALENDARITEM_ALARMTYPE.ALARMTYPE_DAY: return "Day";
                case CALENDARITEM_ALARMTYPE.ALARMTYPE_WEEK: return "Week";
                case CALENDARITEM_ALARMTYPE.ALARMTYPE_TARGET: return "Target";
                case CALENDARITEM_ALARMTYPE.ALARMTYPE_BEFORETARGET: return "BeforeTarget";
            }
            // An alarm kind that is not listed gives an empty string.
            return "";
        }

        private static string ToStatus(CALENDARITEM_STATUS eStatus)
        {
            switch (eStatus)
            {
                case CALENDARITEM_STATUS.STATUS_BUSY: return "Busy";
                case CALENDARITEM_STATUS.STATUS_OUTOFOFFICE: return "OutofOffice";
                case CALENDARITEM_STATUS.STATUS_TENTATIVE: return "Tentative";
                case CALENDARITEM_STATUS.STATUS_FREE: return "Free";
                // Needs-action reads as "Undone" and completed as "Done". Unlisted states give an
                // empty string.
                case CALENDARITEM_STATUS.STATUS_NEEDS_ACTIONS: return "Undone";
                case CALENDARITEM_STATUS.STATUS_COMPLETED: return "Done";
                case CALENDARITEM_STATUS.STATUS_ACCEPTED: return "Accepted";
                case CALENDARITEM_STATUS.STATUS_SENT: return "Sent";
                case CALENDARITEM_STATUS.STATUS_CONFIRMED: return "Confirmed";
                case CALENDARITEM_STATUS.STATUS_DECLINED: return "Declined";
                case CALENDARITEM_STATUS.STATUS_DELEGATED: return "Delegated";
            }
            return "";
        }

        private static NormalData.TYPE ToNormalType(bool home, bool business, bool other)
        {
            // Home wins over business, and business wins over other. When all three are false, the
            // result is None.
            return home ? NormalData.TYPE.Home : business ? NormalData.TYPE.Work : other ? NormalData.TYPE.Other : NormalData.TYPE.None;
        }

        private static Addresses.DOMESTIC_TYPE ToDomesticType(string domestic)
        {
            // Null is treated as empty text, which matches no case.
            switch ((domestic ?? "").ToUpper(CultureInfo.InvariantCulture))
            {
                case "DOMESTIC": return Addresses.DOMESTIC_TYPE.Domestic;
                case "INTERNATIONAL": return Addresses.DOMESTIC_TYPE.International;
                case "OTHER": return Addresses.DOMESTIC_TYPE.Other;
            }
            return Addresses.DOMESTIC_TYPE.None;
        }

        /// <summary>
        /// The speed-dial number of the first shortcut whose number is the same; -1 for none.
        /// </summary>
        private static int SBUToShortCut(List<ShortCut> shortCutList, string telNum)
        {
            // An empty number never matches, not even a shortcut whose number is also empty.
            if (string.IsNullOrEmpty(telNum))
            {
                return -1;
            }
            foreach (ShortCut shortCut in shortCutList)
            {
                // The comparison is ordinal and case-sensitive. A shortcut with a null number
                // never matches.
                if (telNum.Equals(shortCut.strTelNum))
                {
                    return shortCut.shortCut;
                }
            }
            return -1;
        }

        /// <summary>
        /// yyyyMMdd[THHmmss[Z]] as local time; a short or broken value gives the current time.
        /// </summary>
        private static DateTime SBUToDateTime(string strDay)
        {
            // strDay must be non-null. Over 14 characters, the first 15 are read as date, T and
            // time, and anything after them, such as a trailing Z, is ignored, so the value is
            // taken as local time. From 8 to 14 characters, only the first 8 are read, so any time
            // part is dropped and the result is midnight.
            string format = strDay.Length > 14 ? "yyyyMMdd'T'HHmmss" : "yyyyMMdd";
            DateTime value;
            // Text shorter than 8 characters skips parsing, which also keeps Substring from
            // running past the end.
            if (strDay.Length >= 8 && DateTime.TryParseExact(strDay.Substring(0, strDay.Length > 14 ? 15 : 8), format,
                CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out value))
            {
                return DateTime.SpecifyKind(value, DateTimeKind.Local);
            }
            return DateTime.Now;
        }
    }
}
