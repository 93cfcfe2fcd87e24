/*
 * Migrates playlist item rows, keeping only items whose playlist is a user playlist. Each old
 * row's PlayListID is matched against NID in PlayListProperty. For user playlists, the new row
 * takes PlaylistName from the playlist's Title and ContentsType from the playlist. ItemID is
 * turned into a FilePath by searching the Music, Photo or Video table chosen by that ContentsType.
 * Every migrated row does a linear scan of PlayListProperty and one of the content table.
 */
using System;
using System.Data;
using System.Linq;

using CalleVex.Common.Util;

using Kies.Common.Util;
using Kies.Interface.Multimedia;

namespace Kies.Common.MediaDB
{
    sealed class PlayListItemsTableMigrator : DataTableMigrator
    {
        public PlayListItemsTableMigrator()
            : base(EContentsType.Playlist, "PlayListItems", "Kies.Common.MediaDB.XML.PlaylistItemsTable.xml")
        {
        }

        protected override bool OnDestroyTemp()
        {
            return DestoryTemp(TableName, TempTableName, "PlaylistItems");
        }

        private bool CheckUserPlayList(DataRow row)
        {
            // Field<long> throws on a DBNull PlayListType, so callers must pass a row that has
            // this column filled.
            return row.Field<long>("PlayListType").Equals((long)EPlaylistType.User);
        }

        private DataRow GetPlaylist(long playListID)
        {
            DataTable table = DBManager.GetTable("PlayListProperty");

            var datarows = from a in table.Rows.Cast<DataRow>()
                           where a.Field<long>("NID").Equals(playListID)
                           select a;

            // Null when no playlist has this NID; OnMigrateRow then treats the item as not
            // belonging to a user playlist.
            return datarows.FirstOrDefault<DataRow>();
        }

        private DataTable GetTable(EContentsType contentsType)
        {
            switch (contentsType)
            {
                case EContentsType.Music: return DBManager.GetTable("Music");
                case EContentsType.Photo: return DBManager.GetTable("Photo");
                case EContentsType.Video: return DBManager.GetTable("Video");
            }
            // Any other content type gets no table, so GetPlayListItemFilePath returns an empty
            // string for it.
            return null;
        }

        private string GetPlayListItemFilePath(long itemID, EContentsType contentsType)
        {
            DataTable table = GetTable(contentsType);
            if (table != null)
            {
                var datarows = from a in table.Rows.Cast<DataRow>()
                                   where a.Field<long>("NID").Equals(itemID)
                                   select a.Field<string>("FilePath");

                // Null when no row has this NID, unlike the empty string returned for an
                // unsupported content type.
                string filePath = datarows.FirstOrDefault<string>();

                return filePath;
            }

            return string.Empty;
        }

        protected override DataRow GetNewRow(DataRow row)
        {
            DataRow newRow = this.TempTable.NewRow();
            return newRow;
        }

        protected override bool OnMigrateRow(DataRow newRow, DataRow oldRow)
        {
            long playListID = oldRow.Field<long>("PlayListID");
            DataRow playList = GetPlaylist(playListID);
            // The null test comes first because CheckUserPlayList would fail on a missing playlist
            // row.
            bool isUserPlayList = playList != null && CheckUserPlayList(playList);


            if (isUserPlayList)
            {
                EContentsType currentContentsType = (EContentsType)playList.Field<long>("ContentsType");

                CopyField<string, string>(new ColumnInfo(newRow, "PlaylistName"), new ColumnInfo(playList, "Title"),
                    p => p);
                // The converter receives the old ItemID and searches the content table using the
                // playlist's ContentsType captured above.
                CopyField<string, long>(new ColumnInfo(newRow, "FilePath"), new ColumnInfo(oldRow, "ItemID"),
                    p => GetPlayListItemFilePath(p, currentContentsType) );
                CopyField<long>(newRow, playList, "ContentsType");

                return true;
            }

            return false;
        }
    }
}
