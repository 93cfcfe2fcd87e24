using System.Collections.Generic;
using System.Linq;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Plugin.DeviceHost.Popup;
using Xunit;

namespace Kies.Plugin.DeviceHost.Tests
{
    public class BatchRestoreFilesTests
    {
        // The phone's restore takes the batch entries of the checked kinds, in order; the kinds
        // restored by their own services (contacts, music) and entries of no kind stay out.
        [Fact]
        public void PhoneRestoreTakesTheCheckedKindsOnly()
        {
            List<BatchRestoreFileInfo> batch = new List<BatchRestoreFileInfo>();
            foreach (BackupRestoreItem kind in new[] { BackupRestoreItem.PHONEBOOK, BackupRestoreItem.CALL, BackupRestoreItem.NONE,
                                                       BackupRestoreItem.MUSIC, BackupRestoreItem.APPLICATION })
            {
                batch.Add(new BatchRestoreFileInfo { _contentType = kind, _localPath = kind.ToString() });
            }
            uint checkedItems = (uint)(BackupRestoreItem.CALL | BackupRestoreItem.APPLICATION | BackupRestoreItem.EMAIL);

            List<BatchRestoreFileInfo> files = BatchRestoreFiles.OfCheckedKinds(batch, checkedItems);

            Assert.Equal(new[] { BackupRestoreItem.CALL, BackupRestoreItem.APPLICATION }, files.Select(f => f._contentType).ToArray());
            Assert.Same(batch[1], files[0]);
            Assert.Empty(BatchRestoreFiles.OfCheckedKinds(null, checkedItems));
        }
    }
}
