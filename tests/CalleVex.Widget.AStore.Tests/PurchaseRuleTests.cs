using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using Xunit;

namespace CalleVex.Widget.AStore.Tests
{
    // Whether a product may be taken without buying it: only what the store marks free.
    public class PurchaseRuleTests
    {
        [Fact]
        public void OnlyAProductTheStoreMarksFreeSkipsTheBuy()
        {
            Assert.True(new Product { FreeYN = "true" }.IsFreeProduct());
            Assert.False(new Product { FreeYN = "false" }.IsFreeProduct());
            Assert.False(new Product { FreeYN = "Y" }.IsFreeProduct());
        }
    }
}
