using System.Windows;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Media;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// 콘텐츠메니저의 SearchType 입니다.
    /// </summary>
    public enum SearchType
    {
        /// <summary>
        /// 모든 필드
        /// </summary>
        ByAll,

        /// <summary>
        /// Title
        /// </summary>
        ByTitle,

        /// <summary>
        /// Artist
        /// </summary>
        ByArtist,

        /// <summary>
        /// Album
        /// </summary>
        ByAlbum,

        /// <summary>
        /// Genere
        /// </summary>
        ByGenre,
        // The spelled name of the search over all columns.
        ByAllCloumn = ByAll
    }

    /// <summary>
    /// Selects which context menu is built; the members carry no explicit values, so reordering
    /// changes their numbers.
    /// </summary>
    public enum ContextMenuType
    {
        MainMenuType,
        MusicListType,
        MusicAlbumImageType,
    }

    public enum UpdateType
    {
        /// <summary>
        /// 업데이트 취소되었을 때
        /// </summary>
        Cancel,
        /// <summary>
        /// 트랙 베이스 업데이트일 때
        /// </summary>
        TrackBase,
        /// <summary>
        /// 앨범 베이스 업데이트일 때
        /// </summary>
        AlbumBase
    }

    /// <summary>
    /// Ordered from least to most destructive; only the last two members name file removal from the
    /// contents manager itself.
    /// </summary>
    public enum DeleteFlagType
    {
        None,
        DeleteInCurrentPlayList,
        DeleteInAllPlayList,
        DeleteAllPlayListWithFile,
        DeleteFromContentsManager,
        DeleteFromContentsManagerWithFile
    }

    /// <summary>
    /// 디바이스 동기화용 구조체
    /// </summary>
    public struct DeviceTransferItem
    {
        /// <summary>
        /// 디바이스 연결 객체
        /// </summary>
        public IDeviceConnection deviceConnection;

        /// <summary>
        /// 전송할 MusicItem들의 리스트
        /// </summary>
        public string[] filePaths;
    }

    /// <summary>
    /// Bundles the user's answer to the update prompt with the chosen setting and whether at least
    /// one file changed.
    /// </summary>
    public struct UpdateSetResult
    {
        /// <summary>
        /// 업데이트 확인 팝업에 대한 결과값
        /// </summary>
        public MessageBoxResult PopupResult;

        /// <summary>
        /// 업데이트 확인 팝업에 대한 유저 설정값
        /// </summary>
        public UpdateSetting Setting;

        /// <summary>
        /// 업데이트 한 파일이 한 개 이상 업데이트가 되었는지
        /// </summary>
        public bool IsFileUpdate;
    }

    /// <summary>
    /// AskUpdate is the only setting whose name implies showing the confirmation popup.
    /// </summary>
    public enum UpdateSetting
    {
        AutoUpdate,
        NoUpdate,
        AskUpdate,
        // The spelled name of the automatic update.
        AutoUpate = AutoUpdate
    }

    /// <summary>
    /// 디바이스에서 정보 인식에 대한 방식에 대한 열거 클래스입니다.
    /// </summary>
    public enum DeviceAuthenticationInfoType
    {
        /// <summary>
        /// 인식 정보를 보여주지 않는다.
        /// </summary>
        NotShow,

        /// <summary>
        /// 인식 정보를 표시 패널에 보여준다.
        /// </summary>
        ShowRichInfo,

        /// <summary>
        /// 인식 정보를 팝업으로 보여준다.
        /// </summary>
        ShowPopup
    }

    /// <summary>
    /// Identifies which view started playback, so one play request can be handled per source area.
    /// </summary>
    public enum PlayMusicTriggerType
    {
        InLibraryArea,
        InWrapView,
        InHorizontalView,
        InMusicListView
    }

    public enum FocusArea
    {
        MainDataGrid,
        QuickList,
        AlbumView
    }

    /// <summary>
    /// Only one view drags at a time; NoDragging is the default value of this enum.
    /// </summary>
    public enum DragDropStausType
    {
        NoDragging,
        WrappedCoverViewIsDragging,
        HorizontalCoverViewIsDragging,
        MusicListIsDragging
    }

    public enum PhotoVideoFilterTypes
    {
        FileName,
        Day,
        Month,
        Year,
        Rating,
        // The unfiltered list of all items.
        ViewAll = FileName
    }
}
