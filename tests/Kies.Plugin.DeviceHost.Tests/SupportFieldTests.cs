/*
 * Tests the field tables of the sync conflict popup for contacts, schedules and memos, using a
 * stub profile. The stub answers field lookups from a dictionary keyed by section and numeric key,
 * and item checks from a set of IDs. Each table row pairs a localized field name with a left and a
 * right support text. The contact analysis also sets a ref flag: it ends false when the two sides
 * differ and true for two absent profiles.
 */
using System.Collections.Generic;
using System.Linq;
using Kies.Interface.Device;
using Kies.Locale.Resources;
using Xunit;

namespace Kies.Plugin.DeviceHost.Tests
{
    // The sync conflict popup's field table: each data field of the phone (left) against the
    // other side (right), read from the two device profiles.
    public class SupportFieldTests
    {
        // A device profile that holds the given field entries, by key or by key and section.
        private class Profile : IDeviceProfile
        {
            /// <summary>
            /// Keyed by section + ":" + numeric key; a null section concatenates as empty, giving
            /// ":N".
            /// </summary>
            public readonly Dictionary<string, DataFieldInfo> Fields = new Dictionary<string, DataFieldInfo>();
            /// <summary>
            /// CheckItem returns true only for the IDs added here.
            /// </summary>
            public readonly HashSet<int> Items = new HashSet<int>();

            public Profile With(object key, int maxLength = 0, string value = null, string section = null)
            {
                // The enum key is cast to its int value. A second call with the same key and
                // section replaces the earlier entry.
                Fields[section + ":" + (int)key] = new DataFieldInfo { maxLength = maxLength, value = value };
                return this;
            }

            public DataFieldInfo GetFieldInfo(int ePath) { return GetFieldInfo(ePath, null); }
            public DataFieldInfo GetFieldInfo(int ePath, string param)
            {
                DataFieldInfo info;
                // A null param finds the entries added without a section.
                return Fields.TryGetValue(param + ":" + ePath, out info) ? info : null;
            }
            /// <summary>
            /// The uint overloads cast to int and share the int lookups.
            /// </summary>
            public DataFieldInfo GetFieldInfo(uint ePath) { return GetFieldInfo((int)ePath, null); }
            public bool CheckItem(int ePath) { return Items.Contains(ePath); }
            public bool CheckItem(uint ePath) { return CheckItem((int)ePath); }

            /// <summary>
            /// The remaining members answer nothing: null, false or the caller's default. Lookups
            /// by path or for enum info therefore never find an entry.
            /// </summary>
            public string ConvProfilePath(int ePath) { return null; }
            public IProfileItem GetProfileItem(string path) { return null; }
            public string GetPropertyValue(string path) { return null; }
            public string GetPropertyValue(string path, string attrib) { return null; }
            public string GetAttributeValue(string path, string attr) { return null; }
            public DataFieldInfo GetFieldInfo(string path) { return null; }
            public EnumInfo GetEnumInfo(string path) { return null; }
            public bool CheckItem(string path) { return false; }
            public IProfileItem GetProfileItem(int ePath) { return null; }
            public string GetPropertyValue(int ePath) { return null; }
            public bool GetPropertyValueBoolean(int ePath, bool defaultvalue) { return defaultvalue; }
            public string GetAttributeValue(int ePath, string attr) { return null; }
            public EnumInfo GetEnumInfo(int ePath) { return null; }
            public EnumInfo GetEnumInfo(int ePath, string param) { return null; }
            public bool SupportUpgradeModel { get; set; }
            public string Version { get { return null; } }
            public string Category { get; set; }
        }

        private static SupportFieldDataItem Row(IEnumerable<SupportFieldDataItem> rows, string field)
        {
            // Single throws if the field is missing or appears twice, so each lookup also checks
            // that the row is unique.
            return rows.Single(r => r.FieldName == field);
        }

        [Fact]
        public void ContactFieldsOfBothSidesAreCompared()
        {
            // Traced through the asserts: a maxLength of 0 reads Support, -1 reads Infinite and 30
            // reads Support, while fields with no entry, such as title and image, read NotSupport.
            var phone = new Profile()
                .With(PROFILECATEGORY_PHONEBOOK.FIRSTNAME, 0)
                .With(PROFILECATEGORY_PHONEBOOK.LASTNAME, -1)
                .With(PROFILECATEGORY_PHONEBOOK.GROUP, 30);
            // Starts true so the test can show the analysis clears it when the phone's profile and
            // the absent right side differ.
            bool all = true;

            SupportFieldDataItems rows = SupportFieldDataItems.AnalyzeProfile(phone, null, ref all);

            Assert.False(all);
            Assert.Equal(Res.MSG_SupportFieldSupport, Row(rows, Res.MNU_FirstName).LeftSupportContent);
            Assert.Equal(Res.MSG_SupportFieldInfinite, Row(rows, Res.MNU_FirstName).RightSupportContent);
            Assert.Equal(Res.MSG_SupportFieldInfinite, Row(rows, Res.MNU_LastName).LeftSupportContent);
            Assert.Equal(Res.MSG_SupportFieldSupport, Row(rows, Res.MNU_Group).LeftSupportContent);
            Assert.Equal(Res.MSG_SupportFieldNotSupport, Row(rows, Res.MNU_Title).LeftSupportContent);
            Assert.Equal(Res.MSG_SupportFieldNotSupport, Row(rows, Res.MNU_Image).LeftSupportContent);

            bool same = false;
            // With both profiles null the flag is set to true, even though it started false.
            SupportFieldDataItems.AnalyzeProfile(null, null, ref same);
            Assert.True(same);
        }

