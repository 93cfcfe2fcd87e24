namespace CalleVex.Widget.ContentsManager
{
	/// <summary>
	/// Kept in the same order as SelectedCoverViewType so member positions line up between the two
	/// enums.
	/// </summary>
	public enum MusicCoverViewType
    {
        /// <summary>
        /// 앨범별로 보여줍니다.
        /// </summary>
		Album,

        /// <summary>
        /// 트랙별로 보여줍니다.
        /// </summary>
        Track,

        /// <summary>
        /// 아티스트별로 보여줍니다.
        /// </summary>
        Artist,
        
        /// <summary>
        /// 장르별로 보여줍니다.
        /// </summary>
        Genre,
        // All covers (no cover kind).
        AllCover = Genre + 1
    }

    /// <summary>
    /// 선택후의 뷰가 어떻게 보여질지 정의한다.
    /// </summary>
    public enum SelectedCoverViewType
    {
        /// <summary>
        /// 앨범별로 보여줍니다.
        /// </summary>
        Ablum,

        /// <summary>
        /// 트랙별로 보여줍니다.
        /// </summary>
        Track,

        /// <summary>
        /// 아티스트별로 보여줍니다.
        /// </summary>
        Artist,

        /// <summary>
        /// 장르별로 보여줍니다.
        /// </summary>
        Genre,
        // The album view's spelled name.
        Album = Ablum
    }

    /// <summary>
    /// Cover 클릭 시 뷰가 어떻게 보이게 할 것인가를 정의한다.
    /// </summary>
    public enum ToggleCoverViewType
    {
        /// <summary>
        /// 클릭 시 항상 Album만 보여진다.
        /// </summary>
        OnlyAlbum,

        /// <summary>
        /// 클릭 시 항상 Track만 보여진다.
        /// </summary>
        OnlyTrack,

        /// <summary>
        /// 클릭 시 All이 보여진다(Artist or Genre price or album)
        /// </summary>
        All,
        // Names of the same layouts: the cover grid alone, and the cover strip above the track list.
        OnlyWrapView = OnlyAlbum,
        Wrap = OnlyAlbum,
        OnlyCoverView = OnlyAlbum,
        Cover = All,
        AlbumTrack = All,
        Either = All
    }
}
