/*
 * Builds the per-media library state for the contents manager: one OneManagerLibraryInfo each for
 * audio, photo and video, in that order. Each one is filled from the database by DBManager, given
 * an extra "all" entry that is selected by default. OneManagerLibraryInfo then finds entries by a
 * marker type of -2 or by DBLinkID, using SelectedPlayListID as the selection it shares with
 * callers.
 */
using System.Linq;
using System.Collections.ObjectModel;
using CalleVex.Common.Data;
using CalleVex.Media;

using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    public class LibraryInfo
    {
        /// <summary>
        /// Temporary playlists get this NOrder, which is far larger than the -1 used by "all"
        /// entries.
        /// </summary>
        public const int _BIG_PLAYLIST_ORDRE_ = 9999;
        /// <summary>
        /// Each media section runs the same steps: load the database playlists, append the "all"
        /// entry, then select it by its DBLinkID of -1.
        /// </summary>
        public static ObservableCollection<OneManagerLibraryInfo> ReadLibraryData()
        {
            ObservableCollection<OneManagerLibraryInfo> libraryArray = new ObservableCollection<OneManagerLibraryInfo>();

            #region 음악
            OneManagerLibraryInfo musicLibInfo = new OneManagerLibraryInfo();

            musicLibInfo.CurrentMediaType = EMediaType.Audio;
            musicLibInfo.PlayList = GetPlayListPropertyCollection(EMediaType.Audio);

            musicLibInfo.PlayList.Add(CreateAllPlayList(Res.CTM_AllMusic, EContentsType.eMusic));
            // This returns the first entry of type -2, which is the one just appended unless the
            // loaded list already holds such an entry.
            PlayListProperty allPlayList = musicLibInfo.PlayList.First(pl => { return pl.PlayListType == -2; });
            musicLibInfo.SelectedPlayListID = allPlayList.DBLinkID;
            #endregion 음악

            #region 사진
            OneManagerLibraryInfo photoLibInfo = new OneManagerLibraryInfo();

            photoLibInfo.CurrentMediaType = EMediaType.Photo;
            photoLibInfo.PlayList = GetPlayListPropertyCollection(EMediaType.Photo);

            photoLibInfo.PlayList.Add(CreateAllPlayList(Res.CTM_AllPhoto, EContentsType.ePhoto));
            allPlayList = photoLibInfo.PlayList.First(pl => { return pl.PlayListType == -2; });
            photoLibInfo.SelectedPlayListID = allPlayList.DBLinkID;
            #endregion 사진

            #region 비디오
            OneManagerLibraryInfo videoLibInfo = new OneManagerLibraryInfo();

            videoLibInfo.CurrentMediaType = EMediaType.Video;
            videoLibInfo.PlayList = GetPlayListPropertyCollection(EMediaType.Video);

            videoLibInfo.PlayList.Add(CreateAllPlayList(Res.CTM_AllVideo, EContentsType.eVideo));
            allPlayList = videoLibInfo.PlayList.First(pl => { return pl.PlayListType == -2; });
            videoLibInfo.SelectedPlayListID = allPlayList.DBLinkID;
            #endregion 비디오

            libraryArray.Add(musicLibInfo);
            libraryArray.Add(photoLibInfo);
            libraryArray.Add(videoLibInfo);

            return libraryArray;
        }

        /// <summary>
        /// Marks the synthetic "all" entry: DBLinkID -1, PlayListType -2, NOrder -1 and not
        /// displayed; other lookups depend on these values.
        /// </summary>
        public static PlayListProperty CreateAllPlayList(string title, EContentsType eContentsType)
        {
            PlayListProperty plProp = new PlayListProperty();

            plProp.DBLinkID = -1;
            plProp.IsDisplayed = false;
            plProp.NOrder = -1;
            plProp.PlayListType = -2;
            plProp.Title = title;
            plProp.ContentsType = (int)eContentsType;

            return plProp;
        }

        public static PlayListProperty CreateTemporaryPlayList(string title, EMediaType mediaType)
        {
            return CreateTemporaryPlayList(title, ContentsManagerData.EMediaType2EContentsType(mediaType));
        }
        /// <summary>
        /// Unlike the "all" entry, a temporary playlist is displayed, uses DBLinkID -2,
        /// PlayListType 0 and NOrder 9999.
        /// </summary>
        public static PlayListProperty CreateTemporaryPlayList(string title, EContentsType eContentsType)
        {
            PlayListProperty plProp = new PlayListProperty();

            plProp.DBLinkID = -2;
            plProp.IsDisplayed = true;
            plProp.NOrder = _BIG_PLAYLIST_ORDRE_;
            plProp.PlayListType = 0;
            plProp.Title = title;
            plProp.ContentsType = (int)eContentsType;

            return plProp;
        }

        /// <summary>
        /// Returns a new collection that DBManager fills in place for the matching contents type.
        /// </summary>
        public static ObservableCollection<PlayListProperty> GetPlayListPropertyCollection(EMediaType mediaType)
        {
            ObservableCollection<PlayListProperty> playList = new ObservableCollection<PlayListProperty>();
            DBManager.Instance.UpdateAlbumList(playList, ContentsManagerData.EMediaType2EContentsType(mediaType));
           
            return playList;
        }
    }

    public class OneManagerLibraryInfo
    {
        public bool IsTextMode { get; set; }     // 리스트 표현 방식
        public EMediaType CurrentMediaType { get; set; }     // 현재 미디어 타입

        public string AllBtnText
        {
            get
            {
                // First throws InvalidOperationException when no entry has type -2, so PlayList
                // must hold the "all" entry before this is read.
                PlayListProperty allPlayList = PlayList.First(pl => { return pl.PlayListType == -2; });
                return allPlayList.Title;
            }
        }

        public bool IsAllSelected
        {
            get
            {
                return (SelectedPlayList.PlayListType == -2);
            }
        }
        public ObservableCollection<PlayListProperty> PlayList { get; set; } // 미디어 타입별 산입한 음악 리스트(앨범)

        public int SelectedPlayListID { get; set; }

        /// <summary>
        /// Throws if no entry has SelectedPlayListID as its DBLinkID; GetPlayList is the lookup
        /// that returns null instead.
        /// </summary>
        public PlayListProperty SelectedPlayList 
        {
            get
            {
                return PlayList.First(pl => { return pl.DBLinkID == SelectedPlayListID; });
            }
             
        }
        public PlayListProperty AllPlayList
        {
            get
            {
                return PlayList.First(pl => { return pl.PlayListType == -2; });
            }
        }
        public OneManagerLibraryInfo()
        {
            IsTextMode = true;
        }
        /// <summary>
        /// For example, GetPlayList(-1) returns the "all" entry that ReadLibraryData added, and an
        /// unknown ID returns null.
        /// </summary>
        public PlayListProperty GetPlayList(int nID)
        {
            return PlayList.FirstOrDefault(pl => { return pl.DBLinkID == nID; });
        }
    }


}
