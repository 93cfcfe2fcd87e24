using System.Collections.Generic;
using Kies.Common.MDG;
using Kies.Interface.Device;
using Kies.Plugin.DeviceHost.Popup;
using Xunit;

namespace Kies.Plugin.DeviceHost.Tests
{
    public class SBURestorePimsTests
    {
        private static ContentBlock Block(string path)
        {
            ContentBlock block = new ContentBlock();
            block.Init();
            block.strBlockPath = path;
            return block;
        }

        // A picked .sbu file's PIMS blocks become the files PIMSRestore reads: the kind's file,
        // then its group's file under the kind PIMSRestore sends with it; a group without the
        // kind's own block, and a missing group, give nothing.
        [Fact]
        public void PimsBlocksBecomeTheFilesPimsRestoreReads()
        {
            List<KeyValuePair<BackupRestoreItem, string>> contacts = SBURestoreKinds.PimsParts(BackupRestoreItem.PIMS, Block(@"t\PB.bk"), Block(@"t\PBG.bk"));
            Assert.Equal(new[]
            {
                new KeyValuePair<BackupRestoreItem, string>(BackupRestoreItem.PIMS, @"t\PB.bk"),
                new KeyValuePair<BackupRestoreItem, string>(BackupRestoreItem.Wallpaper, @"t\PBG.bk")
            }, contacts.ToArray());

            Assert.Equal(BackupRestoreItem.TaskAttach, SBURestoreKinds.PimsParts(BackupRestoreItem.ToDoList, Block("task"), Block("taskgroup"))[1].Key);
            Assert.Empty(SBURestoreKinds.PimsParts(BackupRestoreItem.PersonalCalendar, Block(""), Block("calgroup")));
            Assert.Single(SBURestoreKinds.PimsParts(BackupRestoreItem.Memo, Block("memo"), new ContentBlock()));
        }
    }
}
