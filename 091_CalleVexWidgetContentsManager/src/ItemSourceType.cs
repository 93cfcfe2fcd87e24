using System;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// 콘텐츠 매니저에서 정의하는 미디어 아이템들의 Source Type(콘텐츠, 플레이리스트, 오토(SmartPlayList))를 결정하는 코드
    /// </summary>
    public enum ItemSourceType
    {
        /// <summary>
        /// SMARTPLAYLIST and AUTOPLAYLIST are separate members and must be told apart.
        /// </summary>
        ALL,
        PLAYLIST,
        AUTOPLAYLIST,
        SMARTPLAYLIST
    }
}
