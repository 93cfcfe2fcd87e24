/*
 * Extends MediaInfo with video details. The constructor sets Creator, Location and Description to
 * empty strings and derives Title from the base class's FileName. All other properties keep their
 * type defaults.
 */
using System;

namespace Kies.Interface.Multimedia
{
	public class VideoInfo : MediaInfo
	{
		/// <summary>
		/// Public field that stays null until assigned.
		/// </summary>
		public byte[] ThumbnailBuffer;

		public VideoInfo(String filePath)
			: base(filePath)
		{
			Creator = String.Empty;
			Location = String.Empty;
			Description = String.Empty;

			if (!String.IsNullOrEmpty(FileName))
			{
				// Title is FileName up to its last dot: "clip.final.mp4" gives "clip.final", and a
				// name without a dot is kept whole. A null or empty FileName leaves Title null.
				if (FileName.LastIndexOf('.') >= 0)
					Title = FileName.Substring(0, FileName.LastIndexOf('.'));
				else
					Title = FileName;
			}
		}

		public String Title
		{
			get;
			set;
		}
		public String VideoCodec
		{
			get;
			set;
		}
		public String AudioCodec
		{
			get;
			set;
		}
		public String Creator
		{
			get;
			set;
		}
		public String Location
		{
			get;
			set;
		}
		public String Description
		{
			get;
			set;
		}
		public String DateLastPlayed
		{
			get;
			set;
		}
		public Int32 Width
		{
			get;
			set;
		}
		public Int32 Height
		{
			get;
			set;
		}
		public Int32 Bitrate
		{
			get;
			set;
		}
		public Int64 PlayLength
		{
			get;
			set;
		}
		public Boolean IsReadOnly
		{
			get;
			set;
		}
		public Boolean IsLicenseExpired
		{
			get;
			set;
		}
		public Int32 FrameRate
		{
			get;
			set;
		}
		public Int32 AudioBitrates
		{
			get;
			set;
		}
		public Int32 AudioSamplingRate
		{
			get;
			set;
		}
		public Int32 AudioChannel
		{
			get;
			set;
		}
		public Int32 H264Profile
		{
			get;
			set;
		}
		public Int32 VC1Profile
		{
			get;
			set;
		}
		public UInt64 CreationTime
		{
			get;
			set;
		}
		public String ChannelURL
		{
			get;
			set;
		}
		public String EpisodeURL
		{
			get;
			set;
		}
        public String Album
        {
            get;
            set;
        }
	}
}
