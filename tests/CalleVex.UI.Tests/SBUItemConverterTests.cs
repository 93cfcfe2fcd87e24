/*
 * Feeds backup records (contacts, groups and calendar entries) through SBUItemConverter and checks
 * the phonebook, group and calendar items it builds. The checks cover type mappings, date parsing,
 * photo handling and the translation of recurrence rules into the phone's type, flag and expiry
 * fields. A second converter of the same name in the MDG namespace is checked for choosing file
 * types from file names. NewCalendar fills every text field with an empty string, so each test
 * sets only what it checks.
 */
using System;
using CalleVex.Common.Data;
using Kies.Common.MDG;
using SBUItemConverter = CalleVex.UI.Controls.EasyStart.BackupRestore.SBUItemConverter;
using Xunit;

namespace CalleVex.UI.Tests
{
    // The restore and transfer dialogs read a backup file's records through SBUItemConverter.
    public class SBUItemConverterTests
    {
        [Fact]
        public void ContactBecomesPhonebookItem()
        {
            SBUContact contact = new SBUContact();
            contact.m_index = 7;
            contact.m_field.givenName = "Ann";
            contact.m_field.familyName = "Lee";
            contact.m_field.note = "memo";
            // The value 2 must come out as VoiceRecognition true.
            contact.m_field.xSpeechRecognition = 2;
            contact.m_telephoneList.Add(new Telephone { eType = CONTACTITEM_TELTYPE.TELTYPE_BUSINESSMOBILE, number = "0101" });
            contact.m_telephoneList.Add(new Telephone { eType = CONTACTITEM_TELTYPE.TELTYPE_HOMEFAX, number = "0202" });
            // The shortcut is tied to a number, not a list position. It matches 0202, the second
            // telephone, which gets TelShortCut 3 while the first telephone keeps -1.
            contact.m_shortCutList.Add(new ShortCut { shortCut = 3, strTelNum = "0202" });
            contact.m_emailList.Add(new Email { eType = CONTACTITEM_EMAILTYPE.EMAILTYPE_HOME, addr = "a@b.c" });
            contact.m_addressList.Add(new Address { eType = CONTACTITEM_ADDRTYPE.ADDRTYPE_BUSINESS, xDomestic = "international", street = "Main St" });
            contact.m_org.name = "Acme";
            contact.m_birthday.eDateType = CONTACTITEM_DATETYPE.DATETYP_LUNAR;
            // A lunar birthday keeps its date type. The expected value shows that the trailing Z
            // causes no time shift: the hour and minute come out as written.
            contact.m_birthday.strDay = "19800214T103000Z";
            contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_JPEG;
            // A JPEG photo's bytes come back as Base64 in PhotoDecode, under the type name
            // IMAGE_PHOTO.
            contact.m_photo.data = new byte[] { 1, 2, 3 };

            PhonebookItem item = SBUItemConverter.SBUToPhonebookItem(contact);

            Assert.Equal(7, item.RecordID);
            Assert.Equal("Ann", item.FirstName);
            Assert.Equal("Lee", item.LastName);
            Assert.Equal("memo", item.Memo);
            Assert.True(item.VoiceRecognition);
            Assert.Equal("0101", item.TelNum[0].TelNum);
            Assert.Equal(TelNumbers.TEL_TYPE.MobileBusiness, item.TelNum[0].TelType);
            Assert.Equal(-1, item.TelNum[0].TelShortCut);
            // Business mobile maps to MobileBusiness and home fax to FaxPrivate. For email and
            // address, home maps to Home and business to Work.
            Assert.Equal(TelNumbers.TEL_TYPE.FaxPrivate, item.TelNum[1].TelType);
            Assert.Equal(3, item.TelNum[1].TelShortCut);
            Assert.Equal("a@b.c", item.Email[0].Value);
            Assert.Equal(NormalData.TYPE.Home, item.Email[0].Type);
            Assert.Equal(NormalData.TYPE.Work, item.Address[0].Type);
            Assert.Equal(Addresses.DOMESTIC_TYPE.International, item.Address[0].DomesticType);
            Assert.Equal("Main St", item.Address[0].AddrStreet);
            Assert.Equal("Acme", item.CompanyName);
            Assert.Equal((int)CONTACTITEM_DATETYPE.DATETYP_LUNAR, item.BirthdayType);
            Assert.Equal(new DateTime(1980, 2, 14, 10, 30, 0), item.Birthday);
            Assert.Equal("IMAGE_PHOTO", item.Photo_Type);
            Assert.Equal(Convert.ToBase64String(new byte[] { 1, 2, 3 }), item.PhotoDecode);
        }

