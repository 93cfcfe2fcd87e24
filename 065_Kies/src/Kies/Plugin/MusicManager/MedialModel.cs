/*
 * Data and view-model classes for a music screen: news items, video entries, tracks, albums and
 * artists. The album and artist classes copy fields from an IAMGAlbumInfo or IAMGPerformerInfo
 * through Initialize, flattening list values into comma-joined strings. The classes deriving from
 * ViewModelBase raise OnPropertyChanged from their setters so bound views refresh. MediaNewsData
 * and TrackInfo have auto-properties only, so later changes to them raise no notification.
 */
using System;
using System.Windows.Input;
using AMG.Lasso;
using Kies.Interface.Multimedia.Metadata;
using Kies.MVVM;

namespace Kies.Plugin.MusicManager
{
    public class MediaNewsData
    {
        public string Title { get; set; }
        public string Date { get; set; }
        public string SubMessage { get; set; }
        public string LinkUrl { get; set; }

        public ICommand LinkCommand { get; set; }

    }
    public class MediaVideoData : ViewModelBase, IThumbImage
    {
        public string Title { get; set; }
        public string LinkUrl { get; set; }
        public ICommand LinkCommand { get; set; }
        public string ImageURI { get; set; }

        /// <summary>
        /// Backing field for AlbumArt; the setter compares array references, so changing bytes
        /// inside the same array raises no AlbumArt notification.
        /// </summary>
        private byte[] _albumArt;
        public byte[] AlbumArt
        {
            get { return _albumArt; }
            set
            {
                if (_albumArt != value)
                {
                    _albumArt = value;
                    OnPropertyChanged("AlbumArt");
                }
            }
        }
        public string EmbedUrl { get; set; }
        public string Count { get; set; }
        public int Rating { get; set; }
    }
    public class TrackInfo : IAMGMusicBuyInfo
    {

        /// <summary>
        /// Returns Title, which is set apart from TrackName, so a track with only TrackName filled
        /// shows null here.
        /// </summary>
        public override string ToString()
        {
            return this.Title;
        }

        public int TrackNo { get; set; }

        public string Title { get; set; }

        public string Artist { get; set; }

        public string PlayLength { get; set; }

        public string Price { get; set; }

        public MusicBuySearchTargetType MusicBuySearchTarget { get; set; }

        public string TrackName { get; set; }

        public string TrackID { get; set; }

        public string ArtistID { get; set; }

        public string ArtistName { get; set; }

        public string AlbumID { get; set; }

        public string AlbumName { get; set; }
    }

    public class AlbumInfo : ViewModelBase, IThumbImage, IAMGMusicBuyInfo
    {
        public MusicBuySearchTargetType MusicBuySearchTarget { get; set; }

        public string TrackName { get; set; }

        public string TrackID { get; set; }

        public string ArtistID { get; set; }

        public string ArtistName { get; set; }

        public string AlbumID { get; set; }

        public string AlbumName { get; set; }

        /// <summary>
        /// Initialize sets AlbumName from the album title, so an initialized album displays its
        /// title.
        /// </summary>
        public override string ToString()
        {
            return AlbumName;
        }

        private bool _isLoading;
        /// <summary>
        /// The setter raises the notification even when the value is unchanged; Initialize only
        /// ever clears this flag.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        #region IThumbImage Members

        public string ImageURI { get; set; }

        private byte[] _albumArt;
        public byte[] AlbumArt
        {
            get { return _albumArt; }
            set
            {
                if (_albumArt != value)
                {
                    _albumArt = value;
                    OnPropertyChanged("AlbumArt");
                }
            }
        }

        #endregion

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        private string _artist;
        public string Artist
        {
            get { return _artist; }
            set
            {
                _artist = value;
                OnPropertyChanged("Artist");
            }
        }

        private int _rating;
        public int Rating
        {
            get { return _rating; }
            set
            {
                _rating = value;
                OnPropertyChanged("Rating");
            }
        }

        private string _dateOfIssue;
        public string DateOfIssue
        {
            get { return _dateOfIssue; }
            set
            {
                _dateOfIssue = value;
                OnPropertyChanged("DateOfIssue");
            }
        }
        private string _distributor;
        public string Distributor
        {
            get { return _distributor; }
            set
            {
                _distributor = value;
                OnPropertyChanged("Distributor");
            }
        }

        private string _genre;
        public string Genre
        {
            get { return _genre; }
            set
            {
                _genre = value;
                OnPropertyChanged("Genre");
            }
        }

        private string _style;
        public string Style
        {
            get { return _style; }
            set
            {
                _style = value;
                OnPropertyChanged("Style");
            }
        }

