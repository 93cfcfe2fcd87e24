/*
 * Tests reading contacts from Outlook against a live Outlook instance through COM interop. Two
 * real contacts are saved in the default Contacts folder. RedemptionControl lists the entry IDs
 * and returns an ADODB Recordset of contacts changed after a given time. RedemptionParsing reads
 * each record's fields.
 */
using System;
using System.Threading;
using ADODB;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Kies.Plugin.SyncProviderLib.Tests
{
    public class OutlookReadTests
    {
        private static Outlook.ContactItem SaveContact(Outlook.Application outlook, string first, string mobile)
        {
            Outlook.ContactItem contact = (Outlook.ContactItem)outlook.CreateItem(Outlook.OlItemType.olContactItem);
            contact.FirstName = first;
            contact.LastName = "Lee";
            contact.MobileTelephoneNumber = mobile;
            contact.Save();
            return contact;
        }

        [Fact]
        public void Contacts_changed_since_the_last_sync_are_read_with_their_fields()
        {
            Outlook.Application outlook = new Outlook.Application();
            Outlook.MAPIFolder folder = outlook.GetNamespace("MAPI").GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
            Outlook.ContactItem old = SaveContact(outlook, "Ann", "0101");
            // The first contact's own modification time serves as the last-sync mark, so only
            // later changes count.
            DateTime lastSync = old.LastModificationTime;
            // The pause makes the second contact's modification time later than lastSync.
            Thread.Sleep(30);
            Outlook.ContactItem changed = SaveContact(outlook, "Bob", "0202");

            RedemptionControl reader = new RedemptionControl(folder.Items);
            // Exactly two entries are expected, so the Contacts folder must hold no other contacts
            // when the test runs.
            Assert.Equal(2, ((System.Collections.Generic.List<string>)reader.GetAllEntryID()).Count);

            // Only Bob was changed after lastSync, so the recordset must hold Bob alone.
            Recordset records = reader.GetChangedRecordset(lastSync, Redemption_Type.Contact);
            Assert.False(records.EOF);
            // The folder's StoreID is passed along with the fields.
            RedemptionParsing parsed = new RedemptionParsing(records.Fields, folder.StoreID);
            Assert.Equal(changed.EntryID, parsed.GetEntryID);
            Assert.Equal("Bob", parsed.GetFirstName);
            Assert.Equal("Lee", parsed.GetLastName);
            Assert.Equal("0202", parsed.GetKeyPhoneNumber);
            // After the single record, MoveNext must reach EOF.
            records.MoveNext();
            Assert.True(records.EOF);
        }
    }
}
