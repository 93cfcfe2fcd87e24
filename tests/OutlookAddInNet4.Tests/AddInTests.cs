/*
 * Drives the shared add-in through contact saves and deletes, then reads the change logs that
 * result. Private timer handlers are called directly so that cleanup runs at once. Each test ends
 * with Settle so that no deferred action carries over into the next test.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;
using Xunit;
using static OutlookAddInNet4.Tests.AddInFixture;

namespace OutlookAddInNet4.Tests
{
    public class AddInTests : IClassFixture<AddInFixture>
    {
        readonly AddInFixture _fx;

        public AddInTests(AddInFixture fx)
        {
            _fx = fx;
        }

        void Tick(string handler)
        {
            // Calls a private handler by name with a null sender; a wrong name makes GetMethod
            // return null and this line throw.
            typeof(ThisAddIn).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_fx.AddIn, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void ContactAddChangeAndDeleteWriteTheirLogLines()
        {
            ContactItem c = (ContactItem)_fx.Outlook.CreateItem(OlItemType.olContactItem);
            c.FirstName = "Ann";
            c.LastName = "Lee";
            c.BusinessTelephoneNumber = "555-0202";
            c.HomeTelephoneNumber = "555-0101";
            c.Email2Address = "ann@example.com";
            c.Save();
            // A create line joins, with %SYNBRK%, the entry ID, the last-modified time in
            // universal sortable form, the last name, first name, home number and second e-mail
            // address; the business number does not appear.
            Assert.Equal(new[] { c.EntryID + "%SYNBRK%" + c.LastModificationTime.ToUniversalTime().ToString("u") + "%SYNBRK%Lee%SYNBRK%Ann%SYNBRK%555-0101%SYNBRK%ann@example.com" },
                Lines(CreateLog, c.EntryID));

            c.FirstName = "Anna";
            c.Save();
            Assert.EndsWith("%SYNBRK%Lee%SYNBRK%Anna%SYNBRK%555-0101%SYNBRK%ann@example.com", Assert.Single(Lines(UpdateLog, c.EntryID)));

            c.Delete();
            Assert.EndsWith("%SYNBRK%Lee%SYNBRK%Anna%SYNBRK%555-0101%SYNBRK%ann@example.com", Assert.Single(Lines(DeleteLog, c.EntryID)));
            _fx.Settle();
        }

        [Fact]
        public void DeferredCleanupKeepsTheLastUpdateAndDropsADeletedContactsLines()
        {
            ContactItem keep = _fx.NewContact("Kim", "Park");
            ContactItem gone = _fx.NewContact("Tom", "Ray");
            keep.FirstName = "K1";
            keep.Save();
            keep.FirstName = "K2";
            keep.Save();
            gone.FirstName = "T1";
            gone.Save();
            _fx.Settle();
            // Two saves of one contact leave a single update line, holding the later name K2.
            Assert.Contains("%SYNBRK%K2%SYNBRK%", Assert.Single(Lines(UpdateLog, keep.EntryID)));
            Assert.Single(Lines(UpdateLog, gone.EntryID));

            gone.Delete();
            _fx.Settle();
            // Once the deletion has settled, the deleted contact has no create or update lines
            // left, while the kept contact still has one of each.
            Assert.Empty(Lines(CreateLog, gone.EntryID));
            Assert.Empty(Lines(UpdateLog, gone.EntryID));
            Assert.Single(Lines(CreateLog, keep.EntryID));
            Assert.Single(Lines(UpdateLog, keep.EntryID));
        }

        [Fact]
        public void CleanDeleteLogFileKeepsLinesNewerThanTheLastSyncDate()
        {
            File.AppendAllText(DeleteLog, "OLDID%SYNBRK%" + DateTime.Now.AddDays(-2).ToUniversalTime().ToString("u") + "%SYNBRK%Old%SYNBRK%One%SYNBRK%%SYNBRK%\r\n");
            ContactItem c = _fx.NewContact("New", "One");
            c.Delete();
            string lastSync = DateTime.Now.AddDays(-1).ToUniversalTime().ToString("u");

            // Fewer than five sync dates: nothing is cleaned.
            Registry.SetValue(Root, "OutlookSyncDate", lastSync + ";", RegistryValueKind.String);
            Tick("_timer_Tick");
            Assert.Single(Lines(DeleteLog, "OLDID"));

            // With five dates, the last one (a day ago) is the cut-off: the line two days old is
            // dropped and the fresh deletion is kept.
            Registry.SetValue(Root, "OutlookSyncDate", "2000-01-01 00:00:00Z;2000-01-02 00:00:00Z;2000-01-03 00:00:00Z;2000-01-04 00:00:00Z;" + lastSync + ";", RegistryValueKind.String);
            Tick("_timer_Tick");
            Assert.Empty(Lines(DeleteLog, "OLDID"));
            Assert.Single(Lines(DeleteLog, c.EntryID));
            _fx.Settle();
        }

        [Fact]
        public void BugFixTimerRebuildsACreateLogThatLagsBehindTheFolder()
        {
            for (int i = 0; i < 6; i++)
                _fx.NewContact("P" + i, "Q");
            Items items = _fx.Outlook.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderContacts).Items;

            // With IsFirstSync at 1, a tick on a create log that already has lines leaves the flag
            // set; after the log is emptied, a second tick rebuilds it and resets the flag to 0.
            Registry.SetValue(Root, "IsFirstSync", 1, RegistryValueKind.DWord);
            Tick("_AddBugFixTimer_Tick");
            Assert.Equal(1, Registry.GetValue(Root, "IsFirstSync", null));

            File.WriteAllText(CreateLog, "");
            Tick("_AddBugFixTimer_Tick");
            // items.Count covers the whole folder, including contacts from earlier tests, so the
            // rebuilt log is compared with it and not with six.
            Assert.Equal(items.Count, File.ReadAllText(CreateLog).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Equal(0, Registry.GetValue(Root, "IsFirstSync", null));
        }
    }
}