        private string _atmosphere;
        public string Atmosphere
        {
            get { return _atmosphere; }
            set
            {
                _atmosphere = value;
                OnPropertyChanged("Atmosphere");
            }
        }

        private string _theme;
        public string Theme
        {
            get { return _theme; }
            set
            {
                _theme = value;
                OnPropertyChanged("Theme");
            }
        }

        private string _participants;
        public string Participants
        {
            get { return _participants; }
            set
            {
                _participants = value;
                OnPropertyChanged("Participants");
            }
        }

        private string _review;
        public string Review
        {
            get { return _review; }
            set
            {
                _review = value;
                OnPropertyChanged("Review");
            }
        }

        /// <summary>
        /// Starts as the literal below and keeps it unless a caller sets Price; Initialize never
        /// assigns it.
        /// </summary>
        private string _price = "$9.99";
        public string Price
        {
            get { return _price; }
            set
            {
                _price = value;
                OnPropertyChanged("Price");
            }
        }

        public AlbumInfo()
        { }

        public AlbumInfo(IAMGAlbumInfo albumInfo)
        {
            Initialize(albumInfo);
        }

        /// <summary>
        /// TrackID is set before Initialize runs; because Initialize picks a default track only
        /// while TrackID is empty, this keeps the caller's track. An empty or null trackId still
        /// lets the default be chosen.
        /// </summary>
        public AlbumInfo(IAMGAlbumInfo albumInfo, string trackId, string trackName)
        {
            TrackID = trackId;
            TrackName = trackName;
            Initialize(albumInfo);
        }

        /// <summary>
        /// Copies album data into the bindable properties, each setter raising its change
        /// notification. Style and Atmosphere are not set here. Participants and Theme are extended
        /// from their current values, so a second call on the same instance appends to the earlier
        /// lists.
        /// </summary>
        public void Initialize(IAMGAlbumInfo albumInfo)
        {
            Title = albumInfo.Title;
            Artist = albumInfo.Artist.Name;
            DateOfIssue = albumInfo.Date;
            // Distributor is always cleared to an empty string, whatever the source holds.
            Distributor = "";
            // With an image URI, only ImageURI is stored and IsLoading keeps its current value;
            // without one, ImageURI is left as it was and IsLoading is cleared.
            if (!string.IsNullOrEmpty(albumInfo.ImageUri))
            {
                ImageURI = albumInfo.ImageUri;
            }
            else
            {
                IsLoading = false;
            }

            // A zero or negative source rating leaves Rating unchanged, which is 0 on a new
            // instance.
            if (albumInfo.Rating > 0)
            {
                // Halves the source rating and rounds up: 7 gives 3.5 and then 4, 10 gives 5, and
                // 1 gives 0.5 and then 1.
                double tempRating = (double)albumInfo.Rating / (double)2;
                Rating = Convert.ToInt32(Math.Ceiling(tempRating));
            }

            // A missing genre becomes an empty string rather than null.
            Genre = (albumInfo.Genre == null ? string.Empty : albumInfo.Genre.Description);

            // Joins performer names with commas and no spaces. Because the emptiness test reads
            // the property, an empty first name is dropped: "", "A" gives "A", while "A", "" gives
            // "A,".
            foreach (IAlbumCreditInfo creditInfo in albumInfo.Credits)
            {
                if (string.IsNullOrEmpty(Participants))
                {
                    Participants = creditInfo.Performer.Name;
                }
                else
                {
                    Participants = Participants + "," + creditInfo.Performer.Name;
                }
            }

            // Theme names are joined the same way as participants, with the same empty-name
            // behavior.
            foreach (IThemeInfo theme in albumInfo.Themes)
            {
                if (string.IsNullOrEmpty(Theme))
                {
                    Theme = theme.Name;
                }
                else
                {
                    Theme = Theme + "," + theme.Name;
                }
            }

            Review = albumInfo.Review;

            // Chooses a default track only when none was passed in and the album has discs.
            if (albumInfo.Discs.Count > 0 && string.IsNullOrEmpty(this.TrackID))
            {
                foreach (IAlbumDiscInfo discInfo in albumInfo.Discs)
                {
                    foreach (IAMGTrackInfo track in discInfo.Tracks)
                    {
                        this.TrackID = track.Id;
                        this.TrackName = track.Title;
                        // The break leaves only the inner loop, so every disc that has tracks
                        // overwrites the pair. The values kept come from the first track of the
                        // last such disc.
                        break;
                    }
                }
            }

            // ArtistID and ArtistName repeat the data already put into Artist, for the
            // IAMGMusicBuyInfo members.
            ArtistID = albumInfo.Artist.Id;
            ArtistName = albumInfo.Artist.Name;

            AlbumID = albumInfo.Id;
            AlbumName = albumInfo.Title;
        }
    }

