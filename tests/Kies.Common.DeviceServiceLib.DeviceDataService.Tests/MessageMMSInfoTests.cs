/*
 * Checks that an MMS message's read-report and delivery-report flags survive a round trip: a
 * message built from default save data is saved, rebuilt from that data, and both flags read true.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Xunit;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Tests
{
    public class MessageMMSInfoTests
    {
        [Fact]
        public void ReportFlagsStayAsTheyWereAfterSaveAndLoad()
        {
            // Stored 0 in the phone DB means that reports are asked for.
            MessageMMSInfo message = new MessageMMSInfo(new MessageMMSInfoSaveData());

            MessageMMSInfo loaded = new MessageMMSInfo(message.GetSaveData());

            Assert.True(loaded.ReadReport);
            Assert.True(loaded.DeliveryReport);
        }
    }
}
