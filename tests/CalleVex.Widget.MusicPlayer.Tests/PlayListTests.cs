/*
 * Drives the play list's sort comparer with an in-memory DataTable of paths and titles. It reaches
 * the internal MusicItemCompare through reflection to check its two match modes: by album and item
 * id when built from a MusicItem, and by exact path when built from a string.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using CalleVex.Widget.MusicPlayer;
using Xunit;

namespace CalleVex.Widget.MusicPlayer.Tests
{
    // The music player's play list rules that run without WPF: sorting file paths by the title
    // their row holds, and finding a track of the play order again.
    public class PlayListTests
    {
        [Fact]
        public void PathsSortByTheTitleOfTheirRow()
        {
            DataTable table = new DataTable();
            table.Columns.Add("FilePath", typeof(string));
            table.Columns.Add("Title", typeof(string));
            table.PrimaryKey = new[] { table.Columns["FilePath"] };
            table.Rows.Add(@"C:\m\1.mp3", "Zebra");
            table.Rows.Add(@"C:\m\2.mp3", "Apple");
            table.Rows.Add(@"C:\m\3.mp3", "Mango");

            ArrayList paths = new ArrayList { @"C:\m\1.mp3", @"C:\m\2.mp3", @"C:\m\3.mp3" };
            // Paths are ordered by the Title of their row, not by the path text: titles Zebra,
            // Apple, Mango put paths 2, 3, 1 in that order.
            paths.Sort(new FilePathTitleComparer { FilePathTable = table });

            Assert.Equal(new object[] { @"C:\m\2.mp3", @"C:\m\3.mp3", @"C:\m\1.mp3" }, paths.ToArray());
        }

        [Fact]
        public void APathWithoutRowComesFirst()
        {
            DataTable table = new DataTable();
            table.Columns.Add("FilePath", typeof(string));
            table.Columns.Add("Title", typeof(string));
            table.PrimaryKey = new[] { table.Columns["FilePath"] };
            table.Rows.Add(@"C:\m\1.mp3", "Apple");

            IComparer comparer = new FilePathTitleComparer { FilePathTable = table };

            // A path with no row compares as -1, so it sorts ahead of the path that has one.
            Assert.Equal(-1, comparer.Compare(@"C:\m\gone.mp3", @"C:\m\1.mp3"));
        }

        [Fact]
        public void PlayOrderFindsATrackByAlbumAndItemOrByExactPath()
        {
            // All three items share item id 7 and differ only in album id or in the letter case of
            // the path, so each assertion isolates one field.
            MusicItem track = new MusicItem { nAlbumID = 0, nItemID = 7, strFilePath = @"C:\m\a.mp3" };
            MusicItem sameIdOtherAlbum = new MusicItem { nAlbumID = 3, nItemID = 7, strFilePath = @"C:\m\a.mp3" };
            MusicItem otherCase = new MusicItem { nAlbumID = 0, nItemID = 7, strFilePath = @"C:\M\A.mp3" };

            object byItem = NewCompare(track);
            Assert.True(Equals(byItem, "EqualsMusicItem", track));
            Assert.False(Equals(byItem, "EqualsMusicItem", sameIdOtherAlbum));
            Assert.False(Equals(byItem, "EqualsFilepath", track));

            object byPath = NewCompare(@"C:\m\a.mp3");
            Assert.True(Equals(byPath, "EqualsFilepath", sameIdOtherAlbum));
            // A string key matches only a path equal in letter case too, and neither key kind
            // answers the other kind's check.
            Assert.False(Equals(byPath, "EqualsFilepath", otherCase));
            Assert.False(Equals(byPath, "EqualsMusicItem", track));
        }

        // MusicItemCompare is internal to the widget.
        private static object NewCompare(object key)
        {
            // Passing true makes GetType throw if the name does not resolve, so a renamed type
            // fails the test instead of yielding null.
            Type type = typeof(MusicItem).Assembly.GetType("CalleVex.Widget.MusicPlayer.MusicItemCompare", true);
            return Activator.CreateInstance(type, key);
        }

        private static bool Equals(object compare, string method, MusicItem item)
        {
            // Finds a public instance method by name and unboxes its result to bool; a name with
            // no such method leaves GetMethod null and the call throws.
            return (bool)compare.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance).Invoke(compare, new object[] { item });
        }
    }
}
