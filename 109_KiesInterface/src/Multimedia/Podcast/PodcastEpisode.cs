/*
 * Holds one podcast episode's feed fields, download status, rating and PodcastMedia as settable
 * properties. The constructor gives every episode a fresh PodcastMedia, and all other fields start
 * at null, zero or default(DateTime). Each setter stores the value only when it differs from the
 * current one and does nothing else. The episode keeps no reference to a PodcastChannel, only the
 * channel's URL and title as strings.
 */
using System;

namespace Kies.Interface.Multimedia.Podcast
{
    public class PodcastEpisode
    {
        /// <summary>
        /// A numeric identifier, 0 until assigned; nothing here checks it for uniqueness.
        /// </summary>
        private int nID;

        /// <summary>
        /// Plain strings with no link back to any PodcastChannel instance, so editing a channel
        /// does not change them.
        /// </summary>
        private string channelURL;

        private string channelTitle;

        private string title;
        private string subTitle;
        private string description;
        private string author;
        private string summary;
        private string keywords;
        private string link;

        private string guid;

        /// <summary>
        /// Holds default(DateTime), equal to DateTime.MinValue, until assigned. The setter compares
        /// ticks, so a value that differs only in Kind is not stored.
        /// </summary>
        private DateTime publishDate;

        private PodcastPostItemStatus status;
        private int rating;
        private PodcastMedia media;
        private string category;
        private string postGuid;

        /// <summary>
        /// Makes Media non-null right after construction, so readers can reach its members without
        /// a null check unless a caller later assigns null.
        /// </summary>
        public PodcastEpisode()
        {
            this.Media = new PodcastMedia();
        }

        /// <summary>
        /// PostGuid and Guid are separate strings, and setting one does not change the other.
        /// </summary>
        public string PostGuid
        {
            get
            {
                return postGuid;
            }
            set
            {
                if (postGuid != value)
                {
                    postGuid = value;
                }
            }
        }

        /// <summary>
        /// Free text with no link to the channel's Category.
        /// </summary>
        public string Category
        {
            get
            {
                return category;
            }
            set
            {
                if (category != value)
                {
                    category = value;
                }
            }
        }

        public int NID
        {
            get
            {
                return nID;
            }
            set
            {
                if (nID != value)
                {
                    nID = value;
                }
            }
        }

        public PodcastMedia Media
        {
            get
            {
                return media;
            }

            // The != test uses whatever equality PodcastMedia defines, or reference equality if it
            // defines none. Null is accepted and replaces the instance the constructor created.
            set
            {
                if (media != value)
                {
                    media = value;
                }
            }
        }

        public string ChannelURL
        {
            get
            {
                return channelURL;
            }
            set
            {
                if (channelURL != value)
                {
                    channelURL = value;
                }
            }
        }

        public string ChannelTitle
        {
            get
            {
                return channelTitle;
            }
            set
            {
                if (channelTitle != value)
                {
                    channelTitle = value;
                }
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                if (title != value)
                {
                    title = value;
                }
            }
        }

        public string SubTitle
        {
            get
            {
                return subTitle;
            }
            set
            {
                if (subTitle != value)
                {
                    subTitle = value;
                }
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (description != value)
                {
                    description = value;
                }
            }
        }

        public string Author
        {
            get
            {
                return author;
            }
            set
            {
                if (author != value)
                {
                    author = value;
                }
            }
        }

        public string Summary
        {
            get
            {
                return summary;
            }
            set
            {
                if (summary != value)
                {
                    summary = value;
                }
            }
        }

        /// <summary>
        /// Keywords are held as one string, with no splitting or trimming here.
        /// </summary>
        public string KeyWords
        {
            get
            {
                return keywords;
            }
            set
            {
                if (keywords != value)
                {
                    keywords = value;
                }
            }
        }

        public string Link
        {
            get
            {
                return link;
            }
            set
            {
                if (link != value)
                {
                    link = value;
                }
            }
        }

        public string Guid
        {
            get
            {
                return guid;
            }
            set
            {
                if (guid != value)
                {
                    guid = value;
                }
            }
        }

        public DateTime PublishDate
        {
            get
            {
                return publishDate;
            }
            set
            {
                if (publishDate != value)
                {
                    publishDate = value;
                }
            }
        }

        /// <summary>
        /// The status starts at its enum's zero value, and the setter accepts any value without
        /// checking a transition order.
        /// </summary>
        public PodcastPostItemStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                if (status != value)
                {
                    status = value;
                }
            }
        }

        /// <summary>
        /// Any int is accepted; no range is enforced here.
        /// </summary>
        public int Rating
        {
            get
            {
                return rating;
            }
            set
            {
                if (rating != value)
                {
                    rating = value;
                }
            }
        }
    }
}
