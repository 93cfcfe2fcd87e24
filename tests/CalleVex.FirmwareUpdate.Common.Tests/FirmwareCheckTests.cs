/*
 * Checks the firmware-update client against a local FUS server built by FusServer, which answers
 * each request with a reply function and records it as a path and body pair. Check builds a
 * GT-I9000 device on Current, runs GetUpdateInformation, and returns the result together with the
 * updated device info, the error and the single request body. The tests cover four things: an
 * update being offered, the failure causes, the service-center login, and the upgrade log. The log
 * is reported at most once per Prepare, and its path and fields depend on the device and the
 * Prepare flag.
 */
using System.Linq;
using CalleVex.FirmwareUpdate.Common;
using CalleVex.FirmwareUpdate.Tests;
using Xunit;

namespace CalleVex.FirmwareUpdate.Common.Tests
{
    public class FirmwareCheckTests
    {
        /// <summary>
        /// The firmware version the device reports. A server reply naming this same string counts
        /// as no update.
        /// </summary>
        private const string Current = "I9000XXJP1/I9000OXAJP1/I9000XXJP1";

        private static UpdateDeviceInfo Phone()
        {
            return new UpdateDeviceInfo { DevicePlatform = "BROADCOM3G", ModelName = "GT-I9000", FirmwareVersion = Current, ProductCode = "XEU" };
        }

        /// <summary>
        /// The server lives only inside the using block, so its recorded requests are read before
        /// it is disposed. Single() also makes the check fail if GetUpdateInformation sent no
        /// request, or more than one.
        /// </summary>
        private static bool Check(string reply, out UpdateDeviceInfo info, out FirmwareUpdateInfo.FirmwareException error, out string request)
        {
            using (var server = new FusServer(body => reply))
            {
                info = Phone();
                // The error starts at NoError, so any other value afterwards was set by
                // GetUpdateInformation.
                error = new FirmwareUpdateInfo.FirmwareException(FirmwareUpdateInfo.FirmwareException.ErrorType.NoError, "");
                bool result = FirmwareUpdateInfo.GetUpdateInformation(ref info, ref error);
                request = server.Requests.Single().Value;
                Assert.Equal("/MS_TEST/msfus.php", server.Requests.Single().Key);
                return result;
            }
        }

        [Fact]
        public void NewerFirmwareOnTheServerIsOffered()
        {
            UpdateDeviceInfo info;
            FirmwareUpdateInfo.FirmwareException error;
            string request;
            // Reply takes a status and then name and value pairs, as they are paired throughout
            // this file.
            string reply = FusServer.Reply("200", "GSM_SUPPORT_HIDDEN", "0", "LATEST_FW_VERSION", "I9000XXJP5/I9000OXAJP5/I9000XXJP5",
                "LATEST_DISPLAYVERSION", "JP5", "DESCRIPTION", "Fixes", "BINARY_URI", "http://127.0.0.1/fw.bin");

            Assert.True(Check(reply, out info, out error, out request));
            Assert.Contains("<DEVICE_MODEL_NAME><Data>GT-I9000</Data></DEVICE_MODEL_NAME>", request);
            Assert.Contains("<DEVICE_FW_VERSION><Data>" + Current + "</Data></DEVICE_FW_VERSION>", request);
            Assert.Equal("I9000XXJP5/I9000OXAJP5/I9000XXJP5", info.NewVersion);
            Assert.Equal("JP5", info.DisplayNewVersion);
            Assert.Equal("Fixes", info.Description);
            // The download address has no property of its own and is read back from the received
            // items in FWInfo.
            Assert.Equal("http://127.0.0.1/fw.bin", info.FWInfo.GetItemFromRecv("BINARY_URI").Data);
        }

