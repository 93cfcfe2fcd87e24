/*
 * Declares, as in-memory data, the column layout of each table in a media library database: music,
 * video, photo, apps, playlists, tags, podcasts, group summaries, artwork and XML caches, and a
 * list of items to convert. Each table is an array of ColumnInfo entries. An entry holds a column
 * name, a type keyword string, and primary and unique flags; the class builds no SQL and opens no
 * connection. Field initializers fill the arrays when a DBSchema object is created. An
 * expression-bodied property then hands out that same array, so no method has to be called first.
 * In every table the first column is NID, typed integer and flagged primary.
 */
using System;
namespace CalleVex.Common.Data
{
	/// <summary>
	/// Holds one ColumnInfo array per table as instance fields and exposes each through a get-only
	/// property; nothing is computed, so reading a property is a plain field load. Because the
	/// arrays are instance fields rather than static ones, two DBSchema objects carry separate
	/// arrays with equal contents, and an edit made through one object's array is not visible
	/// through the other.
	/// </summary>
	public class DBSchema
	{
		#region ColumeInfo

		/// <summary>
		/// Mutable value type with public fields. Copying an element out of an array into a local
		/// copies the struct, so setting a field on that local leaves the table unchanged; only
		/// writing through the array index, for example MusicTableColumnInfo[0].Name = ..., changes
		/// the stored entry. A default ColumnInfo has null Name and Type and both flags false;
		/// every entry in this class sets all four fields explicitly.
		/// </summary>
		public struct ColumnInfo
		{
			/// <summary>
			/// Column name exactly as written in the tables below, including spellings such as
			/// AbumAMGId, ArtistBrith and Lehgth; nothing here normalizes case or spelling, so
			/// editing a Name makes it a different column to anything that compares names.
			/// </summary>
			public string Name;
			/// <summary>
			/// Type keyword kept as a free string rather than an enum; across the tables in this
			/// class only four spellings occur: integer, text, bool and blob. Date-like columns,
			/// the app prices and codec names are all declared as text.
			/// </summary>
			public string Type;
			/// <summary>
			/// Primary-key flag. In each table here it is set only on the first column, NID, so
			/// every table has a single integer key column.
			/// </summary>
			public bool IsPrimary;
			/// <summary>
			/// Unique flag, independent of IsPrimary. Most tables leave it false on NID and set it
			/// on one other column such as FilePath; the three group-info tables set it on NID
			/// together with IsPrimary. The playlist, tag and podcast media tables set it on no
			/// column besides their key, so duplicate values are allowed in every other column
			/// there.
			/// </summary>
			public bool IsUnique;
		}
		#endregion

		/// <summary>
		/// Music track columns. FilePath is the only unique column, so two rows cannot share a path
		/// while titles, albums and artists may repeat. The artwork columns AlbumArtistArtwork,
		/// TrackArtistArtwork and AlbumArt are blob, while DateAdded and DateLastPlayed are text.
		/// The array ends with three each of ReservedInt, ReservedBool and ReservedText. Array
		/// order is the only ordering ColumnInfo carries, so inserting an entry mid-array shifts
		/// the index of every later one.
		/// </summary>
		private readonly ColumnInfo[] _musicColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "FilePath", Type = "text", IsPrimary = false, IsUnique = true },
			new() { Name = "IsManaged", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "DateAdded", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "FileSize", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "FileStateValue", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "MediaType", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "MediaTypeName", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "MediaProperty", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "HasLyrics", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "IsReadOnly", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "Title", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Album", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Artist", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumArtistArtwork", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "TrackArtistArtwork", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumArtist", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Genre", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Composer", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "TrackNo", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "TotalTrack", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Year", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumArt", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "DiscNo", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumRating", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Bitrate", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "PlayLength", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "DateLastPlayed", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "PlayCount", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "SkipCount", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Rating", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "MoodType", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Theme", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Volume", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Equalizer", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "EqualizerName", Type = "text", IsPrimary = false, IsUnique = false },

