/*
 * Carries the IDs, file path and options for one lookup through the communicator's worker threads
 * and back out in every completion event.
 */
namespace Kies.Plugin.MusicManager
{
	public class AMGRequestParam
	{
		/// <summary>
		/// Not read by the communicator; it travels with the request so handlers can match a result
		/// to its item.
		/// </summary>
		public object TargetItem
		{
			get;
			set;
		}
		public string TrackID
		{
			get;
			set;
		}
		public string AlbumID
		{
			get;
			set;
		}
		public string PerformerID
		{
			get;
			set;
		}
		public string FilePath
		{
			get;
			set;
		}
		public bool IsForceRequest
		{
			get;
			set;
		}
		public AMGRequestParam(object targetItem, string trackId, string albumId, string performerId)
		{
			// Defaults FilePath to null, which makes the workers skip storing IDs and XML, and
			// IsForceRequest to false.
			this.Init(targetItem, trackId, albumId, performerId, null, false);
		}
		public AMGRequestParam(object targetItem, string trackId, string albumId, string performerId, string filePath)
		{
			this.Init(targetItem, trackId, albumId, performerId, filePath, false);
		}
		public AMGRequestParam(object targetItem, string trackId, string albumId, string performerId, string filePath, bool isForceRequest)
		{
			this.Init(targetItem, trackId, albumId, performerId, filePath, isForceRequest);
		}
		private void Init(object targetItem, string trackID, string albumID, string performerID, string filePath, bool isForceRequest)
		{
			this.TargetItem = targetItem;
			this.TrackID = trackID;
			this.AlbumID = albumID;
			this.PerformerID = performerID;
			this.FilePath = filePath;
			this.IsForceRequest = isForceRequest;
		}
	}
}
