using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// Plays the disc's tracks in the order of the list shown: the current item is the track's
    /// path on the CD, its picture the album art.
    /// </summary>
    public class DiscPlayListProvider : PlaylistProviderBase
    {
        public DiscPlayListProvider(ObservableCollection<RippingItem> items)
        {
            Source = items;
        }

        private RippingItem CurrentItem
        {
            get { return Source == null ? null : Source.Cast<RippingItem>().ElementAtOrDefault(CurrentIndex); }
        }

        public override string Current
        {
            get { return CurrentItem == null ? null : CurrentItem.PathOnCDTrack; }
        }

        public override BitmapImage Image
        {
            get { return CurrentItem == null ? null : CurrentItem.AlbumArtImage as BitmapImage; }
        }
    }
}
