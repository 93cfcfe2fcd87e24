/*
 * Extends IMediaDB with music-only data. This covers rich-info XML and artwork stored by key, and
 * track, album and performer IDs per file. It also covers group tables by MusicGroupType, play
 * counts and last-played times, and mood scores per file.
 */
using System.Data;

namespace Kies.Interface.Database
{
    public enum MusicGroupType
    {
        None = 0x00,
        Album,
        Artist,
        Genre
    }

    /// <summary>
    /// MusicDB interface for Multimedia
    /// </summary>
    public interface IMusicDB : IMediaDB
    {
        // methods
        void ResetPlayState();

        // for Melon
        bool AddRichInfoXMLInfo(string amgID, string xmlString);
        /// <summary>
        /// Artwork is stored as raw bytes keyed by a URI string, and GetMusicArtwork returns it by
        /// the same key.
        /// </summary>
        bool AddMusicArtwork(string amgUri, byte[] imageData);
        string GetRichInfoXML(string amgID);
        byte[] GetMusicArtwork(string amgUri);

        // for Gracenote
        bool SetAMGID(string filePath, string trackID, string albumID, string performerID);
        string GetAlbumID(string path);
        string GetTrackID(string path);
        string GetPerformerID(string path);

        // for both
        string GetRichInfoXmlByPath(string path);
        DataTable GetMusicGroupTable(MusicGroupType musicGroupType);
        DataTable GetMusicGroupTable(MusicGroupType musicGroupType, string searchText, bool isForceLoading);
        /// <summary>
        /// limtedItemCount is passed by ref, so an implementation can both read it and hand a count
        /// back through it.
        /// </summary>
        DataTable GetSmartPlaylistTable(string playlistName, ref int limtedItemCount);
        DataTable GetPlaylistMusicGroupTable(string playlistName, MusicGroupType musicGroupType, string searchText, bool isForceLoading);
        DataTable GetSmartPlaylistMusicGroupTable(string playlistName, string filter, MusicGroupType musicGroupType, int limitedCount, bool isForceLoading);
        string GetMusicGroupTableName(string playlistName, MusicGroupType musicGroupType);
        bool IncreasePlayCount(string filePath);
        bool SetLastPlayedDateTime(string filePath);
        void SetPlaylistRefresh(string playlistName);

        // mood score
        DataRow GetDataRow(string path);
        string Make_Encrypted_SM_RichInfoXML(string filePath);
        /// <summary>
        /// Three overloads set mood scores: one with explicit scores, one with the path alone, and
        /// one with a flag named isForceAnalyze.
        /// </summary>
        bool SetMoodScores(string filePath, int[] musicScores);
        /// <summary>
        /// Returns the scores as an int array, the same type SetMoodScores accepts.
        /// </summary>
        int[] GetMoodScores(string filePath);
        bool SetMoodScores(string filePath);
        bool SetMoodScores(string filePath, bool isForceAnalyze);
    }
}
