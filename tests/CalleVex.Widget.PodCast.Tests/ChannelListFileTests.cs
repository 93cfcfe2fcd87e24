/*
 * Writes OPML text to temp files and reads it back with OpmlParser, checking which outline
 * elements become channels and which attributes fill them. A round trip exports a library of a
 * group and a loose channel, then reimports it. Each test deletes its temp file in finally, so a
 * failed assertion leaves no file behind.
 */
using System.Collections.Generic;
using System.IO;
using CalleVex.Widget.PodCast;
using CalleVex.Widget.PodCast.Common;
using Xunit;

namespace CalleVex.Widget.PodCast.Tests
{
    // The channel list import and export of the podcast widget (OPML files).
    public class ChannelListFileTests
    {
        [Fact]
        public void ImportReadsChannelsOfGroupsAndTopLevel()
        {
            string path = Path.GetTempFileName();
            // A feed becomes a channel whether it is nested in a group or at top level, and
            // whether it is named by text and xmlUrl or by title and url. The element not named
            // outline is skipped, and the group outline gives no channel of its own, so two
            // channels result in document order.
            File.WriteAllText(path,
                "<?xml version=\"1.0\"?><opml version=\"1.1\"><head><title>t</title></head><body>" +
                "<outline text=\"News\"><outline text=\"Daily\" type=\"rss\" xmlUrl=\"http://127.0.0.1/daily.xml\" htmlUrl=\"http://127.0.0.1/daily\"/></outline>" +
                "<outline title=\"Weekly\" url=\"http://127.0.0.1/weekly.xml\"/>" +
                "<other text=\"ignored\" url=\"http://127.0.0.1/x.xml\"/>" +
                "</body></opml>");
            try
            {
                IList<PodCastChannelInfo> channels = OpmlParser.GetChannelCollectionFromFile(path);

                Assert.Equal(2, channels.Count);
                Assert.Equal("Daily", channels[0].Title);
                Assert.Equal("http://127.0.0.1/daily.xml", channels[0].ChannelURL);
                Assert.Equal("http://127.0.0.1/daily", channels[0].Link);
                Assert.Equal("Weekly", channels[1].Title);
                Assert.Equal("http://127.0.0.1/weekly.xml", channels[1].ChannelURL);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ImportOfAFileThatIsNoXmlGivesNull()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "not a channel list");
            try
            {
                // Content that is not XML makes the import return null rather than throw or give
                // an empty list.
                Assert.Null(OpmlParser.GetChannelCollectionFromFile(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ExportedListImportsBack()
        {
            string path = Path.GetTempFileName();
            PodCastGroupInfo group = new PodCastGroupInfo { Name = "News" };
            group.ChildChannelList.Add(new PodCastChannelInfo { Title = "Daily", ChannelURL = "http://127.0.0.1/daily.xml" });
            // Exporting a group with one child plus a loose channel and importing it again gives
            // both channels in library order, the child first; the group itself does not come back
            // as a channel.
            List<LibraryAreaItem> library = new List<LibraryAreaItem>
            {
                group,
                new PodCastChannelInfo { Title = "Weekly", ChannelURL = "http://127.0.0.1/weekly.xml" },
            };
            try
            {
                Assert.True(OpmlParser.WriteOpmlFileFromLibraryAreaList(path, library));

                IList<PodCastChannelInfo> channels = OpmlParser.GetChannelCollectionFromFile(path);

                Assert.Equal(2, channels.Count);
                Assert.Equal("Daily", channels[0].Title);
                Assert.Equal("http://127.0.0.1/daily.xml", channels[0].ChannelURL);
                Assert.Equal("http://127.0.0.1/weekly.xml", channels[1].ChannelURL);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
