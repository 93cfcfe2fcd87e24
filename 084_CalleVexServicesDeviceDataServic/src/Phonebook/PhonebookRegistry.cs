/*
 * Reads two phone book widget settings through RegistryManager, passing "false" as the fallback.
 * Each property reads again on every get and returns true only for the exact string "true", so
 * "True" or a value that is not a string yields false.
 */
using CalleVex.Common.Util;

namespace CalleVex.Services.DeviceDataServiceImpl.Phonebook
{
    public static class PhonebookRegistry
    {
        public static bool LeaveTempFile
        {
            get
            {
                var registry = RegistryManager.GetDataEx(@"\Widgets\CalleVex.Widget.PhoneBook.PhoneBookWidget", "LeaveTempFile", "false");
                return (registry as string == "true");
            }
        }

        public static bool IsHelpToolEnabled
        {
            get
            {
                var registry = RegistryManager.GetDataEx(@"\Widgets\CalleVex.Widget.PhoneBook.PhoneBookWidget", "IsHelpToolEnabled", "false");
                return (registry as string == "true");
            }
        }
    }
}
