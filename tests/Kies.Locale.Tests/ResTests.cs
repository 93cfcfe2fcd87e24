using System.Globalization;
using Kies.Locale.Resources;
using Xunit;

namespace Kies.Locale.Tests
{
    public class ResTests
    {
        [Fact]
        public void PropertiesFindTheirTextInTheEmbeddedNeutralResources()
        {
            Assert.Equal("MNU_News", Res.MNU_News);
            Assert.Equal("MSG_FWU_POPUP5", Res.MSG_FWU_POPUP5);
        }

        [Fact]
        public void AnotherCultureFallsBackToTheNeutralText()
        {
            CultureInfo saved = Res.Culture;
            try
            {
                Res.Culture = new CultureInfo("de-DE");
                Assert.Equal("account_addfile", Res.account_addfile);
            }
            finally
            {
                Res.Culture = saved;
            }
        }
    }
}
