using System.IO;
using System.Text;
using Kies.Interface.Util;
using Microsoft.Win32;
using Xunit;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Tests
{
    public class StreamCryptoTests
    {
        static StreamCryptoTests()
        {
            // The program's logger writes through OutputDebugString in kernel32, which Mono lacks:
            // its level, read once from the registry, is set to FATAL for this run, so that it
            // writes nothing; the setting is then put back as it was.
            string root = Kies.Common.Util.RegistryManager.Root;
            object previous = Registry.GetValue(root, "LogLevel", null);
            Registry.SetValue(root, "LogLevel", (int)LOG_LEVEL.FATAL);
            Kies.Common.Util.OBRARENLogger.Log(string.Empty, LOG_LEVEL.DEBUG);
            if (previous != null)
                Registry.SetValue(root, "LogLevel", previous);
            else
                Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0", true).DeleteValue("LogLevel", false);
        }

        // A PIMS data file is saved encrypted behind its header and read back whole, into memory
        // and into a file; a file that is not there restores nothing.
        [Fact]
        public void SavedFileGivesBackItsDataOnly()
        {
            string path = Path.GetTempFileName();
            string outPath = Path.GetTempFileName();
            try
            {
                string data = new string('a', 300) + "<end/>";
                Assert.True(new StreamCrypto(path).SaveToFileStream(new HeaderData("2.0", "secret"), new MemoryStream(Encoding.ASCII.GetBytes(data))));

                Assert.Equal(data, Encoding.ASCII.GetString(new StreamCrypto(path).LoadStream().ToArray()));
                using (FileStream output = new FileStream(outPath, FileMode.Create))
                {
                    Assert.True(new StreamCrypto(path).LoadStream(output));
                    Assert.Equal(data, new StreamReader(output).ReadToEnd());
                }

                File.Delete(path);
                using (FileStream output = new FileStream(outPath, FileMode.Create))
                    Assert.False(new StreamCrypto(path).LoadStream(output));
            }
            finally
            {
                File.Delete(path);
                File.Delete(outPath);
            }
        }

        // An S Planner calendar is saved zipped and encrypted; a file that can't be written fails
        // the save instead of passing for saved.
        [Fact]
        public void CalendarFileIsSavedOrItsSaveFails()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string previousTemp = PimsEnvironment._defaultTempFolderPath;
            string previousCalendar = CalendarLocalService._pimsTempFileFolderCalendar;
            try
            {
                PimsEnvironment._defaultTempFolderPath = folder;
                CalendarLocalService._pimsTempFileFolderCalendar = Path.Combine(folder, "calendar");
                string saved = Path.Combine(folder, "plan.ssc");
                new CalendarLocalService(saved, null, null).SaveZipAndEncryptFile("CALENDAR");
                Assert.True(new FileInfo(saved).Length > 0);

                CalendarLocalService unwritable = new CalendarLocalService(Path.Combine(folder, "missing", "plan.ssc"), null, null);
                Assert.Throws<InvalidDataException>(() => unwritable.SaveZipAndEncryptFile("CALENDAR"));
            }
            finally
            {
                PimsEnvironment._defaultTempFolderPath = previousTemp;
                CalendarLocalService._pimsTempFileFolderCalendar = previousCalendar;
                Directory.Delete(folder, true);
            }
        }
    }
}
