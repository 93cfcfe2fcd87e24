using System;
using Microsoft.Win32;
using Xunit;

namespace Kies.Common.Util.Tests
{
    // The environment settings the host hands to plug-ins, on the file-backed registry under Mono.
    public class EnvironVarTests : IDisposable
    {
        /// <summary>
        /// Every value these tests may write, so clearing them leaves the key as the suite found
        /// it.
        /// </summary>
        private static readonly string[] Names = { "DefaultFolder", "DefaultPhotoFolder", "DefaultVideoFolder", "DefaultAudioFolder",
            "DefaultPIMSFolder", "DefaultBackupFolder", "DefaultPodcastFolder", "DefaultEbookFolder", "DefaultApplicationFolder",
            "DefaultRingtoneFolder", "DefaultStoryAlbumFolder", "Locale", "IsNotAskConvertDelay" };

        public EnvironVarTests()
        {
            // Clears values an earlier run may have left, so every test starts with none of them.
            Dispose();
        }

        public void Dispose()
        {
            // CreateSubKey makes sure the key exists. DeleteValue with false does not throw for a
            // missing value.
            using (RegistryKey root = Registry.CurrentUser.CreateSubKey(@"Software\Quavilor\Kies2.0"))
            {
                foreach (string name in Names)
                    root.DeleteValue(name, false);
            }
        }

        [Fact]
        public void FoldersFollowTheDefaultFolderUntilInitDefaultFolderWritesThem()
        {
            EnvironVar environVar = new EnvironVar();
            RegistryManager.SetValue<string>(string.Empty, "DefaultFolder", "/data/kies", RegistryValueKind.String);
            // With no folder values stored, the photo folder is derived from DefaultFolder, so
            // "/data/kies" gives "/data/kies/Photo".
            Assert.Equal(System.IO.Path.Combine("/data/kies", "Photo"), environVar.DefaultPhotoFolder);

            // From here on the derived folders are stored, so a later change of DefaultFolder
            // leaves them where they are.
            environVar.InitDefaultFolder();
            RegistryManager.SetValue<string>(string.Empty, "DefaultFolder", "/other", RegistryValueKind.String);

            Assert.Equal("/other", environVar.DefaultFolder);
            Assert.Equal(System.IO.Path.Combine("/data/kies", "Photo"), environVar.DefaultPhotoFolder);
            Assert.Equal(System.IO.Path.Combine("/data/kies", "StoryAlbum"), environVar.DefaultStoryAlbumFolder);
        }

        [Fact]
        public void SettingsAreReadAndFlagsWrittenAsTheRegistryHoldsThem()
        {
            EnvironVar environVar = new EnvironVar();
            // Without a stored Locale, the current UI culture is used.
            Assert.Equal(System.Globalization.CultureInfo.CurrentUICulture.Name, environVar.Locale);
            RegistryManager.SetValue<string>(string.Empty, "Locale", "ko-KR", RegistryValueKind.String);
            Assert.Equal("ko-KR", environVar.Locale);

            Assert.False(environVar.IsNotAskConvertDelay);
            environVar.IsNotAskConvertDelay = true;
            // The flag is stored as 1 and read back by a new instance.
            Assert.Equal(1, RegistryManager.GetValue(string.Empty, "IsNotAskConvertDelay", 0));
            Assert.True(new EnvironVar().IsNotAskConvertDelay);
        }
    }
}
