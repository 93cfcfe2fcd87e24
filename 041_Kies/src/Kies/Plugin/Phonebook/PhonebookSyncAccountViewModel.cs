using System.Collections.ObjectModel;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.MVVM;

namespace Kies.Plugin.Phonebook
{
    /// <summary>
    /// One sync account of the phone book (the phone itself, a SIM, a Google or Exchange account,
    /// ...): its groups and profile come from the account information the device reports.
    /// </summary>
    public class PhonebookSyncAccountViewModel : ViewModelBase
    {
        public PhonebookSyncAccountViewModel(SyncAccountInfo item)
        {
            Item = item;
        }

        public SyncAccountInfo Item { get; private set; }

        public string Name
        {
            get { return Item.Name; }
        }

        public override string DisplayName
        {
            get { return Item.DisplayAccountName; }
        }

        public SyncAccountType AccountType
        {
            get { return Item.AccountType; }
        }

        public bool IsLocal
        {
            get { return Item.IsLocal; }
        }

        public PhoneBookGroupItem NotAssignedGroup
        {
            get { return Item.NotAssignedGroup; }
        }

        /// <summary>
        /// Groups can be edited unless the account's own profile allows no group name.
        /// </summary>
        public bool CanEditGroup
        {
            get { return Item.Profile == null || Item.Profile.GroupMaxByte > 0; }
        }

        /// <summary>
        /// True when one of this account's groups already has the name.
        /// </summary>
        public bool HasSameNameGroup(string groupName)
        {
            foreach (PhoneBookGroupItem group in Item.Groups)
            {
                if (group.GroupName == groupName)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// The sync accounts of the current phone book with the one the user works in.
    /// </summary>
    public class PhonebookSyncAccountListViewModel : ObservableCollection<PhonebookSyncAccountViewModel>
    {
        public PhonebookSyncAccountListViewModel(SyncAccountInfos accounts)
        {
            if (accounts != null)
            {
                foreach (SyncAccountInfo account in accounts)
                {
                    Add(new PhonebookSyncAccountViewModel(account));
                }
            }
            if (Count > 0)
            {
                SelectedItem = this[0];
            }
        }

        public PhonebookSyncAccountViewModel SelectedItem { get; set; }

        /// <summary>
        /// The account with exactly this name, or null.
        /// </summary>
        public PhonebookSyncAccountViewModel Find(string name)
        {
            foreach (PhonebookSyncAccountViewModel account in this)
            {
                if (account.Name == name)
                {
                    return account;
                }
            }
            return null;
        }
    }
}
