/*
 * Holds one podcast channel's feed details, subscription settings and episode list as plain
 * properties. Every property except ChannelItemCollection and ThumbnailImage stores its value only
 * when it differs from the current one; nothing else happens on a change, so the result matches a
 * plain assignment. No constructor is declared, so strings and the episode collection start null,
 * numbers at zero, flags false and LastBuildDate at default(DateTime).
 */
using System;
using System.Collections.ObjectModel;

namespace Kies.Interface.Multimedia.Podcast
{
    public class PodcastChannel
    {
		/// <summary>
		/// A numeric identifier with no range check. NID and GroupNID start at 0, and nothing here
		/// assigns them or ties GroupNID to another object.
		/// </summary>
		private int nID;
		private int sortOrder;

		private string channelURL;

		private string title;
		private string subTitle;
		private string description;
		private string author;
		private string summary;
		private string link;

		private string guid;

		DateTime lastBuildDate;

		private string webMaster;
		private string imageUrl;

		/// <summary>
		/// A ChannelStatus value, compared by value in its setter; it starts at the enum's zero
		/// value.
		/// </summary>
		private ChannelStatus channelState;

		/// <summary>
		/// Nothing here connects this flag to UseDefaultSetting or to the two post counts below.
		/// </summary>
		private bool subscriptChannel;
		private bool useDefaultSetting;

		/// <summary>
		/// Plain counts with no check against negatives or against each other, so
		/// AutoDownloadPostCount may exceed MaintainedPostCount.
		/// </summary>
		private int maintainedPostCount;
		private int autoDownloadPostCount;

		private int groupNID;

		private string category;	// 카테고리.
		private string localImagePath;
		private string language;

        private byte[] thumbnail;

		/// <summary>
		/// Null until a caller assigns a collection. The property hands out and accepts the
		/// collection reference itself, so changes made through it are shared with every holder.
		/// </summary>
		private ObservableCollection<PodcastEpisode> channelItemCollection;

		public ObservableCollection<PodcastEpisode> ChannelItemCollection
		{
			get { return channelItemCollection; }
			set { channelItemCollection = value; }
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

		public int SortOrder
		{
			get
			{
				return sortOrder;
			}
			set
			{
				if (sortOrder != value)
				{
					sortOrder = value;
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
				// String != compares contents, so assigning an equal string held in another
				// instance keeps the old reference. Null and empty count as different.
				if (channelURL != value)
				{
					channelURL = value;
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

		public DateTime LastBuildDate
		{
			get
			{
				return lastBuildDate;
			}
			set
			{
				// DateTime != compares only the tick count, so two values that differ only in Kind
				// count as equal and the old one is kept.
				if (lastBuildDate != value)
				{
					lastBuildDate = value;
				}
			}
		}

		public string WebMaster
		{
			get
			{
				return webMaster;
			}
			set
			{
				if (webMaster != value)
				{
					webMaster = value;
				}
			}
		}

		public string ImageUrl
		{
			get
			{
				return imageUrl;
			}
			set
			{
				if (imageUrl != value)
				{
					imageUrl = value;
				}
			}
		}

		public ChannelStatus ChannelState
		{
			get
			{
				return channelState;
			}
			set
			{
				if (channelState != value)
				{
					channelState = value;
				}
			}
		}

		public bool SubscriptChannel
		{
			get
			{
				return subscriptChannel;
			}
			set
			{
				if (subscriptChannel != value)
				{
					subscriptChannel = value;
				}
			}
		}

		public bool UseDefaultSetting
		{
			get
			{
				return useDefaultSetting;
			}
			set
			{
				if (useDefaultSetting != value)
				{
					useDefaultSetting = value;
				}
			}
		}

		public int MaintainedPostCount
		{
			get
			{
				return maintainedPostCount;
			}
			set
			{
				if (maintainedPostCount != value)
				{
					maintainedPostCount = value;
				}
			}
		}

		public int AutoDownloadPostCount
		{
			get
			{
				return autoDownloadPostCount;
			}
			set
			{
				if (autoDownloadPostCount != value)
				{
					autoDownloadPostCount = value;
				}
			}
		}

		public int GroupNID
		{
			get
			{
				return groupNID;
			}
			set
			{
				if (groupNID != value)
				{
					groupNID = value;
				}
			}
		}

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

		public string LocalImagePath
		{
			get
			{
				return localImagePath;
			}
			set
			{
				if (localImagePath != value)
				{
					localImagePath = value;
				}
			}
		}

		public string Language
		{
			get
			{
				return language;
			}
			set
			{
				if (language != value)
				{
					language = value;
				}
			}
		}

		public byte[] ThumbnailImage
		{
			get { return thumbnail; }
			// Stores the array reference without copying or comparing, so later edits to the
			// caller's array show through here.
			set
			{
				thumbnail = value;
			}
		}
	}
}
