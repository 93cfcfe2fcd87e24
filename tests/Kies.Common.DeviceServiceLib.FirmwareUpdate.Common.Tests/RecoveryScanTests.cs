/*
 * Checks that FirmwareUpdateInfo.NeedFirmwareUpdateRecovery reports nothing to recover when
 * DeviceDB holds an emergency record of a BROADCOM3G device that has a model name but no stored
 * version value.
 */
using System;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Microsoft.Win32;
using Xunit;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.Tests
{
    public class RecoveryScanTests
    {
        [Fact]
        public void BroadcomRecordWithoutAStoredVersionNeedsNoRecovery()
        {
            // A fresh GUID in the key name keeps the record apart from any existing one, and the
            // finally block removes its whole subtree.
            string key = @"Software\Quavilor\Kies\DeviceDB\FusTest" + Guid.NewGuid().ToString("N");
            RegistryKey record = Registry.CurrentUser.CreateSubKey(key);
            record.SetValue("EmergencyMode", "true");
            record.SetValue("DevicePlatform", "BROADCOM3G");
            record.SetValue("Model Name", "GT-S5230");
            record.Close();
            try
            {
                Assert.False(FirmwareUpdateInfo.NeedFirmwareUpdateRecovery());
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }
    }
}
