/*
 * Backs the dialog that shows and edits one music library entry. It loads tags from a DataRowView
 * row and from the audio file, lets the user change tags, lyrics and album art, and on confirm
 * writes the changes to the file and back into the row. The constructor calls InitVMData, which
 * fills the fields from the row, then from the file's metadata and the lyrics service, and decides
 * whether tags may be edited. ConfirmCommand_Execute may first rename the file through the parent
 * view model. Update then calls SaveMetadata (only when editing is allowed), copies values into
 * the row and regenerates the album-art thumbnail when the art differs from _originalAlbumArt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.UI.Controls;
using System.IO;

using Kies.Plugin.MusicManager.Properties;

using System.Windows.Media.Imaging;
using System.Data;

using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.Multimedia;
using GongSolutions.Wpf.DragDrop;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using Kies.UI.Dialogs;

using System.Diagnostics;
using System.Windows.Threading;
using Kies.Locale.Resources;
using Kies.Interface.Multimedia.Imaging;

namespace Kies.Plugin.MusicManager
{
    /// <summary>
    /// Implements IDropTarget so that an image file dropped on the dialog becomes the new album
    /// art.
    /// </summary>
    public class MusicRegistrationInfoVM :
        ViewModelBase,
        IDropTarget
    {
        private IPluginHost _pluginHost = null;
        /// <summary>
        /// The library row this dialog edits. InitVMData reads it, and Update writes the edited
        /// values back into it, including a new FilePath after a rename.
        /// </summary>
        private DataRowView _data;
        /// <summary>
        /// Metadata read from the audio file. It is filled in InitVMData, re-read in SaveMetadata
        /// from the path being saved, and used by ConfirmCommand_Execute as a title fallback.
        /// </summary>
        private AudioMetadata _audioMetaData = null;
        /// <summary>
        /// Stays false until InitVMData finds a writable, non-DRM MP3, M4A or WMA file. While it is
        /// false, Update skips writing tags to the file.
        /// </summary>
        private bool _isMetadataEditable = false;

        /// <summary>
        /// Raw flag set by the lyric click command; the IsLyricEditable getter combines it with the
        /// lyrics service state.
        /// </summary>
        private bool _IsLyricEditable = false;

        private string _artist = string.Empty;
        private string _albumArtist = string.Empty;
        private string _album = string.Empty;
        private string _composer = string.Empty;
        private string _dateReleased = string.Empty;
        private int _trackNo = 0;
        private string _discNo = string.Empty;
        private string _genre = string.Empty;
        private string _comment = string.Empty;
        private string _lyricText = string.Empty;
        /// <summary>
        /// True when the lyrics came from the lyrics service rather than from the file.
        /// SaveMetadata writes lyrics into the file only when this is false or the service is
        /// unavailable.
        /// </summary>
        private bool _isLyrics = false;

        /// <summary>
        /// Numeric values copied from the row in InitVMData and only formatted for display by the
        /// read-only properties below.
        /// </summary>
        private int _mediaType = 0;
        private int _drmProperty = 0;
        private float _samplingRate = 0;
        private int _fileSize = 0;
        private int _playLength = 0;
        private int _bitrate = 0;
        private int _equalizer = 0;

        /// <summary>
        /// Album art as loaded from the file, kept so IsUpdatableAlbumArt can tell whether AlbumArt
        /// was changed, added or removed.
        /// </summary>
        private byte[] _originalAlbumArt = null;

        private RelayCommand _AddFilesCommand;
        private RelayCommand _DeleteAlbumArtCommand;
        private RelayCommand _ConfirmCommand;
        private RelayCommand _CancelCommand;
        private RelayCommand _IsLyricEditableLeftMouseClickCommand;

        public IPluginHost PluginHost { get { return _pluginHost; } }
        /// <summary>
        /// Parent view model, used to rename the file and to set HasLyrics on library rows.
        /// </summary>
        private MusicManagerVM Parent { get; set; }

        public bool IsMetadataEditable
        {
            get
            {
                return _isMetadataEditable;
            }
            set
            {
                _isMetadataEditable = value;
                OnPropertyChanged("IsMetadataEditable");
            }
        }

        public bool IsLyricEditable
        {
            get
            {
                // Net effect: true whenever the lyrics service is unavailable. When the service is
                // available, it is true only if the click command set the flag and the lyrics did
                // not come from the service; for example, service on, IsLyrics true and flag true
                // gives false.
                if (!_pluginHost.LyricsHelper.IsLyricsServiceAvailable &&
                    _IsLyricEditable)
                {
                    return true;
                }

                if (_pluginHost.LyricsHelper.IsLyricsServiceAvailable &&
                    !IsLyrics &&
                   _IsLyricEditable)
                {
                    return true;
                }

                if (!_pluginHost.LyricsHelper.IsLyricsServiceAvailable)
                {
                    return true;
                }

                return false;
            }
            set
            {
                _IsLyricEditable = value;
                OnPropertyChanged("IsLyricEditable");
            }
        }

        /// <summary>
        /// Set by the tag setters when a value actually changes and by the album-art commands.
        /// Assigning IsLyrics or Equalizer sets it even when the value is the same.
        /// </summary>
        public bool IsDataChanged { get; set; }

        public bool IsMultiItemSelected { get; set; }

        public List<string> GenreList
        {
            get
            {
                return _pluginHost.MetadataManager.GenreManager.GenreList;
            }
        }

        public bool IsArtistChecked { get; set; }
        public bool IsAlbumArtistChecked { get; set; }
        public bool IsAlbumChecked { get; set; }
        public bool IsComposerChecked { get; set; }
        public bool IsDateReleasedChecked { get; set; }
        public bool IsTrackNoChecked { get; set; }
        public bool IsDiscNoChecked { get; set; }
        public bool IsGenreChecked { get; set; }
        public bool IsCommentChecked { get; set; }

        /// <summary>
        /// Current album art bytes, or null for none. Changing it raises no notification, so
        /// callers raise AlbumArtImage themselves.
        /// </summary>
        private byte[] AlbumArt { get; set; }
        public BitmapImage AlbumArtImage
        {
            get
            {
                BitmapImage imgSource = null;

                // Decoded anew on every read. The result is null when there is no art, the array
                // is empty, or decoding fails.
                if (AlbumArt != null)
                {
                    imgSource = ByteToBitmapImage(AlbumArt);
                }

                return imgSource;
            }
        }

        public string Artist
        {
            get
            {
                return _artist;
            }
            set
            {
                // These tag setters raise no PropertyChanged; they only store the value and flag
                // IsDataChanged when it differs from the current one.
                if (!_artist.Equals(value))
                {
                    _artist = value;
                    IsDataChanged = true;
                }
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
                if (!_albumArtist.Equals(value))
                {
                    _albumArtist = value;
                    IsDataChanged = true;
                }
            }
        }

        public string Album
        {
            get
            {
                return _album;
            }
            set
            {
                // Album, Composer, DateReleased, DiscNo and Comment ignore null assignments and
                // keep their previous value.
                if (value == null)
                {
                    return;
                }
                if (!_album.Equals(value))
                {
                    _album = value;
                    IsDataChanged = true;
                }
            }
        }

        public string Composer
        {
            get
            {
                return _composer;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (!_composer.Equals(value))
                {
                    _composer = value;
                    IsDataChanged = true;
                }
            }
        }

        public string DateReleased
        {
            get
            {
                return _dateReleased;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (!_dateReleased.Equals(value))
                {
                    _dateReleased = value;
                    IsDataChanged = true;
                }
            }
        }

        public int TrackNo
        {
            get
            {
                return _trackNo;
            }
            set
            {
                // Compares as int, so assigning the same track number leaves IsDataChanged
                // untouched.
                if (!_trackNo.Equals(value))
                {
                    _trackNo = value;
                    IsDataChanged = true;
                }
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
                if (value == null)
                {
                    return;
                }

                if (!_discNo.Equals(value))
                {
                    _discNo = value;
                    IsDataChanged = true;
                }
            }
        }

        public string OldGenre { get; set; }

        public string Genre
        {
            get
            {
                return _genre;
            }
            set
            {
                // Null or empty is ignored, so the genre cannot be cleared through this property.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                if (!_genre.Equals(value))
                {
                    _genre = value;
                    // OldGenre follows every accepted change, so after a successful set it equals
                    // Genre.
                    OldGenre = value;
                    IsDataChanged = true;
                }
            }
        }

        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                if (!_comment.Equals(value))
                {
                    _comment = value;
                    IsDataChanged = true;
                }
            }
        }

        public string LyricText
        {
            get
            {
                return _lyricText;
            }
            set
            {
                if (!_lyricText.Equals(value))
                {
                    _lyricText = value;
                    IsDataChanged = true;
                }
            }
        }

        public bool IsLyrics
        {
            get
            {
                return _isLyrics;
            }
            set
            {
                // Raises the notification and flags a change on every assignment, even when the
                // value is unchanged.
                _isLyrics = value;
                OnPropertyChanged("IsLyrics");
                IsDataChanged = true;
            }
        }

        public string FileFullPath { get; set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string FileExtention { get; set; }
        public string MediaType
        {
            get
            {
                // The stored integer is cast to EMediaType, and the host's file format manager
                // turns it into display text.
                return _pluginHost.FileFormatManager.GetMediaTypeString((EMediaType)_mediaType);
            }
        }

        public string DRMProperty
        {
            get
            {
                // Any non-zero value from the row counts as DRM in use.
                if (_drmProperty == 0)
                {
                    return Res.MNU_NotUse;
                }
                else
                {
                    return Res.MNU_Use;
                }
            }
        }

        public string SamplingRate
        {
            get
            {
                // Converts Hz to whole kHz with truncation: 44100 gives "44kHz" and 22050 gives
                // "22kHz".
                return string.Format("{0:d}kHz", (int)(_samplingRate / 1000));
            }
        }

        public string FileSize
        {
            get
            {
                // The thresholds are strict, so exactly 1,048,576 bytes shows as "1024 KB" and
                // exactly 1024 bytes as "1024 B". By contrast, 5,242,880 bytes shows as "5 MB" and
                // 1536 as "1.5 KB".
                float byte_size = float.Parse(_fileSize.ToString());
                if (byte_size / (1024 * 1024) > 1)
                {
                    return string.Format("{0:0.##} MB", byte_size / (1024 * 1024));
                }
                else if (byte_size / (1024) > 1)
                {
                    return string.Format("{0:0.##} KB", byte_size / (1024));
                }
                else
                {
                    return string.Format("{0:0.##} B", byte_size);
                }
            }
        }

        public string PlayLength
        {
            get
            {
                return GetPlayLength(_playLength);
            }
        }

        public string Bitrate
        {
            get
            {
                // Integer division truncates: both 128000 and 128999 give "128kbps".
                return string.Format("{0:d}kbps", _bitrate / 1000);
            }
        }

        public int Equalizer
        {
            get { return _equalizer; }
            set
            {
                // Like IsLyrics, every assignment notifies and flags IsDataChanged.
                _equalizer = value;
                OnPropertyChanged("Equalizer");
                IsDataChanged = true;
            }
        }

        public int PlayCount { get; set; }
        public string DateLastPlayed { get; set; }
        public string DateAdded { get; set; }
        public string DateModified { get; set; }
        public int Rating { get; set; }
        public int AlbumRating { get; set; }

        public bool IsManaged { get; set; }
        public string Title { get; set; }
        public bool IsLicenseExpired { get; set; }
        public bool HasLyrics { get; set; }

        /// <summary>
        /// Everything is loaded eagerly here, so building the view model reads the audio file,
        /// queries the lyrics service and checks file attributes.
        /// </summary>
        public MusicRegistrationInfoVM(IPluginHost pluginHost, DataRowView data, MusicManagerVM parent)
        {
            _pluginHost = pluginHost;
            this._data = data;
            Parent = parent;
            InitVMData();
        }

        private void InitVMData()
        {
            // Row art is only a fallback; it is replaced below by the file's own art once the
            // metadata loads.
            AlbumArt = _data["AlbumArt"] as byte[];
            _artist = _data["Artist"].ToString();
            _albumArtist = _data["AlbumArtist"].ToString();
            _album = _data["Album"].ToString();
            _composer = _data["Composer"].ToString();
            // -1 in the row means "no value" and leaves the field empty or zero. Non-numeric
            // release dates are kept as text; int.Parse throws on a non-numeric track number.
            int dateReleasedValue;
            if (!string.IsNullOrEmpty(_data["DateReleased"].ToString()) &&
                (!int.TryParse(_data["DateReleased"].ToString(), out dateReleasedValue) || dateReleasedValue != -1))
            {
                _dateReleased = _data["DateReleased"].ToString();
            }
            if (!string.IsNullOrEmpty(_data["TrackNo"].ToString()) &&
                (int.Parse(_data["TrackNo"].ToString()) != -1))
            {
                int.TryParse(_data["TrackNo"].ToString(), out _trackNo);
            }
            // An empty DiscNo leaves the field as string.Empty.
            if (!string.IsNullOrEmpty(_data["DiscNo"].ToString()))
            {
                _discNo = _data["DiscNo"].ToString();
            }
            _genre = _data["Genre"].ToString();
            // OldGenre starts equal to the loaded genre.
            OldGenre = _genre;

            FileFullPath = _data["FilePath"].ToString();
            // If the file's metadata can't be read, the method stops here. The file name parts,
            // technical values, counters, ratings, title, lyrics and IsMetadataEditable then keep
            // their defaults, so tags stay read-only.
            bool bRet = _pluginHost.MetadataManager.GetAudioMetadata(FileFullPath, out _audioMetaData);
            if (!bRet)
            {
                return;
            }

            AlbumArt = _audioMetaData.AlbumArt;
            // Snapshot of the loaded art; IsUpdatableAlbumArt compares AlbumArt against it at save
            // time.
            _originalAlbumArt = _audioMetaData.AlbumArt;

            // Splits the full path. ConfirmCommand_Execute later compares FileName against the
            // original name to decide whether to rename.
            FileName = Path.GetFileNameWithoutExtension(FileFullPath);
            FileExtention = Path.GetExtension(FileFullPath);
            FilePath = Path.GetDirectoryName(FileFullPath);

            // The sampling rate comes from the file and the other technical values from the row.
            // Each TryParse leaves 0 when the row value is not a number.
            _samplingRate = _audioMetaData.SamplingRate;
            _mediaType = 0;
            int.TryParse(_data["MediaType"].ToString(), out _mediaType);
            _drmProperty = 0;
            int.TryParse(_data["DRMProperty"].ToString(), out _drmProperty);
            _fileSize = 0;
            int.TryParse(_data["FileSize"].ToString(), out _fileSize);
            _playLength = 0;
            int.TryParse(_data["PlayLength"].ToString(), out _playLength);
            _bitrate = 0;
            int.TryParse(_data["Bitrate"].ToString(), out _bitrate);

            // The row stores these dates as tick counts; see GetDate.
            DateLastPlayed = GetDate(_data["DateLastPlayed"].ToString());
            DateAdded = GetDate(_data["DateAdded"].ToString());
            DateModified = GetDate(_data["DateModified"].ToString());

            // PlayCount, Rating and AlbumRating fall back to 0 only on empty text; other text goes
            // through int.Parse. IsManaged and HasLyrics must hold bool values in the row for the
            // casts to succeed.
            PlayCount = !string.IsNullOrEmpty(_data["PlayCount"].ToString()) ? int.Parse(_data["PlayCount"].ToString()) : 0;
            int.TryParse(_data["Equalizer"].ToString(), out _equalizer);
            // Set through the property, so a non-empty file comment already marks IsDataChanged,
            // because it differs from the empty initial value. A null comment is ignored.
            Comment = _audioMetaData.Comment;
            Rating = !string.IsNullOrEmpty(_data["Rating"].ToString()) ? int.Parse(_data["Rating"].ToString()) : 0;
            IsManaged = (bool)_data["IsManaged"];
            Title = _data["Title"].ToString();
            AlbumRating = !string.IsNullOrEmpty(_data["AlbumRating"].ToString()) ? int.Parse(_data["AlbumRating"].ToString()) : 0;
            IsLicenseExpired = !string.IsNullOrEmpty(_data["IsLicenseExpired"].ToString()) ? (bool)_data["IsLicenseExpired"] : false;
            HasLyrics = (bool)_data["HasLyrics"];

            string lyrics = string.Empty;
            // Without the lyrics service, the file's embedded lyrics are shown. With it, service
            // lyrics are preferred and IsLyrics records where they came from. Because IsLyrics is
            // assigned on that path, IsDataChanged is already true when the constructor returns.
            if (!_pluginHost.LyricsHelper.IsLyricsServiceAvailable)
            {
                LyricText = _audioMetaData.Lyrics;
            }
            else
            {
                if (_pluginHost.LyricsHelper.Lyrics.GetFullLyrics(FileFullPath, ref lyrics))
                {
                    LyricText = lyrics;
                    IsLyrics = true;
                }
                else
                {
                    LyricText = _audioMetaData.Lyrics;
                    IsLyrics = false;
                }
            }

            // Editing requires all three conditions: the file is not read-only, not DRM-protected,
            // and an MP3, M4A or WMA type. For example, a read-only MP3 or a writable file of any
            // other type gives false.
            bool bIsReadOnly = (File.GetAttributes(FileFullPath) & FileAttributes.ReadOnly) > 0;
            bool bisDrmProtected = _audioMetaData.DRMProperty != EMediaProperty.MP_NON_DRM;
            bool bisMetadataPossible = false;
            EMediaType fileType = PluginHost.FileFormatManager.RetrieveFileMediaType(FileFullPath);
            switch (fileType)
            {
                case EMediaType.MT_AUDIO_MP3:
                case EMediaType.MT_AUDIO_M4A:
                case EMediaType.MT_AUDIO_WMA:
                    bisMetadataPossible = true;
                    break;
                default:
                    break;
            }
            // The conditional applies to the whole || chain, so any single blocking condition
            // yields false.
            IsMetadataEditable = bIsReadOnly ||
                                    bisDrmProtected ||
                                    !bisMetadataPossible ? false : true;
        }

        /// <summary>
        /// Treats the value as DateTime ticks and formats it with the current culture. Empty text
        /// gives "", and non-numeric text makes Convert.ToInt64 throw.
        /// </summary>
        private string GetDate(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }

            return new DateTime(System.Convert.ToInt64(value)).ToString();
        }

        private string GetParentPath(string fullPath)
        {
            FileInfo info = new FileInfo(fullPath);
            return info.Directory.FullName;
        }

        /// <summary>
        /// Formats the _playLength field as zero-padded minutes and seconds. For example, 125 gives
        /// "02:05" and 3725 gives "62:05", since hours are not split out.
        /// </summary>
        private string GetPlayLength(int playLength)
        {
            string minute = "";
            string second = "";

            if (_playLength / 60 < 10)
            {
                minute = "0" + (_playLength / 60).ToString();
            }
            else
            {
                minute = (_playLength / 60).ToString();
            }

            if (_playLength % 60 < 10)
            {
                second = "0" + (_playLength % 60).ToString();
            }
            else
            {
                second = (_playLength % 60).ToString();
            }

            return minute + ":" + second;
        }

        /// <summary>
        /// Walks compareA and stops at the first mismatch; the arrays count as equal when the index
        /// reached compareB's length. The only caller passes arrays of equal length, so this
        /// amounts to an element-by-element comparison.
        /// </summary>
        private bool CompareByte(byte[] compareA, byte[] compareB)
        {
            bool bIsEqual = false;

            int i;
            for (i = 0; i < compareA.Length; i++)
            {
                if (compareA[i] != compareB[i])
                {
                    break;
                }
            }

            if (i == compareB.Length)
            {
                bIsEqual = true;
            }

            return bIsEqual;
        }

        /// <summary>
        /// Writes tags to the file at filePath, which after a rename is the new path. It re-reads
        /// the file's metadata first, so fields not edited here keep their file values, then
        /// overwrites the edited ones. Returns false when the metadata can't be read or anything
        /// throws; the exception is only written to the console.
        /// </summary>
        private bool SaveMetadata(string filePath)
        {
            try
            {
                bool bRet = _pluginHost.MetadataManager.GetAudioMetadata(filePath, out _audioMetaData);
                if (_audioMetaData == null || !bRet)
                {
                    return false;
                }

                _audioMetaData.Title = Title;
                _audioMetaData.Album = Album;
                _audioMetaData.Artist = Artist;
                _audioMetaData.AlbumArtist = AlbumArtist;
                _audioMetaData.Genre = Genre;
                _audioMetaData.Composer = Composer;
                _audioMetaData.Comment = Comment;

                bool isUpdatableLyric = false;
                DataRow row = PluginHost.MusicDB.GetDataRow(filePath);
                // Lyrics go into the file only when they are not service-provided. HasLyrics in
                // the parent's row is set in the same branch, so service lyrics leave both
                // untouched.
                if (!_pluginHost.LyricsHelper.IsLyricsServiceAvailable ||
                     !IsLyrics)
                {
                    if (!string.IsNullOrEmpty(LyricText))
                    {
                        _audioMetaData.Lyrics = LyricText;
                        isUpdatableLyric = true;
                        // isUpdatableLyric tells SetMetadata to write lyrics. Empty lyrics leave
                        // it false while HasLyrics is cleared.
                        Parent.SetDataRowValue(filePath, "HasLyrics", true);
                    }
                    else
                    {
                        Parent.SetDataRowValue(filePath, "HasLyrics", false);
                    }
                }

                _audioMetaData.TrackNo = TrackNo;
                int year = 0;
                // A non-numeric release date keeps the year already read from the file. For
                // example, "2009" writes 2009, while "" leaves the file's year.
                if (int.TryParse(DateReleased, out year))
                {
                    _audioMetaData.Year = year;
                }
                // AlbumArt is always copied into the metadata object, but this flag tells
                // SetMetadata whether the art really changed, including removal to null.
                bool bIsUpdatableAlbumArt = IsUpdatableAlbumArt();
                _audioMetaData.AlbumArt = this.AlbumArt;

                _audioMetaData.Rating = Rating;
                _audioMetaData.AlbumRating = AlbumRating;

                return _pluginHost.MetadataManager.SetMetadata(filePath, (AudioMetadata)_audioMetaData, isUpdatableLyric, bIsUpdatableAlbumArt);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return false;
        }

        /// <summary>
        /// Cases: both null gives false; added or removed art gives true. When both are present,
        /// the result is true if the lengths differ and otherwise true only if some byte differs.
        /// </summary>
        private bool IsUpdatableAlbumArt()
        {
            bool bUpdate = false;
            if (_originalAlbumArt == null)
            {
                if (AlbumArt != null)
                {
                    bUpdate = true;
                }
            }
            else
            {
                if (AlbumArt != null)
                {
                    if (_originalAlbumArt.Length == AlbumArt.Length)
                    {
                        bUpdate = !CompareByte(_originalAlbumArt, AlbumArt);
                    }
                    else
                    {
                        bUpdate = true;
                    }
                }
                else
                {
                    bUpdate = true;
                }
            }

            return bUpdate;
        }

        /// <summary>
        /// When tags are editable, the file is written first, and a failed write returns false
        /// before the row is touched. When they are not editable, only the row is updated.
        /// </summary>
        private bool Update(string filePath)
        {
            if (IsMetadataEditable)
            {
                if (!SaveMetadata(filePath))
                {
                    return false;
                }
            }
            _data["Title"] = Title;

            // Thumbnail work runs only when the art changed; unchanged art keeps the existing
            // AlbumArtLocalPath.
            if (this.IsUpdatableAlbumArt())
            {
                if (this.AlbumArt != null)
                {
                    // Remembered so the old thumbnail can be deleted once the new one is recorded.
                    String prevThumbPath = _data["AlbumArtLocalPath"] as String;

                    // Thumbnails live in a fixed folder under the user's Personal (documents)
                    // folder, created on demand.
                    string thumbnailPath = String.Format("{0}\\Quavilor\\Kies\\thumbnail\\music",
                                    System.Environment.GetFolderPath(
                                    System.Environment.SpecialFolder.Personal));

                    try
                    {
                        if (!Directory.Exists(thumbnailPath))
                        {
                            Directory.CreateDirectory(thumbnailPath);
                        }


                        String thumbnailPathToSave = thumbnailPath + "\\" + System.IO.Path.GetFileNameWithoutExtension(filePath) + ".jpg";
                        
                        MemoryStream fullAlbumArtStream = new MemoryStream(this.AlbumArt);
                        BitmapImage fullAlbumArt = new BitmapImage();
                        fullAlbumArt.BeginInit();
                        fullAlbumArt.CacheOption = BitmapCacheOption.Default;
                        fullAlbumArt.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        fullAlbumArt.StreamSource = fullAlbumArtStream;
                        fullAlbumArt.EndInit();

                        // Avoids overwriting an existing thumbnail with the same base name by
                        // adding underscores before the extension: song.jpg, then song_.jpg, then
                        // song__.jpg.
                        while (File.Exists(thumbnailPathToSave))
                        {                            
                            String extension = Path.GetExtension(thumbnailPathToSave);
                            thumbnailPathToSave = thumbnailPathToSave.Substring(0, thumbnailPathToSave.Length - extension.Length) + "_" + extension;
                        }
                        
                        // Scales the decoded art down to the default thumbnail size and saves it
                        // as a quality-100 JPEG.
                        BitmapSource thumb = _pluginHost.ImageHelper.LoadScaleDownImage(fullAlbumArt, new Size(fullAlbumArt.PixelWidth, fullAlbumArt.PixelHeight), ImagingProperties.KiesDefaultThumbnailSize);
                        FileStream thumbnailToWrite = new FileStream(thumbnailPathToSave, FileMode.Create);
                        JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                        encoder.QualityLevel = 100;
                        encoder.Frames.Add(BitmapFrame.Create(thumb));
                        encoder.Save(thumbnailToWrite);
                        thumbnailToWrite.Close();
                        fullAlbumArtStream.Close();
                        fullAlbumArtStream = null;

                        _data["AlbumArtLocalPath"] = thumbnailPathToSave;


                        // Deletion of the old thumbnail is queued on the UI dispatcher. Any error,
                        // including one from a null or missing path, is swallowed.
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            try
                            {
                                File.Delete(prevThumbPath);
                            }
                            catch
                            {
                            }
                        }));//delete previous thumbnail
                    }
                    catch
                    {
                        // If creating the thumbnail throws, the raw art bytes are stored in the
                        // row's AlbumArt column instead.
                        _data["AlbumArt"] = this.AlbumArt;
                    }
                }
                else
                {
                    // Removed art clears the thumbnail path; the old thumbnail file is not deleted
                    // here.
                    _data["AlbumArtLocalPath"] = null;
                }
            }

            _data["Artist"] = Artist;
            _data["AlbumArtist"] = AlbumArtist;
            _data["Album"] = Album;
            _data["Composer"] = Composer;
            _data["DateReleased"] = DateReleased;
            _data["TrackNo"] = TrackNo;
            // An empty DiscNo leaves the row's existing value.
            if (!string.IsNullOrEmpty(DiscNo))
            {
                _data["DiscNo"] = DiscNo;
            }
            _data["Genre"] = Genre;

            // Changing to a genre that mood analysis does not accept clears a previously set
            // IsMoodAnalyzed flag. An unparsable flag value counts as false.
            if (!PluginHost.MetadataManager.GenreManager.IsMoodAnalysisAvaiableGenre(Genre))
            {
                bool isMoodAnalyzed = false;
                bool.TryParse(_data["IsMoodAnalyzed"].ToString(), out isMoodAnalyzed);
                if (isMoodAnalyzed)
                {
                    _data["IsMoodAnalyzed"] = false;
                }
            }

            // Records the possibly renamed path. FileName is rebuilt from the name and the
            // extension split off at load.
            _data["FilePath"] = filePath;
            _data["FileName"] = FileName + FileExtention;
            _data["Equalizer"] = _equalizer;
            _data["Rating"] = Rating;

            return true;
        }

        /// <summary>
        /// An empty array yields null rather than an image, and decode errors are traced and also
        /// give null.
        /// </summary>
        private BitmapImage ByteToBitmapImage(byte[] bytes)
        {
            BitmapImage imageSource = null;

            try
            {
                if (bytes.Length > 0)
                {
                    imageSource = new BitmapImage();
                    MemoryStream stream = new MemoryStream(bytes);
                    // Rewrites the same bytes into the fixed-size stream, which leaves the
                    // position at the end. The position is therefore reset before the image reads
                    // the stream.
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Position = 0;
                    imageSource.BeginInit();
                    imageSource.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    imageSource.StreamSource = stream;
                    imageSource.EndInit();
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(exception.Message);
                imageSource = null;
            }

            return imageSource;
        }

        /// <summary>
        /// Reads the image's whole source stream from the start. Gives null when there is no image,
        /// no stream or an empty stream, and the using block disposes the image's stream
        /// afterwards.
        /// </summary>
        private byte[] BitmapImageToByte(BitmapImage image)
        {
            byte[] byteImage = null;
            if (image == null)
            {
                return byteImage;
            }

            try
            {
                if (image.StreamSource != null)
                {
                    using (Stream strStream = image.StreamSource)
                    {
                        if (strStream != null && strStream.Length > 0)
                        {
                            using (BinaryReader reader = new BinaryReader(strStream))
                            {
                                strStream.Position = 0;
                                byteImage = reader.ReadBytes((int)strStream.Length);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(exception.Message);
            }

            return byteImage;
        }

        /// <summary>
        /// Reads the whole file into memory. If the file can't be opened, the error is traced and
        /// null is returned; callers store that as AlbumArt, which clears the art.
        /// </summary>
        private byte[] ImageToBinary(string imagePath)
        {
            byte[] buffer = null;

            try
            {
                FileStream fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
                buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, (int)fileStream.Length);
                fileStream.Close();
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(exception.Message);
            }

            return buffer;
        }

        #region Commands
        public ICommand AddFilesCommand
        {
            get
            {
                if (_AddFilesCommand == null)
                {
                    _AddFilesCommand = new RelayCommand(
                            new Action<object>(AddFilesCommand_Execute),
                            delegate(object canexecute) { return true; });
                }

                return _AddFilesCommand;
            }
        }

        public void AddFilesCommand_Execute(object sender)
        {
            // Uses the host's shared open-file dialog. IsMultiSelect ends up false because the
            // later assignment wins.
            IOpenFileDialog openFileDlg = _pluginHost.CommonDialog.OpenFileDlg;
            openFileDlg.IsMultiSelect = true;

            // Starts in the folder an image was last picked from, otherwise in the default photo
            // folder, which is created if missing.
            if (!string.IsNullOrEmpty(Settings.Default.LastPhotoOpenDirectory))
            {
                openFileDlg.InitialDirectory = Settings.Default.LastPhotoOpenDirectory;
            }
            else
            {
                string photoInitialDirectory = _pluginHost.EnvironVar.DefaultPhotoFolder;
                if (!Directory.Exists(photoInitialDirectory))
                {
                    Directory.CreateDirectory(photoInitialDirectory);
                }

                openFileDlg.InitialDirectory = photoInitialDirectory;
            }

            openFileDlg.Filter = "Image Files (*.bmp, *.jpg,*.gif,*.png)|*.bmp;*.jpg;*.gif;*.png";
            openFileDlg.IsMultiSelect = false;

            if (openFileDlg.ShowDialog())
            {
                // Save last opened file directory
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(openFileDlg.FileName);
                Settings.Default.LastPhotoOpenDirectory = fileInfo.DirectoryName;
                Settings.Default.Save();

                //select one file only
                string imageFileName = openFileDlg.FileName;

                // Art is replaced without checking that the file is an image; AlbumArtImage then
                // yields null if it can't be decoded.
                this.AlbumArt = ImageToBinary(imageFileName);
                IsDataChanged = true;
                OnPropertyChanged("AlbumArtImage");
            }
        }

        public ICommand DeleteAlbumArtCommand
        {
            get
            {
                if (_DeleteAlbumArtCommand == null)
                {
                    _DeleteAlbumArtCommand = new RelayCommand(
                        new Action<object>(DeleteAlbumArtCommand_Execute),
                        delegate(object canexecute) { return true; });
                }

                return _DeleteAlbumArtCommand;
            }
        }

        /// <summary>
        /// Clearing art only changes the view model. The file and row change on confirm, where
        /// IsUpdatableAlbumArt sees the removal.
        /// </summary>
        public void DeleteAlbumArtCommand_Execute(object sender)
        {
            AlbumArt = null;
            IsDataChanged = true;
            OnPropertyChanged("AlbumArtImage");
        }

        public ICommand ConfirmCommand
        {
            get
            {
                if (_ConfirmCommand == null)
                {
                    _ConfirmCommand = new RelayCommand(
                        new Action<object>(ConfirmCommand_Execute),
                        delegate(object canexecute) { return true; });
                }

                return _ConfirmCommand;
            }
        }

        /// <summary>
        /// The command parameter is expected to be the MusicRegistrationInfo window; with anything
        /// else the changes are still saved but the dialog stays open. Exceptions, for example from
        /// a rename, are shown in a message box.
        /// </summary>
        public void ConfirmCommand_Execute(object sender)
        {
            try
            {
                string newFilePath = FileFullPath;
                
                // An emptied name field falls back to the current name, so no rename happens.
                if(String.IsNullOrEmpty(this.FileName))
                {
                    this.FileName = Path.GetFileNameWithoutExtension(FileFullPath);
                }
                //If title is not set, use metadata title.
                if(String.IsNullOrEmpty(this.Title) && this._audioMetaData != null)
                {
                    this.Title = this._audioMetaData.Title;
                }
                // Renaming goes through the parent, which returns the new path. If the parent
                // refuses, nothing is saved and the dialog stays open.
                if (!System.IO.Path.GetFileNameWithoutExtension(FileFullPath).Equals(this.FileName))
                {
                    if (!Parent.ReplaceFileName(this.FileFullPath, this.FileName, out newFilePath))
                    {
                        return; // filename is wrong
                    }
                }

                // Update receives the new path so that the tags and the row follow the renamed
                // file.
                if (Update(newFilePath))
                {
                    MusicRegistrationInfo dialog = sender as MusicRegistrationInfo;
                    if (dialog != null)
                    {
                        dialog.DialogResult = true;
                        dialog.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                KiesMessageBox.Show(ex.Message);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new RelayCommand(
                        new Action<object>(CancelCommand_Execute),
                        delegate(object canexecute) { return true; });
                }

                return _CancelCommand;
            }
        }

        /// <summary>
        /// Closing without setting DialogResult leaves the file and row untouched; the edits exist
        /// only in this view model.
        /// </summary>
        public void CancelCommand_Execute(object sender)
        {
            MusicRegistrationInfo dialog = sender as MusicRegistrationInfo;
            if (dialog != null)
            {
                dialog.Close();
            }
        }

        public ICommand IsLyricEditableLeftMouseClickCommand
        {
            get
            {
                if (_IsLyricEditableLeftMouseClickCommand == null)
                {
                    _IsLyricEditableLeftMouseClickCommand = new RelayCommand(
                        new Action<object>(IsLyricEditableLeftMouseClickCommand_Execute),
                        delegate(object canexecute) { return true; });
                }

                return _IsLyricEditableLeftMouseClickCommand;
            }
        }
        /// <summary>
        /// Ensures the text box is focused and its guide text removed only on the first click that
        /// enables editing.
        /// </summary>
        bool bReadOnlyChange = false;
        public void IsLyricEditableLeftMouseClickCommand_Execute(object sender)
        {
            // The getter may still report false afterwards, for example when the service is
            // available and the lyrics came from it; in that case the text box is not touched.
            IsLyricEditable = true;

            if (IsLyricEditable && IsMetadataEditable && !bReadOnlyChange)
            {
                LenTextBox textBox = sender as LenTextBox;
                if (textBox != null)
                {
                    // change from read only to editable
                    textBox.Focus();
                    textBox.GuideTextRemove();
                    textBox.Select(textBox.Text.Length, 0);
                    bReadOnlyChange = true;
                }
            }
        }

        #endregion

        #region IDropTarget implementation
        /// <summary>
        /// Drag feedback is left to the host's helper, which is passed the file format manager.
        /// </summary>
        public void DragOver(DropInfo dropInfo)
        {
            PluginHost.DragDropHelper.OnFileDragOver(dropInfo, _pluginHost.FileFormatManager);
        }

        public void Drop(DropInfo dropInfo)
        {
            PluginHost.DragDropHelper.OnFileDrop(dropInfo, (item) =>
            {
                // Only the first dropped file is considered, and it replaces the art only if its
                // media type has the photo flag.
                string file = item.ToArray()[0].ToString();
                EMediaType fileType = PluginHost.FileFormatManager.RetrieveFileMediaType(file);
                if ((fileType & EMediaType.MT_PHOTO) > 0)
                {
                    AlbumArt = ImageToBinary(file);
                }
            });

            // These run after OnFileDrop returns, whether or not a photo was accepted.
            IsDataChanged = true;
            OnPropertyChanged("AlbumArtImage");
        }
        #endregion
    }
}