        [Fact]
        public void VersionEntryPicksPhotoFieldAndDomesticDates()
        {
            // The "Android" version entry makes the image row depend on PHOTOEXT: it reads Support
            // here and NotSupport on the domestic side, which lacks that entry.
            var android = new Profile()
                .With(PROFILECATEGORY_PHONEBOOK.EXCEED_VERSION, value: "Android")
                .With(PROFILECATEGORY_PHONEBOOK.PHOTOEXT);
            // With KIND02 set to "1", the birthday reads NotSupport despite its own BIRTHDAY entry
            // and the anniversary reads Support. The "extend" value on FIRSTNAME adds the Custom
            // marker in parentheses.
            var domestic = new Profile()
                .With(PROFILECATEGORY_PHONEBOOK.EXCEED_VERSION, value: "domestic")
                .With(PROFILECATEGORY_PHONEBOOK.EXCEED_FIELD_KIND02, value: "1")
                .With(PROFILECATEGORY_PHONEBOOK.BIRTHDAY)
                .With(PROFILECATEGORY_PHONEBOOK.FIRSTNAME, value: "extend");
            bool all = true;

            SupportFieldDataItems rows = SupportFieldDataItems.AnalyzeProfile(android, domestic, ref all);

            Assert.Equal(Res.MSG_SupportFieldSupport, Row(rows, Res.MNU_Image).LeftSupportContent);
            Assert.Equal(Res.MSG_SupportFieldNotSupport, Row(rows, Res.MNU_Image).RightSupportContent);
            Assert.Equal(Res.MSG_SupportFieldNotSupport, Row(rows, Res.MNU_Birthday).RightSupportContent);
            Assert.Equal(Res.MSG_SupportFieldSupport, Row(rows, Res.MNU_Anniversary).RightSupportContent);
            Assert.Equal(Res.MSG_SupportFieldSupport + " (" + Res.MNU_Custom + ")", Row(rows, Res.MNU_FirstName).RightSupportContent);
        }

        // A domestic phone's KIND02 entry without a value counts as a missing one: the birthday
        // is supported and the anniversary is not.
        [Fact]
        public void DomesticKindEntryWithoutValueGivesTheBirthday()
        {
            var domestic = new Profile()
                .With(PROFILECATEGORY_PHONEBOOK.EXCEED_VERSION, value: "DOMESTIC")
                .With(PROFILECATEGORY_PHONEBOOK.EXCEED_FIELD_KIND02);
            bool all = true;

            SupportFieldDataItems rows = SupportFieldDataItems.AnalyzeProfile(domestic, null, ref all);

            Assert.Equal(Res.MSG_SupportFieldSupport, Row(rows, Res.MNU_Birthday).LeftSupportContent);
            Assert.Equal(Res.MSG_SupportFieldNotSupport, Row(rows, Res.MNU_Anniversary).LeftSupportContent);
        }

        [Fact]
        public void ScheduleAndMemoFieldsAreReadFromThePhonesSection()
        {
            // The same profile serves both tables through its sections. The start time sits under
            // "Appointment" and reads Support, while the alarm under "Schedule" reads NotSupport.
            // The memo's DATE entry under "Memo" gives its Time row Support.
            var phone = new Profile()
                .With(schedule_kind.STARTTIME, section: "Appointment")
                .With(schedule_kind.ALARM, section: "Schedule")
                .With(memo_kind.DATE, section: "Memo");
            // Marks the appointment type as present for CheckItem; with it, the schedule fields
            // found are those of the "Appointment" section.
            phone.Items.Add((int)PROFILECATEGORY_SCHEDULE.APPOINTMENT_TYPE);

            ScheduleSupportFieldDataItems schedule = ScheduleSupportFieldDataItems.AnalyzeProfile(phone, null);
            MemoSupportFieldDataItems memo = MemoSupportFieldDataItems.AnalyzeProfile(phone, null);

            // The schedule table has eight rows whether or not the profile has entries for them.
            Assert.Equal(8, schedule.Count);
            Assert.Equal(Res.MSG_SupportFieldSupport, Row(schedule, Res.MNU_StartTime).LeftSupportContent);
            Assert.Equal(Res.MSG_SupportFieldNotSupport, Row(schedule, Res.MNU_Alarm).LeftSupportContent);
            Assert.Equal(Res.MSG_SupportFieldNotSupport, Row(schedule, Res.MNU_Title).LeftSupportContent);
            Assert.Equal(Res.MSG_SupportFieldNotSupport, Row(memo, Res.MNU_Contents).LeftSupportContent);
            Assert.Equal(Res.MSG_SupportFieldSupport, Row(memo, Res.MNU_Time).LeftSupportContent);
        }
    }
}
