using System.IO;
using Kies.Common.MDG;
using Xunit;

namespace Kies.Common.MDG.Tests
{
    // Reading a backup file as the backup and restore dialogs do: the engine (here its stand-in, which
    // holds nothing) is opened and parsed through the manager, which hands out an empty backup.
    public class SBUManagerTests
    {
        [Fact]
        public void ReadingABackupFileGivesItsEmptyContents()
        {
            string file = Path.Combine(Path.GetTempPath(), "backup.sbu");
            SBUManager manager = new SBUManager();
            manager.TargetFilePath = file;

            Assert.Equal(0u, manager.Open(file));
            Assert.Equal(0u, manager.Parse());

            Assert.Equal("", manager.header.strModelName);
            Assert.Equal(0, manager.header.nPhonebookCnt);
            Assert.Empty(manager.ContactList);
            Assert.Empty(manager.CalendarList);
            Assert.Empty(manager.FileList);
            manager.Close();
        }
    }
}
