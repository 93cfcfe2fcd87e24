using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using FirmwareUpdate.Agent.Enum;
using Xunit;

namespace FirmwareUpdate.Agent.Tests
{
    public class FirmwareUpdateAgentTests
    {
        private static byte[] Read(string path)
        {
            return File.ReadAllBytes(path);
        }

        // The constructors show a WPF window, which Mono can't load; the step that the constructors
        // take first is called on its own.
        private static void CreateKeyAndIV()
        {
            object agent = FormatterServices.GetUninitializedObject(typeof(FirmwareUpdateAgent));
            typeof(FirmwareUpdateAgent).GetMethod("CreatSaveKeyAndIVForCrypt", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(agent, null);
        }

        [Fact]
        public void KeyAndIVAreWrittenTwiceAndAreTheSameEachTime()
        {
            // Mono takes the application data folder from XDG_CONFIG_HOME: keep it out of the profile.
            string home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "FirmwareUpdateAgentTest" + Guid.NewGuid().ToString("N"))).FullName;
            string config = Path.Combine(home, "config");
            string previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            string tempKey = Path.GetTempPath() + @"\zlrkqt";
            string tempIV = Path.GetTempPath() + @"\dkdlqmdlrkqt";
            try
            {
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\Kies\FirmwareUpdate";

                CreateKeyAndIV();
                byte[] key = Read(tempKey);
                byte[] iv = Read(tempIV);
                Assert.Equal(32, key.Length);
                Assert.Equal(16, iv.Length);
                Assert.Equal(key, Read(appData + @"\zlrkqt"));
                Assert.Equal(iv, Read(appData + @"\dkdlqmdlrkqt"));
                Assert.NotEqual(key, iv);

                CreateKeyAndIV();
                Assert.Equal(key, Read(tempKey));
                Assert.Equal(iv, Read(tempIV));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
                File.Delete(tempKey);
                File.Delete(tempIV);
                Directory.Delete(home, true);
            }
        }

        // The device host's firmware update with no phone connected, driven as 010's FUSAgentHelper
        // drives the agent: its constructor's first agent call answers, the agent is set up, finds no
        // update information (the update keeps its own NoInitialized result) and does not start.
        [Fact]
        public void WithNoPhoneTheUpdateEndsInItsOwnFailure()
        {
            FirmwareUpdateAgent agent = (FirmwareUpdateAgent)FormatterServices.GetUninitializedObject(typeof(FirmwareUpdateAgent));
            typeof(FirmwareUpdateAgent).GetMethod("CallNative_SetCallerProgram", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(agent, new object[] { (int)ProgramCaller.Kies });

            Assert.True(agent.Initialize("0", "GT-I9000", "GT-I9000", "", "", "", "", "BROADCOM3G", "true", "", "", "", "", 0, "", (int)FUSUpdateBinaryType.HomeBinary, "", ""));
            FUSUpdateInfo info = agent.GetUpdateInfo_ZLog(FUSUpdateBinaryType.HomeBinary);
            Assert.Equal((int)FUSErrorCode.NoInitialized, info.ErrorCode);
            Assert.Null(info.LatestDisplayVersion);
            Assert.False(agent.StartFUS(0, "true", (int)FUSUpdateBinaryType.HomeBinary));
        }
    }
}
