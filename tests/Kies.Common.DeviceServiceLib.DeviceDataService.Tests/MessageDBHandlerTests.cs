/*
 * Calls the message handler's private schema reader on an object made without its constructor, and
 * checks the column names it takes from schema text indented with spaces and a tab.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Tests
{
    public class MessageDBHandlerTests
    {
        [Fact]
        public void SchemaGivesEveryColumnNameWhenLinesAreIndented()
        {
            // The handler's constructor makes app-data folders; reading the schema needs none of it.
            Type type = typeof(Calendar.TaskDeviceDataStore).Assembly.GetType("Kies.Common.DeviceServiceLib.DeviceDataService.MessageDBHandler");
            object handler = FormatterServices.GetUninitializedObject(type);
            string[] columns = (string[])type.GetMethod("MakeSchemaArray", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(handler, new object[] { "MODE TEXT,\r\n    FOLDER TEXT,\r\n\tSENDER TEXT" });
            // ID and SUID come first, then each column name taken from before its type, in schema
            // order, though the text names neither ID nor SUID.
            Assert.Equal(new[] { "ID", "SUID", "MODE", "FOLDER", "SENDER" }, columns);
        }
    }
}
