/*
 * Checks two PhoneBookData behaviours: cloning a phonebook leaves an account's group list in the
 * original untouched, and trimming a contact's companies shortens only the company list.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Xunit;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Tests
{
    public class PhoneBookDataTests
    {
        [Fact]
        public void CloneLeavesTheAccountsGroupsInTheOriginal()
        {
            PhoneBookData data = new PhoneBookData();
            SyncAccountInfo account = new SyncAccountInfo(1, "Phone", string.Empty);
            PhoneBookGroupItem family = new PhoneBookGroupItem { RecordID = 3, GroupName = "Family" };
            account.Groups.Add(family);
            data.syncAccountList.Add(account);
            // The same group object sits in both the account and the phonebook's group list, and
            // after Clone the account must still hold exactly that object.
            data.groupList.Add(family);

            data.Clone();

            Assert.Equal(new[] { family }, account.Groups);
        }

        [Fact]
        public void RemoveExcessCompaniesTrimsCompaniesAndKeepsMemos()
        {
            PhonebookItem item = new PhonebookItem();
            // Two more than MAX_COMPANY_CNT companies and memos are added, so the trim must drop
            // two companies while all the memos stay.
            for (int i = 0; i < PhonebookItem.MAX_COMPANY_CNT + 2; i++)
            {
                item.CompanyList.Add(new Organization { Name = "Company " + i });
                item.MemoList.Add(new NormalData { Value = "Memo " + i });
            }

            item.RemoveExcessCompanies();

            Assert.Equal(PhonebookItem.MAX_COMPANY_CNT, item.CompanyList.Count);
            // Company 0 is still first, so the trim keeps the front of the list.
            Assert.Equal("Company 0", item.CompanyList[0].Name);
            Assert.Equal(PhonebookItem.MAX_COMPANY_CNT + 2, item.MemoList.Count);
        }
    }
}
