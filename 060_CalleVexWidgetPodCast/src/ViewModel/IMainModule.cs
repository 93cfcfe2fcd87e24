/*
 * Declares the main PodCast module contract: page switching, channel and group management, post
 * lookup and download, RSS feeding, media info and unread counts. MainCommand accepts any
 * PodCastCommandArgs subtype, so the whole command family can pass through one entry point.
 */
using System.Collections.ObjectModel;
using CalleVex.Common.Data;
using CalleVex.Common.VideoConverter;
using CalleVex.Widget.PodCast.Common;
using CalleVex.Widget.PodCast.Commands;

namespace CalleVex.Widget.PodCast.ViewModel
{
    public interface IMainModule
    {
        void SetPage(PageType page);
        PageType GetPage();
       
        void AddChannel(PodCastChannelInfo channelInfo);
        ObservableCollection<PodCastChannelInfo> GetAllChannelCollection();
        ObservableCollection<PodCastPostItem> GetDownloadCompletedPostCollection();
        ObservableCollection<PodCastDownloadInfo> GetDownloadInfoCollection();
        void SelectChannel(PodCastChannelInfo channelInfo);
        /// <summary>
        /// The bool on this and DeleteGroup chooses whether downloaded files are removed as well.
        /// </summary>
        void DeleteChannel(PodCastChannelInfo channelInfo, bool deleteDownloadedFile);
        bool CheckGroupExist(string newGroupName);
        bool CheckPostExist(PodCastChannelInfo channelInfo, string guid);
        void AddGroup(PodCastGroupInfo groupInfo);
        void DeleteGroup(PodCastGroupInfo groupInfo, bool deleteDownloadedFile);
        void MainCommand(PodCastCommandArgs e);
        void DownloadPost(PodCastPostItem postItem);
        /// <summary>
        /// Returns a PodCastChannelInfo rather than a bool, so the caller receives a channel object
        /// for the given URL.
        /// </summary>
        PodCastChannelInfo CheckChannelExist(string channelURL);
        void AsyncFeedRss(PodCastFeedTask feedTask);
        MusicInfo GetMusicInfo(string filePath);
        VideoInfo GetVideoInfo(string filePath);
        void UpdateUnreadPostCount(string channelURL);
    }
}
