/*
 * Fetches track, album, performer and artwork metadata on background threads and reports each
 * result through a matching event. Each public Async method starts a background STA thread that
 * runs its paired private worker with the request object. Most workers first look in the music
 * database for cached rich-info XML keyed by an ID from the request. On a miss they query the
 * AMGHelper, store the new AMG ID and XML against the file path when one is given, and convert the
 * result with the AMGWrapHelper. Artwork follows the same cache-then-download pattern with raw
 * bytes.
 */
using AMG.Lasso;
using Kies.Interface.Database;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.StoreService;
using Kies.Interface.Util;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Cache;
using System.Threading;
namespace Kies.Plugin.MusicManager
{
	public class AMGCommunicator
	{
		/// <summary>
		/// Every event is raised on the worker thread that did the lookup, so a handler touching
		/// thread-bound objects must marshal the call itself.
		/// </summary>
		public event Action<AMGRequestParam, IAMGTrackInfo> RequestTrackInfoCompleted;
		public event Action<AMGRequestParam, IAMGAlbumInfo> RequestAlbumTracksInfoCompleted;
		public event Action<AMGRequestParam, IList<AlbumTracks>> RequestAlbumTracksInfoListCompleted;
		public event Action<AMGRequestParam, IAMGPerformerInfo> RequestPerformerInfoCompleted;
		public event Action<AMGRequestParam, IAMGAlbumInfo> RequestAlbumInfoCompleted;
		public event Action<AMGRequestParam, byte[]> RequestArtworkImageCompleted;
		private IAMGWrapHelper AMGWrapHelper
		{
			get;
			set;
		}
		private IAMGHelper AMGHelper
		{
			get;
			set;
		}
		private IMusicDB MusicDB
		{
			get;
			set;
		}
		private IGenreManager GenreManager
		{
			get;
			set;
		}
		private IPluginHost PluginHost
		{
			get;
			set;
		}
		/// <summary>
		/// Set to the request's file path when a track lookup starts and reset to empty once the
		/// remote track query returns; a cache hit leaves it set.
		/// </summary>
		public string NowRequestedFileName
		{
			get;
			set;
		}
		/// <summary>
		/// All helpers are read from the host once here, so the host's MetadataManager must already
		/// be populated when this runs.
		/// </summary>
		public AMGCommunicator(IPluginHost pluginHost)
		{
			this.AMGWrapHelper = pluginHost.MetadataManager.AMGWrapHelper;
			this.AMGHelper = pluginHost.MetadataManager.AMGHelper;
			this.MusicDB = pluginHost.MusicDB;
			this.GenreManager = pluginHost.MetadataManager.GenreManager;
			this.PluginHost = pluginHost;
			this.NowRequestedFileName = "";
		}
		/// <summary>
		/// Returns at once; the thread is a background thread, so it does not keep the process
		/// alive at exit.
		/// </summary>
		public void RequestTrackInfoAsync(AMGRequestParam request)
		{
			this.NowRequestedFileName = request.FilePath;
			Thread thread = new Thread(new ParameterizedThreadStart(this.RequestTrackInfoThread));
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start(request);
		}
		public void RequestAlbumTracksInfoAsync(AMGRequestParam request)
		{
			Thread thread = new Thread(new ParameterizedThreadStart(this.RequestAlbumTracksInfoThread));
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start(request);
		}
		public void RequestAlbumTracksInfoListAsync(AMGRequestParam request)
		{
			Thread thread = new Thread(new ParameterizedThreadStart(this.RequestAlbumTracksInfoListThread));
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start(request);
		}
		public void RequestPerformerInfoAsync(AMGRequestParam request)
		{
			Thread thread = new Thread(new ParameterizedThreadStart(this.RequestPerformerInfoThread));
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start(request);
		}
		public void RequestAlbumInfoAsync(AMGRequestParam request)
		{
			Thread thread = new Thread(new ParameterizedThreadStart(this.RequestAlbumInfoThread));
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start(request);
		}
		public void RequestArtworkImageAsync(AMGRequestParam request)
		{
			Thread thread = new Thread(new ParameterizedThreadStart(this.RequestArtworkImageThread));
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start(request);
		}
		/// <summary>
		/// Looks up cached XML by TrackID; a hit is parsed and raised without any remote call.
		/// </summary>
		private void RequestTrackInfoThread(object request)
		{
			AMGRequestParam aMGRequestParam = (AMGRequestParam)request;
			string richInfoXML = this.MusicDB.GetRichInfoXML(aMGRequestParam.TrackID);
			if (richInfoXML == null)
			{
				// The remote lookup uses the file path, not the TrackID.
				Track track = this.AMGHelper.RequestTrackInfo(aMGRequestParam.FilePath);
				this.NowRequestedFileName = "";
				// With no handler subscribed, the fetched track is neither stored nor converted.
				if (this.RequestTrackInfoCompleted != null)
				{
					if (track != null && !string.IsNullOrEmpty(aMGRequestParam.FilePath))
					{
						// Links the file to the new track ID, passing null for album and
						// performer, and caches the XML under that ID, so a later request using
						// that ID as TrackID hits the cache.
						this.MusicDB.SetAMGID(aMGRequestParam.FilePath, track.Id, null, null);
						this.MusicDB.AddRichInfoXMLInfo(track.Id, this.AMGWrapHelper.ConvertTrackInfoToXml(track));
					}
					IAMGTrackInfo arg = this.AMGWrapHelper.ConvertToTrackInfo(track);
					this.RequestTrackInfoCompleted(aMGRequestParam, arg);
				}
				return;
			}
			IAMGTrackInfo trackInfo = this.AMGWrapHelper.GetTrackInfo(richInfoXML);
			this.RequestTrackInfoCompleted(aMGRequestParam, trackInfo);
		}
		private void RequestAlbumTracksInfoThread(object request)
		{
			AMGRequestParam aMGRequestParam = (AMGRequestParam)request;
			// The cache key is AlbumID, but the remote query below uses TrackID; when that query
			// returns null, no event is raised.
			string richInfoXML = this.MusicDB.GetRichInfoXML(aMGRequestParam.AlbumID);
			if (richInfoXML == null)
			{
				AlbumTracks albumTracks = this.AMGHelper.RequestAlbumTracksInfo(aMGRequestParam.TrackID);
				if (this.RequestAlbumTracksInfoCompleted != null && albumTracks != null)
				{
					if (!string.IsNullOrEmpty(aMGRequestParam.FilePath))
					{
						this.MusicDB.SetAMGID(aMGRequestParam.FilePath, null, albumTracks.Album.Id, null);
						this.MusicDB.AddRichInfoXMLInfo(albumTracks.Album.Id, this.AMGWrapHelper.ConvertAlbumInfoToXml(albumTracks.Album, true, false));
					}
					IAMGAlbumInfo arg = this.AMGWrapHelper.ConvertToAlbumInfo(albumTracks.Album, false);
					this.RequestAlbumTracksInfoCompleted(aMGRequestParam, arg);
				}
				return;
			}
			IAMGAlbumInfo albumInfo = this.AMGWrapHelper.GetAlbumInfo(richInfoXML);
			this.RequestAlbumTracksInfoCompleted(aMGRequestParam, albumInfo);
		}
		/// <summary>
		/// No caching here: always queries by TrackID and hands the list, which may be null,
		/// straight to handlers.
		/// </summary>
		private void RequestAlbumTracksInfoListThread(object request)
		{
			AMGRequestParam aMGRequestParam = (AMGRequestParam)request;
			IList<AlbumTracks> arg = this.AMGHelper.RequestAlbumTracksInfoList(aMGRequestParam.TrackID);
			if (this.RequestAlbumTracksInfoListCompleted != null)
			{
				this.RequestAlbumTracksInfoListCompleted(aMGRequestParam, arg);
			}
		}
		private void RequestPerformerInfoThread(object request)
		{
			AMGRequestParam aMGRequestParam = (AMGRequestParam)request;
			string richInfoXML = this.MusicDB.GetRichInfoXML(aMGRequestParam.PerformerID);
			// IsForceRequest skips the cache only for performers, so a forced request refetches
			// and stores the XML again even when it already exists.
			if (richInfoXML == null || aMGRequestParam.IsForceRequest)
			{
				Performer performer = this.AMGHelper.RequestPerformerInfo(aMGRequestParam.PerformerID);
				if (this.RequestPerformerInfoCompleted != null)
				{
					if (performer != null && !string.IsNullOrEmpty(aMGRequestParam.FilePath))
					{
						this.MusicDB.SetAMGID(aMGRequestParam.FilePath, null, null, performer.Id);
						this.MusicDB.AddRichInfoXMLInfo(performer.Id, this.AMGWrapHelper.ConvertPerformerInfoToXml(performer));
					}
					IAMGPerformerInfo arg = this.AMGWrapHelper.ConvertToPerformerInfo(performer);
					this.RequestPerformerInfoCompleted(aMGRequestParam, arg);
				}
				return;
			}
			IAMGPerformerInfo performerInfo = this.AMGWrapHelper.GetPerformerInfo(richInfoXML);
			this.RequestPerformerInfoCompleted(aMGRequestParam, performerInfo);
		}
		/// <summary>
		/// Same flow as the album-tracks worker, except the remote query also uses AlbumID.
		/// </summary>
		private void RequestAlbumInfoThread(object request)
		{
			AMGRequestParam aMGRequestParam = (AMGRequestParam)request;
			string richInfoXML = this.MusicDB.GetRichInfoXML(aMGRequestParam.AlbumID);
			if (richInfoXML == null)
			{
				Album album = this.AMGHelper.RequestAlbumInfo(aMGRequestParam.AlbumID);
				if (this.RequestAlbumInfoCompleted != null)
				{
					if (album != null && !string.IsNullOrEmpty(aMGRequestParam.FilePath))
					{
						this.MusicDB.SetAMGID(aMGRequestParam.FilePath, null, album.Id, null);
						this.MusicDB.AddRichInfoXMLInfo(album.Id, this.AMGWrapHelper.ConvertAlbumInfoToXml(album, true, false));
					}
					IAMGAlbumInfo arg = this.AMGWrapHelper.ConvertToAlbumInfo(album, false);
					this.RequestAlbumInfoCompleted(aMGRequestParam, arg);
				}
				return;
			}
			IAMGAlbumInfo albumInfo = this.AMGWrapHelper.GetAlbumInfo(richInfoXML);
			this.RequestAlbumInfoCompleted(aMGRequestParam, albumInfo);
		}
		private void RequestArtworkImageThread(object request)
		{
			AMGRequestParam aMGRequestParam = (AMGRequestParam)request;
			// AlbumID serves as the artwork key.
			string text = aMGRequestParam.AlbumID;
			// When the music store is unavailable, handlers receive null and neither the cache nor
			// the server is consulted.
			if (!this.PluginHost.StoreManager.IsStoreAvailable(StoreType.Music))
			{
				this.RequestArtworkImageCompleted(aMGRequestParam, null);
				return;
			}
			// An empty AlbumID ends the request without raising any event.
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			// Lowercasing makes the cache key and URL use one form, so "ABC" and "abc" share one
			// entry.
			text = text.ToLowerInvariant();
			byte[] array = this.MusicDB.GetMusicArtwork(text);
			if (array == null)
			{
				// The URL is the server base URI with the key appended unchanged.
				string address = this.AMGHelper.AMGArtworkServerUri + text;
				WebClient webClient = new WebClient();
				// Revalidate makes any cached copy be checked with the server before it is used.
				webClient.CachePolicy = new RequestCachePolicy(RequestCacheLevel.Revalidate);
				Uri address2 = new Uri(address);
				try
				{
					array = webClient.DownloadData(address2);
				}
				catch (Exception ex)
				{
					// A failed download is logged and reported as null; nothing is cached.
					KiesLogger.Log(ex.ToString());
					this.RequestArtworkImageCompleted(aMGRequestParam, null);
					return;
				}
				if (this.RequestArtworkImageCompleted != null)
				{
					// The downloaded bytes are cached only when a handler is subscribed.
					this.MusicDB.AddMusicArtwork(text, array);
					this.RequestArtworkImageCompleted(aMGRequestParam, array);
				}
				return;
			}
			if (this.RequestArtworkImageCompleted != null)
			{
				this.RequestArtworkImageCompleted(aMGRequestParam, array);
			}
		}
		/// <summary>
		/// Completion handler for a WebClient's asynchronous download. It holds this instance's
		/// lock, forwards the bytes with the request taken from UserState only when the download
		/// was neither cancelled nor failed, and always unsubscribes itself from the sender in
		/// finally. Exceptions are written to the console rather than rethrown.
		/// </summary>
		private void DownloadArtworkImageCompleted(object sender, DownloadDataCompletedEventArgs e)
		{
			try
			{
				Monitor.Enter(this);
				if (!e.Cancelled && e.Error == null)
				{
					byte[] arg = e.Result;
					if (this.RequestArtworkImageCompleted != null)
					{
						this.RequestArtworkImageCompleted((AMGRequestParam)e.UserState, arg);
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("[CTM] DownloadArtworkImageCompleted Error : " + ex.ToString());
			}
			finally
			{
				((WebClient)sender).DownloadDataCompleted -= new DownloadDataCompletedEventHandler(this.DownloadArtworkImageCompleted);
				Monitor.Exit(this);
			}
		}
	}
}
