/*
 * Declares the handler signature for popup events carrying popup event arguments.
 */
namespace Kies.Plugin.AStore.Controllers.Engines {
    public delegate void AStorePopupEventHandler(object sender, AStorePopupBaseEventArgs args);
}
