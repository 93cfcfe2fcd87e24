/*
 * Restore state codes; Standby through Fail alias Ready through Failed, and three more codes
 * follow Cancel at eight to ten.
 */
namespace Kies.UI.Util
{
    public enum RestoreState : int
    {
        None = 0,
        Ready,
        Restoring,
        Success,
        Failed,
		ItemOverFlow,
		DiscFull,
		Cancel,
        // Names that the device host (071) uses.
        Standby = Ready,
        Transfer = Restoring,
        Complete = Success,
        Fail = Failed,
        Prepare = 8,
        LowBattery = 9,
        LowMemory = 10
    }
}
