/*
 * Declares the operations shared by the media databases. These cover adding and removing items by
 * file path, ordinary and smart playlists, and tags attached to files. They also give direct
 * access to the underlying DataTables, alongside UpdateTable overloads. Most mutators report
 * success as bool. ExternalAddItemsComplete sits beside the ExternalAddItemsCompleted event it is
 * named for.
 */
using System.Collections.Generic;
using System.Data;
using Kies.Interface.Multimedia;

namespace Kies.Interface.Database
{
    /// <summary>
    /// Parameterless callback type used by the ExternalAddItemsCompleted event.
    /// </summary>
    public delegate void OnExternalAddItemsCompleted();

    /// <summary>
    /// Common interface of the media databases
    /// </summary>
    public interface IMediaDB
    {
        void LoadTableSchemaXML();

        // items
        bool AddItem(string filePath);
        bool AddItem(string filePath, VideoInfo url);
        bool DeleteItem(string filePath);

        // playlists
        bool AddPlaylist(PlaylistProperty playlist);
        bool DeletePlaylist(string playlistName);
        bool RenamePlaylist(string oldPlaylistName, string newPlaylistName);
        bool UpdatePlaylistTable();
        bool AddToPlaylist(string playlistName, string filePath);
        bool AddSmartPlaylist(SmartPlaylistProperty playlist);
        bool RenameSmartPlaylist(string oldPlaylistName, string newPlaylistName);
        DataTable GetSmartPlaylistCondition(string playlistName);

        // tables
        DataTable SmartPlaylistConditionTable { get; }
        DataTable PlaylistPropertyTable { get; }
        /// <summary>
        /// The only table property with a setter, so callers can replace the contents table
        /// outright.
        /// </summary>
        DataTable ContentsDataTable { get; set; }
        DataTable TagInfoDataTable { get; }

        DataTable GetPlaylistItemsTable(string playlistName);
        DataRow GetPlaylistDataRow(string playlistName);
        DataTable GetDuplicateItemsTable();
        bool DeletePlaylistItem(string playlistName, string filePath);
        bool UpdateTable();
        bool UpdateTable(DataRow dataRow);

        // tags
        bool IsExistTag(string tag);
        bool AddTag(TagInfo tagInfo);
        bool DeleteTag(string keyword);
        bool DetachTagFromFile(string keyword, string filePath);

        void SetDataRowValue(DataRow dataRow, string columnName, object value);
        void SetDataRowValue(string filePath, string columnName, object value);
        DataTable GetTagItemsTable();
        DataTable GetTagItemsTable(string playlistName, bool isNeedTempTagInfo);
        /// <summary>
        /// Accepts any sequence of DataRowView, such as the selected rows of a bound view.
        /// </summary>
        DataTable GetTagItemsTableForSelectedItems(IEnumerable<DataRowView> items);
        SmartPlaylistProperty GetSmartPlaylistProperty(string playlistName);
        bool UpdateLinkError(string filePath, bool bExist);

        bool IsAutoScanMode { get; set; }
        bool IsAddItemWork { get; set; }

        event OnExternalAddItemsCompleted ExternalAddItemsCompleted;
        void ExternalAddItemsComplete();
    }
}
