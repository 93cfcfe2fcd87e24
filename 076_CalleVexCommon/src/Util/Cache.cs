/*
 * Lazily created singleton that forwards any string assigned to MessageString to the single
 * observer registered through Attach.
 */
namespace CalleVex.Common.Util
{
    public class Cache
    {
        private static Cache myInstance;
        public static IObserver Observer;

        private Cache()
        {
        }

        public static void Attach(IObserver observer)
        {
            // A later Attach replaces the earlier observer; only one is held.
            Observer = observer;
        }

        public static Cache GetInstance()
        {
            if (myInstance == null)
                myInstance = new Cache();

            return myInstance;
        }
        public string MessageString
        {
            set
            {
                Observer.Notify(value);
            }
        }
    }
}
