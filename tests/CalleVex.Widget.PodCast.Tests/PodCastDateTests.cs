using System;
using CalleVex.Widget.PodCast.Common;
using Xunit;

namespace CalleVex.Widget.PodCast.Tests
{
    // The publish dates of feed items, read as GMT.
    public class PodCastDateTests
    {
        [Fact]
        public void DateWithAZoneNameAfterTheOffsetGivesMinValue()
        {
            Assert.Equal(DateTime.MinValue, PodCastUtil.GMTDateTimeFromRFCString("Tue, 10 Jun 2003 04:00:00 +0900 (KST)"));
        }
    }
}
