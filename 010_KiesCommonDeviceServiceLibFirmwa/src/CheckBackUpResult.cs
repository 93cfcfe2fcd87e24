/*
 * Lists three backup outcomes: continue (0), skip (1) and cancel (2).
 */
namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    public enum CheckBackUpResult
    {
        ContinueBackup,
        SkipBackup,
        CancelBackup
    }
}
