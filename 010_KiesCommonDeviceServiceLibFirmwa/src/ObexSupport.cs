namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    /// <summary>
    /// The value comes from the agent's nSupportObex field. 0 is the fallback when the cast fails.
    /// </summary>
    public enum ObexSupport
    {
        Obex_NotSupportDevice,
        Obex_SupportDevice,
        // Names that the device host (071) uses.
        Available = Obex_SupportDevice
    }
}
