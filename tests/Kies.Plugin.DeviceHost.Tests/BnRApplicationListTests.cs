using System.IO;
using Kies.Common.MDG;
using Kies.Common.Util;
using Kies.Interface.Util;
using Kies.Plugin.DeviceHost.Popup;
using Microsoft.Win32;
using Xunit;

namespace Kies.Plugin.DeviceHost.Tests
{
    // The backup popup's application list: the device's list file ("<kind>:<path>") is read by
    // BnRApplicationListManager, whose checked entries give the ready request's kind bits, the
    // size and the detail requests one application at a time.
    public class BnRApplicationListTests
    {
        static BnRApplicationListTests()
        {
            // The logger writes through kernel32, which Mono lacks: its level is FATAL for this run.
            Registry.SetValue(RegistryManager.Root, "LogLevel", (int)LOG_LEVEL.FATAL);
            OBRARENLogger.Log(string.Empty, LOG_LEVEL.DEBUG);
        }

        private static string WriteList(string xml)
        {
            string path = Path.Combine(Path.GetTempPath(), "bnr_applist_" + Path.GetRandomFileName() + ".xml");
            File.WriteAllText(path, xml);
            return path;
        }

        private const string TwoApps =
            "<AppList>" +
            "<App AppId=\"com.a.b\" Name=\"A\"><Type>download</Type><Size>100</Size><Path>~8:\\app\\com.a.b.apk</Path></App>" +
            "<App AppId=\"com.c.d\" Name=\"C\"><Type>download</Type><Size>50</Size><Path>internal:\\app\\com.c.d.apk</Path></App>" +
            "</AppList>";

