using System.Collections.Generic;
using System.IO;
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

        // The applications a picked .sbu file offers are those of its own unpacked lists, each
        // under its list's kind and found under its path; a list that is no list and the other
        // entries add nothing.
        [Fact]
        public void SbuRestoreOffersTheApplicationsOfTheFilesOwnLists()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sbu_lists_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                string app = Path.Combine(dir, "application.bk"), java = Path.Combine(dir, "java.bk");
                string widget = Path.Combine(dir, "widget.bk"), photo = Path.Combine(dir, "a.jpg");
                File.WriteAllText(app, "<AppList><App AppId=\"com.a\" Name=\"A\"><Type>download</Type><Path>~8:\\app\\com.a</Path></App></AppList>");
                File.WriteAllText(java, "<AppList><App AppId=\"j.b\" Name=\"B\"><Type>java</Type><Path>internal:\\java\\j.b</Path></App></AppList>");
                File.WriteAllText(widget, "not a list");
                File.WriteAllText(photo, "<AppList><App AppId=\"x\" Name=\"X\"><Type>download</Type><Path>x</Path></App></AppList>");

                BnRApplicationListManager apps = SBURestoreKinds.FileApplications(new[] { photo, app, java, widget });

                Assert.Equal(2, apps.GetApplicationListCount());
                Assert.Equal("APP", apps.GetApplicationElement("com.a").ApplicationTypeCategory);
                Assert.Equal("JAVA", apps.GetApplicationElement("j.b").ApplicationTypeCategory);
                Assert.Equal("~8:\\app\\com.a", apps.GetApplicationElement("com.a").ApplicationPath);
                Assert.Equal(2, apps.GetCheckedApplicationListCount());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
