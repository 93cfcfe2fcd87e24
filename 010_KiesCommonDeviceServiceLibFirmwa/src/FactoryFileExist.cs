/*
 * Two-state value copied by number from the agent's factoryFileExist field.
 */
namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    public enum FactoryFileExist
    {
        Fac_NoFile,
        Fac_FileExist
    }
}