        [Fact]
        public void PhoneListLoadsCheckedApplicationsAndHandsOutEachOnce()
        {
            string path = WriteList(TwoApps);
            try
            {
                var manager = new BnRApplicationListManager();
                Assert.True(manager.MakeXMLBody("0:" + path, "APP"));

                Assert.Equal(2, manager.GetApplicationListCount());
                Assert.Equal("8", manager.GetApplicationElement("com.a.b").ApplicationDriveName);
                Assert.Equal("internal", manager.GetApplicationElement("com.c.d").ApplicationDriveName);
                Assert.Equal(0x00010000u, manager.GetApplicationCheckvalue());
                Assert.Equal(150u, manager.GetCheckedApplicationSize());

                manager.ChangeCheckedStatus(false, 1);
                Assert.Equal(1, manager.GetCheckedApplicationListCount());

                int loadType = 0;
                Assert.Equal("com.a.b", manager.GetNextApplicationID(ref loadType));
                Assert.Equal(1, loadType);
                Assert.Equal("com.c.d", manager.GetNextApplicationID(ref loadType));
                Assert.Null(manager.GetNextApplicationID(ref loadType));

                // Reading the same list again adds no entry twice.
                Assert.True(manager.MakeXMLBody("0:" + path, "APP"));
                Assert.Equal(2, manager.GetApplicationListCount());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ListWithNonzeroCodeOrMissingFileIsNotRead()
        {
            string path = WriteList(TwoApps);
            try
            {
                var manager = new BnRApplicationListManager();
                Assert.False(manager.MakeXMLBody("2:" + path, "JAVA"));
                Assert.False(manager.MakeXMLBody("0:" + path + ".missing", "APP"));
                Assert.Equal(0, manager.GetApplicationListCount());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AndroidFileBelongsToTheApplicationWhoseIdItsPathHolds()
        {
            string path = WriteList(TwoApps);
            try
            {
                var manager = new BnRApplicationListManager();
                manager.PlatForm = "android";
                manager.MakeXMLBody("0:" + path, "APP");

                string category = "";
                Assert.True(manager.IsExistInXMLList(@"\data\app\com.c.d-1.apk", ref category));
                Assert.Equal("app", category);
                Assert.False(manager.IsExistInXMLList(@"\data\app\com.x.y.apk", ref category));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // During the backup each file copied from the phone marks the application it belongs to,
        // which gives the transferred/total count; files in an application's exception folder are
        // left out. An entry whose list gives no path stands at "<kind>:\<id>".
        [Fact]
        public void CopiedFilesMarkTheirApplicationTransferred()
        {
            string path = WriteList(
                "<AppList>" +
                "<App AppId=\"com.a.b\" Name=\"A\"><Type>download</Type><Path>~8:\\apps\\foo</Path>" +
                "<ExceptionFolderPath>8:\\apps\\foo\\cache</ExceptionFolderPath></App>" +
                "<App AppId=\"com.c.d\" Name=\"C\"><Type>download</Type></App>" +
                "</AppList>");
            try
            {
                var manager = new BnRApplicationListManager();
                manager.PlatForm = "bada";
                Assert.True(manager.MakeXMLBody("0:" + path, "APP"));

                Assert.True(manager.IsExceptFolder(@"\apps\foo\cache\x.tmp"));
                Assert.False(manager.IsExceptFolder(@"\apps\foo\data\x.dat"));

                int transferred, total;
                Assert.True(manager.SetTransferredApplication(@"C:\tmp\apps\foo\x.dat"));
                Assert.True(manager.IsSameApplicationTransfer(@"C:\tmp\apps\foo\y.dat"));
                Assert.False(manager.SetTransferredApplication(@"C:\tmp\other\z.dat"));
                manager.GetTotalAndTransferredCount(out transferred, out total);
                Assert.Equal(1, transferred);
                Assert.Equal(2, total);

                Assert.True(manager.SetTransferredApplication(@"C:\tmp\com.c.d\base.apk"));
                manager.GetTotalAndTransferredCount(out transferred, out total);
                Assert.Equal(2, transferred);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // Each detail reply names one application: its launch count and icon go to that entry; a
        // broken icon leaves it without one but keeps the count.
        [Fact]
        public void DetailReplyGivesItsApplicationCountAndIcon()
        {
            string list = WriteList(TwoApps);
            string detail = WriteList("<AppDetail><App AppId=\"com.c.d\"><LaunchCount>7</LaunchCount><Icon>AQID</Icon></App></AppDetail>");
            string broken = WriteList("<AppDetail><App AppId=\"com.a.b\"><LaunchCount>3</LaunchCount><Icon>@@</Icon></App></AppDetail>");
            try
            {
                var manager = new BnRApplicationListManager();
                manager.MakeXMLBody("0:" + list, "APP");

                Assert.True(manager.AddApplicationDetailInfo("0:" + detail));
                Assert.True(manager.AddApplicationDetailInfo("0:" + broken));
                Assert.False(manager.AddApplicationDetailInfo("1:" + detail));

                Assert.Equal(7, manager.GetApplicationElement("com.c.d").LoadCount);
                Assert.Equal(new byte[] { 1, 2, 3 }, manager.GetApplicationElement("com.c.d").AppIcon);
                Assert.Equal(3, manager.GetApplicationElement("com.a.b").LoadCount);
                Assert.Null(manager.GetApplicationElement("com.a.b").AppIcon);
            }
            finally
            {
                File.Delete(list);
                File.Delete(detail);
                File.Delete(broken);
            }
        }

        // The icon chunk of the backup holds the count block and an icon and an ID block for each
        // checked application that the phone answered without error, as many as the count says.
        [Fact]
        public void IconChunkHoldsTheBlocksOfTheCountedApplicationsOnly()
        {
            string path = WriteList(TwoApps);
            try
            {
                var manager = new BnRApplicationListManager();
                manager.MakeXMLBody("0:" + path, "APP");
                manager.GetApplicationElement("com.c.d").Status = 1;
                SBUManager sbu = new SBUManager();

                manager.MakeApplicationIconsInTargetFolder(ref sbu, "1");

                Assert.Equal(3u, System.BitConverter.ToUInt32(sbu.AddInfoBlock.byContentBlock, 0));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A folder copied from the phone is read from the hidden drive of the application it lies
        // in; on android the application's folder is the parent of its package file.
        [Fact]
        public void AppFolderIsReadFromItsApplicationsDrive()
        {
            string path = WriteList(
                "<AppList>" +
                "<App AppId=\"com.a.b\" Name=\"A\"><Type>download</Type><Path>~8:\\data\\a\\com.a.b.apk</Path></App>" +
                "<App AppId=\"com.c.d\" Name=\"C\"><Type>download</Type><Path>internal:\\data\\c\\com.c.d.apk</Path></App>" +
                "</AppList>");
            try
            {
                var manager = new BnRApplicationListManager();
                manager.PlatForm = "android";
                manager.MakeXMLBody("0:" + path, "APP");

                Assert.Equal("8", manager.GetApplicationDrvName(@"\data\a\lib"));
                Assert.Equal("internal", manager.GetApplicationDrvName(@"\data\c\files"));
                Assert.Equal("", manager.GetApplicationDrvName(@"\data\x\files"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
