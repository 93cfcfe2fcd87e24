namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    /// <summary>
    /// Sent to the agent as an int (0, 1, 2), so the order must stay.
    /// </summary>
    public enum FUSUpdateBinaryType
    {
        HomeBinary,
        FactoryBinary,
        None,
        // Names that the device host (071) uses.
        FactoryFirmware = FactoryBinary,
        FactoryKies = 3,
        SWVersion = 4
    }
}
