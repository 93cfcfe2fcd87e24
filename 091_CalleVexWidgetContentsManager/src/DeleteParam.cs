using System;
using CalleVex.Common.Data;
using CalleVex.Media;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Carries everything one delete run needs. The file list and PlayList are used only when
    /// deleting from a playlist.
    /// </summary>
    public class DeleteParam
    {
        //재생 목록에서 삭제 할 경우 필요한 파일 목록
        public String[] DeleteFileList { get; set; }

        // 재생 목록에서 삭제하면 라이브러리에서도 삭제 플래그
        public bool IsDeleteAllPlaylist { get; set; }

        // 실제 파일도 삭제 유무 플래그
        public bool IsDeleteActually { get; set; }

        // 삭제한 리스트 타입
        public EMediaType MediaType { get; set; }

        // 삭제한 앨범 ID
        public int AlbumID { get; set; }

        //재생 목록에서 삭제 할 경우 필요한 플레이 리스트 정보
        public PlayListProperty PlayList { get; set; }

        /// <summary>
        /// The callback that performs the delete for each media file.
        /// </summary>
        public DeleteMediaFile deleteMediaFileFunc { get; set; }
    }
}
