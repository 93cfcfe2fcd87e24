/*
 * Tests MemoryFilter and Util. MemoryFilter narrows a DataTable to the rows whose Position column
 * names one memory, and maps memory types to position names and back. It also builds DataView
 * RowFilter text for searches and memory conditions, and picks free playlist names; Util formats
 * byte counts for the status bar. MusicTable's four rows hold the positions "in", "out_add1", "in"
 * and "in_2", so each memory type matches a known subset.
 */
using System.Data;
using System.Globalization;
using System.Threading;
using Kies.Plugin.DeviceCommonLib;
using Xunit;

namespace Kies.Plugin.DeviceCommonLib.Tests
{
    public class DeviceListRulesTests
    {
        private static DataTable MusicTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("FileName");
            table.Columns.Add("FilePath");
            table.Columns.Add("Position");
            table.Rows.Add("a.mp3", "/Music/a.mp3", "in");
            table.Rows.Add("b.mp3", "/Music/b.mp3", "out_add1");
            table.Rows.Add("c.mp3", "/Music/c.mp3", "in");
            table.Rows.Add("d.mp3", "/Music/d.mp3", "in_2");
            // Accepting the changes makes the rows Unchanged. A later Delete then only marks a row
            // as Deleted and leaves it in Rows, instead of removing it as it would for an Added
            // row.
            table.AcceptChanges();
            return table;
        }

        [Fact]
        public void MemoryRadioSelectsOnlyTheRowsOfThatMemory()
        {
            DataTable table = MusicTable();
            // c.mp3 ("in") stays in Rows as Deleted. The single internal row, a.mp3, shows that
            // deleted rows are skipped and that "in_2" (d.mp3) is a different memory from "in".
            table.Rows[2].Delete();

            // The music list's radio buttons set INTERNAL / EXTERNAL_1, the e-book's Internal /
            // External: all name the same memories.
            DataTable internalRows = MemoryFilter.Filter(table, EMemoryType.INTERNAL);
            DataTable externalRows = MemoryFilter.Filter(table, EMemoryType.External);

            Assert.Single(internalRows.Rows);
            Assert.Equal("a.mp3", internalRows.Rows[0]["FileName"]);
            Assert.Single(externalRows.Rows);
            Assert.Equal("b.mp3", externalRows.Rows[0]["FileName"]);
            // ALL does no filtering and hands back the same table instance, not a copy.
            Assert.Same(table, MemoryFilter.Filter(table, EMemoryType.ALL));
        }

        [Fact]
        public void ListWithoutPositionsIsNotFiltered()
        {
            DataTable albums = new DataTable();
            albums.Columns.Add("title");
            albums.Rows.Add("Trip");

            // A table without a Position column comes back as the same instance, whatever memory
            // is asked for.
            Assert.Same(albums, MemoryFilter.Filter(albums, EMemoryType.Internal_2));
        }

        [Fact]
        public void PositionNamesMapBackToTheirMemory()
        {
            foreach (EMemoryType type in new[] { EMemoryType.Internal_1, EMemoryType.Internal_2, EMemoryType.Internal_3, EMemoryType.external_1, EMemoryType.external_2 })
            {
                // Each listed memory type survives the round trip through its position name.
                Assert.Equal(type, MemoryFilter.MemoryTypeOf(MemoryFilter.PositionOf(type)));
            }
            // A position name that matches no memory maps to Total.
            Assert.Equal(EMemoryType.Total, MemoryFilter.MemoryTypeOf("unknown"));
        }

        [Fact]
        public void SearchMatchesQuotesAndWildcardsLiterally()
        {
            DataTable table = MusicTable();
            // The single quote delimits string literals in DataColumn expressions, so the search
            // text has to be escaped for this row to be found.
            table.Rows.Add("don't stop.mp3", "/Music/x.mp3", "in");
            table.Rows.Add("100% pure.mp3", "/Music/y.mp3", "in");
            // This row differs from the one above only by the '%'. A single match for "100%"
            // therefore shows that LIKE's wildcard is matched as a literal character.
            table.Rows.Add("100 pure.mp3", "/Music/z.mp3", "in");

            table.DefaultView.RowFilter = MemoryFilter.SearchFilter(table, "don't");
            Assert.Equal(1, table.DefaultView.Count);

            table.DefaultView.RowFilter = MemoryFilter.SearchFilter(table, "100%");
            Assert.Equal(1, table.DefaultView.Count);
            Assert.Equal("100% pure.mp3", table.DefaultView[0]["FileName"]);

            table.DefaultView.RowFilter = MemoryFilter.SearchFilter(table, "");
            // An empty search matches every row: the four from MusicTable plus the three added
            // here.
            Assert.Equal(7, table.DefaultView.Count);
        }

        [Fact]
        public void SearchWithinOneMemoryKeepsBothConditions()
        {
            DataTable table = MusicTable();

            // The returned condition is concatenated straight onto another expression, so it has
            // to bring its own joining text. Together with the LIKE it keeps only b.mp3, the
            // "out_add1" row.
            table.DefaultView.RowFilter = "FileName LIKE '%mp3%'" + MemoryFilter.PositionCondition(EMemoryType.EXTERNAL_1, true);
            Assert.Equal(1, table.DefaultView.Count);
            Assert.Equal("b.mp3", table.DefaultView[0]["FileName"]);

            // Total adds no condition, so appending its empty string leaves an expression
            // unchanged.
            Assert.Equal(string.Empty, MemoryFilter.PositionCondition(EMemoryType.Total, true));
        }

        [Fact]
        public void NewPlaylistTakesTheFirstFreeName()
        {
            Assert.Equal("New playlist", MemoryFilter.UniqueName("New playlist", new[] { "Party" }));
            // The bare name and "(1)" are taken, so "(2)" is the first free one, even though "(3)"
            // is also in use.
            Assert.Equal("New playlist (2)", MemoryFilter.UniqueName("New playlist", new[] { "New playlist", "New playlist (1)", "New playlist (3)" }));
        }

        [Fact]
        public void StatusBarSizeUsesTheLargestWholeUnit()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes '.' as the decimal separator; the finally block restores
            // the thread's culture even if an assert fails.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("0 Bytes", Util.GetFileSize(0));
                Assert.Equal("1023 Bytes", Util.GetFileSize(1023));
                // 1536 / 1024 = 1.5, so KB is the largest unit that gives at least 1; 1023 stays
                // in bytes, and 2·1024³ gives exactly "2 GB".
                Assert.Equal("1.5 KB", Util.GetFileSize(1536));
                Assert.Equal("2 GB", Util.GetFileSize(2L * 1024 * 1024 * 1024));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
