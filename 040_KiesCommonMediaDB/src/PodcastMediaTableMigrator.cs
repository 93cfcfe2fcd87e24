/*
 * Podcast media rows only get a new PostGuid column, started as an empty string.
 */
using System.Data;
using Kies.Interface.Multimedia;

namespace Kies.Common.MediaDB
{
    sealed class PodcastMediaTableMigrator : DataTableMigrator
    {

        public PodcastMediaTableMigrator()
            : base(EContentsType.Podcast, "PodcastMedias", "Kies.Common.MediaDB.XML.PodcastMedias.xml")
        {
        }

        protected override bool OnMigrateRow(DataRow newRow, DataRow oldRow)
        {
           
            InitField<string>(newRow, "PostGuid", p => string.Empty);
            return true;
        }
    }
}
