/*
 * Holds one album's editable metadata and its track list, and most setters raise change notices.
 * SetAlbumInfo fills it from a lookup result, Clear resets it, and Clone copies it with cloned
 * tracks. Update copies another album's values in, then pushes them onto each existing track along
 * with the other album's track titles. Text fields stay strings here and are converted to the
 * track's number and date types when pushed down.
 */
namespace CalleVex.Widget.CDRip
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Media.Imaging;
    using System.Windows.Controls;
    using CalleVex.Common;
    using AMG.Lasso;
    using System.Windows.Media.Animation;
    using System.Windows.Media;

    public class RippingAlbum : INotifyPropertyChanged, ICloneable
    {

        /// <summary>
        /// Keeps the Album last passed to SetAlbumInfo.
        /// </summary>
        private AMG.Lasso.Album AlbumInfo
        { get; set; }

        #region Field

        private string artist;
        private string albumTitle;
        private string cdNumber;
        private string totalDiscNumber;
        private string issueDate;
        private string issueYear;
        private AMG.Lasso.Genre genre;        
        private string description;
        /// <summary>
        /// Created at construction, so List is never null unless a caller assigns null.
        /// </summary>
        private ObservableCollection<RippingItem> _rippingItemList = new ObservableCollection<RippingItem>();

        #endregion


        #region Property
        public string Artist
        {
            get { return artist; }
            set
            {
                artist = value;
                OnPropertyChanged("Artist");
            }
        }

        public string AlbumTitle
        {
            get { return albumTitle; }
            set
            {
                albumTitle = value;
                OnPropertyChanged("AlbumTitle");
            }
        }

        public string CDNumber
        {
            get { return cdNumber; }
            set
            {
                cdNumber = value;
                OnPropertyChanged("CDNumber");
            }
        }

        public string TotalDiscNumber
        {
            get { return totalDiscNumber; }
            set
            {
                totalDiscNumber = value;
                OnPropertyChanged("TotalDiscNumber");
            }
        }

        public string IssueYear
        {
            get { return issueYear; }
            set
            {
                issueYear = value;
                OnPropertyChanged("IssueYear");
            }
        }

        public string IssueDate
        {
            get { return issueDate; }
            set
            {
                issueDate = value;
                OnPropertyChanged("IssueDate");
            }
        }

        public AMG.Lasso.Genre Genre
        {
            get { return genre; }
            set
            {
                genre = value;
                OnPropertyChanged("Genre");
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        public ObservableCollection<RippingItem> List
        {
            get { return _rippingItemList; }
            set
            {
                _rippingItemList = value;
                OnPropertyChanged("List");
            }
        }

        /// <summary>
        /// Builds a new BitmapImage on every read, through a throwaway Image control. The source is
        /// AlbumArtURI, or a packaged default icon when the URI is null or empty. A URI that is not
        /// absolute throws UriFormatException here.
        /// </summary>
        public ImageSource AlbumArt 
        {
            get
            {
                System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                if (!string.IsNullOrEmpty(AlbumArtURI))
                {
                    img.Source = new BitmapImage(new Uri(AlbumArtURI));
                }
                else
                {
                    img.Source = new BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Image/default_file_icon.png"));
                }
                return img.Source;

            } 
        }

        /// <summary>
        /// Raises no notice of its own; AlbumItemViewModel raises AlbumArt when it sets this.
        /// </summary>
        public string AlbumArtURI { get; set; }

        #endregion

        #region Construction
        /// <summary>
        /// A new album counts as disc 1 of 1, while Clear sets both counts to "0".
        /// </summary>
        public RippingAlbum()
        {
            Artist = string.Empty;
            AlbumTitle = string.Empty;
            TotalDiscNumber = "1";
            CDNumber = "1";
            IssueDate = "";
            Description = string.Empty;
        }
        #endregion

        #region Method

        /// <summary>
        /// set album information from the lookup result
        /// </summary>
        /// <param name="album">album found for the disc</param>
        /// <param name="_ImageUriPrefix">prefix of the album art uri</param>
        public void SetAlbumInfo(AMG.Lasso.Album album, string _ImageUriPrefix)
        {
            // Writes the issueYear field directly, so no IssueYear change notice is raised. A null
            // Date leaves the year as it is; Substring throws when Date is shorter than 4
            // characters, e.g. "2001-05-03" gives "2001".
            this.AlbumInfo = album;
            Artist = album.Artist.Name;
            AlbumTitle = album.Title;
            // A DiscCount of 2 gives "2". CDNumber is then reset to "1" whatever the lookup says.
            TotalDiscNumber = album.DiscCount.ToString();
            CDNumber = "1";
            IssueDate = album.Date;
            if (album.Date != null)
            {
                issueYear = album.Date.Substring(0, 4);
            }
            Genre = album.Genre;
            // Plain concatenation, so the prefix plus ImageUri must form an absolute URI for the
            // AlbumArt getter.
            AlbumArtURI = _ImageUriPrefix + album.ImageUri;
        }

        /// <summary>
        /// Appends " hour:minute" and parses the result with the current culture; for example,
        /// "2001-05-03" with 0 and 0 gives midnight of that day. A failed parse returns the default
        /// 0001-01-01 00:00.
        /// </summary>
        private DateTime ReturnDateTime(string date,int hour,int minute)
        {
    	    DateTime ret = new DateTime();

    	    string datetime = date + " "+ hour+ ":"+ minute;
    	    DateTime.TryParse(datetime, out ret);
    	    return ret;
        }

        /// <summary>
        /// clear media infomation
        /// </summary>
        public void Clear()
        {
            AlbumArtURI = string.Empty;
            Artist = string.Empty;
            AlbumTitle = string.Empty;
            TotalDiscNumber = "0";
            CDNumber = "0";
            IssueDate = "";
            // issueYear and genre are written as fields, so no IssueYear or Genre notice is raised
            // for them.
            issueYear = "";
            genre = null;
            Description = string.Empty;
            // Empties the existing collection in place rather than replacing it, so anything bound
            // to List stays on the same instance and sees the removals.
            List.Clear();
        }

        /// <summary>
        /// Copies each metadata value through the setters and clones every track with
        /// RippingItem.Clone. Genre is shared rather than copied, and AlbumInfo is not carried
        /// over.
        /// </summary>
        public object Clone()
        {
            RippingAlbum item = new RippingAlbum();
            item.AlbumArtURI = this.AlbumArtURI;
            item.Artist = this.Artist;
            item.AlbumTitle = this.AlbumTitle;
            item.TotalDiscNumber = this.TotalDiscNumber;
            item.CDNumber = this.CDNumber;
            item.IssueDate = this.IssueDate;
            item.IssueYear = this.IssueYear;
            item.Genre = this.Genre;
            item.Description = this.Description;
            foreach (var r in this.List)
            {
                item.List.Add(r.Clone() as RippingItem);
            }
            return item;
        }

        /// <summary>
        /// Update
        /// </summary>
        public void Update(RippingAlbum album)
        {
            // Copies the other album's values through the setters, so each one raises its notice.
            this.AlbumArtURI = album.AlbumArtURI;
            this.Artist = album.Artist;
            this.AlbumTitle = album.AlbumTitle;
            this.TotalDiscNumber = album.TotalDiscNumber;
            this.CDNumber = album.CDNumber;
            this.IssueDate = album.IssueDate;
            this.IssueYear = album.IssueYear;
            this.Genre = album.Genre;
            this.Description = album.Description;
            
            // Assumes the source album has at least as many tracks as this one, because Title is
            // copied by index. A non-numeric CDNumber gives 0, and a null Genre leaves each
            // track's genre as it is.
            for (int i = 0; i < this.List.Count;i++ )
            {
                RippingItem item = this.List[i];
                // Replaces the Source on each track's existing Image with a newly built one.
                // Tracks cloned from one another share that Image, so they change together.
                item.AlbumArt.Source = this.AlbumArt;
                item.Artist = this.Artist;
                item.AlbumTitle = this.AlbumTitle;
                int cdNumber;
                int.TryParse(this.CDNumber, out cdNumber);
                item.CDNumber = cdNumber;
                // IssueDate is reparsed for each track; unparsable text gives 0001-01-01.
                item.IssueDate = this.ReturnDateTime(this.IssueDate, 0, 0);
                if (this.Genre != null)
                {
                    item.Genre = this.Genre.Description;
                }
                item.Description = this.Description;
                // Only Title comes from the source album's track list; everything else comes from
                // this album's just-copied values.
                item.Title = album.List[i].Title;

            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        #endregion

    }
}
