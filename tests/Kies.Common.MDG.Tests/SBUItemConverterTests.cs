/*
 * Checks SBUItemConverter in both directions. A backup contact with telephones, a speed-dial
 * shortcut, an email, a relation, an address and a solar birthday becomes a PhonebookItem and is
 * converted back. A phonebook group with its match items becomes a backup group record that lists
 * its members.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.MDG;
using Xunit;

namespace Kies.Common.MDG.Tests
{
    // A backup file's contact becomes a Kies phonebook item, and the item is written back as a record.
    public class SBUItemConverterTests
    {
        [Fact]
        public void ContactRecordRoundTripsThroughPhonebookItem()
        {
            SBUContact contact = new SBUContact();
            contact.m_index = 4;
            contact.m_field.givenName = "Ann";
            // The solar birthday string "19800214" is read as year, month and day, giving 14
            // February 1980.
            contact.m_birthday.eDateType = CONTACTITEM_DATETYPE.DATETYP_SOLAR;
            contact.m_birthday.strDay = "19800214";
            contact.m_telephoneList.Add(new Telephone { eType = CONTACTITEM_TELTYPE.TELTYPE_BUSINESSMOBILE, number = "0101" });
            contact.m_telephoneList.Add(new Telephone { eType = CONTACTITEM_TELTYPE.TELTYPE_HOME, number = "0202" });
            // The shortcut names the number "0202", so speed dial 2 lands on the second telephone,
            // TelNum[1].
            contact.m_shortCutList.Add(new ShortCut { shortCut = 2, strTelNum = "0202" });
            contact.m_emailList.Add(new Email { eType = CONTACTITEM_EMAILTYPE.EMAILTYPE_BUSINESSE, addr = "a@b.c" });
            contact.m_RelationList.Add(new Relation { eType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_MOTHER, relname = "Eve" });
            contact.m_addressList.Add(new Address { eType = CONTACTITEM_ADDRTYPE.ADDRTYPE_HOME, xDomestic = "INTERNATIONAL", street = "Main St" });

            PhonebookItem item = SBUItemConverter.SBUToPhonebookItem(contact);

            Assert.Equal("Ann", item.FirstName);
            // The type mapping traced here is TELTYPE_BUSINESSMOBILE to MobileBusiness,
            // TELTYPE_HOME to LandlinePrivate, EMAILTYPE_BUSINESSE to Work, RELATIONTYPE_MOTHER to
            // MOTHER, and xDomestic "INTERNATIONAL" to International.
            Assert.Equal(TelNumbers.TEL_TYPE.MobileBusiness, item.TelNum[0].Type);
            Assert.Equal(TelNumbers.TEL_TYPE.LandlinePrivate, item.TelNum[1].Type);
            Assert.Equal(2, item.TelNum[1].TelShortCut);
            Assert.Equal(CommonTypeElement.TYPE.Work, ((CommonTypeElement)item.Email[0]).Type);
            Assert.Equal(CommonTypeElement.TYPE.MOTHER, ((CommonTypeElement)item.RelationList[0]).Type);
            Assert.Equal(Addresses.DOMESTIC_TYPE.International, item.Address[0].DomesticType);
            Assert.Equal(new System.DateTime(1980, 2, 14), item.Birthday.Date);

            // Converting back restores index 4 and each original type, and the shortcut again
            // refers to its telephone by number.
            SBUContact back = SBUItemConverter.PhonebookItemToSBU(item);

            Assert.Equal(4, back.m_index);
            Assert.Equal(CONTACTITEM_TELTYPE.TELTYPE_BUSINESSMOBILE, back.m_telephoneList[0].eType);
            Assert.Equal(CONTACTITEM_TELTYPE.TELTYPE_HOME, back.m_telephoneList[1].eType);
            Assert.Equal("0202", back.m_shortCutList[0].strTelNum);
            Assert.Equal(CONTACTITEM_EMAILTYPE.EMAILTYPE_BUSINESSE, back.m_emailList[0].eType);
            Assert.Equal(CONTACTITEM_RELATIONTYPE.RELATIONTYPE_MOTHER, back.m_RelationList[0].eType);
            Assert.Equal(CONTACTITEM_ADDRTYPE.ADDRTYPE_HOME, back.m_addressList[0].eType);
            Assert.Equal("Main St", back.m_addressList[0].street);
        }

        [Fact]
        public void GroupMembersAreWrittenToTheRecord()
        {
            PhoneBookGroupItem item = new PhoneBookGroupItem { RecordID = 3, GroupName = "Family" };
            GroupMatchItems match = new GroupMatchItems();
            // Each match item's PB_ID, not its RecordID, becomes a contact index of the group: 11
            // and 12 rather than 1 and 2.
            match.Add(new GroupMacthItem { RecordID = 1, PB_ID = 11, GROUP_ID = 3 });
            match.Add(new GroupMacthItem { RecordID = 2, PB_ID = 12, GROUP_ID = 3 });

            SBUContGroup group = SBUItemConverter.PhonebookGroupItemToSBU(item, match);

            Assert.Equal(new[] { 11, 12 }, group.m_contactIndexesList);
        }
    }
}
