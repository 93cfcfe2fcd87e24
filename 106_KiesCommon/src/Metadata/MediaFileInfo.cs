/*
 * Collects size, duration and codec facts about media files and formats values for display. Photo
 * dimensions come from a WPF decoder with a System.Drawing fallback, video details come from
 * VideoFileInfo, and EXIF data comes from PhotoFileInfo. IsDeviceSupportedVideoFile ties these
 * together: it reads a file's video info, then checks its resolution and codecs against the
 * formats a connected device reports, using CheckVideoCodec and CheckAudioCodec for the matching.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Media.Imaging;
using Kies.Common.Util;
using Kies.Interface.Multimedia;
using Kies.Interface.Device;

namespace Kies.Common.Metadata
{
	public class MediaFileInfo: IMediaFileInfo
	{
		public bool GetMusicInfo(ref MusicInfo info)
		{
		    return true;
		}

		
		/// <summary>
		/// Fallback that loads the whole image through System.Drawing to read its size. The bitmap
		/// is disposed right away, and any load error is logged and reported as false.
		/// </summary>
		private bool GetImageSizeInfo(ref PhotoInfo info)
		{
			if (string.IsNullOrEmpty(info.FilePath) || !System.IO.File.Exists(info.FilePath))
			{
				return false;
			}

			try
			{
				using (Bitmap bmp = new Bitmap(info.FilePath))
				{
					info.Height = bmp.Height;
					info.Width = bmp.Width;
				}
				return true;
			}
			catch(Exception ex)
			{
				OBRARENLogger.Log("GetImageSizeInfo Error" + ex.Message);
			}

			return false;
		}
         
		public bool GetPhotoMinimalInfo(ref PhotoInfo info)
		{
			if (string.IsNullOrEmpty(info.FilePath) || !System.IO.File.Exists(info.FilePath))
			{
				return false;
			}

			try
			{
                // WBMP files bypass the WPF decoder and take the full PhotoFileInfo path instead.
                if (Path.GetExtension(info.FilePath).ToLower() == ".wbmp")
                    return GetPhotoInfo(ref info);

                // Only the first frame's pixel size is used. A decoder with no frames falls
                // through to false, while a decoder exception retries with System.Drawing.
                BitmapDecoder bd = BitmapDecoder.Create(new Uri(info.FilePath), BitmapCreateOptions.None, BitmapCacheOption.Default);
				if (bd.Frames.Count > 0)
				{
					info.Height = bd.Frames[0].PixelHeight;
					info.Width = bd.Frames[0].PixelWidth;
					return true;
				}
			}
			catch (Exception)
			{
				return GetImageSizeInfo(ref info);
			}

			return false;
		}

		public bool GetPhotoInfo(ref PhotoInfo info)
		{
			if (string.IsNullOrEmpty(info.FilePath))
			{
				return false;
			}

			return PhotoFileInfo.GetFileInfo(ref info);
		}

		public bool GetVideoInfo(ref VideoInfo info)
		{
			return GetVideoInfo(ref info, false);
		}

		public bool GetVideoInfo(ref VideoInfo info, bool retriveThumbnail)
		{
			if (string.IsNullOrEmpty(info.FilePath))
			{
				return false;
			}

            VideoFileInfo vInfo = new VideoFileInfo();
			// A failed read still returns true when the file is read-only and its license has
			// expired.
			if (!vInfo.GetFileInfo(ref info, retriveThumbnail, false))
			{
				if (info.IsReadOnly && info.IsLicenseExpired)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		public string GetPlayTimeToString(ulong playTime)
		{
			string sTime;

			// Hours appear only from 3600 seconds up. For example, 3725 gives "1:02:05" with an
			// unpadded hour, while 125 gives "02:05".
			if (playTime >= 3600)
			{
				sTime = string.Format(@"{0}:{1:00}:{2:00}", 
					playTime / 3600,
					(playTime - playTime / 3600 * 3600) / 60,
					playTime % 60);
			}
			else
			{
				sTime = string.Format(@"{0:00}:{1:00}", 
					playTime / 60,
					playTime % 60);
			}

			return sTime;
		}

		public string GetFileSizeToString(ulong nFileSize, string unit)
		{
			string sSizeCommaStyle = null;
			// Any unit other than exactly "MB", compared case-sensitively, divides by 1024.
			ulong nUnit = 1024;
			if (unit.CompareTo("MB") == 0)
			{
				nUnit = 1048576;
			}

			ulong addValue = 0;
			if (nFileSize > 0)
			{
				if ((nFileSize % nUnit == 0))
				{
					double quotient = nFileSize / nUnit;
					int intQuotient = (int)(nFileSize / nUnit);
					if ((quotient).Equals(intQuotient))
					{
						addValue = 0;
					}
					else
					{
						addValue = 1;
					}
				}
				else
				{
					addValue = 0;
				}
			}

			// Integer division truncates, so 1,500,000 bytes in KB gives 1464, and zero gives "0".
			string sFileSize = string.Format("{0}", (nFileSize / nUnit) + addValue);
			// Builds the result right to left, one digit at a time, adding a comma after every
			// third digit unless that digit is the leftmost. For example, 1234567 becomes
			// "1,234,567".
			for (int i = 0; i < sFileSize.Length; i++)
			{
				sSizeCommaStyle = sFileSize.Substring((sFileSize.Length - i) - 1, 1) + sSizeCommaStyle;
				if ((((i + 1) % 3) == 0) && (i < (sFileSize.Length - 1)))
				{
					sSizeCommaStyle = "," + sSizeCommaStyle;
				}
			}
			return sSizeCommaStyle;
		}

		public string FileSizeParser(float mbSize)
		{
			// The argument is treated as bytes. The tests are strict, so exactly 1048576 prints
			// "1024 KB" and 1572864 prints "1.5 MB".
			if (mbSize / (1048576) > 1.0)
			{
				return String.Format("{0:0.##} MB", mbSize / (1048576));
			}
		    if (mbSize / 1024 > 1.0)
		    {
		        return String.Format("{0:0.##} KB", mbSize / 1024);
		    }
		    return String.Format("{0:0.##} B", mbSize);
		}

		public bool SetMusicInfo(MusicInfo musicInfo)
		{
			// Convenience overload that updates neither album art nor lyrics.
			return SetMusicInfo(musicInfo, false, false);
		}

		public bool SetMusicInfo(MusicInfo musicInfo, bool updateAlbumArt, bool updateLyrics)
		{
			if (musicInfo.FilePath.Length == 0)
			{
				return false;
			}

            EMediaType emediaType = EMediaType.MT_UNKNOWN;

            bool bSucceeded = false;

			switch (emediaType)
			{
				case EMediaType.MT_AUDIO_WMA:
					WMAFileInfo wmaFileInfo = new WMAFileInfo();
					bSucceeded = wmaFileInfo.SetFileInfo(musicInfo, updateLyrics, updateAlbumArt);
					break;
				default:
					break;
			}
			return bSucceeded;
		}

		public string GetExifData(string filePath)
		{
			// Only a .jpg extension, compared case-insensitively, is accepted, so .jpeg files
			// return null.
			if (!Path.GetExtension(filePath).ToLower().Equals(".jpg"))
			{
				return null;
			}
			PhotoFileInfo photoFileInfo = new PhotoFileInfo();
			return photoFileInfo.GetExifData(filePath);			
		}

		public bool GetExifData(string filePath, ref string exifStr, ref string locationStr)
		{
			if (!Path.GetExtension(filePath).ToLower().Equals(".jpg"))
			{
				return false;
			}
			PhotoFileInfo photoFileInfo = new PhotoFileInfo();
			// The ref strings are assigned only on success and keep their incoming values when
			// extraction fails.
			bool ret = photoFileInfo.GetExifDataEx(filePath);
			if (ret)
			{
				exifStr = photoFileInfo.ExifString;
				locationStr = photoFileInfo.LocationString;
				return true;
			}
			return false;
		}

		public byte[] GetMusicAlbumArt(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				return null;
			}

			MusicInfo info = new MusicInfo(filePath);
			if (GetMusicInfo(ref info))
			{
				return info.AlbumArtBuffer;
			}
			
			return null;
		}

		public bool UpdateAlbumArt(string filePath, byte[] imgBuffer, ID3_PictureType pictureType)
		{
			EMediaType emediaType = EMediaType.MT_PHOTO;

			if (emediaType != EMediaType.MT_AUDIO_MP3 && emediaType != EMediaType.MT_AUDIO_WMA)
			{
				return false;
			}

		    switch (emediaType)
			{
				case EMediaType.MT_AUDIO_WMA:
					WMAFileInfo wmaFileInfo = new WMAFileInfo();
					wmaFileInfo.UpdateAlbumArt(filePath, imgBuffer, pictureType);
					break;
				case EMediaType.MT_AUDIO_MP3:
					break;
			}
			return true;
		}

		public bool CheckVideoCodec(string profileCodec, VideoInfo videoInfo)
		{
			// An empty profile codec means no restriction, so any file passes. A file without a
			// codec fails any non-empty profile.
			if (string.IsNullOrEmpty(profileCodec)) return true;
			if (videoInfo.VideoCodec == null) return false;

			string fileCodec = videoInfo.VideoCodec.TrimEnd(' ');
			if (string.IsNullOrEmpty(fileCodec)) return false;

			bool checkResult = false;
			// Profile names are upper-cased so they match case-insensitively, and file FourCCs are
			// lower-cased before each comparison.
			profileCodec = profileCodec.ToUpperInvariant();
			switch (profileCodec)
			{
				case "H.263 BP":
				case "H.263":
				case "H.263 P3":
				case "H.263 P0":
					if (fileCodec.ToLower() == "s263" || fileCodec.ToLower() == "h263")
					{
						checkResult = true;
					}
					break;
				case "MP4":
				case "MPEG.4":
				case "MPEG-4 SP":
				case "MPEG4 SP":
				case "MPEG4 ASP":
					if (fileCodec.ToLower() == "mp4v")
					{
						checkResult = true;
					}
					break;
				// Plain H.264 accepts only the h264 FourCC. The BP, MP and HP variants also accept
				// avc1 but require H264Profile 1, 2 or 4 respectively.
				case "H.264":
					if (fileCodec.ToLower() == "h264")
					{
						checkResult = true;
					}
					break;
				case "H.264 BP":
					if ((fileCodec.ToLower() == "avc1" || fileCodec.ToLower() == "h264")
						&& videoInfo.H264Profile == 1)
						{
							checkResult = true;
						}
					break;
				case "H.264 MP":
					if ((fileCodec.ToLower() == "avc1" || fileCodec.ToLower() == "h264")
						&& videoInfo.H264Profile == 2)
						{
							checkResult = true;
						}
					break;
				case "H.264 HP":
					if ((fileCodec.ToLower() == "avc1" || fileCodec.ToLower() == "h264")
						&& videoInfo.H264Profile == 4)
						{
							checkResult = true;
						}
					break;

				case "XVID":
					if (fileCodec.ToLowerInvariant() == "xvid")
					{
						checkResult = true;
					}
					break;
				case "DIVX 3.11":
					if (fileCodec.ToLowerInvariant() == "div3")
					{
						checkResult = true;
					}
					break;
				case "DIVX":
					if (fileCodec.ToLowerInvariant() == "divx" || fileCodec.ToLowerInvariant() == "div3" || fileCodec.ToLowerInvariant() == "dx50")
					{
						checkResult = true;
					}
					break;

				case "WMV9 SP":
				case "WMV9":
				case "WMV9 MAIN":
				case "WMV9 AP":
					if (fileCodec.ToLower() == "wmv3")
					{
						checkResult = true;
					}
					break;

				// The VC-1 variants share the wmv3 FourCC and are told apart by VC1Profile, with
				// HP and AP both requiring 4.
				case "VC-1 SP":
					if (fileCodec.ToLower() == "wmv3" &&
						videoInfo.VC1Profile == 1)
						{
							checkResult = true;
						}
					break;

				case "VC-1 MP":
					if (fileCodec.ToLower() == "wmv3" &&
						videoInfo.VC1Profile == 2)
						{
							checkResult = true;
						}
					break;

				case "VC-1 HP":
				case "VC-1 AP":
					if (fileCodec.ToLower() == "wmv3" && 
						videoInfo.VC1Profile == 4)
						{
							checkResult = true;
						}
					break;

				case "MP43":
					if (fileCodec.ToLower() == "mp43")
					{
						checkResult = true;
					}
					break;
				case "WMV7":
				case "WMV8":
					if (fileCodec.ToLower() == "wmv1" ||
						fileCodec.ToLower() == "wmv2")
						{
							checkResult = true;
						}		
					break;
				case "RV30":
					if (fileCodec.ToLower() == "rv30")
					{
						checkResult = true;
					}
					break;
				case "RV40":
					if (fileCodec.ToLower() == "rv40")
					{
						checkResult = true;
					}
					break;
                case "H263 SORENSON":
                case "H.263 SORENSON":
                    if (fileCodec.ToLower() == "flv")
                    {
                        checkResult = true;
                    }					
					break;
				// An unknown profile name leaves the result false.
				default:
					break;
			}
			return checkResult;
		}

		public bool CheckAudioCodec(string profileCodec, string audioCodec)
		{
			if (string.IsNullOrEmpty(profileCodec)) return true;
			if (string.IsNullOrEmpty(audioCodec)) return false;

			char[] delimiterChars = { ' ' };
			// Only trailing spaces are trimmed. The comparisons below are exact and case-sensitive
			// against descriptive codec names.
			audioCodec = audioCodec.TrimEnd(delimiterChars);

			// This description passes any non-empty profile before the switch is reached.
			if (audioCodec == "Microsoft Unknown Wave Format")
			{
				return true;
			}

			bool checkResult = false;
			profileCodec = profileCodec.ToUpperInvariant();
			switch (profileCodec)
			{
				case "AAC":
				case "AAC-LC":
				case "AAC LC":
				case "AAC+":
				case "EAAC+":
					if (audioCodec == "MPEG4-AAC Audio")
					{
						checkResult = true;
					}
					break;
				case "AMR-NB":
				case "AMR-WB":
				case "AMR":
					if (audioCodec == "AMR Audio")
						{
							checkResult = true;
						}
					break;
				case "WMA":
				case "WMA9 STANDARD":
				case "WMA9 STD":
				case "WMA10 STD":
				case "WMA10 PRO":
				case "WMA10 PRO+":
					if (audioCodec == "Windows Media Audio V1 / DivX audio (WMA)" ||
						audioCodec == "Windows Media Audio V2 V7 V8 V9 / DivX audio (WMA) / Alex AC3 Audio" ||
						audioCodec == "Windows Media Audio/Video")
						{
							checkResult = true;
						}
					break;
				case "MP3":
					if (audioCodec == "MPEG-1 Layer 3 (MP3)" ||
						audioCodec == "MPEG Audio Layer3")
						{
							checkResult = true;
						}
					break;
				case "AC3":
					if (audioCodec == "Dolby AC3 / FAST Multimedia AG DVM" ||
						audioCodec == "AC-3 Audio")
						{
							checkResult = true;
						}
					break;
				case "COOK":
					if (audioCodec == "COOK Audio")
					{
						checkResult = true;
					}
					break;
				default:
					break;
			}
			return checkResult;
		}

		public bool IsDeviceSupportedVideoFile(IDeviceConnectionInfo connectionInfo, string filePath)
		{
			if (connectionInfo == null || string.IsNullOrEmpty(filePath))
			{
				return false;
			}
			
			bool retVal = false;

			VideoInfo vInfo = new VideoInfo(filePath);
			GetVideoInfo(ref vInfo);
			SupportVideoInfo svInfo = connectionInfo.Parent.VideoInfo;
	
			foreach (VideoFormatInfo format in svInfo.FormatInfos)
			{
				// A format matches when its lower-cased type is a substring of the file's
				// extension. For example, type "mp4" matches ".mp4".
				if (Path.GetExtension(filePath).ToLowerInvariant().Contains(format.formatType.ToLowerInvariant()))
				{
					int maxWidth = format.maxWidth;
					int maxHeight = format.maxHeight;

					// A non-positive limit falls back to 320 by 240.
					if(maxWidth <= 0)
					{
						maxWidth = 320;	
					}
					
					if(maxHeight <= 0)
					{
						maxHeight = 240;
					}
				
					if (vInfo.Width <= maxWidth &&
						vInfo.Height <= maxHeight)
					{
						// Once the resolution fits, a format that lists no video codecs or no
						// audio codecs accepts the file outright.
						if (format.videoCodecInfos.Count == 0 || format.audioCodecInfos.Count == 0) return true;

						VideoCodecInfo tempInfo = new VideoCodecInfo();
						// For each matching video codec, every audio codec is tried. tempInfo ends
						// as the last video codec that matched, whether or not an audio codec
						// paired with it.
						foreach (VideoCodecInfo vCodecInfo in format.videoCodecInfos)
						{
							if (CheckVideoCodec(vCodecInfo.videoCodec, vInfo))
							{
								tempInfo = vCodecInfo;
								foreach (AudioCodecInfo aCodecInfo in format.audioCodecInfos)
								{
									if (CheckAudioCodec(aCodecInfo.audioCodec, vInfo.AudioCodec))
									{
										retVal = true;
										break;
									}
								}
							}
						}

						// That codec's own positive width or height limits can still reject the
						// file after a codec pair matched.
						if ((tempInfo.width > 0 && vInfo.Width > tempInfo.width) || (tempInfo.height > 0 && vInfo.Height > tempInfo.height))
						{
							retVal = false;
						}

						// Success ends the format search. Otherwise the next format whose type
						// matches is tried.
						if (retVal) 
						{
							break;
						}
					}
				}
			}
			return retVal;

		}

		public void FreeENJModule()
		{
		}
	}
}
