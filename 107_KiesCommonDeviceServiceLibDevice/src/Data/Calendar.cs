using System;
using System.Linq;
using Kies.Common.DeviceServiceLib.DeviceDataService;


namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Marked serializable so instances, including the auto-property backing fields, can pass
    /// through .NET serialization.
    /// </summary>
    [Serializable]
    public class CalendarGroupItem : ICloneable
    {
        /// <summary>
        /// Set from the "ID" field in SetItemField, not from a field named "RECORDID".
        /// </summary>
        public int RecordID { get; set; }
        public int SUID { get; set; }
        public string AccountName { get; set; }
        public string AccountType { get; set; }
        public string Name { get; set; }
        public string CalendarDisplayColor { get; set; }

        /// <summary>
        /// Returns a new instance with all six properties copied. The strings share references with
        /// the source, which is harmless because .NET strings are immutable, so the copy can be
        /// edited without affecting the original.
        /// </summary>
        public object Clone()
        {
            return new CalendarGroupItem()
            {
                AccountName = this.AccountName,
                AccountType = this.AccountType,
                Name = this.Name,
                CalendarDisplayColor = this.CalendarDisplayColor,
                RecordID = this.RecordID,
                SUID = this.SUID
            };
        }

        /// <summary>
        /// Applies one named field, given as text, to an item that already exists, so a caller can
        /// build a record by calling this once per field in any order. A later call for the same
        /// field name overwrites the earlier value.
        /// </summary>
        public static void SetItemField(CalendarGroupItem item, string fieldName, string value)
        {

            // Field names must match exactly, including case: "id" or "Name" fall through to
            // default and change nothing.
            switch (fieldName)
            {
                case "ID":
                    // int.Parse uses the current culture and throws on null, non-numeric text, or
                    // a value outside the Int32 range. The property is then left unchanged, so an
                    // item may end up partly filled if earlier calls succeeded. For example, "42"
                    // sets RecordID to 42, while "4.2" throws.
                    item.RecordID = int.Parse(value);
                    break;
                case "SUID":
                    item.SUID = int.Parse(value);
                    break;
                case "NAME":
                    item.Name = value;
                    break;
                case "ACCOUNT_NAME":
                    item.AccountName = value;
                    break;
                case "ACCOUNT_TYPE":
                    item.AccountType = value;
                    break;
                case "CALENDAR_DISPLAYCOLOR":
                    item.CalendarDisplayColor = value;
                    break;
                // Unknown field names are ignored without error, so input carrying extra columns
                // still loads the known ones.
                default:
                    break;
            }

        }
    }

    /// <summary>
    /// Serializable like CalendarGroupItem. Holds integer Selected and Ordered values in place of
    /// the account and color data.
    /// </summary>
    [Serializable]
    public class TodoGroupItem : ICloneable
    {
        public int RecordID { get; set; }
        public int SUID { get; set; }
        public string Name { get; set; }
        public int Selected { get; set; }
        public int Ordered { get; set; }

        /// <summary>
        /// Copies all five properties into a new instance, so the clone has no link to the source
        /// object.
        /// </summary>
        public object Clone()
        {
            return new TodoGroupItem()
            {
                Selected = this.Selected,
                Ordered = this.Ordered,
                Name = this.Name,
                RecordID = this.RecordID,
                SUID = this.SUID
            };
        }

        /// <summary>
        /// Same pattern as CalendarGroupItem.SetItemField: exact, case-sensitive field names,
        /// unknown names ignored, and integer fields parsed with int.Parse.
        /// </summary>
        public static void SetItemField(TodoGroupItem item, string fieldName, string value)
        {
            switch (fieldName)
            {
                case "ID":
                    item.RecordID = int.Parse(value);
                    break;
                case "SUID":
                    item.SUID = int.Parse(value);
                    break;
                case "NAME":
                    item.Name = value;
                    break;
                case "SELECTED":
                    // Both SELECTED and ORDERED go through int.Parse, so text such as "true"
                    // throws here rather than being read as a flag.
                    item.Selected = int.Parse(value);
                    break;
                case "ORDERED":
                    item.Ordered = int.Parse(value);
                    break;
                default:
                    break;
            }

        }
    }

    /// <summary>
    /// Unlike the two group classes, this type does not implement ICloneable.
    /// </summary>
    [Serializable]
    public class CategoryItem
    {
        public bool IsChecked { get; set; }
        public int SUID { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Leaves IsChecked false, SUID 0 and Name null, so it can be used with object
        /// initializers.
        /// </summary>
        public CategoryItem()
        {
        }

        public CategoryItem(bool isChecked, int suid, string name)
        {
            IsChecked = isChecked;
            SUID = suid;
            Name = name;
        }

        /// <summary>
        /// Maps each listed ScheduleEnumType to a string read from the localized resources at call
        /// time, so the result follows the current UI culture.
        /// </summary>
        public static string GetCategoryString(ScheduleEnumType type)
        {
            // Any type without a case, such as SCHTYPE_NOCATEGORY, returns this empty string
            // instead of throwing.
            string result = string.Empty;
            switch (type)
            {
                case ScheduleEnumType.SCHTYPE_SCHEDULE:
                    result = Locale.Resources.Res.MNU_CalType_Scheduler; break;
                case ScheduleEnumType.SCHTYPE_ANNIVERSARY:
                    result = Locale.Resources.Res.MNU_CalType_Anniversary; break;
                case ScheduleEnumType.SCHTYPE_MISCELLANEOUS:
                    result = Locale.Resources.Res.MNU_CalType_Other; break;
                case ScheduleEnumType.SCHTYPE_HOLIDAY:
                    result = Locale.Resources.Res.MNU_CalType_Holiday; break;
                case ScheduleEnumType.SCHTYPE_APPOINTMENT:
                    result = Locale.Resources.Res.MNU_CalType_Appointment; break;
                case ScheduleEnumType.SCHTYPE_BUSINESS:
                    result = Locale.Resources.Res.MNU_CalType_Work; break;
                case ScheduleEnumType.SCHTYPE_BUSINESSTRIP:
                    result = Locale.Resources.Res.MNU_CalType_TraverlForWork; break;
                case ScheduleEnumType.SCHTYPE_BIRTHDAY:
                    result = Locale.Resources.Res.MNU_CalType_Birthday; break;
                case ScheduleEnumType.SCHTYPE_CRAMMER:
                    result = Locale.Resources.Res.MNU_CalType_Arcademy; break;
                case ScheduleEnumType.SCHTYPE_CIRCLE:
                    result = Locale.Resources.Res.MNU_CalType_Circle; break;
                case ScheduleEnumType.SCHTYPE_CLUB:
                    result = Locale.Resources.Res.MNU_CalType_BigFamily; break;
                case ScheduleEnumType.SCHTYPE_DRIVE:
                    result = Locale.Resources.Res.MNU_CalType_Driver; break;
                case ScheduleEnumType.SCHTYPE_DINNER:
                    result = Locale.Resources.Res.MNU_CalType_Dinner; break;
                case ScheduleEnumType.SCHTYPE_EDUCATION:
                    result = Locale.Resources.Res.MNU_CalType_School; break;
                case ScheduleEnumType.SCHTYPE_EXAMINATION:
                    result = Locale.Resources.Res.MNU_CalType_Test; break;
                case ScheduleEnumType.SCHTYPE_FEST:
                    result = Locale.Resources.Res.MNU_CalType_Mess; break;
                case ScheduleEnumType.SCHTYPE_FAMBLE:
                    result = Locale.Resources.Res.MNU_CalType_Bet; break;
                case ScheduleEnumType.SCHTYPE_HOBBY:
                    result = Locale.Resources.Res.MNU_CalType_Hobby; break;
                case ScheduleEnumType.SCHTYPE_HAIRSALON:
                    result = Locale.Resources.Res.MNU_CalType_HairBeautyShop; break;
                case ScheduleEnumType.SCHTYPE_IMPORTANT:
                    result = Locale.Resources.Res.MNU_CalType_Important; break;
                case ScheduleEnumType.SCHTYPE_KARAOKE:
                    result = Locale.Resources.Res.MNU_CalType_Song; break;
                case ScheduleEnumType.SCHTYPE_MEETING:
                    result = Locale.Resources.Res.MNU_CalType_Metting; break;
                case ScheduleEnumType.SCHTYPE_PERSONALSCHEDULE:
                    result = Locale.Resources.Res.MNU_CalType_Individual; break;
                case ScheduleEnumType.SCHTYPE_PRIVATE:
                    result = Locale.Resources.Res.MNU_CalType_Private; break;
                case ScheduleEnumType.SCHTYPE_SIDEJOB:
                    // The resource name is used as it stands. GetCategoryIndex checks the same
                    // entry for SCHTYPE_SIDEJOB, so a change here must be mirrored there.
                    result = Locale.Resources.Res.MNU_CalType_; break;
                case ScheduleEnumType.SCHTYPE_SPORTS:
                    result = Locale.Resources.Res.MNU_CalType_Sports; break;
                case ScheduleEnumType.SCHTYPE_SHOPPING:
                    result = Locale.Resources.Res.MNU_CalType_Shopping; break;
                case ScheduleEnumType.SCHTYPE_SICKDAY:
                    result = Locale.Resources.Res.MNU_CalType_Hospital; break;
                case ScheduleEnumType.SCHTYPE_TRAVEL:
                    result = Locale.Resources.Res.MNU_CalType_Travel; break;
                case ScheduleEnumType.SCHTYPE_TRAINING:
                    // SCHTYPE_TRAINING and SCHTYPE_VIEWING read MNU_CalType_1 and MNU_CalType_2.
                    // GetCategoryIndex pairs the same entries with the same types.
                    result = Locale.Resources.Res.MNU_CalType_1; break;
                case ScheduleEnumType.SCHTYPE_VIEWING:
                    result = Locale.Resources.Res.MNU_CalType_2; break;
                case ScheduleEnumType.SCHTYPE_WEDDING:
                    result = Locale.Resources.Res.MNU_CalType_Wedding; break;
                case ScheduleEnumType.SCHTYPE_EVENT:
                    result = Locale.Resources.Res.MNU_CalType_Event; break;
                case ScheduleEnumType.SCHTYPE_SPECIALOCCASION:
                    result = Locale.Resources.Res.MNU_CalType_Special; break;
            };
            // A type whose label round-trips through GetCategoryIndex usually comes back
            // unchanged. It does not when an earlier-checked label is contained in its label, or
            // for unlisted types, whose empty result maps to SCHTYPE_APPOINTMENT.
            return result;
        }
        /// <summary>
        /// Reverse of GetCategoryString. It does a substring search rather than an equality test,
        /// so a label embedded in longer text, or stored with other words around it, still resolves
        /// to its type.
        /// </summary>
        public static ScheduleEnumType GetCategoryIndex(string sCategory)
        {
            // Null or empty input is treated as an appointment, while non-empty text with no match
            // falls to SCHTYPE_NOCATEGORY at the end.
            if (string.IsNullOrEmpty(sCategory))
                return ScheduleEnumType.SCHTYPE_APPOINTMENT;
            // Both the input and each label are uppercased with the invariant culture, so the
            // match ignores letter case and does not depend on the current culture's casing rules.
            string tmp = sCategory.ToUpperInvariant();
            // Checks run in a fixed order and the first label found wins. If one label appears
            // inside another, the type checked earlier is returned even when the longer label was
            // meant, so reordering these tests changes results.
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Scheduler.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_SCHEDULE;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Anniversary.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_ANNIVERSARY;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Other.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_MISCELLANEOUS;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Holiday.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_HOLIDAY;
            // Appointment has both this explicit check and the null-or-empty default, so an
            // appointment label and an empty input give the same type.
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Appointment.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_APPOINTMENT;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Work.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_BUSINESS;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_TraverlForWork.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_BUSINESSTRIP;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Birthday.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_BIRTHDAY;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Arcademy.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_CRAMMER;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Circle.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_CIRCLE;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_BigFamily.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_CLUB;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Driver.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_DRIVE;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Dinner.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_DINNER;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_School.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_EDUCATION;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Test.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_EXAMINATION;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Mess.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_FEST;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Bet.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_FAMBLE;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Hobby.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_HOBBY;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_HairBeautyShop.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_HAIRSALON;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Important.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_IMPORTANT;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Song.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_KARAOKE;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Metting.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_MEETING;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Individual.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_PERSONALSCHEDULE;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Private.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_PRIVATE;
            // Uses the same resource entry that GetCategoryString returns for SCHTYPE_SIDEJOB,
            // keeping the two directions consistent.
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_SIDEJOB;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Sports.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_SPORTS;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Shopping.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_SHOPPING;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Hospital.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_SICKDAY;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Travel.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_TRAVEL;
            // Training and viewing are matched through the numbered resource entries, in the same
            // pairing as GetCategoryString.
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_1.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_TRAINING;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_2.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_VIEWING;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Wedding.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_WEDDING;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Event.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_EVENT;
            if (tmp.Contains(Locale.Resources.Res.MNU_CalType_Special.ToUpperInvariant()))
                return ScheduleEnumType.SCHTYPE_SPECIALOCCASION;
            // Reached only when the text is non-empty and contains none of the labels checked
            // above. GetCategoryString has no case for this value and would turn it into an empty
            // string.
            return ScheduleEnumType.SCHTYPE_NOCATEGORY;            
        }
    }
}
