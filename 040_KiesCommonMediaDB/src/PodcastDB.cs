/*
 * Keeps a podcast library in channel, group, post and media tables that a host database manager
 * creates from embedded XML schemas and returns as DataTables. On construction the tables are
 * created, stored rows are repaired and counted, orphan rows are removed, and two parent-child
 * relations (channel to posts, post to media) are added so later code can walk rows with
 * GetParentRow and GetChildRows. Handlers on the media table keep each channel's summed Duration
 * and Length current as media rows change. A podcast file is registered by reading its tags for a
 * feed URL, downloading and parsing that RSS or RDF feed into the shared channelInfo field, then
 * adding the channel, the matching post and its media row. Many edits only touch the in-memory
 * tables until an UpdateTable call writes them through the host manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using System.Net;
using System.Xml;
using System.Text;
using System.Reflection;
using System.Threading;

using Kies.Common;
using Kies.Interface;
using Kies.Interface.Util;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Podcast;
using Kies.Common.Metadata;
using Kies.Common.Util;

namespace Kies.Common.MediaDB
{
    /// <summary>
    /// Podcast DB와 관련된 Class
    /// 2010.09.28
    /// </summary>
    public class PodcastDB : IPodcastDB, IMediaDB, IDisposable
    {
        /// <summary>
        /// Result flag of the last GetWebRequest call. It is reset to empty when each request
        /// starts and set to a short category text when the request fails; every AddItem overload
        /// treats a non-empty value as failure before it looks at the response body.
        /// </summary>
        private string hasException = string.Empty;

        #region Member Variables
        /// <summary>
        /// Static, so the auto-scan setting exposed by IsAutoScanMode is shared by every PodcastDB
        /// instance rather than held per object.
        /// </summary>
        private static bool _isAutoScanMode;
        private IDBManager _hostManager = null;
        /// <summary>
        /// Table names filled in by InitDBTable from each loaded schema. A name stays null when its
        /// schema could not be loaded, and that null is then what the lazy table properties and the
        /// UpdateTable calls pass to the host manager.
        /// </summary>
        private string _podcastChannelsTableName = null;
        private string _podcastGroupsTableName = null;
        private string _podcastMediasTableName = null;
        private string _podcastPostsTableName = null;
        /// <summary>
        /// Cached tables, filled on first use by the matching property getters. Several methods
        /// read these fields directly instead of the properties, so they depend on the table having
        /// been loaded first; ValidateTables loads the channel, post and media tables during
        /// construction, while the groups table stays null until GroupsTable is read.
        /// </summary>
        private DataTable _podcastChannelsTable = null;
        private DataTable _podcastGroupsTable = null;
        private DataTable _podcastMediasTable = null;
        private DataTable _podcastPostsTable = null;
        private FileFormat FormatManager = new FileFormat();
        /// <summary>
        /// One-shot flag that the AddItem overloads set just before calling AddPost for a matched
        /// episode. When AddPost finds a post with the same PostGuid already stored, the flag makes
        /// it update that row's status and link the media, after which AddPost clears it.
        /// </summary>
        private bool updatePost;
        /// <summary>
        /// Rows captured by MediasTable_RowDeleting before a media row is deleted: the media's post
        /// here and that post's channel below. MediasTable_RowChanged reads them once the delete
        /// has happened, and channelTotalInformationReset leaves _deletedItem out of its sums.
        /// </summary>
        private DataRow _deletedItem = null;
        private DataRow _deletedItemsParent = null;
        /// <summary>
        /// Channel built by the current AddItem call. AddItem creates it,
        /// GetChannelAndEpisodeInfoFromXML fills it from the feed, and the multi-file AddItem
        /// reuses its episode list for later files, so it must exist before the parser runs.
        /// </summary>
        private PodcastChannel channelInfo;
        #endregion

        #region Properties
        /// <summary>
        /// Loaded from the host manager by table name on first read and cached in the field
        /// afterwards; the groups, media and posts properties below follow the same pattern.
        /// </summary>
        public DataTable ChannelsTable
        {
            get
            {
                if (_podcastChannelsTable == null)
                {
                    _podcastChannelsTable = _hostManager.GetTable(_podcastChannelsTableName);
                }
                return _podcastChannelsTable;
            }
        }
        public DataTable GroupsTable
        {
            get
            {
                if (_podcastGroupsTable == null)
                {
                    _podcastGroupsTable = _hostManager.GetTable(_podcastGroupsTableName);
                }
                return _podcastGroupsTable;
            }
        }
        public DataTable MediasTable
        {
            get
            {
                if (_podcastMediasTable == null)
                {
                    _podcastMediasTable = _hostManager.GetTable(_podcastMediasTableName);
                }
                return _podcastMediasTable;
            }
        }
        public DataTable PostsTable
        {
            get
            {
                if (_podcastPostsTable == null)
                {
                    _podcastPostsTable = _hostManager.GetTable(_podcastPostsTableName);
                }
                return _podcastPostsTable;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creating the object creates, repairs and links the tables at once through InitDBTable;
        /// the boolean that InitDBTable returns is discarded here.
        /// </summary>
        public PodcastDB(IDBManager hostDBManager)
        {
            this._hostManager = hostDBManager;
            InitDBTable();
        }

        /// <summary>
        /// Creates the four tables in a fixed order, then validates and relates them. It returns
        /// false when any CreateTable call fails or when ValidateTables or RelativeTables fails; a
        /// schema that fails to load is skipped without failing and leaves its table name null.
        /// Validation must come before the relations, because it deletes the orphan posts and media
        /// that the relation constraints would reject.
        /// </summary>
        private bool InitDBTable()
        {
            // XML의 Table Schema 정의를 사용해 Channel 테이블 생성
            DBSchema channelDbSchema = new DBSchema();
            // GetManifestResourceStream returns null when no embedded resource has exactly this
            // namespace-qualified name, and that stream is what the schema loader receives.
            Stream channelSchemaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.PodcastChannels.xml");
            if (_hostManager.LoadTableSchemaFromXML(channelSchemaStream, out channelDbSchema))
            {
                if (_hostManager.CreateTable(channelDbSchema) != ExecuteResult.ExecuteSuccess)
                    return false;
                else
                    _podcastChannelsTableName = channelDbSchema.TableName;
            }

            // XML의 Table Schema 정의를 사용해 Group 테이블 생성
            DBSchema groupDbSchema = new DBSchema();
            Stream groupSchemaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.PodcastGroups.xml");
            if (_hostManager.LoadTableSchemaFromXML(groupSchemaStream, out groupDbSchema))
            {
                if (_hostManager.CreateTable(groupDbSchema) != ExecuteResult.ExecuteSuccess)
                    return false;
                else
                    _podcastGroupsTableName = groupDbSchema.TableName;
            }

            // XML의 Table Schema 정의를 사용해 Media 테이블 생성
            DBSchema mediaDbSchema = new DBSchema();
            Stream mediaSchemaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.PodcastMedias.xml");
            if (_hostManager.LoadTableSchemaFromXML(mediaSchemaStream, out mediaDbSchema))
            {
                if (_hostManager.CreateTable(mediaDbSchema) != ExecuteResult.ExecuteSuccess)
                    return false;
                else
                    _podcastMediasTableName = mediaDbSchema.TableName;
            }

            // XML의 Table Schema 정의를 사용해 Post 테이블 생성
            DBSchema postDbSchema = new DBSchema();
            Stream postSchemaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.PodcastPosts.xml");
            if (_hostManager.LoadTableSchemaFromXML(postSchemaStream, out postDbSchema))
            {
                if (_hostManager.CreateTable(postDbSchema) != ExecuteResult.ExecuteSuccess)
                    return false;
                else
                    _podcastPostsTableName = postDbSchema.TableName;
            }

            // ValidateTables reads and writes the channel, post and media tables through the lazy
            // properties, so this is also where those three tables are first fetched from the host
            // manager.
            if (!ValidateTables())
                return false;

            if (!RelativeTables())
                return false;

            return true;
        }

        /// <summary>
        /// Runs once at start-up to repair stored rows and recompute per-channel summaries, in
        /// three passes: channels, posts, then media. Orphan posts and media are only collected
        /// during each loop and deleted afterwards, because removing rows from a Rows collection
        /// while enumerating it throws. Any exception is logged and turns the whole validation into
        /// false, which makes InitDBTable fail.
        /// </summary>
        private bool ValidateTables()
        {
            Dictionary<DataRow, ChannelcountInfo> channelCount = null;

            try
            {
                #region Validate Channel Table

                // One accumulator per channel row, keyed by the DataRow object itself; the post
                // loop adds into it, and the totals are copied to the channel columns only after
                // every post has been seen.
                channelCount = new Dictionary<DataRow, ChannelcountInfo>();

                foreach (DataRow channelRow in ChannelsTable.Rows)
                {
                    // 구독한 채널 리스트에 기본값들 설정
                    channelCount.Add(channelRow, new ChannelcountInfo());

                    // 구독하고 있는 Channel Status 변경
                    if (channelRow["Status"] as string == ChannelStatus.Cancel.ToString() ||
                        channelRow["Status"] as string == ChannelStatus.Error.ToString())
                        channelRow["Status"] = ChannelStatus.Normal.ToString();

                    // Selection and play state are cleared on every start, as channel Status
                    // values Cancel and Error are put back to Normal just above.
                    channelRow["IsSelected"] = false;
                    channelRow["PlayStatus"] = string.Empty;

                    // Rows saved without LastBuildDateFormat get it derived from LastBuildDate.
                    // When the text does not parse, TryParse leaves DateTime.MinValue and the
                    // column becomes "0001-01-01"; a parsable date becomes text in the yyyy-MM-dd
                    // form.
                    if (string.IsNullOrEmpty(channelRow["LastBuildDateFormat"] as string))
                    {
                        DateTime lastBuildDateFormat = DateTime.MinValue;
                        DateTime.TryParse(channelRow["LastBuildDate"] as string, out lastBuildDateFormat);
                        channelRow["LastBuildDateFormat"] = lastBuildDateFormat.ToString("yyyy-MM-dd");
                    }
                }
                #endregion

                #region Validate Post Table

                // Collects orphan posts in this pass and orphan media in the media pass; it is
                // cleared after each deletion so the two uses do not mix.
                List<DataRow> removeItems = new List<DataRow>();

                foreach (DataRow postRow in PostsTable.Rows)
                {
                    postRow["IsSelected"] = false;
                    postRow["PlayStatus"] = string.Empty;

                    // Migration - Null 값일때 대비 (20101119)
                    if (postRow["IsLastPlayedContinue"] == null)
                    {
                        postRow["IsLastPlayedContinue"] = true;
                        postRow["LastPlayedContinueTime"] = TimeSpan.Zero;
                    }

                    // Remove Orphan Rows
                    string filter = string.Format("{0} = '{1}'", PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Channel_Episode].ParentColummn, _hostManager.MakeArgumentForEqualStatement(postRow[PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Channel_Episode].ChildColummn].ToString()));
                    // A post is an orphan when no channel has a relation parent-column value equal
                    // to the post's child-column value; the value is passed through
                    // MakeArgumentForEqualStatement before being quoted into the Select filter.
                    DataRow[] channelRow = ChannelsTable.Select(filter);

                    int rowCounter = channelRow.Length;

                    // Orphans are only recorded here and deleted after the loop ends.
                    if (rowCounter == 0)
                    {
                        removeItems.Add(postRow);
                    }
                    else
                    {
                        // 이상버전(O13, O14) 의 경우 일 때, Installing 상태에서 업그레이드 된 케이스는 Not Delivered 상태로 변경 필요..
                        if (postRow["Status"] as string == PodcastPostItemStatus.Downloading.ToString()
                            ||
                            postRow["Status"] as string == PodcastPostItemStatus.Installing.ToString())
                        {
                            // A post stored while its transfer was Downloading or Installing is
                            // returned to NotDownloaded with 0 percent, so an interrupted transfer
                            // shows as not downloaded after the restart.
                            postRow["Status"] = PodcastPostItemStatus.NotDownloaded.ToString();
                            postRow["DownloadPercentage"] = 0;
                        }

                        // Rows without PostGuid get one built as ChannelURL followed by Guid, or
                        // by Link when Guid is empty, or by nothing more when both are empty. For
                        // channel URL "feedA" and guid "ep1" the key is "feedAep1", the same form
                        // the feed parser gives new episodes, so both paths find the same row.
                        if (string.IsNullOrEmpty(postRow["PostGuid"] as string)) {
                            string postGuid = string.Empty;
                            postGuid += postRow["ChannelURL"] as string;
                            if (!string.IsNullOrEmpty(postRow["Guid"] as string)) {
                            postGuid += postRow["Guid"] as string;
                            } else if (!string.IsNullOrEmpty(postRow["Link"] as string)) {
                            postGuid += postRow["Link"] as string;
                            }
                            postRow["PostGuid"] = postGuid;
                        }
                        // 1. Channel 행 별로 UnreadCount, IsPlayEnabled값 체크
                        // 2. Channel 행 UnreadCount, IsPlayEnabled 값 설정
                        if (channelCount.ContainsKey(channelRow[0]))
                        {
                            // Counting rules for the parent channel: NotDownloaded marks that an
                            // undownloaded post exists, Delivered1 or Delivered2 makes the channel
                            // playable, Delivered1 also counts as unread, and every matched post
                            // adds one to MaintainedPostCount. Posts in states NotDownloaded,
                            // Delivered1 and Delivered2 give UnreadCount 1, IsPlayEnabled true,
                            // IsExistNotUpdatedPost true and MaintainedPostCount 3.
                            if (postRow["Status"] as string == PodcastPostItemStatus.NotDownloaded.ToString())
                                channelCount[channelRow[0]].IsExistNotUpdatedPost = true;
                            else if (postRow["Status"] as string == PodcastPostItemStatus.Delivered2.ToString() ||
                                     postRow["Status"] as string == PodcastPostItemStatus.Delivered1.ToString())
                            {
                                channelCount[channelRow[0]].IsPlayEnabled = true;
                                if (postRow["Status"] as string == PodcastPostItemStatus.Delivered1.ToString())
                                    channelCount[channelRow[0]].UnreadCount += 1;
                            }
                            channelCount[channelRow[0]].MaintainedPostCount += 1;
                        }
                    }

                    // PublishDateFormat holds the sortable "s" pattern, such as
                    // 2003-06-10T04:00:00. An empty value is rebuilt from PublishDate; a filled
                    // one is recomputed as well, from PublishDate with its first five characters
                    // dropped, so "Tue, 10 Jun 2003 04:00:00 GMT" is parsed as "10 Jun 2003
                    // 04:00:00 GMT".
                    if (string.IsNullOrEmpty(postRow["PublishDateFormat"] as string))
                    {
                        DateTime publishDateFormat = DateTime.MinValue;
                        DateTime.TryParse(postRow["PublishDate"] as string, out publishDateFormat);
                        postRow["PublishDateFormat"] = publishDateFormat.ToString("s");
                    }

                    else
                    {
                        DateTime publishDateFormat = DateTime.MinValue;
                        // Substring(5) throws for a PublishDate shorter than five characters, and
                        // the outer catch then makes the whole validation return false.
                        string tempPublishDateFormat = postRow["PublishDate"].ToString().Substring(5);
                        if (!DateTime.TryParse(tempPublishDateFormat, out publishDateFormat))
                            postRow["PublishDateFormat"] = DateTime.MinValue;
                        postRow["PublishDateFormat"] = publishDateFormat.ToString("s");
                    }

                }

                // Orphan posts are marked deleted in memory only (isUpdateDB false); the
                // UpdateTable call below writes these deletions together with all the edits made
                // in this pass.
                if (removeItems.Count > 0)
                {
                    if (!DeletePostRows(removeItems.ToArray(), false))
                        return false;
                }
                removeItems.Clear();

                // Copies the tallies into the channel rows; a channel with no posts gets the zero
                // and false defaults of ChannelcountInfo.
                foreach (DataRow channelRow in channelCount.Keys)
                {
                    channelRow["UnreadCount"] = channelCount[channelRow].UnreadCount;
                    channelRow["IsPlayEnabled"] = channelCount[channelRow].IsPlayEnabled;
                    channelRow["IsExistNotUpdatedPostItem"] = channelCount[channelRow].IsExistNotUpdatedPost;
                    channelRow["MaintainedPostCount"] = channelCount[channelRow].MaintainedPostCount;
                }

                #endregion

                // Writes the channel and post repairs and the orphan deletions before the media
                // pass starts.
                UpdateTable();

                #region Validate Media Table

                // Validate Media Table
                foreach (DataRow mediaRow in MediasTable.Rows)
                {
                    // Remove Orphan Rows
                    string filter = string.Format("{0} = '{1}'", PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].ParentColummn, _hostManager.MakeArgumentForEqualStatement(mediaRow[PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].ChildColummn].ToString()));
                    // A media row is an orphan when no post has a relation parent-column value
                    // equal to the media's child-column value.
                    DataRow[] postRow = PostsTable.Select(filter);

                    if (postRow.Length == 0)
                    {
                        try
                        {
                            bool matchResult = false;
                            // Second chance for an unmatched media row: a post whose NID equals
                            // the media's PostNID is taken as its parent, and the post's PostGuid
                            // is copied into the media so the relation key matches from then on.
                            // Only when no post has that NID is the media queued for deletion.
                            foreach (DataRow tempPostRow in PostsTable.Rows)
                            {
                                if (tempPostRow["NID"].ToString() == mediaRow["PostNID"].ToString())
                                {
                                    mediaRow["PostGuid"] = tempPostRow["PostGuid"];
                                    postRow = new DataRow[] { tempPostRow };
                                    matchResult = true;
                                }
                            }
                            // 혹시 모를 경우를 대비 해서 제거.. 연결되지 않은 Media는..맞는 Post를 찾아주지 않고,
                            // 제거하는 방향으로 진행 한다.
                            if (!matchResult)
                            {
                                removeItems.Add(mediaRow);
                            }
                        }
                        catch
                        {
                            OBRARENLogger.Log("[PodcastDB] Tables Validate Fail - Validate Old Data");
                        }
                    }

                    // Post and media are one-to-one, so the post's Duration, DetailMediaType and
                    // Length are brought in line with its media. Each column is written only when
                    // the two values differ, which leaves posts that already agree untouched.
                    if (postRow.Length > 0)
                    {
                        DataRow parentPostRow = postRow[0];
                        try
                        {
                            if (!object.Equals(parentPostRow["Duration"], mediaRow["Duration"]))
                                parentPostRow["Duration"] = mediaRow["Duration"];

                            if (!object.Equals(parentPostRow["DetailMediaType"], mediaRow["DetailMediaType"]))
                                parentPostRow["DetailMediaType"] = mediaRow["DetailMediaType"];

                            if (!object.Equals(parentPostRow["Length"], mediaRow["Length"]))
                                parentPostRow["Length"] = mediaRow["Length"];
                        }
                        catch
                        {
                            OBRARENLogger.Log("[PodcastDB] Tables Validate Fail - Media-Post values Copy");
                        }
                    }
                }
                // Orphan media are marked deleted in memory and written by the UpdateTable call
                // that follows.
                if (removeItems.Count > 0)
                {
                    if (!DeleteMediaRows(removeItems.ToArray(), false))
                        return false;
                }
                removeItems.Clear();
                UpdateTable();
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from the three passes is logged and becomes false, so InitDBTable
                // stops before RelativeTables.
                KiesLogger.Log("[PodcastDB] Tables Validate Fail! -" + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Puts the tables into one DataSet and adds the two relations that every GetParentRow and
        /// GetChildRows call in this class depends on, then seeds each channel's Duration and
        /// Length totals and subscribes the media handlers. Relations added this way also create
        /// constraints, so parent keys must be unique and each child key must match a parent; a
        /// violation throws here and the method returns false. The groups table is not part of the
        /// set.
        /// </summary>
        private bool RelativeTables()
        {
            DataSet dataSet;

            try
            {
                // When the channel table already belongs to a DataSet, that set is reused as it
                // is; otherwise a new set is built with channels, posts and media, because a
                // relation needs both of its tables in the same DataSet.
                if (this.ChannelsTable.DataSet != null)
                    dataSet = this.ChannelsTable.DataSet;
                else
                {
                    dataSet = new DataSet();

                    dataSet.Tables.Add(this.ChannelsTable);
                    dataSet.Tables.Add(this.PostsTable);
                    dataSet.Tables.Add(this.MediasTable);
                }
                //channel -postitem Relation(1:n) 생성 
                dataSet.Relations.Add(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Channel_Episode].RelationName,
                                      this.ChannelsTable.Columns[PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Channel_Episode].ParentColummn],
                                      this.PostsTable.Columns[PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Channel_Episode].ChildColummn]);

                //postitem - media Realtion(1:1) 생성
                dataSet.Relations.Add(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].RelationName,
                                      this.PostsTable.Columns[PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].ParentColummn],
                                      this.MediasTable.Columns[PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].ChildColummn]);

                // 초기화
                foreach (DataRow channelRow in ChannelsTable.Rows)
                {
                    // Totals are computed only after the relations exist, because
                    // channelTotalInformationReset reaches the posts through GetChildRows.
                    channelTotalInformationReset(channelRow);
                }

                // Event 핸들러 추가
                MediasTable.RowChanged += new DataRowChangeEventHandler(MediasTable_RowChanged);
                // The handlers are attached last, so the bulk edits made by ValidateTables do not
                // trigger a recompute for each row; from here on every media add, change or delete
                // recomputes its channel's totals. Dispose detaches them again.
                MediasTable.RowDeleting += new DataRowChangeEventHandler(MediasTable_RowDeleting);
            }
            catch (Exception ex)
            {
                KiesLogger.Log("[PodcastDB] Tables Relative Fail! -" + ex.Message);
                return false;
            }
            return true;
        }
        #endregion

        #region Method

        #region Check Relative
        /// <summary>
        /// Runs before a media row is removed, while its relations can still be followed. Both
        /// captured rows are cleared first, so a media row with no post, or a post with no channel,
        /// leaves nothing from an earlier delete behind.
        /// </summary>
        private void MediasTable_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            _deletedItemsParent = null;
            _deletedItem = null;

            if (e.Row != null)
            {
                DataRow parentRow = e.Row.GetParentRow(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].RelationName);
                if (parentRow == null)
                    return;

                // 삭제자체가 되기전이기 때문에, 임시 저장..
                _deletedItem = parentRow;

                DataRow grandParentRow = parentRow.GetParentRow(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Channel_Episode].RelationName);
                if (grandParentRow == null)
                    return;

                // 삭제자체가 되기전이기 때문에, 임시 저장..
                _deletedItemsParent = grandParentRow;
            }
        }

        /// <summary>
        /// Two paths: after a delete it recomputes the channel captured by MediasTable_RowDeleting;
        /// after an add or change it walks from media to post to channel and recomputes that
        /// channel. DataRow raises RowChanged after each single column assignment made outside an
        /// edit, so a method that sets many media columns triggers one recompute per column.
        /// </summary>
        private void MediasTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Row != null)
            {
                // A deleted media row can no longer reach its parents through the relations, so
                // the channel saved in RowDeleting is used instead.
                if (e.Row.RowState == DataRowState.Detached ||
                    e.Row.RowState == DataRowState.Deleted)
                {
                    if (_deletedItemsParent != null)
                    {
                        channelTotalInformationReset(_deletedItemsParent);
                        return;
                    }
                }

                DataRow parentPostRow = e.Row.GetParentRow(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].RelationName);
                if (parentPostRow == null)
                    return;

                DataRow grandParentRow = parentPostRow.GetParentRow(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Channel_Episode].RelationName);
                if (grandParentRow == null)
                    return;

                channelTotalInformationReset(grandParentRow);


            }
        }

        /// <summary>
        /// Recomputes a channel's Duration as the sum of its posts' Duration and its Length as the
        /// sum of their Length, skipping deleted or detached posts and the post captured as
        /// _deletedItem. Two posts with Duration 120 and 300 and Length "1000" and "2500" give the
        /// channel Duration 420 and Length 3500; a channel without posts gets 0 for both.
        /// </summary>
        private void channelTotalInformationReset(DataRow channelRow)
        {
            Int64 channelDuration = 0;
            Double channelLength = 0;
            DataRow[] postRows = channelRow.GetChildRows(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Channel_Episode].RelationName);

            if (postRows != null && postRows.Length > 0)
            {
                double temp ;
                foreach (DataRow postRow in postRows)
                {
                    if (postRow.RowState != DataRowState.Detached &&
                        postRow.RowState != DataRowState.Deleted &&
                        postRow != _deletedItem && postRow["Duration"] != null)
                    {
                        try
                        {
                            // The unboxing cast succeeds only when the stored Duration is an
                            // Int64; any other stored type, including double or DBNull, throws,
                            // the exception is swallowed, and the post adds nothing to the
                            // duration.
                            channelDuration += (Int64)postRow["Duration"];
                        }
                        catch
                        {
                        }
                        temp = 0;
                        // Length is read through "as string": a value that is not a string, or
                        // text that does not parse as a number, adds 0.
                        double.TryParse(postRow["Length"] as string, out temp);
                        channelLength += temp;
                    }
                }
            }

            // Both columns are written even when nothing was summed, so a channel whose posts are
            // all gone is reset to zero.
            channelRow["Duration"] = channelDuration;
            channelRow["Length"] = channelLength;
        }
        #endregion

        #region Delete Related Row
        /// <summary>
        /// Channel-(Episodes)-Media Table에서 삭제하는 부분
        /// </summary>
        /// <param name="deleteRows">삭제하는 Channel의 행</param>
        private bool DeleteChannelRows(DataRow[] deleteRows)
        {
            if (deleteRows == null)
                return false;

            foreach (DataRow row in deleteRows)
            {
                // A row in Added state would be detached outright by Delete and never reach the
                // database. Accepting pending changes first makes it Unchanged, so Delete marks it
                // Deleted and the following update can send the delete; pending edits of a
                // Modified row are accepted the same way. The post and media helpers below use the
                // same steps.
                if (row.RowState != DataRowState.Unchanged)
                    row.AcceptChanges();
                row.Delete();
            }

            // Channel deletions are written at once, while the post and media helpers write only
            // when isUpdateDB is true.
            return _hostManager.UpdateTable(_podcastChannelsTableName, deleteRows);
        }

        /// <summary>
        /// Post Table에서 삭제하는 부분
        /// </summary>
        /// <param name="deleteRows">삭제하는 Post들의 행</param>
        private bool DeletePostRows(DataRow[] deleteRows, bool isUpdateDB)
        {
            if (deleteRows == null)
                return false;

            foreach (DataRow row in deleteRows)
            {
                if (row.RowState != DataRowState.Unchanged)
                    row.AcceptChanges();
                row.Delete();
            }

            // With isUpdateDB false the rows stay marked Deleted in memory, so a caller can delete
            // many rows and write the table once. A null array gives false and an empty array
            // true.
            if (isUpdateDB)
                return _hostManager.UpdateTable(_podcastPostsTableName, deleteRows);

            return true;
        }

        /// <summary>
        /// Media Table에서 삭제하는 부분
        /// </summary>
        /// <param name="deleteRows">삭제하는 Media들의 행</param>
        private bool DeleteMediaRows(DataRow[] deleteRows, bool isUpdateDB)
        {
            if (deleteRows == null)
                return false;

            foreach (DataRow row in deleteRows)
            {
                if (row.RowState != DataRowState.Unchanged)
                    row.AcceptChanges();
                row.Delete();
            }

            if (isUpdateDB)
                return _hostManager.UpdateTable(_podcastMediasTableName, deleteRows);

            return true;
        }

        /// <summary>
        /// 채널 리스트 에서 제거 - By ByChannelRelationValue(Channel_DeviceId)
        /// </summary>
        /// <param name="guidValue">제거할 채널 ID</param>
        /// <returns>성공 여부</returns>
        public bool RemoveChannel(string channelRelationValue)
        {
            // Removes a channel found by the Channel_Episode parent column, together with its
            // posts and their media. Children are collected and marked first, while GetChildRows
            // can still reach them from the channel, then the media and post tables are written,
            // then the channel. Returns false for an empty key, when no channel matches, or when
            // an exception is caught; otherwise the result of the channel delete.
            if (string.IsNullOrEmpty(channelRelationValue))
                return false;

            DataRow[] channelRows = ChannelsTable.Select(string.Format("{0} = '{1}'"
                , PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Channel_Episode].ParentColummn
                , _hostManager.MakeArgumentForEqualStatement(channelRelationValue)));

            if (channelRows == null || channelRows.Length <= 0)
                return false;

            try
            {
                // Only the first matching channel's posts and media are collected, though every
                // matching channel row is passed to DeleteChannelRows.
                DataRow channelRow = channelRows[0];
                // Remove Post & Media first..
                DataRow[] postRows = channelRow.GetChildRows(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Channel_Episode].RelationName);
                if (postRows != null && postRows.Length > 0)
                {
                    // Remove All Child Rows
                    foreach (DataRow postRow in postRows)
                    {
                        DataRow[] mediaRows = postRow.GetChildRows(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].RelationName);
                        if (mediaRows != null && mediaRows.Length > 0)
                            DeleteMediaRows(mediaRows, false);
                    }

                    DeletePostRows(postRows, false);

                    // Delete Root Item..
                    _hostManager.UpdateTable(_podcastMediasTableName);
                    _hostManager.UpdateTable(_podcastPostsTableName);
                }

                bool result = DeleteChannelRows(channelRows);
                _hostManager.UpdateTable(_podcastChannelsTableName);

                return result;
            }
            catch (Exception e)
            {
                KiesLogger.Log("[PodcastDB] Remove Channel FAIL! - " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// 채널 리스트 에서 특정 요소 제거 - By ByEpisodeRelationValue(Channel_PostGuid)
        /// </summary>
        /// <param name="guidValue">제거할 채널 ID</param>
        /// <returns>성공 여부</returns>
        public bool RemoveEpisode(string episodeRelationValue)
        {
            if (string.IsNullOrEmpty(episodeRelationValue))
            {
                KiesLogger.Log("[PodcastDB] Remove Channel FAIL! - string is null");
                return false;
            }

            // Episodes are found by the Episode_Media parent column, which can match several post
            // rows; all of them and all their media are marked deleted, and the media table is
            // written before the post table. Returns false for an empty key, when nothing matches,
            // or when an exception is caught.
            DataRow[] postRows = PostsTable.Select(string.Format("{0} = '{1}'"
                , PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].ParentColummn
                , _hostManager.MakeArgumentForEqualStatement(episodeRelationValue)));
            if (postRows == null || postRows.Length <= 0)
                return false;
            try
            {
                foreach (DataRow postRow in postRows)
                {
                    DataRow[] mediaRows = postRow.GetChildRows(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].RelationName);
                    if (mediaRows != null && mediaRows.Length > 0)
                        DeleteMediaRows(mediaRows, false);
                }
                bool temp = DeletePostRows(postRows, false);

                _hostManager.UpdateTable(_podcastMediasTableName);
                _hostManager.UpdateTable(_podcastPostsTableName);

                return temp;
            }
            catch (Exception e)
            {
                KiesLogger.Log("[PodcastDB] Remove Episode FAIL! - " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// 에피소드 리스트에서 특정 다수의 요소 제거
        /// </summary>
        /// <param name="deviceIDs">제거할 에피소드 리스트</param>
        /// <returns>성공 여부</returns>
        public bool RemoveEpisodes(List<string> episodeRelationValues)
        {
            // A null list gives false, and null or empty entries are skipped. Each entry's posts
            // and media are only marked deleted inside the loop and the two tables are written
            // once after it, so an exception on one entry is logged and the remaining entries
            // still proceed.
            if (episodeRelationValues == null)
                return false;

            bool returnValue = true;

            foreach (string episodeRelationValue in episodeRelationValues)
            {
                if (string.IsNullOrEmpty(episodeRelationValue))
                    continue;

                DataRow[] postRows = PostsTable.Select(string.Format("{0} = '{1}'"
                                , PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].ParentColummn
                                , _hostManager.MakeArgumentForEqualStatement(episodeRelationValue)));
                if (postRows != null && postRows.Length > 0)
                {
                    try
                    {
                        foreach (DataRow postRow in postRows)
                        {
                            DataRow[] mediaRows = postRow.GetChildRows(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].RelationName);
                            if (mediaRows != null && mediaRows.Length > 0)
                                DeleteMediaRows(mediaRows, false);
                        }

                        returnValue &= DeletePostRows(postRows, false);
                    }
                    catch (Exception e)
                    {
                        KiesLogger.Log("[PodcastDB] Remove Episode FAIL! - " + e.Message);
                    }
                }
            }

            returnValue &= _hostManager.UpdateTable(_podcastMediasTableName);
            returnValue &= _hostManager.UpdateTable(_podcastPostsTableName);

            return true;
        }

        #endregion
        #region Update Table

        /// <summary>
        /// These four write the pending in-memory changes of one table each; UpdateChannelData,
        /// UpdateEpisodeData, UpdateMediaData on an existing row and MediaInitialize leave their
        /// edits unsaved until one of these or UpdateTable runs.
        /// </summary>
        public bool UpdateChannelsTable()
        {
            return _hostManager.UpdateTable(_podcastChannelsTableName);
        }

        public bool UpdateGroupsTable()
        {
            return _hostManager.UpdateTable(_podcastGroupsTableName);
        }
        public bool UpdateMediasTable()
        {
            return _hostManager.UpdateTable(_podcastMediasTableName);
        }
        public bool UpdatePostsTable()
        {
            return _hostManager.UpdateTable(_podcastPostsTableName);
        }
        #endregion

        #region Update Channel Table

        /// <summary>
        /// Channel Table 갱신
        /// </summary>
        /// <param name="channelInfo">Channel Information</param>
        /// <returns>갱신 성공여부</returns>
        public bool UpdateChannelData(PodcastChannel channelInfo)
        {
            if (channelInfo == null)
                return false;

            // Matches on ChannelURL and updates the row only when exactly one channel has that
            // URL. With none or several, the channel is handed to AddChannel in state Updating
            // instead, and AddChannel refuses a URL that is already stored.
            DataRow[] selectRow = ChannelsTable.Select(string.Format("{0} = '{1}'", "ChannelURL", _hostManager.MakeArgumentForEqualStatement(channelInfo.ChannelURL)));
            bool findResult = false;
            if (selectRow == null || selectRow.Length != 1)
                findResult = false;
            else
                findResult = true;

            try
            {
                if (findResult)
                {
                    DataRow row = selectRow[0];
                    row["ChannelURL"] = channelInfo.ChannelURL;
                    row["Title"] = channelInfo.Title;
                    row["Description"] = channelInfo.Description;
                    row["Summary"] = channelInfo.Summary;
                    row["Link"] = channelInfo.Link;
                    // Dates are stored twice: LastBuildDate as RFC 1123 text ("r", such as "Tue,
                    // 10 Jun 2003 04:00:00 GMT") and LastBuildDateFormat as the UTC DateTime.
                    // LastUpdateDate records the time of this update, not the feed's build time.
                    row["LastBuildDate"] = channelInfo.LastBuildDate.ToUniversalTime().ToString("r");
                    row["LastBuildDateFormat"] = channelInfo.LastBuildDate.ToUniversalTime();
                    row["LastUpdateDate"] = DateTime.Now.ToUniversalTime().ToString("r");
                    row["WebMaster"] = channelInfo.WebMaster;
                    row["ImageURL"] = channelInfo.ImageUrl;
                    row["GroupNID"] = channelInfo.GroupNID;
                    row["Status"] = channelInfo.ChannelState.ToString();
                    row["SortOrder"] = channelInfo.SortOrder;
                    row["SubscriptChannel"] = channelInfo.SubscriptChannel;
                    row["MaintainedPostCount"] = channelInfo.MaintainedPostCount;
                    row["Category"] = channelInfo.Category;
                    row["LocalImagePath"] = channelInfo.LocalImagePath;
                    row["ChannelImage"] = channelInfo.ThumbnailImage;
                }
                else
                {
                    // Changes to an existing row are not written here; the new-channel path, by
                    // contrast, writes its row inside AddChannel.
                    channelInfo.ChannelState = ChannelStatus.Updating;
                    AddChannel(channelInfo);
                }
            }
            catch (Exception ex)
            {
                KiesLogger.Log("[PodcastDB] Update Channel FAIL!! - " + ex.Message);
                return false;
            }
            return true;
        }
        #endregion
        #region Update Post Table
        /// <summary>
        /// Post Table 갱신
        /// </summary>
        /// <param name="postInfo">Post Information</param>
        /// <returns>갱신 성공여부</returns>
        public bool UpdateEpisodeData(PodcastEpisode episodeInfo)
        {
            if (episodeInfo == null)
                return false;

            // Looks up the post by PostGuid and updates it only when exactly one row matches;
            // otherwise the episode is added through AddPost as Delivered1, which AddPost lowers
            // to NotDownloaded when the media has no file path. In both cases the media then goes
            // to UpdateMediaData, and a null media makes the whole call return false.
            DataRow[] selectRow = PostsTable.Select(string.Format("{0} = '{1}'", "PostGuid", _hostManager.MakeArgumentForEqualStatement(episodeInfo.PostGuid)));
            bool findResult = false;
            if (selectRow == null || selectRow.Length != 1)
                findResult = false;
            else
                findResult = true;

            try
            {
                if (findResult)
                {
                    DataRow row = selectRow[0];
                    row["Guid"] = episodeInfo.Guid;
                    row["ChannelURL"] = episodeInfo.ChannelURL;
                    row["Title"] = episodeInfo.Title;
                    row["SubTitle"] = episodeInfo.SubTitle;
                    row["Description"] = episodeInfo.Description;
                    row["Author"] = episodeInfo.Author;
                    row["Summary"] = episodeInfo.Summary;
                    row["Keywords"] = episodeInfo.KeyWords;
                    row["Link"] = episodeInfo.Link;
                    row["Rating"] = episodeInfo.Rating;
                    row["PublishDate"] = episodeInfo.PublishDate.ToUniversalTime().ToString("r");
                    row["PublishDateFormat"] = episodeInfo.PublishDate.ToUniversalTime().ToString("s");
                    row["Status"] = episodeInfo.Status.ToString();
                    row["PostGuid"] = episodeInfo.PostGuid.ToString();
                }
                else
                {
                    episodeInfo.Status = PodcastPostItemStatus.Delivered1;
                    AddPost(episodeInfo);
                }

                if (!UpdateMediaData(episodeInfo.Media))
                    return false;
            }
            catch (Exception ex)
            {
                KiesLogger.Log("[PodcastDB] Update Episode FAIL!! - " + ex.Message);
                return false;
            }
            return true;
        }
        #endregion
        #region Update Media Table

        /// <summary>
        /// Media Table 갱신
        /// </summary>
        /// <param name="mediaInfo">Media Information</param>
        /// <returns>갱신 성공여부</returns>
        public bool UpdateMediaData(PodcastMedia mediaInfo)
        {
            if (mediaInfo == null)
                return false;

            // Matches on Url and updates the row only when exactly one media row has that URL; the
            // post below receives the same Duration, DetailMediaType and Length so the one-to-one
            // pair stays equal.
            DataRow[] selectRow = MediasTable.Select(string.Format("{0} = '{1}'", "Url", _hostManager.MakeArgumentForEqualStatement(mediaInfo.URL)));
            bool findResult = false;
            if (selectRow == null || selectRow.Length != 1)
                findResult = false;
            else
                findResult = true;

            DataRow postRow;
            try
            {
                if (findResult)
                {
                    DataRow row = selectRow[0];
                    row["PostNID"] = mediaInfo.PostNID;
                    row["Url"] = mediaInfo.URL;
                    row["Length"] = mediaInfo.Length;
                    row["Type"] = mediaInfo.Type;
                    // Duration is stored as a number of seconds, so a TimeSpan of 1 minute 30
                    // seconds becomes 90. Each of these assignments raises RowChanged, and the
                    // media handler recomputes the parent channel's totals every time.
                    row["Duration"] = mediaInfo.Duration.TotalSeconds;
                    row["FilePath"] = mediaInfo.FilePath;
                    row["DetailMediaType"] = mediaInfo.DetailMediaType.ToString();
                    row["DetailMediaTypeString"] = mediaInfo.DetailMediaTypeString;
                    row["DRMProperty"] = mediaInfo.DrmProperty.ToString();
                    row["BitRate"] = mediaInfo.BitRate;
                    row["SamplingRate"] = mediaInfo.SamplingRate;
                    row["AudioCodec"] = mediaInfo.AudioCodec;
                    row["VideoCodec"] = mediaInfo.VideoCodec;
                    row["DownloadDate"] = mediaInfo.DownloadDate;
                    row["LastPlayDate"] = mediaInfo.LastPlayDate;
                    row["PostGuid"] = mediaInfo.PostGuid.ToString();

                    // 1:1 관계 이므로, Grand Parent 행도 정보 변경..

                    postRow = row.GetParentRow(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].RelationName);
                    if (postRow != null)
                    {
                        try
                        {
                            postRow["Duration"] = mediaInfo.Duration.TotalSeconds;
                            postRow["DetailMediaType"] = mediaInfo.DetailMediaType.ToString();
                            postRow["Length"] = mediaInfo.Length;
                        }
                        catch
                        {
                            OBRARENLogger.Log("[PodcastDB] Update Episode - Update Episode Failed");
                        }
                    }
                }
                else
                {
                    // A Url with no media row, or with several, goes to AddMediaInfo, which links
                    // the first row already holding that Url to the given PostNID instead of
                    // adding a second row.
                    AddMediaInfo(mediaInfo);
                }
            }
            catch (Exception ex)
            {
                KiesLogger.Log("[PodcastDB] Update Episode FAIL!! - " + ex.Message);
                return false;
            }
            return true;
        }
        #endregion
        #region Setup Value

        /// <summary>
        /// Stamps the first media row with this FilePath with the current local time as
        /// culture-formatted text and writes only that row. It reads the cached media table field
        /// directly, so MediasTable must have been read at least once before.
        /// </summary>
        public bool SetLastPlayDateTime(string filePath)
        {
            DataRow[] mediaArray = _podcastMediasTable.Select(string.Format("{0} = '{1}'", "FilePath", _hostManager.MakeArgumentForEqualStatement(filePath)));

            if (mediaArray == null || mediaArray.Length == 0)
                return false;

            mediaArray[0]["LastPlayDate"] = DateTime.Now.ToString();

            return _hostManager.UpdateTable(_podcastMediasTableName, mediaArray);
        }

        #endregion

        #region GetValue

        /// <summary>
        /// Post Table에 값이 있는지 체크
        /// </summary>
        /// <param name="checkGuid">체크 Guid(Channel URL + Item Guid + Item Link)</param>
        /// <returns>체크 결과</returns>
        public bool IsExistPost(string checkGuid)
        {
            // A post counts as existing only when some post with this PostGuid has at least one
            // media child; a post row stored without media gives false.
            DataRow[] postRows = _podcastPostsTable.Select(string.Format("{0} = '{1}'", "PostGuid", _hostManager.MakeArgumentForEqualStatement(checkGuid)));

            if (postRows == null || postRows.Length == 0)
                return false;

            bool result = false;

            foreach (DataRow row in postRows)
            {
                DataRow[] mediaRows = row.GetChildRows(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].RelationName);

                if (mediaRows != null && mediaRows.Length > 0)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Channel의 Row를 반환하는 메서드
        /// 2010.04.20
        /// </summary>
        /// <param name="channelURL">채널의 URL</param>
        /// <returns>채널의 Row, 실패시 NULL</returns>
        public DataRow GetChannelRow(String channelURL)
        {
            // Returns the first channel whose ChannelURL equals the argument, or null. It reads
            // the cached field, so the channel table must have been loaded through ChannelsTable
            // first; GetPostRow below does the same on PostGuid with the post table.
            DataRow[] channelRow = _podcastChannelsTable.Select(
                string.Format("{0} = '{1}'",
                    "ChannelURL",
                        _hostManager.MakeArgumentForEqualStatement(channelURL)));

            if (channelRow == null || channelRow.Length == 0)
                return null;

            return channelRow[0];
        }
        /// <summary>
        /// Podcast 항목 Row 리턴. (채널 URL + Episode의 Guid + Episode의 Link 를 조합한 PostGuid 사용)
        /// </summary>
        /// <param name="channelURL">Podcast.EpisodeInfo.Guid</param>
        /// <returns>채널의 Row, 실패시 NULL</returns>    
        public DataRow GetPostRow(string checkGuid)
        {
            DataRow[] postRow = _podcastPostsTable.Select(
                string.Format("{0} = '{1}'",
                    "PostGuid",
                        _hostManager.MakeArgumentForEqualStatement(checkGuid)));

            if (postRow == null || postRow.Length == 0)
                return null;

            return postRow[0];
        }

        #endregion
        #region Initialize Value

        /// <summary>
        /// Resets the media row having the same Url as the given row to its not-downloaded values
        /// and resets its post to match. Only a Url held by exactly one media row is reset,
        /// otherwise the call gives false; nothing is written to the database here.
        /// </summary>
        public bool MediaInitialize(DataRow mediaInfo)
        {
            if (mediaInfo == null)
                return false;

            DataRow[] selectRow = MediasTable.Select(string.Format("{0} = '{1}'", "Url", _hostManager.MakeArgumentForEqualStatement(mediaInfo["Url"].ToString())));
            if (selectRow == null || selectRow.Length != 1)
                return false;

            try
            {
                DataRow row = selectRow[0];
                // The values describe media that was never downloaded: zero size, duration, bit
                // rate and sampling rate, no path or codecs, MT_UNKNOWN type and MinValue dates;
                // the post is set back to NotDownloaded with 0 percent.
                row["Length"] = 0;
                row["Duration"] = 0;
                row["FilePath"] = null;
                row["DetailMediaType"] = "MT_UNKNOWN";
                row["DetailMediaTypeString"] = null;
                row["BitRate"] = 0;
                row["SamplingRate"] = 0;
                row["AudioCodec"] = null;
                row["VideoCodec"] = null;
                row["DownloadDate"] = DateTime.MinValue;
                row["LastPlayDate"] = DateTime.MinValue;
                // 1:1 관계(Post-Media) 이므로, 상위 Post아이템도 Media 정보에 맞게 초기화를 해준다.
                DataRow parentRow = row.GetParentRow(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].RelationName);
                if (parentRow != null)
                {
                    try
                    {
                        parentRow["Duration"] = 0;
                        parentRow["DetailMediaType"] = "MT_UNKNOWN";
                        parentRow["DownloadPercentage"] = 0;
                        parentRow["Length"] = 0;
                        parentRow["Status"] = PodcastPostItemStatus.NotDownloaded.ToString();
                    }
                    catch
                    {
                        OBRARENLogger.Log("[PodcastDB] Intialize Episode - Intialize Episode Failed");
                    }
                }
            }
            catch (Exception ex)
            {
                KiesLogger.Log("[PodcastDB] Intialize Episode FAIL!! - " + ex.Message);
                return false;
            }
            return true;
        }

        #endregion

        public void LoadTableSchemaXML()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// 채널 URL과 채널 ID, 채널 비밀번호로 인터넷에서 실행하기 위한 메서드
        /// </summary>
        /// <param name="channelURL">인터넷에 실행할 채널 URL</param>
        /// <param name="channelID">채널 ID</param>
        /// <param name="channelPW">채널 비밀번호</param>
        private String GetWebRequest(string channelURL, String channelID, String channelPW)
        {
            // Downloads the feed at channelURL with a GET request and reads the body as UTF-8.
            // Returns the body, or an empty string when the request fails, in which case
            // hasException names the failure category: timeout, name resolution, no response, a
            // gateway or request-timeout status, or a non-web exception with its text.
            String podcastResponseString = string.Empty;
            this.hasException = string.Empty;
            try
            {
                // The 30-second limit applies to getting the response and, set again on the
                // stream, to each read of the body.
                int timeout = 30 * 1000;
                var request = WebRequest.Create(channelURL) as HttpWebRequest;

                if (request != null)
                {
                    // Credentials are attached only when both ID and password are non-empty; the
                    // AddItem overloads always pass empty strings.
                    if (!String.IsNullOrEmpty(channelID) && !String.IsNullOrEmpty(channelPW))
                    {
                        request.Credentials = new NetworkCredential(channelID, channelPW);
                    }
                    request.Timeout = timeout;
                    request.Method = "GET";
                    request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.1; Trident/4.0; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; .NET4.0C; MS-RTC LM 8; Tablet PC 2.0)";

                    // GetResponse throws WebException for HTTP error statuses as well as for
                    // network errors, so every failed request ends in the catch blocks below.
                    var response = request.GetResponse() as HttpWebResponse;

                    if (response != null)
                    {
                        Stream responseStream = response.GetResponseStream();
                        responseStream.ReadTimeout = timeout;

                            using (StreamReader reader = new StreamReader(responseStream, System.Text.Encoding.UTF8))
                                podcastResponseString = reader.ReadToEnd();
                    }
                }
            }
            catch (WebException ex)
            {
                // The AddItem overloads only test whether the flag is non-empty. A response whose
                // status is not one of the checks below, such as 404, leaves the flag empty, so
                // the caller sees only the empty body.
                if (ex.Status == WebExceptionStatus.Timeout)
                    this.hasException = "TimeoutException";

                if (ex.Status == WebExceptionStatus.NameResolutionFailure)
                    this.hasException = "NameResolutionFailureException";

                var failedResponse = ex.Response as HttpWebResponse;

                if (failedResponse == null)
                    this.hasException = "NoResponseException";

                if (failedResponse != null)
                {
                    if (failedResponse.StatusCode == HttpStatusCode.BadGateway ||
                        failedResponse.StatusCode == HttpStatusCode.GatewayTimeout ||
                        failedResponse.StatusCode == HttpStatusCode.RequestTimeout)
                        this.hasException = "EtcException";
                }
            }
            catch (Exception e)
            {
                this.hasException = "NotWebException - " + e.ToString();
            }

            return podcastResponseString;
        }

        /// <summary>
        /// 모바일웹에 요청해서 받아온 응답으로 채널리스트, 에피소드리스트 를 생성함
        /// </summary>
        /// <param name="podcastURL">인터넷에 실행한 채널 URL</param>
        /// <param name="responseXML">WebRequest에 대한 해당채널 URL의 응답결과 XML</param>
        /// <returns>생성된 채널 리스트</returns>
        private bool GetChannelAndEpisodeInfoFromXML(string podcastURL, string responseXML)
        {
            // Parses the feed text into the shared channelInfo field, which the caller must have
            // created, filling title, description, category, image URL and one episode per item
            // that has an enclosure. Each episode gets the channel's URL, title and category and a
            // PostGuid of the same form ValidateTables builds. Returns false when the XML does not
            // parse or anything else throws; the AddItem callers ignore the result and test the
            // episode collection instead.
            bool isRSS2 = true;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(responseXML);

                #region XML 파신

                XmlNode rssNode = null;
                // The root is either an rss element (RSS 2.0) or an rdf:RDF element (RSS 1.0). The
                // flag records which, because RSS 1.0 puts its item elements next to the channel
                // element rather than inside it; a root element without children is not used.
                for (int i = 0; i < doc.ChildNodes.Count; i++)
                {
                    if (doc.ChildNodes[i].Name == "rss" && doc.ChildNodes[i].ChildNodes.Count > 0)
                    {
                        rssNode = doc.ChildNodes[i];
                        break;
                    }
                    else if (doc.ChildNodes[i].Name == "rdf:RDF" && doc.ChildNodes[i].ChildNodes.Count > 0)
                    {
                        rssNode = doc.ChildNodes[i];
                        isRSS2 = false;
                    }
                }

                if (rssNode != null)
                {
                    // 채널을 찾아서
                    XmlNode channelNode = null;
                    // Only the first channel element that has children is used; without one,
                    // channelInfo is left untouched and no episodes are produced.
                    for (int i = 0; i < rssNode.ChildNodes.Count; i++)
                    {
                        if (rssNode.ChildNodes[i].Name == "channel" && rssNode.ChildNodes[i].ChildNodes.Count > 0)
                        {
                            channelNode = rssNode.ChildNodes[i];
                            break;
                        }
                    }

                    if (channelNode != null)
                    {
                        // 채널 정보를 채우고,
                        channelInfo.ChannelURL = podcastURL;
                        // A new episode collection is created on every parse, so episodes from an
                        // earlier feed held in the same channelInfo are dropped.
                        channelInfo.ChannelItemCollection = new System.Collections.ObjectModel.ObservableCollection<PodcastEpisode>();

                        // 채널에 포함된 에피소드 리스트를 채운다.
                        for (int i = 0; i < channelNode.ChildNodes.Count; i++)
                        {
                            switch (channelNode.ChildNodes[i].Name)
                            {
                                case "title":
                                    channelInfo.Title = channelNode.ChildNodes[i].InnerText;
                                    break;

                                case "link":
                                    channelInfo.Link = channelInfo.ChannelURL;   // 아이폰 API 간소화를 위해 요청받은 채널 URL로 대체함.
                                    break;

                                case "description":
                                    channelInfo.Description = channelNode.ChildNodes[i].InnerText;
                                    break;

                                case "category":
                                    channelInfo.Category = channelNode.ChildNodes[i].InnerText;
                                    break;

                                // The image URL comes from the href attribute of itunes:image, and
                                // the element is read only when that attribute exists.
                                case "itunes:image":
                                    if (channelNode.ChildNodes[i].Attributes.GetNamedItem("href") != null)
                                        channelInfo.ImageUrl = channelNode.ChildNodes[i].Attributes["href"].Value;
                                    break;

                                case "itunes:link":
                                    channelInfo.ImageUrl = channelNode.ChildNodes[i].Attributes["href"].Value;
                                    break;
                                // Items without an enclosure come back null from GetPostItem and
                                // are skipped. Title and category are copied when the item is
                                // reached, so an item placed before the channel's title or
                                // category elements gets whatever had been read so far.
                                case "item":
                                    PodcastEpisode postItem1 = GetPostItem(channelNode.ChildNodes[i]);
                                    if (postItem1 != null)
                                    {
                                        postItem1.ChannelURL = channelInfo.ChannelURL;
                                        postItem1.ChannelTitle = channelInfo.Title;
                                        postItem1.Category = channelInfo.Category;
                                        // PostGuid is the channel URL followed by the item guid,
                                        // or its link when it has none. This matches the key that
                                        // ValidateTables builds for stored posts, so a re-fetched
                                        // episode finds its existing row.
                                        postItem1.PostGuid = channelInfo.ChannelURL + (string.IsNullOrEmpty(postItem1.Guid) ? postItem1.Link : postItem1.Guid);
                                        postItem1.Media.PostGuid = postItem1.PostGuid;
                                        channelInfo.ChannelItemCollection.Add(postItem1);
                                    }
                                    break;
                            }
                        }

                        // RSS 1.0 feeds are scanned a second time at root level for their item
                        // elements, each treated the same way as items inside the channel.
                        if (isRSS2 == false)
                        {
                            for (int j = 0; j < rssNode.ChildNodes.Count; j++)
                            {
                                switch (rssNode.ChildNodes[j].Name)
                                {
                                        
                                    case "item":
                                        PodcastEpisode postItem = GetPostItem(rssNode.ChildNodes[j]);
                                        if (postItem != null)
                                        {
                                            postItem.ChannelURL = channelInfo.ChannelURL;
                                            postItem.ChannelTitle = channelInfo.Title;
                                            postItem.Category = channelInfo.Category;
                                            postItem.PostGuid = channelInfo.ChannelURL + (string.IsNullOrEmpty(postItem.Guid) ? postItem.Link : postItem.Guid);
                                            postItem.Media.PostGuid = postItem.PostGuid;
                                            channelInfo.ChannelItemCollection.Add(postItem);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }

                #endregion
            }
            catch (XmlException ex)
            {
                OBRARENLogger.Log("[PodcastDB] - XmlException" + ex.ToString());
                return false;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[PodcastDB] - Exception" + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// With one file this is the single-file AddItem. With several, files take the full
        /// single-file path (tag read, feed download, parse and add) until one succeeds; each later
        /// file is instead matched by its tag title against the episodes of the channel parsed most
        /// recently, with no new download. Returns true if any single-file add succeeded.
        /// </summary>
        public bool AddItem(System.Collections.Generic.List<string> fileList)
        {
            if (fileList == null || fileList.Count == 0)
            {
                OBRARENLogger.Log("[PodcastDB] - File List is null or empty");
                return false;
            }

            if (fileList.Count == 1)
                return AddItem(fileList[0]);
            else
            {
                bool returnValue = false;
                // Cleared so the first file takes the full path and no channel from an earlier
                // call is reused.
                channelInfo = null;

                for (int i = 0; i < fileList.Count; i++)
                {
                    if (!returnValue || channelInfo == null || channelInfo.ChannelItemCollection == null)
                        returnValue |= AddItem(fileList[i]);
                    else
                    {
                        foreach (PodcastEpisode episodeInfo in channelInfo.ChannelItemCollection)
                        {
                            // The file's tags are read again for every episode compared, and
                            // always through the MP3 reader; a file whose title equals no episode
                            // title changes nothing.
                            MusicInfo tempMusicInfo = new MusicInfo(fileList[i]);

                            using (MP3FileInfo mp3Info = new MP3FileInfo())
                                mp3Info.GetFileInfo(ref tempMusicInfo);

                            if (episodeInfo.Title.Equals(tempMusicInfo.Title))
                            {
                                episodeInfo.Status = PodcastPostItemStatus.Delivered1;
                                episodeInfo.Media.FilePath = tempMusicInfo.FilePath;
                                // The media row is found by PostNID equal to the episode's NID and
                                // gets the file path, written at once; the status and path set on
                                // the episode object stay in memory. NID is filled on an episode
                                // only by AddPost when it inserts the post.
                                foreach (DataRow postRow in MediasTable.Rows)
                                {
                                    if (episodeInfo.NID == int.Parse(postRow["PostNID"].ToString()))
                                    {
                                        postRow["FilePath"] = tempMusicInfo.FilePath;
                                        _hostManager.UpdateTable(this.MediasTable.TableName, postRow);
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Registers one podcast file: its media type selects the audio or video branch, a tag
        /// gives the feed URL, the feed is downloaded and parsed into channelInfo, the channel is
        /// added, and the episode matching the file is added or updated with the file path and
        /// status Delivered1. Returns false when the file cannot be read, carries no feed URL, the
        /// download fails or returns nothing, or the feed has no episodes.
        /// </summary>
        public bool AddItem(string filePath)
        {
            // Audio is tested first, so a file whose type flags include both audio and video is
            // handled as audio; a file with neither flag skips both branches.
            EMediaType fileMediaType = FormatManager.RetrieveFileMediaType(filePath);

            if ((fileMediaType & EMediaType.MT_AUDIO) == EMediaType.MT_AUDIO)
            {
                MusicInfo mInfo = new MusicInfo(filePath);

                // MP3 File Information
                bool result = false;
                using (MP3FileInfo mp3Info = new MP3FileInfo())
                    result = mp3Info.GetFileInfo(ref mInfo);

                if (!result)
                {
                    OBRARENLogger.Log("[PodcastDB] - "+filePath+" is Invalid MP3");
                    return false;
                }

                // The feed URL comes from ITunesPodcastURL, falling back to QuavilorPodcastURL
                // when the first is empty.
                string podcastURL = (string.IsNullOrEmpty(mInfo.ITunesPodcastURL)) ? mInfo.QuavilorPodcastURL : mInfo.ITunesPodcastURL;

                if (String.IsNullOrEmpty(podcastURL))
                {
                    OBRARENLogger.Log("[PodcastDB] - " + filePath + " doesn't have Podcast URL");
                    return false;
                }

                // A new channel object for each file; GetChannelAndEpisodeInfoFromXML fills this
                // field rather than a local variable.
                channelInfo = new PodcastChannel();

                string podcastResponseString = GetWebRequest(podcastURL, string.Empty, string.Empty);
                if (!string.IsNullOrEmpty(hasException))
                {
                    OBRARENLogger.Log("[PodcastDB] - WebRequest has Exception");
                    return false;
                }
                else if (string.IsNullOrEmpty(podcastResponseString))
                {
                    OBRARENLogger.Log("[PodcastDB] - Response has No XML");
                    return false;
                }

                // The parse result is not checked; a failed parse shows up as an empty or missing
                // episode collection in the test below.
                GetChannelAndEpisodeInfoFromXML(podcastURL, podcastResponseString);

                if (channelInfo.ChannelItemCollection != null && channelInfo.ChannelItemCollection.Count > 0)
                {
                    // AddChannel returns false when the URL is already stored; that result is
                    // ignored, so a file from an already subscribed channel still gets its episode
                    // added.
                    AddChannel(channelInfo);
                    foreach (PodcastEpisode postItem in channelInfo.ChannelItemCollection)
                    {
                        // The audio file's episode is the one whose enclosure URL equals the
                        // download URL in its tags. Setting updatePost lets AddPost update a post
                        // that is already stored instead of returning without changes; the episode
                        // description is replaced by the file's comment tag.
                        if (postItem.Media != null && postItem.Media.URL != null && postItem.Media.URL.Equals(mInfo.EpisodeDownloadURL))
                        {
                            updatePost = true;
                            if (postItem.Media != null)
                                postItem.Media.FilePath = mInfo.FilePath;
                            postItem.Status = PodcastPostItemStatus.Delivered1;
                            postItem.Media.Duration = TimeSpan.FromSeconds(mInfo.PlayLength);
                            postItem.Media.DetailMediaType = EMediaType.MT_AUDIO;
                            postItem.Description = mInfo.Comment;
                            AddPost(postItem);
                        }
                    }
                }
                else
                {
                    OBRARENLogger.Log("[PodcastDB] - " + podcastURL + " doesn't have Episode");
                    return false;
                }
            }
            else if ((fileMediaType & EMediaType.MT_VIDEO) == EMediaType.MT_VIDEO)
            {
                // Video files are read with VideoFileInfo; the feed URL comes from ChannelURL in
                // their metadata, and an episode matches when its enclosure URL or its guid equals
                // the file's EpisodeURL.
                VideoInfo mInfo = new VideoInfo(filePath);

                // MP4 File Information
                bool result = false;
                VideoFileInfo vInfo = new VideoFileInfo();
                result = vInfo.GetFileInfo(ref mInfo, false, true);

                if (!result)
                {
                    OBRARENLogger.Log("[PodcastDB] - " + filePath + " is Invalid Video");
                    return false;
                }

                // Podcast 정보를 가지고 있는지 Check
                String podcastURL = null;

                if (!String.IsNullOrEmpty(mInfo.ChannelURL))
                    podcastURL = mInfo.ChannelURL;

                if (String.IsNullOrEmpty(podcastURL))
                {
                    OBRARENLogger.Log("[PodcastDB] - " + filePath + " doesn't have Podcast URL");
                    return false;
                }

                channelInfo = new PodcastChannel();

                string podcastResponseString = GetWebRequest(podcastURL, string.Empty, string.Empty);
                if (!string.IsNullOrEmpty(hasException))
                {
                    OBRARENLogger.Log("[PodcastDB] - WebRequest has Exception");
                    return false;
                }
                else if (string.IsNullOrEmpty(podcastResponseString))
                {
                    OBRARENLogger.Log("[PodcastDB] - Response has No XML");
                    return false;
                }

                GetChannelAndEpisodeInfoFromXML(podcastURL, podcastResponseString);

                if (channelInfo.ChannelItemCollection != null && channelInfo.ChannelItemCollection.Count > 0)
                {
                    AddChannel(channelInfo);

                    foreach (PodcastEpisode postItem in channelInfo.ChannelItemCollection)
                    {
                        if (postItem.Media != null && postItem.Media.URL != null)
                        {
                            if (postItem.Media.URL.Equals(mInfo.EpisodeURL) || postItem.Guid.Equals(mInfo.EpisodeURL))
                            {
                                updatePost = true;

                                if (postItem.Media != null)
                                    postItem.Media.FilePath = mInfo.FilePath;

                                postItem.Status = PodcastPostItemStatus.Delivered1;
                                postItem.Media.Duration = TimeSpan.FromSeconds(mInfo.PlayLength);
                                postItem.Media.DetailMediaType = EMediaType.MT_VIDEO;

                                AddPost(postItem);
                            }
                        }
                    }
                }
                else
                {
                    OBRARENLogger.Log("[PodcastDB] - " + podcastURL + " doesn't have Episode");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For Force Registering PodcastChannel from RSS that download on SmartUpdate.
        /// 2011.06. 00:00
        /// </summary>
        /// <param name="filePath">File Path</param>
        /// <param name="vInfo">VideoInfo</param>
        /// <returns>Succeed to add DataRow</returns>
        public bool AddItem(string filePath, VideoInfo vInfo)
        {
            // Same flow as the single-file AddItem, except that feed and episode data come from
            // vInfo rather than the file's own tags. For audio the file must still parse as MP3,
            // after which vInfo's channel URL, episode URL, path and play length replace the tag
            // values; an empty feed response still registers a placeholder channel.
            EMediaType fileMediaType = FormatManager.RetrieveFileMediaType(filePath);

            if ((fileMediaType & EMediaType.MT_AUDIO) == EMediaType.MT_AUDIO)
            {
                MusicInfo mInfo = new MusicInfo(filePath);

                // MP3 File Information
                bool result = false;
                using (MP3FileInfo mp3Info = new MP3FileInfo())
                    result = mp3Info.GetFileInfo(ref mInfo);

                if (!result)
                {
                    OBRARENLogger.Log("[PodcastDB] - " + filePath + " is Invalid MP3");
                    return false;
                }

                // vInfo.ChannelURL goes into QuavilorPodcastURL, so it is used only when the file
                // has no ITunesPodcastURL tag of its own.
                mInfo.QuavilorPodcastURL = vInfo.ChannelURL;
                mInfo.EpisodeDownloadURL = vInfo.EpisodeURL;
                mInfo.FilePath = vInfo.FilePath;
                mInfo.PlayLength = vInfo.PlayLength;

                string podcastURL = (String.IsNullOrEmpty(mInfo.ITunesPodcastURL)) ? mInfo.QuavilorPodcastURL : mInfo.ITunesPodcastURL;

                if (String.IsNullOrEmpty(podcastURL))
                {
                    OBRARENLogger.Log("[PodcastDB] - " + filePath + " doesn't have Podcast URL");

                    if (String.IsNullOrEmpty(podcastURL))
                        return false;
                }

                channelInfo = new PodcastChannel();

                string podcastResponseString = GetWebRequest(podcastURL, string.Empty, string.Empty);

                if (!string.IsNullOrEmpty(hasException))
                {
                    OBRARENLogger.Log("[PodcastDB] - WebRequest has Exception");
                    return false;
                }
                else if (string.IsNullOrEmpty(podcastResponseString))
                {
                    // When the request succeeds but the body is empty, the channel is still stored
                    // with its URL as title, state NotExist and subscribed, so it appears in the
                    // list; the method nevertheless returns false.
                    OBRARENLogger.Log("[PodcastDB] - Response has No XML");
                    channelInfo.ChannelURL = podcastURL;
                    channelInfo.Title = podcastURL;
                    channelInfo.ChannelState = ChannelStatus.NotExist;
                    channelInfo.SubscriptChannel = true;

                    AddChannel(channelInfo);
                    return false;
                }

                GetChannelAndEpisodeInfoFromXML(podcastURL, podcastResponseString);

                if (channelInfo.ChannelItemCollection != null && channelInfo.ChannelItemCollection.Count > 0)
                {
                    // Counts the episodes that matched this file so the channel can be marked
                    // expanded afterwards.
                    int updateCount = 0;
                    AddChannel(channelInfo);

                    foreach (PodcastEpisode postItem in channelInfo.ChannelItemCollection)
                    {
                        if (postItem.Media != null && postItem.Media.URL != null)
                        {
                            if (postItem.Media.URL.Equals(mInfo.EpisodeDownloadURL))
                            {
                                updatePost = true;

                                if (postItem.Media != null)
                                    postItem.Media.FilePath = mInfo.FilePath;

                                postItem.Status = PodcastPostItemStatus.Delivered1;
                                postItem.Media.Duration = TimeSpan.FromSeconds(mInfo.PlayLength);
                                postItem.Media.DetailMediaType = EMediaType.MT_AUDIO;

                                AddPost(postItem);
                                updateCount++;
                            }
                        }
                    }

                    // When at least one episode matched, the channel row is marked expanded in
                    // memory only; the change is not written here.
                    if (updateCount > 0)
                    {
                        DataRow[] updatingRow = this.ChannelsTable.Select(String.Format("{0} = '{1}'", "ChannelURL", _hostManager.MakeArgumentForEqualStatement(channelInfo.ChannelURL)));

                        if (updatingRow != null && updatingRow.Length > 0)
                        {
                            updatingRow[0]["IsExpanded"] = true;
                        }
                    }
                }
                else
                {
                    OBRARENLogger.Log("[PodcastDB] - " + podcastURL + " doesn't have Episode");
                    return false;
                }
            }
            else if ((fileMediaType & EMediaType.MT_VIDEO) == EMediaType.MT_VIDEO)
            {
                VideoInfo mInfo = new VideoInfo(filePath);

                // MP4 File Information
                bool result = false;
                VideoFileInfo vInfo2 = new VideoFileInfo();
                result = vInfo2.GetFileInfo(ref mInfo, false, true);

                if (!result)
                {
                    OBRARENLogger.Log("[PodcastDB] - " + filePath + " is Invalid Video");
                    return false;
                }

                // For video the parsed file only proves the file is readable; its metadata is then
                // replaced by the caller's vInfo, whose ChannelURL, EpisodeURL, FilePath and
                // PlayLength drive the rest.
                mInfo = vInfo;

                // Podcast 정보를 가지고 있는지 Check
                String podcastURL = null;

                if (!String.IsNullOrEmpty(mInfo.ChannelURL))
                    podcastURL = mInfo.ChannelURL;

                if (String.IsNullOrEmpty(podcastURL))
                {
                    OBRARENLogger.Log("[PodcastDB] - " + filePath + " doesn't have Podcast URL");
                    return false;
                }

                channelInfo = new PodcastChannel();

                string podcastResponseString = GetWebRequest(podcastURL, string.Empty, string.Empty);

                if (!string.IsNullOrEmpty(hasException))
                {
                    OBRARENLogger.Log("[PodcastDB] - WebRequest has Exception");
                    return false;
                }
                else if (string.IsNullOrEmpty(podcastResponseString))
                {
                    OBRARENLogger.Log("[PodcastDB] - Response has No XML");
                    return false;
                }

                GetChannelAndEpisodeInfoFromXML(podcastURL, podcastResponseString);

                if (channelInfo.ChannelItemCollection != null && channelInfo.ChannelItemCollection.Count > 0)
                {
                    AddChannel(channelInfo);

                    foreach (PodcastEpisode postItem in channelInfo.ChannelItemCollection)
                    {
                        if (postItem.Media != null && postItem.Media.URL != null)
                        {
                            if (postItem.Media.URL.Equals(mInfo.EpisodeURL) || postItem.Guid.Equals(mInfo.EpisodeURL))
                            {
                                updatePost = true;

                                if (postItem.Media != null)
                                    postItem.Media.FilePath = mInfo.FilePath;

                                postItem.Status = PodcastPostItemStatus.Delivered1;
                                postItem.Media.Duration = TimeSpan.FromSeconds(mInfo.PlayLength);
                                postItem.Media.DetailMediaType = EMediaType.MT_VIDEO;

                                AddPost(postItem);
                            }
                        }
                    }
                }
                else
                {
                    OBRARENLogger.Log("[PodcastDB] - " + podcastURL + " doesn't have Episode");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 에피소드 객체 생성
        /// </summary>
        /// <param name="postItemNode">XML Node</param>
        /// <returns>생성된 에피소드</returns>
        private PodcastEpisode GetPostItem(XmlNode postItemNode)
        {
            // Builds an episode from one item element. Only an enclosure makes the item valid;
            // without one null is returned and the feed parser skips the item. Child elements with
            // other names are ignored, and a repeated element keeps its last value.
            PodcastEpisode postItem = new PodcastEpisode();
            bool isValidItem = false;

            for (int i = 0; i < postItemNode.ChildNodes.Count; i++)
            {
                switch (postItemNode.ChildNodes[i].Name)
                {
                    case "title":
                        postItem.Title = postItemNode.ChildNodes[i].InnerText;
                        break;
                    case "description":
                        postItem.Description = postItemNode.ChildNodes[i].InnerText;
                        break;
                    case "link":
                        postItem.Link = postItemNode.ChildNodes[i].InnerText;
                        break;
                    case "author":
                        postItem.Author = postItemNode.ChildNodes[i].InnerText;
                        break;
                    case "pubDate":
                        // The pubDate text becomes a UTC DateTime through
                        // GetLocalDateTimeFromRFCString, or DateTime.MinValue when it cannot be
                        // read.
                        postItem.PublishDate = GetLocalDateTimeFromRFCString(postItemNode.ChildNodes[i].InnerText);
                        break;
                    case "guid":
                        postItem.Guid = postItemNode.ChildNodes[i].InnerText;
                        break;
                    // The url and type attributes are required: a missing one throws a
                    // NullReferenceException, and the feed parser's catch then ends the parse of
                    // the whole feed, keeping only the episodes added before it.
                    case "enclosure":
                        isValidItem = true;
                        postItem.Media.URL = postItemNode.ChildNodes[i].Attributes["url"].Value;
                        int result;
                        // length is optional and kept only when it parses as an int: "1048576"
                        // gives 1048576, while a missing, non-numeric or larger-than-int value
                        // leaves Media.Length unchanged.
                        if (postItemNode.ChildNodes[i].Attributes["length"] != null && int.TryParse(postItemNode.ChildNodes[i].Attributes["length"].Value, out result))
                            postItem.Media.Length = result;
                        postItem.Media.Type = postItemNode.ChildNodes[i].Attributes["type"].Value;
                        break;
                    default:
                        break;
                }
            }

            if (!isValidItem)
                return null;
            else
                return postItem;
        }

        #region Add Table

        /// <summary>
        /// Channel Table에 행을 추가하는 메서드
        /// 2010.04.20
        /// </summary>
        /// <param name="channelInfo">추가될 채널</param>
        /// <returns>행의 추가 성공여부</returns>
        public bool AddChannel(PodcastChannel channelInfo)
        {
            // A channel whose URL matches a live row is not added and false is returned. Deleted
            // and detached rows are ignored, so a channel removed earlier in the same session can
            // be added again.
            foreach (DataRow row in this.ChannelsTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    if (channelInfo.ChannelURL.Equals(row["ChannelURL"].ToString()))
                        return false;
                }
            }
            DataRow channelRow = this.ChannelsTable.NewRow();
            channelRow["ChannelURL"] = channelInfo.ChannelURL;
            channelRow["Title"] = channelInfo.Title;
            channelRow["Description"] = channelInfo.Description;
            channelRow["Summary"] = channelInfo.Summary;
            channelRow["Link"] = channelInfo.Link;
            channelRow["LastBuildDate"] = channelInfo.LastBuildDate.ToUniversalTime().ToString("r");
            channelRow["LastBuildDateFormat"] = channelInfo.LastBuildDate.ToUniversalTime();
            // A new row takes LastUpdateDate from the feed's build date, whereas UpdateChannelData
            // stamps the current time.
            channelRow["LastUpdateDate"] = channelInfo.LastBuildDate.ToUniversalTime().ToString("r");
            channelRow["WebMaster"] = channelInfo.WebMaster;
            channelRow["ImageURL"] = channelInfo.ImageUrl;
            channelRow["GroupNID"] = channelInfo.GroupNID;
            channelRow["Status"] = channelInfo.ChannelState.ToString();
            channelRow["SortOrder"] = channelInfo.SortOrder;
            channelRow["SubscriptChannel"] = channelInfo.SubscriptChannel;
            channelRow["UseDefaultSetting"] = channelInfo.UseDefaultSetting;
            channelRow["MaintainedPostCount"] = channelInfo.MaintainedPostCount;
            channelRow["AutoDownloadPostCount"] = channelInfo.AutoDownloadPostCount;
            channelRow["Category"] = channelInfo.Category;
            channelRow["LocalImagePath"] = channelInfo.LocalImagePath;
            channelRow["ChannelImage"] = channelInfo.ThumbnailImage;
            channelRow["IsExpanded"] = false;
            try
            {
                // The row is added, written, and then given the id the database just assigned:
                // last_insert_rowid returns the rowid of the most recent insert on the connection,
                // so no other insert may run in between. The id goes into the row's NID and back
                // into the caller's channel object; any exception here gives false.
                this.ChannelsTable.Rows.Add(channelRow);
                _hostManager.UpdateTable(this.ChannelsTable.TableName.ToString(), channelRow);
                channelRow["NID"] = _hostManager.CommandExecuteScalar("Select last_insert_rowid()");
                channelInfo.NID = int.Parse(channelRow["NID"].ToString());
            }
            catch (Exception)
            {
                OBRARENLogger.Log("[PodcastDB] AddChannel Failed");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Post Table에 행을 추가하는 메서드
        /// 2010.04.20
        /// </summary>
        /// <param name="postItem">추가될 포스트(에피소드)</param>
        /// <returns>행의 추가 성공여부</returns>
        public bool AddPost(PodcastEpisode postItem)
        {
            // Episode 중복 검사
            foreach (DataRow row in this.PostsTable.Rows)
            {
                // Duplicates are found by PostGuid and return false. If updatePost is set, the
                // stored post first takes the new status, the media is linked to that post's NID
                // and added or updated through AddMediaInfo, and the flag is cleared so it affects
                // only this one call.
                if (postItem.PostGuid.Equals(row["PostGuid"].ToString()))
                {
                    if (updatePost)
                    {
                        row["Status"] = postItem.Status.ToString();
                        postItem.Media.PostNID = int.Parse(row["NID"].ToString());
                        _hostManager.UpdateTable(this.PostsTable.TableName, row);
                        AddMediaInfo(postItem.Media);
                        updatePost = false;
                    }
                    return false;
                }
            }

            DataRow postRow = this.PostsTable.NewRow();
            // An episode with no file path is stored as NotDownloaded whatever status the caller
            // gave it.
            if (string.IsNullOrEmpty(postItem.Media.FilePath))
                postItem.Status = PodcastPostItemStatus.NotDownloaded;
            postRow["Guid"] = postItem.Guid;
            postRow["ChannelURL"] = postItem.ChannelURL;
            postRow["Title"] = postItem.Title;
            postRow["SubTitle"] = postItem.SubTitle;
            postRow["Description"] = postItem.Description;
            postRow["Author"] = postItem.Author;
            postRow["Summary"] = postItem.Summary;
            postRow["Keywords"] = postItem.KeyWords;
            postRow["Link"] = postItem.Link;
            postRow["Rating"] = postItem.Rating;
            postRow["PublishDate"] = postItem.PublishDate.ToUniversalTime().ToString("r");
            postRow["PublishDateFormat"] = postItem.PublishDate.ToUniversalTime().ToString("s");
            postRow["Status"] = postItem.Status.ToString();
            postRow["PostGuid"] = postItem.PostGuid;
            postRow["IsLastPlayedContinue"] = true;
            postRow["LastPlayedContinueTime"] = TimeSpan.Zero;
            postRow["IsSelected"] = false;
            try
            {
                this.PostsTable.Rows.Add(postRow);
                _hostManager.UpdateTable(this.PostsTable.TableName, postRow);

                // The rowid of the insert becomes the post's NID. When the episode has no guid,
                // that NID as text becomes its Guid as well, so rowid 57 gives Guid "57"; the
                // second UpdateTable writes these values set after the insert.
                object result = _hostManager.CommandExecuteScalar("Select last_insert_rowid()");
                postRow["NID"] = result ;
                
                postItem.NID = int.Parse(result.ToString());
                if (postItem.Guid == null || postItem.Guid.Length == 0)
                {
                    postItem.Guid = result.ToString();
                    postRow["Guid"] = result.ToString();
                }
                _hostManager.UpdateTable(this.PostsTable.TableName, postRow);
            }
            catch (Exception)
            {
                OBRARENLogger.Log("[PodcastDB] AddPost Failed");
                return false;
            }

            // The media is added only after the post has its NID, since the media row refers to
            // its post through PostNID; the result of AddMediaInfo is not checked.
            postItem.Media.PostNID = postItem.NID;
            AddMediaInfo(postItem.Media);

            return true;
        }
        /// <summary>
        /// Media Table에 행을 추가하는 메서드
        /// 2010.04.20
        /// </summary>
        /// <param name="mediaInfo">추가될 미디어</param>
        /// <returns>행의 추가 성공여부</returns>
        public bool AddMediaInfo(PodcastMedia mediaInfo)
        {
            // Returns false for null media or a null URL. A URL already stored is not added again:
            // that row is linked to the new PostNID, gets the file path only if it had none, is
            // written, and reports its NID back, and the call still returns false. Only a newly
            // inserted row gives true.
            if (mediaInfo == null)
            {
                return false;
            }
            else if (mediaInfo.URL == null)
            {
                return false;
            }

            foreach (DataRow row in this.MediasTable.Rows)
            {
                if (mediaInfo.URL.Equals(row["Url"].ToString()))
                {
                    row["PostNID"] = mediaInfo.PostNID;
                    if (string.IsNullOrEmpty(row["FilePath"].ToString()))
                        row["FilePath"] = mediaInfo.FilePath;
                    _hostManager.UpdateTable(this.MediasTable.TableName, row);
                    mediaInfo.NID = int.Parse(row["NID"].ToString());
                    return false;
                }
            }

            DataRow mediaRow = null;

            mediaRow = this.MediasTable.NewRow();
            mediaRow["PostNID"] = mediaInfo.PostNID;
            mediaRow["Url"] = mediaInfo.URL;
            mediaRow["Length"] = mediaInfo.Length;
            mediaRow["Type"] = mediaInfo.Type;
            mediaRow["Duration"] = mediaInfo.Duration.TotalSeconds;
            mediaRow["FilePath"] = mediaInfo.FilePath;
            mediaRow["DetailMediaType"] = mediaInfo.DetailMediaType.ToString();
            mediaRow["DetailMediaTypeString"] = mediaInfo.DetailMediaTypeString;
            mediaRow["DRMProperty"] = mediaInfo.DrmProperty.ToString();
            mediaRow["BitRate"] = mediaInfo.BitRate;
            mediaRow["SamplingRate"] = mediaInfo.SamplingRate;
            mediaRow["AudioCodec"] = mediaInfo.AudioCodec;
            mediaRow["VideoCodec"] = mediaInfo.VideoCodec;
            mediaRow["DownloadDate"] = mediaInfo.DownloadDate;
            mediaRow["LastPlayDate"] = mediaInfo.LastPlayDate;
            mediaRow["PostGuid"] = mediaInfo.PostGuid;

            // 1:1 관계 이므로, Grand Parent 행도 정보 변경..
            DataRow postRow = mediaRow.GetParentRow(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].RelationName);
            if (postRow != null)
            {
                try
                {
                    postRow["Duration"] = mediaInfo.Duration.TotalSeconds;
                    postRow["DetailMediaType"] = mediaInfo.DetailMediaType.ToString();
                    postRow["Length"] = mediaInfo.Length;
                }
                catch
                {
                    OBRARENLogger.Log("[PodcastDB] AddMedia - Update Episode Failed");
                }
            }
            try
            {
                // Adding the row raises RowChanged, so the media handler recomputes the totals of
                // the channel the row belongs to; the NID is then read back with last_insert_rowid
                // in the same way as in AddChannel.
                this.MediasTable.Rows.Add(mediaRow);
                _hostManager.UpdateTable(this.MediasTable.TableName, mediaRow);
                var mediaId = _hostManager.CommandExecuteScalar("Select last_insert_rowid()");
                mediaRow["NID"] = mediaId;

                mediaInfo.NID = int.Parse(mediaId.ToString());
            }
            catch (Exception)
            {
                OBRARENLogger.Log("[PodcastDB] AddMedia Failed");
                return false;
            }

            return true;
        }

        /// <summary>
        /// RFC 형식의 문자열을 지역화된 DateTime으로 변환하는 메서드
        /// </summary>
        /// <param name="RFCString">변환시킬 RFC형식 문자열</param>
        /// <returns>지역화 된DateTime 객체</returns>
        public DateTime GetLocalDateTimeFromRFCString(string RFCString)
        {
            // Turns an RSS date into a DateTime by removing a trailing numeric offset or zone
            // abbreviation, parsing the rest as UTC and subtracting the offset in hours. For "Tue,
            // 10 Jun 2003 04:00:00 EST" the text before " EST" is read as 04:00 UTC and shifted to
            // 09:00 UTC.
            DateTime ret;

            // A match at index 0 is not taken as an offset, because every test requires findIndex
            // > 0.
            int findIndex = RFCString.IndexOf(" +");
            double sub = 0;
            string temp;

            if (findIndex > 0)
            {
                temp = RFCString.Remove(findIndex);
                string offsetText = RFCString.Substring(findIndex);
                int offset;
                if (!int.TryParse(offsetText, out offset))
                {
                    return DateTime.MinValue;
                }
                // A numeric offset is one integer holding hours and minutes, divided by 100 with
                // integer division. "Tue, 10 Jun 2003 04:00:00 +0900" gives 900 and so 9 hours:
                // 04:00 minus 9 hours is 19:00 UTC on 9 Jun.
                sub = offset / 100;
            }
            else if ((findIndex = RFCString.IndexOf(" UTC")) > 0)
            {
                temp = RFCString.Remove(findIndex);
            }
            else if ((findIndex = RFCString.IndexOf(" NDT")) > 0)
            {
                // The abbreviations are tested in this order and the first one found wins; each
                // case only sets the hour offset, including half-hour values such as -2.5.
                temp = RFCString.Remove(findIndex);
                sub = -2.5;
            }
            else if ((findIndex = RFCString.IndexOf(" ADT")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -3;
            }
            else if ((findIndex = RFCString.IndexOf(" NST")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -3.5;
            }
            else if ((findIndex = RFCString.IndexOf(" ATL")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -4;
            }
            else if ((findIndex = RFCString.IndexOf(" AST")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -4;
            }
            else if ((findIndex = RFCString.IndexOf(" EDT")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -4;
            }
            else if ((findIndex = RFCString.IndexOf(" EST")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -5;
            }
            else if ((findIndex = RFCString.IndexOf(" CDT")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -5;
            }
            else if ((findIndex = RFCString.IndexOf(" CST")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -6;
            }
            else if ((findIndex = RFCString.IndexOf(" MDT")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -6;
            }
            else if ((findIndex = RFCString.IndexOf(" MST")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -7;
            }
            else if ((findIndex = RFCString.IndexOf(" PDT")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -7;
            }
            else if ((findIndex = RFCString.IndexOf(" PST")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -8;
            }
            else if ((findIndex = RFCString.IndexOf(" AKDT")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -8;
            }
            else if ((findIndex = RFCString.IndexOf(" ALA")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -9;
            }
            else if ((findIndex = RFCString.IndexOf(" AKST")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -9;
            }
            else if ((findIndex = RFCString.IndexOf(" HADT")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -9;
            }
            else if ((findIndex = RFCString.IndexOf(" HAW")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -10;
            }
            else if ((findIndex = RFCString.IndexOf(" HAST")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = -10;
            }
            else if ((findIndex = RFCString.IndexOf(" KST")) > 0)
            {
                temp = RFCString.Remove(findIndex);
                sub = 9;
            }
            else
            {
                // Text without a recognised suffix is parsed whole, so any zone text that
                // DateTime.Parse understands itself, such as GMT, is applied by Parse.
                temp = RFCString;
            }

            try
            {
                // The result is treated as UTC and is not converted to local time. Any text
                // DateTime.Parse rejects yields DateTime.MinValue instead of an exception.
                ret = DateTime.Parse(temp, null, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
                // Subtracting a negative offset moves the time later: EST's -5 adds five hours.
                ret = ret.Subtract(TimeSpan.FromHours(sub));
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }

            return ret;
        }
        #endregion

        #region IMediaDB 가상 메서드
        /// <summary>
        /// The playlist, tag and contents members of the media database contract below have no
        /// podcast counterpart here and throw NotSupportedException when used.
        /// </summary>
        public bool DeleteItem(string filePath)
        {
            throw new System.NotSupportedException();
        }


        public bool AddPlaylist(PlaylistProperty playlist)
        {
            throw new System.NotSupportedException();
        }

        public bool DeletePlaylist(string playlistName)
        {
            throw new System.NotSupportedException();
        }

        public bool RenamePlaylist(string oldPlaylistName, string newPlaylistName)
        {
            throw new System.NotSupportedException();
        }

        public bool UpdatePlaylistTable()
        {
            throw new System.NotSupportedException();
        }

        public bool AddToPlaylist(string playlistName, string filePath)
        {
            throw new System.NotSupportedException();
        }

        public bool AddSmartPlaylist(SmartPlaylistProperty playlist)
        {
            throw new System.NotSupportedException();
        }

        public bool RenameSmartPlaylist(string oldPlaylistName, string newPlaylistName)
        {
            throw new System.NotSupportedException();
        }

        public DataTable GetSmartPlaylistCondition(string playlistName)
        {
            throw new System.NotSupportedException();
        }

        public DataTable SmartPlaylistConditionTable
        {
            get { throw new System.NotSupportedException(); }
        }

        public DataTable PlaylistPropertyTable
        {
            get { throw new System.NotSupportedException(); }
        }


        public DataTable ContentsDataTable
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }


        public DataTable TagInfoDataTable
        {
            get { throw new System.NotSupportedException(); }
        }
        public DataTable GetPlaylistItemsTable(string playlistName)
        {
            throw new System.NotSupportedException();
        }

        public DataRow GetPlaylistDataRow(string playlistName)
        {
            throw new System.NotSupportedException();
        }

        public DataTable GetDuplicateItemsTable()
        {
            throw new System.NotSupportedException();
        }

        public bool DeletePlaylistItem(string playlistName, string filePath)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Writes channels, posts and media in that order. &amp;= does not short-circuit, so all
        /// three writes are attempted and the result is true only when every one succeeded; the
        /// groups table is not written here.
        /// </summary>
        public bool UpdateTable()
        {
            bool returnValue = true;

            returnValue &= _hostManager.UpdateTable(_podcastChannelsTableName);
            returnValue &= _hostManager.UpdateTable(_podcastPostsTableName);
            returnValue &= _hostManager.UpdateTable(_podcastMediasTableName);

            return returnValue;
        }
        /// <summary>
        /// Finds the table name by comparing the row's table with the three cached table fields by
        /// reference, then writes just that row.
        /// </summary>
        public bool UpdateTable(DataRow dataRow)
        {
            string tableName = string.Empty;

            if (dataRow.Table == _podcastChannelsTable)
                tableName = _podcastChannelsTableName;
            else if (dataRow.Table == _podcastPostsTable)
                tableName = _podcastPostsTableName;
            else if (dataRow.Table == _podcastMediasTable)
                tableName = _podcastMediasTableName;

            return _hostManager.UpdateTable(tableName, dataRow);
        }

        public bool IsExistTag(string tag)
        {
            throw new System.NotSupportedException();
        }

        public bool AddTag(TagInfo tagInfo)
        {
            throw new System.NotSupportedException();
        }

        public bool DeleteTag(string keyword)
        {
            throw new System.NotSupportedException();
        }

        public bool DetachTagFromFile(string keyword, string filePath)
        {
            throw new System.NotSupportedException();
        }

        public void SetDataRowValue(DataRow dataRow, string columnName, object value)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Finds the first media row with this FilePath and writes the value into the given column
        /// of its parent post, not of the media row, then writes that post row. Nothing happens
        /// when no media row has the path.
        /// </summary>
        public void SetDataRowValue(String filePath, String columnName, object value)
        {
            DataRow[] mediaRow = _podcastMediasTable.Select(string.Format("{0} = '{1}'", "FilePath", _hostManager.MakeArgumentForEqualStatement(filePath)));
            if (mediaRow == null || mediaRow.Length == 0)
                return;

            DataRow postRow = mediaRow[0].GetParentRow(PodcastTableRelation.RelationColumnName[PodcastRELATIONTYPE.Episode_Media].RelationName);

            if (postRow[columnName] != value)
            {
                postRow[columnName] = value;
                _hostManager.UpdateTable(_podcastPostsTableName, postRow);
            }
        }


        public DataTable GetTagItemsTable()
        {
            throw new System.NotSupportedException();
        }

        public DataTable GetTagItemsTable(string playlistName, bool isNeedTag)
        {
            throw new System.NotSupportedException();
        }

        public DataTable GetTagItemsTableForSelectedItems(IEnumerable<DataRowView> items)
        {
            throw new System.NotSupportedException();
        }

        public SmartPlaylistProperty GetSmartPlaylistProperty(string playlistName)
        {
            throw new System.NotSupportedException();
        }
        public bool UpdateLinkError(string filePath, bool bExist)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Backed by a static field, so setting it through one instance changes it for all of them;
        /// IsAddItemWork below works the same way.
        /// </summary>
        public bool IsAutoScanMode
        {
            get { return _isAutoScanMode; }
            set { _isAutoScanMode = value; }
        }

        public event OnExternalAddItemsCompleted ExternalAddItemsCompleted;

        private static bool _isAddItemWork;
        public bool IsAddItemWork
        {
            get { return _isAddItemWork; }
            set { _isAddItemWork = value; }
        }

        /// <summary>
        /// Raises ExternalAddItemsCompleted only when at least one handler is attached.
        /// </summary>
        public void ExternalAddItemsComplete()
        {
            if (ExternalAddItemsCompleted != null)
                ExternalAddItemsCompleted();
        }
        #endregion

        #endregion

        /// <summary>
        /// Detaches the two media handlers attached in RelativeTables; a new delegate for the same
        /// method and instance compares equal, so the removal matches them. Reading MediasTable
        /// here fetches the table if it was never loaded.
        /// </summary>
        public void Dispose()
        {
            if (MediasTable != null) {
                MediasTable.RowChanged -= new DataRowChangeEventHandler(MediasTable_RowChanged);
                MediasTable.RowDeleting -= new DataRowChangeEventHandler(MediasTable_RowDeleting);
            }
        }

        /// <summary>
        /// Per-channel tallies that ValidateTables collects while it scans posts and then copies
        /// into the channel columns of the same names, with IsExistNotUpdatedPost going to
        /// IsExistNotUpdatedPostItem.
        /// </summary>
        private class ChannelcountInfo
        {
            public long UnreadCount;
            public long MaintainedPostCount;
            public bool IsPlayEnabled;
            public bool IsExistNotUpdatedPost;
        }
    }
}
