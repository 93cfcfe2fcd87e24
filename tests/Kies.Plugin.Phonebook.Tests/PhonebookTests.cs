/*
 * Tests phonebook view logic: the sort order of the group list, the local icon path that a group
 * view model gives an icon-based group, the duplicate test used in merging, and the composition of
 * a display name from its parts. Group wraps an item in PhonebookGroupViewModel, and building it
 * updates fields on the item it wraps.
 */
using System.Collections.Generic;
using System.Linq;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Plugin.Phonebook;
using Xunit;

namespace Kies.Plugin.Phonebook.Tests
{
    public class PhonebookTests
    {
        private static PhonebookGroupViewModel Group(PhoneBookGroupItem item)
        {
            return new PhonebookGroupViewModel(item, false);
        }

        [Fact]
        public void TheGroupListPutsNotAssignedFirstAndTheRestByName()
        {
            List<PhonebookGroupViewModel> groups = new List<PhonebookGroupViewModel>
            {
                Group(new PhoneBookGroupItem { GroupName = "Work" }),
                Group(PhoneBookGroupItem.CreateNotAssignedGroup()),
                Group(new PhoneBookGroupItem { GroupName = "Family" }),
            };

            // CustomGroupListComparer.Compare is passed as a Comparison delegate. Whatever the
            // input order, the not-assigned group must come first, ahead of the alphabetical
            // names.
            groups.Sort(new CustomGroupListComparer().Compare);

            Assert.True(groups[0].IsNotAssigned);
            Assert.Equal(new[] { "Family", "Work" }, groups.Skip(1).Select(g => g.Name));
        }

        [Fact]
        public void AGroupShownByAPhoneIconGetsThatIconsFile()
        {
            PhoneBookGroupItem item = new PhoneBookGroupItem { GroupName = "Pets", PhotoType = "IMAGE_ICON", Photo = "13" };

            // The view model's constructor fills PhotoLocalPath on the item it wraps, so the
            // result is read from the item and not from the view model.
            Group(item);

            // Twelve icons a category: icon 13 is the second category's.
            Assert.EndsWith("/01_13.bmp", item.PhotoLocalPath);
        }
    
        [Fact]
        public void TheMergeTakesContactsOfTheSameNameForDuplicates()
        {
            // The merge popup's duplicate rule (MergeContactsVM): names compared as the profile
            // composes them; a profile that names no name field compares the display names.
            PhonebookProfile profile = new PhonebookProfile();
            PhonebookItem hong = new PhonebookItem { DisplayName = "Gildong Hong" };

            // Compare returns 0 for equal names and 1 for different ones. The profile is freshly
            // constructed, so the display names are compared.
            Assert.Equal(0, hong.Compare(new PhonebookItem { DisplayName = "Gildong Hong" }, PhonebookProfile._info.Name, profile));
            Assert.Equal(1, hong.Compare(new PhonebookItem { DisplayName = "Gildong Kim" }, PhonebookProfile._info.Name, profile));
        }

        [Fact]
        public void AMergeGroupIsNamedLastNameFirstForKoreanNames()
        {
            // The merge list groups duplicates under the contact's composed name.
            Assert.Equal("John Smith", PhonebookItemHelper.ComposeDisplayNameFromName(new PhonebookItem { FirstName = "John", LastName = "Smith" }));
            // For Korean names the last name comes first and there is no space, whereas "John
            // Smith" is first then last with a space.
            Assert.Equal("홍길동", PhonebookItemHelper.ComposeDisplayNameFromName(new PhonebookItem { FirstName = "길동", LastName = "홍" }));
        }
    }
}
