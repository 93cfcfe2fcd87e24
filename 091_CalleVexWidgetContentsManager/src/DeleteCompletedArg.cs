using CalleVex.Media;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Describes the outcome of a delete run for whoever listens for completion.
    /// </summary>
    public class DeleteCompletedArg
    {
        //삭제된 파일 이름.
        public string Message { get; set; }
        // 중단 여부
        public bool IsCanceled { get; set; }

        // 삭제한 리스트 타입
        public EMediaType MediaType { get; set; }
    }
}