			new() { Name = "Price", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "SongID", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumID", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ArtistID", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "LyricsURL", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "IsLicenseExpired", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "IsForAdult", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "IsPlayChecked", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "Channel", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Post", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Date", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt1", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt2", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt3", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool1", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool2", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool3", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText1", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText2", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText3", Type = "text", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Extra track, album and artist details. MusicNID is the unique column and is a plain
		/// integer; ColumnInfo has no field for a foreign key, so nothing here ties it to the music
		/// table's NID beyond its name. This table keeps two reserved slots of each kind, not three
		/// as the media tables do.
		/// </summary>
		private readonly ColumnInfo[] _musicRichInfoColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "MusicNID", Type = "integer", IsPrimary = false, IsUnique = true },
			new() { Name = "TrackAMGId", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumTitle", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumArtist", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumReleaseDate", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumLabel", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumRating", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumGenre", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumCredits", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumArtwork", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "AbumAMGId", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ArtistName", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ArtistMembers", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ArtistActiveYear", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ArtistBrith", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ArtistDeath", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ArtistGenre", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ArtistStyles", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ArtistArtwork", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "ArtistAMGId", Type = "text", IsPrimary = false, IsUnique = false },

			new() { Name = "ReservedInt1", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt2", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool1", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool2", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText1", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText2", Type = "text", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Three-column table: a unique AMG_ID text column and an XML_Info text body, so the schema
		/// allows at most one stored XML text per AMG_ID value.
		/// </summary>
		private readonly ColumnInfo[] _musicXmlRichInfoColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "AMG_ID", Type = "text", IsPrimary = false, IsUnique = true },
			new() { Name = "XML_Info", Type = "text", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Artwork keyed by the unique AMG_Uri text column, with the image bytes in the blob
		/// Artwork column; identical images under two different AMG_Uri values occupy two rows.
		/// </summary>
		private readonly ColumnInfo[] _musicArtworkColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "AMG_Uri", Type = "text", IsPrimary = false, IsUnique = true },
			new() { Name = "Artwork", Type = "blob", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Video columns. The leading bookkeeping columns match the music table (FilePath unique,
		/// IsManaged, DateAdded, FileSize, FileStateValue, MediaType, MediaProperty), but FileName
		/// is added after FilePath and MediaTypeName is left out. VCodec and ACodec are text,
		/// Width, Height and Bitrate are integers, and Image is a blob. The array ends with the
		/// same nine reserved columns as the music table.
		/// </summary>
		private readonly ColumnInfo[] _videoColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "FilePath", Type = "text", IsPrimary = false, IsUnique = true },
			new() { Name = "FileName", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "IsManaged", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "DateAdded", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "FileSize", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "FileStateValue", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "MediaType", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "MediaProperty", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Title", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "VCodec", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ACodec", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Image", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "Width", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Height", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Bitrate", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Creator", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Location", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Description", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "PlayLength", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "DateLastPlayed", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "PlayCount", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Rating", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "IsReadOnly", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "IsLicenseExpired", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "IsChecked", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "Channel", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Post", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "DateModified", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Date", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Tag", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt1", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt2", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt3", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool1", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool2", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool3", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText1", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText2", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText3", Type = "text", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Photo columns, with the same bookkeeping prefix and reserved tail as the video table.
		/// DatePictured, DateModified and Date are text, Width and Height are integers, and Color
		/// and Composition are text. Unlike video there is no PlayLength, PlayCount or
		/// DateLastPlayed column.
		/// </summary>
		private readonly ColumnInfo[] _photoColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "FilePath", Type = "text", IsPrimary = false, IsUnique = true },
			new() { Name = "FileName", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "IsManaged", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "DateAdded", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "FileSize", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "FileStateValue", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "MediaType", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "MediaProperty", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Title", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "DatePictured", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Color", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Composition", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Image", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "CameraModel", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Creator", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Location", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Description", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Width", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Height", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Rating", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "IsChecked", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "Channel", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Post", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "DateModified", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Date", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Tag", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt1", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt2", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt3", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool1", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool2", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool3", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText1", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText2", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText3", Type = "text", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Summary rows for grouped music. NID is flagged both primary and unique, and no other
		/// column is unique, so two groups may share the same Title and GroupingType. Count, Size,
		/// PlayLength and Rating are integers; AlbumArtistName and AlbumCount appear in no other
		/// group table.
		/// </summary>
		private readonly ColumnInfo[] _musicGroupInfoColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = true },
			new() { Name = "Title", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "GroupingType", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Image", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "Count", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Size", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "PlayLength", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Rating", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumArtistName", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "AlbumCount", Type = "integer", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Photo group summary; its six columns match the first six of the music group table in
		/// name, type and flags, with no play-length or rating column after them.
		/// </summary>
		private readonly ColumnInfo[] _photoGroupInfoColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = true },
			new() { Name = "Title", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "GroupingType", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Image", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "Count", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Size", Type = "integer", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Video group summary: the same six leading columns as the photo group table, plus the
		/// PlayLength integer column that the photo one lacks.
		/// </summary>
		private readonly ColumnInfo[] _videoGroupInfoColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = true },
			new() { Name = "Title", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "GroupingType", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Image", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "Count", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Size", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "PlayLength", Type = "integer", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Genre(Custom) UI Refactoring 프로젝트(커스텀 Genre 폴더 추가) 로 인해 추가된 DB Column
		/// </summary>
		private readonly ColumnInfo[] _customGenreArtworkColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "GenreName", Type = "text", IsPrimary = false, IsUnique = true },
			new() { Name = "Artwork", Type = "blob", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// App columns, with the FilePath-unique bookkeeping prefix of the media tables, but
		/// TempImgPath sits where video and photo have FileName. SellingPrice and NormalPrice are
		/// text, unlike the integer Price column in the music table. LCID, AgeLimit and Rate are
		/// integers, HasUpdate and InstallComplete are bool, and Thumbnail is a blob. The nine
		/// reserved columns follow Thumbnail.
		/// </summary>
		private readonly ColumnInfo[] _appColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "FilePath", Type = "text", IsPrimary = false, IsUnique = true },
			new() { Name = "TempImgPath", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "IsManaged", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "DateAdded", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "FileSize", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "FileStateValue", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "MediaType", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "MediaProperty", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Title", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Version", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "LCID", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "AgeLimit", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "SellingPrice", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "NormalPrice", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Category", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Rate", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReleaseDate", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "OrderDate", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "DownloadDate", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "InstallDate", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "TargetPlatform", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "UserID", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "SellerID", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ShopID", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "HasUpdate", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "SupportedModels", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ProductID", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "InstallURL", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "InstallComplete", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "InstallDevIMEI", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Thumbnail", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt1", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt2", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedInt3", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool1", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool2", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedBool3", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText1", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText2", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ReservedText3", Type = "text", IsPrimary = false, IsUnique = false }
		};


		/// <summary>
		/// Playlist header columns. Title has no unique flag, so two playlists may share a name.
		/// ContentsType, PlayListType, AutoPlayListType, AutoUpdate and NOrder are integers,
		/// IsDisplayed is bool, and both date columns are text.
		/// </summary>
		private readonly ColumnInfo[] _playListProperty =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "Title", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ContentsType", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "CoverArt", Type = "blob", IsPrimary = false, IsUnique = false },
			new() { Name = "PlayListType", Type = "integer", IsPrimary = false, IsUnique = false },

			new() { Name = "AutoPlayListType", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Rating", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Theme", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "DateAdded", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "DateLastPlayed", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "AutoUpdate", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "NOrder", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "IsDisplayed", Type = "bool", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Condition rows for a playlist. PlayListID is not unique, so one playlist may have any
		/// number of rows. ConditionDetail is bool, while ConditionValue1 and ConditionValue2 are
		/// both text, so numeric or date operands can only be stored in text form.
		/// </summary>
		private readonly ColumnInfo[] _playListConditions =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "PlayListID", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ConditionType", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ConditionItem", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ConditionDetail", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "ConditionValue1", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ConditionValue2", Type = "text", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Membership rows. PlayListID and ItemID are plain integers, and neither they nor the pair
		/// are unique, so the same item may appear more than once in one playlist, each row with
		/// its own NOrder. IsPlay and IsNowPlay are separate bool columns, and nothing in the
		/// schema limits how many rows have IsNowPlay set.
		/// </summary>
		private readonly ColumnInfo[] _playListItems =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "PlayListID", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ItemID", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "NOrder", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "DNSeID", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "IsPlay", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "IsNowPlay", Type = "bool", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Tag keywords. Keyword is not unique, so the same keyword text may be stored for several
		/// ContentsType values or repeated within one.
		/// </summary>
		private readonly ColumnInfo[] _tagInfoColumes =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "Keyword", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ContentsType", Type = "integer", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Rows linking a TagID to an ItemID. Neither column is unique, and ColumnInfo can only
		/// flag single columns, so the schema cannot declare the pair unique.
		/// </summary>
		private readonly ColumnInfo[] _tagItemColumes =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "TagID", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ItemID", Type = "integer", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Each property returns the field's own array instance, not a copy, so a caller that
		/// writes into an element changes what every later reader of this DBSchema object sees. The
		/// readonly modifier only stops the field from being pointed at another array.
		/// </summary>
		public ColumnInfo[] MusicTableColumnInfo => _musicColumns;
		public ColumnInfo[] MusicRichInfoColumnInfo => _musicRichInfoColumns;
		/// <summary>
		/// XML cache accessor; its table has just NID, a unique AMG_ID and the XML_Info text
		/// column.
		/// </summary>
		public ColumnInfo[] MusicXMLRichInfoColumnInfo => _musicXmlRichInfoColumns;
		public ColumnInfo[] MusicArtworkColumnInfo => _musicArtworkColumns;
		/// <summary>
		/// Video and photo accessors return arrays that share a bookkeeping prefix and a reserved
		/// tail, so an edit to one of those shared columns has to be repeated in each array where
		/// it is meant to apply.
		/// </summary>
		public ColumnInfo[] VideoTableColumnInfo => _videoColumns;
		public ColumnInfo[] PhotoTableColumnInfo => _photoColumns;
		/// <summary>
		/// Group-summary accessors; their arrays flag NID as both primary and unique, unlike the
		/// arrays returned by the other accessors.
		/// </summary>
		public ColumnInfo[] MusicGroupInfoTableColumnInfo => _musicGroupInfoColumns;
		public ColumnInfo[] PhotoGroupInfoTableColumnInfo => _photoGroupInfoColumns;
		public ColumnInfo[] VideoGroupInfoTableColumnInfo => _videoGroupInfoColumns;

		/// <summary>
		/// Genre(Custom) UI Refactoring 프로젝트(커스텀 Genre 폴더 추가) 로 인해 추가된 DB Column
		/// </summary>
		public ColumnInfo[] CustomGenreArtworkColumnInfo => _customGenreArtworkColumns;

		/// <summary>
		/// App table accessor; like the others, it returns the field's own array instance.
		/// </summary>
		public ColumnInfo[] AppTableColumnInfo => _appColumns;
		public ColumnInfo[] PlayListColumnInfo => _playListProperty;
		/// <summary>
		/// This accessor lacks the ColumnInfo suffix its neighbours use and must be called by this
		/// exact name.
		/// </summary>
		public ColumnInfo[] PlayListConditions => _playListConditions;
		public ColumnInfo[] PlayListItemColumnInfo => _playListItems;
		/// <summary>
		/// These podcast accessors read fields declared further down the class. Because they are
		/// expression-bodied, the field is read only when the property is called, after all field
		/// initializers have run, so declaration order cannot leave them returning null.
		/// </summary>
		public ColumnInfo[] PodCastChannelColumnInfo => _podCastChannelColumns;
		public ColumnInfo[] PodCastPostColumnInfo => _podCastPostColumns;
		public ColumnInfo[] PodCastMediaColumns => _podCastMediaColumns;
		public ColumnInfo[] PodCastGroupColumnInfo => _podCastGroupColumns;
		/// <summary>
		/// The tag accessors return the _tagInfoColumes and _tagItemColumes fields, whose spelling
		/// differs from the property names.
		/// </summary>
		public ColumnInfo[] TagColumnInfo => _tagInfoColumes;
		public ColumnInfo[] TagItemColumnInfo => _tagItemColumes;

		#region Convert

		/// <summary>
		/// Columns for the items in the convert list. Unlike the media tables, FilePath here is not
		/// flagged unique, so the same file may appear in several rows. The duration column is
		/// PlayTime rather than PlayLength, Resolution is text, and IsChecked and Converted are
		/// bool.
		/// </summary>
		private readonly ColumnInfo[] _convertItems =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "IsChecked", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "FileName", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "PlayTime", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "FileSize", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Resolution", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "FilePath", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Converted", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "MediaProperty", Type = "integer", IsPrimary = false, IsUnique = false }
		};

