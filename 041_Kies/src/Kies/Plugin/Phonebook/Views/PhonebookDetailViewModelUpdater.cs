/*
 * Supplies the overlay virtualizer with PhonebookDetailViewModel objects. Create makes an empty
 * one, and Update hands the source to the target's own Update method so that an existing object
 * can be refreshed. One shared Instance is exposed.
 */
using Kies.UI.Controls;

namespace Kies.Plugin.Phonebook.Views
{
    /// Sends UPDATE method for VirtualizingTilePanel overrite containers
    public class PhonebookDetailViewModelUpdater : ISupportListViewOverlayVirtualizer
    {
        public static PhonebookDetailViewModelUpdater Instance = new PhonebookDetailViewModelUpdater();

        public void Update(object Target, object Source)
        {
            PhonebookDetailViewModel target = Target as PhonebookDetailViewModel;
            PhonebookDetailViewModel source = Source as PhonebookDetailViewModel;

            target.Update(source);
        }

        public object Create()
        {
            return new PhonebookDetailViewModel();
        }
    }
}