        [Fact]
        public void NoUpdateWhenTheDeviceIsCurrentOrTheServerFails()
        {
            UpdateDeviceInfo info;
            FirmwareUpdateInfo.FirmwareException error;
            string request;

            // A server version equal to the device's gives LatestVersion, not an offer.
            Assert.False(Check(FusServer.Reply("200", "GSM_SUPPORT_HIDDEN", "0", "LATEST_FW_VERSION", Current), out info, out error, out request));
            Assert.Equal(FirmwareUpdateInfo.FirmwareException.ErrorType.LatestVersion, error.Error);

            // The device's firmware is newer than the server's.
            Assert.False(Check(FusServer.Reply("200", "GSM_SUPPORT_HIDDEN", "0", "LATEST_FW_VERSION", "I9000XXJP0/I9000OXAJP0/I9000XXJP0"), out info, out error, out request));
            Assert.Equal(FirmwareUpdateInfo.FirmwareException.ErrorType.LatestVersion, error.Error);

            // A reply whose status is not 200 gives NoValidData. A reply with unclosed XML gives
            // IncorrectXML, and an empty reply gives EmptyResponse.
            Assert.False(Check(FusServer.Reply("404"), out info, out error, out request));
            Assert.Equal(FirmwareUpdateInfo.FirmwareException.ErrorType.NoValidData, error.Error);

            Assert.False(Check("<FUSMsg><FUSBody>", out info, out error, out request));
            Assert.Equal(FirmwareUpdateInfo.FirmwareException.ErrorType.IncorrectXML, error.Error);

            Assert.False(Check("", out info, out error, out request));
            Assert.Equal(FirmwareUpdateInfo.FirmwareException.ErrorType.EmptyResponse, error.Error);
        }

        [Fact]
        public void ServiceCenterLogInChecksThePasswordTheServerGives()
        {
            // Every login is answered with the same password, so the result depends only on the
            // password the client was given.
            using (var server = new FusServer(body => FusServer.Reply("200", "PASSWORD", "secret")))
            {
                Assert.True(ServiceCenterLogIn.SendServiceCenterLogIn(new ServiceCenterLogIn("secret")));
                Assert.False(ServiceCenterLogIn.SendServiceCenterLogIn(new ServiceCenterLogIn("guess")));
                Assert.Contains("<DEVICE_PLATFORM><Data>SERVICE</Data></DEVICE_PLATFORM>", server.Requests[0].Value);
            }
        }

        [Fact]
        public void UpgradeResultIsReportedOnce()
        {
            using (var server = new FusServer(body => "OK"))
            {
                UpdateDeviceInfo info = Phone();
                info.PhoneNumber = "0101234567";
                info.NewVersion = "I9000XXJP5/I9000OXAJP5/I9000XXJP5";
                var log = new Log();
                log.Prepare(info, false);
                log.SetStartUpgradeTime();
                // SendFail right after SendSuccess sends nothing, as the Single() below shows:
                // only the first report after a Prepare goes out.
                log.SendSuccess();
                log.SendFail();

                var sent = server.Requests.Single();
                Assert.Equal("/MS_TEST/serverlog.php", sent.Key);
                Assert.Contains("<LOG_REPORT><Data>1</Data></LOG_REPORT>", sent.Value);
                Assert.Contains("<LOG_SITE_CODE><Data>1</Data></LOG_SITE_CODE>", sent.Value);
                Assert.Contains("<LOG_DEVICE_UPDATE_VERSION><Data>I9000XXJP5/I9000OXAJP5/I9000XXJP5</Data></LOG_DEVICE_UPDATE_VERSION>", sent.Value);
                // With the first Prepare, the phone number is left out of the log.
                Assert.DoesNotContain("0101234567", sent.Value);

                info.DevicePlatform = "MP3";
                // Preparing again lets another report go out. With platform MP3 and the flag true,
                // it goes to the mp3 log path and carries the phone number.
                log.Prepare(info, true);
                log.SendFail();
                Assert.Equal("/MS_TEST/serverlog_mp3.php", server.Requests[1].Key);
                Assert.Contains("<LOG_REPORT><Data>2</Data></LOG_REPORT>", server.Requests[1].Value);
                Assert.Contains("<LOG_PHONE_NO><Data>0101234567</Data></LOG_PHONE_NO>", server.Requests[1].Value);
            }
        }

        // A download that fails before the upgrade starts is reported as a failure.
        [Fact]
        public void FailureBeforeTheUpgradeIsReported()
        {
            using (var server = new FusServer(body => "OK"))
            {
                var log = new Log();
                log.Prepare(Phone(), false);
                // SetStartUpgradeTime is never called here, yet the failure is still reported with
                // code 2.
                log.SendFail();

                Assert.Contains("<LOG_REPORT><Data>2</Data></LOG_REPORT>", server.Requests.Single().Value);
            }
        }
    }
}
