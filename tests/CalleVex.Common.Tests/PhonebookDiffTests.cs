using System.Collections.Generic;
using CalleVex.Common.Data;
using Xunit;

namespace CalleVex.Common.Tests
{
    public class PhonebookDiffTests
    {
        // A contact that gains an anniversary reports only that field; its unchanged birthday,
        // which sits at another position in the new data, is not reported.
        [Fact]
        public void DiffPairsFieldsByKey()
        {
            Dictionary<string, string> oldData = new Dictionary<string, string>
            {
                { "FirstName", "John" },
                { "Birthday", "2000-01-01 00:00:00Z" },
            };
            Dictionary<string, string> newData = new Dictionary<string, string>
            {
                { "FirstName", "John" },
                { "Anniversary", "2010-05-05 00:00:00Z" },
                { "Birthday", "2000-01-01 00:00:00Z" },
            };

            Dictionary<string, string> diff = PhonebookItem.GetDataDiff(oldData, newData);

            Assert.Single(diff);
            Assert.Equal("2010-05-05 00:00:00Z", diff["Anniversary"]);
        }
    }
}
