/*
 * Declares a delegate for events that pass AStoreEventArgs to handlers.
 */
namespace AStoreUI
{
    public delegate void AStoreEventHandler(object sender, AStoreEventArgs args);
}
