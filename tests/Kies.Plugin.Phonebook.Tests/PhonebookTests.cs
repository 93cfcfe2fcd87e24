using System.Collections.Generic;
using System.Linq;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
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

            groups.Sort(new CustomGroupListComparer().Compare);

            Assert.True(groups[0].IsNotAssigned);
            Assert.Equal(new[] { "Family", "Work" }, groups.Skip(1).Select(g => g.Name));
        }

        [Fact]
        public void AGroupShownByAPhoneIconGetsThatIconsFile()
        {
            PhoneBookGroupItem item = new PhoneBookGroupItem { GroupName = "Pets", PhotoType = "IMAGE_ICON", Photo = "13" };

            Group(item);

            // Twelve icons a category: icon 13 is the second category's.
            Assert.EndsWith("\\01_13.bmp", item.PhotoLocalPath);
        }
    }
}
