using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using AMG.Lasso;
using Kies.MVVM;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// The disc in the drive: its tracks and the album facts that the album lookup found.
    /// </summary>
    public class RippingAlbum : ViewModelBase
    {
        private ObservableCollection<RippingItem> list = new ObservableCollection<RippingItem>();
        private BitmapImage albumArtImage;

        public ObservableCollection<RippingItem> List
        {
            get { return list; }
            set { list = value ?? new ObservableCollection<RippingItem>(); OnPropertyChanged("List"); }
        }

        public string Artist { get; set; }
        public string Composer { get; set; }
        public string AlbumTitle { get; set; }
        public Genre Genre { get; set; }
        public string IssueYear { get; set; }
        public string CDNumber { get; set; }
        public string TotalDiscNumber { get; set; }
        public string ImageURI { get; set; }
        public byte[] AlbumArt { get; set; }

        public BitmapImage AlbumArtImage
        {
            get { return albumArtImage; }
            set { albumArtImage = value; OnPropertyChanged("AlbumArtImage"); }
        }

        /// <summary>
        /// Takes the album facts of a lookup; the cover's address is the catalogue's image path
        /// after imageUriPrefix, and stays empty when the album has no image.
        /// </summary>
        public void SetAlbumInfo(AlbumInfo albumInfo, string imageUriPrefix)
        {
            AlbumTitle = albumInfo.AlbumTitle;
            Artist = albumInfo.AMGAlbumInfo.Artist != null ? albumInfo.Artist : string.Empty;
            Genre = albumInfo.AMGAlbumInfo.Genre;
            IssueYear = albumInfo.Year;
            TotalDiscNumber = albumInfo.AMGAlbumInfo.DiscCount.ToString();
            ImageURI = string.IsNullOrEmpty(albumInfo.ImageURI) ? string.Empty : imageUriPrefix + albumInfo.ImageURI;
            AlbumArt = albumInfo.AlbumArt;
        }

    }
}
