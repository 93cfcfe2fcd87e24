using System;

namespace Kies.Interface.Framework
{
    /// <summary>
    /// Code 0 means success; codes 1 to 28 are general errors, 1001 to 1004 are state conflicts,
    /// and 65532 to 65535 sit at the top of the 16-bit range.
    /// </summary>
    public enum BATErrorCode
    {
        Success                     = 0,	    // 성공
        Fail                        = 1,	    // 실패
        Cancelled                   = 13,       // 고객 취소
        TimeOut                     = 16,       // timeout
        FileNotFound                = 17,       // 파일 없음
        FolderNotFound              = 18,       // 폴더 없음

        CannotReadFile              = 19,
        CannotWriteFile             = 20,
        CannotAccessFolder          = 21,
        EmptyContainer              = 22,		// Container가 비었음
        NoPlaylist                  = 23,       // 플레이리스트 없음
        InvalidParameter            = 24,       // 파라메타검사
        LoginFailure                = 25,	    // Login
        NotConnectedDevice          = 26,       // 디바이스 연결
        NotSupportedFormat          = 27,       // 지원되지 않는 포맷인 경우.
        SimContactNotSupport        = 28,       // SIM연락처 미지원인 경우.

        /* common error */
        AlreadyStopped              = 1001,		// Stop/Pause/Resume 하려는데 이미 멈춘 상태
        AlreadyPlaying              = 1002,		// Play/Resume 하려는데 이미 플레이하는 상태
        AlreadyClosed               = 1003,		// Hide/Close/Close 하려는데 이미 닫힌 상태
        AlreadyOpen                 = 1004,		// Show/Open/Play 하려는데 이미 열린 상태


        DeviceNotSupport            = 65532,    // 디바이스 모델이 지원안됨
        NotImplemented              = 65533,    // 구현되지 않는 Function
        NotSupport                  = 65534,    // 지원되지 않은 Action
        /// <summary>
        /// 65535 is the catch-all code when no more specific one applies.
        /// </summary>
        UnknownError                = 65535,    // Invoker나 UI Thread에서 알 수 없는 에러,
        // Names that the device e-book plug-in (006) uses for members above.
        BAT_ERROR_INCOMPATIBLE_DEVICE = DeviceNotSupport,
        BAT_ERROR_CANNOT_OPEN_FILE = CannotReadFile,
        // Names that the device music plug-in (059) uses: its own kinds first, then its names for members above.
        ITEM_IS_NOT_A_SYNC_TARGET = 29,
        ITEM_IS_DRM_ERROR = 30,
        DOWNLOAD_FAILED = 31,
        NO_ERROR = Success,
        RequestFileError = CannotReadFile,
        ParameterError = InvalidParameter,
        ITEM_IS_NOT_FOUND = FileNotFound,
        ITEM_IS_EMPTY = EmptyContainer,
        PLAYER_IS_NOT_PLAYING = AlreadyStopped,
        PLAYER_IS_ALREADY_PLAYING = AlreadyPlaying,
        // Names that the music manager (065) uses: its own kind first, then its names for members above.
        PreConditionSettingFailed = 32,     // the item to test is not there
        None = Success,
        ACTION_SUCCEEDED_BUT_NO_ITEM_FOUND = EmptyContainer,
        // Names that the device host (071) uses.
        NONE = Success,
        FAIL = Fail,
        GENERAL_ERROR = UnknownError,
        // The main frame (103): the plug-in a BAT command is for is not there.
        NullReference = 33
    }
}
