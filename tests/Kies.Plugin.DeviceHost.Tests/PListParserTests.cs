using System;
using System.Collections.Generic;
using System.Text;
using Claunia.PropertyList;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using Xunit;

namespace Kies.Plugin.DeviceHost.Tests
{
    public class PListParserTests
    {
        // The MDG conversion reads the Apple backup's contact bookmarks: a binary list of
        // dictionaries whose ABUid it takes by index.
        [Fact]
        public void ReadsTheBookmarkIdsOfABinaryList()
        {
            NSArray list = new NSArray(2);
            NSDictionary first = new NSDictionary();
            first.Add("ABUid", new NSNumber(12));
            NSDictionary second = new NSDictionary();
            second.Add("ABUid", new NSNumber(345));
            list.Add(first);
            list.Add(second);
            byte[] data = BinaryPropertyListWriter.WriteToArray(list);

            Dictionary<int, object> plist = (Dictionary<int, object>)new PListParser().doParse(data);

            Assert.Equal(2, plist.Count);
            Assert.Equal(12, int.Parse(((Dictionary<string, object>)plist[0])["ABUid"].ToString()));
            Assert.Equal(345, int.Parse(((Dictionary<string, object>)plist[1])["ABUid"].ToString()));
        }

        [Fact]
        public void TurnsEachXmlValueIntoItsPlainKind()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict>"
                + "<key>Name</key><string>Phone</string>"
                + "<key>Locked</key><true/>"
                + "<key>Ratio</key><real>1.5</real>"
                + "<key>Blob</key><data>AQID</data>"
                + "<key>When</key><date>2011-05-06T07:08:09Z</date>"
                + "<key>Items</key><array><integer>7</integer></array>"
                + "</dict></plist>";

            Dictionary<string, object> dict = (Dictionary<string, object>)new PListParser().doParse(Encoding.UTF8.GetBytes(xml));

            Assert.Equal("Phone", dict["Name"]);
            Assert.Equal(true, dict["Locked"]);
            Assert.Equal(1.5, dict["Ratio"]);
            Assert.Equal(new byte[] { 1, 2, 3 }, dict["Blob"]);
            Assert.Equal(new DateTime(2011, 5, 6, 7, 8, 9, DateTimeKind.Utc), ((DateTime)dict["When"]).ToUniversalTime());
            Assert.Equal(7L, ((Dictionary<int, object>)dict["Items"])[0]);
        }
    }
}
