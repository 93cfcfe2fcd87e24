namespace CalleVex.Widget.Onlineshop
{
    /// <summary>
    /// 다운로드 관련 이벤트 Destination.Widget에게 다운로드 관련하여 활용할때 사용되어진다
    /// </summary>
    public enum DownloadEventName
    {
        /// <summary>
        /// 다운로드 팝업 show
        /// </summary>
        PopupDownloadTask = 0,

        /// <summary>
        /// 다운로드가 시작되어짐
        /// </summary>
        BeginDownload,

        /// <summary>
        /// 다운로드가 모든 콘텐츠가 완료되었거나 취소됐을 때.
        /// </summary>
        CancelAllDownload,

        /// <summary>
        /// 다운로드 중에 에러 발생
        /// </summary>
        DownloadError,

        /// <summary>
        /// 다운로드 취소
        /// </summary>
        CancelDownload,

        /// <summary>
        /// 다운로드 완료 했을 경우
        /// </summary>
        CompletedDownload,

        /// <summary>
        /// 파일 지워
        /// </summary>
        CancelFileDelete,
        
        /// <summary>
        /// DB에서 정보삭제
        /// </summary>
        DeleteDownloadList,

        /// <summary>
        /// 다운로드관리자에서 해당 항목의 표시문구를 바꾼다.(ex:무료등록-> 협의중)
        /// </summary>
        ShowDownloadState,
    }
}
