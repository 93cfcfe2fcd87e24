/*
 * Extends IMediaDB with podcast storage in four tables: channels, posts (episodes), media and
 * groups. Each table has its own UpdateXTable call. Add and update methods take the Podcast model
 * objects, removal takes relation values, and posts are looked up by GUID.
 */
using System.Data;
using System.Collections.Generic;

namespace Kies.Interface.Database
{
    /// <summary>
    /// Two relation kinds, channel to episode (0) and episode to media (1).
    /// </summary>
    public enum PodcastRELATIONTYPE
    {
        Channel_Episode = 0x00,
        Episode_Media = 0x01
    }

    public interface IPodcastDB : IMediaDB
    {
        /// <summary>
        /// Bulk overload beside the inherited single-path AddItem.
        /// </summary>
        bool AddItem(List<string> fileList);

        bool AddChannel(Multimedia.Podcast.PodcastChannel channelInfo);
        bool AddPost(Multimedia.Podcast.PodcastEpisode postItem);
        bool AddMediaInfo(Multimedia.Podcast.PodcastMedia mediaInfo);
        bool RemoveChannel(string channelRelationValue);
        bool RemoveEpisode(string episodeRelationValue);
        bool RemoveEpisodes(List<string> episodeRelationValues);
        bool UpdateChannelData(Multimedia.Podcast.PodcastChannel channelInfo);
        bool UpdateEpisodeData(Multimedia.Podcast.PodcastEpisode episodeInfo);
        bool UpdateMediaData(Multimedia.Podcast.PodcastMedia mediaInfo);
        bool IsExistPost(string checkGuid);
        DataRow GetPostRow(string checkGuid);
        DataRow GetChannelRow(string channelURL);

        // update table
        DataTable ChannelsTable { get; }
        DataTable GroupsTable { get; }
        DataTable MediasTable { get; }
        DataTable PostsTable { get; }
        bool UpdateChannelsTable();
        bool UpdateGroupsTable();
        bool UpdateMediasTable();
        bool UpdatePostsTable();

        bool MediaInitialize(DataRow mediaInfo);
    }
}
