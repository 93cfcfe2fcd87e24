using Kies.Plugin.Properties;

namespace Kies.Plugin.DiscRipping.Popup
{
    /// <summary>
    /// The selected track's facts, with the album's where the track has none.
    /// </summary>
    public class MusicInfoDlgVM
    {
        public string Title { get; private set; }
        public string Artist { get; private set; }
        public string AlbumTitle { get; private set; }
        public string Genre { get; private set; }
        public int TrackNumber { get; private set; }
        public string PlayLength { get; private set; }

        public MusicInfoDlgVM(object selectedItem, RippingAlbum album)
        {
            var item = selectedItem as RippingItem ?? new RippingItem();
            Title = item.Title;
            Artist = string.IsNullOrEmpty(item.Artist) ? album.Artist : item.Artist;
            AlbumTitle = string.IsNullOrEmpty(item.AlbumTitle) ? album.AlbumTitle : item.AlbumTitle;
            Genre = !string.IsNullOrEmpty(item.Genre) ? item.Genre : album.Genre != null ? album.Genre.Description : string.Empty;
            TrackNumber = item.TrackNumber;
            PlayLength = DiscRippingUtil.GetPlayLength((int)item.PlayLength);
        }
    }

    /// <summary>
    /// "Do not ask again" of the auto-ripping question; Save keeps the answer for the next disc.
    /// </summary>
    public class AutoRippingDialogVM
    {
        public bool DoNotAskLater { get; set; }

        public AutoRippingDialogVM()
        {
            DoNotAskLater = Settings.Default.DoNotAskLater;
        }

        public void Save(bool autoRipping)
        {
            Settings.Default.DoNotAskLater = DoNotAskLater;
            Settings.Default.AutoRipping = autoRipping;
            Settings.Default.Save();
        }
    }

    /// <summary>
    /// The existing file's path; the "all" answers show only when several tracks are ripped.
    /// </summary>
    public class DuplicateFileNameDialogVM
    {
        public RippingItem Item { get; private set; }
        public string FilePath { get; private set; }
        public System.Windows.Visibility AllVisibility { get; private set; }

        public DuplicateFileNameDialogVM(RippingItem item, string filePath) : this(item, filePath, false)
        {
        }

        public DuplicateFileNameDialogVM(RippingItem item, string filePath, bool isMultiple)
        {
            Item = item;
            FilePath = filePath;
            AllVisibility = isMultiple ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }
    }
}
