/*
 * Exercises DownloaderUtil against the current user's DeviceDB registry key and the file system.
 * It writes and then deletes a device's recovery record together with its firmware binary, and it
 * checks that a BROADCOM3G emergency record without a stored version is left out of the recovery
 * list. It also turns Android version strings into their labelled display form. Each registry test
 * works under a GUID-named device key and removes that key afterwards.
 */
using System;
using System.IO;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader;
using Kies.Interface.Device;
using Microsoft.Win32;
using Xunit;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader.Tests
{
    public class DownloaderUtilTests
    {
        [Fact]
        public void FailedDownloadIsKeptForRecoveryUntilItsBinaryIsDeleted()
        {
            string deviceID = "FusTest" + Guid.NewGuid().ToString("N");
            string key = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\" + deviceID;
            string binary = Path.Combine(Path.GetTempPath(), deviceID + ".tar");
            File.WriteAllText(binary, "firmware");
            // The binary is made read-only, yet DeleteRecoveryRegInfo must still remove it.
            File.SetAttributes(binary, FileAttributes.ReadOnly);
            // Only the device's own subkey is removed in finally, so the DeviceDB parent created
            // here stays.
            Registry.CurrentUser.CreateSubKey(@"Software\Quavilor\Kies\DeviceDB").Close();
            try
            {
                DownloaderUtil.WriteRecoveryRegInfo("ADGSM", deviceID, binary, true);
                Assert.Equal("true", Registry.GetValue(key, "EmergencyMode", null));
                Assert.Equal(binary, Registry.GetValue(key, "EmergencyFilePath", null));
                Assert.False(string.IsNullOrEmpty(Registry.GetValue(key, "LastUpdate", null) as string));

                // Deleting keeps the values but resets them: EmergencyMode becomes "false" and the
                // file path value is cleared, while the binary itself is deleted.
                DownloaderUtil.DeleteRecoveryRegInfo(deviceID);
                Assert.Equal("false", Registry.GetValue(key, "EmergencyMode", null));
                Assert.Equal("", Registry.GetValue(key, "EmergencyFilePath", null));
                Assert.False(File.Exists(binary));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Quavilor\Kies\DeviceDB\" + deviceID, false);
                if (File.Exists(binary))
                {
                    // File.Delete fails on a read-only file, so the attribute is cleared before
                    // the leftover binary is removed.
                    File.SetAttributes(binary, FileAttributes.Normal);
                    File.Delete(binary);
                }
            }
        }

        [Fact]
        public void BroadcomRecordWithoutAStoredVersionIsLeftOutOfTheRecoveryList()
        {
            string key = @"Software\Quavilor\Kies\DeviceDB\FusTest" + Guid.NewGuid().ToString("N");
            RegistryKey record = Registry.CurrentUser.CreateSubKey(key);
            record.SetValue("EmergencyMode", "true");
            record.SetValue("DevicePlatform", "BROADCOM3G");
            record.Close();
            try
            {
                // Assert.Empty needs the whole list to be empty, so any other emergency record
                // already under DeviceDB would also fail this check.
                Assert.Empty(DownloaderUtil.GetRecoveryRegList());
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }

        [Fact]
        public void AndroidVersionsAreShownByPart()
        {
            UpdateDeviceInfo info = new UpdateDeviceInfo();
            info.DevicePlatform = "ADGSM";
            info.TypeOfDevice = DeviceType.Phone;
            info.ModelName = "GT-I9000";
            // Each string holds three slash-separated parts. For these inputs, the last three
            // characters of the first part become PDA, those of the third become PHONE and those
            // of the second become CSC, so I9000XXJF3, I9000OXAJF3 and I9000XXJF1 give PDA:JF3 /
            // PHONE:JF1 / CSC:JF3.
            info.DisplayFirmwareVersion = "I9000XXJF3/I9000OXAJF3/I9000XXJF1/";
            info.DisplayNewVersion = "I9000XXJP2/I9000OXAJP2/I9000XXJP1/";

            DownloaderUtil.GetDisplayUpdateInfo(info);

            Assert.Equal("PDA:JF3 / PHONE:JF1 / CSC:JF3", info.DisplayFirmwareVersion);
            Assert.Equal("PDA:JP2 / PHONE:JP1 / CSC:JP2", info.DisplayNewVersion);
            Assert.Equal("GT-I9000", info.DisplayModelName);
        }
    }
}
