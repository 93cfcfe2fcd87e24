/*
 * Holds the names and key columns of the relations that link podcast tables, looked up by relation
 * type from one shared static map.
 */
using System.Collections.Generic;

namespace Kies.Interface.Database
{
    public class PodcastTableRelation
    {
        public string RelationName;
        public string ParentColummn;
        public string ChildColummn;
        /// <summary>
        /// Only two relation types have entries, so indexing with any other key throws
        /// KeyNotFoundException; in both entries the parent and child columns share a name, joining
        /// rows on equal values.
        /// </summary>
        public static Dictionary<PodcastRELATIONTYPE, PodcastTableRelation> RelationColumnName = new Dictionary<PodcastRELATIONTYPE, PodcastTableRelation>()
        {
            { PodcastRELATIONTYPE.Channel_Episode, 
                new PodcastTableRelation(){RelationName = "EpisodeInChannel",
                ParentColummn = "ChannelURL",
                ChildColummn = "ChannelURL"}
            },

            { PodcastRELATIONTYPE.Episode_Media,
                new PodcastTableRelation(){RelationName = "MediaInEpisode",
                ParentColummn = "PostGuid",
                ChildColummn = "PostGuid"}
            },

        };
    }
}
