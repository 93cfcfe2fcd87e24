/*
 * Checks DeviceProfile lookups over a small XML device profile. It covers slash-separated paths to
 * properties and enumerated Item lists, "@" attribute references into the Links section, and
 * DynamicRequest values resolved by a named TypeConverter with a Default fallback.
 */
using System.Xml;
using CalleVex.Services.DeviceManagementImpl;
using Xunit;

namespace CalleVex.Services.DeviceManagementImpl.Tests
{
    public class DeviceProfileTests
    {
        /// <summary>
        /// The profile core is built straight from a parsed XmlDocument, so no profile file is
        /// read.
        /// </summary>
        private static DeviceProfile Load(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            DeviceProfile profile = new DeviceProfile();
            profile.DeviceProfileCore = new DeviceManagerLib.DeviceProfileClass(doc);
            return profile;
        }

        private const string Profile =
            "<SDP Version='1.0' Category='Device'>" +
            "<Device>" +
            "<ModelName>GT-TEST</ModelName>" +
            "<QuickFixes><ModelDB>" +
            "<Item Name='DisableTranscoding' Value='true' Type='bool'/>" +
            "<Item Name='EnableCalendar' Value='1' Type='int'/>" +
            "</ModelDB></QuickFixes>" +
            "<Links><Drive>Phone</Drive></Links>" +
            "<Storage Target='@Drive' Plain='Card'/>" +
            "<Support Source='Static' TypeConverter='IsExist'>DynamicRequest</Support>" +
            "<Unknown Source='Static' TypeConverter='TrueFalse' Default='FALSE'>DynamicRequest</Unknown>" +
            "</Device>" +
            "</SDP>";

        [Fact]
        public void ReadsVersionPropertiesAndEnumElements()
        {
            DeviceProfile profile = Load(Profile);

            Assert.Equal("1.0", profile.Version);
            Assert.Equal("GT-TEST", profile.GetPropertyValue("Device/ModelName"));
            // A path with no element gives null rather than throwing.
            Assert.Null(profile.GetPropertyValue("Device/Missing"));

            var info = profile.GetEnumInfo("Device/QuickFixes/ModelDB");
            // The two Item children of ModelDB give count 2, each keeping its Name, Value and Type
            // attributes in document order.
            Assert.Equal(2, info.count);
            Assert.Equal("DisableTranscoding", info.elements[0].name);
            Assert.Equal("true", info.elements[0].value);
            Assert.Equal("EnableCalendar", info.elements[1].name);
            Assert.Equal("int", info.elements[1].type);
            Assert.True(profile.CheckItem("Device/QuickFixes"));
            Assert.False(profile.CheckItem("Device/NoSuchItem"));
        }

        [Fact]
        public void AttributeStartingWithAtIsReadThroughTheCategoryLinks()
        {
            DeviceProfile profile = Load(Profile);

            var item = profile.GetProfileItem("Device/Storage");
            // "@Drive" resolves to the Links/Drive text "Phone"; a plain attribute is returned as
            // written, and a missing one gives null.
            Assert.Equal("Phone", item.GetAttribute("Target"));
            Assert.Equal("Card", item.GetAttribute("Plain"));
            Assert.Null(item.GetAttribute("None"));
        }

        [Fact]
        public void DynamicRequestGoesThroughTheNamedConverterAndFallsBackToDefault()
        {
            DeviceProfile profile = Load(Profile);

            // IsExist sees the requested value and reports it present.
            Assert.Equal("TRUE", profile.GetPropertyValue("Device/Support"));
            // TrueFalse knows no such value and gives null, so the Default attribute is used.
            Assert.Equal("FALSE", profile.GetPropertyValue("Device/Unknown"));
        }
    }
}
