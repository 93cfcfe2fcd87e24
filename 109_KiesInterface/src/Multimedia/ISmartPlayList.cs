/*
 * Codes for smart playlists: the unit a limit counts in, the order items are picked in, and the
 * field a rule tests. None is -1 in each enum.
 */
using System;
namespace Kies.Interface.Multimedia
{
	public enum LimitProperty
	{
		None = -1,
		NumOfItems = 0,
		Hour = 1,
		Minute = 2,
		MegaBytes = 3,
		GigaBytes = 4
	}

	public enum LimitType
	{
		None = -1,
		Random = 0,
		OrderByArtist = 1,
		OrderByAlbum = 2,
		OrderBySong = 3,
		OrderByPlayCounts = 4
	}

	public enum SmartPlayCondition
	{
		None = -1,
		/// <summary>
		/// DiscNo and every later member count on from SkipCount = 0, so inserting a member shifts
		/// all values after it.
		/// </summary>
		SkipCount = 0,
		DiscNo,
		Year,
		BPM,
		Bitrate,
		UserRating,
		SampleRate,
		ModifideDate,
		AlbumRating,
		PlayCount,
		Duration,
		LastSkipped,
		LastPlayed,
		DateAdded,
		Size,
		TrackNo,
		FilePath,
		Mood,
		Artist,
		Album,
		AlbumArtist,
		Composer,
		Genre,
		MediaType,
		Comment,
		Title,
		Theme,
		ItemCount,
		Hour,
		Minute,
		MB,
		GB,
		IsChecked
	}
}
