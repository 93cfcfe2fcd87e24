using CalleVex.Common.Util;
using Xunit;

namespace CalleVex.Common.Tests
{
    public class ToWebSettingTests
    {
        // The to-web dialog names the sites in lower case and the site panels in capitals: both
        // must read and write the same setting of a site, and no other site's.
        [Fact]
        public void SiteSettingIsSharedByBothNamesOfTheSite()
        {
            RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Daum, true);
            RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.navermyblog, false);
            Assert.False(RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.NaverBlog));
            Assert.True(RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.daum));

            RegistryManager.SetToWebRememberID(RegistryManager.SettingToWebType.Kaixin, true);
            RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.Kaixin, "me");
            Assert.True(RegistryManager.IsToWebRememberID(RegistryManager.SettingToWebType.kaixin));
            Assert.Equal("me", RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.kaixin));
            Assert.NotEqual("me", RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.RenRen));

            RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.NaverBlog, true);
            RegistryManager.SetToWebRememberID(RegistryManager.SettingToWebType.Kaixin, false);
            RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.Kaixin, "");
        }
    }
}
