/*
 * Three message kinds where Success is zero, so an unassigned value reads as Success.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
    public enum MessageType
    {
		Success = 0,
		Error,
		Normal,
    }
}
