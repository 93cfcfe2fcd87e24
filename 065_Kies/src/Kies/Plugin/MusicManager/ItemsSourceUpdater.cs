/*
 * Supplies a shared instance of the list view overlay virtualizer interface; Update leaves both
 * arguments untouched and Create returns null.
 */
using Kies.UI.Controls;

namespace Kies.Plugin.MusicManager
{
    public class ItemsSourceUpdater : ISupportListViewOverlayVirtualizer
    {
        public static ItemsSourceUpdater Instance = new ItemsSourceUpdater();

        public void Update(object Target, object Source)
        {
        }

        public object Create()
        {
            return null;
        }
    }
}
