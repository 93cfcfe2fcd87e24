using System;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// SmartPlayList 타입입니다.
    /// </summary>
    public enum SmartPlayListType
    {
        /// <summary>
        /// No explicit values, so the numbers depend on declaration order.
        /// </summary>
        FavoriteType,
        POPType,
        MyMusicType
    }

    /// <summary>
    /// SmartPlayList에 표시되는 컬럼의 타입입니다.
    /// </summary>
    public enum SmartPlayListPropertyValueType
    {
        /// <summary>
        /// Chooses the editor shown for each column; the Combo members map to drop-down choices.
        /// </summary>
        None,           // 일반
        Text,           // TextBox
        Number,         // Playcount
        TimeSpan,       // 재생시간 타입(00:00)
        DateTime,       // 날짜, 시간 타입(yyy-mm-dd)
        Rating,         // Rating 타입
        AlbumRating,
        ComboBitrate,
        ComboGenre,
        ComboMediaType,
        FilePath,
        Playtime
    }
}
