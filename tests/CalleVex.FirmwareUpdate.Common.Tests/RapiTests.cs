using System;
using Xunit;

namespace CalleVex.FirmwareUpdate.Common.Tests
{
    public class RapiTests
    {
        // The firmware update's link to a Windows Mobile handset with none connected: nothing is
        // written to a handset, and reading its device information (as UpdateDeviceInfo does for a
        // WINCE or WINKR device) ends in Rapi's own error, which 075's update check answers as no update.
        [Fact]
        public void NoHandsetAnswers()
        {
            Rapi rapi = new Rapi();
            Assert.False(rapi.SetDownModeChange());
            Assert.Throws<ObjectDisposedException>(() => rapi.GetDeviceInfo());
        }
    }
}
