/*
 * Migrates podcast post rows. Fifteen columns are copied unchanged, and the rest are set to
 * defaults. PostGuid is the only column built from copied data.
 */
using System;
using System.Data;
using Kies.Interface.Multimedia;

namespace Kies.Common.MediaDB
{
    sealed class PodcastPostTableMigrator : DataTableMigrator
    {
        public PodcastPostTableMigrator() : base(EContentsType.Podcast, "PodcastPosts", "Kies.Common.MediaDB.XML.PodcastPosts.xml")
        {         
        }

        protected override bool OnMigrateRow(DataRow newRow, DataRow oldRow)
        {
            // The copies must run before the PostGuid initialiser, because GetPostGuid reads
            // ChannelURL and Guid from newRow, not from oldRow.
            CopyField<long>(newRow, oldRow, "NID");
            CopyField<string>(newRow, oldRow, "ChannelURL");
            CopyField<string>(newRow, oldRow, "Title");
            CopyField<string>(newRow, oldRow, "SubTitle");
            CopyField<string>(newRow, oldRow, "Description");
            CopyField<string>(newRow, oldRow, "Author");
            CopyField<string>(newRow, oldRow, "Summary");
            CopyField<string>(newRow, oldRow, "Keywords");
            CopyField<string>(newRow, oldRow, "Link");
            CopyField<string>(newRow, oldRow, "Guid");
            CopyField<string>(newRow, oldRow, "PublishDate");
            CopyField<string>(newRow, oldRow, "Status");
            CopyField<long>(newRow, oldRow, "Rating");
            CopyField<bool>(newRow, oldRow, "ViewDownloadComplete");
            CopyField<bool>(newRow, oldRow, "IsLastPlayedContinue");

            InitField<long>(newRow, "DownloadPercentage", p => 0);
            // Built from the already copied ChannelURL and Guid of the new row.
            InitField<string>(newRow, "PostGuid", p => GetPostGuid(newRow));
            InitField<bool>(newRow, "IsSelected", p => false);
            InitField<long>(newRow, "Duration", p => 0);
            InitField<string>(newRow, "DetailMediaType", p => string.Empty);
            InitField<string>(newRow, "Length", p => string.Empty);
            InitField<string>(newRow, "PublishDateFormat", p => string.Empty);
            InitField<string>(newRow, "PlayStatus", p => string.Empty);
            InitField<string>(newRow, "LastPlayedContinueTime", p => string.Empty);

            return true;
        }
        /// <summary>
        /// Joins ChannelURL and Guid with no separator. A null part is skipped, so ChannelURL
        /// "feedA" with Guid "g1" gives "feedAg1", and with a null Guid gives "feedA". If both are
        /// null, the result is an empty string.
        /// </summary>
        private string GetPostGuid(DataRow newRow)
        {
            string postGuid = string.Empty;
            
            if (newRow.Field<string>("ChannelURL") != null)
            {
                postGuid += (newRow.Field<string>("ChannelURL"));
            }

            if (newRow.Field<string>("Guid") != null)
            {
                postGuid += (newRow.Field<string>("Guid"));
            }

            return postGuid;
        }
    }
}
