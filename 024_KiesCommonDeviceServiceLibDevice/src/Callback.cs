/*
 * Declares RegistryEventHandler, a delegate type that takes no arguments and returns nothing.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public delegate void RegistryEventHandler();
}
