/*
 * Declares the metadata layer: per-media getters return a success bool and pass the result through
 * an out parameter, with overloads adding a thumbnail flag, a podcast flag or a separate metadata
 * path. SetMetadata overloads write audio, video or e-book data back to a path. Managers for
 * artwork, genre and mood hang off it, lyrics interfaces sit beside it, and the enums give
 * tag-format flags, equalizer presets and genre codes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Kies.Interface.Multimedia.Metadata
{
	/// <summary>
	/// Values are single bits, so formats combine with |: ID3v1 | ID3v2_3 is 3, and Unknown (0)
	/// means none. Without a Flags attribute, ToString on 3 prints the number.
	/// </summary>
	public enum SupportedTagType
	{
		Unknown = 0x00,			// TAGGTAG_NONE
		ID3v1 = 0x01,			// TAGGTAG_ID3V1
		ID3v2_3 = 0x02,			// TAGGTAG_ID3V2_3
		ID3v2_4 = 0x04,			// TAGGTAG_ID3V2_4
		FLAC = 0x08,			// TAGGTAG_VORBIS
	}

	public interface IMetadataManager
	{
		//
		// Image
		//
		bool GetImageMetadata(string path, out ImageMetadata metadata);

		bool GetImageMetadata(string path, out ImageMetadata metadata, bool isGetThumbnail);

		bool GetDetailImageMetadata(string path, out ImageMetadata imageMetadata);

		//
		// Video
		//
		bool GetVideoMetadata(string path, out VideoMetadata metadata);

		bool GetVideoMetadata(string path, out VideoMetadata metadata, bool Thumbnail);

		byte[] GetVideoThumbnail(string path);

		//
		// Audio
		//
		bool GetAudioMetadata(string path, out AudioMetadata metadata);

		bool GetAudioMetadata(bool isPodcast, string path, out AudioMetadata metadata);

		IArtworkManager AlbumManager { get; }

		IGenreManager GenreManager { get; }

		IAMGWrapHelper AMGWrapHelper { get; }

		IAMGHelper AMGHelper { get; }

		IMoodManager MoodManager { get; }

		string GetPlayLengthString(long playLength);

		string GetFileSizeString(long fileSize);

		List<string> EqualizerList { get; }

		//
		// EBook
		//
		bool GetEBookMetadata(string path, out EBookMetadata metadata);

		bool GetEBookMetadata(string path, string metaPath, out EBookMetadata metadata);

		bool SetMetadata(string path, EBookMetadata data);

		//
		// Update Metadata
		//
		bool SetMetadata(string path, AudioMetadata data);

		bool SetMetadata(string path, AudioMetadata data, bool isUpdateLyrics, bool isUpdateAlbumArt);

		bool SetMetadata(string path, VideoMetadata data);



		bool IsBassInitAvailable();
	}


	/// <summary>
	/// Presets count from MODE_NORMAL = 0 to MODE_CHURCH = 11 in declared order.
	/// </summary>
	public enum EqualizerPreset
	{
		MODE_NORMAL,
		MODE_STUDIO,
		MODE_ROCK,
		MODE_CLASSICAL,
		MODE_JAZZ,
		MODE_BALLAD,
		MODE_CLUB,
		MODE_RNB,
		MODE_DANCE,
		MODE_CAFE,
		MODE_CONCERT,
		MODE_CHURCH
	}

	/// <summary>
	/// Codes are explicit: None is 0 while Unknown has its own code, 25, so an unset genre and an
	/// unknown one stay distinct.
	/// </summary>
	public enum SGenreEnum
	{
		None = 0,
		Alternative_Indie = 1,
		Blues = 2,
		Children = 3,
		Classical = 4,
		Comedy_Spoken = 5,
		Country = 6,
		Dance = 7,
		Easy_Listening = 8,
		Electronica = 9,
		Folk = 10,
		Religious = 11,
		House = 12,
		Holiday = 13,
		Jazz = 14,
		Latin = 15,
		Others = 16,
		Soundtrack = 17,
		New_Age = 18,
		Pop = 19,
		RnB_Soul = 20,
		Rap_Hip_Hop = 21,
		Reggae = 22,
		Rock = 23,
		Trance = 24,
		Unknown = 25,
		Vocal = 26,
		World = 27,
		Language_Study = 28,
		AudioBook = 29,
		Podcast = 30,
		Ringtone = 31
	}

	/// <summary>
	/// Each operation works on the picture selected by the ID3_PictureType, with byte-array and
	/// BitmapImage overloads for both reading and writing.
	/// </summary>
	public interface IArtworkManager
	{
		bool RemoveArtwork(string path, ID3_PictureType pictureType);
		bool ResizeArtwork(string path, System.Drawing.Size newSize, ID3_PictureType pictureType);
		bool SetArtwork(string path, byte[] imageBuffer, ID3_PictureType pictureType);
		bool SetArtwork(string path, BitmapImage image, ID3_PictureType pictureType);
		bool GetArtwork(string path, out byte[] imgBuffer, ID3_PictureType pictureType);
		bool GetArtwork(string path, out BitmapImage image, ID3_PictureType pictureType);
	}

	/// <summary>
	/// Every conversion takes and returns strings, except one overload that reads from an AMG album
	/// object.
	/// </summary>
	public interface IGenreManager
	{
		List<string> GenreList { get; }

		string ConvertID3GenreToQuavilorGenre(string id3Genre);

		string ConvertEmptyGenreToUnknownGenre(string id3Genre);

		bool IsMoodAnalysisAvaiableGenre(string genreName);

		string ConvertAMGToQuavilorGenre(string amgGenre, string amgStyle);
		string ConvertAMGToQuavilorGenre(AMG.Lasso.Album album);
	}

	public interface ILyricsHelper
	{
		ILyricsSearch LyricsSearch { get; }
		ILyrics Lyrics { get; }

		bool IsLyricsServiceAvailable { get; }
	}

	/// <summary>
	/// View returns a native pointer and reports an error code through errCode, and Release takes
	/// an IntPtr, pairing with it.
	/// </summary>
	public interface ILyricsSearch
	{
		//
		// Summary:
		//     Submit search result
		int Marking(string artist, string title, string id, string filePath, string nDuration, string nBitrate);

		//
		// Summary:
		//     Search lyrics
		string Search(string artist, string title, string filePath);

		//
		// Summary:
		//     View lyrics
		IntPtr View(string artist, string title, string id, ref int errCode);

		//
		// Summary:
		//     Release lyrics resource
		void Release(IntPtr ptrs);
	}

	public interface ILyrics
	{
		bool HasLyrics(string filePath);
		bool DeleteLyrics(string filePath);
		bool InsertLyrics(string filePath, string title, string artist, string nDuration, string nBitrate);
		bool GetFullLyrics(string filePath, ref string lyricBuffer);
		bool GetFullLyricsFromURL(string url, ref string lyricBuffer);
	}

	/// <summary>
	/// Mood scores go in and out as int arrays, and these signatures fix no length for them.
	/// </summary>
	public interface IMoodManager
	{
		int[] GetMoodScores(string filePath);

		short MusicSquareLibVer { get; }

		bool SetMoodScoreToFile(string filePath, int[] moodScores);
	}
}
