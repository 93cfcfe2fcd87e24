using System;
using Kies.MVVM;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// One track of the audio CD: where it lies on the disc, its tags (filled from the album
    /// lookup) and its state in the list. _reNamed holds the file name it is ripped to.
    /// </summary>
    public class RippingItem : ViewModelBase
    {
        public string _reNamed;

        private string title = string.Empty;
        private string artist = string.Empty;
        private string albumTitle = string.Empty;
        private string genre = string.Empty;
        private bool isChecked;
        private RippingItemState state = RippingItemState.None;
        private byte[] albumArt;
        private object albumArtImage;

        /// <summary>
        /// Number of the track on the disc, from 1.
        /// </summary>
        public int TrackNumber { get; set; }

        public int TrackNo
        {
            get { return TrackNumber; }
        }

        /// <summary>
        /// The track as the system shows it, such as "D:\Track01.cda"; the player plays it.
        /// </summary>
        public string PathOnCDTrack { get; set; }

        /// <summary>
        /// Length in seconds.
        /// </summary>
        public long PlayLength { get; set; }

        /// <summary>
        /// Size of the track's audio data in bytes.
        /// </summary>
        public long Size { get; set; }

        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        public string Artist
        {
            get { return artist; }
            set { artist = value; OnPropertyChanged("Artist"); }
        }

        public string AlbumTitle
        {
            get { return albumTitle; }
            set { albumTitle = value; OnPropertyChanged("AlbumTitle"); }
        }

        public string Genre
        {
            get { return genre; }
            set { genre = value; OnPropertyChanged("Genre"); }
        }

        public string Composer { get; set; }
        public string Year { get; set; }
        public DateTime IssueDate { get; set; }
        public int CDNumber { get; set; }
        public int CDTotal { get; set; }
        public bool IsAlbumInfo { get; set; }
        public string ImageURI { get; set; }

        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; OnPropertyChanged("IsChecked"); }
        }

        /// <summary>
        /// The state before the item started playing, given back when playing stops.
        /// </summary>
        public RippingItemState PreState { get; set; }

        public RippingItemState State
        {
            get { return state; }
            set { state = value; OnPropertyChanged("State"); }
        }

        public byte[] AlbumArt
        {
            get { return albumArt; }
            set { albumArt = value; OnPropertyChanged("AlbumArt"); }
        }

        /// <summary>
        /// The album art as the list shows it (a BitmapImage made from AlbumArt).
        /// </summary>
        public object AlbumArtImage
        {
            get { return albumArtImage; }
            set { albumArtImage = value; OnPropertyChanged("AlbumArtImage"); }
        }
    }
}
