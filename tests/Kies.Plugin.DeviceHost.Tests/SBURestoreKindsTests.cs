using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Plugin.DeviceHost.Popup;
using Xunit;

namespace Kies.Plugin.DeviceHost.Tests
{
    public class SBURestoreKindsTests
    {
        // A picked .sbu file restores the kinds of its entries that the device's profile
        // declares, once each, in the backup's order with widgets after the applications; a kind
        // the device does not declare (music) and entries of no kind stay out.
        [Fact]
        public void SbuRestoreTakesTheHeldKindsTheDeviceDeclares()
        {
            BackupRestoreItem[] entries =
            {
                BackupRestoreItem.WIDGET, BackupRestoreItem.PHOTO, BackupRestoreItem.MUSIC, BackupRestoreItem.NONE,
                BackupRestoreItem.PHOTO, BackupRestoreItem.VIDEO
            };

            List<BackupRestoreItem> kinds = SBURestoreKinds.Supported(entries,
                category => category != PROFILECATEGORY_BACKUPRESTORE.ContentMusic);

            Assert.Equal(new[] { BackupRestoreItem.PHOTO, BackupRestoreItem.VIDEO, BackupRestoreItem.WIDGET }, kinds.ToArray());
        }
    }
}
