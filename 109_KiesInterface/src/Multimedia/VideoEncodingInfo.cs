/*
 * Plain mutable holder of device identifiers and video and audio encoding settings, with no
 * defaults, validation or behavior. Every string starts null and every number starts at zero.
 */
using System;

namespace Kies.Interface.Multimedia
{
	public class VideoEncodingInfo
	{
		public Int16 VenderID
		{
			get;
			set;
		}
		public Int16 ProductID
		{
			get;
			set;
		}
		public String DeviceSerialNumber
		{
			get;
			set;
		}
		public Int32 DeviceType
		{
			get;
			set;
		}
		public UInt32 PlayTime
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
		public Int32 Frames
		{
			get;
			set;
		}
		public Int32 VideoBitrate
		{
			get;
			set;
		}
		public Int32 KeyInterval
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
		public Int32 AudioBitrate
		{
			get;
			set;
		}
		public Boolean IsCaption
		{
			get;
			set;
		}
		public Boolean IsRotate
		{
			get;
			set;
		}
		public String MediaFormat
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
		/// <summary>
		/// DateBegin, DateEnd and DateToday are plain strings; no date format is enforced here.
		/// </summary>
		public String DateBegin
		{
			get;
			set;
		}
		public String DateEnd
		{
			get;
			set;
		}
		public String DateToday
		{
			get;
			set;
		}
		/// <summary>
		/// Defaults to '\0' until set.
		/// </summary>
		public Char DriveChar
		{
			get;
			set;
		}
		public String LicensePath
		{
			get;
			set;
		}
		public String EncFlag
		{
			get;
			set;
		}
		public String ModelCode
		{
			get;
			set;
		}
	}
}
