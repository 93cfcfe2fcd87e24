/*
 * Declares ItemStatus, a fixed set of named item states.
 */
namespace Kies.Plugin.DeviceHost.Popup
{
    public enum ItemStatus
    {
        /// <summary>
        /// Value zero, so an unassigned ItemStatus reads as None.
        /// </summary>
        None,
        Ready,
        Ongoing,
        Finish,
        Fail,
        ItemOverFlow,
        Excluded,
        Cancel,
    }
}
