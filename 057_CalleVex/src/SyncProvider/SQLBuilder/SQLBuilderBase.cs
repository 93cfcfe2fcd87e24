/*
 * Converts phonebook and calendar rows from a device database into PhonebookItem and CalendarItem
 * objects, and writes PhonebookItem contacts back as INSERT or UPDATE statements, either through
 * an OleDb connection or into an in-memory table supplied by DeviceDataProvider. Initialize must
 * run first: it keeps the device connection and turns the phonebook CREATE TABLE text from the
 * model properties into the column array that every contact write walks. InsertData and UpdateData
 * dispatch on the object's runtime type, sending contacts to the code here and appointments to
 * abstract methods that derived classes implement. Reading goes column by column through a name
 * switch, and writing goes schema column by schema column through a chain of field matches, so
 * column order shapes both results.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Sync;
using CalleVex.Common.Data;
using CalleVex.Services.DeviceDataServiceImpl;



namespace SyncProvider.SQLBuilder
{
    /// <summary>
    /// 위자드 Device Data Provider에 디바이스 연결, 연락처,일정등을 제공하는 클래스
    /// </summary>
    public abstract class SQLBuilderBase
    {
        #region : Field :
        /// <summary>
        /// Device connection saved by Initialize. Model properties such as "UseMemDB" and the
        /// phonebook schema are read through it, and derived classes can reach it as well. The
        /// contact write paths call it without a null test, so they depend on Initialize having
        /// run.
        /// </summary>
        protected IDeviceConnection _deviceConnection = null;

        /// <summary>
        /// Phonebook column names produced from the schema text by SyncHelper.MakeSchemaArray.
        /// SetPhonebookItemToQueryHelper and CleanItemToMirrorDB walk it in order and use positions
        /// in it as start points, so its order decides the order of columns in the generated SQL.
        /// </summary>
        private string[] _devicePhoneBookColumnArray = null;
        #endregion

        #region WizardX_ConfigToolForWindows
        /// <summary>
        /// 디바이스 연결을 설정하고 연락처 스키마를 읽어온다.
        /// </summary>
        /// <param name="deviceConnection">디바이스 연결을 입력한다.</param>
        /// <returns></returns>
        public bool Initialize(IDeviceConnection deviceConnection)
        {
            // Stores the connection, then reads the property that holds the phonebook CREATE TABLE
            // statement and converts it into the column array. It returns true in every case; a
            // failure can show up only as an exception from the connection or helper calls.
            string phonebookSchemaSql = null;

            _deviceConnection = deviceConnection;

            // Key of the model property whose value is the phonebook table creation SQL for the
            // connected device model.
            phonebookSchemaSql = _deviceConnection.GetModelDBProperty("PhoneBook.schema.PHONEBOOK.createTable");
            // The new array replaces any earlier one, so calling Initialize again with another
            // connection switches the schema that later contact writes use.
            _devicePhoneBookColumnArray = SyncHelper.MakeSchemaArray(phonebookSchemaSql);

            return true;
        }


        /// <summary>
        /// Implemented by derived classes; InsertData forwards CalendarItem objects here with the
        /// same connection and SUID text it received.
        /// </summary>
        abstract protected int InsertAppointment(OleDbConnection conn, CalendarItem c, string sSuid);
        /// <summary>
        /// Implemented by derived classes; UpdateData forwards CalendarItem objects here with the
        /// Uri it received as the record key.
        /// </summary>
        abstract protected int UpdateAppointment(OleDbConnection conn, CalendarItem c, string Uri);

        /// <summary>
        /// DB에 데이터를 넣어준다.
        /// </summary>
        /// <param name="data">데이터</param>
        /// <returns></returns>
        public int InsertData(OleDbConnection conn, object data, DeviceDataProvider dataProvider, string sSuid)
        {
            // Chooses by runtime type: a PhonebookItem goes to InsertContact and a CalendarItem to
            // the derived InsertAppointment. A null reference matches neither "is" test and falls
            // to the -1 branch, as does an object of any other type.
            if (data is PhonebookItem)
            {
                return InsertContact(conn, data as PhonebookItem, dataProvider, sSuid);
            }
            else if (data is CalendarItem)
            {
                return InsertAppointment(conn, data as CalendarItem, sSuid);
            }
            else
            {
                // -1 is also the failure value of InsertContact, so callers can treat an
                // unsupported type like a failed insert.
                return -1;
            }
        }

        /// <summary>
        /// DB의 데이터를 수정한다.
        /// </summary>
        /// <param name="data">데이터</param>
        /// <returns></returns>
        public int UpdateData(OleDbConnection conn, object data, string Uri, DeviceDataProvider dataProvider)
        {
            // Same dispatch as InsertData: PhonebookItem goes to UpdateContact, CalendarItem to
            // the derived UpdateAppointment, and null or any other type yields -1.
            if (data is PhonebookItem)
            {
                return UpdateContact(conn, data as PhonebookItem, Uri, dataProvider);
            }
            else if (data is CalendarItem)
            {
                return UpdateAppointment(conn, data as CalendarItem, Uri);
            }
            else
            {
                // -1 here matches the failure value UpdateContact returns.
                return -1;
            }
        }
        #endregion

        #region Database Convert
        /// <summary>
        /// 스마트폰 DB에서 리턴된 데이타 Reader를 받아서, CalendarItem으로 변환
        /// </summary>
        /// <param name="reader">스마트폰 DB에서 리턴된 데이타 Reader</param>
        /// <returns>CalendarItem Object</returns>
        public CalendarItem GetCalendarItem(OleDbDataReader reader, CalendarEnumType calType)
        {
            
            // Builds a CalendarItem from the reader's current row by visiting every column and
            // switching on its name; columns with other names are ignored. Numbers, dates and
            // booleans go through TryParse, so bad text gives 0, DateTime.MinValue or false
            // instead of an exception. For a SQL NULL the reader returns DBNull.Value, whose
            // ToString is an empty string, so NULL columns arrive here as "" and the Length tests
            // below see them as empty.
            CalendarItem item = new CalendarItem();
            DateTime dtTime;
            Boolean blTime;

            // Columns are visited in reader order, and several cases depend on that order: SUBJECT
            // and DETAIL both write Detail, ALARM_TIME and ALARM_TARGET_DATE both write
            // AlarmTargetDate, and the RECURRENCE_EXPIRE_DATE case reads an expire type that an
            // earlier column may or may not have set.
            for (int idx = 0 ; idx < reader.FieldCount ; idx++)
            {
                // GetValue is called twice for the same column; for NULL data it returns
                // DBNull.Value rather than null, so the result is "" in that case and the null
                // branch of this test is not reached through a data reader.
                string value = reader.GetValue(idx) != null ? reader.GetValue(idx).ToString() : null;
                string name = reader.GetName(idx);
                
                switch (name)
                {
                    case "ID":
                        int nIndex = 0;
                        // TryParse leaves 0 on failure, so a missing or non-numeric ID gives
                        // RecordID 0: for example "abc" or "" becomes 0, while "42" becomes 42.
                        item.RecordID = int.TryParse(value, out nIndex) == true ? nIndex : 0;
                        break;
                    case "SUID":
                        int sid = 0;
                        item.SUID = int.TryParse(value, out sid) == true ? sid : 0;
                        break;
                    case "TYPE":
                        item.Type = value;
                        break;

                    // Subject is copied into Detail as a default. If a DETAIL column comes later
                    // in the row it replaces this copy; if DETAIL comes earlier, this case
                    // overwrites it with the subject.
                    case "SUBJECT": // 제목에 상세내용을
                        item.Subject = value;
                        item.Detail = value;
                        break;
                    case "DETAIL":
                        item.Detail = value;
                        break;

                    case "LOCATION":
                        item.Location = value;
                        break;
                    case "START_DATE":
                        // DateTime.TryParse reads the text with the current culture's formats, so
                        // the same stored text can parse differently under different regional
                        // settings; empty or unparsable text gives DateTime.MinValue.
                        item.StartTime = DateTime.TryParse(value, out dtTime) == true ? dtTime : DateTime.MinValue;
                        break;

                    case "END_DATE":
                        item.EndTime = DateTime.TryParse(value, out dtTime) == true ? dtTime : DateTime.MinValue;
                        break;
                    case "ALARM_TYPE":
                        item.AlarmType = value;
                        break;

                    case "ALARM_VALUE":
                        // Only non-empty text is parsed; for an empty column AlarmMinutes keeps
                        // whatever value a new CalendarItem starts with.
                        if (value.Length > 0)
                            item.AlarmMinutes = int.TryParse(value, out nIndex) == true ? nIndex : 0;
                        break;

                    // ALARM_TIME and the later ALARM_TARGET_DATE case both set AlarmTargetDate, so
                    // when a row holds both columns, whichever one the reader returns last decides
                    // the value.
                    case "ALARM_TIME":
                        if (value != null && value.Length > 0)
                        {
                            item.AlarmTargetDate = DateTime.TryParse(value, out dtTime) == true ? dtTime : DateTime.MinValue;
                        }
                        else
                            item.AlarmTargetDate = DateTime.MinValue;
                        break;

                    case "RECURRENCE_TYPE":
                        item.RecurrenceType = value;
                        break;

                    case "RECURRENCE_EVERY":
                        if (value.Length > 0)
                            item.RecurrenceEvery = int.TryParse(value, out nIndex) == true ? nIndex : 0;
                        break;
                    case "RECURRENCE_FLAG":
                        if (value.Length > 0)
                            item.RecurrenceFlag = int.TryParse(value, out nIndex) == true ? nIndex : 0;
                        break;

                    case "RECURRENCE_EXPIRE_TYPE":
                        item.RecurrenceExpireType = value;
                        // When the expire type text is exactly "2", the expire date is set to the
                        // fixed date built on the next line, and the RECURRENCE_EXPIRE_DATE case
                        // then leaves it alone, but only when this column is read before that one.
                        if (item.RecurrenceExpireType == "2")
                            item.RecurrenceExpireDate = new DateTime(2099, 12, 31);
                        break;
                    case "RECURRENCE_EXPIRE_VALUE":
                        if (value.Length > 0)
                            item.RecurrenceExpireValue = int.TryParse(value, out nIndex) == true ? nIndex : 0;
                        break;
                    case "RECURRENCE_EXPIRE_DATE":
                        // Skipped when the expire type is "2" so the fixed date survives. If
                        // RECURRENCE_EXPIRE_DATE comes before RECURRENCE_EXPIRE_TYPE in the row,
                        // the type is still unset at this point, the column's date is applied, and
                        // it is then replaced when the type "2" arrives.
                        if (item.RecurrenceExpireType != "2")
                        {
                            if (value != null && value.Length > 0)
                                item.RecurrenceExpireDate = DateTime.TryParse(value, out dtTime) == true ? dtTime : DateTime.MinValue;
                            else
                                item.RecurrenceExpireDate = DateTime.MinValue;
                        }
                        break;
                    // Priority text is read two ways. For the Google calendar type it is a word
                    // compared without regard to case, matching the "High", "Low" and "Normal"
                    // strings GetPriority produces. For other types it is a code: "1" gives
                    // NORMAL, "2" gives HIGH, and anything else, including an empty column, gives
                    // NONE.
                    case "PRIORITY":
                        if (calType == CalendarEnumType.Google)
                        {
                            // A null value would count as "NORMAL", but a NULL column arrives as
                            // "" through DBNull, falls to the default branch and yields NONE.
                            // Example: "high" becomes "HIGH" and maps to HIGH; "urgent" maps to
                            // NONE.
                            switch (value != null ? value.ToUpper() : "NORMAL")
                            {
                                case "HIGH": item.PriorityType = PriorityEnumType.HIGH;
                                    break;
                                case "LOW": item.PriorityType = PriorityEnumType.LOW;
                                    break;
                                case "NORMAL": item.PriorityType = PriorityEnumType.NORMAL;
                                    break;
                                default: item.PriorityType = PriorityEnumType.NONE;
                                    break;
                            }
                        }
                        else
                        {
                            if (value == "1")
                                item.PriorityType = PriorityEnumType.NORMAL;
                            else if (value == "2")
                                item.PriorityType = PriorityEnumType.HIGH;
                            else item.PriorityType = PriorityEnumType.NONE;
                        }
                        break;
                    case "DONE_STATE":
                        item.DoneState = value;
                        break;
                    case "ISALLDAY":
                        // bool.TryParse accepts only "True" or "False" text, ignoring case and
                        // surrounding white space, so a stored "1" or "0" fails to parse and
                        // IsAllDay becomes false.
                        if (value.Length > 0)
                            item.IsAllDay = bool.TryParse(value, out blTime) == true ? blTime : false;
                        break;
                    // Second writer of AlarmTargetDate; see the ALARM_TIME case for how the two
                    // interact.
                    case "ALARM_TARGET_DATE":
                        if (value != null && value.Length > 0)
                            item.AlarmTargetDate = DateTime.TryParse(value, out dtTime) == true ? dtTime : DateTime.MinValue;
                        else
                            item.AlarmTargetDate = DateTime.MinValue;
                        break;
                    case "ALARM_BEFORETARGET_VALUE":
                        if (value != null && value.Length > 0)
                            item.AlarmBeforeTargetValue = int.TryParse(value, out nIndex) == true ? nIndex : 0;
                        break;
                    case "ALARM_BEFORETARGET_TIME":
                        if (value != null && value.Length > 0)
                            item.AlarmBeforeTargetTime = DateTime.TryParse(value, out dtTime) == true ? dtTime : DateTime.MinValue;
                        else
                            item.AlarmBeforeTargetTime = DateTime.MinValue;
                        break;
                    case "RECURRENCE_EVERY_DATE":
                        if (value != null && value.Length > 0)
                            item.RecurrenceEveryDate = DateTime.TryParse(value, out dtTime) == true ? dtTime : DateTime.MinValue;
                        else
                            item.RecurrenceEveryDate = DateTime.MinValue;
                        break;
                    case "CATEGORIES":
                        item.CategoryNames = value.ToString();
                        break;
                    case "SENSITIVITY":
                        item.Sensitivity = value.ToString();
                        break;
                    case "STATUS":
                        item.Status = value.ToString();
                        break;
                    // The same parsed time goes into both SavedTime and LastModificationTime, so
                    // the two are equal for every item read here.
                    case "LAST_MODIFIED":
                        item.SavedTime = DateTime.TryParse(value, out dtTime) == true ? dtTime : DateTime.MinValue;
                        item.LastModificationTime = item.SavedTime;
                        break;
                    case "ICON_TYPE":
                        item.IconType = value == null ? string.Empty :value.ToString();
                        break;

                }
            }
            // Set after the loop so it is stored even for a row with no recognised columns; it
            // always equals the calType the caller passed, which also chose the PRIORITY parsing
            // above.
            item.CalendarType = calType;
            return item;
        }

        /// <summary>
        /// Reads one contact from the reader's current row. The three name fields start as empty
        /// strings so they are not null when their columns are missing or NULL. Each non-empty
        /// column is handed to GetContactFromMirroDB, which parses some fields with int.Parse or
        /// long.Parse, so non-numeric text in those columns throws out of this method.
        /// </summary>
        public PhonebookItem GetContact(OleDbDataReader reader)
        {
            PhonebookItem PItem = new PhonebookItem();
            PItem.FirstName = "";
            PItem.LastName = "";
            PItem.DisplayName = "";

            for (int idx = 0; idx < reader.FieldCount; idx++)
            {
                string value = reader.GetValue(idx) != null ? reader.GetValue(idx).ToString() : null;
                // Empty values, which include NULL columns because DBNull prints as "", are
                // skipped, so the item keeps its defaults for them and GetContactFromMirroDB never
                // receives empty text from here.
                if (value.Length == 0)
                    continue;
                string name = reader.GetName(idx);

                // Field name and value are passed in the opposite order from the parameter names
                // of the helper, which takes the item, then the value, then the name.
                GetContactFromMirroDB(PItem, value, name);
            }

            // The key number is always taken from slot 0 of TelNum when GetNumCount reports at
            // least one number.
            if (PItem.GetNumCount() > 0) 
                PItem.KeyNumber = PItem.TelNum[0].TelNum;

            return PItem;
        }

        /// <summary>
        /// Same mapping as the reader overload, but the row comes as the name and value pairs of a
        /// MemDBRecord, visited in the order record.Fields enumerates them. A null record returns
        /// an item with only the three empty names set.
        /// </summary>
        public PhonebookItem GetContact(MemDBRecord record)
        {
            PhonebookItem pi = new PhonebookItem();
            pi.FirstName = "";
            pi.LastName = "";
            pi.DisplayName = "";

            if (record != null)
            {
                foreach (KeyValuePair<string, object> pair in record.Fields)
                {
                    // Null values become empty and are skipped together with empty strings, so the
                    // switch only ever sees non-empty text.
                    string value = pair.Value == null ? string.Empty:pair.Value.ToString() ;
                    if (string.IsNullOrEmpty(value))
                    {
                        continue;
                    }

                    string fieldName = pair.Key;

                    GetContactFromMirroDB(pi, value, fieldName);
                }
            }

            if (pi.GetNumCount() > 0)
                pi.KeyNumber = pi.TelNum[0].TelNum;

            return pi;
        }

        //PhonebookItem을 new 할당하지 않고 메쏘드 파라메터로 받아서 채우는 방식
        private static void GetContactFromMirroDB(PhonebookItem item, string value, string sFieldName)
        {
            // Maps one field name to the matching PhonebookItem member; unknown names are ignored.
            // Slot arrays such as TelNum, Email, Address, CompanyList, Messenger, MemoList and
            // NickNameList are indexed without bounds checks, so the item must already hold
            // elements up to the highest slot named in these cases. For type columns, a value that
            // NormalData.GetNormalType or TelNumbers.GetTelType maps to Custom also keeps its raw
            // text in TypeString.
            switch (sFieldName)
            {
                case "ID":
                    // int.Parse throws FormatException on non-numeric text, so a bad ID stops the
                    // whole contact read instead of defaulting to 0 as GetCalendarItem does.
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
                // Nickname columns are numbered from 1 while the list is indexed from 0:
                // NICK_NAME_1 fills slot 0 and NICK_NAME_9 fills slot 8. There is no NICK_NAME_0
                // case.
                case "NICK_NAME_1":
                    item.NickNameList[0].Value = value;
                    break;
                case "NICK_NAME_2":
                    item.NickNameList[1].Value = value;
                    break;
                case "NICK_NAME_3":
                    item.NickNameList[2].Value = value;
                    break;
                case "NICK_NAME_4":
                    item.NickNameList[3].Value = value;
                    break;
                case "NICK_NAME_5":
                    item.NickNameList[4].Value = value;
                    break;
                case "NICK_NAME_6":
                    item.NickNameList[5].Value = value;
                    break;
                case "NICK_NAME_7":
                    item.NickNameList[6].Value = value;
                    break;
                case "NICK_NAME_8":
                    item.NickNameList[7].Value = value;
                    break;
                case "NICK_NAME_9":
                    item.NickNameList[8].Value = value;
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
                // The unsuffixed COMPANY_TYPE and COMPANY_POS columns both target slot 0, as
                // COMPANY_POS_0 also does. A Custom type read through COMPANY_TYPE does not keep
                // its text in TypeString, unlike the numbered COMPANY_TYPE_n columns.
                case "COMPANY_TYPE":
                    item.CompanyList[0].Type = NormalData.GetNormalType(value);
                    break;
                case "COMPANY_POS":
                    item.CompanyList[0].Position = value;
                    break;

                case "COMPANY_TYPE_0":
                case "COMPANY_TYPE_1":
                case "COMPANY_TYPE_2":
                case "COMPANY_TYPE_3":
                case "COMPANY_TYPE_4":
                case "COMPANY_TYPE_5":
                case "COMPANY_TYPE_6":
                case "COMPANY_TYPE_7":
                case "COMPANY_TYPE_8":
                case "COMPANY_TYPE_9":
                    {
                        // The slot index comes from PhonebookDataHelper.GetIndexFromFieldName on
                        // the field name and is used directly as the array index;
                        // SetPhonebookItemToQueryHelper uses the same helper for the matching
                        // write columns.
                        int nIndex = PhonebookDataHelper.GetIndexFromFieldName(sFieldName);
                        item.CompanyList[nIndex].Type = NormalData.GetNormalType(value);
                        if (item.CompanyList[nIndex].Type == NormalData.TYPE.Custom)
                            item.CompanyList[nIndex].TypeString = value;
                        break;
                    }
                // Name, department and position of each company slot are separate columns, so a
                // slot is filled piece by piece as its columns arrive, in whatever order they
                // come.
                case "COMPANY_0":
                    item.CompanyList[0].Name = value;
                    break;
                case "DEPARTMENT_0":
                    item.CompanyList[0].Department = value;
                    break;
                case "COMPANY_POS_0":
                    item.CompanyList[0].Position = value;
                    break;
                case "COMPANY_1":
                    item.CompanyList[1].Name = value;
                    break;
                case "DEPARTMENT_1":
                    item.CompanyList[1].Department = value;
                    break;
                case "COMPANY_POS_1":
                    item.CompanyList[1].Position = value;
                    break;
                case "COMPANY_2":
                    item.CompanyList[2].Name = value;
                    break;
                case "DEPARTMENT_2":
                    item.CompanyList[2].Department = value;
                    break;
                case "COMPANY_POS_2":
                    item.CompanyList[2].Position = value;
                    break;
                case "COMPANY_3":
                    item.CompanyList[3].Name = value;
                    break;
                case "DEPARTMENT_3":
                    item.CompanyList[3].Department = value;
                    break;
                case "COMPANY_POS_3":
                    item.CompanyList[3].Position = value;
                    break;
                case "COMPANY_4":
                    item.CompanyList[4].Name = value;
                    break;
                case "DEPARTMENT_4":
                    item.CompanyList[4].Department = value;
                    break;
                case "COMPANY_POS_4":
                    item.CompanyList[4].Position = value;
                    break;
                case "COMPANY_5":
                    item.CompanyList[5].Name = value;
                    break;
                case "DEPARTMENT_5":
                    item.CompanyList[5].Department = value;
                    break;
                case "COMPANY_POS_5":
                    item.CompanyList[5].Position = value;
                    break;
                case "COMPANY_6":
                    item.CompanyList[6].Name = value;
                    break;
                case "DEPARTMENT_6":
                    item.CompanyList[6].Department = value;
                    break;
                case "COMPANY_POS_6":
                    item.CompanyList[6].Position = value;
                    break;
                case "COMPANY_7":
                    item.CompanyList[7].Name = value;
                    break;
                case "DEPARTMENT_7":
                    item.CompanyList[7].Department = value;
                    break;
                case "COMPANY_POS_7":
                    item.CompanyList[7].Position = value;
                    break;
                case "COMPANY_8":
                    item.CompanyList[8].Name = value;
                    break;
                case "DEPARTMENT_8":
                    item.CompanyList[8].Department = value;
                    break;
                case "COMPANY_POS_8":
                    item.CompanyList[8].Position = value;
                    break;
                case "COMPANY_9":
                    item.CompanyList[9].Name = value;
                    break;
                case "DEPARTMENT_9":
                    item.CompanyList[9].Department = value;
                    break;
                case "COMPANY_POS_9":
                    item.CompanyList[9].Position = value;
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

                case "TEL_NUM_0":
                case "TEL_NUM_1":
                case "TEL_NUM_2":
                case "TEL_NUM_3":
                case "TEL_NUM_4":
                case "TEL_NUM_5":
                case "TEL_NUM_6":
                case "TEL_NUM_7":
                case "TEL_NUM_8":
                case "TEL_NUM_9":
                case "TEL_NUM_10":
                case "TEL_NUM_11":
                case "TEL_NUM_12":
                case "TEL_NUM_13":
                    {
                        // TEL columns run up to 13, giving fourteen phone slots against ten for
                        // the other numbered groups.
                        int nIndex = PhonebookDataHelper.GetIndexFromFieldName(sFieldName);
                        item.TelNum[nIndex].TelNum = value;
                        break;
                    }
                case "TEL_TYPE_0":
                case "TEL_TYPE_1":
                case "TEL_TYPE_2":
                case "TEL_TYPE_3":
                case "TEL_TYPE_4":
                case "TEL_TYPE_5":
                case "TEL_TYPE_6":
                case "TEL_TYPE_7":
                case "TEL_TYPE_8":
                case "TEL_TYPE_9":
                case "TEL_TYPE_10":
                case "TEL_TYPE_11":
                case "TEL_TYPE_12":
                case "TEL_TYPE_13":
                    {
                        int nIndex = PhonebookDataHelper.GetIndexFromFieldName(sFieldName);
                        item.TelNum[nIndex].TelType = TelNumbers.GetTelType(value);
                        if (item.TelNum[nIndex].TelType == TelNumbers.TEL_TYPE.Custom)
                            item.TelNum[nIndex].TypeString = value;
                        break;
                    }
                case "TEL_DIAL_0":
                case "TEL_DIAL_1":
                case "TEL_DIAL_2":
                case "TEL_DIAL_3":
                case "TEL_DIAL_4":
                case "TEL_DIAL_5":
                case "TEL_DIAL_6":
                case "TEL_DIAL_7":
                case "TEL_DIAL_8":
                case "TEL_DIAL_9":
                case "TEL_DIAL_10":
                case "TEL_DIAL_11":
                case "TEL_DIAL_12":
                case "TEL_DIAL_13":
                    {
                        int nIndex = PhonebookDataHelper.GetIndexFromFieldName(sFieldName);
                        // The two GetContact callers skip empty values before calling here, so
                        // this check never fires from them; int.Parse below still throws on
                        // non-empty, non-numeric text.
                        if (value == "") break;
                        item.TelNum[nIndex].TelShortCut = int.Parse(value);
                        break;
                    }
                case "EMAIL_ADDR_0":
                case "EMAIL_ADDR_1":
                case "EMAIL_ADDR_2":
                case "EMAIL_ADDR_3":
                case "EMAIL_ADDR_4":
                case "EMAIL_ADDR_5":
                case "EMAIL_ADDR_6":
                case "EMAIL_ADDR_7":
                case "EMAIL_ADDR_8":
                case "EMAIL_ADDR_9":
                    {
                        int nIndex = PhonebookDataHelper.GetIndexFromFieldName(sFieldName);
                        item.Email[nIndex].Value = value;
                        break;
                    }
                case "EMAIL_TYPE_0":
                case "EMAIL_TYPE_1":
                case "EMAIL_TYPE_2":
                case "EMAIL_TYPE_3":
                case "EMAIL_TYPE_4":
                case "EMAIL_TYPE_5":
                case "EMAIL_TYPE_6":
                case "EMAIL_TYPE_7":
                case "EMAIL_TYPE_8":
                case "EMAIL_TYPE_9":
                    {
                        int nIndex = PhonebookDataHelper.GetIndexFromFieldName(sFieldName);
                        item.Email[nIndex].Type = NormalData.GetNormalType(value);
                        if (item.Email[nIndex].Type == NormalData.TYPE.Custom)
                            item.Email[nIndex].TypeString = value;
                        break;
                    }
                case "URL_ADDR_0":
                case "URL_ADDR_1":
                case "URL_ADDR_2":
                case "URL_ADDR_3":
                case "URL_ADDR_4":
                case "URL_ADDR_5":
                case "URL_ADDR_6":
                case "URL_ADDR_7":
                case "URL_ADDR_8":
                case "URL_ADDR_9":
                    {
                        int nIndex = PhonebookDataHelper.GetIndexFromFieldName(sFieldName);
                        item.Url[nIndex].Value = value;
                        break;
                    }
                case "URL_TYPE_0":
                case "URL_TYPE_1":
                case "URL_TYPE_2":
                case "URL_TYPE_3":
                case "URL_TYPE_4":
                case "URL_TYPE_5":
                case "URL_TYPE_6":
                case "URL_TYPE_7":
                case "URL_TYPE_8":
                case "URL_TYPE_9":
                    {
                        int nIndex = PhonebookDataHelper.GetIndexFromFieldName(sFieldName);
                        item.Url[nIndex].Type = NormalData.GetNormalType(value);
                        if (item.Url[nIndex].Type == NormalData.TYPE.Custom)
                            item.Url[nIndex].TypeString = value;
                        break;
                    }
                case "ADDR_TYPE_0":
                case "ADDR_TYPE_1":
                case "ADDR_TYPE_2":
                case "ADDR_TYPE_3":
                case "ADDR_TYPE_4":
                case "ADDR_TYPE_5":
                case "ADDR_TYPE_6":
                case "ADDR_TYPE_7":
                case "ADDR_TYPE_8":
                case "ADDR_TYPE_9":

                    {
                        int nIndex = PhonebookDataHelper.GetIndexFromFieldName(sFieldName);
                        item.Address[nIndex].AddrType = NormalData.GetNormalType(value);
                        if (item.Address[nIndex].AddrType == NormalData.TYPE.Custom)
                            item.Address[nIndex].TypeString = value;
                        break;
                    }
                case "ADDR_EXTADDR_0":
                    item.Address[0].AddrExt = value;
                    break;
                case "ADDR_STREET_0":
                    item.Address[0].AddrStreet = value;
                    break;
                case "ADDR_LOCALITY_0":
                    item.Address[0].AddrLocality = value;
                    break;
                case "ADDR_REGION_0":
                    item.Address[0].AddrRegion = value;
                    break;
                case "ADDR_COUNTRY_0":
                    item.Address[0].AddrCountry = value;
                    break;
                case "ADDR_POSTALCODE_0":
                    item.Address[0].AddrPostalCode = value;
                    break;
                case "ADDR_POBOX_0":
                    item.Address[0].AddrPobox = value;
                    break;

                case "ADDR_EXTADDR_1":
                    item.Address[1].AddrExt = value;
                    break;
                case "ADDR_STREET_1":
                    item.Address[1].AddrStreet = value;
                    break;
                case "ADDR_LOCALITY_1":
                    item.Address[1].AddrLocality = value;
                    break;
                case "ADDR_REGION_1":
                    item.Address[1].AddrRegion = value;
                    break;
                case "ADDR_COUNTRY_1":
                    item.Address[1].AddrCountry = value;
                    break;
                case "ADDR_POSTALCODE_1":
                    item.Address[1].AddrPostalCode = value;
                    break;
                case "ADDR_POBOX_1":
                    item.Address[1].AddrPobox = value;
                    break;

                case "ADDR_EXTADDR_2":
                    item.Address[2].AddrExt = value;
                    break;
                case "ADDR_STREET_2":
                    item.Address[2].AddrStreet = value;
                    break;
                case "ADDR_LOCALITY_2":
                    item.Address[2].AddrLocality = value;
                    break;
                case "ADDR_REGION_2":
                    item.Address[2].AddrRegion = value;
                    break;
                case "ADDR_COUNTRY_2":
                    item.Address[2].AddrCountry = value;
                    break;
                case "ADDR_POSTALCODE_2":
                    item.Address[2].AddrPostalCode = value;
                    break;
                case "ADDR_POBOX_2":
                    item.Address[2].AddrPobox = value;
                    break;

                case "ADDR_EXTADDR_3":
                    item.Address[3].AddrExt = value;
                    break;
                case "ADDR_STREET_3":
                    item.Address[3].AddrStreet = value;
                    break;
                case "ADDR_LOCALITY_3":
                    item.Address[3].AddrLocality = value;
                    break;
                case "ADDR_REGION_3":
                    item.Address[3].AddrRegion = value;
                    break;
                case "ADDR_COUNTRY_3":
                    item.Address[3].AddrCountry = value;
                    break;
                case "ADDR_POSTALCODE_3":
                    item.Address[3].AddrPostalCode = value;
                    break;
                case "ADDR_POBOX_3":
                    item.Address[3].AddrPobox = value;
                    break;
                case "ADDR_EXTADDR_4":
                    item.Address[4].AddrExt = value;
                    break;
                case "ADDR_STREET_4":
                    item.Address[4].AddrStreet = value;
                    break;
                case "ADDR_LOCALITY_4":
                    item.Address[4].AddrLocality = value;
                    break;
                case "ADDR_REGION_4":
                    item.Address[4].AddrRegion = value;
                    break;
                case "ADDR_COUNTRY_4":
                    item.Address[4].AddrCountry = value;
                    break;
                case "ADDR_POSTALCODE_4":
                    item.Address[4].AddrPostalCode = value;
                    break;
                case "ADDR_POBOX_4":
                    item.Address[4].AddrPobox = value;
                    break;

                case "ADDR_EXTADDR_5":
                    item.Address[5].AddrExt = value;
                    break;
                case "ADDR_STREET_5":
                    item.Address[5].AddrStreet = value;
                    break;
                case "ADDR_LOCALITY_5":
                    item.Address[5].AddrLocality = value;
                    break;
                case "ADDR_REGION_5":
                    item.Address[5].AddrRegion = value;
                    break;
                case "ADDR_COUNTRY_5":
                    item.Address[5].AddrCountry = value;
                    break;
                case "ADDR_POSTALCODE_5":
                    item.Address[5].AddrPostalCode = value;
                    break;
                case "ADDR_POBOX_5":
                    item.Address[5].AddrPobox = value;
                    break;

                case "ADDR_EXTADDR_6":
                    item.Address[6].AddrExt = value;
                    break;
                case "ADDR_STREET_6":
                    item.Address[6].AddrStreet = value;
                    break;
                case "ADDR_LOCALITY_6":
                    item.Address[6].AddrLocality = value;
                    break;
                case "ADDR_REGION_6":
                    item.Address[6].AddrRegion = value;
                    break;
                case "ADDR_COUNTRY_6":
                    item.Address[6].AddrCountry = value;
                    break;
                case "ADDR_POSTALCODE_6":
                    item.Address[6].AddrPostalCode = value;
                    break;
                case "ADDR_POBOX_6":
                    item.Address[6].AddrPobox = value;
                    break;

                case "ADDR_EXTADDR_7":
                    item.Address[7].AddrExt = value;
                    break;
                case "ADDR_STREET_7":
                    item.Address[7].AddrStreet = value;
                    break;
                case "ADDR_LOCALITY_7":
                    item.Address[7].AddrLocality = value;
                    break;
                case "ADDR_REGION_7":
                    item.Address[7].AddrRegion = value;
                    break;
                case "ADDR_COUNTRY_7":
                    item.Address[7].AddrCountry = value;
                    break;
                case "ADDR_POSTALCODE_7":
                    item.Address[7].AddrPostalCode = value;
                    break;
                case "ADDR_POBOX_7":
                    item.Address[7].AddrPobox = value;
                    break;

                case "ADDR_EXTADDR_8":
                    item.Address[8].AddrExt = value;
                    break;
                case "ADDR_STREET_8":
                    item.Address[8].AddrStreet = value;
                    break;
                case "ADDR_LOCALITY_8":
                    item.Address[8].AddrLocality = value;
                    break;
                case "ADDR_REGION_8":
                    item.Address[8].AddrRegion = value;
                    break;
                case "ADDR_COUNTRY_8":
                    item.Address[8].AddrCountry = value;
                    break;
                case "ADDR_POSTALCODE_8":
                    item.Address[8].AddrPostalCode = value;
                    break;
                case "ADDR_POBOX_8":
                    item.Address[8].AddrPobox = value;
                    break;

                case "ADDR_EXTADDR_9":
                    item.Address[9].AddrExt = value;
                    break;
                case "ADDR_STREET_9":
                    item.Address[9].AddrStreet = value;
                    break;
                case "ADDR_LOCALITY_9":
                    item.Address[9].AddrLocality = value;
                    break;
                case "ADDR_REGION_9":
                    item.Address[9].AddrRegion = value;
                    break;
                case "ADDR_COUNTRY_9":
                    item.Address[9].AddrCountry = value;
                    break;
                case "ADDR_POSTALCODE_9":
                    item.Address[9].AddrPostalCode = value;
                    break;
                case "ADDR_POBOX_9":
                    item.Address[9].AddrPobox = value;
                    break;

                case "BIRTHDAY":
                    // Unparsable birthday text becomes DateTime.MinValue instead of throwing,
                    // unlike the lunar flag below, which uses int.Parse.
                    DateTime dtBirthadyValue;
                    if (DateTime.TryParse(value, out dtBirthadyValue))
                        item.Birthday = dtBirthadyValue;
                    else
                        item.Birthday = DateTime.MinValue;
                    break;
                case "BIRTHDAY_LUNAR":
                    // The lunar flags BIRTHDAY_LUNAR and ANNIVERSARY_LUNAR_0 are stored as parsed
                    // integers and written back as the same numbers by
                    // SetPhonebookItemToQueryHelper; non-numeric text throws.
                    item.BirthdayType = int.Parse(value);
                    break;
                case "ANNIVERSARY_DATE_0":
                    DateTime dtAnniversaryValue;
                    if (DateTime.TryParse(value, out dtAnniversaryValue))
                        item.Anniversary = dtAnniversaryValue;
                    else
                        item.Anniversary = DateTime.MinValue;

                    break;
                case "ANNIVERSARY_LUNAR_0":
                    item.AnniversaryType = int.Parse(value);
                    break;

                // Messenger ID cases for slots 0 to 2 and 3 to 9 sit on both sides of the type
                // cases; the order of case labels has no effect on which case runs.
                case "MESSENGER_ID_0":
                    item.Messenger[0].Value = value;
                    break;
                case "MESSENGER_ID_1":
                    item.Messenger[1].Value = value;
                    break;
                case "MESSENGER_ID_2":
                    item.Messenger[2].Value = value;
                    break;
                case "MESSENGER_TYPE_0":
                case "MESSENGER_TYPE_1":
                case "MESSENGER_TYPE_2":
                case "MESSENGER_TYPE_3":
                case "MESSENGER_TYPE_4":
                case "MESSENGER_TYPE_5":
                case "MESSENGER_TYPE_6":
                case "MESSENGER_TYPE_7":
                case "MESSENGER_TYPE_8":
                case "MESSENGER_TYPE_9":
                    {
                        int nIndex = PhonebookDataHelper.GetIndexFromFieldName(sFieldName);
                        item.Messenger[nIndex].Type = NormalData.GetNormalType(value);
                        if (item.Messenger[nIndex].Type == NormalData.TYPE.Custom)
                            item.Messenger[nIndex].TypeString = value;
                        break;
                    }
                case "MESSENGER_ID_3":
                    item.Messenger[3].Value = value;
                    break;
                case "MESSENGER_ID_4":
                    item.Messenger[4].Value = value;
                    break;
                case "MESSENGER_ID_5":
                    item.Messenger[5].Value = value;
                    break;
                case "MESSENGER_ID_6":
                    item.Messenger[6].Value = value;
                    break;
                case "MESSENGER_ID_7":
                    item.Messenger[7].Value = value;
                    break;
                case "MESSENGER_ID_8":
                    item.Messenger[8].Value = value;
                    break;
                case "MESSENGER_ID_9":
                    item.Messenger[9].Value = value;
                    break;
                case "HOBBY":
                    item.Hobby = value;
                    break;
                case "BLOOD_TYPE":
                    item.BloodType = value;
                    break;
                case "ACTION_FLAG":
                    // long.Parse throws on non-numeric text; the parsed number is written back as
                    // ACTION_FLAG on insert and update.
                    item.Action_Code = long.Parse(value);
                    break;
                case "PHOTO_TYPE":
                    item.Photo_Type = value;
                    break;
                case "PHOTO":
                    item.Photo = value;
                    break;
                case "PHOTO_LOCAL_PATH":
                    item.ThumbNailPath = value;
                    break;
                case "NOTES":
                    item.Memo = value;
                    break;
                case "SPEECH_RECOGNITION":
                    // Any integer other than 0 turns voice recognition on, so "2" gives true;
                    // non-numeric text throws FormatException.
                    if (int.Parse(value) == 0)
                        item.VoiceRecognition = false;
                    else
                        item.VoiceRecognition = true;
                    break;
                case "TWOPHONE_MODE":
                    item.TwophoneMode = value;
                    break;
                case "NOTES_0":
                    item.MemoList[0].Value = value;
                    break;
                case "NOTES_1":
                    item.MemoList[1].Value = value;
                    break;
                case "NOTES_2":
                    item.MemoList[2].Value = value;
                    break;
                case "NOTES_3":
                    item.MemoList[3].Value = value;
                    break;
                case "NOTES_4":
                    item.MemoList[4].Value = value;
                    break;
                case "NOTES_5":
                    item.MemoList[5].Value = value;
                    break;
                case "NOTES_6":
                    item.MemoList[6].Value = value;
                    break;
                case "NOTES_7":
                    item.MemoList[7].Value = value;
                    break;
                case "NOTES_8":
                    item.MemoList[8].Value = value;
                    break;
                case "NOTES_9":
                    item.MemoList[9].Value = value;
                    break;
                case "SYNCACCOUNT":
                    item.SyncAccountName = value;
                    break;
                // LAST_REVISION is the only contact column that sets LastModificationTime;
                // unparsable text gives DateTime.MinValue.
                case "LAST_REVISION":
                    DateTime dtRevision;
                    if (DateTime.TryParse(value, out dtRevision))
                        item.LastModificationTime = dtRevision;
                    else
                        item.LastModificationTime = DateTime.MinValue;
                    break;
            }

           
        }
        #endregion

        #region Insert

        /// <summary>
        /// Shorthand for AddInsertFieldEx with exact name matching, that is with isContains false.
        /// </summary>
        public bool AddInsertField(string targetFieldName, string compareFieldName, string value, ref bool isFirstItem
           , ref string strQueryInsert, ref string strQueryValues)
        {
            return AddInsertFieldEx(targetFieldName, compareFieldName, value, false, ref isFirstItem,
                ref strQueryInsert, ref strQueryValues);
        }

        /// <summary>
        /// Appends one column and its quoted value to two growing SQL fragments when the names
        /// match. With isContains false the two names must be equal; with it true, targetFieldName
        /// only has to occur inside compareFieldName. The column name written is always
        /// compareFieldName, so a prefix such as "TEL_NUM_" can match "TEL_NUM_3" and emit the full
        /// name. Returns true only when something was appended.
        /// </summary>
        public bool AddInsertFieldEx(string targetFieldName, string compareFieldName, string value, bool isContains,
            ref bool isFirstItem
            , ref string strQueryInsert, ref string strQueryValues)
        {
            // A null value adds nothing and reports no match, so a caller moves on to its next
            // candidate field for the column; an empty string, by contrast, is appended as ''.
            if (value == null)
                return false;

            if ((isContains && compareFieldName.Contains(targetFieldName))
                 || (!isContains && targetFieldName == compareFieldName))
            {
                // isFirstItem is passed by reference and shared across calls, so only the first
                // appended pair is written without a leading comma.
                if (!isFirstItem)
                {
                    strQueryInsert += ", ";
                    strQueryValues += ", ";
                }
                else
                {
                    isFirstItem = false;
                }

                // Example: starting from "INSERT INTO T(" and ") VALUES (", adding NAME = "it's"
                // and then AGE = "3" gives "INSERT INTO T( NAME,  AGE" and ") VALUES ( 'it''s',
                // '3'"; the caller still has to add the closing parenthesis.
                strQueryInsert += " " + compareFieldName;
                strQueryValues += " '" + MakeInsertableString(value) + "'";

                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the schema columns from startIndex and offers each one the matching PhonebookItem
        /// value through the QueryHelper. For a given column, the first AddField or AddFieldEx call
        /// that reports a match ends the work, because the || chains short-circuit and the
        /// following continue moves on; so the order of candidates decides which value a column
        /// gets when more than one could match. The loop counter lives in
        /// queryHelper._currentFieldsIndex, where CleanItemToMirrorDB reads it after the walk.
        /// </summary>
        private void SetPhonebookItemToQueryHelper(PhonebookDBHandler.QueryHelper queryHelper, PhonebookItem phonebookItem, int startIndex, string sSuid)
        {
            string[] phonebookColumnArray = _devicePhoneBookColumnArray;
            // SUID is added ahead of the schema columns only when a SUID string is given;
            // UpdateContact and CleanItemToMirrorDB pass "", so their statements never set SUID.
            if (!string.IsNullOrEmpty(sSuid))
            {
                queryHelper.AddField("SUID", "SUID", sSuid);
            }
            // A non-zero start skips the earlier schema columns; only CleanItemToMirrorDB passes a
            // start other than 0.
            queryHelper._currentFieldsIndex = startIndex;
            for (; queryHelper._currentFieldsIndex < phonebookColumnArray.Length; queryHelper._currentFieldsIndex++)
            {
                var column = phonebookColumnArray[queryHelper._currentFieldsIndex];

                // Plain one-to-one fields are tried first. A column claimed here, such as
                // ASSISTANT_TEL or COMPANY, never reaches the prefix families below even though
                // its name contains one of their markers.
                if (queryHelper.AddField("LAST_NAME", column, phonebookItem.LastName) == true
                        || queryHelper.AddField("FIRST_NAME", column, phonebookItem.FirstName) == true
                        || queryHelper.AddField("DISPLAY_NAME", column, phonebookItem.DisplayName) == true
                        || queryHelper.AddField("NICK_NAME", column, phonebookItem.NickName) == true
                        || queryHelper.AddField("READING_LAST_NAME", column, phonebookItem.ReadingLastName) == true
                        || queryHelper.AddField("READING_FIRST_NAME", column, phonebookItem.ReadingFirstName) == true
                        || queryHelper.AddField("READING_MIDDLE_NAME", column, phonebookItem.ReadingMiddleName) == true
                        || queryHelper.AddField("MIDDLE_NAME", column, phonebookItem.MiddleName) == true
                        || queryHelper.AddField("TITLE_NAME", column, phonebookItem.TitleName) == true
                        || queryHelper.AddField("SUFFIX_NAME", column, phonebookItem.SuffixName) == true
                        || queryHelper.AddField("JOBTITLE", column, phonebookItem.JobTitle) == true
                        || queryHelper.AddField("COMPANY", column, phonebookItem.CompanyName) == true
                        || queryHelper.AddField("DEPARTMENT", column, phonebookItem.Department) == true
                        || queryHelper.AddField("ASSISTANT", column, phonebookItem.AssistantName) == true
                        || queryHelper.AddField("ASSISTANT_TEL", column, phonebookItem.AsisstantNumber) == true
                        || queryHelper.AddField("MANAGER", column, phonebookItem.Manager) == true
                        || queryHelper.AddField("OFFICE_LOCATION", column, phonebookItem.OfficeLocation) == true
                        || queryHelper.AddField("GOVTID", column, phonebookItem.GovermentID) == true
                        || queryHelper.AddField("ACCOUNT", column, phonebookItem.Account) == true
                        || queryHelper.AddField("CUSTOMERID", column, phonebookItem.CustomerID) == true
                        || queryHelper.AddField("SPOUSE", column, phonebookItem.Spouse) == true
                        || queryHelper.AddField("CHILDREN", column, phonebookItem.Children) == true
                    ) continue;

                // Families are chosen by substring and tested in this order, so a column
                // containing several markers goes to the first that matches: EMAIL_ADDR_n and
                // URL_ADDR_n contain "ADDR_" but are caught by the EMAIL_ and URL_ tests first.
                if (column.Contains("TEL_"))
                {
                    // The family's count column, here TEL_COUNT, receives the item's count; every
                    // other column in the family falls through to slot handling.
                    if (queryHelper.AddField("TEL_COUNT", column, phonebookItem.GetNumCount()))
                        continue;

                    int nIndex = PhonebookDataHelper.GetIndexFromFieldName(column);
                    // Slot indexes beyond the item's array are skipped, so a schema with more
                    // slots than the item leaves those columns out of the statement.
                    if (nIndex >= phonebookItem.TelNum.Length)
                        continue;

                    TelNumbers tel = phonebookItem.TelNum[nIndex];

                    // Phone slots 0 to 13 are written; the other families below stop at 9, in line
                    // with the case ranges in GetContactFromMirroDB.
                    if (nIndex <= 13)
                    {
                        if (queryHelper.AddFieldEx("TEL_TYPE_", column, tel.GetTypeString(), false, true) == true ||
                            queryHelper.AddFieldEx("TEL_NUM_", column, tel.TelNum, false, true) == true ||
                            queryHelper.AddFieldEx("TEL_DIAL_", column, tel.TelShortCut, false, true) == true)
                            continue;
                    }
                }
                else if (column.Contains("EMAIL_"))
                {
                    // Email slots write the type text first and then the quoted address; the type
                    // candidate is tried before the address one.
                    if (queryHelper.AddField("EMAIL_COUNT", column, phonebookItem.GetEmailCount()))
                        continue;

                    int nIndex = PhonebookDataHelper.GetIndexFromFieldName(column);
                    if (nIndex >= phonebookItem.Email.Length)
                        continue;

                    NormalData email = phonebookItem.Email[nIndex];

                    if (nIndex <= 9)
                    {
                        if (queryHelper.AddFieldEx("EMAIL_TYPE_", column, email.GetTypeString(), false, true) == true ||
                            queryHelper.AddFieldEx("EMAIL_ADDR_", column, MakeInsertableString(email.Value), false, true) == true)
                            continue;
                    }
                }
                else if (column.Contains("URL_"))
                {
                    if (queryHelper.AddField("URL_COUNT", column, phonebookItem.GetUrlCount()))
                        continue;

                    int nIndex = PhonebookDataHelper.GetIndexFromFieldName(column);

                    if (nIndex >= phonebookItem.Url.Length)
                        continue;

                    NormalData email = phonebookItem.Url[nIndex];
                    if (nIndex <= 9)
                    {
                        if (queryHelper.AddFieldEx("URL_TYPE_", column, email.GetTypeString(), false, true) == true ||
                            queryHelper.AddFieldEx("URL_ADDR_", column, MakeInsertableString(email.Value), false, true) == true)
                            continue;
                    }
                }
                else if (column.Contains("MESSENGER_"))
                {
                    if (queryHelper.AddField("MESSENGER_COUNT", column, phonebookItem.GetIMCount()))
                        continue;

                    int nIndex = PhonebookDataHelper.GetIndexFromFieldName(column);
                    if (nIndex >= phonebookItem.Messenger.Length)
                        continue;

                    NormalData img = phonebookItem.Messenger[nIndex];
                    if (nIndex <= 9)
                    {
                        // The ID candidate is "MESSENGER_ID" without a trailing underscore, and it
                        // is tried after MESSENGER_TYPE_, so type columns are claimed by the type
                        // candidate first.
                        if (queryHelper.AddFieldEx("MESSENGER_TYPE_", column, img.GetTypeString(), false, true) == true ||
                            queryHelper.AddFieldEx("MESSENGER_ID", column, MakeInsertableString(img.Value), false, true) == true)
                            continue;
                    }
                }
                else if (column.Contains("ADDR_"))
                {
                    // The ADDR_ family is reached only after the TEL_, EMAIL_, URL_ and MESSENGER_
                    // tests have failed for the column name; after the count check, the type and
                    // each address part are tried in turn.
                    if (queryHelper.AddField("ADDR_COUNT", column, phonebookItem.GetAddressCount()))
                        continue;

                    int nIndex = PhonebookDataHelper.GetIndexFromFieldName(column);
                    if (nIndex >= phonebookItem.Address.Length)
                        continue;

                    Addresses addr = phonebookItem.Address[nIndex];

                    if (nIndex <= 9)
                    {
                        if (queryHelper.AddFieldEx("ADDR_TYPE_", column, addr.GetTypeString(), false, true) == true ||
                             queryHelper.AddFieldEx("ADDR_POBOX_", column, MakeInsertableString(addr.AddrPobox), false, true) == true ||
                             queryHelper.AddFieldEx("ADDR_EXTADDR_", column, MakeInsertableString(addr.AddrExt), false, true) == true ||
                             queryHelper.AddFieldEx("ADDR_STREET_", column, MakeInsertableString(addr.AddrStreet), false, true) == true ||
                             queryHelper.AddFieldEx("ADDR_LOCALITY_", column, MakeInsertableString(addr.AddrLocality), false, true) == true ||
                             queryHelper.AddFieldEx("ADDR_REGION_", column, MakeInsertableString(addr.AddrRegion), false, true) == true ||
                             queryHelper.AddFieldEx("ADDR_COUNTRY_", column, MakeInsertableString(addr.AddrCountry), false, true) == true ||
                             queryHelper.AddFieldEx("ADDR_POSTALCODE_", column, MakeInsertableString(addr.AddrPostalCode), false, true) == true)
                            continue;
                    }
                }
                else if (column.Contains("COMPANY_") || column.Contains("DEPARTMENT_"))
                {
                    // COMPANY_COUNT itself contains "COMPANY_", so the count check has to come
                    // before the slot candidates in this branch. Columns containing "DEPARTMENT_"
                    // also enter this branch.
                    if (queryHelper.AddField("COMPANY_COUNT", column, phonebookItem.GetCompanyCount()))
                        continue;

                    int nIndex = PhonebookDataHelper.GetIndexFromFieldName(column);
                    if (nIndex >= phonebookItem.CompanyList.Length)
                        continue;

                    Organization org = phonebookItem.CompanyList[nIndex];

                    if (nIndex <= 9)
                    {
                        // COMPANY_TYPE_ and COMPANY_POS_ are tried before the shorter COMPANY_, so
                        // where the shorter prefix could also match, the more specific candidate
                        // wins; DEPARTMENT_ columns are matched by the last candidate.
                        if (queryHelper.AddFieldEx("COMPANY_TYPE_", column, org.GetTypeString(), false, true) == true ||
                            queryHelper.AddFieldEx("COMPANY_POS_", column, MakeInsertableString(org.Position), false, true) == true ||
                            queryHelper.AddFieldEx("COMPANY_", column, MakeInsertableString(org.Name), false, true) == true ||
                            queryHelper.AddFieldEx("DEPARTMENT_", column, MakeInsertableString(org.Department), false, true) == true)
                            continue;
                    }
                }
                else if (column.Contains("NOTES_"))
                {
                    // NOTES_COUNT gets the memo count and each NOTES_n column gets the quoted text
                    // of its memo slot; the plain NOTES column is handled further down.
                    if (queryHelper.AddField("NOTES_COUNT", column, phonebookItem.GetMemoCount()))
                        continue;

                    int nIndex = PhonebookDataHelper.GetIndexFromFieldName(column);
                    if (nIndex >= phonebookItem.MemoList.Length)
                        continue;

                    NormalData note = phonebookItem.MemoList[nIndex];

                    if (nIndex <= 9)
                    {
                        if (queryHelper.AddFieldEx("NOTES_", column, MakeInsertableString(note.Value), false, true) == true)
                            continue;
                    }
                }
                else if (column.Contains("NICK_NAME_"))
                {
                    // Reading maps NICK_NAME_n to slot n-1 through fixed cases, while this side
                    // picks the slot with GetIndexFromFieldName; the plain NICK_NAME column was
                    // already handled among the one-to-one fields.
                    if (queryHelper.AddField("NICK_NAME_COUNT", column, phonebookItem.GetNickCount()))
                        continue;

                    int nIndex = PhonebookDataHelper.GetIndexFromFieldName(column);
                    if (nIndex >= phonebookItem.NickNameList.Length)
                        continue;

                    NormalData note = phonebookItem.NickNameList[nIndex];

                    if (nIndex <= 9)
                    {
                        if (queryHelper.AddFieldEx("NICK_NAME_", column, MakeInsertableString(note.Value), false, true) == true)
                            continue;
                    }
                }
                else if (column.Contains("BIRTHDAY"))
                {
                    // BIRTHDAY_LUNAR also contains "BIRTHDAY", so it is checked first; every other
                    // column containing BIRTHDAY gets the date through AddDateTimeField.
                    if (column.Contains("BIRTHDAY_LUNAR"))
                    {
                        queryHelper.AddField("BIRTHDAY_LUNAR", column, phonebookItem.BirthdayType);
                    }
                    else
                        queryHelper.AddDateTimeField("BIRTHDAY", column, phonebookItem.Birthday);
                }
                else if (column.Contains("ANNIVERSARY_COUNT"))
                {
                    // Writes 1 only when the anniversary's yyyy-MM-dd form differs from
                    // PhonebookItem.DefaultDateTimeSting. The Length check is always true for a
                    // DateTime string, so the date comparison alone decides the value.
                    queryHelper.AddField("ANNIVERSARY_COUNT", column, ((phonebookItem.Anniversary.ToString().Length > 0)
                        && (phonebookItem.Anniversary.ToString("yyyy-MM-dd") != PhonebookItem.DefaultDateTimeSting)) ? 1 : 0);
                }
                else if (column.Contains("ANNIVERSARY_DATE"))
                {
                    // Any column containing ANNIVERSARY_DATE is written under the
                    // ANNIVERSARY_DATE_0 candidate from the single Anniversary value, as the item
                    // holds only one anniversary.
                    queryHelper.AddDateTimeField("ANNIVERSARY_DATE_0", column, phonebookItem.Anniversary);
                }
                else if (column.Contains("ANNIVERSARY_LUNAR"))
                {
                    // The lunar flag goes out as the integer GetContactFromMirroDB parses back in.
                    queryHelper.AddField("ANNIVERSARY_LUNAR_0", column, phonebookItem.AnniversaryType);
                }
                else if (queryHelper.AddField("HOBBY", column, phonebookItem.Hobby) == true)
                {
                    // Columns outside every family fall into the plain fields that follow, tried
                    // in order starting with HOBBY.
                    continue;
                }
                else if (queryHelper.AddField("BLOOD_TYPE", column, (phonebookItem.BloodType == "A" || phonebookItem.BloodType == "B"
                                            || phonebookItem.BloodType == "AB" || phonebookItem.BloodType == "O") ? phonebookItem.BloodType : "") == true)
                {
                    // BLOOD_TYPE is written only for the exact values A, B, AB and O; any other
                    // value, including a lower-case "a" or null, is written as an empty string.
                    continue;
                }
                else if (queryHelper.AddField("ACTION_FLAG", column, (phonebookItem.Action_Code != 0) ? phonebookItem.Action_Code : 0) == true)
                {
                    // Action_Code is written as a number; an unset code goes out as 0.
                    continue;
                }
                else if (queryHelper.AddField("PHOTO_TYPE", column, (phonebookItem.Photo_Type != null && phonebookItem.Photo_Type.ToUpper() != PhonebookItem.Photo_None) ? phonebookItem.Photo_Type : "") == true)
                {
                    // PHOTO_TYPE is written empty when the type is null or, compared in upper
                    // case, equals PhonebookItem.Photo_None.
                    continue;
                }
                else if (queryHelper.AddField("PHOTO", column, (phonebookItem.Photo_Type != null && phonebookItem.Photo_Type.ToUpper() == PhonebookItem.Photo_Icon && phonebookItem.Photo != null) ? phonebookItem.Photo : "") == true)
                {
                    // PHOTO carries data only when the photo type, in upper case, equals
                    // Photo_Icon and Photo is not null; otherwise it is written as an empty
                    // string.
                    continue;
                }
                else if (queryHelper.AddField("PHOTO_LOCAL_PATH", column, (phonebookItem.Photo_Type != null && phonebookItem.Photo_Type.ToUpper() == PhonebookItem.Photo_Image && phonebookItem.ThumbNailPath != null) ? phonebookItem.ThumbNailPath : "") == true)
                {
                    // The local path is written only when the type, in upper case, equals
                    // Photo_Image and ThumbNailPath is not null; otherwise it is empty.
                    continue;
                }
                else if (queryHelper.AddField("NOTES", column, phonebookItem.Memo) == true)
                {
                    // Plain NOTES holds Memo; the numbered NOTES_n columns were already dealt with
                    // by the NOTES_ family above.
                    continue;
                }
                else if (queryHelper.AddField("SPEECH_RECOGNITION", column, phonebookItem.VoiceRecognition ? 1 : 0) == true)
                {
                    // The flag goes out as 1 or 0, which GetContactFromMirroDB reads back as true
                    // for any non-zero number.
                    continue;
                }
                else if (queryHelper.AddField("TWOPHONE_MODE", column, phonebookItem.TwophoneMode) == true)
                {
                    continue;
                }
                else
                {
                    // Final candidate; its result is not tested because the loop moves to the next
                    // column either way.
                    queryHelper.AddField("SYNCACCOUNT", column, phonebookItem.SyncAccountName) ;
                }
            }
            // Closes the VALUES list that InsertContact executes; it is appended during updates
            // too, where the executed text comes from strQueryUpdate instead.
            queryHelper.strQueryValues += ")";
        }

        private void SetPhonebookItemToQueryHelper(PhonebookDBHandler.QueryHelper queryHelper, PhonebookItem phonebookItem, string sSuid)
        {
            // Walks the full schema, starting at column 0.
            SetPhonebookItemToQueryHelper(queryHelper, phonebookItem, 0, sSuid);
        }

        /// <summary>
        /// 데이타를 DB에 입력한다.
        /// </summary>
        /// <param name="phonebookItem">입력할 연락처 정보</param>
        /// <returns>입력된 자료의 고유번호</returns>
        public int InsertContact(OleDbConnection conn, PhonebookItem phonebookItem, DeviceDataProvider dataProvider, string sSuid)
        {
            // Inserts one contact and returns its new record id, or -1 for a null item, a missing
            // in-memory table, an identity query with no row, or any exception. The "UseMemDB"
            // property picks the target: when it is exactly "true", compared with case, the
            // helper's Fields and Values become a MemDBRecord; otherwise the built INSERT text
            // runs on the OleDb connection.
            string sTableName = "PHONEBOOK";
            OleDbConnection _dbConnection = conn;
            DeviceDataProvider _dataProvider = dataProvider;

            int insertedId = -1;
            if (phonebookItem == null)
            {
                return -1;
            }

            // The two strings open the column list and the value list;
            // SetPhonebookItemToQueryHelper fills both and closes the second.
            PhonebookDBHandler.QueryHelper queryHelper = new PhonebookDBHandler.QueryHelper("INSERT INTO " + sTableName + "(", ") VALUES (");

            // The flag is set before any field is added, so every AddField call made by
            // SetPhonebookItemToQueryHelper sees the chosen mode.
            if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
            {
                queryHelper.MemDB = true;
            }

            // The SUID passed down from InsertData becomes the first field when it is not empty.
            SetPhonebookItemToQueryHelper(queryHelper, phonebookItem, sSuid);

            try
            {
                // The statement is logged before it runs and again in the catch block, so a
                // failing statement appears twice in the debug output.
                DebugPrint(queryHelper.strQueryInsert + queryHelper.strQueryValues);

                if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
                {
                    // The in-memory table is looked up by the same table name used in the SQL
                    // path.
                    MemDBTable table = _dataProvider.GetMemDBTable(sTableName);
                    if (table == null)
                    {
                        return insertedId;
                    }
                    // The record is created with key 0 and the helper's field and value
                    // collections; after InsertRecord its LUID is read back and cast to int as the
                    // new id.
                    MemDBRecord record = table.NewRecord(0, queryHelper.Fields, queryHelper.Values);
                    table.InsertRecord(record);
                    insertedId = (int)record.LUID;
                }
                else
                {
                    // The two fragments are joined into one INSERT statement; the command is
                    // disposed before the identity query reuses the variable.
                    OleDbCommand cmdInsert = new OleDbCommand(queryHelper.strQueryInsert + queryHelper.strQueryValues, _dbConnection);
                    cmdInsert.ExecuteNonQuery();
                    cmdInsert.Dispose();

                    // Create SQl Command.
                    cmdInsert = new OleDbCommand("SELECT @@IDENTITY", _dbConnection);

                    // SELECT @@IDENTITY returns the last identity value generated on the
                    // connection it runs on, which is why it uses the same _dbConnection right
                    // after the INSERT.
                    OleDbDataReader reader;
                    // 입력된 자료의 identity를 찾아온다.
                    reader = cmdInsert.ExecuteReader();
                    try
                    {
                        // When no row comes back, insertedId keeps its starting value of -1.
                        if (reader.Read())
                        {
                            insertedId = reader.GetInt32(0);
                        }
                    }
                    finally
                    {
                        // The finally block closes the reader and disposes the second command even
                        // when GetInt32 throws; that exception then reaches the outer catch and -1
                        // is returned.
                        reader.Close();
                        cmdInsert.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                DebugPrint(queryHelper.strQueryInsert + queryHelper.strQueryValues);
                DebugPrint(ex.ToString());



                // Any failure on either path is logged with the statement text and reported as -1,
                // the same value used for a null item.
                return -1;
            }

            return insertedId;
        }
        #endregion

        #region Update
        /// <summary>
        /// 스마트폰 DB의 자료 수정
        /// </summary>
        /// <param name="phonebookItem">수정할 연락처 정보</param>
        /// <param name="Uri">스마트폰 DB Table의 ID</param>
        public int UpdateContact(OleDbConnection conn, PhonebookItem phonebookItem, string Uri, DeviceDataProvider dataProvider)
        {
            // Updates one contact. For the OleDb path it first runs CleanItemToMirrorDB with the
            // same key, then builds an UPDATE over the schema columns, selecting the row by SUID
            // through a positional parameter. For the in-memory path it skips that first step and
            // updates the record keyed by phonebookItem.RecordID; Uri is not used there.
            string sTableName = "PHONEBOOK";
            OleDbConnection _dbConnection = conn;
            DeviceDataProvider _dataProvider = dataProvider;

            string strQueryUpdate = "Update " + sTableName + " set";

            // The CleanItemToMirrorDB pass runs before the main update and only for the OleDb
            // target; its errors are logged inside it and do not stop the update that follows.
            if (_deviceConnection.GetModelDBProperty("UseMemDB") != "true")
            {
                CleanItemToMirrorDB(phonebookItem, conn, 0, Uri);
            }

            // Only the strQueryUpdate text of this helper is executed below, and only its Fields
            // and Values are used on the in-memory path.
            PhonebookDBHandler.QueryHelper queryHelper = new PhonebookDBHandler.QueryHelper("Update " + sTableName + " set ");

            if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
            {
                queryHelper.MemDB = true;
            }

            // Passing "" keeps SUID out of the SET list; the row is chosen by the WHERE clause
            // instead.
            SetPhonebookItemToQueryHelper(queryHelper, phonebookItem, "");

            // The single "?" is filled by the one parameter added before execution.
            queryHelper.strQueryUpdate += " where suid = ?";

            strQueryUpdate = queryHelper.strQueryUpdate;

            DebugPrint(strQueryUpdate);

            try
            {
                if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
                {
                    MemDBTable table = _dataProvider.GetMemDBTable(sTableName);
                    if (table == null)
                    {
                        return -1;
                    }

                    // RecordID is cast to ulong for the record key, so in the default unchecked
                    // context -1 becomes 18446744073709551615.
                    MemDBRecord record = table.NewRecord((ulong)phonebookItem.RecordID, queryHelper.Fields, queryHelper.Values);
                    table.UpdateRecord(record);
                }
                else
                {
                    OleDbCommand cmdInsert = new OleDbCommand(strQueryUpdate, _dbConnection);
                    // OleDb binds parameters by position and ignores the "@suid" name, so this
                    // value fills the single "?" in "where suid = ?".
                    cmdInsert.Parameters.AddWithValue("@suid", Uri);
                    cmdInsert.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                DebugPrint(strQueryUpdate);
                DebugPrint(ex.ToString());
                return -1;
            }

            // This returns 1 on success and -1 when the update threw. The in-memory path also
            // returns -1 when the table is missing.
            return 1;
        }

        /// <summary>
        /// Builds and runs an UPDATE over the schema columns from startIndex onward for the row
        /// whose SUID equals sSuid, logging rather than throwing when execution fails. It then
        /// reads the index the column walk left in _currentFieldsIndex and calls itself from that
        /// index when it is still below the last column position.
        /// </summary>
        private void CleanItemToMirrorDB(PhonebookItem phonebookItem, OleDbConnection _dbConnection, int startIndex, string sSuid)
        {
            string sTableName = "PHONEBOOK";
            string[] phonebookColumnArray = _devicePhoneBookColumnArray;
            // This helper is created with QueryType.Update, unlike the one UpdateContact builds,
            // and its strQueryUpdate text is what gets executed.
            PhonebookDBHandler.QueryHelper queryHelper = new PhonebookDBHandler.QueryHelper("Update " + sTableName + " set ", PhonebookDBHandler.QueryHelper.QueryType.Update);

            // "" keeps SUID out of the SET list, as in UpdateContact.
            SetPhonebookItemToQueryHelper(queryHelper, phonebookItem, startIndex, "");

            // The row is selected through one positional parameter; OleDb ignores the "@suid" name
            // given to it below.
            queryHelper.strQueryUpdate += " where SUID = ?";

            DebugPrint(queryHelper.strQueryUpdate);

            OleDbCommand cmdInsert = new OleDbCommand(queryHelper.strQueryUpdate, _dbConnection);
            cmdInsert.Parameters.AddWithValue("@suid", sSuid);
            // Errors are only logged, so UpdateContact goes on to run its own update even when
            // this one fails.
            try
            {
                cmdInsert.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                DebugPrint(queryHelper.strQueryUpdate + ex.ToString());
            }

            // The walk leaves its stopping point in the shared helper field, which is the start
            // index for the next call.
            int iCurIndex = queryHelper._currentFieldsIndex;
            // The next call reuses the same item, connection and SUID, so every pass targets the
            // same row.
            if (phonebookColumnArray.Length - 1 > iCurIndex)
            {
                CleanItemToMirrorDB(phonebookItem, _dbConnection, iCurIndex, sSuid);
            }
        }
        #endregion

        #region Protected Methods 

        /// <summary>
        /// COREDB 로 변환 구글 일정의 Priority값
        /// </summary>
        /// <param name="priotiryType">CoreDB의 PriorityEnumType</param>
        /// <returns>구글 일정표의 Priority</returns>
        protected string GetPriority(PriorityEnumType priotiryType)
        {
            // Converts to the text the Google branch of GetCalendarItem reads: HIGH gives "High",
            // LOW gives "Low", and any other value, NONE included, gives "Normal". Reading
            // uppercases the text, so HIGH and LOW come back unchanged and NONE comes back as
            // NORMAL.
            string sReturn = "Normal";

            if (priotiryType == PriorityEnumType.HIGH)
            {
                sReturn = "High";
            }
            else if (priotiryType == PriorityEnumType.LOW)
            {
                sReturn = "Low";
            }
            else
            {
                sReturn = "Normal";
            }

            return sReturn;
        }

        /// <summary>
        /// CoreDB로 변환 삼성 일정의 Priority 값
        /// </summary>
        /// <param name="priorityType">CoreDB의 PriorityEnumType</param>
        /// <returns>삼성 일정표의 Priority</returns>
        protected static string GetPrioritySchedule(PriorityEnumType priorityType)
        {
            // Numeric form read by the non-Google branch of GetCalendarItem: HIGH gives "2", LOW
            // gives "0" and any other value gives "1". On reading, "2" becomes HIGH, "1" becomes
            // NORMAL and "0" falls to the NONE branch.
            string sReturn = "1";

            if (priorityType == PriorityEnumType.HIGH)
            {
                sReturn = "2";
            }
            else if (priorityType == PriorityEnumType.LOW)
            {
                sReturn = "0";
            }
            else
            {
                sReturn = "1";
            }

            return sReturn;
        }

        /// <summary>
        /// 입력 DB 파라메터에 쿼테이션 처리
        /// </summary>
        /// <param name="strString">파라메터에 ' 문자 있으면 '' 문자로 바꾼다.</param>
        /// <returns></returns>
        protected string MakeInsertableString(string strString)
        {
            // Doubles every single quote so the text can sit inside a quoted SQL literal: "it's"
            // becomes "it''s". Null comes back as null, and text without a quote is returned as
            // the same string.
            if (strString == null) return null;
            int nIndex = strString.IndexOf("'");
            if (nIndex == -1)
                return strString;                   // ' 없으면 바로 리턴
            else
            {
                string sReturn = strString;
                sReturn = strString.Replace("'", "''");
                return sReturn;
            }
        }

        public void DebugPrint(string msg)
        {
            // Adds "[Sync] " in front and "-" plus the runtime type's full name at the end, so
            // each message names the derived builder that logged it; for example "x" becomes
            // "[Sync] x-" followed by the namespace-qualified class name.
            SyncHelper.DebugPrint("[Sync] " + msg + "-" + this.GetType().ToString());
        }
        #endregion
    }
}
