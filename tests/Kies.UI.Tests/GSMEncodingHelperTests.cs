using Kies.UI.Controls;
using Xunit;

namespace Kies.UI.Tests
{
    // SIM contact fields: how many bytes a text takes on the SIM (GSM 7-bit, or one of the UCS2 forms).
    public class GSMEncodingHelperTests
    {
        private const int SimUcs2CodePage = 9999;

        private static int SimSize(string text)
        {
            return GSMEncodingHelper.WmGetSimCodeSizeN(SimUcs2CodePage, text.ToCharArray(), text.Length);
        }

        [Fact]
        public void OnlyTheTwoSimCodePagesAreSim()
        {
            Assert.True(GSMEncodingHelper.IsSimCodePage(9999));
            Assert.True(GSMEncodingHelper.IsSimCodePage(9998));
            Assert.False(GSMEncodingHelper.IsSimCodePage(949));
        }

        [Fact]
        public void GsmTextTakesOneBytePerCharacterAndTwoForExtensionCharacters()
        {
            Assert.Equal(5, SimSize("Kim 1"));
            Assert.Equal(4, SimSize("a[b"));
            Assert.Equal(4, SimSize("a\u20ACb"));
        }

        [Fact]
        public void Ucs2SizeDependsOnTheSpreadOfNonGsmCharacters()
        {
            // same 128-character block: 3-byte header and one byte a character
            Assert.Equal(3 + 3, SimSize("\u0410\u042F1"));
            // different blocks within 0x7F: 4-byte header
            Assert.Equal(4 + 2, SimSize("\u047F\u0480"));
            // wider: two bytes a character and one more
            Assert.Equal(2 * 2 + 1, SimSize("\uAC00\u0410"));
        }

        [Fact]
        public void BacktickIsSizedAsAUcs2Character()
        {
            Assert.Equal(3 + 3, SimSize("a`b"));
        }
    }
}
