namespace FirmwareUpdate.Agent.Interface
{
    /// <summary>
    /// Marks the firmware update agent. The FUS agent helper loads FirmwareUpdateAgent by name and
    /// calls its members through reflection, so nothing calls through this interface.
    /// </summary>
    public interface IFirmwareUpdateAgent
    {
    }
}
