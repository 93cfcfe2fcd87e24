using System;
using System.IO;
using Kies.Plugin.AStore.Models;
using Xunit;

namespace AStorePlugin.Tests
{
    /// <summary>
    /// A downloaded package wrapped into the plug-in's .app file, read back and unpacked again.
    /// </summary>
    public class AppFileTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public AppFileTests()
        {
            Directory.CreateDirectory(_folder);
            // The download folder the plug-in's start sets from the host's folder.
            Type settings = typeof(AStoreAppFileInfo).Assembly.GetType("Kies.Plugin.AStore.Properties.Settings");
            object current = settings.GetProperty("Default").GetValue(null);
            settings.GetProperty("DefaultAppDownloadFolder").SetValue(current, _folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void PackageOfEightKilobytesComesBackWhole()
        {
            byte[] package = new byte[8180];
            new Random(7).NextBytes(package);
            File.WriteAllBytes(_folder + "\\" + "P1.zip", package);

            AStoreAppFileInfo created = new AStoreAppFileInfo();
            created.title = "Memo";
            created.productID = "P1";
            created.Thumbnail = new byte[4];
            Assert.True(created.CreateAppFile("P1.zip"));

            // Read without the store's hash check: the stand-in crypto component computes no hash.
            AStoreAppFileInfo read = new AStoreAppFileInfo(created.FilePath, false);
            Assert.Equal("Memo", read.title);
            Assert.True(read.ExtractOriginalFile(_folder + "\\" + "out.zip"));
            Assert.Equal(package, File.ReadAllBytes(_folder + "\\" + "out.zip"));
        }
    }
}
