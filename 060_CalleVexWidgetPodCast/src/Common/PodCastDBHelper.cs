/*
 * Maps podcast groups, channels, posts and media between info objects and rows of the shared
 * DBManager DataSet, and saves each change. Every method reaches its table through Manager by
 * indexing DataSet.Tables with a _tableEnum value. Each Add method fills a new row, appends it,
 * calls UpdateTable with that row, then takes the new NID from ExecuteScalar and writes it back to
 * both the row and the info object. Update and Delete methods find rows by NID with
 * DataTable.Select and then call UpdateTable. Adding or updating a post also adds or updates its
 * media row, which is linked through PostNID.
 */
using System;
using System.Data;
using CalleVex.Common.Data;
using CalleVex.Common.Util;

namespace CalleVex.Widget.PodCast.Common
{
	class PodCastDBHelper
	{
		/// <summary>
		/// Every method goes through this property, so all of them work on the one DataSet held by
		/// the DBManager instance.
		/// </summary>
		public static DBManager Manager
		{
			get
			{
				return DBManager.Instance;
			}
		}

		#region then Group-info
		/// <summary>
		/// Removes the group row with this NID and saves the groups table. Returns false for a
		/// negative id or when no row matches, and deletes only the first match.
		/// </summary>
		public static bool DeleteGroup(long nID)
		{
			if (nID < 0)
			{
				return false;
			}
			DataTable groupTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastGroups];

			// The id is written straight into the filter text, so nID 5 gives the expression
			// NID=5.
			DataRow[] rows = groupTable.Select(@"NID=" + nID);
			if( rows != null && rows.Length > 0 )
			{
				// DataRow.Delete only marks the row as Deleted in memory, or drops it outright if
				// it was never saved; the table is then handed to UpdateTable.
				rows[0].Delete();
				Manager.UpdateTable( DBManager._tableEnum.TablePodCastGroups );
				return true;
			}

			return false;
		}

