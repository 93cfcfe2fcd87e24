namespace CalleVex.Widget.Onlineshop
{
    /// <summary>
    /// 다운로드 팝업 처리 이벤트 핸들러
    /// </summary>
    public delegate void DownloadEventHandler(object sender, DownloadEventArgs args);
}
