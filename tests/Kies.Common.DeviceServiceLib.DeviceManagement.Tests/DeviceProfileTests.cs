/*
 * Builds a DeviceProfile from a profile XML and a phone info text written to a temporary folder,
 * then checks GetPropertyValue on stored values and on DynamicRequest items. Each run-time item is
 * read from the parsed phone info at its DataPath, given as section:key, and passed through its
 * TypeConverter. Items with Part children read each part and join the results before the item's
 * own converter runs. A last test mixes GetFieldInfo and GetEnumInfo with value reads on a single
 * path.
 */
using System.IO;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.Util;
using Xunit;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.Tests
{
    // Profile values that the device asks for at run time ("DynamicRequest") are read from its
    // phone info and passed through the profile item's TypeConverter.
    public class DeviceProfileTests
    {
        /// <summary>
        /// Plain holds a stored value; every other child is a DynamicRequest item whose Source,
        /// DataPath, TypeConverter and Default attributes drive the run-time read.
        /// </summary>
        private const string Profile =
            "<Applications Version=\"1.0\" Category=\"Phone\">" +
            "<Plain>Stored</Plain>" +
            "<LcdHeight Source=\"PhoneInfoData\" DataPath=\"Display:Sizes\" TypeConverter=\"SizeExtractHeight2\">DynamicRequest</LcdHeight>" +
            "<Volume Source=\"PhoneInfoData\" DataPath=\"Mmda:Volume\" TypeConverter=\"MMDAVolumeCalculate\">DynamicRequest</Volume>" +
            "<Colors Source=\"PhoneInfoData\" TypeConverter=\"TimeTableVersionToColorTable\">DynamicRequest" +
            "<Part DataPath=\"TimeTable:Version\" /><Part DataPath=\"TimeTable:Color1\" /><Part DataPath=\"TimeTable:Missing\" />" +
            "<Part DataPath=\"TimeTable:Color2\" /></Colors>" +
            "<Flags Source=\"PhoneInfoData\">DynamicRequest" +
            "<Part DataPath=\"Feature:Lock\" TypeConverter=\"TrueFalse\" /><Part DataPath=\"Feature:Missing\" TypeConverter=\"IsExist\" /></Flags>" +
            "<Hour Source=\"PhoneInfoData\" DataPath=\"Feature:Missing\" TypeConverter=\"TranserOption\" Default=\"UseSizeTable\">DynamicRequest</Hour>" +
            "<NoSource>DynamicRequest</NoSource>" +
            "</Applications>";

        /// <summary>
        /// The section names match the first half of each DataPath; neither TimeTable nor Feature
        /// has a Missing key, which the missing-value cases depend on.
        /// </summary>
        private const string PhoneInfo =
            "[Display]\r\nSizes=240*320, 480*800\r\n" +
            "[Mmda]\r\nVolume=SKT&10&20&90&30&100\r\n" +
            "[TimeTable]\r\nVersion=6\r\nColor1=255,0,16\r\nColor2=0,128,255\r\n" +
            "[Feature]\r\nLock=yes\r\n";

        private static DeviceProfile Load()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "profile.xml"), Profile);
                File.WriteAllText(Path.Combine(dir, "phoneinfo.txt"), PhoneInfo);

                PhoneInfoParser parser = new PhoneInfoParser();
                parser.Parse(Path.Combine(dir, "phoneinfo.txt"));

                DeviceProfile profile = new DeviceProfile();
                profile.DeviceProfileCore = DeviceManagerLib.DeviceProfileClass.Load(Path.Combine(dir, "profile.xml"));
                // Gives the profile the parsed phone info from which its DynamicRequest items are
                // read.
                profile.SetPhoneInfoHelper(parser);
                return profile;
            }
            finally
            {
                // The folder is removed before any test reads a value, so passing tests show that
                // the parser and the profile keep what they read in memory.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RunTimeValueIsReadFromPhoneInfoAndConverted()
        {
            DeviceProfile profile = Load();

            // Comes from the Version attribute of the root element.
            Assert.Equal("1.0", profile.Version);
            Assert.Equal("Stored", profile.GetPropertyValue("Applications/Plain"));
            // SizeExtractHeight2 turns "240*320, 480*800" into 800, the height of the second size.
            Assert.Equal("800", profile.GetPropertyValue("Applications/LcdHeight"));
        }

        [Fact]
        public void ChildValuesAreJoinedBeforeTheItemConverter()
        {
            // In Colors, 255,0,16 becomes FF0010 and 0,128,255 becomes 0080FF, two hex digits per
            // channel, and the Version part doesn't appear in the result.
            DeviceProfile profile = Load();

            // Children without a converter take PrioritySelect; a missing one shows as "(null)",
            // which the colour table drops.
            Assert.Equal("FF0010, 0080FF", profile.GetPropertyValue("Applications/Colors"));
            // Lock=yes through TrueFalse gives TRUE, the absent Feature:Missing through IsExist
            // gives FALSE, and the two results are joined by "&".
            Assert.Equal("TRUE&FALSE", profile.GetPropertyValue("Applications/Flags"));
        }

        [Fact]
        public void ConverterRulesAndFallbacks()
        {
            DeviceProfile profile = Load();

            // SKT caps the volume at the space left after the memo: 100 - 30 = 70.
            Assert.Equal("70", profile.GetPropertyValue("Applications/Volume"));
            // Nothing from the source or the converter: the item's Default.
            Assert.Equal("UseSizeTable", profile.GetPropertyValue("Applications/Hour"));
            // A run-time item that names no source gives null.
            Assert.Null(profile.GetPropertyValue("Applications/NoSource"));
        }

        [Fact]
        public void ValueFieldInfoAndEnumInfoOfOnePathKeepEachOther()
        {
            DeviceProfile profile = Load();

            Assert.Equal("Stored", profile.GetPropertyValue("Applications/Plain"));
            Assert.Equal("Stored", profile.GetFieldInfo("Applications/Plain").value);
            // GetEnumInfo gives the element's name, while GetFieldInfo gives its text.
            Assert.Equal("Plain", profile.GetEnumInfo("Applications/Plain").name);
            // Reading the value again shows that the two info calls left what the path returns
            // unchanged.
            Assert.Equal("Stored", profile.GetPropertyValue("Applications/Plain"));
        }
    }
}