		/// <summary>
		/// Copies the editable group fields into the row. NID is not written here, because the Add
		/// methods set it from ExecuteScalar.
		/// </summary>
		private static void SetGroupRowFromGroupInfo(ref DataRow row, PodCastGroupInfo groupInfo)
		{
			row[@"Name"] = groupInfo.Name;
			row[@"Description"] = groupInfo.Description;
			row[@"SortOrder"] = groupInfo.SortOrder;
		}
		/// <summary>
		/// Writes the group's fields into the row with the same NID and saves. Returns false only
		/// for a negative NID, and true even when no row matches, in which case nothing is written.
		/// </summary>
		public static bool UpdateGroup(PodCastGroupInfo groupInfo)
		{
			if (groupInfo.NID < 0)
			{
				return false;
			}
			DataTable groupTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastGroups];
			DataRow[] rows = groupTable.Select(@"NID = " + groupInfo.NID);
			if (rows.Length > 0)
			{
				SetGroupRowFromGroupInfo(ref rows[0], groupInfo);
				Manager.UpdateTable(DBManager._tableEnum.TablePodCastGroups);
			}
			return true;
		}

		/// <summary>
		/// Adds a new group row and sets groupInfo.NID from the stored row. Returns false if a row
		/// already exists for groupInfo.Name, or if any step in the try block throws.
		/// </summary>
		public static bool AddGroup(PodCastGroupInfo groupInfo)
		{
			DataTable groupTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastGroups];
			DataRow row = null;

			// Rows.Find throws when the table has no primary key, so in that case the duplicate
			// check is skipped after logging and the row is added anyway.
			if (groupTable.PrimaryKey.Length <= 0)
			{
				OBRARENLogger.Log(@"[PodCastDBHelper] AddGroup PrimaryKey.Length <= 0");
			}
			else
			{
				// Find matches on the primary key value, so this lookup treats Name as the group
				// key.
				row = groupTable.Rows.Find(groupInfo.Name);
				if (row != null)
				{
					return false;
				}
			}

			//메타데이타 row 생성 및 테이블에 추가
			row = groupTable.NewRow();
			SetGroupRowFromGroupInfo(ref row, groupInfo);
			try
			{
				groupTable.Rows.Add(row);
				// UpdateTable receives the new row and ExecuteScalar is called straight after it.
				// The scalar it returns is taken as that row's NID, so these two calls must stay
				// in this order.
				Manager.UpdateTable(DBManager._tableEnum.TablePodCastGroups, row);

				object obj = Manager.ExecuteScalar();
				row["NID"] = obj;
				// NID is parsed from the row's string form. A scalar that is not integer text
				// throws here and the method returns false.
				groupInfo.NID = int.Parse(row["NID"].ToString());
			}
			catch (Exception)
			{
				OBRARENLogger.Log(@"[PodCastDBHelper] AddGroup Failed");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds a group info from a row, parsing NID and SortOrder as int; returns null for a
		/// null row.
		/// </summary>
		public static PodCastGroupInfo GetGroupInfoFromRow(DataRow row)
		{
			if (row == null)
			{
				return null;
			}
			if (row[@"Name"] != null)
			{
				PodCastGroupInfo groupInfo = new PodCastGroupInfo();
				groupInfo.Name = row[@"Name"].ToString();
				groupInfo.Description = row[@"Description"].ToString();
				groupInfo.NID = int.Parse(row[@"NID"].ToString());
				groupInfo.SortOrder = int.Parse(row[@"SortOrder"].ToString());
				return groupInfo;
			}
			return null;
		}
		#endregion


		#region then Channel-Info

		/// <summary>
		/// Works like DeleteGroup, but on the channels table.
		/// </summary>
		public static bool DeleteChannel(long nID)
		{
			if (nID < 0)
			{
				return false;
			}
			DataTable channelTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastChannels];
			DataRow[] rows = channelTable.Select(@"NID=" + nID);
			if( rows != null && rows.Length > 0 )
			{
				rows[0].Delete();
				Manager.UpdateTable( DBManager._tableEnum.TablePodCastChannels );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Dates are stored as GMT strings from PodCastUtil and the status as its name from
		/// ChannelStatusFromEnum. GetChannelInfoFromRow must read them back with the matching
		/// converters.
		/// </summary>
		private static void SetChannelRowFromChannelInfo(ref DataRow row, PodCastChannelInfo channelInfo)
		{
			row[@"ChannelURL"] = channelInfo.ChannelURL;
			row[@"Title"] = channelInfo.Title;
			row[@"Description"] = channelInfo.Description;
			row[@"Summary"] = channelInfo.Summary;
			row[@"Link"] = channelInfo.Link;
			row[@"LastBuildDate"] = PodCastUtil.GMTStringFromGMTDateTime(channelInfo.LastBuildDate);
			row[@"LastUpdateDate"] = PodCastUtil.GMTStringFromGMTDateTime(channelInfo.LastUpdateDate);
			row[@"WebMaster"] = channelInfo.WebMaster;
			row[@"ImageURL"] = channelInfo.ImageUrl;
			row[@"GroupNID"] = channelInfo.GroupNID;
			row[@"Status"] = ChannelStatusFromEnum(channelInfo.ChannelState);
			row[@"SortOrder"] = channelInfo.SortOrder;
			row[@"SubscriptChannel"] = channelInfo.SubscriptChannel;
			row[@"UseDefaultSetting"] = channelInfo.UseDefaultSetting;
			row[@"MaintainedPostCount"] = channelInfo.MaintainedPostCount;
			row[@"AutoDownloadPostCount"] = channelInfo.AutoDownloadPostCount;
		}

		/// <summary>
		/// Adds a channel the same way AddGroup adds a group, using ChannelURL as the
		/// duplicate-check key. On success channelInfo.NID holds the new id.
		/// </summary>
		public static bool AddChannel(PodCastChannelInfo channelInfo)
		{
			DataTable channelTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastChannels];
			DataRow row = null;

			if( channelTable.PrimaryKey.Length <= 0 )
			{
				OBRARENLogger.Log(@"[PodCastDBHelper] AddChannel PrimaryKey.Length <= 0");
			}
			else
			{
				row = channelTable.Rows.Find( channelInfo.ChannelURL );
				if( row != null )
				{
					return false;
				}
			}

			//메타데이타 row 생성 및 테이블에 추가
			row = channelTable.NewRow();
			SetChannelRowFromChannelInfo( ref row, channelInfo );
			try
			{
				channelTable.Rows.Add( row );
				Manager.UpdateTable( DBManager._tableEnum.TablePodCastChannels, row );

				object obj = Manager.ExecuteScalar();
				row[@"NID"] = obj;
				channelInfo.NID = int.Parse( row[@"NID"].ToString() );
			}
			catch( Exception )
			{
				OBRARENLogger.Log( @"[PodCastDBHelper] AddChannel Failed" );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Turns a status into the text stored in the Status column. Any value outside the five
		/// listed cases is stored as Normal.
		/// </summary>
		static private string ChannelStatusFromEnum(ChannelStatus status)
		{
			switch( status )
			{
			case ChannelStatus.Cancel:
				return @"Cancel";
			case ChannelStatus.Downloading:
				return @"Downloading";
			case ChannelStatus.Error:
				return @"Error";
			case ChannelStatus.New:
				return @"New";
			case ChannelStatus.Normal:
				return @"Normal";
			default:
				return @"Normal";
			}
		}
		/// <summary>
		/// Inverse of ChannelStatusFromEnum: "Error" gives ChannelStatus.Error, while an empty or
		/// unknown string gives Normal.
		/// </summary>
		static private ChannelStatus ChannelStatusFromString( string postStatus )
		{
			switch( postStatus )
			{
			case @"Cancel":
				return ChannelStatus.Cancel;
			case @"Downloading":
				return ChannelStatus.Downloading;
			case @"Error":
				return ChannelStatus.Error;
			case @"New":
				return ChannelStatus.New;
			case @"Normal":
				return ChannelStatus.Normal;
			default:
				return ChannelStatus.Normal;
			}
		}


		/// <summary>
		/// Like UpdateGroup, this returns false only for a negative NID, and true otherwise even if
		/// no row matched.
		/// </summary>
		public static bool UpdateChannel(PodCastChannelInfo channelInfo)
		{
			if (channelInfo.NID < 0)
			{
				return false;
			}

			DataTable channelTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastChannels];
			DataRow[] rows = channelTable.Select(@"NID = " + channelInfo.NID);
			if (rows.Length > 0)
			{
				SetChannelRowFromChannelInfo(ref rows[0], channelInfo);
				Manager.UpdateTable(DBManager._tableEnum.TablePodCastChannels);
			}
			return true;
		}

		/// <summary>
		/// Rebuilds a channel from a row. Numeric and boolean columns go through int.Parse and
		/// bool.Parse on their string form.
		/// </summary>
		public static PodCastChannelInfo GetChannelInfoFromRow(DataRow row)
		{
			if (row == null)
			{
				return null;
			}
			if (row[@"ChannelURL"] != null)
			{
				PodCastChannelInfo channelInfo = new PodCastChannelInfo();
				channelInfo.ChannelURL = row[@"ChannelURL"].ToString();
				channelInfo.Title = row[@"Title"].ToString();
				channelInfo.Description = row[@"Description"].ToString();
				channelInfo.Summary = row[@"Summary"].ToString();
				channelInfo.Link = row[@"Link"].ToString();
				// Both dates are parsed back by PodCastUtil from the strings
				// SetChannelRowFromChannelInfo wrote.
				channelInfo.LastBuildDate = PodCastUtil.GMTDateTimeFromRFCString(row[@"LastBuildDate"].ToString());
				channelInfo.LastUpdateDate = PodCastUtil.GMTDateTimeFromRFCString(row[@"LastUpdateDate"].ToString());
				channelInfo.WebMaster = row[@"WebMaster"].ToString();
				channelInfo.ImageUrl = row[@"ImageUrl"].ToString();
				channelInfo.GroupNID = int.Parse(row[@"GroupNID"].ToString());
				channelInfo.ChannelState = ChannelStatusFromString(row[@"Status"].ToString());
				channelInfo.NID = int.Parse(row[@"NID"].ToString());
				channelInfo.SortOrder = int.Parse(row[@"SortOrder"].ToString());
				channelInfo.SubscriptChannel = bool.Parse(row[@"SubscriptChannel"].ToString());
				channelInfo.UseDefaultSetting = bool.Parse(row[@"UseDefaultSetting"].ToString());
				channelInfo.MaintainedPostCount = int.Parse(row[@"MaintainedPostCount"].ToString());
				channelInfo.AutoDownloadPostCount = int.Parse(row[@"AutoDownloadPostCount"].ToString());
				
				return channelInfo;
			}
			return null;
		}
		#endregion


		#region Then Post-item
		/// <summary>
		/// Removes the post row with this NID and saves. Returns true when a row was removed, and
		/// false for a negative id or no match.
		/// </summary>
		public static bool DeletePost(long nID)
		{
			if( nID < 0 )
			{
				return false;
			}

			DataTable postTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastPosts];

			DataRow[] rows = postTable.Select( @"NID=" + nID );
			if( rows != null && rows.Length > 0 )
			{
				rows[0].Delete();
				Manager.UpdateTable( DBManager._tableEnum.TablePodCastPosts );
				return true;
			}

			// Reached only when no post row matched. It deletes the media rows whose PostNID
			// equals nID.
			DeleteMediaInfo( nID );

			return false;
		}

		/// <summary>
		/// Writes the post fields, with Status going through PostStatusFromEnum and PublishDate
		/// stored as a GMT string. Media lives in its own table and is not written here.
		/// </summary>
		static private void SetPostRowFromPostItem(ref DataRow row, PodCastPostItem postItem)
		{
			row[@"Guid"] = postItem.Guid;
			row[@"ChannelURL"] = postItem.ChannelURL;
			row[@"Title"] = postItem.Title;
			row[@"SubTitle"] = postItem.SubTitle;
			row[@"Description"] = postItem.Description;
			row[@"Author"] = postItem.Author;
			row[@"Summary"] = postItem.Summary;
			row[@"Keywords"] = postItem.Keywords;
			row[@"Link"] = postItem.Link;
			row[@"PublishDate"] = PodCastUtil.GMTStringFromGMTDateTime(postItem.PublishDate);
			row[@"Status"] = PostStatusFromEnum(postItem.Status);
		}

		/// <summary>
		/// Saves the post fields to the row with its NID, then updates postItem.Media by that
		/// media's own NID. Media is left untouched when no post row matches.
		/// </summary>
		public static bool UpdatePost(PodCastPostItem postItem)
		{
			if (postItem.NID < 0)
			{
				return false;
			}
			DataTable postTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastPosts];
			DataRow[] rows = postTable.Select(@"NID = " + postItem.NID);
			if (rows.Length > 0)
			{
				SetPostRowFromPostItem(ref rows[0], postItem);
				Manager.UpdateTable(DBManager._tableEnum.TablePodCastPosts);

				UpdateMediaInfo(postItem.Media);
			}
			return true;
		}

		//Post 를 트랜잭션에 추가
		public static bool AddPost(PodCastPostItem postItem, bool addFront)
		{
			// The duplicate check uses Guid as the primary key value, and a new post always starts
			// as NotDownloaded.
			DataTable postTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastPosts];
			DataRow row = null;

			if( postTable.PrimaryKey.Length <= 0 )
			{
				OBRARENLogger.Log(@"[PodCastDBHelper] AddPost PrimaryKey.Length <= 0");
			}
			else
			{
				row = postTable.Rows.Find( postItem.Guid );
				if( row != null )
				{
					return false;
				}
			}

			//메타데이타 row 생성 및 테이블에 추가
			row = postTable.NewRow();
			// The status is overwritten before the row is filled, so whatever the caller set is
			// replaced and postItem also reads NotDownloaded afterwards.
			postItem.Status = PodCastPostItemStatus.NotDownloaded;
			SetPostRowFromPostItem( ref row, postItem );
			try
			{
				// With addFront the row goes to index 0 of Rows, so it comes first in row order;
				// otherwise it is appended.
				if (addFront)
				{
					postTable.Rows.InsertAt(row, 0);
				}
				else
				{
					postTable.Rows.Add(row);
				}
				
				Manager.UpdateTable( DBManager._tableEnum.TablePodCastPosts, row );

				object obj = Manager.ExecuteScalar();
				row[@"NID"] = obj;
				postItem.NID = int.Parse( row[@"NID"].ToString() );
				// A post with no Guid gets its new NID as text, so NID 42 gives Guid "42" in both
				// the item and the row.
				if (postItem.Guid == null || postItem.Guid.Length == 0)
				{
					postItem.Guid = obj.ToString();
					row[@"Guid"] = obj.ToString();
				}
			}
			catch( Exception )
			{
				OBRARENLogger.Log( @"[PodCastDBHelper] AddPost Failed" );
				return false;
			}

			// Media is added only after the post has an NID, because the media row links to the
			// post through PostNID. The result of AddMediaInfo does not change AddPost's true.
			postItem.Media.PostNID = postItem.NID;
			AddMediaInfo( postItem.Media );
			
			return true;
		}

		/// <summary>
		/// Rebuilds a post from a row. Media is not read here; media rows are turned into objects
		/// by GetMediaFromRow.
		/// </summary>
		public static PodCastPostItem GetPostFromRow(DataRow row)
		{
			if (row == null)
			{
				return null;
			}

			if (row[@"Guid"] != null)
			{
				PodCastPostItem postItem = new PodCastPostItem();
				postItem.Guid = row[@"Guid"].ToString();
				postItem.ChannelURL = row[@"ChannelURL"].ToString();
				postItem.Title = row[@"Title"].ToString();
				postItem.SubTitle = row[@"SubTitle"].ToString();
				postItem.Description = row[@"Description"].ToString();
				postItem.Author = row[@"Author"].ToString();
				postItem.Summary = row[@"Summary"].ToString();
				postItem.Keywords = row[@"Keywords"].ToString();
				postItem.Link = row[@"Link"].ToString();
				postItem.PublishDate = PodCastUtil.GMTDateTimeFromRFCString(row[@"PublishDate"].ToString());
				postItem.Status = PostStatusFromString(row[@"Status"].ToString());
				postItem.NID = int.Parse(row[@"NID"].ToString());
				return postItem;
			}
			return null;
		}
		#endregion


		#region Media Info
		/// <summary>
		/// Adds a media row with no duplicate check, and sets mediaInfo.NID from the scalar read
		/// after UpdateTable, as the other Add methods do. The caller sets PostNID first, as
		/// AddPost does.
		/// </summary>
		public static bool AddMediaInfo( PodCastMediaInfo mediaInfo )
		{
			DataTable mediaTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastMedias];
			DataRow row = null;
			row = mediaTable.NewRow();
			SetMediaRowFromMediaInfo( ref row, mediaInfo );
			try
			{
				mediaTable.Rows.Add( row );
				Manager.UpdateTable( DBManager._tableEnum.TablePodCastMedias, row );

				object obj = Manager.ExecuteScalar();
				row[@"NID"] = obj;
				mediaInfo.NID = int.Parse( row[@"NID"].ToString() );
			}
			catch( Exception )
			{
				OBRARENLogger.Log( @"[PodCastDBHelper] AddMedia Failed" );
				return false;
			}

			return true;
		}

		/// <summary>
		/// The length goes into the column named Lehgth. Duration is stored as its total seconds,
		/// so 3 min 30 s becomes 210.
		/// </summary>
		private static void SetMediaRowFromMediaInfo(ref DataRow row, PodCastMediaInfo mediaInfo)
		{
			row[@"PostNID"] = mediaInfo.PostNID;
			row[@"Url"] = mediaInfo.Url;
			row[@"Lehgth"] = mediaInfo.Length;
			row[@"Type"] = mediaInfo.Type;
			row[@"Duration"] = mediaInfo.Duration.TotalSeconds;
			row[@"FilePath"] = mediaInfo.FilePath;
		}

		/// <summary>
		/// Reads the row back. Duration is parsed with int.Parse, so a stored 210 becomes a
		/// 210-second TimeSpan.
		/// </summary>
		public static PodCastMediaInfo GetMediaFromRow(DataRow row)
		{
			if( row == null )
			{
				return null;
			}

			if( row[@"PostNID"] != null )
			{
				PodCastMediaInfo mediaInfo = new PodCastMediaInfo();
				mediaInfo.NID = int.Parse( row[@"NID"].ToString() );
				mediaInfo.PostNID = int.Parse( row[@"PostNID"].ToString() );
				mediaInfo.Url = row[@"Url"].ToString();
				mediaInfo.Length = int.Parse( row[@"Lehgth"].ToString() );
				mediaInfo.Type = row[@"Type"].ToString();
				mediaInfo.FilePath = row[@"FilePath"].ToString();
				mediaInfo.Duration = TimeSpan.FromSeconds( int.Parse( row[@"Duration"].ToString() ) );
				return mediaInfo;
			}
			return null;
		}

		/// <summary>
		/// Deletes every media row linked to the post, not just one. For a non-negative id it
		/// returns true even when nothing matched, since Select then returns an empty array.
		/// </summary>
		public static bool DeleteMediaInfo( long postNID )
		{
			if (postNID < 0)
			{
				return false;
			}
			DataTable mediaTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastMedias];
			DataRow[]  rows = mediaTable.Select(@"PostNID=" + postNID);
			if (rows != null)
			{
				foreach (DataRow row in rows)
				{
					row.Delete();
				}
				Manager.UpdateTable(DBManager._tableEnum.TablePodCastMedias);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Follows the same pattern as UpdatePost, but for the media table, keyed by the media's
		/// own NID rather than by PostNID.
		/// </summary>
		public static bool UpdateMediaInfo(PodCastMediaInfo mediaInfo)
		{
			if (mediaInfo.NID < 0)
			{
				return false;
			}
			DataTable mediaTable = Manager.DataSet.Tables[(int)DBManager._tableEnum.TablePodCastMedias];
			DataRow[] rows = mediaTable.Select(@"NID = " + mediaInfo.NID);
			if (rows.Length > 0)
			{
				SetMediaRowFromMediaInfo(ref rows[0], mediaInfo);
				Manager.UpdateTable(DBManager._tableEnum.TablePodCastMedias);
			}
			return true;
		}
		#endregion


		#region Util
		/// <summary>
		/// Gives the post status as stored text; any value outside the five names maps to Default.
		/// </summary>
		static private String PostStatusFromEnum(PodCastPostItemStatus status)
		{
			switch (status)
			{
				case PodCastPostItemStatus.Default:
					return @"Default";
				case PodCastPostItemStatus.Downloading:
					return @"Downloading";
				case PodCastPostItemStatus.DownloadStandby:
					return @"DownloadStandby";
				case PodCastPostItemStatus.New:
					return @"New";
				case PodCastPostItemStatus.NotDownloaded:
					return @"NotDownloaded";
			}
			return @"Default";
		}

		/// <summary>
		/// Inverse mapping, in which unknown or empty text gives Default.
		/// </summary>
		static private PodCastPostItemStatus PostStatusFromString(string postStatus)
		{
			switch( postStatus )
			{
				case @"Default":
					return PodCastPostItemStatus.Default;
				case @"Downloading":
					return PodCastPostItemStatus.Downloading;
				case @"DownloadStandby":
					return PodCastPostItemStatus.DownloadStandby;
				case @"New":
					return PodCastPostItemStatus.New;
				case @"NotDownloaded":
					return PodCastPostItemStatus.NotDownloaded;
			}
			return PodCastPostItemStatus.Default;
		}
		#endregion
	}
}
