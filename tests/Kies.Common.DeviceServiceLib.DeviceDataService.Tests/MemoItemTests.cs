/*
 * Checks the SQL text MemoItem builds when updating memo record 5, which has no content set.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Xunit;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Tests
{
    public class MemoItemTests
    {
        [Fact]
        public void UpdateQueryOfMemoWithNoContentWritesEmptyDetail()
        {
            MemoItem item = new MemoItem { RecordID = 5 };

            // With no content, DETAIL is set to an empty quoted string; the double space before
            // DETAIL is part of the expected text.
            Assert.Equal("Update MEMOS set  DETAIL = '' where id = 5", MemoItem.UpdateMemoQuery(item, false));
        }
    }
}
