/*
 * Copies named phonebook fields onto a PhonebookItem and converts dates between solar and lunar
 * forms. SetFields takes one field name and value. Names ending in a numeric suffix are routed by
 * their prefix into an entry of a list, and the matching Prepare method first grows that list with
 * blank entries. Other names are matched whole against scalar properties. Date values go through
 * GetDateTimeWithString, which reads a yyyyMMdd string with an optional L or Y suffix and, for
 * lunar dates, converts through LunarDateTimeStringToSolarDateTime; the string-building helpers go
 * the other way.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    public static class PhonebookParseHelper
    {

        /// <summary>
        /// Returns the number after the last underscore, e.g. "TEL_NUM_3" gives 3. If that segment
        /// is not an integer, TryParse overwrites the -1 with 0, so the result is 0 rather than -1.
        /// </summary>
        public static int GetIndexFromFieldName(string fullFieldName)
        {
            string[] splitArray = fullFieldName.Split('_');
            int index = -1;
            Int32.TryParse(splitArray[splitArray.Length - 1], out index);
            return index;
        }

        /// <summary>
        /// Strips a wrapper such as "Custom(Gym)" down to "Gym".
        /// </summary>
        public static string GetCustomTypeName(string text)
        {
            // The first Replace only looks at the final character, so only a trailing ")" is
            // removed and inner parentheses stay. An empty text makes that start index -1, which
            // StringBuilder rejects with an exception.
            return new StringBuilder(text).Replace(")", null, text.Length - 1, 1).Replace("Custom(", null).Replace("custom(", null).ToString();
        }

        /// <summary>
        /// With an empty target market, any lunar date parsed here goes through the Korean
        /// calendar, because only "CHINA" selects the Chinese one.
        /// </summary>
        public static void SetFields(this PhonebookItem item, string fieldName, string value)
        {
            SetFields(item, fieldName, value, "");
        }

        /// <summary>
        /// Fields are applied one call at a time, so the order of calls matters. A date field must
        /// arrive before its matching LUNAR field so that the lunar suffix can be appended. Names
        /// that match no case are ignored without error.
        /// </summary>
        public static void SetFields(this PhonebookItem item, string fieldName, string value, string targetMarket)
        {
            // keyName is the text after the last underscore, or the whole name if there is none.
            // "ADDR_STREET_2" gives "2" and "FIRST_NAME" gives "NAME". A name ending in "_" leaves
            // keyName empty, and keyName[0] then throws.
            string keyName = fieldName.Substring(fieldName.LastIndexOf("_") == -1 ? 0 : fieldName.LastIndexOf("_") + 1);
            // A leading digit marks an indexed list field. Otherwise the full name is matched
            // against the scalar cases below.
            if (Char.IsNumber(keyName[0]))
            {
                // The prefix keeps its trailing underscore, e.g. "ADDR_STREET_2" gives
                // "ADDR_STREET_". That is why every case label ends in "_".
                string keyFrotFix = fieldName.Substring(0, fieldName.LastIndexOf("_") + 1);
                int index = PhonebookParseHelper.GetIndexFromFieldName(fieldName);

                // Each case calls its Prepare method before indexing, so the list has at least
                // index + 1 entries. The Prepare methods stop growing at a fixed cap, so an index
                // at or past the cap leaves no element at [index].
                switch (keyFrotFix)
                {
                    case "NICK_NAME_":
                        PrepareNickNameList(item, index);
                        item.NickNameList[index].Value = value;
                        break;
                    // Type cases map the text to an enum. When the result is Custom, the raw text
                    // is also kept in TypeString so the label is not lost.
                    case "COMPANY_TYPE_":
                        PrepareCompanyList(item, index);
                        item.CompanyList[index].Type = CommonTypeElement.GetTypeByString(value);
                        if (item.CompanyList[index].Type == CommonTypeElement.TYPE.Custom)
                        {
                            item.CompanyList[index].TypeString = value;
                        }
                        break;
                    case "COMPANY_":
                        PrepareCompanyList(item, index);
                        item.CompanyList[index].Name = value;
                        break;
                    case "DEPARTMENT_":
                        PrepareCompanyList(item, index);
                        item.CompanyList[index].Department = value;
                        break;
                    case "COMPANY_POS_":
                        PrepareCompanyList(item, index);
                        item.CompanyList[index].Position = value;
                        break;
                    case "TEL_NUM_":
                        PrepareTelNumberList(item, index);
                        item.TelNum[index].Value = value;
                        break;
                    case "TEL_TYPE_":
                        PrepareTelNumberList(item, index);
                        item.TelNum[index].Type = TelNumbers.GetTypeByString(value);
                        if (item.TelNum[index].Type == TelNumbers.TEL_TYPE.Custom)
                        {
                            item.TelNum[index].TypeString = value;
                        }
                        break;
                    // An empty dial value is skipped. Any other non-integer value makes int.Parse
                    // throw.
                    case "TEL_DIAL_":
                        if (value.Length > 0)
                        {
                            PrepareTelNumberList(item, index);
                            item.TelNum[index].TelShortCut = int.Parse(value);

                        }
                        break;
                    case "EMAIL_ADDR_":
                        PrepareEmailList(item, index);
                        item.Email[index].Value = value;
                        break;
                    case "EMAIL_TYPE_":
                        PrepareEmailList(item, index);
                        item.Email[index].Type = CommonTypeElement.GetTypeByString(value);
                        if (item.Email[index].Type == CommonTypeElement.TYPE.Custom)
                        {
                            item.Email[index].TypeString = value;
                        }
                        break;
                    case "URL_ADDR_":
                        PrepareUrlList(item, index);
                        item.Url[index].Value = value;
                        break;
                    case "URL_TYPE_":
                        PrepareUrlList(item, index);
                        item.Url[index].Type = CommonTypeElement.GetTypeByString(value);
                        if (item.Url[index].Type == CommonTypeElement.TYPE.Custom)
                        {
                            item.Url[index].TypeString = value;
                        }
                        break;
                    case "ADDR_TYPE_":
                        PrepareAddressList(item, index);
                        item.Address[index].Type = CommonTypeElement.GetTypeByString(value);
                        if (item.Address[index].Type == CommonTypeElement.TYPE.Custom)
                        {
                            item.Address[index].TypeString = value;
                        }
                        break;
                    case "ADDR_EXTADDR_":
                        PrepareAddressList(item, index);
                        item.Address[index].AddrExt = value;
                        break;
                    case "ADDR_STREET_":
                        PrepareAddressList(item, index);
                        item.Address[index].AddrStreet = value;
                        break;
                    case "ADDR_LOCALITY_":
                        PrepareAddressList(item, index);
                        item.Address[index].AddrLocality = value;
                        break;
                    case "ADDR_REGION_":
                        PrepareAddressList(item, index);
                        item.Address[index].AddrRegion = value;
                        break;
                    case "ADDR_COUNTRY_":
                        PrepareAddressList(item, index);
                        item.Address[index].AddrCountry = value;
                        break;
                    case "ADDR_POSTALCODE_":
                        PrepareAddressList(item, index);
                        item.Address[index].AddrPostalCode = value;
                        break;
                    case "ADDR_POBOX_":
                        PrepareAddressList(item, index);
                        item.Address[index].AddrPobox = value;
                        break;
                    case "ANNIVERSARY_DATE_":

                        index = PhonebookParseHelper.GetIndexFromFieldName(fieldName);
                        PrepareAnniversaryList(item, index);
                        // The stored string drops '.', '-' and spaces but keeps colons, so
                        // "1986-10-07 00:00:00" is stored as "1986100700:00:00". The lunar case
                        // below relies on that time part still being present.
                        item.Anniversarys[index].DateTimeString = value.Replace(".", "").Replace("-", "").Replace(" ", "");
                        item.Anniversarys[index].Date = PhonebookParseHelper.GetDateTimeWithString(value, targetMarket);
                        break;
                    // A non-numeric value is ignored, and the entry keeps its previous DateType.
                    case "ANNIVERSARY_LUNAR_":
                        int annDateType = 0;
                        if (int.TryParse(value, out annDateType))
                        {
                            index = PhonebookParseHelper.GetIndexFromFieldName(fieldName);
                            PrepareAnniversaryList(item, index);
                            item.Anniversarys[index].DateType = annDateType;
                            // The suffix is only added while the stored string still contains a
                            // midnight time part. A date with no time part keeps its solar reading
                            // even after DateType is set.
                            if (!string.IsNullOrEmpty(item.Anniversarys[index].DateTimeString) && item.Anniversarys[index].DateTimeString.IndexOf("00:00:00") > -1)
                            {
                                string dayTypestring = "";
                                switch (item.Anniversarys[index].DateType)
                                {

                                    case 1: dayTypestring = "L"; break;
                                    case 2: dayTypestring = "Y"; break;
                                }
                                // Continuing the example, "1986100700:00:00" with DateType 1
                                // becomes "19861007L". It is then re-parsed as a non-leap lunar
                                // date. DateType 2 gives "...Y", which is read as a leap month,
                                // and any other DateType adds no suffix.
                                item.Anniversarys[index].DateTimeString = string.Format("{0}{1}", item.Anniversarys[index].DateTimeString.Replace("00:00:00", ""), dayTypestring);
                                item.Anniversarys[index].Date = PhonebookParseHelper.GetDateTimeWithString(item.Anniversarys[index].DateTimeString, targetMarket);

                            }
                        }
                        break;
                    case "MESSENGER_ID_":
                        PrepareMessengerList(item, index);
                        item.Messenger[index].Value = value;
                        break;
                    case "MESSENGER_TYPE_":
                        PrepareMessengerList(item, index);
                        item.Messenger[index].Type = CommonTypeElement.GetTypeByString(value);
                        if (item.Messenger[index].Type == CommonTypeElement.TYPE.Custom)
                        {
                            item.Messenger[index].TypeString = value;
                        }
                        break;
                    case "NOTES_":
                        PrepareMemoList(item, index);
                        item.MemoList[index].Value = value;
                        break;
                    case "EVENT_TYPE_":
                        index = PhonebookParseHelper.GetIndexFromFieldName(fieldName);
                        PrepareEventList(item, index);
                        item.EventList[index].Type = CommonTypeElement.GetTypeByString(value);
                        if (item.EventList[index].Type == CommonTypeElement.TYPE.Custom)
                        {
                            // Unlike the other custom labels, an event's custom TypeString has
                            // '.', '-' and spaces removed.
                            item.EventList[index].TypeString = value.Replace(".", "").Replace("-", "").Replace(" ", "");
                        }
                        break;
                    // Works like ANNIVERSARY_LUNAR_, but here EVENT_DATE_ stores the raw value.
                    // "1986-10-07 00:00:00" therefore becomes "1986-10-07 L", and
                    // GetDateTimeWithString strips it to "19861007L".
                    case "EVENT_LUNAR_":
                        int evDateType = 0;
                        if (int.TryParse(value, out evDateType))
                        {
                            index = PhonebookParseHelper.GetIndexFromFieldName(fieldName);
                            PrepareEventList(item, index);
                            item.EventList[index].DateType = evDateType;
                            if (!string.IsNullOrEmpty(item.EventList[index].DateTimeString) && item.EventList[index].DateTimeString.IndexOf("00:00:00") > -1)
                            {
                                string dayTypestring = "";
                                switch (item.EventList[index].DateType)
                                {

                                    case 1: dayTypestring = "L"; break;
                                    case 2: dayTypestring = "Y"; break;
                                }
                                item.EventList[index].DateTimeString = string.Format("{0}{1}", item.EventList[index].DateTimeString.Replace("00:00:00", ""), dayTypestring);
                                item.EventList[index].Date = PhonebookParseHelper.GetDateTimeWithString(item.EventList[index].DateTimeString, targetMarket);
                            }

                        }
                        break;
                    case "EVENT_DATE_":
                        index = PhonebookParseHelper.GetIndexFromFieldName(fieldName);
                        PrepareEventList(item, index);
                        // The value is stored unstripped here, unlike anniversaries and birthdays.
                        item.EventList[index].DateTimeString = value;
                        item.EventList[index].Date = PhonebookParseHelper.GetDateTimeWithString(value, targetMarket);
                        break;
                    case "RELATION_TYPE_":
                        index = PhonebookParseHelper.GetIndexFromFieldName(fieldName);
                        PrepareRelationList(item, index);
                        item.RelationList[index].Type = CommonTypeElement.GetTypeByString(value);
                        if (item.RelationList[index].Type == CommonTypeElement.TYPE.Custom)
                        {
                            item.RelationList[index].TypeString = value;
                        }
                        break;
                    case "RELATION_DATA_":
                        index = PhonebookParseHelper.GetIndexFromFieldName(fieldName);
                        PrepareRelationList(item, index);
                        item.RelationList[index].Value = value;
                        break;
                }
            }
            else
            {
                // Scalar fields. The numeric cases (ID, BIRTHDAY_LUNAR, ACTION_FLAG,
                // SPEECH_RECOGNITION) use Parse, so a malformed value throws out of SetFields.
                switch (fieldName)
                {
                    case "ID":
                        item.RecordID = int.Parse(value);
                        break;
                    case "LAST_NAME":
                        item.LastName = value;
                        break;
                    case "FIRST_NAME":
                        item.FirstName = value;
                        break;
                    case "MIDDLE_NAME":
                        item.MiddleName = value;
                        break;
                    case "TITLE_NAME":
                        item.TitleName = value;
                        break;
                    case "DISPLAY_NAME":
                        item.DisplayName = value;
                        break;
                    case "SUFFIX_NAME":
                        item.SuffixName = value;
                        break;
                    case "NICK_NAME":
                        item.NickName = value;
                        break;
                    case "READING_LAST_NAME":
                        item.ReadingLastName = value;
                        break;
                    case "READING_FIRST_NAME":
                        item.ReadingFirstName = value;
                        break;
                    case "READING_MIDDLE_NAME":
                        item.ReadingMiddleName = value;
                        break;
                    case "JOBTITLE":
                        item.JobTitle = value;
                        break;
                    case "COMPANY":
                        item.CompanyName = value;
                        break;
                    case "DEPARTMENT":
                        item.Department = value;
                        break;
                    case "ASSISTANT":
                        item.AssistantName = value;
                        break;
                    case "ASSISTANT_TEL":
                        item.AsisstantNumber = value;
                        break;
                    case "MANAGER":
                        item.Manager = value;
                        break;
                    case "OFFICE_LOCATION":
                        item.OfficeLocation = value;
                        break;
                    // These unindexed company fields write into the first CompanyList entry. A
                    // Custom type here does not record its TypeString.
                    case "COMPANY_TYPE":
                        PrepareCompanyList(item, 0);
                        item.CompanyList[0].Type = CommonTypeElement.GetTypeByString(value);
                        break;
                    case "COMPANY_POS":
                        PrepareCompanyList(item, 0);
                        item.CompanyList[0].Position = value;
                        break;
                    case "GOVTID":
                        item.GovermentID = value;
                        break;
                    case "ACCOUNT":
                        item.Account = value;
                        break;
                    case "CUSTOMERID":
                        item.CustomerID = value;
                        break;
                    case "SPOUSE":
                        item.Spouse = value;
                        break;
                    case "CHILDREN":
                        item.Children = value;
                        break;
                    case "BIRTHDAY":
                        // Stored with '.', '-' and spaces removed, so a later BIRTHDAY_LUNAR can
                        // find "00:00:00" and swap it for the L or Y suffix.
                        item.BirthdayString = value.Replace(".", "").Replace("-", "").Replace(" ", "");

                        item.Birthday = PhonebookParseHelper.GetDateTimeWithString(value, targetMarket);
                        break;
                    case "BIRTHDAY_YEAR":
                        // Only "SET", in any letter case, gives true. Every other value, including
                        // an empty one, gives false.
                        item.BirthdayYear = (value.ToUpper().Equals("SET") ? true : false);
                        break;
                    case "BIRTHDAY_LUNAR":
                        // Unlike the list LUNAR cases, this parse is not guarded, so a non-numeric
                        // value throws before BirthdayString is touched.
                        item.BirthdayType = int.Parse(value);
                        if (!string.IsNullOrEmpty(item.BirthdayString) && item.BirthdayString.IndexOf("00:00:00") > -1)
                        {
                            string dayTypestring = "";
                            switch (item.BirthdayType)
                            {

                                case 1: dayTypestring = "L"; break;
                                case 2: dayTypestring = "Y"; break;
                            }
                            item.BirthdayString = string.Format("{0}{1}", item.BirthdayString.Replace("00:00:00", ""), dayTypestring);
                            item.Birthday = PhonebookParseHelper.GetDateTimeWithString(item.BirthdayString, targetMarket);
                        }
                        break;
                    case "HOBBY":
                        item.Hobby = value;
                        break;
                    case "BLOOD_TYPE":
                        item.BloodType = value;
                        break;
                    case "ACTION_FLAG":
                        item.Action_Code = long.Parse(value);
                        break;
                    case "PHOTO_TYPE":
                        item.Photo_Type = (value);
                        break;
                    case "PHOTO":
                        item.Photo = (value);
                        break;
                    case "PHOTO_LOCAL_PATH":
                        item.ThumbNailPath = (value);
                        break;
                    case "PHOTODECODE":
                        item.PhotoDecode = (value);
                        break;
                    case "NOTES":
                        item.Memo = value;
                        break;
                    case "SPEECH_RECOGNITION":
                        // Zero turns recognition off and any other integer turns it on.
                        if (int.Parse(value) == 0)
                            item.VoiceRecognition = false;
                        else
                            item.VoiceRecognition = true;
                        break;
                    case "TWOPHONE_MODE":
                        item.TwophoneMode = (value);
                        break;
                    case "FAVORITE":
                        item.Favorite = (value.ToUpper().Equals("SET") ? true : false);
                        break;
                    case "SYNCACCOUNT":
                        item.SyncAccountName = value;
                        break;
                    case "LAST_REVISION":
                        DateTime lastRevision;
                        // Parsed with the current culture's rules. A value that cannot be read
                        // becomes DateTime.MinValue rather than keeping the earlier time.
                        if (DateTime.TryParse(value, out lastRevision))
                        {
                            item.LastModificationTime = lastRevision;
                        }
                        else
                        {
                            item.LastModificationTime = DateTime.MinValue;
                        }
                        break;
                }
            }
        }

        #region SolarDate To LunarDate
        /// <summary>
        /// Builds "yyyyMMdd" in lunar terms, followed by "L" for dayType 1, "Y" for dayType 2, or
        /// nothing otherwise. GetDateTimeWithString and LunarDateTimeStringToSolarDateTime read
        /// this format back.
        /// </summary>
        public static string SolarDateTimeToLunarDateTimeString(DateTime dateTime, EastAsianLunisolarCalendar lunarCalendar, int dayType)
        {
            // Dates outside the calendar's range are clamped to its nearest bound instead of
            // throwing. An out-of-range input therefore yields the boundary's lunar date.
            if (dateTime < lunarCalendar.MinSupportedDateTime)
            {
                dateTime = lunarCalendar.MinSupportedDateTime;
            }
            if (dateTime > lunarCalendar.MaxSupportedDateTime)
            {
                dateTime = lunarCalendar.MaxSupportedDateTime;
            }
            int year = lunarCalendar.GetYear(dateTime);
            int month = lunarCalendar.GetMonth(dateTime);
            int day = lunarCalendar.GetDayOfMonth(dateTime);

            // In a leap year the calendar numbers months 1 to 13, and GetLeapMonth gives the
            // position of the inserted month. With leapMonth 5, positions 5 to 13 drop by one, so
            // the leap month shares number 4 with the month it repeats. The leap flag is then
            // carried only by the "Y" suffix.
            if (lunarCalendar.IsLeapYear(year))
            {
                int leapMonth = lunarCalendar.GetLeapMonth(year);
                if (month >= leapMonth)
                {
                    month -= 1;
                }
            }
            string dayType_String = "";
            switch (dayType)
            {
                case 1: dayType_String = "L"; break;
                case 2: dayType_String = "Y"; break;
            }
            return string.Format("{0:D4}{1:D2}{2:D2}{3}", year, month, day, dayType_String);
        }
        /// <summary>
        /// A date outside the calendar's range is checked as today's date instead, so the answer
        /// then reflects the current lunar month.
        /// </summary>
        public static bool IsLeapMonth(DateTime dateTime, EastAsianLunisolarCalendar lunarCalendar)
        {
            DateTime tmpDateTime = dateTime;
            if (lunarCalendar.MaxSupportedDateTime < tmpDateTime ||
                tmpDateTime < lunarCalendar.MinSupportedDateTime)
            {
                tmpDateTime = DateTime.Now;
            }
            int year = lunarCalendar.GetYear(tmpDateTime);
            int month = lunarCalendar.GetMonth(tmpDateTime);
            bool isleap = lunarCalendar.IsLeapMonth(year, month);
            return isleap;
        }

        /// <summary>
        /// Parses the first eight digits as year, month and day after removing '.', '-' and spaces.
        /// A trailing "L" or "Y", in either case, marks a lunar date, and "Y" means the leap month.
        /// Empty input and strings shorter than eight characters give DateTime.MinValue. Any
        /// failure inside the parse or conversion gives DateTime.Now.
        /// </summary>
        public static DateTime GetDateTimeWithString(string dateTimeString, string targetMarket)
        {
            DateTime birthday = DateTime.MinValue;
            if (string.IsNullOrEmpty(dateTimeString))
            {
                return birthday;
            }
            else
            {
                // Colons and other characters are not removed. A string that still holds text such
                // as "00:00:00" right after the date only affects the result through its last
                // character.
                dateTimeString = dateTimeString.Replace(".", "").Replace("-", "").Replace(" ", "");
                if (dateTimeString.Length < "19861007".Length)
                { return birthday; }
                // Only the final character is checked for the suffix. "19861007L" counts as lunar,
                // while "1986100700:00:00" ends in "0" and is read as solar 1986-10-07.
                string lastStr = dateTimeString[dateTimeString.Length - 1].ToString().ToUpper();
                try
                {
                    int year = int.Parse(dateTimeString.Substring(0, 4));
                    int month = int.Parse(dateTimeString.Substring(4, 2));
                    int day = int.Parse(dateTimeString.Substring(6, 2));
                    if (lastStr == "L" || lastStr == "Y")
                    {
                        EastAsianLunisolarCalendar lunarCalendar = null;
                        // The comparison ignores case, and any market other than China falls back
                        // to the Korean calendar. A null market throws here, and the catch turns
                        // that into DateTime.Now.
                        if (targetMarket.ToUpper() == "CHINA")
                        {
                            lunarCalendar = new ChineseLunisolarCalendar();
                        }
                        else
                        {
                            lunarCalendar = new KoreanLunisolarCalendar();
                        }

                        birthday = LunarDateTimeStringToSolarDateTime(year, month, day, lastStr == "Y", lunarCalendar);
                    }
                    else
                    {

                        // An impossible date such as month 13 or 30 February throws, and the catch
                        // below returns DateTime.Now.
                        birthday = new DateTime(year, month, day);
                    }
                    return birthday;

                }
                catch
                {
                    // Every exception is swallowed here. Callers get the current time, unlike the
                    // MinValue returned for empty or short input.
                    return DateTime.Now;
                }
            }
        }
        /// <summary>
        /// DateTime.MinValue is treated as "no date" and gives an empty string. A lunar string is
        /// produced only when a calendar is given and dateType is 1 or 2. Otherwise the date's own
        /// solar year, month and day are written with no suffix.
        /// </summary>
        public static string GetDateTimeStringWithDateTimeAndCalnedar(DateTime dateTime, int dateType, EastAsianLunisolarCalendar Calendar)
        {

            string dateString = "";
            if (dateTime == DateTime.MinValue)
            {
                return dateString;
            }
            else
            {
                if (Calendar != null && (dateType == 1 || dateType == 2))
                {
                    dateString = PhonebookParseHelper.SolarDateTimeToLunarDateTimeString(dateTime, Calendar, dateType);
                }
                else
                {
                    dateString = string.Format("{0:D4}{1:D2}{2:D2}", dateTime.Year, dateTime.Month, dateTime.Day);
                }
                return dateString;
            }
        }

        /// <summary>
        /// Chooses the calendar from the market name, ignoring case. CHINA picks the Chinese
        /// calendar and KOREA the Korean one, and only when dateType is 1 or 2. Every other
        /// combination passes null, which makes the result a plain solar yyyyMMdd.
        /// </summary>
        public static string GetDateTimeStringWithDateTimeAndTargetMarket(DateTime dateTime, int dateType, string targetMarket)
        {
            EastAsianLunisolarCalendar calendar = null;
            bool isTargetMarket = (!string.IsNullOrEmpty(targetMarket) && (targetMarket.ToUpper() == "CHINA" || targetMarket.ToUpper() == "KOREA"));
            if (isTargetMarket)
            {
                if ((dateType == 1 || dateType == 2))
                {
                    if (targetMarket.ToUpper() == "CHINA")
                    {
                        calendar = new ChineseLunisolarCalendar();
                    }
                    else
                    {
                        calendar = new KoreanLunisolarCalendar();
                    }
                }
                else
                {
                    calendar = null;
                }
            }
            else
            {
                calendar = null;
            }
            return GetDateTimeStringWithDateTimeAndCalnedar(dateTime, dateType, calendar);
        }

        /// <summary>
        /// Reverses the renumbering done in SolarDateTimeToLunarDateTimeString, turning a 1 to 12
        /// month plus a leap flag into the calendar's 1 to 13 position. With leapMonth 5: month 4
        /// not leap stays 4, month 4 leap becomes 5, and month 6 becomes 7.
        /// </summary>
        public static DateTime LunarDateTimeStringToSolarDateTime(int year, int month, int day, bool isLeapMonth, EastAsianLunisolarCalendar lunarCalendar)
        {
            // Only a year with 13 months needs the shift. In other years the month is passed
            // through unchanged, and the leap flag is ignored.
            if (lunarCalendar.GetMonthsInYear(year) > 12)
            {
                int leapMonth = lunarCalendar.GetLeapMonth(year);
                if (month > (leapMonth - 1) || (month == (leapMonth - 1) && isLeapMonth == true))
                {
                    // ToDateTime throws for a day or month the lunar year does not have. When
                    // called from GetDateTimeWithString, that ends up as DateTime.Now.
                    return lunarCalendar.ToDateTime(year, month + 1, day, 0, 0, 0, 0);
                }
                else
                {
                    return lunarCalendar.ToDateTime(year, month, day, 0, 0, 0, 0);
                }
            }
            else
            {
                return lunarCalendar.ToDateTime(year, month, day, 0, 0, 0, 0);
            }
        }
        #endregion
        #region SIM Reader
        /// <summary>
        /// Accepts only a fixed set of names: ID, DISPLAY_NAME, the two reading names, TEL_NUM and
        /// TEL_TYPE 0 to 4, and EMAIL_ADDR and EMAIL_TYPE 0. Any other name is ignored. Custom
        /// types here do not keep their TypeString.
        /// </summary>
        internal static void SetSIMFields(this PhonebookItem item, string name, string value)
        {
            switch (name)
            {
                case "ID":
                    item.RecordID = int.Parse(value);
                    break;


                case "DISPLAY_NAME":
                    item.DisplayName = value;
                    break;
                case "READING_LAST_NAME":
                    item.ReadingLastName = value;
                    break;
                case "READING_FIRST_NAME":
                    // The reading first name is also copied into NickName.
                    item.ReadingFirstName = value;
                    item.NickName = value;
                    break;

                case "TEL_NUM_0":
                    PrepareTelNumberList(item, 0);
                    item.TelNum[0].Value = value;
                    break;
                case "TEL_TYPE_0":
                    PrepareTelNumberList(item, 0);
                    item.TelNum[0].Type = TelNumbers.GetTypeByString(value);
                    break;
                case "TEL_NUM_1":
                    PrepareTelNumberList(item, 1);
                    item.TelNum[1].Value = value;
                    break;
                case "TEL_TYPE_1":
                    PrepareTelNumberList(item, 1);
                    item.TelNum[1].Type = TelNumbers.GetTypeByString(value);
                    break;

                case "TEL_NUM_2":
                    PrepareTelNumberList(item, 2);
                    item.TelNum[2].Value = value;
                    break;
                case "TEL_TYPE_2":
                    PrepareTelNumberList(item, 2);
                    item.TelNum[2].Type = TelNumbers.GetTypeByString(value);
                    break;
                case "TEL_NUM_3":
                    PrepareTelNumberList(item, 3);
                    item.TelNum[3].Value = value;
                    break;
                case "TEL_TYPE_3":
                    PrepareTelNumberList(item, 3);
                    item.TelNum[3].Type = TelNumbers.GetTypeByString(value);
                    break;
                case "TEL_NUM_4":
                    PrepareTelNumberList(item, 4);
                    item.TelNum[4].Value = value;
                    break;
                case "TEL_TYPE_4":
                    PrepareTelNumberList(item, 4);
                    item.TelNum[4].Type = TelNumbers.GetTypeByString(value);
                    break;


                case "EMAIL_ADDR_0":

                    PrepareEmailList(item, 0);
                    item.Email[0].Value = value;
                    break;
                case "EMAIL_TYPE_0":

                    PrepareEmailList(item, 0);
                    item.Email[0].Type = CommonTypeElement.GetTypeByString(value);

                    break;
            }

        }
        #endregion

        #region Prepare
        /// <summary>
        /// Each Prepare method pads its list with new blank entries until it holds index + 1 items,
        /// without changing existing ones. A Count of 1 with index 3 adds three entries. The loop
        /// never exceeds the cap, 10 here, and a list already long enough is left as is.
        /// </summary>
        internal static void PrepareNickNameList(PhonebookItem item, int index)
        {
            for (int i = item.NickNameList.Count; i < Math.Min(index + 1, 10); i++)
            {
                item.NickNameList.Add(new NormalData());
            }
        }
        internal static void PrepareCompanyList(PhonebookItem item, int index)
        {
            for (int i = item.CompanyList.Count; i < Math.Min(index + 1, 10); i++)
            {
                item.CompanyList.Add(new Organization());
            }
        }
        internal static void PrepareAnniversaryList(PhonebookItem item, int index)
        {
            for (int i = item.Anniversarys.Count; i < Math.Min(index + 1, 10); i++)
            {
                item.Anniversarys.Add(new EventDay());
            }
        }
        internal static void PrepareTelNumberList(PhonebookItem item, int index)
        {
            // The phone list uses a larger cap of 14 entries instead of 10, so indexes 0 to 13 can
            // be filled.
            for (int i = item.TelNum.Count; i < Math.Min(index + 1, 14); i++)
            {
                item.TelNum.Add(new TelNumbers());
            }
        }
        internal static void PrepareEmailList(PhonebookItem item, int index)
        {
            for (int i = item.Email.Count; i < Math.Min(index + 1, 10); i++)
            {
                item.Email.Add(new NormalData());
            }
        }
        internal static void PrepareUrlList(PhonebookItem item, int index)
        {
            for (int i = item.Url.Count; i < Math.Min(index + 1, 10); i++)
            {
                item.Url.Add(new NormalData());
            }
        }
        internal static void PrepareAddressList(PhonebookItem item, int index)
        {
            for (int i = item.Address.Count; i < Math.Min(index + 1, 10); i++)
            {
                item.Address.Add(new Addresses());
            }
        }
        internal static void PrepareMessengerList(PhonebookItem item, int index)
        {
            for (int i = item.Messenger.Count; i < Math.Min(index + 1, 10); i++)
            {
                item.Messenger.Add(new NormalData());
            }
        }
        internal static void PrepareMemoList(PhonebookItem item, int index)
        {
            for (int i = item.MemoList.Count; i < Math.Min(index + 1, 10); i++)
            {
                item.MemoList.Add(new NormalData());
            }
        }
        internal static void PrepareEventList(PhonebookItem item, int index)
        {
            for (int i = item.EventList.Count; i < Math.Min(index + 1, 10); i++)
            {
                item.EventList.Add(new EventDay());
            }
        }
        internal static void PrepareRelationList(PhonebookItem item, int index)
        {
            for (int i = item.RelationList.Count; i < Math.Min(index + 1, 10); i++)
            {
                item.RelationList.Add(new NormalData());
            }
        }
        #endregion
    }
}
