/*
 * Migrates playlist property rows, keeping only user playlists. For those rows, the old Title
 * becomes PlaylistName, and ContentsType and PlaylistType are copied. Every other playlist row
 * makes OnMigrateRow return false.
 */
using System;
using System.Data;

using CalleVex.Common.Util;

using Kies.Common.Util;
using Kies.Interface.Multimedia;

namespace Kies.Common.MediaDB
{
    sealed class PlayListPropertyTableMigrator : DataTableMigrator
    {
        public PlayListPropertyTableMigrator() : base(EContentsType.Playlist,"PlayListProperty","Kies.Common.MediaDB.XML.PlaylistPropertyTable.xml")
        {
        }

        protected override bool OnDestroyTemp()
        {
            return DestoryTemp(this.TableName, this.TempTableName, "PlaylistProperty");
        }

        protected override DataRow GetNewRow(DataRow row)
        {
            DataRow newRow = this.TempTable.NewRow();
            return newRow;
        }

        private bool CheckIsUserPlayList(DataRow row)
        {
            return row.Field<long>("PlayListType").Equals((long)EPlaylistType.User);
        }

        protected override bool OnMigrateRow(DataRow newRow, DataRow oldRow)
        {
            // Reads PlayListType, which must not be DBNull because Field<long> would throw.
            if (this.CheckIsUserPlayList(oldRow))
            {
                CopyField<string>(new ColumnInfo(newRow, "PlaylistName"), new ColumnInfo(oldRow, "Title"));
                CopyField<long>(newRow, oldRow, "ContentsType");
                CopyField<long>(newRow, oldRow, "PlaylistType");

                return true;
            }
            else
                return false;
        }
    }
}
