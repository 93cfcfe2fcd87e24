/*
 * One candidate track and album result that a MusicFile can offer for selection. All text fields,
 * the track and disc numbers included, are kept as strings, and most setters raise a change notice
 * so bound views refresh; IsTrack, ImageURI, AlbumID and TrackID do not. Setting Image also ends
 * the loading state.
 */
using System.Windows.Media.Imaging;
using Kies.Locale.Resources;
using Kies.MVVM;

namespace Kies.Plugin.Popup
{
    public class TrackAlbumInfo : ViewModelBase
    {
        /// <summary>
        /// False unless set; ImportMusicInfoVM's confirm pass counts a selection whose IsTrack is
        /// false as ignored and writes nothing for it.
        /// </summary>
        private bool _isTrack;
        private bool _isChecked;
        private bool _isLoading;
        private string _imageURI;
        /// <summary>
        /// Copied as is into the row's AlbumArt column by UpdateDB.
        /// </summary>
        private byte[] _albumArt;
        private BitmapImage _image;
        private string _trackTitle;
        private string _albumTitle;
        private string _trackArtist;
        private string _albumArtist;
        /// <summary>
        /// UpdateDB stores it only when it parses as an integer, while SaveMetadata uses int.Parse,
        /// which throws on the empty default.
        /// </summary>
        private string _trackNo;
        private string _discNo;
        /// <summary>
        /// Both writers keep only the year of this date string.
        /// </summary>
        private string _dateOfIssue;
        private string _genre;
        private string _albumID;
        private string _trackID;

        public bool IsTrack
        {
            get { return _isTrack; }
            set { _isTrack = value; }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }

            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        public string ImageURI
        {
            get
            {
                return _imageURI;
            }

            set
            {
                _imageURI = value;
            }
        }

        public byte[] AlbumArt
        {
            get
            {
                return _albumArt;
            }

            set
            {
                _albumArt = value;
                OnPropertyChanged("AlbumArt");
            }
        }

        public BitmapImage Image
        {
            get
            {
                return _image;
            }

            set
            {
                // Clearing IsLoading here ends a loading indicator as soon as any image is
                // assigned, even a null one; the IsLoading notice goes out before the Image
                // notice.
                _image = value;
                IsLoading = false;
                OnPropertyChanged("Image");
            }
        }

        public string TrackTitle
        {
            get
            {
                return _trackTitle;
            }

            set
            {
                _trackTitle = value;
                OnPropertyChanged("TrackTitle");
            }
        }

        public string AlbumTitle
        {
            get
            {
                return _albumTitle;
            }

            set
            {
                _albumTitle = value;
                OnPropertyChanged("AlbumTitle");
            }
        }

        public string TrackArtist
        {
            get
            {
                return _trackArtist;
            }

            set
            {
                _trackArtist = value;
                OnPropertyChanged("TrackArtist");
            }
        }

        public string AlbumArtist
        {
            get
            {
                return _albumArtist;
            }

            set
            {
                _albumArtist = value;
                OnPropertyChanged("AlbumArtist");
            }
        }

        public string TrackNo
        {
            get
            {
                return _trackNo;
            }

            set
            {
                _trackNo = value;
                OnPropertyChanged("TrackNo");
            }
        }

        public string DiscNo
        {
            get
            {
                return _discNo;
            }

            set
            {
                _discNo = value;
                OnPropertyChanged("DiscNo");
            }
        }

        public string DateOfIssue
        {
            get
            {
                return _dateOfIssue;
            }

            set
            {
                _dateOfIssue = value;
                OnPropertyChanged("DateOfIssue");
            }
        }

        public string Genre
        {
            get
            {
                return _genre;
            }

            set
            {
                _genre = value;
                OnPropertyChanged("Genre");
            }
        }

        public string AlbumID
        {
            get
            {
                return _albumID;
            }

            // No change notice is raised, so a binding to AlbumID or TrackID does not see later
            // changes.
            set
            {
                _albumID = value;
            }
        }

        public string TrackID
        {
            get
            {
                return _trackID;
            }

            set
            {
                _trackID = value;
            }
        }

        /// <summary>
        /// Builds a placeholder entry: its title is the localized not-assigned text, its track
        /// number is the empty string and IsTrack stays false, so it is ignored on confirm.
        /// IsChecked goes through its setter and so raises a notice.
        /// </summary>
        public TrackAlbumInfo(bool isChecked)
        {
            TrackNo = string.Empty;
            IsChecked = isChecked;
            TrackTitle = Res.MNU_NotAssignedSearchResult;
        }
    }
}
