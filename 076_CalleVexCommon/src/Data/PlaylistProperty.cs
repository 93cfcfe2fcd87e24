/*
 * Describes one playlist: its title, kind, content type, cover art, smart conditions and the
 * DataTable of its items, which is fetched from DBManager on first use. RequeryTable uses DBLinkID
 * and PlayListType to pick either the whole content table or the playlist's own item table, then
 * applies a default filter on managed rows. The nested enums give numeric codes, many with several
 * alias names sharing one value, that int properties such as PlayListType are compared against.
 * The class also acts as a row container through RelatedDataView, raises change notifications only
 * for CoverArt, and clones shallowly.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Interfaces.ContentsManager;

namespace CalleVex.Common.Data
{
    public class PlayListProperty : IMediaDataRowContainer, INotifyPropertyChanged, ICloneable
    {
        #region Class Constant

        public static string DragSpecialSourceString = "Source_AlbumList";

        #endregion

        #region Enumerator declaration

        /// <summary>
        /// Values start at 1, so 0 matches no theme.
        /// </summary>
        public enum ThemeType
        {
            Exercise = 1,
            Study = 2,
            Driving = 3,
            Party = 4,
            Meditation = 5
        }

        /// <summary>
        /// Aliases share values, so converting a stored int back to this enum and printing it can
        /// yield any of the names with that value. Two aliases of the same value also cannot both
        /// appear as case labels in one switch.
        /// </summary>
        public enum EPlayListType : int
        {
            All = -2,
            None = -1,
            User = 0,
            Auto = 1,
            Smart = 2,
            Device = 3,
            // The MTP sync window's name for the user's own (audio) playlists.
            AUDIO = User,
            // Names that the contents manager uses: the same kinds, and its own lists (folders, inner lists, the smart lists it makes).
            AllType = All,
            ALL_MUSIC = All,
            Invalid = None,
            Normal = User,
            Standard = User,
            UserPlayList = User,
            USER_PLAYLIST = User,
            UserDefined_Playlist = User,
            Saved_PlayList = User,
            AutoPlayList = Auto,
            AutoGroup_Playlist = Auto,
            SmartPlayList = Smart,
            NewSmart = Smart,
            /// <summary>
            /// Numbering continues after Device (3): FOLDER_PLAYLIST is 4 and each later name adds
            /// one, up to Test at 14. Inserting a name into this chain shifts every value after it.
            /// </summary>
            FOLDER_PLAYLIST = Device + 1,
            InnerList = FOLDER_PLAYLIST + 1,
            History = InnerList + 1,
            LibraryList = History + 1,
            MusicLibrary_Audio = LibraryList + 1,
            RssList = MusicLibrary_Audio + 1,
            SHARED_PLAYLIST = RssList + 1,
            Album_PlayList = SHARED_PLAYLIST + 1,
            SmartPlayList_Album = Album_PlayList + 1,
            SmartPlayList_Favorite = SmartPlayList_Album + 1,
            Test = SmartPlayList_Favorite + 1
        }                    

        public enum SmartPlayCondition
        {
            None = -1,
            /// <summary>
            /// Names without a value count up from here in declaration order, so Year is 1 and GB
            /// is 30. Adding a name in the middle renumbers everything after it.
            /// </summary>
            SkipCount = 0,
            Year,
            BPM,
            Bitrate,
            UserRating,
            SampleRate,
            ModifideDate,
            AlbumRating,
            PlayCount,
            Duration,
            LastSkipped,
            LastPlayed,
            DateAdded,
            Size,
            TrackNo,
            FilePath,
            Mood,
            Artist,
            Album,
            AlbumArtist,
            Composer,
            Genre,
            MediaType,
            Comment,
            Title,
            Theme,
            ItemCount,
            Hour,
            Minute,
            MB,
            GB,
            // Names that the contents manager (091) uses.
            ConditionNone = None,
            DateLastPlayed = LastPlayed,
            DateModified = ModifideDate,
            PublishYear = Year,
            Rating = UserRating,
            SizeGB = GB,
            SizeMB = MB,
            Time = Duration,
            TimeHour = Hour,
            TimeMin = Minute,
            FILE = FilePath,
            FileType = MediaType,
            /// <summary>
            /// DiscNo and directory continue after GB, at 31 and 32.
            /// </summary>
            DiscNo = GB + 1,
            directory = DiscNo + 1
        }

        /// <summary>
        /// Random is 0, then OrderByArtist 1, OrderByAlbum 2 and OrderBySong 3; the aliases below
        /// reuse these.
        /// </summary>
        public enum LimitType
        {
            None = -1,
            Random = 0,
            OrderByArtist,
            OrderByAlbum,
            OrderBySong,
            // Names that the contents manager (091) uses.
            Album = OrderByAlbum,
            Artist = OrderByArtist,
            Music = OrderBySong
        }

        /// <summary>
        /// Range is 4 and has four alias names; Include and NotInclude are 5 and 6.
        /// </summary>
        public enum ConditionCompare
        {
            None = -1,
            Equal = 0,
            NotEqual,
            Bigger,
            Smaller,
            Range,
            Include,
            NotInclude,
            // Names that the contents manager (091) uses.
            Between = Range,
            CONDITION_COMPARE_RANGE = Range,
            SetRange = Range,
            GT_LT = Range,
            Greater = Bigger,
            Less = Smaller,
            IsContained = Include,
            IsNotContained = NotInclude
        }

        #endregion

        /// <summary>
        /// Returns the same instance, so a binding path through PlayList_Info reaches this object
        /// itself.
        /// </summary>
        public PlayListProperty PlayList_Info
        {
            get { return this; }
        }

        public string Title { get; set; }
        public long TotalItems { get; set; }
        public long TotalSize { get; set; }

        /// <summary>
        /// Assigning the public field directly skips the notification that the CoverArt setter
        /// raises.
        /// </summary>
        public byte[] _coverArt;
        public byte[] CoverArt
        {
            get { return _coverArt; }

            set
            {
                _coverArt = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("CoverArt"));
            }
        }

        public int ContentsType { get; set; }
        public int DBLinkID { get; set; }
        public string CoverArtPath { get; set; }
        public int PlayListType { get; set; }
        public int AutoPlayListType { get; set; }
        public int RatingValue { get; set; }
        public int ThemeValue { get; set; }
        public string DateAdded { get; set; }
        public string DateLastPlayed { get; set; }

        public bool IsTitleEditable
        {
            get
            {
                // Only the Auto code (1) locks the title; Smart, User and the other kinds stay
                // editable.
                if (PlayListType == (int)EPlayListType.Auto)
                    return false;
                else
                    return true;
            }
        }

        public ListSortDirection LastSortDirection { get; set; }
        public GridViewColumnHeader LastSortColumn { get; set; }
        public int AutoUpdate { get; set; }
        public int NOrder { get; set; }        

        private DataTable _table;
        /// <summary>
        /// ! Do Not use this Table directly !
        /// use IsManaged property to do ISequenceProvider looks proper
        /// DBManager set default IsManaged to True
        /// If Try to get Table Before Setting, Instantly Query Data and Creating Table will be occured.
        /// </summary>
        public DataTable Table
        {
            get
            {
                // Built on first read and then cached; only RequeryTable replaces it.
                if (_table != null)
                    return _table;
                else
                {
                    RequeryTable();
                    return _table;
                }
            }
        }

        /// <summary>
        /// Query and Creating Table
        /// return created table
        /// </summary>
        /// <returns></returns>
        public DataTable RequeryTable()
        {
            // For example, DBLinkID 5 with PlayListType 0 (User) reads the item table for ID 5 and
            // this title. DBLinkID 5 with type 2 (Smart), or any negative ID, gets the whole table
            // for the content type.
            DBManager._tableEnum tableEnum = GetTableEnum();

            if (DBLinkID < 0) //auto playlist
            {
                _table = DBManager.Instance.GetTable(tableEnum);
            }
            else
            {
                if (PlayListType == (int)PlayListProperty.EPlayListType.Auto || PlayListType == (int)PlayListProperty.EPlayListType.Smart)
                    _table = DBManager.Instance.GetTable(tableEnum);
                else
                    _table = DBManager.Instance.GetPlayListItemsTable(DBLinkID, tableEnum, Title);
            }
            
            // The filter is set on the table's DefaultView only when it has none, so a filter set
            // earlier is kept. Rows outside the filter still remain in the table itself.
            if (String.IsNullOrEmpty(_table.DefaultView.RowFilter))
                _table.DefaultView.RowFilter = "IsManaged = true";

            return _table;
        }

        public ObservableCollection<SmartPlayInfo> SmartPlayList { get; set; }

        public bool IsDisplayed { get; set; }

        public PlayListProperty() { }

        public PlayListProperty(string title)
        {
            this.Title = title;
        }

        public PlayListProperty(string title, int contentsType, int playlistType, int autoPlaylistType, int nID)
        {
            this.Title = title;
            this.ContentsType = contentsType;
            this.PlayListType = playlistType;
            this.AutoPlayListType = autoPlaylistType;
            this.DBLinkID = nID;
        }

        public DBManager._tableEnum GetTableEnum()
        {
            // An unknown ContentsType falls back to the music table here, unlike GetDataTable,
            // which returns null for it.
            DBManager._tableEnum type = DBManager._tableEnum.TableMusic;

            switch (this.ContentsType)
            {
                case ((int)EContentsType.Music):
                    {
                        type = DBManager._tableEnum.TableMusic;
                        break;
                    }
                case ((int)EContentsType.Photo):
                    {
                        type = DBManager._tableEnum.TablePhoto;
                        break;
                    }
                case ((int)EContentsType.Video):
                    {
                        type = DBManager._tableEnum.TableVideo;
                        break;
                    }
            }

            return type;
        }

        /// <summary>
        /// Unlike RequeryTable, this always asks for the playlist item table whatever the DBLinkID
        /// or kind. It neither stores the result in the cached table nor sets a row filter.
        /// </summary>
        public DataTable GetDataTable()
        {
            DBManager._tableEnum type;

            switch (this.ContentsType)
            {
                case ((int)EContentsType.Music):
                    {
                        type = DBManager._tableEnum.TableMusic;
                        break;
                    }
                case ((int)EContentsType.Photo):
                    {
                        type = DBManager._tableEnum.TablePhoto;
                        break;
                    }
                case ((int)EContentsType.Video):
                    {
                        type = DBManager._tableEnum.TableVideo;
                        break;
                    }
                default:
                    return null;
            }

            return DBManager.Instance.GetPlayListItemsTable(this.DBLinkID, type, this.Title);
        }

        #region IMediaDataRowContainer 멤버

        public DataView RelatedDataView
        {
            get;
            set;
        }

        public DataRow[] ContainedRows
        {

            get
            {
                // Null when no view is set. Otherwise rows are selected from the view's underlying
                // table, so the view's own filter and sort do not apply; an empty array means
                // there are no managed rows.
                if (RelatedDataView == null)
                    return null;

                var containedRows = RelatedDataView.Table.Select("IsManaged = true");

                return containedRows;
            }
        }

        #endregion

        public string GetXceedDragManagerSupportedFormat()
        {
            string targetFormatString = "";

            // An unknown content type gives an empty string rather than null.
            switch (ContentsType)
            {
                case ((int)EContentsType.Music):
                    {
                        targetFormatString = "MusicManager";
                        break;
                    }
                case ((int)EContentsType.Photo):
                    {
                        targetFormatString = "PhotoManager";
                        break;
                    }
                case ((int)EContentsType.Video):
                    {
                        targetFormatString = "VideoManager";
                        break;
                    }
            }

            return targetFormatString;
        }

        #region INotifyPropertyChanged 멤버

        //delegate
        event PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Subscribing and unsubscribing both lock on this instance.
            add { lock (this) { _propertyChanged += value; } }
            remove { lock (this) { _propertyChanged -= value; } }
        }
        /// <summary>
        /// Within this class only the CoverArt setter calls this; the auto-implemented properties
        /// raise nothing when they change.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_propertyChanged != null) _propertyChanged(this, e);
        }
        #endregion

        public object Clone()
        {
            // MemberwiseClone copies references, so the clone shares the cached table, the cover
            // art array, the SmartPlayList collection, RelatedDataView, the sort column header and
            // even the subscribers held in the event field.
            return this.MemberwiseClone();
        }
    }

    //SmartPlayinformation
    public class SmartPlayInfo
    {
        public Int32 NID { get; set; }
        public Int32 PlayListID { get; set; }
        public Int32 ConditionType { get; set; }
        public Int32 ConditionItem { get; set; }
        public Boolean ConditionDetail { get; set; }
        public String ConditionValue1 { get; set; }
        public String ConditionValue2 { get; set; }

        /// <summary>
        /// Copies each argument into the property in the same position.
        /// </summary>
        public SmartPlayInfo(Int32 nid, Int32 plId, Int32 condType, Int32 condItem, Boolean condDetail, String condVal1, String condVal2)
        {
            this.NID = nid;
            this.PlayListID = plId;
            this.ConditionType = condType;
            this.ConditionItem = condItem;
            this.ConditionDetail = condDetail;
            this.ConditionValue1 = condVal1;
            this.ConditionValue2 = condVal2;
        }

        public SmartPlayInfo()  { }
    }
}
