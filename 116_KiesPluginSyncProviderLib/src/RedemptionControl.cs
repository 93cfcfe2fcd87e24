/*
 * Reads an Outlook folder's items through reflection rather than a typed API: each column name is
 * looked up as a public property of the item's runtime type, ignoring case. The constructor or
 * SetFolderItem stores the item collection, and each public method enumerates it anew, so calls
 * can come in any order and each sees the items as they are at that moment. GetChangedRecordset
 * builds an ADODB record set with one variant field per column of the chosen kind and one row per
 * item changed after the given time. Two columns are worked out rather than read: DURATION and the
 * recurrence end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ADODB;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// The kind of Outlook items a changed-record read lists.
    /// </summary>
    public enum Redemption_Type
    {
        /// <summary>
        /// GetChangedRecordset uses ContactColumns for this value and ScheduleColumns for any
        /// other.
        /// </summary>
        Contact,
        Schedule
    }

    /// <summary>
    /// Reads one Outlook folder's items as a table, as the providers' fast path does through
    /// Redemption: the entry ids, the category names, and a record set of the items changed since
    /// the last sync with the columns that RedemptionParsing and RedemptionScheduleParsing read.
    /// </summary>
    public class RedemptionControl
    {
        /// <summary>
        /// This column is filled by ReadRecurrenceEnd rather than by a property lookup, and
        /// GetChangedRecordset spots it by comparing the string's value.
        /// </summary>
        private const string RecurrenceEndColumn = "\"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/FFFFFFFF82360040\"";

        /// <summary>
        /// The order here is the field order of the record set. ContactAccount is read from the
        /// item's Account property.
        /// </summary>
        private static readonly string[] ContactColumns =
        {
            "EntryID", "LastModificationTime", "FirstName", "LastName", "MiddleName", "Suffix", "Title", "NickName",
            "YomiFirstName", "YomiLastName", "User1",
            "MobileTelephoneNumber", "HomeTelephoneNumber", "Home2TelephoneNumber", "BusinessTelephoneNumber",
            "Business2TelephoneNumber", "HomeFaxNumber", "BusinessFaxNumber", "OtherFaxNumber", "CarTelephoneNumber",
            "ISDNNumber", "RadioTelephoneNumber", "PagerNumber", "CallbackTelephoneNumber", "TelexNumber",
            "TTYTDDTelephoneNumber", "CompanyMainTelephoneNumber", "OtherTelephoneNumber", "AssistantTelephoneNumber",
            "Email1Address", "Email2Address", "Email3Address", "IMAddress", "Categories",
            "BusinessAddress", "BusinessAddressCity", "BusinessAddressCountry", "BusinessAddressPostOfficeBox",
            "BusinessAddressPostalCode", "BusinessAddressState", "BusinessAddressStreet",
            "HomeAddress", "HomeAddressCity", "HomeAddressCountry", "HomeAddressPostOfficeBox",
            "HomeAddressPostalCode", "HomeAddressState", "HomeAddressStreet",
            "OtherAddress", "OtherAddressCity", "OtherAddressCountry", "OtherAddressPostOfficeBox",
            "OtherAddressPostalCode", "OtherAddressState", "OtherAddressStreet",
            "PersonalHomePage", "BusinessHomePage", "ManagerName", "Spouse", "AssistantName", "OfficeLocation",
            "CustomerID", "ContactAccount", "Children", "GovernmentIDNumber", "Hobby", "CompanyName", "JobTitle",
            "Department", "Body", "Anniversary", "Birthday", "HasPicture"
        };

        /// <summary>
        /// Upper-case names still match, since Read ignores case; DURATION has no property of its
        /// own and Read computes it.
        /// </summary>
        private static readonly string[] ScheduleColumns =
        {
            "EntryID", "LastModificationTime", "SUBJECT", "BODY", "LOCATION", "CATEGORIES", "START", "END", "DURATION",
            "AllDayEvent", "BUSYSTATUS", "IMPORTANCE", "SENSITIVITY", "REMINDERSET", "REMINDERMINUTESBEFORESTART",
            "ISRECURRING", RecurrenceEndColumn
        };

        /// <summary>
        /// Any enumerable of item objects; nothing is cached between calls.
        /// </summary>
        private IEnumerable _items;

        public RedemptionControl(IEnumerable items)
        {
            _items = items;
        }

        /// <summary>Points the reader at another folder's items.</summary>
        public void SetFolderItem(IEnumerable items)
        {
            _items = items;
        }

        public object GetAllEntryID()
        {
            List<string> ids = new List<string>();
            foreach (object item in _items)
            {
                // An item without an EntryID property gives null, which Convert.ToString turns
                // into an empty string, so the list still has one entry per item.
                ids.Add(Convert.ToString(Read(item, "EntryID")));
            }
            return ids;
        }

        /// <summary>Every category name that an item of the folder carries, once each.</summary>
        public object GetAllCategoryName()
        {
            List<string> names = new List<string>();
            foreach (object item in _items)
            {
                List<string> categories = null;
                SyncHelper.GetCategoryArray(Convert.ToString(Read(item, "Categories")), ref categories);
                foreach (string name in categories)
                {
                    // Keeps each name once, in the order it is first met across the items.
                    if (!names.Contains(name))
                    {
                        names.Add(name);
                    }
                }
            }
            return names;
        }

        /// <summary>
        /// The items modified after the given time, one row each; a column the item does not hold is
        /// DBNull.
        /// </summary>
        public Recordset GetChangedRecordset(DateTime lastSynced, Redemption_Type type)
        {
            string[] columns = type == Redemption_Type.Contact ? ContactColumns : ScheduleColumns;
            Recordset records = new Recordset();
            foreach (string column in columns)
            {
                records.Fields.Append(column, DataTypeEnum.adVariant);
            }
            foreach (object item in _items)
            {
                object modified = Read(item, "LastModificationTime");
                // Only items saved strictly after lastSynced are kept, so one saved exactly at
                // that time is skipped; an item whose time is not a DateTime is always kept.
                if (modified is DateTime && (DateTime)modified <= lastSynced)
                {
                    continue;
                }
                records.AddNew();
                foreach (string column in columns)
                {
                    object value = column == RecurrenceEndColumn ? ReadRecurrenceEnd(item) : Read(item, column);
                    // A missing property reads as null, which is stored as DBNull.
                    records.Fields[column].Value = value ?? DBNull.Value;
                }
            }
            records.MoveFirst();
            return records;
        }

        private static object Read(object item, string column)
        {
            // The contact list names this column ContactAccount, but the property read is Account.
            if (column == "ContactAccount")
            {
                column = "Account";
            }
            if (column == "DURATION")
            {
                object start = Read(item, "Start");
                object end = Read(item, "End");
                if (start is DateTime && end is DateTime)
                {
                    // Whole minutes, truncated: a start of 9:00 and an end of 10:30:45 give 90.
                    return (int)((DateTime)end - (DateTime)start).TotalMinutes;
                }
                return null;
            }
            // The lookup ignores case on the runtime type, so "SUBJECT" finds a property named
            // Subject; a missing property gives null.
            PropertyInfo property = item.GetType().GetProperty(column, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return property == null ? null : property.GetValue(item, null);
        }

        private static object ReadRecurrenceEnd(object item)
        {
            // Anything but a true IsRecurring, including a missing property, gives no end date.
            if (!(Read(item, "IsRecurring") is bool) || !(bool)Read(item, "IsRecurring"))
            {
                return null;
            }
            // The pattern is read with the same reflection helper, so its NoEndDate and
            // PatternEndDate are found by name.
            object pattern = item.GetType().GetMethod("GetRecurrencePattern").Invoke(item, null);
            // A series with no end gives null, which is stored as DBNull; otherwise the pattern's
            // end date is used.
            if ((bool)Read(pattern, "NoEndDate"))
            {
                return null;
            }
            return Read(pattern, "PatternEndDate");
        }
    }
}
