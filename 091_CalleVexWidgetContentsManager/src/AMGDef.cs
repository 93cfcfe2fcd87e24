namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// AMG 작업 단계 명시
    /// </summary>
    public enum AMGLoadStep
    {
        // MusicInfo 생성 및 앨범 데이터 요청
        MusicBase = 0,

        // Album 정보 요청 유형
        AlbumSimilar,
        /// <summary>
        /// AlbumSimilar, AlbumTracks and AlbumReview share names with InfoViewType members, but the
        /// two enums are separate types with different numeric values.
        /// </summary>
        AlbumTracks,
        AlbumReview,

        // Artist 정보 요청 유형
        ArtistBase,
        ArtistAlbum,
        ArtistInfluence,
        ArtistFollower,
    }

    /// <summary>
    /// AMG 에러 타입
    /// </summary>
    public enum AMGLoadError
    {
        /// <summary>
        /// Success is explicitly zero, so a default or uninitialized AMGLoadError reads as success.
        /// </summary>
        Success = 0,
        Fail,
        NoExistFile,
        DRMProtected,
        MakeFingerprintError, // Fingerprint(지문)를 만들수 없는 파일입니다.
        ParamError,
        NonMusicInfo,
        DisconnectServer,
        // The worker's name for no error.
        None = Success,
    }
}
