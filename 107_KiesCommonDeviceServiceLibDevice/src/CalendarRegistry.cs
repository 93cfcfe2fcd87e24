/*
 * Reads a stored LeaveTempFile setting through RegistryManager and exposes it as a boolean.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public static class CalendarRegistry
    {
        public static bool LeaveTempFile
        {
            get
            {
                // Only the exact, case-sensitive string "true" counts; a non-string value gives
                // false.
                return (RegistryManager.GetDataEx("", "LeaveTempFile", "false") as string == "true");
            }
        }
    }
}
