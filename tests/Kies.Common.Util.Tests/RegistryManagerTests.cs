using System;
using Kies.Interface.Util;
using Microsoft.Win32;
using Xunit;

namespace Kies.Common.Util.Tests
{
    // Settings of the program under HKEY_CURRENT_USER\Software\Quavilor\Kies2.0 (a file-backed registry under Mono).
    public class RegistryManagerTests : IDisposable
    {
        private const string TestKey = @"\KiesCommonUtilTests";
        private readonly object _savedLogLevel = Registry.GetValue(RegistryManager.Root, "LogLevel", null);

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Quavilor\Kies2.0" + TestKey, false);
            using (RegistryKey root = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0", true))
            {
                if (_savedLogLevel != null)
                    root.SetValue("LogLevel", _savedLogLevel, RegistryValueKind.DWord);
                else if (root != null)
                    root.DeleteValue("LogLevel", false);
            }
        }

        [Fact]
        public void ValueSetIsReadBackAndMissingOrOtherTypedValuesGiveTheDefault()
        {
            RegistryManager.SetValue<int>(TestKey, "NotifyUpdate", 0, RegistryValueKind.DWord);
            RegistryManager.SetValue<string>(TestKey, "Name", "text", RegistryValueKind.String);

            Assert.Equal(0, RegistryManager.GetValue(TestKey, "NotifyUpdate", 1));
            Assert.Equal(7, RegistryManager.GetValue(TestKey, "Missing", 7));
            Assert.Equal(7, RegistryManager.GetValue(TestKey, "Name", 7));
        }

        [Fact]
        public void LogLevelOutOfRangeFallsBackToDebug()
        {
            RegistryManager.SetValue<int>(string.Empty, "LogLevel", (int)LOG_LEVEL.ERROR, RegistryValueKind.DWord);
            Assert.Equal(LOG_LEVEL.ERROR, RegistryManager.LogLevel);

            RegistryManager.SetValue<int>(string.Empty, "LogLevel", 9, RegistryValueKind.DWord);
            Assert.Equal(LOG_LEVEL.DEBUG, RegistryManager.LogLevel);
        }
    }
}
