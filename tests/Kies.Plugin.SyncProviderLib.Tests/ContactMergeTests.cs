/*
 * Tests the contact merge that the phone providers use. The Outlook contact's data dictionary is
 * compared with the phone contact's by GetMergeItemSource2Target, and the difference is applied to
 * the phone item by GetPhonebookItemFromDiffDic.
 */
using System.Collections.Generic;
using System.Linq;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Xunit;

namespace Kies.Plugin.SyncProviderLib.Tests
{
    public class ContactMergeTests
    {
        [Fact]
        public void Merging_a_contact_keeps_the_phone_email_and_home_address()
        {
            PhonebookItem phone = new PhonebookItem { FirstName = "Ann" };
            phone.Email.Add(new NormalData { Type = CommonTypeElement.TYPE.EMAIL_HOME, Value = "ann@home.example" });
            phone.Address.Add(new Addresses { Type = CommonTypeElement.TYPE.ADDRESS_HOME, AddrLocality = "Seoul" });
            PhonebookItem outlook = new PhonebookItem { FirstName = "Ann" };
            outlook.Email.Add(new NormalData { Type = CommonTypeElement.TYPE.EMAIL_HOME, Value = "ann@home.example" });
            outlook.Email.Add(new NormalData { Type = CommonTypeElement.TYPE.EMAIL_HOME, Value = "ann@work.example" });
            outlook.Address.Add(new Addresses { Type = CommonTypeElement.TYPE.ADDRESS_OFFICE, AddrLocality = "Busan" });

            // As the phone providers merge: the fields the phone lacks are applied to it.
            Dictionary<string, string> merge = PhonebookSyncHelper.GetMergeItemSource2Target(outlook.GetDataDictionary(), phone.GetDataDictionary());
            SyncHelper.GetPhonebookItemFromDiffDic(merge, phone);

            // The home email that both contacts share appears once, and the work email is added
            // after it, so duplicates are not doubled.
            Assert.Equal(new[] { "ann@home.example", "ann@work.example" }, phone.Email.Select(e => e.Value));
            // The phone's home address in Seoul stays, even though Outlook holds a different,
            // office address.
            Assert.Equal("Seoul", phone.GetAddressesInfo(CommonTypeElement.TYPE.ADDRESS_HOME).AddrLocality);
        }
    }
}
