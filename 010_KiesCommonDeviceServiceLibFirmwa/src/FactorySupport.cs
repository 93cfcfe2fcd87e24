namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    /// <summary>
    /// Cast directly from the agent's field. The order, 0 to 3, must stay as it is.
    /// </summary>
    public enum FactorySupport
    {
        DisableFactory,
        BothSupport,
        FusSupport,
        SmartSupport,
        // Names that the device host (071) uses.
        IsNotSupport = DisableFactory,
        BinaryTooLarge = 4
    }
}
