/*
 * Podcast channel rows are migrated by setting nine new columns to fixed defaults. This method
 * copies nothing from the old row.
 */
using System.Data;
using Kies.Interface.Multimedia;

namespace Kies.Common.MediaDB
{
    sealed class PodcastChannelTableMigrator : DataTableMigrator
    {
        public PodcastChannelTableMigrator() : base(EContentsType.Podcast, "PodcastChannels", "Kies.Common.MediaDB.XML.PodcastChannels.xml")
        {
        }

        protected override bool OnMigrateRow(DataRow newRow, DataRow oldRow)
        {
            // Gives an empty array rather than null, so readers of ChannelImage get a non-null
            // value.
            InitField<byte[]>(newRow, "ChannelImage", p => new byte[0] );
            InitField<bool>(newRow, "IsSelected", p => false);
            InitField<bool>(newRow, "IsExpanded", p => false);
            InitField<long>(newRow, "Duration", p => 0);
            InitField<string>(newRow, "Length", p => string.Empty);
            InitField<string>(newRow, "PlayStatus", p => string.Empty);
            InitField<bool>(newRow, "IsExistNotUpdatedPostItem", p => false);
            InitField<bool>(newRow, "IsPlayEnabled", p => false);
            InitField<long>(newRow, "UnreadCount", p => 0);
            return true;
        }
    }
}
