/*
 * Tests SqlBuilderCommon's assembly of INSERT column and value lists. The builder is created by
 * reflection from its name and called with ref strings that collect the columns and values. A
 * shared first flag controls the separator placed between entries.
 */
using System;
using Kies.Plugin.SyncProviderLib.SQLBuilder;
using Xunit;

namespace Kies.Plugin.SyncProviderLib.Tests
{
    public class SqlBuilderTests
    {
        [Fact]
        public void AddInsertField_adds_matching_columns_in_step_with_escaped_values()
        {
            // The phone providers get their builder from SQLBuilderFactory (the common builder).
            Type common = typeof(SQLBuilderBase).Assembly.GetType("Kies.Plugin.SyncProviderLib.SQLBuilder.SqlBuilderCommon");
            // The constructor's single argument is given as null.
            SQLBuilderBase builder = (SQLBuilderBase)Activator.CreateInstance(common, new object[] { null });
            bool first = true;
            string columns = "";
            string values = "";

            // The field name matches the column, so the entry is added. The quote in O'Neil is
            // doubled to ''.
            Assert.True(builder.AddInsertField("FIRST_NAME", "FIRST_NAME", "O'Neil", ref first, ref columns, ref values));
            Assert.False(builder.AddInsertField("LAST_NAME", "FIRST_NAME", "x", ref first, ref columns, ref values));
            Assert.False(builder.AddInsertField("NOTE", "NOTE", null, ref first, ref columns, ref values));
            Assert.True(builder.AddInsertFieldEx("TEL_NUM", "TEL_NUM_1", "010", true, ref first, ref columns, ref values));

            // The first entry gets a leading space, and later ones ", " plus a space.
            // AddInsertFieldEx wrote the column as TEL_NUM_1.
            Assert.Equal(" FIRST_NAME,  TEL_NUM_1", columns);
            Assert.Equal(" 'O''Neil',  '010'", values);
        }
    }
}
