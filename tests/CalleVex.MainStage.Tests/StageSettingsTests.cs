/*
 * Each test writes stage settings through RegistryManager and reads them back. xUnit creates a new
 * instance for every test and disposes it afterwards, and Dispose deletes the whole Setting key,
 * so each test starts from unset values.
 */
using System;
using CalleVex.Common.Util;
using Microsoft.Win32;
using Xunit;

namespace CalleVex.MainStage.Tests
{
    // The settings that the main stage's settings screens (054) write and the stage reads back,
    // kept under HKEY_CURRENT_USER\Software\Quavilor\Kies (a file-backed registry under Mono).
    public class StageSettingsTests : IDisposable
    {
        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Quavilor\Kies\Setting", false);
        }

        [Fact]
        public void AppearanceSavedByTheSettingScreenIsReadBackAndUnsetValuesGiveDefaults()
        {
            // These checks hold only while the Setting key is empty: when unset, the fill type
            // reads Stretch and auto start reads true.
            Assert.Equal(RegistryManager.SettingImageFillType.Stretch, RegistryManager.GetAppearanceSelectedBackgroundImageFilltype());
            Assert.True(RegistryManager.IsAutoStartWhenDeviceConnect());

            RegistryManager.SetAppearanceBackImageCount(2);
            // Each background image path is stored under its index; only index 1 is written and
            // read back here.
            RegistryManager.SetAppearanceBackImagePath(1, @"C:\stage.jpg");
            RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(RegistryManager.SettingImageFillType.Tile);
            RegistryManager.SetAppearanceUseBackImage(true);
            RegistryManager.SetAutoStartWhenDeviceConnect(false);

            Assert.Equal(2, RegistryManager.GetAppearanceBackImageCount());
            Assert.Equal(@"C:\stage.jpg", RegistryManager.GetAppearanceBackImagePath(1));
            Assert.Equal(RegistryManager.SettingImageFillType.Tile, RegistryManager.GetAppearanceSelectedBackgroundImageFilltype());
            Assert.True(RegistryManager.IsAppearanceUseBackImage());
            Assert.False(RegistryManager.IsAutoStartWhenDeviceConnect());
        }

        [Fact]
        public void PuttingOffTheUpdateIsKeptUntilItIsCleared()
        {
            DateTime day = DateTime.Today.AddDays(3);
            RegistryManager.SetUpdateTime(day);
            // The date comes back unchanged; Today plus three days has no time part, so only whole
            // days are tested.
            Assert.Equal(day, RegistryManager.GetUpdateTime());

            RegistryManager.DelUpdateTime();
            // Once the date is deleted, the getter answers DateTime.MinValue instead of the old
            // date.
            Assert.Equal(DateTime.MinValue, RegistryManager.GetUpdateTime());
        }

        [Fact]
        public void ApplyingTheSettingsTellsTheListeners()
        {
            int calls = 0;
            RegistryEventHandler handler = () => calls++;
            RegistryManager.RegistryChanged += handler;
            // CallRegistryChanged raises the event for the handlers attached at that moment. The
            // first call makes calls 1; the second comes after the handler is removed and leaves
            // it at 1.
            RegistryManager.CallRegistryChanged();
            RegistryManager.RegistryChanged -= handler;
            RegistryManager.CallRegistryChanged();
            Assert.Equal(1, calls);
        }
    }
}
