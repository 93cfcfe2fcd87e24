namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    /// <summary>
    /// Cast directly from the agent's rootingSupport field, so the values must match the agent's.
    /// </summary>
    public enum RootingSupport
    {
        Rooting_Check_Skip,
        Rooting_Check_Support
    }
}
