/*
 * Handler signature for content store navigation, receiving only the arguments, no sender.
 */
namespace Kies.Plugin.StoreLib.Navigation
{
    public delegate void ContentStoreNavigatingEventHandler(NavigationEventArgs args);
}
