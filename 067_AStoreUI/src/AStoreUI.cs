/*
 * Relays store requests through one static event: any control calls GenerateEvent, and every
 * subscriber receives the request. With no subscribers the call does nothing.
 */
namespace AStoreUI
{
    public delegate void AStoreEventHandler(object sender, AStoreEventArgs args);

    public class AStoreUI
    {
        public static event AStoreEventHandler AStoreEventCalled;

        public static void GenerateEvent(object sender, AStoreEventArgs args)
        {
            AStoreEventHandler handler = AStoreEventCalled;
            if (handler != null) handler(sender, args);
        }
    }
}
