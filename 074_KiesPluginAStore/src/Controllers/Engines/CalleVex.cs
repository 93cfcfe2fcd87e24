/*
 * Declares the handler signature for store popup events.
 */
namespace Kies.Plugin.AStore.Controllers.Engines
{
    public delegate void AStorePopupEventHandler(object sender, AStorePopupBaseEventArgs args);
}
