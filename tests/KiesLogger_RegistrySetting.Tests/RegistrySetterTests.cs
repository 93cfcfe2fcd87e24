/*
 * Round-trips the stored log-option dictionary: after a delete the check fails, after a set it
 * passes, and after a second delete it fails again.
 */
using KiesLogger_RegistrySetting;
using Xunit;

public class RegistrySetterTests
{
    [Fact]
    public void SetsChecksAndDeletesTheLogOptions()
    {
        RegistrySetter.DeleteRegistryValue(RegistryPath.RegistryInfoDic);
        Assert.False(RegistrySetter.CheckRegistryValue(RegistryPath.RegistryInfoDic));

        RegistrySetter.SettingRegistryValue(RegistryPath.RegistryInfoDic);
        Assert.True(RegistrySetter.CheckRegistryValue(RegistryPath.RegistryInfoDic));

        RegistrySetter.DeleteRegistryValue(RegistryPath.RegistryInfoDic);
        Assert.False(RegistrySetter.CheckRegistryValue(RegistryPath.RegistryInfoDic));
        // Deleting what is gone already is no error.
        Assert.True(RegistrySetter.DeleteRegistryValue(RegistryPath.RegistryInfoDic));
    }
}
