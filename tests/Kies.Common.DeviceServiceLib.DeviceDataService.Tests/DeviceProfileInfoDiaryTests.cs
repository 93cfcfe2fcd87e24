/*
 * Checks that the diary profile info lists as supported fields the event categories a device
 * profile reports. A stub profile answers CheckItem from a set of field paths and gives null,
 * false or the passed default for every other query. The private InitializeEvent step is called by
 * reflection with that stub, and the schedule types of the resulting fields are compared in order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Device;
using Xunit;
using ScheduleEnumType = CalleVex.Common.Data.ScheduleEnumType;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Tests
{
    public class DeviceProfileInfoDiaryTests
    {
        // A calendar profile that lists the given event categories and no field details.
        private class CategoriesProfile : IDeviceProfile
        {
            /// <summary>
            /// The field paths this profile reports as present. Duplicates passed to the
            /// constructor collapse into one entry.
            /// </summary>
            private readonly HashSet<int> _items;
            public CategoriesProfile(params int[] items) { _items = new HashSet<int>(items); }
            public bool CheckItem(int ePath) { return _items.Contains(ePath); }
            /// <summary>
            /// The uint path is cast to int before the lookup, so it matches the int overload for
            /// any path up to int.MaxValue.
            /// </summary>
            public bool CheckItem(uint ePath) { return _items.Contains((int)ePath); }
            /// <summary>
            /// Paths given as strings are never reported, so only numeric field paths count here.
            /// </summary>
            public bool CheckItem(string path) { return false; }
            public string ConvProfilePath(int ePath) { return null; }
            public IProfileItem GetProfileItem(string path) { return null; }
            public IProfileItem GetProfileItem(int ePath) { return null; }
            public string GetPropertyValue(string path) { return null; }
            public string GetPropertyValue(string path, string attrib) { return null; }
            public string GetPropertyValue(int ePath) { return null; }
            public bool GetPropertyValueBoolean(int ePath, bool defaultvalue) { return defaultvalue; }
            public string GetAttributeValue(string path, string attr) { return null; }
            public string GetAttributeValue(int ePath, string attr) { return null; }
            public DataFieldInfo GetFieldInfo(string path) { return null; }
            public DataFieldInfo GetFieldInfo(int ePath) { return null; }
            public DataFieldInfo GetFieldInfo(uint ePath) { return null; }
            public DataFieldInfo GetFieldInfo(int ePath, string param) { return null; }
            public EnumInfo GetEnumInfo(string path) { return null; }
            public EnumInfo GetEnumInfo(int ePath) { return null; }
            public EnumInfo GetEnumInfo(int ePath, string param) { return null; }
            public bool SupportUpgradeModel { get; set; }
            public string Version { get { return null; } }
            public string Category { get; set; }
        }

        [Fact]
        public void EventCategoriesOfTheProfileAreListedAsSupported()
        {
            DeviceProfileInfoDiary info = new DeviceProfileInfoDiary();

            // InitializeEvent is non-public, so it is found with NonPublic and Instance binding
            // flags and invoked on a freshly constructed info.
            typeof(DeviceProfileInfoDiary).GetMethod("InitializeEvent", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(info, new object[] { new CategoriesProfile(Fieldtype.EVENT_SCHEDULE, Fieldtype.EVENT_ANNIVERSARY) });

            // Assert.Equal on arrays compares element by element, so this also fixes the order:
            // schedule before anniversary.
            Assert.Equal(new[] { ScheduleEnumType.SCHTYPE_SCHEDULE, ScheduleEnumType.SCHTYPE_ANNIVERSARY },
                info.SupportDataFields.Select(field => field.TypeValue).ToArray());
        }
    }
}