    /// <summary>
    /// View model for an artist. Its Initialize builds comma-joined strings in locals before
    /// assigning them, so calling it again replaces the lists rather than appending.
    /// </summary>
    public class ArtistInfo : ViewModelBase, IThumbImage
    {
        private bool _isLoading;
        /// <summary>
        /// Set true at the start of Initialize and cleared there only when the performer has no
        /// image URI.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        #region IThumbImage Members

        public string ImageURI { get; set; }

        private byte[] _albumArt;
        public byte[] AlbumArt
        {
            get { return _albumArt; }
            set
            {
                if (_albumArt != value)
                {
                    _albumArt = value;
                    OnPropertyChanged("AlbumArt");
                }
            }
        }

        #endregion

        private string _artist;
        public string Artist
        {
            get { return _artist; }
            set
            {
                _artist = value;
                OnPropertyChanged("Artist");
            }
        }

        private string _members;
        public string Members
        {
            get { return _members; }
            set
            {
                _members = value;
                OnPropertyChanged("Members");
            }
        }

        private string _activeYear;
        public string ActiveYear
        {
            get { return _activeYear; }
            set
            {
                _activeYear = value;
                OnPropertyChanged("ActiveYear");
            }
        }

        private string _dateOfBirth;
        public string DateOfBirth
        {
            get { return _dateOfBirth; }
            set
            {
                _dateOfBirth = value;
                OnPropertyChanged("DateOfBirth");
            }
        }

        private string _dateOfDeath;
        public string DateOfDeath
        {
            get { return _dateOfDeath; }
            set
            {
                _dateOfDeath = value;
                OnPropertyChanged("DateOfDeath");
            }
        }

        private string _genre;
        public string Genre
        {
            get { return _genre; }
            set
            {
                _genre = value;
                OnPropertyChanged("Genre");
            }
        }

        private string _style;
        public string Style
        {
            get { return _style; }
            set
            {
                _style = value;
                OnPropertyChanged("Style");
            }
        }

        private string _review;
        public string Review
        {
            get { return _review; }
            set
            {
                _review = value;
                OnPropertyChanged("Review");
            }
        }

        public ArtistInfo()
        { }

        public ArtistInfo(IAMGPerformerInfo performer)
        {
            Initialize(performer);
        }

        /// <summary>
        /// Fills the bindable properties from a performer, raising one change notification per
        /// property. Unlike AlbumInfo, it sets IsLoading to true first.
        /// </summary>
        public void Initialize(IAMGPerformerInfo performer)
        {
            IsLoading = true;

            Artist = performer.Name;

            // When a URI is present, IsLoading stays true after this method, and nothing here
            // resets it.
            if (!string.IsNullOrEmpty(performer.ImageUri))
            {
                ImageURI = performer.ImageUri;
            }
            else
            {
                IsLoading = false;
            }

            Review = performer.Biography;

            // Member names are joined with commas in a local: "A", "B" gives "A,B". An empty name
            // in first place is skipped, as in AlbumInfo.
            string memberString = string.Empty;
            foreach (IAMGPerformerInfo member in performer.Members)
            {
                if (string.IsNullOrEmpty(memberString))
                {
                    memberString = member.Name;
                }
                else
                {
                    memberString = memberString + "," + member.Name;
                }
            }

            Members = memberString;

            // Active years are joined the same way, in the order the source gives them; no sorting
            // or range merging is done.
            string yearsString = string.Empty;
            foreach (string year in performer.YearsActive)
            {
                if (string.IsNullOrEmpty(yearsString))
                {
                    yearsString = year;
                }
                else
                {
                    yearsString = yearsString + "," + year;
                }
            }

            ActiveYear = yearsString;

            DateOfBirth = performer.BirthDate;
            DateOfDeath = performer.DeathDate;

            // A missing genre becomes an empty string.
            Genre = (performer.Genre == null ? string.Empty : performer.Genre.Description);

            // Style names are joined like members; no styles leaves Style as an empty string, not
            // null.
            string styleString = string.Empty;
            foreach (IStyleInfo style in performer.Styles)
            {
                if (string.IsNullOrEmpty(styleString))
                {
                    styleString = style.Name;
                }
                else
                {
                    styleString = styleString + "," + style.Name;
                }
            }

            Style = styleString;
        }
    }
}
