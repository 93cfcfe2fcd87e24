/*
 * Names four per-item properties: checked, enabled, visibility and status.
 */
using Kies.Interface.Framework;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
    public enum StateValue
    {
        Checked,
        Enabled,
        Visbility,
        Status
    }
}
