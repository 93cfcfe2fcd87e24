/*
 * Wraps one media DataRowView for the import popup: the path and file name come from its FilePath
 * column, and it holds the candidate TrackAlbumInfo list together with the entry the user chose.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using Kies.MVVM;

namespace Kies.Plugin.Popup
{
    public class MusicFile : ViewModelBase
    {
        private string _filePath;
        private DataRowView _musicData;
        private TrackAlbumInfo _selectedTrack;
        private int _selectedIndex;
        private ObservableCollection<TrackAlbumInfo> _trackList;

        public string FileName { get; set; }

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        public DataRowView MusicData
        {
            get { return _musicData; }
            set { _musicData = value; }
        }

        public TrackAlbumInfo SelectedTrack
        {
            get
            {
                return _selectedTrack;
            }

            set
            {
                // A null value is ignored, so a selection can be changed but never cleared;
                // SelectedIndex follows from TrackList.IndexOf, which gives -1 for a track not in
                // the list.
                if (value == null)
                    return;

                _selectedTrack = value;
                System.Console.WriteLine("TrackID : {0},AlbumID:{1}", _selectedTrack.TrackID, SelectedTrack.AlbumID);

                SelectedIndex = TrackList.IndexOf(value);
                OnPropertyChanged("SelectedTrack");
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }

            set
            {
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Set by ImportMusicInfoVM.RequestTrackInfo so a file's track info is requested only once.
        /// </summary>
        public bool IsRequested { get; set; }

        public ObservableCollection<TrackAlbumInfo> TrackList
        {
            get
            {
                if (_trackList == null)
                    _trackList = new ObservableCollection<TrackAlbumInfo>();

                return _trackList;
            }

            set
            {
                _trackList = value;
                OnPropertyChanged("TrackList");
            }
        }

        public MusicFile(DataRowView musicData)
        {
            this.MusicData = musicData;
            // The row must have a FilePath column; FileInfo.Name keeps the last path part, so
            // C:\Music\a.mp3 gives a.mp3, and an empty path makes FileInfo throw.
            this.FilePath = musicData["FilePath"].ToString();
            this.FileName = new FileInfo(this.FilePath).Name;
        }
    }
}
