using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.MVVM;
using Kies.Plugin.Phonebook;

namespace Phonebook.ViewModels
{
    /// <summary>
    /// One row of the merge popup: the contact that a set of duplicates is merged into, with the
    /// numbers, e-mails, groups and shortcuts that the other members of the set bring in.
    /// </summary>
    public class DuplicatedInfo : ViewModelBase
    {
        public DuplicatedInfo(PhonebookDetailViewModel viewModel)
        {
            ViewModel = viewModel;
            DuplicatedTelNumber = new ObservableCollection<TelNumbers>();
            DuplicatedTelNumberStr = new ObservableCollection<string>();
            DuplicatedEmailAddr = new ObservableCollection<NormalData>();
            DuplicatedEmailAddrStr = new ObservableCollection<string>();
            DisplayGroupList = new ObservableCollection<ContainedGroup>();
            ShortcutList = new ObservableCollection<int>();
            SelectedShortcut = -1;
        }

        public PhonebookDetailViewModel ViewModel { get; private set; }

        public PhonebookItem Item
        {
            get { return ViewModel.Item; }
        }

        public string ContactsName
        {
            get { return PhonebookItemHelper.ComposeDisplayNameFromName(Item); }
        }

        /// <summary>
        /// The first number with its type label; the further ones are in DuplicatedTelNumberStr.
        /// </summary>
        public string TelNumber { get; set; }
        public ObservableCollection<TelNumbers> DuplicatedTelNumber { get; private set; }
        public ObservableCollection<string> DuplicatedTelNumberStr { get; private set; }

        public int DuplicatedTelNumberCount
        {
            get { return DuplicatedTelNumberStr.Count; }
        }

        public string Email { get; set; }
        public ObservableCollection<NormalData> DuplicatedEmailAddr { get; private set; }
        public ObservableCollection<string> DuplicatedEmailAddrStr { get; private set; }

        public int DuplicatedEmailAddrCount
        {
            get { return DuplicatedEmailAddrStr.Count; }
        }

        public ObservableCollection<ContainedGroup> DisplayGroupList { get; private set; }

        public string GroupNames
        {
            get { return string.Join(", ", DisplayGroupList.Select(group => group.Name).ToArray()); }
        }

        /// <summary>
        /// How many members of the set brought at least one group.
        /// </summary>
        public int HasGroupItemCount { get; set; }

        /// <summary>
        /// The speed-dial shortcuts of the members' first numbers; one of them survives the merge.
        /// </summary>
        public ObservableCollection<int> ShortcutList { get; private set; }
        public int SelectedShortcut { get; set; }

        /// <summary>
        /// The profile's limits drop some of the members' data when they are merged.
        /// </summary>
        public bool IsDataLoss { get; set; }

        /// <summary>
        /// The members bring different shortcuts, of which the user has to keep one.
        /// </summary>
        public bool NeedToFix
        {
            get { return ShortcutList.Distinct().Count() > 1; }
        }
    }

    /// <summary>
    /// The merge rows, with the originals that the merge deletes (keyed by row index, "index.n" for
    /// the further members of a row) and the group list the rows' groups come from.
    /// </summary>
    public class DuplicatedInfos : ObservableCollection<DuplicatedInfo>
    {
        public ObservableCollection<DuplicatedInfo> DeleteItems { get; set; }
        public Dictionary<string, DuplicatedInfo> DeleteDicList { get; set; }
        public PhonebookGroupListViewModel GroupVMs { get; set; }
    }

    /// <summary>
    /// A group that a merge row's contact ends up in.
    /// </summary>
    public class ContainedGroup
    {
        public ContainedGroup(PhoneBookGroupItem groupItem, PhonebookProfile profile)
        {
            GroupItem = groupItem;
        }

        public PhoneBookGroupItem GroupItem { get; private set; }

        public string Name
        {
            get { return GroupItem.GroupName; }
        }
    }
}
