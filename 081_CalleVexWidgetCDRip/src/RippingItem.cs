/*
 * Holds one track's ripping state and metadata, and every property setter raises a change notice
 * so that list rows update. Album-level values arrive from RippingAlbum and AlbumItemViewModel,
 * which convert their text into the int and DateTime fields held here. Copies come either from the
 * copy constructor or from Clone, and the two differ in what they carry over.
 */
namespace CalleVex.Widget.CDRip
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;


    public class RippingItem : INotifyPropertyChanged, IDisposable, ICloneable
    {
        #region Property
        # region  string

        /// <summary>
        /// trace the cd track file path on disc
        /// </summary>
        public string PathOnCDTrack
        {
            get { return _pathOfCDTrack; }
            set
            {
                _pathOfCDTrack = value;
                OnPropertyChanged("PathOnCDTrack");
            }
        }

        /// <summary>
        /// album title
        /// </summary>
        public string AlbumTitle
        {
            get { return _albumTitle; }
            set
            {
                _albumTitle = value;
                OnPropertyChanged("AlbumTitle");
            }
        }

        /// <summary>
        /// song genre
        /// </summary>
        public string Genre
        {
            get { return _genre; }
            set
            {
                _genre = value;
                OnPropertyChanged("Genre");
            }
        }
            
        /// <summary>
        /// Holds a WPF Image control rather than an image source. RippingAlbum.Update sets Source
        /// on this instance instead of replacing it, so AlbumArt's own notice does not fire then.
        /// </summary>
        public Image AlbumArt
        {
            get { return _albumArtImage; }
            set
            {
                _albumArtImage = value;
                OnPropertyChanged("AlbumArt");
            }
        }

        /// <summary>
        /// track description
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }
  
        #endregion
        # region  DataTime

        /// <summary>
        /// release date
        /// </summary>
        public DateTime IssueDate
        {
            get { return _issueDate; }
            set
            {
                _issueDate = value;
                OnPropertyChanged("IssueDate");
            }
        }
        #endregion
        # region  int
        /// <summary>
        /// Stored as a number. RippingAlbum and AlbumItemViewModel set it from text, giving 0 when
        /// the text is not numeric.
        /// </summary>
        public int CDNumber
        {
            get { return _cdNum; }
            set
            {
                _cdNum = value;
                OnPropertyChanged("CDNumber");
            }
        }

        /// <summary>
        /// Not set by RippingAlbum.Update or AlbumItemViewModel.SaveAlbumInfo, so it keeps the
        /// value given at creation or copy.
        /// </summary>
        public int CDTotal
        {
            get { return _cdTotal; }
            set
            {
                _cdTotal = value;
                OnPropertyChanged("CDTotal");
            }
        }

        /// <summary>
        /// track ripping or converting checked or unchecked
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }

        }

        /// <summary>
        /// track selected or unselected
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }

        }

        public bool IsAlbumInfo
        {
            get { return _isAlbumInfo; }
            set
            {
                _isAlbumInfo = value;
                OnPropertyChanged("IsAlbumInfo");
            }
        }


        /// <summary>
        /// Start Track for CD, Current Time for wma,mp3 (sec number)
        /// </summary>
        public long StartTrack
        {
            get { return _startTrack; }
            set
            {
                _startTrack = value;
                OnPropertyChanged("StartTrack");
            }
        }

        /// <summary>
        /// End Track for CD, zero for wma,mp3 
        /// </summary>
        public long EndTrack
        {
            get { return _endtrack; }
            set
            {
                _endtrack = value;
                OnPropertyChanged("EndTrack");
            }
        }

        /// <summary>
        /// trace the size of cd track real
        /// </summary>
        public int RealRunningSeconds
        {
            get { return _RealRunningSeconds; }
            set
            {
                _RealRunningSeconds = value;
                OnPropertyChanged("RealRunningSeconds");
            }
        }

        /// <summary>
        /// track normal playing time,like 02:13
        /// </summary>
        public string FormattedRunningtime
        {
            get { return _formattedRunningtime; }
            set
            {
                _formattedRunningtime = value;
                OnPropertyChanged("FormattedRunningtime");
            }
        }

        /// <summary>
        /// current track id on the disc
        /// </summary>
        public int TrackNumber
        {
            get { return _track_number; }
            set
            {
                _track_number = value;
                OnPropertyChanged("TrackNumber");
            }
        }
        #endregion int
        # region  string
        /// <summary>
        /// current track title on the disc
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// track publisher
        /// </summary>
        public string Artist
        {
            get { return _artist; }
            set
            {
                _artist = value;
                OnPropertyChanged("Artist");
            }
        }


        private int size;

        public int Size
        {
            get { return size; }
            set 
            {
                size = value;
                OnPropertyChanged("Size");
            }
        }

        #endregion string
        #endregion   property
        #region Field

        /// <summary>
        /// Defaults shown until real data is set: a new item is track 1 of disc 1 of 1, titled
        /// "Track" by "Unknown".
        /// </summary>
        private string _albumTitle = "AlbumTitle";
        private int _track_number = 1;
        private string _title = "Track";
        private string _artist = "Unknown";
        private int _cdNum = 1;
        private int _cdTotal = 1;
        /// <summary>
        /// Taken when the item is created, so an item not yet given album data carries its creation
        /// time as its issue date.
        /// </summary>
        private DateTime _issueDate = DateTime.Now;
        private string _description = "";
        private string _genre = "";
        /// <summary>
        /// Each item builds its own Image control, which WPF allows only on an STA thread, so items
        /// must be created on such a thread.
        /// </summary>
        private Image _albumArtImage = new Image();
    
        #endregion
        # region  hidden property 
        /// <summary>
        /// Public fields, not properties: setting them raises no notice, and the copy constructor
        /// does not copy them.
        /// </summary>
        public string _reNamed = "" ;
        public string _albumArtPath = "" ;
        // tempory field
        private long _startTrack;
        private long _endtrack;

        private string _formattedRunningtime;
        private int _RealRunningSeconds;

        private string _pathOfCDTrack;
        private bool _isChecked;
        private bool _isSelected;
        private bool _isAlbumInfo;
        
        # endregion
        #region Construction

        public RippingItem()
        {
            _isSelected = false;
            _artist = "Unknown";
        }

        /// <summary>
        /// Copies through the setters, so each copy raises a notice with no subscribers yet.
        /// AlbumArt is the source's Image instance, not a copy. PathOnCDTrack, IsChecked,
        /// IsAlbumInfo and the two public string fields keep their defaults.
        /// </summary>
        public RippingItem(RippingItem item)
        {
            AlbumArt = item.AlbumArt;
            AlbumTitle = item.AlbumTitle;
            Artist = item.Artist;
            CDNumber = item.CDNumber;
            CDTotal = item.CDTotal;
            Description = item.Description;
            EndTrack = item.EndTrack;
            FormattedRunningtime = item.FormattedRunningtime;
            Genre = item.Genre;
            IsSelected = item.IsSelected;
            IssueDate = item.IssueDate;
            RealRunningSeconds = item.RealRunningSeconds;
            StartTrack = item.StartTrack;
            Title = item.Title;
            TrackNumber = item.TrackNumber;
            Size = item.Size;
        }

        #endregion

        /// <summary>
        /// Splits seconds into hours, minutes and seconds with no zero padding; for example, 133
        /// gives "0:2:13" and 3725 gives "1:2:5".
        /// </summary>
        private string Formattime(int sec)
        {
            string ret = String.Format("{0:d}:{1:d}:{2:d}", sec / 3600, (sec % 3600) / 60, sec % 60);
            return ret;
        }

        #region IClonable
        /// <summary>
        /// Shallow copy. Unlike the copy constructor, it keeps every field, but the copy shares the
        /// same Image in AlbumArt and the same PropertyChanged subscribers as the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the handler to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null delegate.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Holds nothing to release, so disposal does nothing.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

    }
}
