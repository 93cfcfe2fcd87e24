using CalleVex.Common.Util.VCardUtil;
using Xunit;

namespace CalleVex.Common.Tests
{
    public class VCardTests
    {
        // vCard lines fill the card: a number with its kinds and speed dial, an address whose
        // quoted-printable parts are decoded.
        [Fact]
        public void ParsesTelephoneAndEncodedAddress()
        {
            VCard card = new VCard();
            card.Parse("TEL", "CELL;PREF", "010-1234\\;9;3");
            card.Parse("ADR", "HOME;ENCODING=QUOTED-PRINTABLE", ";;=EC=84=9C=EC=9A=B8 1;City;;12345;KR");

            Assert.Equal("010-1234;9", card.Phone[0].Number);
            Assert.Equal(PhoneNumberType.Cellular | PhoneNumberType.Preferred, card.Phone[0].Type);
            Assert.Equal(3, card.Phone[0].ShortCut);
            Assert.Equal("\uC11C\uC6B8 1", card.Address[0].Street);
            Assert.Equal("City", card.Address[0].Locality);
            Assert.Equal("12345", card.Address[0].PostalCode);
        }
    }
}