		/// <summary>
		/// Returns the same array instance as the field, like every other accessor in this class.
		/// </summary>
		public ColumnInfo[] ConvertItems => _convertItems;

		#endregion
		/// <summary>
		/// Podcast groups with a unique Name text column. SortOrder is an integer without the
		/// unique flag, so two groups may hold the same SortOrder value.
		/// </summary>
		private readonly ColumnInfo[] _podCastGroupColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "SortOrder", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Name", Type = "text", IsPrimary = false, IsUnique = true },
			new() { Name = "Description", Type = "text", IsPrimary = false, IsUnique = false }

		};

		/// <summary>
		/// Podcast channels keyed by the unique ChannelURL text column. GroupNID is a plain
		/// integer; ColumnInfo has no way to tie it to the group table's NID. LastBuildDate,
		/// LastUpdateDate and Status are text, the two post-count columns are integers, and
		/// SubscriptChannel and UseDefaultSetting are bool.
		/// </summary>
		private readonly ColumnInfo[] _podCastChannelColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "SortOrder", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "ChannelURL", Type = "text", IsPrimary = false, IsUnique = true },
			new() { Name = "Title", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "SubTitle", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Description", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Author", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Summary", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Link", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Guid", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "LastBuildDate", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "LastUpdateDate", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "WebMaster", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ImageURL", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Status", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "SubscriptChannel", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "UseDefaultSetting", Type = "bool", IsPrimary = false, IsUnique = false },
			new() { Name = "MaintainedPostCount", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "AutoDownloadPostCount", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "GroupNID", Type = "integer", IsPrimary = false, IsUnique = false }

		};

		/// <summary>
		/// Podcast posts keyed by the unique Guid text column. ChannelURL repeats here without the
		/// unique flag, so many posts may carry one channel URL, linked to the channel table only
		/// by equal text. PublishDate is text, and ViewDownloadComplete is bool.
		/// </summary>
		private readonly ColumnInfo[] _podCastPostColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "Guid", Type = "text", IsPrimary = false, IsUnique = true },
			new() { Name = "ChannelURL", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Title", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "SubTitle", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Description", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Author", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Summary", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Keywords", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Link", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "PublishDate", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Status", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "ViewDownloadComplete", Type = "bool", IsPrimary = false, IsUnique = false }


		};

		/// <summary>
		/// Media rows for posts. PostNID is a non-unique integer, so one post may have several
		/// media rows. Duration is an integer while Lehgth is text, and FilePath carries no unique
		/// flag here, unlike the media tables.
		/// </summary>
		private readonly ColumnInfo[] _podCastMediaColumns =
		{
			new() { Name = "NID", Type = "integer", IsPrimary = true, IsUnique = false },
			new() { Name = "PostNID", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Duration", Type = "integer", IsPrimary = false, IsUnique = false },
			new() { Name = "Url", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Lehgth", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "Type", Type = "text", IsPrimary = false, IsUnique = false },
			new() { Name = "FilePath", Type = "text", IsPrimary = false, IsUnique = false }
		};
	}
}
