/*
 * PhonebookRegistry reads two switches under the phonebook widget key through
 * RegistryManager.GetDataEx. Each is true only when the stored value is a string exactly equal to
 * "true", with "false" as the default.
 */
using Microsoft.Win32;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook
{
    public static class PhonebookRegistry
    {
        private const string PhonebookWidgetRegKey = @"\Widgets\CalleVex.Widget.PhoneBook.PhoneBookWidget";

        public static bool LeaveTempFile
        {
            get { return (RegistryManager.GetDataEx(PhonebookWidgetRegKey, @"LeaveTempFile", "false") as string) == "true"; }
        }

        public static bool IsHelpToolEnabled
        {
            get { return (RegistryManager.GetDataEx(PhonebookWidgetRegKey, @"IsHelpToolEnabled", "false") as string) == "true"; }
        }
    }
}
