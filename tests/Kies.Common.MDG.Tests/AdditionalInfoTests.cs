using System.Text;
using Kies.Common.MDG;
using Xunit;

namespace Kies.Common.MDG.Tests
{
    // The backed-up application list travels in the backup file's additional-info block.
    public class AdditionalInfoTests
    {
        [Fact]
        public void BlocksAreWrittenInOrderWithKindIndexAndLength()
        {
            AdditionalInfo info = new AdditionalInfo();
            info.Init(1);
            info.setAddBlock(ADDTYPE.AF_PKG_COUNT, 0, Encoding.UTF8.GetBytes("2"));
            info.setAddBlock(ADDTYPE.AF_PKG_ID, 1, Encoding.UTF8.GetBytes("com.a"));

            byte[] bytes = info.toByte();

            Assert.Equal(info.size(), bytes.Length);
            Assert.Equal(4 + (12 + 1) + (12 + 5), bytes.Length);
            Assert.Equal(2, bytes[0]);
            Assert.Equal((byte)ADDTYPE.AF_PKG_COUNT, bytes[4]);
            Assert.Equal((byte)'2', bytes[16]);
            Assert.Equal((byte)ADDTYPE.AF_PKG_ID, bytes[17]);
            Assert.Equal(1, bytes[21]);
            Assert.Equal(5, bytes[25]);
            Assert.Equal("com.a", Encoding.UTF8.GetString(bytes, 29, 5));
        }
    }
}
