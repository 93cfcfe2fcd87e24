/*
 * Builds three options under a fresh per-run key: one that is set, one whose value is absent and
 * one whose subkey is absent. DeleteRegistryValue must still return true and remove the one value
 * that exists.
 */
using System.Collections.Generic;
using KiesLogger_CoreLibrary;
using Microsoft.Win32;
using Xunit;

public class RegistrySetterTests
{
    [Fact]
    public void DeletingOptionsThatAreNotSetDoesNotThrow()
    {
        string subKey = @"Software\KiesLoggerTest\" + System.Guid.NewGuid().ToString("N");
        Dictionary<string, RegistryInfo> options = new Dictionary<string, RegistryInfo>
        {
            { "set", new RegistryInfo(RootType.CURRENTUSER, subKey, "LogLevel", 0, RegistryValueKind.DWord) },
            { "valueMissing", new RegistryInfo(RootType.CURRENTUSER, subKey, "STATIC_SETTING", 2, RegistryValueKind.DWord) },
            { "keyMissing", new RegistryInfo(RootType.CURRENTUSER, subKey + @"\none", "LogLevel", 0, RegistryValueKind.DWord) },
        };
        Registry.SetValue(options["set"].KeyName, "LogLevel", 0, RegistryValueKind.DWord);

        Assert.True(RegistrySetter.DeleteRegistryValue(options));

        Assert.Null(Registry.GetValue(options["set"].KeyName, "LogLevel", null));
        // Removes the per-run key so that repeated runs leave nothing under the test subkey.
        Registry.CurrentUser.DeleteSubKeyTree(subKey);
    }
}
