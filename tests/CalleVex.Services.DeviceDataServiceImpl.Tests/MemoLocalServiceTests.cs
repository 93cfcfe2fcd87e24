using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;
using Xunit;

namespace CalleVex.Services.DeviceDataServiceImpl.Tests
{
    /// <summary>
    /// A memo file (.smm) saved behind a password. The service's load and save steps run on its
    /// worker thread, whose state changes go through WPF; here they are called directly.
    /// </summary>
    public class MemoLocalServiceTests
    {
        static MemoLocalServiceTests()
        {
            // The log writes through the Windows debug output, which Mono lacks: keep it to
            // fatal messages, as the program's LogLevel setting allows.
            RegistryManager.SetValue("", "LogLevel", ((int)LOG_LEVEL.FATAL).ToString());
        }

        [Fact]
        public void AProtectedMemoFileKeepsItsPasswordWhenSavedAgain()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".smm");
            try
            {
                MemoItems memos = new MemoItems();
                memos.Items.Add(new MemoItem { MemoType = MemoEnumType.MemoItem, Content = "Buy milk" });
                MemoryStream stream = new MemoryStream();
                new XmlSerializer(typeof(MemoItems)).Serialize(stream, memos);
                Assert.True(new StreamCrypto(path).SaveToFileStream(new HeaderData("Version:1.00;", "1234", "SUPER_KEY_PLACEHOLDER", null), stream));

                MemoLocalService service = new MemoLocalService(path, "", null, "1234");
                Assert.Equal(ServiceState.Loaded, Step(service, "LoadSMMThread"));
                Assert.Equal(ServiceState.Saved, Step(service, "SaveSMMFile"));

                StreamCrypto saved = new StreamCrypto(path);
                saved.Initialize();
                Assert.Equal("1234", saved.GetHeaderData().password);
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static ServiceState Step(MemoLocalService service, string name)
        {
            return (ServiceState)typeof(MemoLocalService).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);
        }
    }
}
