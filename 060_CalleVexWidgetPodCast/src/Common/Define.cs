using System.Windows;

namespace CalleVex.Widget.PodCast.Common
{
    /// <summary>
    /// RSS 更新結果
    /// </summary>
    public enum UpdateResult
    {
        /// <summary>
        /// 更新失敗
        /// </summary>
        Fail,
        
        /// <summary>
        /// 更新成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 網路有問題
        /// </summary>
        NetworkError,

        /// <summary>
        /// 不是 Podcast
        /// </summary>
        NotPodCast,

        /// <summary>
        /// The feed server asks for a login.
        /// </summary>
        NotAuthority,
    }

    /// <summary>
    /// RSS 的來源格式
    /// </summary>
    internal enum RSSMode {
        /// <summary>
        /// RSS 格式版本 0.9x, 0.91, 0.92, 0.93, 2.0
        /// </summary>
        RSS,

        /// <summary>
        /// RDF 版本 0.9,  1.0
        /// </summary>
        RDF
            
    }
}

namespace CalleVex.Widget.PodCast
{
    /// <summary>
    /// 目前 PodCast Download的狀態
    /// </summary>
    public enum PodCastDownloadStatus
    {
        /// <summary>
        /// 等待Download
        /// </summary>
        StandBy,

        /// <summary>
        /// 正在Download
        /// </summary>
        Downloading,

        /// <summary>
        /// Download被取消
        /// </summary>
        Cancel,

        /// <summary>
        /// Download成功
        /// </summary>
        Success,
        
        /// <summary>
        /// Download失敗
        /// </summary>
        Error,

        /// <summary>
        /// Download paused; nothing sets it yet.
        /// </summary>
        Pause,

        Complete = Success,
    }

    /// <summary>
    /// Post Download 狀態
    /// </summary>
    public enum PostDownloadStatus
    {
        /// <summary>
        /// 正在下載中
        /// </summary>
        Running,

        /// <summary>
        /// 已被取消
        /// </summary>
        Cancel,
        
        /// <summary>
        /// 下載有錯誤
        /// </summary>
        Error,
        
        /// <summary>
        /// 下載成功
        /// </summary>
        Success,
    }

    /// <summary>
    /// Channel 的狀態
    /// </summary>
    public enum ChannelStatus {
        /// <summary>
        /// 正常狀態
        /// </summary>
        Normal,
        
        /// <summary>
        /// 新 Channel
        /// </summary>
        New,
        
        /// <summary>
        /// Channel 正在下載中
        /// </summary>
        Downloading,
        
        /// <summary>
        /// Channel 正在更新中
        /// </summary>
        Updating,
        
        /// <summary>
        /// 發生錯誤
        /// </summary>
        Error,

        /// <summary>
        /// 取消訂閱
        /// </summary>
        Cancel,
    }

    /// <summary>
    /// Error marks a tree node that is neither a group nor a channel.
    /// </summary>
    public enum ChannelType {
        Group, Channel, Error,
    }

    /// <summary>
    /// Post item 資料的 status
    /// </summary>
    public enum PodCastPostItemStatus
    {
        /// <summary>
        /// 沒有任何 flag
        /// </summary>
        Default,

        /// <summary>
        /// 新的 Post item
        /// </summary>
        New,

        /// <summary>
        /// 下載中
        /// </summary>
        Downloading,

        /// <summary>
        /// 準備下載
        /// </summary>
        DownloadStandby,

        /// <summary>
        /// 尚未下載的
        /// </summary>
        NotDownloaded,

        /// <summary>
        /// Downloaded and read: no flag, as playing leaves the post.
        /// </summary>
        Downloaded = Default,
    }

    /// <summary>
    /// Page 之間跳來跳去時，會用到
    /// </summary>
    public enum PageType
    {
        /// <summary>
        /// 空白
        /// </summary>
        Empty,

        /// <summary>
        /// 下載完成的 Post 們
        /// </summary>
        DownloadContents,

        /// <summary>
        /// 全部的 Channel 們
        /// </summary>
        AllChannel,

        /// <summary>
        /// 某個 Channel
        /// </summary>
        Channel,
    }

    /// <summary>
    /// 媒體檔格式
    /// </summary>
    public enum MediaType
    {
        /// <summary>
        /// Nothing is for files that are neither audio nor video.
        /// </summary>
        Audio,
        Video,
        Nothing, 
    }

    public enum GroupReadState
    {
        /// <summary>
        /// New marks a group that still holds unread items.
        /// </summary>
        Read, New,
    }
}
