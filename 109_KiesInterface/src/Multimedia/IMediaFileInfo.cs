/*
 * Declares one service for media tags: getters fill a caller's MusicInfo, PhotoInfo or VideoInfo
 * by ref and return success, EXIF data comes back as one string or through two ref strings, and
 * setters write music tags, album art by ID3 picture type and lyrics back to files.
 */
using Kies.Interface.Device;

namespace Kies.Interface.Multimedia
{
	public interface IMediaFileInfo
	{
		#region Music

		bool GetMusicInfo(ref MusicInfo info);

		#endregion

		#region Photo

		bool GetPhotoInfo(ref PhotoInfo info);
		string GetExifData(string filePath);
		bool GetExifData(string filePath, ref string exifStr, ref string locationStr);

		#endregion

		#region Video

		bool GetVideoInfo(ref VideoInfo info);
		bool GetVideoInfo(ref VideoInfo info, bool retriveThumbnail);

		#endregion

		void FreeENJModule();
		byte[] GetMusicAlbumArt(string filePath);
		bool UpdateAlbumArt(string filePath, byte[] imgBuffer, ID3_PictureType pictureType);
		bool SetMusicInfo(MusicInfo musicInfo);
		bool SetMusicInfo(MusicInfo musicInfo, bool updateAlbumArt, bool updateLyrics);
		bool IsDeviceSupportedVideoFile(IDeviceConnectionInfo connectionInfo, string filePath);
	}
}
