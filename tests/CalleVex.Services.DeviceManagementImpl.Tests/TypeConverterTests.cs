/*
 * Runs each profile TypeConverter by class name through reflection on the DeviceManagementImpl
 * assembly and checks its string output, including null for input it does not recognize. Inputs
 * are model names or "&"-separated fields.
 */
using System;
using System.Reflection;
using Xunit;

namespace CalleVex.Services.DeviceManagementImpl.Tests
{
    /// <summary>
    /// The converters are found by class name in the service assembly, as the profile reader's
    /// converter factory finds them.
    /// </summary>
    public class TypeConverterTests
    {
        /// <summary>
        /// GetType is called with throwOnError true, so a misspelled converter name fails at lookup
        /// instead of giving a null type.
        /// </summary>
        private static string Convert(string converter, string input)
        {
            Assembly assembly = typeof(DeviceProfile).Assembly;
            Type type = assembly.GetType("CalleVex.Services.DeviceManagementImpl.TypeConverter." + converter, true);
            object instance = Activator.CreateInstance(type);
            return (string)type.GetMethod("Convert").Invoke(instance, new object[] { input });
        }

        [Fact]
        public void ModelNameGivesCarrier()
        {
            Assert.Equal("SKT", Convert("ModelToOperator", "SHW-A110S"));
            Assert.Equal("RENLENIX", Convert("ModelToOperator", "SHW-A110K"));
            Assert.Equal("LGT", Convert("ModelToOperator", "SPH-W8350"));
            Assert.Equal("SKT", Convert("ModelToOperator", "SCH-W760"));
            Assert.Equal("RENLENIX", Convert("ModelToOperator", "GT-S500001"));
            // A model name as short as "GT-S5" gives null from both converters, while the longer
            // names resolve.
            Assert.Null(Convert("ModelToOperator", "GT-S5"));
            Assert.Equal("TRUE", Convert("ModelToSupportContentsStore", "SHW-A110K"));
            Assert.Null(Convert("ModelToSupportContentsStore", "GT-S5"));
        }

        [Fact]
        public void AmpersandFieldsAreSelectedByVersion()
        {
            // The same converter gives "12" for "(null)&&12&7" but null for "(null)&", where no
            // usable field follows.
            Assert.Equal("12", Convert("PrioritySelect", "(null)&&12&7"));
            Assert.Null(Convert("PrioritySelect", "(null)&"));
            // The first field picks the result: 5 with 12 gives "9", 4 with 12 gives "12", and 7
            // gives null.
            Assert.Equal("9", Convert("TimeTableEndMaxSelect", "5&12"));
            Assert.Equal("12", Convert("TimeTableEndMaxSelect", "4&12"));
            Assert.Null(Convert("TimeTableEndMaxSelect", "7&12"));
            // With the same "3&20" fields, the trailing model name decides the answer ("16" or
            // "20"); without a model the result is null.
            Assert.Equal("16", Convert("TimeTableTeacherNameLengthSelect", "3&20&GT-I9000"));
            Assert.Equal("20", Convert("TimeTableTeacherNameLengthSelect", "3&20&SCH-W760"));
            Assert.Null(Convert("TimeTableTeacherNameLengthSelect", "3&20"));
            Assert.Equal("ICON_TYPEB", Convert("DisplayIconToDisplayIconType", "(null)&111"));
            Assert.Equal("NotSupport", Convert("DisplayIconToDisplayIconType", "(null)"));
            Assert.Equal("12", Convert("PlusExtLength", "8"));
        }
    }
}
