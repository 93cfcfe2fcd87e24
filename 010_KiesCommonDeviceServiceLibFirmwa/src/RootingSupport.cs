namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    /// <summary>
    /// Cast directly from the agent's rootingSupport field, so the values must match the agent's.
    /// </summary>
    public enum RootingSupport
    {
        Rooting_Check_Skip,
        Rooting_Check_Support,
        // The device host's (071) name for the agent's rooting check.
        RootingSupport = Rooting_Check_Support
    }
}
