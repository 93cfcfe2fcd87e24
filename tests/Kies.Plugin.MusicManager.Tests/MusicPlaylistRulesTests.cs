/*
 * Tests SmartPlaylistProperty, whose conditions are turned into a DataView row filter string and
 * an SQL query. MusicTable provides four rows with known titles and ages. Each test sets
 * conditions and the check flags, builds the filter with GetSmartPlaylistFilter, and counts the
 * rows that a DataView keeps. The tests cover a recent-date window, literal matching of wildcard
 * characters in titles, AND-joining in which an invalid condition is skipped, and the empty filter
 * returned when conditions are not switched on.
 */
using System;
using System.Data;
using Kies.Interface.Multimedia;
using Xunit;

namespace Kies.Plugin.MusicManager.Tests
{
    /// <summary>
    /// The smart playlist rules that the music manager lists its playlists by: the filter of a
    /// smart playlist is the row filter of the music list.
    /// </summary>
    public class MusicPlaylistRulesTests
    {
        /// <summary>
        /// DateAdded holds DateTime ticks as a long, so the filter must compare tick numbers. The
        /// rows are 3, 20, 40 and 40 days old.
        /// </summary>
        private static DataTable MusicTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Title", typeof(string));
            table.Columns.Add("DateAdded", typeof(long));
            table.Rows.Add("new", DateTime.Now.AddDays(-3).Ticks);
            table.Rows.Add("old", DateTime.Now.AddDays(-20).Ticks);
            // "50% off" and "500 days" both contain "50", so a % passed unescaped into a LIKE
            // pattern would also match "500 days".
            table.Rows.Add("50% off", DateTime.Now.AddDays(-40).Ticks);
            table.Rows.Add("500 days", DateTime.Now.AddDays(-40).Ticks);
            return table;
        }

        [Fact]
        public void RecentlyImportedMusicListsOnlyTheTracksAddedInTheRecentTwoWeeks()
        {
            // Built as the music manager's SetDefaultPlayList builds it ("21": 2 weeks).
            SmartPlaylistProperty sp = new SmartPlaylistProperty("Recently Imported Music", EContentsType.Music, true);
            // Of the four rows, only the 3-day-old one falls inside the window; the 20-day-old row
            // must drop out.
            sp.SmartPlaylistConditionList.Add(new SmartPlaylistInfo(SmartPlayCondition.DateAdded, ConditionCompare.IN_THE_RECENT, false, "21", ""));
            sp.IsCheckAndOrCondition = true;
            sp.IsCheckCondition = true;

            // The filter string is passed to DataView as its RowFilter, so it must be valid
            // DataView expression syntax.
            DataView view = new DataView(MusicTable(), sp.GetSmartPlaylistFilter(), "", DataViewRowState.CurrentRows);

            Assert.Equal(EPlaylistType.Smart, sp.PlaylistType);
            Assert.Equal(1, view.Count);
            Assert.Equal("new", view[0]["Title"]);
        }

        [Fact]
        public void TitleConditionMatchesWildcardCharactersLiterally()
        {
            SmartPlaylistProperty sp = new SmartPlaylistProperty("Sale", EContentsType.Music, true);
            // Without escaping, "50%" would match both the "50% off" row and the "500 days" row.
            // The expected count of 1 shows that % is matched as a literal character.
            sp.SmartPlaylistConditionList.Add(new SmartPlaylistInfo(SmartPlayCondition.Title, ConditionCompare.Include, false, "50%", ""));
            sp.IsCheckCondition = true;

            DataView view = new DataView(MusicTable(), sp.GetSmartPlaylistFilter(), "", DataViewRowState.CurrentRows);

            Assert.Equal(1, view.Count);
            Assert.Equal("50% off", view[0]["Title"]);
        }

        [Fact]
        public void ConditionsJoinedByAndAllHoldWhateverConditionIsSkipped()
        {
            SmartPlaylistProperty sp = new SmartPlaylistProperty("Not that day", EContentsType.Music, true);
            // Title contains "0" keeps "50% off" and "500 days". Neither of those rows is 20 days
            // old, so the NotEqual condition keeps both, and the AND gives 2.
            sp.SmartPlaylistConditionList.Add(new SmartPlaylistInfo(SmartPlayCondition.Title, ConditionCompare.Include, false, "0", ""));
            sp.SmartPlaylistConditionList.Add(new SmartPlaylistInfo(SmartPlayCondition.DateAdded, ConditionCompare.NotEqual, false, DateTime.Now.AddDays(-20).ToString(), ""));
            sp.IsCheckAndOrCondition = true;
            sp.IsCheckCondition = true;

            Assert.Equal(2, new DataView(MusicTable(), sp.GetSmartPlaylistFilter(), "", DataViewRowState.CurrentRows).Count);

            // A year that is no number gives no condition and no joiner.
            sp.SmartPlaylistConditionList.Insert(1, new SmartPlaylistInfo(SmartPlayCondition.Year, ConditionCompare.Equal, false, "abc", ""));
            Assert.Equal(2, new DataView(MusicTable(), sp.GetSmartPlaylistFilter(), "", DataViewRowState.CurrentRows).Count);
        }

        [Fact]
        public void UncheckedConditionsListTheWholeLibrary()
        {
            SmartPlaylistProperty sp = new SmartPlaylistProperty("All", EContentsType.Music, true);
            sp.SmartPlaylistConditionList.Add(new SmartPlaylistInfo(SmartPlayCondition.Title, ConditionCompare.Include, false, "new", ""));

            // IsCheckCondition is left false, so the condition is ignored. The filter is empty,
            // and the SQL has no WHERE and ends with the exact spacing "from  Music ".
            Assert.Equal(string.Empty, sp.GetSmartPlaylistFilter());
            Assert.Equal("select * from  Music ", sp.GetSmartPlaylistSQL(EContentsType.Music));
        }
    }
}
