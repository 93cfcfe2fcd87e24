/*
 * Handler signature for navigation status changes, receiving only the change arguments.
 */
namespace Kies.Plugin.StoreLib.Navigation
{
    public delegate void NavigateStatusChangedEventHandler(NavigateChangedEventArgs args);
}
