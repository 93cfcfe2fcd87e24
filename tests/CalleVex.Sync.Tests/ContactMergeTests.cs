/*
 * Checks the phone contact merge step: PhoneContactProvider's private GetPhonebookItemFromDiffDic
 * must turn the diff of two data dictionaries into a new item that carries both numbers and both
 * emails.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using CalleVex.Common.Data;
using Xunit;

namespace CalleVex.Sync.Tests
{
    public class ContactMergeTests
    {
        [Fact]
        public void Merging_two_new_numbers_and_emails_onto_the_phone_keeps_each_of_them()
        {
            PhonebookItem phone = new PhonebookItem { FirstName = "Ann" };
            PhonebookItem outlook = new PhonebookItem { FirstName = "Ann" };
            // TelNum and Email are indexed straight after construction, so a new PhonebookItem
            // already holds slots at 0 and 1.
            outlook.TelNum[0].TelType = TelNumbers.TEL_TYPE.Mobile;
            outlook.TelNum[0].TelNum = "0101";
            outlook.TelNum[1].TelType = TelNumbers.TEL_TYPE.LandlinePrivate;
            outlook.TelNum[1].TelNum = "0202";
            outlook.Email[0].Value = "ann@home.example";
            outlook.Email[1].Value = "ann@work.example";

            // As ApplyChangeData merges: the fields the phone lacks go into a new item. The
            // provider needs a device to be built, and this step uses none of its state.
            PhoneContactProvider provider = (PhoneContactProvider)FormatterServices.GetUninitializedObject(typeof(PhoneContactProvider));
            // The provider was created without running a constructor, so its finalizer is
            // suppressed to keep it from running on fields that were never set.
            GC.SuppressFinalize(provider);
            PhonebookItem updated = new PhonebookItem();
            // GetMergeItemSource2Target diffs the Outlook contact (source) against the phone
            // contact (target). The resulting dictionary then fills the empty updated item.
            typeof(PhoneContactProvider).GetMethod("GetPhonebookItemFromDiffDic", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(provider, new object[] { PhonebookItem.GetMergeItemSource2Target(outlook.GetDataDictionary(), phone.GetDataDictionary()), updated });

            // Numbers are read back by type rather than by slot, while emails must keep their
            // order.
            Assert.Equal("0101", updated.GetPhoneNumber(TelNumbers.TEL_TYPE.Mobile));
            Assert.Equal("0202", updated.GetPhoneNumber(TelNumbers.TEL_TYPE.LandlinePrivate));
            Assert.Equal("ann@home.example", updated.Email[0].Value);
            Assert.Equal("ann@work.example", updated.Email[1].Value);
        }
    }
}
