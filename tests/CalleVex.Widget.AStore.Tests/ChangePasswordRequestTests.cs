using CalleVex.Widget.AStore.Controllers;
using Xunit;

namespace CalleVex.Widget.AStore.Tests
{
    // The password change request: each password reaches the store whole, whatever it holds.
    public class ChangePasswordRequestTests
    {
        [Fact]
        public void PasswordWithAnAmpersandStaysOneValue()
        {
            string query = new MyProfileChangePasswordRequestArgs("old&pass1", "new&pass2").GetArgumentStrings;

            Assert.Equal("?newPassword=new%26pass2&currentPassword=old%26pass1", query);
        }
    }
}