        [Fact]
        public void IconPhotoAndUndefinedBirthdayAreNotCopiedAsImageOrDate()
        {
            SBUContact contact = new SBUContact();
            contact.m_field.iconIndex = 4;
            // For an icon photo, the icon index is carried as text in Photo and no image data is
            // produced.
            contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ICON;
            contact.m_birthday.eDateType = CONTACTITEM_DATETYPE.DATETYP_UNDEF;
            contact.m_birthday.strDay = "19800214";
            // With an undefined date type the date text is ignored. Birthday keeps the default of
            // a new PhonebookItem, which is read here for comparison.
            DateTime before = new PhonebookItem().Birthday;

            PhonebookItem item = SBUItemConverter.SBUToPhonebookItem(contact);

            Assert.Equal("IMAGE_ICON", item.Photo_Type);
            Assert.Equal("4", item.Photo);
            Assert.True(string.IsNullOrEmpty(item.PhotoDecode));
            Assert.Equal(before, item.Birthday);
        }

        [Fact]
        public void GroupBecomesGroupItemWithMatches()
        {
            SBUContGroup group = new SBUContGroup();
            group.m_index = 5;
            group.m_field.name = "Default";
            group.m_contactIndexesList.Add(11);
            group.m_contactIndexesList.Add(12);
            PhoneBookGroupItem item = new PhoneBookGroupItem();
            GroupMatchItems matches = new GroupMatchItems();

            // The group item and the match list are filled in through ref parameters rather than
            // returned.
            SBUItemConverter.SBUToPhonebookGroupItem(group, ref item, ref matches);

            Assert.Equal(5, item.RecordID);
            Assert.Equal("Default", item.GroupName);
            // The group name Default gives the attribute DEFAULT.
            Assert.Equal("DEFAULT", item.Attribute);
            Assert.Equal(2, matches.Count);
            // Each contact index becomes one match. The second match has RecordID 2, so ids count
            // from 1 in list order. PB_ID is the contact index and GROUP_ID is the group's index.
            Assert.Equal(2, matches[1].RecordID);
            Assert.Equal(12, matches[1].PB_ID);
            Assert.Equal(5, matches[1].GROUP_ID);
        }

        [Fact]
        public void CalendarBecomesCalendarItem()
        {
            // An anniversary record with category birthday becomes a schedule item whose Type is
            // the birthday kind, written as a number in text.
            SBUCalendar cal = NewCalendar(CALENDARITEM_TYPE.CALTYPE_ANNIVERSARY, "birthday");
            cal.m_field.summary = "Party";
            // Compact date-time text is parsed to the stated hour and minute.
            cal.m_field.startDT = "20240315T093000";
            cal.m_field.endDT = "20240315T113000";
            cal.m_field.ePriority = CALENDARITEM_PRIORITY.PRIORITY_HIGH;
            cal.m_field.eStatus = CALENDARITEM_STATUS.STATUS_OUTOFOFFICE;
            cal.m_alarm.Xtype = CALENDARITEM_ALARMTYPE.ALARMTYPE_BEFORETARGET;
            // A before-target alarm of 30 is carried as AlarmMinutes 30.
            cal.m_alarm.Xvalue = 30;

            CalendarItem item = SBUItemConverter.SBUToCalendarItem(cal);

            Assert.Equal(CalendarEnumType.CALENDARTYPE_SCHEDULE, item.CalendarType);
            Assert.Equal(((int)ScheduleEnumType.SCHTYPE_BIRTHDAY).ToString(), item.Type);
            Assert.Equal("Party", item.Subject);
            Assert.Equal(new DateTime(2024, 3, 15, 9, 30, 0), item.StartTime);
            Assert.Equal(new DateTime(2024, 3, 15, 11, 30, 0), item.EndTime);
            Assert.Equal("High", item.Priority);
            Assert.Equal("OutofOffice", item.Status);
            Assert.Equal("BeforeTarget", item.AlarmType);
            Assert.Equal(30, item.AlarmMinutes);
            // With no recurrence rule set, RecurrenceType stays empty.
            Assert.Equal("", item.RecurrenceType);
        }

        [Fact]
        public void CalendarCategoryAndKind()
        {
            // A to-do record becomes a to-do calendar item whatever its category.
            Assert.Equal(CalendarEnumType.CALENDARTYPE_TODO,
                SBUItemConverter.SBUToCalendarItem(NewCalendar(CALENDARITEM_TYPE.CALTYPE_TODO, "")).CalendarType);
            // No category is an appointment; an unknown one leaves Type empty, which the transfer
            // dialog drops.
            Assert.Equal(((int)ScheduleEnumType.SCHTYPE_APPOINTMENT).ToString(),
                SBUItemConverter.SBUToCalendarItem(NewCalendar(CALENDARITEM_TYPE.CALTYPE_SCHEDULE, "")).Type);
            Assert.Equal("", SBUItemConverter.SBUToCalendarItem(NewCalendar(CALENDARITEM_TYPE.CALTYPE_SCHEDULE, "nonsense")).Type);
        }

