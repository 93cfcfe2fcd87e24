/*
 * Wraps one PodCastDownloadInfo as event arguments; the constructor stores it, and the public
 * setter lets handlers replace it.
 */
using System;

namespace CalleVex.Widget.PodCast.Common
{
    /// <summary>
    /// 다운로드가 완료되면 발생되는 이벤트
    /// </summary>
    public class DownloadPostCompletedArgs : EventArgs
    {
        public PodCastDownloadInfo DownloadInfo { get; set; }

        public DownloadPostCompletedArgs(PodCastDownloadInfo downloadInfo)
        {
            DownloadInfo = downloadInfo;
        }
    }
}
