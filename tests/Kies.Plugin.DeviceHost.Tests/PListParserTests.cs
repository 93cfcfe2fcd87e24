/*
 * Builds a binary property list with the Claunia.PropertyList writer and reads it back through
 * PListParser.doParse. The top-level array comes back as a Dictionary keyed by element index, and
 * each dictionary comes back as a Dictionary<string, object>.
 */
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
            // The value is read through ToString and int.Parse, so the test does not depend on
            // which numeric type the parser returns.
            Assert.Equal(12, int.Parse(((Dictionary<string, object>)plist[0])["ABUid"].ToString()));
            Assert.Equal(345, int.Parse(((Dictionary<string, object>)plist[1])["ABUid"].ToString()));
        }
    }
}