        [Fact]
        public void RecurrenceRules()
        {
            // One rule: yearly by month reads as yearly by day, repeating on the start date;
            // the fourth Monday sets the week bit; an until date expires it.
            SBUCalendar yearly = NewCalendar(CALENDARITEM_TYPE.CALTYPE_SCHEDULE, "");
            yearly.m_field.startDT = "20240101";
            yearly.m_recurrence.eType[0] = CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_BYMONTH;
            yearly.m_recurrence.interval[0] = 2;
            yearly.m_recurrence.theDayOfWeeks[0] = 2;
            // The expected flag is the day value 2 combined with 1024, and RECUR_YEARLY_BYMONTH
            // becomes type "5".
            yearly.m_recurrence.value[0] = 4;
            // The until date gives expire type "0" with the date stored. RecurrenceEveryDate takes
            // the start date.
            yearly.m_recurrence.strfirstUntileDate = "20300101";
            CalendarItem item = SBUItemConverter.SBUToCalendarItem(yearly);
            Assert.Equal("5", item.RecurrenceType);
            Assert.Equal(2, item.RecurrenceEvery);
            Assert.Equal(2 | 1024, item.RecurrenceFlag);
            Assert.Equal("0", item.RecurrenceExpireType);
            Assert.Equal(new DateTime(2030, 1, 1), item.RecurrenceExpireDate);
            Assert.Equal(new DateTime(2024, 1, 1), item.RecurrenceEveryDate);

            // Every single day, never ending.
            SBUCalendar daily = NewCalendar(CALENDARITEM_TYPE.CALTYPE_SCHEDULE, "");
            daily.m_recurrence.eType[0] = CALENDARITEM_RECUR_TYPE.RECUR_DAILY;
            daily.m_recurrence.interval[0] = 1;
            item = SBUItemConverter.SBUToCalendarItem(daily);
            Assert.Equal("1", item.RecurrenceType);
            // Daily every 1 gives type "1" and flag 1. With neither an until date nor a count, the
            // expire type is "2".
            Assert.Equal(1, item.RecurrenceFlag);
            Assert.Equal("2", item.RecurrenceExpireType);

            // A second monthly-by-position rule makes a yearly-by-month rule on its position.
            SBUCalendar byPos = NewCalendar(CALENDARITEM_TYPE.CALTYPE_SCHEDULE, "");
            byPos.m_recurrence.eType[0] = CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_BYMONTH;
            byPos.m_recurrence.eType[1] = CALENDARITEM_RECUR_TYPE.RECUR_MONTHLY_BYPOS;
            byPos.m_recurrence.duration[0] = 3;
            byPos.m_recurrence.theDayOfWeeks[1] = 4;
            byPos.m_recurrence.value[1] = 1;
            // The second rule's day 4 and position 1 give flag 4 | 128, and RecurrenceEvery is 1
            // with no interval set. Duration 3 on the first rule becomes a count: expire type "1"
            // with value 3.
            item = SBUItemConverter.SBUToCalendarItem(byPos);
            Assert.Equal("6", item.RecurrenceType);
            Assert.Equal(1, item.RecurrenceEvery);
            Assert.Equal(4 | 128, item.RecurrenceFlag);
            Assert.Equal("1", item.RecurrenceExpireType);
            Assert.Equal(3, item.RecurrenceExpireValue);
        }

        [Fact]
        public void FileTypes()
        {
            Assert.Equal(FILETYPE.FILETYPE_MP3, Kies.Common.MDG.SBUItemConverter.GetFileType(@"C:\Music\song.mp3"));
            Assert.Equal(FILETYPE.FILETYPE_TIF, Kies.Common.MDG.SBUItemConverter.GetFileType("scan.TIFF"));
            // GetFileType goes by extension, and the TIFF case shows it ignores letter case. A few
            // whole names are special: Bookmark.bk and configuration.xml get their own kinds,
            // while another .bk file is unknown.
            Assert.Equal(FILETYPE.FILE_BOOKMARK, Kies.Common.MDG.SBUItemConverter.GetFileType("Bookmark.bk"));
            Assert.Equal(FILETYPE.FILE_CONFIGURATION, Kies.Common.MDG.SBUItemConverter.GetFileType("configuration.xml"));
            Assert.Equal(FILETYPE.FILETYPE_MUSICPLAYLIST, Kies.Common.MDG.SBUItemConverter.GetFileType("list.pla"));
            Assert.Equal(FILETYPE.FILETYPE_UNK, Kies.Common.MDG.SBUItemConverter.GetFileType("other.bk"));
        }

        /// <summary>
        /// Sets the text and date fields the converter reads to empty strings, so a test only fills
        /// in the fields it checks.
        /// </summary>
        private static SBUCalendar NewCalendar(CALENDARITEM_TYPE type, string categories)
        {
            SBUCalendar cal = new SBUCalendar();
            cal.m_field.eType = type;
            cal.m_field.categories = categories;
            cal.m_field.summary = cal.m_field.description = cal.m_field.location = "";
            cal.m_field.startDT = cal.m_field.endDT = "";
            cal.m_alarm.runtime = cal.m_alarm.Xbeforetargettime = "";
            return cal;
        }
    }
}
