/*
 * Connects local music files to the Lasso lookup engine and turns what it returns into MusicInfo,
 * AlbumInfo and ArtistInfo objects. A file is fingerprinted first (MakeFingerprint), then
 * RequestTrackInfo gets its track id. RequestAlbumTracksInfo or a direct album lookup finds the
 * album, ParsingAlbumInfo converts it, and SetMusicInfoMainAlbum copies the selected track back
 * into the MusicInfo. Every lookup also writes its result as XML into DBManager's rich-info table,
 * and artwork bytes into its artwork table, so RequestAlbumInfo and CheckExistAndDownloadArtwork
 * can answer from the local tables. The engine, the DRM manager, the fingerprint flags and the
 * wait event are static and shared by every caller. Initialize must run before MakeFingerprint,
 * because it creates the wait event.
 */
using System;
using System.Linq;

using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.IO;
using System.Net;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Management;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.Data;

using AMG.Lasso;
using CalleVex.Media;
using CalleVex.Media.MetaData;
using CalleVex.Media.DRM;

using LassoEngine = AMG.Lasso.Engine;

namespace CalleVex.Widget.ContentsManager
{
	// AMG와 통신을 처리할 싱글톤 객체

	//AMGCommunicatorEx

	public sealed class AMGCommunicatorEx
	{

		/// <summary>
		/// Shared by every lookup in the class. Initialize sets its key, device id, server and
		/// timeout. The three Request* helpers fall back to the device id "TMP01" if it is still
		/// null when they run.
		/// </summary>
		private static readonly LassoEngine _lassoEngine = new LassoEngine();
		/// <summary>
		/// Built eagerly by the static initializer; the private constructor makes Instance the only
		/// way to reach it.
		/// </summary>
		private static readonly AMGCommunicatorEx instance = new AMGCommunicatorEx();  
		/// <summary>
		/// Classifies files that are not MP3, WMA or OGG for MakeFingerprintSub. UnLoaded nulls it,
		/// and MakeFingerprintSub builds a new one the next time it finds it null.
		/// </summary>
		private static DRMManager _drmManager = new DRMManager();
		/// <summary>
		/// Opens decoding streams for the stream-based fingerprint path. Each handle from
		/// GetMusicStream is freed with FreeMusicStream on every way out of that path.
		/// </summary>
		private CalleVex.Media.MetaData.BassLibrary bassLibrary = new BassLibrary();

		/// <summary>
		/// True only while MakeFingerprint is running; FingerprintStopNClear reads it to decide
		/// whether there is anything to wait for.
		/// </summary>
		private static bool _isMakeFingerprint = false;
		/// <summary>
		/// Set by FingerprintStopNClear and read by MakeFingerprint once generation has finished,
		/// to decide whether to signal WaitEvent.
		/// </summary>
		private static bool _isFingerprintStop = false;
		/// <summary>
		/// Created in Initialize and reset at the start of each MakeFingerprint. It is set only
		/// when a stop was requested during that run, which releases the thread waiting in
		/// FingerprintStopNClear.
		/// </summary>
		private static System.Threading.AutoResetEvent WaitEvent { get; set; }

		/// <summary>
		/// Server prefix for artwork. It is stripped from full addresses to form artwork-table keys
		/// and prepended to the relative image paths returned by the engine to form downloadable
		/// addresses.
		/// </summary>
		public readonly string _amgArtwrokServerUri = "http://image.allmusic.com/02/";

		public uint ArtistMaskAll = 1480691u;

		/// <summary>
		/// Private so the static instance is the only object; the engine and fingerprint state live
		/// in static members rather than instance fields.
		/// </summary>
		private AMGCommunicatorEx()
		{

		}

		public static AMGCommunicatorEx Instance
		{
			get
			{
				return instance;
			}
		}

		///  <summary>
		///  AMG 기본정보 셋팅 추후 AMG 담당 인력과 협의할 부분
		///  AMG ID, DEVICE ID, LANGUAGE, URL 링크 등을 이곳에 설정해 주세요
		///  </summary>
		public static int Initialize()
		{
			try
			{
				// Create object
				ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled='TRUE'");

				ManagementObjectCollection objectCollection = searcher.Get();
				string MAC = "";
				// Only the first IP-enabled adapter is used; the break ends the loop right after
				// its MACAddress is read.
				foreach (ManagementObject obj in objectCollection)
				{
					MAC = obj["MACAddress"].ToString();
					break;
				}
				_lassoEngine.ServiceAccessKey = AMGInfo.GetServiceAccessKey();
				// DeviceId starts as the current culture's LCID written as four uppercase hex
				// digits; for example, LCID 1033 gives "0409".
				_lassoEngine.DeviceId = Res.Culture.LCID.ToString("X4");

				// Appends the six colon-separated MAC groups, which adds 12 hex characters and
				// makes DeviceId 16 characters long. With no adapter, MAC stays empty and Split
				// yields one token, so the loop throws at idx 1. The catch below then swallows it,
				// and ServerUri, Timeout, UserId and WaitEvent are never set.
				string[] macToken = MAC.Split(':');
				for (int idx = 0; idx < 6; ++idx)
				{
					_lassoEngine.DeviceId += macToken[idx];
				}

				_lassoEngine.ServerUri = new Uri(AMGInfo.GetAMGServerUrl());
				_lassoEngine.Timeout = 60000;
				_lassoEngine.UserId = "YOUR_LASSO_USER_ID";
				// Created unsignalled as the last step; both the stop handshake in MakeFingerprint
				// and the wait in FingerprintStopNClear use this object.
				WaitEvent = new AutoResetEvent(false);
			}
			catch (System.Exception)
			{
			}
			// Returns 0 both when setup completed and when an exception was caught, so callers
			// cannot tell the two apart from this value.
			return 0;
		}

		/// <summary>
		/// Drops the DRM manager and the wait event. MakeFingerprintSub rebuilds the DRM manager on
		/// demand, but only another Initialize call creates a new WaitEvent.
		/// </summary>
		public void UnLoaded()
		{
			_drmManager = null;
			WaitEvent = null;
		}

		/// <summary>
		/// Waits only when a fingerprint is in progress. The stop flag is not polled during
		/// generation in this class. MakeFingerprint checks it after MakeFingerprintSub returns and
		/// then sets WaitEvent, so this call returns when that run ends or after 5000 ms, whichever
		/// comes first.
		/// </summary>
		public void FingerprintStopNClear()
		{
			if (_isMakeFingerprint == true)
			{
				_isFingerprintStop = true;
				Trace.WriteLine("[CTM] Fingerprint stop"); 
				WaitEvent.WaitOne(5000);
				Trace.WriteLine("[CTM] Fingerprint stop : complete");
			}
		}

		/// <summary>
		/// Wraps MakeFingerprintSub in the stop handshake. Resetting the event and both flags first
		/// keeps a signal or stop request left over from an earlier run from affecting this one.
		/// </summary>
		public bool MakeFingerprint(string filePath, ref Fingerprint fingerprint)
		{
			WaitEvent.Reset();
			_isMakeFingerprint = true;
			_isFingerprintStop = false;
			
			// Runs on the caller's thread; the flags above stay in their running state until this
			// returns.
			bool bResult = MakeFingerprintSub(filePath, ref fingerprint);
			Trace.WriteLine("[CTM] Fingerprint _isFingerprintStop =  " + _isFingerprintStop.ToString());

			// The event is signalled only when a stop was requested, so in the normal case it
			// stays unset. Being an AutoResetEvent, it releases a single waiter and then resets.
			if (_isFingerprintStop == true)
			{
				WaitEvent.Set();
			}
			// Cleared last, so a FingerprintStopNClear call made after this point returns
			// immediately without waiting.
			_isMakeFingerprint = false;
			Trace.WriteLine("[CTM] Fingerprint end" );
			return bResult;
		}

		/// <summary>
		/// Chooses a generation path by file type. MP3, WMA and OGG files, and other files whose
		/// DRM type is DRM_PC_TYPE, are decoded through bassLibrary streams. Files of other types
		/// with DRM_NONE are handed to Fingerprint.Generate by path, and any other DRM type returns
		/// false. Returns true only when fingerprint was assigned; every exception becomes false
		/// after being logged or traced.
		/// </summary>
		public bool MakeFingerprintSub(string filePath, ref Fingerprint fingerprint)
		{
			try
			{
				bool bResult = false;
				// 디바이스에 저장 된 파일일 경우 포맷 확인 / 원본 테이블 접근
				EMediaType mediaPathType = (EMediaType)FileFormat.Instance.RetrieveFileMediaType(filePath);

				switch (mediaPathType)
				{
					case EMediaType.MEDIA_MUSIC_MP3:
					case EMediaType.MEDIA_MUSIC_WMA:
					case EMediaType.MEDIA_MUSIC_OGG:
						bResult = true;
						break;
					default:
						// 씽크본 전용 파일일 경우 == 디바이스 Path
						{
							if (_drmManager == null)
							{
								_drmManager = new CalleVex.Media.DRM.DRMManager();
							}
							// Reached for every media type outside the three listed above; the DRM
							// type decides between the stream path, the by-path call and
							// rejection.
							int drmType = _drmManager.GetDRMType(filePath);
							if(drmType == (int)E_DRM_TYPE.DRM_NONE)
							{
								bResult = false;
							}
							else if (drmType == (int)E_DRM_TYPE.DRM_PC_TYPE)
							{
								bResult = true;
							}
							else
							{
								// Any DRM type other than none or PC returns false at once and
								// skips both generation paths.
								return false;
							}
						}
						break;
				}

				if (bResult)
				{
					int music = bassLibrary.GetMusicStream(filePath);
					// A zero handle means the stream could not be opened; that case returns false
					// without generating anything.
					if (music != 0)
					{
						// The stream length is multiplied by 1000 into totalMilliseconds, so 215.4
						// becomes 215400; the int cast drops any remaining fraction.
						int totalMilliseconds = (int)(bassLibrary.GetMusicLengthFromStream(music) * 1000.0);
						int musicBitrate = bassLibrary.GetMusicBitrateFromStream(music);
						// A stream whose bitrate value is anything other than 2 is freed and
						// rejected before Generate is called.
						if (musicBitrate != 2)
						{
							bassLibrary.FreeMusicStream(music);
							return false;
						}
						int sampleRate = (int)bassLibrary.GetMusicFrequencyFromStream(music);
						int channelCount = bassLibrary.GetMusicChannelsFromStream(music);
						try
						{
							// Generate pulls audio through the delegate, which forwards each skip
							// argument together with the open stream handle to GetMusicSample. The
							// stream must stay open until Generate returns, which is why it is
							// freed only after this call or in the catch.
							fingerprint =  Fingerprint.Generate(
						totalMilliseconds, 
						musicBitrate, 
						sampleRate, 
						channelCount, 
						delegate(int skip) { 
							
							return bassLibrary.GetMusicSample(music, skip); 
						}
					);
						}
						catch (Exception e)
						{
							OBRARENLogger.Log("[CTM]MakeFingerprint Fingerprint.Generate() err :" + e.Message);
							bassLibrary.FreeMusicStream(music);
							return false;
						}
						// Freed only after Generate has finished reading samples through the
						// delegate.
						bassLibrary.FreeMusicStream(music);
					}
					else
					{
						return false;
					}
					
				}
				else
				{
					try
					{
						OBRARENLogger.Log("[CTM]MakeFingerprint start time :" + System.DateTime.Now.ToString());
						// Files that are neither streamed nor rejected are passed by path with a
						// default AudioFileFormat. The current time is logged before and after the
						// call.
						fingerprint = Fingerprint.Generate(filePath, default(AudioFileFormat));
						OBRARENLogger.Log("[CTM]MakeFingerprint end time :" + System.DateTime.Now.ToString());

					}
					catch (Exception e)
					{
						OBRARENLogger.Log("[CTM]MakeFingerprint Fingerprint.Generate() err :" + e.Message);

						return false;
					}
				}
			}
			catch (System.Exception e)
			{
				Trace.WriteLine("[CTM] MakeFingerprintSub() Err = " + e.Message);
				return false;
			}
			// Reached only after one of the two generation paths has assigned fingerprint.
			return true;
		}

		/// <summary>
		/// Overload that adds no extra mask bits; RequestTrackInfo still applies its own fixed set.
		/// </summary>
		public AMGLoadError GetLoadTrackID(Fingerprint fingerprint, ref MusicInfo musicInfo)
		{
			return GetLoadTrackID(fingerprint, ref musicInfo, 0);
		}
		
		/// <summary>
		/// Fills SongID and, when the track has performers, the first performer's id and name,
		/// copying them into ArtistSubInfo too if it exists. RequestTrackInfo has already cached
		/// the track XML and stored the track id for musicInfo.FilePath. Returns Fail only when no
		/// track came back.
		/// </summary>
		public AMGLoadError GetLoadTrackID(Fingerprint fingerprint, ref MusicInfo musicInfo, uint trackMask)
		{
			TrackResponse response = RequestTrackInfo(fingerprint, ref musicInfo, trackMask);
			if (response != null)
			{
				musicInfo.SongID		= response.Track.Id;
				if (response.Track.Performers != null && response.Track.Performers.Count > 0)
				{
					// Input turns a null id or name into an empty string, so these fields are
					// never null after a successful lookup.
					musicInfo.ArtistID		= Input(response.Track.Performers[0].Id);
					musicInfo.Artist		= Input(response.Track.Performers[0].Name);
					if (musicInfo.ArtistSubInfo != null)
					{
						musicInfo.ArtistSubInfo.Id		= Input(response.Track.Performers[0].Id);
						musicInfo.ArtistSubInfo.ArtistName		= Input(response.Track.Performers[0].Name);
					}
				}
			}
			else
			{
				return AMGLoadError.Fail;
			}
			return AMGLoadError.Success;
		}

		/// <summary>
		/// Starts an asynchronous artwork download unless the artwork table already has a row for
		/// the lowercased input. The download is stored under the input with the server prefix
		/// removed. A relative input such as "cov75/a.jpg" is looked up as is, fetched from the
		/// prefix plus that path, and stored as "cov75/a.jpg".
		/// </summary>
		public void DownloadArtworkImage(string amgUri)
		{
			if (string.IsNullOrEmpty(amgUri))
			{
				return;
			}

			amgUri = amgUri.ToLower();

			// 이미지가 이미 존재한다는건 이미 기 다운로드 중이라는 것
			// 중복 다운로드를 방지하기 위하여 exit 처리 필요
			if (null != DBManager.Instance.GetTable(DBManager._tableEnum.E_ARTWORK_TABLE).Rows.Find(amgUri))
			{
				return;
			}

			string url = amgUri;
			if (amgUri.StartsWith(_amgArtwrokServerUri))
			{
				amgUri = amgUri.Remove(0, _amgArtwrokServerUri.Length);
			}
			else
			{
				url = _amgArtwrokServerUri + amgUri;
			}

			// Each download gets its own WebClient. The key travels as UserState, and the
			// completion handler unsubscribes itself from this client.
			WebClient client = new WebClient();
			Uri uri = new Uri(url);
			OBRARENLogger.Log("[CTM] DownloadArtworkImage Start : " + uri.AbsolutePath);
			client.DownloadDataCompleted += new DownloadDataCompletedEventHandler(DownloadArtworkImageCompleted);
			client.DownloadDataAsync(uri, amgUri);
		}

		/// <summary>
		/// Runs when a download finishes and holds a Monitor lock on DBManager.Instance while
		/// storing, so completions arriving together write the artwork table one at a time.
		/// Cancelled or failed downloads store nothing, and exceptions are only logged. The finally
		/// block detaches the handler and releases the lock.
		/// </summary>
		private void DownloadArtworkImageCompleted(Object sender, DownloadDataCompletedEventArgs e)
		{
			try
			{
				Monitor.Enter(DBManager.Instance);

				if (!e.Cancelled && e.Error == null)
				{
					OBRARENLogger.Log("[CTM] Download ArtworkImage Completed");
					byte[] image = e.Result;
					// UserState carries the prefix-free key chosen in DownloadArtworkImage, so the
					// row key matches what CheckExistAndDownloadArtwork looks up.
					string amgUri = (string)e.UserState;

					//로컬 DB에 storage 하는 부분//
					DBManager.Instance.AddMusicArtwork(amgUri, image);
				}
			}
			catch (Exception ex)
			{
				OBRARENLogger.Log("[CTM] DownloadArtworkImageCompleted Error : " + ex.ToString());
			}
			finally
			{
				((WebClient)sender).DownloadDataCompleted -= DownloadArtworkImageCompleted;
				Monitor.Exit(DBManager.Instance);
			}
		}

		/// <summary>
		/// Synchronous counterpart of DownloadArtworkImage: returns cached bytes from the table's
		/// Artwork column, or downloads, stores and returns them. The key is formed by stripping
		/// the prefix with a case-sensitive StartsWith and then lowercasing, so prefix +
		/// "COV250/A.JPG" becomes "cov250/a.jpg". Download errors propagate to the caller;
		/// GetImgLoad turns them into null.
		/// </summary>
		public byte[] CheckExistAndDownloadArtwork(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return null;
			}
			
			byte[] image = null;
			string amgUri = url;
			if (amgUri.StartsWith(AMGCommunicatorEx.Instance._amgArtwrokServerUri))
			{
				amgUri = url.Remove(0, AMGCommunicatorEx.Instance._amgArtwrokServerUri.Length);
			}

			// An address equal to the prefix leaves an empty key, which returns null without any
			// download.
			if (string.IsNullOrEmpty(amgUri))
			{
				return null;
			}
			amgUri = amgUri.ToLower();
			DataRow row = DBManager.Instance.GetTable(DBManager._tableEnum.E_ARTWORK_TABLE).Rows.Find(amgUri);
			if (null == row)
			{
				// Downloads from url as given, not from the key. new Uri needs an absolute address
				// and throws UriFormatException for a relative one.
				WebClient client = new WebClient();
				Uri imageUri = new Uri(url);
				image = client.DownloadData(url);
				DBManager.Instance.AddMusicArtwork(amgUri, image);
			}
			else
			{
				image = (byte[])row["Artwork"];
			}
			return image;
		}

		#region Get Artist Request/Response Info
		/// <summary>
		/// Request Track Information
		/// </summary>
		private TrackResponse RequestTrackInfo(Fingerprint fingerprint, ref MusicInfo musicInfo, uint trackMask)
		{
			// Sends the file's local tags with the fingerprint as matching hints. ReleaseDate uses
			// DatePublished when it is set and otherwise Year as text. The lookup asks for one
			// result. For the first result, the XML is cached under its track id and the id is
			// written to the music-table row for musicInfo.FilePath before the result is returned.
			// Returns null when nothing came back or the lookup threw.
			TrackRequest trackRequest = new TrackRequest(fingerprint);
			trackRequest.Fingerprint.Song = musicInfo.Title;
			trackRequest.Fingerprint.Album = musicInfo.Album;
			trackRequest.Fingerprint.Artist = musicInfo.Artist;
			trackRequest.Fingerprint.Bitrate = musicInfo.Bitrate;
			trackRequest.Fingerprint.Comment = musicInfo.Comment;
			trackRequest.Fingerprint.Culture = Res.Culture;
			trackRequest.Fingerprint.FileName = musicInfo.FileName;
			if (string.IsNullOrEmpty(musicInfo.DatePublished))
			{
				trackRequest.Fingerprint.ReleaseDate = musicInfo.Year.ToString();
			}
			else
			{
				trackRequest.Fingerprint.ReleaseDate = musicInfo.DatePublished;
			}
			trackRequest.Fingerprint.SampleRate = (int)musicInfo.SampleRate;
			trackRequest.Fingerprint.TrackNumber = musicInfo.TrackNo;
			trackRequest.Language = Res.Culture;
			// Caller bits are ORed onto a fixed set, so a mask of 0 still requests performers,
			// genre, id, ISRC, lyrics, themes, title and the pick flag; callers can only add
			// fields.
			trackRequest.Mask = ((TrackMasks)trackMask 
					| TrackMasks.AMGPick 
					| TrackMasks.Artists 
					| TrackMasks.Genre 
					| TrackMasks.Id 
					| TrackMasks.ISRC 
					| TrackMasks.Lyrics 
					| TrackMasks.Themes 
					| TrackMasks.Title);

			if (_lassoEngine.DeviceId == null)
			{
				_lassoEngine.DeviceId = "TMP01";
			}

			try
			{
				// The second argument caps the number of responses at one, which is why only
				// results[0] is ever used.
				IList<TrackResponse> results = _lassoEngine.Lookup(trackRequest, 1);
				if (results != null && results.Count > 0)
				{
					WriteTrackInfoXML(results[0]);
					
					DBManager.Instance.SetAMGIDtoMusicTable(musicInfo.FilePath, results[0].Track.Id, null, null);

					return results[0];
				}
			}
			catch (Exception e)
			{
				OBRARENLogger.Log("[CTM] RequestTrackInfo Error" + e.ToString());
				return null;
			}
			return null;
		}

		/// <summary>
		/// Request Artist Information Profile 
		/// </summary>
		/// <param name="performerRequest">Performer Request</param>
		private IList<PerformerResponse> RequestPerformerInfo(PerformerRequest performerRequest, int maxResponses)
		{
			// ORs the default fields into whatever mask the caller set, so even an image-only
			// artist request also fetches biography, similar artists, albums, genre, influences,
			// followers and songs. Every result's XML is cached by WritePerformerInfoXML. A null
			// result list makes that call throw, which, like any lookup error, ends in a null
			// return.
			if (_lassoEngine.DeviceId == null)
			{
				_lassoEngine.DeviceId = "TMP01";
			}

			// add default
			performerRequest.Mask |= (PerformerMasks.Biography | PerformerMasks.Similar
				| PerformerMasks.Albums | PerformerMasks.Genre
				| PerformerMasks.Influences | PerformerMasks.Followers
				| PerformerMasks.Songs);
			try
			{
				IList<PerformerResponse> results = _lassoEngine.Lookup(performerRequest, maxResponses);
				WritePerformerInfoXML(results);

				return results;
			}
			catch (Exception e)
			{
				OBRARENLogger.Log("[CTM] AMG RequestPerformerInfo" + e.ToString());
				return null;
			}
		}

		private IList<AlbumTracksResponse> RequestAlbumTracksInfo(AlbumTracksRequest albumTracksRequest, int maxResponses)
		{
			return RequestAlbumTracksInfo(albumTracksRequest, maxResponses, null);
		}

		/// <summary>
		/// Overwrites the request's mask with AlbumMasks.All, so whatever mask the caller set
		/// beforehand is not what gets sent. Each returned album is cached as XML with large
		/// artwork and an artwork download. When musicFilePath is given, each album id is also
		/// written to that file's music-table row. A null result list makes the foreach throw,
		/// which returns null.
		/// </summary>
		private IList<AlbumTracksResponse> RequestAlbumTracksInfo(AlbumTracksRequest albumTracksRequest, int maxResponses, string musicFilePath)
		{
			if (_lassoEngine.DeviceId == null)
			{
				_lassoEngine.DeviceId = "TMP01";
			}

			albumTracksRequest.Mask = (AlbumMasks) (AlbumMasks.All);

			try
			{
				IList<AlbumTracksResponse> results = _lassoEngine.Lookup(albumTracksRequest, maxResponses);

				foreach (AlbumTracksResponse response in results)
				{
					AlbumTracks albumTrack = response.AlbumTracks;
					// Large artwork and download are requested here, so the cached XML stores the
					// "/cov250/" path and the artwork table receives that image.
					WriteAlbumInfoXML(albumTrack.Album, true, true); // 전부 다 디비에 저장 해두자..서비스같은곳에서 수시로 호출 해줌.
					if (musicFilePath != null)
					{						
						DBManager.Instance.SetAMGIDtoMusicTable(musicFilePath, null, albumTrack.Album.Id, null);
					}
				}
				return results;
			}
			catch (Exception e)
			{
				OBRARENLogger.Log("[CTM] AMG RequestAlbumTracksInfo" + e.ToString());
				return null;
			}
		}
		#endregion

		#region XmlWriter

		/// <summary>
		/// Writes ID and Name into whatever element the caller has open. The caller's element name
		/// decides the XPath later used to read it back, as in Artist/Name in
		/// ParsingAlbumInfo(XmlDocument).
		/// </summary>
		public void WriteSimplePerformerInfo(Performer performer, XmlWriter xmlWriter)
		{
			xmlWriter.WriteElementString("ID", performer.Id);
			xmlWriter.WriteElementString("Name", performer.Name);
		}

		/// <summary>
		/// Builds one Performer document per response and stores it under the performer id. Albums,
		/// similar artists, influences and followers are each capped at 10: count reaches 11 on the
		/// eleventh item and the loop breaks before writing it. Each album entry also starts an
		/// artwork download at normal size.
		/// </summary>
		public void WritePerformerInfoXML(IList<PerformerResponse> performerResponses)
		{
			OBRARENLogger.Log("[CTM]Start WritePerformerInfoXML");
			int count = 0;
			int MAXCOUNT = 10;

			foreach (PerformerResponse response in performerResponses)
			{
				Performer performer = response.Performer;

				StringBuilder sb = new StringBuilder();

				XmlWriter xmlWriter = XmlWriter.Create(sb);
			
				xmlWriter.WriteStartElement("Performer");


				xmlWriter.WriteStartElement("PerformerSimpleInfo");
					WriteSimplePerformerInfo(performer, xmlWriter);
				xmlWriter.WriteEndElement();

				xmlWriter.WriteElementString("Biography", performer.Biography);
			
				count = 0;
				xmlWriter.WriteStartElement("Albums");
				foreach (Album album in performer.Albums)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;
					}
					xmlWriter.WriteStartElement("AlbumSimpleInfo");
					WriteSimpleAlbumInfoXML(album, xmlWriter, false, true);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("SimilarArtists");
				count = 0;
				foreach (Performer p in performer.Similar)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;
					}
					xmlWriter.WriteStartElement("SimilarArtist");
					WriteSimplePerformerInfo(p, xmlWriter);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("InfluenceArtists");
				count = 0;
				foreach (Performer p in performer.Influences)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;
					}
					xmlWriter.WriteStartElement("InfluenceArtist");
					WriteSimplePerformerInfo(p, xmlWriter);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("Followers");
				count = 0;
				foreach (Performer p in performer.Followers)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;
					}
					xmlWriter.WriteStartElement("Follower");
					WriteSimplePerformerInfo(p, xmlWriter);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteEndElement();

				xmlWriter.Close();

				DBManager.Instance.AddMusicRichInfoXML(performer.Id, sb.ToString());
			}
			OBRARENLogger.Log("[CTM]End WritePerformerInfoXML");
		}

		/// <summary>
		/// Writes album id, title, rating, artist and pick flag, then an Artwork element whose uri
		/// attribute holds the lowercased relative path without the server prefix.
		/// ParsingAlbumInfo(XmlDocument) adds the prefix back when reading. With
		/// isLargeSizeArtwork, "x/cov75/a.jpg" becomes "x/cov250/a.jpg", and paths without
		/// "/cov75/" are left unchanged. An album with no image gets no Artwork element.
		/// </summary>
		public void WriteSimpleAlbumInfoXML(Album album, XmlWriter xmlWriter, bool isLargeSizeArtwork, bool isAlbumArtDownload)
		{
			xmlWriter.WriteElementString("AlbumID", album.Id);
			xmlWriter.WriteElementString("Title", album.Title);
			xmlWriter.WriteElementString("Rating", album.Rating.ToString());
			xmlWriter.WriteStartElement("Artist");
				WriteSimplePerformerInfo(album.Artist, xmlWriter); 
			xmlWriter.WriteEndElement();
			// bool.ToString gives "True" or "False"; lowercasing stores "true" or "false".
			xmlWriter.WriteElementString("IsPick", album.IsAMGPick.ToString().ToLower());
			
			string artworkUri = album.ImageUri;
			if (!string.IsNullOrEmpty(artworkUri))
			{
				artworkUri = artworkUri.ToLower(); 

				if (isLargeSizeArtwork)
				{
					artworkUri = artworkUri.Replace("/cov75/", "/cov250/"); // 사이즈가 작으면 웹버번에서는 사이즈가 안커짐...
				}

				if (isAlbumArtDownload)
				{
					DownloadArtworkImage(artworkUri);
				}

				xmlWriter.WriteStartElement("Artwork");
				xmlWriter.WriteAttributeString("uri",  artworkUri);
				xmlWriter.WriteEndElement();

			}
		}

		
		public void WriteAlbumInfoXML(Album album, bool isLargeSizeArtwork, bool isAlbumArtDownload)
		{
			OBRARENLogger.Log("[CTM]Start WriteAlbumInfoXML");
			int count = 0;
			int MAXCOUNT = 10;


			StringBuilder sb = new StringBuilder();

			XmlWriter xmlWriter = XmlWriter.Create(sb);


			xmlWriter.WriteStartElement("Album");

				xmlWriter.WriteStartElement("AlbumSimpleInfo");
					WriteSimpleAlbumInfoXML(album, xmlWriter, isLargeSizeArtwork, isAlbumArtDownload);
				xmlWriter.WriteEndElement();

				xmlWriter.WriteElementString("GenreDesc", ConvertGenre(album));
				xmlWriter.WriteElementString("Review", album.Review);
				xmlWriter.WriteElementString("Copyright", album.Copyright);
				xmlWriter.WriteElementString("Date", album.Date);

				xmlWriter.WriteStartElement("Releases");
				count = 0;
				// The first Release written here is where the cached parser reads the label from.
				foreach (AlbumRelease release in album.Releases)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;
					}
					xmlWriter.WriteStartElement("Release");
						xmlWriter.WriteElementString("Media", release.Media);
						xmlWriter.WriteElementString("Label", release.Label);
					xmlWriter.WriteEndElement();					
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("Credits");
				count = 0;
				foreach (AlbumCredit credit in album.Credits)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;
					}
					xmlWriter.WriteStartElement("Credit");
						xmlWriter.WriteElementString("CreditID", credit.Id);
						xmlWriter.WriteElementString("Role", credit.Role);
						xmlWriter.WriteStartElement("PerformerSimpleInfo");
							WriteSimplePerformerInfo(credit.Performer, xmlWriter);
						xmlWriter.WriteEndElement();
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("Discs");
				count = 0;
				foreach (AlbumDisc disc in album.Discs)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;
					}
					xmlWriter.WriteStartElement("Disc");
						xmlWriter.WriteElementString("TotalRunningTime", disc.Length.ToString());
						xmlWriter.WriteElementString("CurrentMediaNumber", disc.Number.ToString());

						xmlWriter.WriteStartElement("Tracks");
						foreach (Track track in disc.Tracks)
						{
							// Every track of each written disc is included with no cap. Each
							// track's genre combines its own genre code with the album's first
							// style id, or with no style when the album has none.
							if (album.Styles.Count > 0)
								WriteTrackInfoXML(track, xmlWriter, album.Styles[0]);
							else
								WriteTrackInfoXML(track, xmlWriter);
						}
						xmlWriter.WriteEndElement();

					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("Styles");
				count = 0;
				foreach (Style style in album.Styles)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;
					}
					xmlWriter.WriteStartElement("Style");
						xmlWriter.WriteElementString("StyleID", style.Id);
						xmlWriter.WriteElementString("Name", style.Name);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("Tones");
				count = 0;
				foreach (Tone tone in album.Tones)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;
					}
					xmlWriter.WriteStartElement("Tone");
						xmlWriter.WriteElementString("ToneID", tone.Id);
						xmlWriter.WriteElementString("Name", tone.Name);
					xmlWriter.WriteEndElement();					
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("SimilarAlbums");
				count = 0;
				foreach (Album similarAlbum in album.Similar)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;
					}
					xmlWriter.WriteStartElement("SimilarAlbum");
						// Similar albums are written without large artwork and without starting
						// downloads.
						WriteSimpleAlbumInfoXML(similarAlbum, xmlWriter, false, false);
					xmlWriter.WriteEndElement();
					
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("Themes");
				count = 0;
				foreach (Theme theme in album.Themes)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;
					}
					xmlWriter.WriteElementString("Theme", theme.Name);
				}
				xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();

			xmlWriter.Close();

			DBManager.Instance.AddMusicRichInfoXML(album.Id, sb.ToString());
			OBRARENLogger.Log("[CTM]End WriteAlbumInfoXML");
		}

		// track response를 받아서 write
		public void WriteTrackInfoXML(TrackResponse trackResponse)
		{
			// Writes a Track element as the document root and stores it under the track id;
			// RequestTrackInfo calls this for every successful lookup.
			OBRARENLogger.Log("[CTM]Start WriteTrackInfoXML");
			Track trackInfo = trackResponse.Track;

			StringBuilder sb = new StringBuilder();

			XmlWriter xmlWriter = XmlWriter.Create(sb);

			WriteTrackInfoXML(trackInfo, xmlWriter);

			xmlWriter.Close();

			DBManager.Instance.AddMusicRichInfoXML(trackInfo.Id, sb.ToString());
			OBRARENLogger.Log("[CTM]End WriteTrackInfoXML");
		}

		/// <summary>
		/// Writes one Track element into an open writer. GenreDesc comes from ConvertGenre with the
		/// track's genre code and the style id, or an empty style id when albumStyle is null.
		/// Composers and performers are each capped at 10 entries.
		/// </summary>
		public void WriteTrackInfoXML(Track trackInfo, XmlWriter xmlWriter, Style albumStyle)
		{
			int count = 0;
			int MAXCOUNT = 10;

			xmlWriter.WriteStartElement("Track");
				xmlWriter.WriteElementString("TrackID", trackInfo.Id);
				xmlWriter.WriteElementString("Title", trackInfo.Title);
				string styleId = "";
				if (albumStyle != null)
					styleId = albumStyle.Id.ToString();
				xmlWriter.WriteElementString("GenreDesc", ConvertGenre(trackInfo.Genre.Code.ToString(), styleId));
				xmlWriter.WriteElementString("PlayLength", trackInfo.Length.ToString());
				xmlWriter.WriteElementString("IsPick", trackInfo.IsAMGPick.ToString().ToLower());
				xmlWriter.WriteElementString("ISRC", trackInfo.Isrc);
				xmlWriter.WriteStartElement("Composers");
				count = 0;
				foreach (Performer composer in trackInfo.Composers)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;;
					}
					xmlWriter.WriteStartElement("Composer");
						WriteSimplePerformerInfo(composer, xmlWriter);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("Performers");
				count = 0;
				foreach (Performer performer in trackInfo.Performers)
				{
					count++;
					if (count > MAXCOUNT)
					{
						break;;
					}
					xmlWriter.WriteStartElement("PerformerSimpleInfo");
						WriteSimplePerformerInfo(performer, xmlWriter);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Track without an album style, so the genre mapping receives an empty style id.
		/// </summary>
		public void WriteTrackInfoXML(Track trackInfo, XmlWriter xmlWriter)
		{
			WriteTrackInfoXML(trackInfo, xmlWriter, null);
		}
		#endregion

		#region Get Album Info
		// 디스크 번호를 입력 해주어서 해당 디스크에 해당하는 일부분만 리턴한다.
		public AMGLoadError LoadAlbumInfo(string trackId, string musicFilePath, out ArrayList albumInfoList, uint albumMask, bool isSingle, bool isGetAlbumArtistArtwork)
		{
			// Returns Success with an empty list when trackId is null or empty, without any
			// lookup. Each matched track in each response becomes its own AlbumInfo, parsed from
			// the disc it sits on; DiscNumber is 1-based, so DiscNumber 2 parses Discs[1].
			// SelectTrack is the Number of the track whose id equals trackId, otherwise of the
			// returned track's id, otherwise -1. Any exception, including a null response list,
			// returns Fail with the list holding whatever was added so far.
			albumInfoList = new ArrayList();

			try
			{
				if (trackId == null || trackId == "")
					return AMGLoadError.Success;

				AlbumTracksRequest albumRequestTracks = new AlbumTracksRequest();

				//앨범 리퀘스트에 Track을 넣고 AMG에서 API속도가 향상되었다.

				//모드를 단일 앨범으로만 설정 해야 한다.
				if(isSingle)
					albumRequestTracks.FewestAlbumsMode = true;

				albumRequestTracks.Tracks.Add(new Track(trackId));
				albumRequestTracks.Mask = (AlbumMasks) albumMask;
				// album tracks 를 부르면 albumTracksResponses에 한개의 albumInfo가 포함 되어 있고, 결과로서 몇개의 트랙이 리턴된다.
				IList<AlbumTracksResponse> albumTracksResponses = RequestAlbumTracksInfo(albumRequestTracks, 10, musicFilePath);
				
				//오직 하나만 Fewest로 리턴됨.
				foreach (AlbumTracksResponse response in albumTracksResponses)
				{
					AlbumTracks albumTrack = response.AlbumTracks;
					Console.WriteLine("Found: " + albumTrack.Album.Title);
					
					// 몇배나 리턴될 것이다.
					foreach (AlbumTrack track in albumTrack.Tracks)
					{
						Console.WriteLine("Matched: " + track.Track.Id);

						AlbumInfo albumInfo = new AlbumInfo();

						//앨범을 기본적인 정보만 파싱한다.
						ParsingAlbumInfo(albumTrack.Album, ref albumInfo, track.DiscNumber - 1);

						//특정곡(트랙에 의해)으로 리턴 한 경우이므로 선택곡은 그 곡을 설정해준다.
						albumInfo.SelectTrack = GetSelectTrackNumber(trackId, albumInfo);

						//못찾았다.
						if (albumInfo.SelectTrack < 0)
						{
							albumInfo.SelectTrack = GetSelectTrackNumber(track.Track.Id, albumInfo); // 리턴된 VerboseId로 셀렉팅 
						}

						// Costs one extra performer lookup per AlbumInfo; passing musicFilePath
						// also writes the artist id to the file's row.
						if (isGetAlbumArtistArtwork)
						{
							ArtistInfo artistInfo = new ArtistInfo();
							artistInfo.Id = Input(albumTrack.Album.Artist.Id);
							RequestArtistInfo(ref artistInfo, (uint)(ArtistMasks.IsMainArtist | ArtistMasks.Image), musicFilePath);
							albumInfo.ArtistImageUrl = Input(artistInfo.ImageUrl);
						}
						albumInfoList.Add(albumInfo);
					}	
				}
			}
			catch (System.Exception)
			{
				return AMGLoadError.Fail;
			}
			return AMGLoadError.Success;
		}

		/// <summary>
		/// Linear search over the parsed tracks, returning the Number of the first track whose
		/// TrackId equals trackID. Returns -1 when none match, which callers treat as not found.
		/// </summary>
		public int GetSelectTrackNumber(string trackID, AlbumInfo albumInfo)
		{
			foreach (TrackInfo tmpTrackInfo in albumInfo.Tracks)
			{
				if (tmpTrackInfo.TrackId.Equals(trackID))
					return tmpTrackInfo.Number;
			}

			return -1;
		}

		/// <summary>
		/// Sends every SongID in one request in FewestAlbumsMode, asking for as many responses as
		/// there are input items. Each matched track is paired with the remaining item whose SongID
		/// equals its MatchedTrackId. Paired items are removed from srcMusicInfoList, which is the
		/// caller's own list, and moved to resultMusicInfoList, so each item is matched at most
		/// once. Items left over are appended to noresultInfoList. For input A, B, C where the
		/// album matches A and C, the results are A and C, and B goes to noresultInfoList.
		/// </summary>
		public AMGLoadError LoadAlbumInAll(ArrayList srcMusicInfoList, out ArrayList resultMusicInfoList, ref ArrayList noresultInfoList, out ArrayList albumInfoList, bool isGetAlbumArtistArtwork)
		{
			resultMusicInfoList = new ArrayList();
			albumInfoList = new ArrayList();

			try
			{
				// 앨범리스트를 로딩한다.
				AlbumTracksRequest albumRequestTracks = new AlbumTracksRequest();
				//모드를 단일 앨범으로만 설정 해야 한다.
				albumRequestTracks.FewestAlbumsMode = true;
				
				// SongID만을 가지고 리퀘스트를 보내고, 리턴된 데이터도 해당 SongID로 matching 한다.(앨범이 틀리더라도)
				foreach (MusicInfo tmpMusicInfo in srcMusicInfoList)
				{
					// Items without a SongID are not sent but stay in srcMusicInfoList, so they
					// end up in noresultInfoList.
					if (tmpMusicInfo.SongID != null && tmpMusicInfo.SongID != "")
						albumRequestTracks.Tracks.Add(new Track(tmpMusicInfo.SongID));
				}

				//AlbumInfo를 찾는 작업으로 이동
				if (albumRequestTracks.Tracks != null && albumRequestTracks.Tracks.Count > 0)
				{
					albumRequestTracks.Mask = (AlbumMasks) (138974310);
					IList<AlbumTracksResponse> albumTracksResponses = RequestAlbumTracksInfo(albumRequestTracks, srcMusicInfoList.Count);

					foreach (AlbumTracksResponse response in albumTracksResponses)
					{
						AlbumTracks albumTrack = response.AlbumTracks;

						AlbumInfo tmpAlbumInfo = new AlbumInfo();
 
						// 앨범에 포함된 Track에 대한 정보를 모두 가지고 있다.해당 틀갤법
						ParsingAlbumInfo(albumTrack.Album, ref tmpAlbumInfo, 0);

						if (isGetAlbumArtistArtwork)
						{
							ArtistInfo artistInfo = new ArtistInfo();
							artistInfo.Id = albumTrack.Album.Artist.Id;
							RequestArtistInfo(ref artistInfo, (uint)(ArtistMasks.IsMainArtist | ArtistMasks.Image));
							tmpAlbumInfo.ArtistImageUrl = artistInfo.ImageUrl;
						}

						//바로 이곳에서 매치되는지를 판단한다.
						Console.WriteLine("Found: " + albumTrack.Album.Title);
						bool isFound = false;
						foreach (AlbumTrack track in albumTrack.Tracks)
						{
							Console.WriteLine("Matched: " + track.Track.Id);
							
							for (int i = 0; i < srcMusicInfoList.Count; i++)
							{
								MusicInfo info = (MusicInfo)srcMusicInfoList[i];
								if (track.MatchedTrackId == info.SongID)
								{
									//여기서 앨범 아이디를 가져왔음..(음악에)
									info.AlubmID = Input(tmpAlbumInfo.Id);
									info.TrackNo = track.TrackNumber;
									// TrackNumber is 1-based, so TrackNumber 4 marks Tracks[3] as
									// matched in the parsed first disc.
									tmpAlbumInfo.Tracks[track.TrackNumber - 1].IsMatched = true;

									//음악에 기본 정보를 다시 한번 updat하고 말기.
									SetMusicInfoMainAlbum(tmpAlbumInfo, ref info);

									// Breaking right after RemoveAt means the item that shifts
									// into index i is never skipped; the next returned track
									// starts its search from the beginning.
									srcMusicInfoList.RemoveAt(i);	//맵핑된 앨범 제거해주자.
									resultMusicInfoList.Add(info);
									isFound = true;
									break;
								}
							}
						}

						// Albums that paired with no input item are left out of albumInfoList.
						if (isFound)
						{
							albumInfoList.Add(tmpAlbumInfo);
						}
					}//end response
				}

				// Whatever is still in srcMusicInfoList at this point was either never sent or
				// never matched.
				noresultInfoList.AddRange(srcMusicInfoList);
			}
			catch (System.Exception)
			{
				return AMGLoadError.Fail;
			}
			return AMGLoadError.Success;
		}


		#endregion
		
		#region AMG Query-Parsing
		// RequestArtistInfo => 아티스트 정보를 Xml에 쓰기
		public AMGLoadError RequestArtistInfo(ref ArtistInfo artistInfo, uint artistMask)
		{
			// Overload that writes no artist id to any music-table row.
			return RequestArtistInfo(ref artistInfo, artistMask, null);
		}

		/// <summary>
		/// Returns Fail before any network call when artistInfo or its Id is null or empty. The
		/// request uses the caller's mask plus the defaults that RequestPerformerInfo adds. The
		/// first result is parsed into artistInfo, and its id is written to the file's row when a
		/// path is given. Then up to 10 influences and 10 followers are each parsed into a new
		/// ArtistInfo, which also parses up to 10 of their albums. Any exception returns Fail.
		/// </summary>
		public AMGLoadError RequestArtistInfo(ref ArtistInfo artistInfo, uint artistMask, string musicFilePath)
		{
			if (artistInfo == null || artistInfo.Id == null || artistInfo.Id == "")
			{
				return AMGLoadError.Fail;
			}

			PerformerRequest performerRequest = new PerformerRequest(PerformerType.Artist);
			if (artistInfo.Id != null && artistInfo.Id != "")
			{
				performerRequest.Performer = new Performer(artistInfo.Id);
			}
			else
			{
				performerRequest.Performer = new Performer("", artistInfo.ArtistName);
			}

			performerRequest.Mask = (PerformerMasks) (artistMask);

			try
			{
				IList<PerformerResponse> performerResponse = RequestPerformerInfo(performerRequest, 1);
				if (performerResponse != null && performerResponse.Count > 0)
				{
					// Artist 정보처리
					Performer artist = performerResponse[0].Performer;
					if (artist == null)
						return AMGLoadError.Fail;

					//DB에 필요한 기본 정보를 셋팅한다.(플레이어에서)
					if (musicFilePath != null)
					{
						DBManager.Instance.SetAMGIDtoMusicTable(musicFilePath, null, null, artist.Id);
					}

					// artist정보를 파싱한다
					ParsingArtistInfo(ref artist, ref artistInfo);

					//Influences 10개까지 파싱(이곳은 디비에 파씽해서 넣을 필요가 업으니)
					if (artist.Influences != null && artist.Influences.Count > 0)
					{
						Performer toSendPerformer = null;
						// Both bounds must hold, so a list of 25 influences yields entries 0 to 9.
						for (int i = 0; (i < artist.Influences.Count) && i < 10; i++)
						{
							toSendPerformer = artist.Influences[i];
							if (artistInfo.Influences == null)
							{
								artistInfo.Influences = new List<ArtistInfo>();
							}
							ArtistInfo influenceArtistInfo = new ArtistInfo();

							ParsingArtistInfo(ref toSendPerformer, ref influenceArtistInfo);
							artistInfo.Influences.Add(influenceArtistInfo);
						}
					}

					//Follower 10개까지 파싱
					if (artist.Followers != null && artist.Followers.Count > 0)
					{
						Performer toSendPerformer = null;
						for (int i = 0; (i < artist.Followers.Count) && i < 10; i++)
						{
							toSendPerformer = artist.Followers[i];
							if (artistInfo.Followers == null)
							{
								artistInfo.Followers = new List<ArtistInfo>();
							}
							ArtistInfo followerArtistInfo = new ArtistInfo();

							ParsingArtistInfo(ref toSendPerformer, ref followerArtistInfo);
							artistInfo.Followers.Add(followerArtistInfo);
						}
					}
				}
				else
				{
					return AMGLoadError.Fail;
				}
			}
			catch (System.Exception)
			{
				return AMGLoadError.Fail;
			}
			return AMGLoadError.Success;;
		}
		
		// RequestAlbumInfo => 특정 버르빙만에 대한 앨범 한개의 정보를 파싱 
		public bool RequestAlbumInfo(ref AlbumInfo albumInfo)
		{
			// Looks in the local rich-info table first, using the album id as key. On a hit it
			// parses the cached XML; on a miss it looks the album up online, caches its XML
			// without large artwork or download, and parses that. Both paths parse the first disc
			// with small artwork. Returns false for a missing id, an empty lookup or any
			// exception.
			try
			{
				// Album 정보가 없을 경우 돌려보냄
				if (albumInfo == null || albumInfo.Id == null || albumInfo.Id == "")
				{
					return false;
				}

				//Local DB 루트 체크하자
				DataRow row = DBManager.Instance.GetTable(DBManager._tableEnum.E_MUSIC_RICHINFO).Rows.Find(albumInfo.Id);

				if (row == null)
				{
					AlbumRequest albumRequest = new AlbumRequest();
					Album tmpAlbum = new Album(); // 쿼리를 보낼 때
					tmpAlbum.Id = Input(albumInfo.Id);
					albumRequest.Album = tmpAlbum;
					albumRequest.Mask = (AlbumMasks) (AlbumMasks.All);

					// response 하지만 일단 이미지가 리턴되서 하나만 리턴되도록 셋팅해보자.
					IList<AlbumResponse> albumResponse = _lassoEngine.Lookup(albumRequest, 1);
					if (albumResponse != null && albumResponse.Count > 0)
					{
						// Album 정보처리
						Album album = albumResponse[0].Album;
						WriteAlbumInfoXML(album, false, false);
						ParsingAlbumInfo(album, ref albumInfo, 0, false);
					}
					else
					{
						return false;
					}
				}
				else
				{
					XmlDocument xmlDoc = new XmlDocument();
					// With no resolver, LoadXml does not fetch external DTDs or entities
					// referenced by the stored text.
					xmlDoc.XmlResolver = null;
					xmlDoc.LoadXml(row["XML_info"].ToString());
					ParsingAlbumInfo(xmlDoc, ref albumInfo, 0, false);
				}
   
			}
			catch (System.Exception)
			{
				return false;
			}

			return true;
		}

		//Artist info를 파싱할 때 음악의 기본 정보를 업데이트 해준다.
		private bool ParsingArtistInfo(ref Performer srcArtist, ref ArtistInfo destArtistInfo)
		{
			// Copies name, id, dates, birthplace, genre and biography, with nulls turned into
			// empty strings. Members are joined with ", ", years with "|" (so "1992", "2008" gives
			// "1992|2008") and styles with ", ". These use +=, so they append to whatever the
			// destination already holds. Up to 10 albums are parsed with small artwork and
			// appended to Albums. An exception returns false, leaving earlier fields set.
			try
			{
				destArtistInfo.ArtistName = srcArtist.Name;//(아티스트 이름)
				destArtistInfo.Id = Input(srcArtist.Id); //(아티스트 아이디)

				if (srcArtist.ImageUri != null && srcArtist.ImageUri != "")
				{
					// The server prefix is prepended, as for the album artwork, so ImageUrl is
					// the full address that GetImgLoad downloads.
					destArtistInfo.ImageUrl = _amgArtwrokServerUri + srcArtist.ImageUri;
				} 
				if (srcArtist.Members != null && srcArtist.Members.Count > 0)
				{
					for (int i = 0; i < srcArtist.Members.Count; i++)
					{
						Performer perfomer = srcArtist.Members[i];
						destArtistInfo.GroupMembers += perfomer.Name; // (아티스트 멤버 리스트
						if ((i + 1) < srcArtist.Members.Count)
						{
							destArtistInfo.GroupMembers += ", ";
						}
					}
				}

				if (srcArtist.YearsActive != null && srcArtist.YearsActive.Count > 0)
				{
					for (int i = 0; i < srcArtist.YearsActive.Count; i++)
					{
						destArtistInfo.ActiveYears += srcArtist.YearsActive[i]; // (활동기간) string 으로 된 년도로 붙여준다 1992 - 2008 - 2000 이런형식으로... 
						if ((i + 1) < srcArtist.YearsActive.Count)
						{
							destArtistInfo.ActiveYears += "|";
						}
					}
				}

				destArtistInfo.Birth = Input(srcArtist.BirthDate);
				destArtistInfo.Death = Input(srcArtist.DeathDate);
				//BirthPlace
				destArtistInfo.BirthPlace = Input(srcArtist.BirthPlace);
				if (srcArtist.Genre != null)
				{
					destArtistInfo.Genre = Input(srcArtist.Genre.Description);
				}

				if (srcArtist.Styles != null && srcArtist.Styles.Count > 0)
				{
					for (int i = 0; i < srcArtist.Styles.Count; i++)
					{
						destArtistInfo.Styles += srcArtist.Styles[i].Name;
						if ((i + 1) < srcArtist.Styles.Count)
						{
							destArtistInfo.Styles += ", ";
						}
					}
				}
				//Biography
				destArtistInfo.Biography = Input(srcArtist.Biography);
				if (srcArtist.Albums != null)
				{

					if (destArtistInfo.Albums == null)
					{
						destArtistInfo.Albums = new List<AlbumInfo>();
					}
					for (int i = 0; (i < srcArtist.Albums.Count) && i < 10; i++)
					{
						Album album = srcArtist.Albums[i];
						AlbumInfo albumInfo = new AlbumInfo();
						// 일단 Artist 정보에서는 모든 트랙정보를 넣지 않는다.
						ParsingAlbumInfo(album, ref albumInfo, 0, false); 
						destArtistInfo.Albums.Add(albumInfo);
					}

				}
			}
			catch (System.Exception)
			{
				return false;
			}

			// 성공
			return true;
		}

		/// <summary>
		/// Full lookup for one file: checks the file exists, fingerprints it, finds the track,
		/// fetches one album in FewestAlbumsMode, picks the disc, adds up to 10 similar albums and
		/// composers, and copies the main album into musicInfo. Any exception after fingerprinting
		/// returns DisconnectServer. An empty album result returns NonMusicInfo.
		/// </summary>
		public AMGLoadError LoadMusicInfoAreaAlbumTab(ref MusicInfo musicInfo)
		{
			int selectDisc = 0;
			if (!System.IO.File.Exists(musicInfo.FilePath))
			{
				return AMGLoadError.NoExistFile;
			} 
			
			Fingerprint fingerprint = null;

			if (!MakeFingerprint(musicInfo.FilePath, ref fingerprint))
			{
				return AMGLoadError.MakeFingerprintError;
			}

			try
			{
				// track ID를 가져오는 부분
				TrackResponse tResponse = RequestTrackInfo(fingerprint, ref musicInfo, 0);
				if (tResponse == null)
				{
					return AMGLoadError.NonMusicInfo;
				}

				if (tResponse.Track.Performers != null && tResponse.Track.Performers.Count > 0)
				{
					if (musicInfo.ArtistSubInfo == null)
					{
						musicInfo.ArtistSubInfo = new ArtistInfo();
					}
					musicInfo.ArtistSubInfo.Id = Input(tResponse.Track.Performers[0].Id);
				}

				AlbumTracksRequest albumRequest = new AlbumTracksRequest();

				// The whole returned Track is sent, not just its id, and the helper also writes
				// the album id to this file's row.
				albumRequest.Tracks.Add(tResponse.Track);
				albumRequest.Language = Res.Culture;
				albumRequest.Mask = (AlbumMasks) (AlbumMasks.All);
				// 결과는 유사앨범이 들어 있을 수 있다 .
				albumRequest.FewestAlbumsMode = true;

				// album tracks 를 부르면 albumTracksResponses에 한개의 albumInfo가 포함 되어 있고, 결과로서 몇개의 트랙이 리턴된다.
				IList<AlbumTracksResponse> albumResponses = RequestAlbumTracksInfo(albumRequest, 1, musicInfo.FilePath);

				if (albumResponses != null && albumResponses.Count > 0)
				{
					// Album 정보처리 -> 정보를 다 얻더라도 내가 원하는 Disc만 가져오도록 파싱해야한다.
					AlbumTracksResponse response = albumResponses[0];
					Album album = response.AlbumTracks.Album;

					AlbumInfo albumInfo = new AlbumInfo();
					// The first matched track's 1-based TrackNumber picks the disc: the first disc
					// whose track at that position has the same title as the fingerprint match
					// wins. TrackNumber 3 compares Tracks[2] of each disc. With no title match
					// selectDisc stays 0, and a disc shorter than TrackNumber throws, which
					// returns DisconnectServer.
					int selectTrackNumber = response.AlbumTracks.Tracks[0].TrackNumber;

					//음악을 찾았을 때.
					for (int i = 0; i < response.AlbumTracks.Album.Discs.Count; i++)
					{
						AlbumDisc albumDisc = response.AlbumTracks.Album.Discs[i];
						if (tResponse.Track.Title == albumDisc.Tracks[selectTrackNumber - 1].Title)
						{
							albumInfo.TotalTrack = albumDisc.Tracks.Count;							
							selectDisc = i;
							break;
						}
					}
					
					//앨범을 기본적인 정보만 파싱한다.
					ParsingAlbumInfo(album, ref albumInfo, selectDisc);

					//특정곡(트랙에 의해)으로 리턴 한 경우이므로 선택곡은 그 곡을 설정해준다.
					albumInfo.SelectTrack = GetSelectTrackNumber(tResponse.Track.Id, albumInfo);

					//못찾았다.
					if (albumInfo.SelectTrack < 0)
					{
						albumInfo.SelectTrack = GetSelectTrackNumber(response.AlbumTracks.Tracks[0].Track.Id, albumInfo); // 리턴된 VerboseId로 셀렉팅 
					}

					// Similar albums are parsed with small artwork and capped at 10 by the same
					// count check.
					if (response.AlbumTracks.Album.Similar.Count > 0)
					{
						if (albumInfo.Similar == null)
						{
							albumInfo.Similar = new List<AlbumInfo>();
						}
						int MAX_SIMILAR_ALBUM = 10;
						int count = 0;
						foreach (Album similarAlbum in response.AlbumTracks.Album.Similar)
						{
							count++;
							if (count > MAX_SIMILAR_ALBUM)
							{
								break;
							}

							AlbumInfo info = new AlbumInfo();
							album = similarAlbum;
							info.Id = Input(album.Id);

							ParsingAlbumInfo(album , ref info, 0 , false);
							albumInfo.Similar.Add(info);
						}
					}
					
					if (musicInfo.Albums == null)
					{
						musicInfo.Albums = new List<AlbumInfo>();
					}
					musicInfo.Albums.Add(albumInfo);
					
					musicInfo.Composer = "";
					// String concatenation uses each composer's ToString. SetMusicInfoMainAlbum
					// then replaces Composer with the selected track's composers unless it stops
					// on an earlier exception.
					for (int i = 0; i < tResponse.Track.Composers.Count; i++)
					{
						musicInfo.Composer += tResponse.Track.Composers[i];
						if ((i + 1) < tResponse.Track.Composers.Count)
						{
							musicInfo.Composer += ", ";
						}
					}

					// Albums[0] is the album just added only when musicInfo.Albums was null or
					// empty before this call.
					SetMusicInfoMainAlbum(musicInfo.Albums[0], ref musicInfo);

					return AMGLoadError.Success;
				}
			}
			catch (System.Exception e)
			{
				Trace.WriteLine("LoadMusicInfoAreaAlbumTab Exception :" + e.Message);
				return AMGLoadError.DisconnectServer;
			}

			return AMGLoadError.NonMusicInfo;
		}

		/// <summary>
		/// Fingerprints only when SongID is missing; otherwise the stored SongID is used directly.
		/// LoadAlbumInfo is called with a fixed mask, and its first AlbumInfo becomes the main
		/// album. The album artist image is fetched only when AlbumArtistArtPath is empty, and the
		/// track artist image only when isTrackArtist is set. Each album's selected track then gets
		/// the track artist image URL before all albums are appended. Returns ParamError for null,
		/// passes through error codes, and returns Fail on any exception.
		/// </summary>
		public AMGLoadError GetLoadAMGData(ref MusicInfo musicInfo, bool isSingleAlbum, bool isAlbumArtist, bool isTrackArtist)
		{
			if (musicInfo == null)
			{
				return AMGLoadError.ParamError;
			}
			
			try
			{
				if (musicInfo.SongID == null || musicInfo.SongID == "")
				{
					Fingerprint fingerprint = null;

					if (!MakeFingerprint(musicInfo.FilePath, ref fingerprint))
					{
						return AMGLoadError.MakeFingerprintError;
					}

					AMGLoadError result = GetLoadTrackID(fingerprint, ref musicInfo);
					if (result != AMGLoadError.Success)
						return result;
				}

				ArrayList albumInfoList;

				//Album Mask
				uint albumMask = 138974310u;

				// isAlbumArtist is passed as isGetAlbumArtistArtwork, so LoadAlbumInfo also
				// fetches the album artist image for each AlbumInfo.
				AMGLoadError result2 = LoadAlbumInfo(musicInfo.SongID, musicInfo.FilePath, out albumInfoList, albumMask, isSingleAlbum, isAlbumArtist);
				if (result2 != AMGLoadError.Success)
					return result2;

				//작업 대상이 없으면 널
				if (albumInfoList == null || albumInfoList.Count == 0)
				{
					return AMGLoadError.NonMusicInfo;
				}
				if (musicInfo.Albums == null)
				{
					musicInfo.Albums = new List<AlbumInfo>();
				}

				//albuminfoList[0]에 결국 모든 트랙정보가 리턴된다.

					SetMusicInfoMainAlbum((AlbumInfo)(albumInfoList[0]), ref musicInfo);
									
					// 아티스트 정보 설정
					// 앨범 아티스트 정보
					ArtistInfo artistInfo = new ArtistInfo();

					// Uses the AlubmArtistID that SetMusicInfoMainAlbum has just copied from the
					// main album.
					if (isAlbumArtist)
					{
						if (musicInfo.AlbumArtistArtPath == null || musicInfo.AlbumArtistArtPath == "")
						{
							artistInfo.Id = Input(musicInfo.AlubmArtistID);

							if (AMGLoadError.Success != RequestArtistInfo(ref artistInfo, (uint)(ArtistMasks.IsMainArtist | ArtistMasks.Image), musicInfo.FilePath))
							{
								artistInfo.ImageUrl = "";
							}
							musicInfo.AlbumArtistArtPath = artistInfo.ImageUrl;
						}
					}

					//앨범 아티스트가 아니면 트랙 아티스트에 대한 
					if(isTrackArtist)
					{
						// The same ArtistInfo object is reused, so only Id is reset before this
						// second lookup.
						artistInfo.Id = Input(musicInfo.ArtistID);
						if (AMGLoadError.Success != RequestArtistInfo(ref artistInfo, (uint)(ArtistMasks.IsMainArtist | ArtistMasks.Image), musicInfo.FilePath))
						{
							artistInfo.ImageUrl = "";
						}
						musicInfo.ArtistArtPath = Input(artistInfo.ImageUrl);
					}


					foreach (AlbumInfo albumInfo in albumInfoList)
					{
						//앨범안의 트랙정보에 매칭되도록 주문한다.
						albumInfo.Tracks[albumInfo.SelectTrack - 1].ArtistImageUrl = Input(musicInfo.ArtistArtPath);

						musicInfo.Albums.Add(albumInfo);
					}
			}
			catch (System.Exception)
			{
				return AMGLoadError.Fail;
			}
			return AMGLoadError.Success;			
		}

		/// <summary>
		/// Batch version. Items without a SongID are fingerprinted and looked up one by one, and
		/// failures go to noresultInfoList. The optional track artist image is fetched, duplicate
		/// SongIDs are dropped, and the unique items go through LoadAlbumInAll. The result and
		/// album lists come from LoadAlbumInAll. The returned code reflects only exceptions raised
		/// here; LoadAlbumInAll's own code is kept in result and not returned.
		/// </summary>
		public AMGLoadError GetLoadAMGData(ArrayList srcMusicInfoList, out ArrayList resultMusicInfoList, out ArrayList noresultInfoList, out ArrayList resultAlbumInfoList, bool isTrackArtistArtwork)
		{
			resultMusicInfoList = null;
			noresultInfoList = new ArrayList();
			resultAlbumInfoList = null;

			AMGLoadError result;
			ArrayList songIDList = new ArrayList();
			ArrayList albumReqMusicInfoList = new ArrayList();
			MusicInfo tmpMusicInfo = null;
			
			try
			{

				//실제 아트윅과 Artist가 다르다..단지 APP만 알기 때문에 이름 바꿔줌. 실제는 Artist
				for (int i = 0; i < srcMusicInfoList.Count; i++)
				{

					tmpMusicInfo = (MusicInfo)srcMusicInfoList[i];

					// songID가 없는 경우에는 핑거프린트 작업 한 뒤에 찾음.
					if (tmpMusicInfo.SongID == null || tmpMusicInfo.SongID == "")
					{
						Fingerprint fingerprint = null;

						if (!MakeFingerprint(tmpMusicInfo.FilePath, ref fingerprint))
						{
							//noresult
							noresultInfoList.Add(tmpMusicInfo);
							continue;
						}

						result = GetLoadTrackID(fingerprint, ref tmpMusicInfo);
						if (result != AMGLoadError.Success)
						{
							//noresult
							noresultInfoList.Add(tmpMusicInfo);
							continue;
						}
					}

					// A lookup can succeed yet leave SongID empty, so it is checked again after
					// the fingerprint step.
					if (tmpMusicInfo.SongID == null || tmpMusicInfo.SongID == "")
					{	
						noresultInfoList.Add(tmpMusicInfo);
					}
					else
					{
						//실제로는 Artist이지만..... AlbumArtist라고 생각함......
						if (isTrackArtistArtwork && tmpMusicInfo.ArtistID != "" && tmpMusicInfo.ArtistID != null)
						{
							ArtistInfo artistInfo = new ArtistInfo();
							artistInfo.Id = Input(tmpMusicInfo.ArtistID);
							if (AMGLoadError.Success == RequestArtistInfo(ref artistInfo, (uint)(ArtistMasks.IsMainArtist | ArtistMasks.Image), tmpMusicInfo.FilePath))
							{
								tmpMusicInfo.ArtistArtPath = Input(artistInfo.ImageUrl);
							}							
						}

						// 곡별 앨범 정보는 음악 정보의 리스트로 얻어지므로 여기에서는 해당 리스트에다가 추가한다.
						bool isExist = false;
						// Only the first item with a given SongID is queued. For three items
						// sharing one id, the second and third appear in neither output list.
						for (int j = 0; j < songIDList.Count; j++)
						{
							// 동일한 곡일 경우에는 리스트에 추가 시키지 않음
							if ((string)songIDList[j] == tmpMusicInfo.SongID)
							{
								isExist = true;
							}
						}
						if (!isExist)
						{
							songIDList.Add(tmpMusicInfo.SongID);
							albumReqMusicInfoList.Add(tmpMusicInfo);
						}
					}
				}

				// noresultInfoList is passed by ref, so LoadAlbumInAll appends its unmatched items
				// after the failures collected in the loop above.
				result = LoadAlbumInAll(albumReqMusicInfoList, out resultMusicInfoList, ref noresultInfoList, out resultAlbumInfoList, true);
			}
			catch (System.Exception)
			{
				return AMGLoadError.Fail;
			}
			return AMGLoadError.Success;			
		}


		/// <summary>
		/// Copies album-level fields and the fields of the selected track into musicInfo;
		/// SelectTrack is 1-based, so SelectTrack 5 reads Tracks[4]. Year is the first four
		/// characters of ReleaseDate, so "1999-05-01" gives 1999. Exceptions are swallowed: fields
		/// assigned before the failing line keep their new values, the rest keep their old ones,
		/// and true is returned either way.
		/// </summary>
		public bool SetMusicInfoMainAlbum(AlbumInfo mainAlbum, ref MusicInfo musicInfo)
		{
			//VTC의 경우 CP에서 정해준대로 코드를 넣어야 하므로 이 코드는 PMP에서는 실행이 되면 안된다.
			//MainAlbum 정보 셋팅
			try
			{
				musicInfo.Album = Input(mainAlbum.Title);
				musicInfo.AlubmID = Input(mainAlbum.Id);
				musicInfo.AlbumArtist = Input(mainAlbum.Performer);

				//선택곡에 대한 정보로 업데이트 시켜주어야 한다.
				musicInfo.Artist = Input(mainAlbum.Tracks[mainAlbum.SelectTrack - 1].ArtistName);
				musicInfo.Title = Input(mainAlbum.Tracks[mainAlbum.SelectTrack - 1].Title);
				musicInfo.ArtistID = Input(mainAlbum.Tracks[mainAlbum.SelectTrack - 1].ArtistId);
				musicInfo.Genre = Input(mainAlbum.Genre);
				musicInfo.Composer = Input(mainAlbum.Tracks[mainAlbum.SelectTrack - 1].Composers); 
				// A ReleaseDate shorter than four characters, or not numeric, stops the method
				// here, leaving AlbumArtPath, SongID, the album artist fields, disc and track
				// numbers and RichInfoData unchanged.
				musicInfo.Year = Int32.Parse((mainAlbum.ReleaseDate.Substring(0, 4)));
				musicInfo.AlbumArtPath = Input(mainAlbum.ImageUrl);

				// 앨범 ID 추가
				musicInfo.SongID = Input(mainAlbum.Tracks[mainAlbum.SelectTrack - 1].TrackId);
				musicInfo.AlubmArtistID = Input(mainAlbum.PerformerId);
				musicInfo.AlbumArtistArtPath = Input(mainAlbum.ArtistImageUrl);
				musicInfo.DiscNum = mainAlbum.DiscNum;
				musicInfo.TrackNo = mainAlbum.SelectTrack;
				musicInfo.TotalTrack = mainAlbum.TotalTrack;

				//RichInfo (나머지는 전부 Richinfo에 들어간다..
				if (musicInfo.RichInfoData != null)
				{
					musicInfo.RichInfoData.AlbumTitle = Input(musicInfo.Album);
					musicInfo.RichInfoData.AlbumArtist = Input(musicInfo.AlbumArtist);
					musicInfo.RichInfoData.AlbumReleaseDate = Input(mainAlbum.ReleaseDate);
					musicInfo.RichInfoData.AlbumLabel = Input(mainAlbum.LabelText);
					musicInfo.RichInfoData.AlbumRating = mainAlbum.Rating;
					musicInfo.RichInfoData.AlbumGenre = Input(mainAlbum.Genre);
					musicInfo.RichInfoData.AlbumCredits = Input(mainAlbum.Credits);
					if (!string.IsNullOrEmpty(mainAlbum.ImageUrl))	//RichInfoApplication용으로 따로 넣기....
						musicInfo.RichInfoData.AlbumArtworkUri = mainAlbum.ImageUrl.ToLower();
					else
						musicInfo.RichInfoData.AlbumArtworkUri = "";

					musicInfo.RichInfoData.AbumAMGId = Input(musicInfo.AlubmID);
				}
			}
			catch (System.Exception)
			{
			}
			return true;
		}
		#endregion

		#region Image Load		
		/// <summary>
		/// Thin wrapper that returns null for a null or empty url and for any exception, including
		/// a failed download.
		/// </summary>
		public byte[] GetImgLoad(string url)
		{
			try
			{
				if (url != null && url != "")
				{					
					byte[] image = CheckExistAndDownloadArtwork(url);

						return image;

				}
				else
				{
					return null;
				}
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// ArtistImageUrl is cached on albumInfo. Only a null value triggers a performer lookup,
		/// which needs a PerformerId; an empty string goes straight to GetImgLoad, which returns
		/// null for it.
		/// </summary>
		public byte[] GetAlbumArtistArtwork(AlbumInfo albumInfo)
		{
			byte[] image = null;
			ArtistInfo artistInfo = new ArtistInfo();

			if (albumInfo.ArtistImageUrl == null)
			{
				if (albumInfo.PerformerId != null && albumInfo.PerformerId != "")
				{
					artistInfo.Id = albumInfo.PerformerId;
					artistInfo.ArtistName = albumInfo.Performer;
					AMGLoadError result = RequestArtistInfo(ref artistInfo, (uint)(ArtistMasks.IsMainArtist | ArtistMasks.Image));
					if (result != AMGLoadError.Success)
					{
						return image;
					}
					albumInfo.ArtistImageUrl = artistInfo.ImageUrl; 
				}
				else
				{
					return image;
				}
			}
			image = GetImgLoad(albumInfo.ArtistImageUrl);
			return image;
		}


		#endregion

		#region Parsing
		// source = AMG Album vs dest = RichInfo Album
		private bool ParsingAlbumInfo(Album srcAlbum, ref AlbumInfo destAlbumInfo, int selectDisc)
		{
			// Overload that defaults to large artwork, rewriting "/cov75/" to "/cov250/".
			return ParsingAlbumInfo(srcAlbum, ref destAlbumInfo, selectDisc, true);
		}		

		/// <summary>
		/// Returns an empty string when the XPath matches nothing, so missing elements become empty
		/// fields rather than nulls.
		/// </summary>
		private string GetXmlInnerText(XmlDocument xmlDoc, string xpath)
		{
			XmlNode node = xmlDoc.SelectSingleNode(xpath);
			if (node != null)
			{
				return node.InnerText;
			}
			return string.Empty;
		}

		private string GetXmlInnerText(XmlNode xmlNode, string xpath)
		{
			XmlNode node = xmlNode.SelectSingleNode(xpath);
			if (node != null)
			{
				return node.InnerText;
			}
			return string.Empty;
		}

		/// <summary>
		/// Reads the cached Album document written by WriteAlbumInfoXML. Only the first Disc
		/// element is read, although the cache stores every disc. Track numbers are assigned 1, 2,
		/// 3 in document order rather than taken from stored values. DiscNum is set to selectDisc +
		/// 1 even though the first disc is always the one read.
		/// </summary>
		private bool ParsingAlbumInfo(XmlDocument albumXmlInfo, ref AlbumInfo destAlbumInfo, int selectDisc, bool isLargeSizeArtwork)
		{
			destAlbumInfo.Id = GetXmlInnerText(albumXmlInfo, "/Album/AlbumSimpleInfo/AlbumID");
			destAlbumInfo.Title = GetXmlInnerText(albumXmlInfo, "/Album/AlbumSimpleInfo/Title");
			
			XmlNode tmpXmlNode = albumXmlInfo.SelectSingleNode("/Album/AlbumSimpleInfo/Artwork");
			string artworkUri = "";
			// Expects uri to be the first attribute of Artwork, which is how
			// WriteSimpleAlbumInfoXML writes it.
			if (tmpXmlNode != null && tmpXmlNode.Attributes[0].Name.Equals("uri"))
			{
				artworkUri = tmpXmlNode.Attributes[0].Value;
				if (!string.IsNullOrEmpty(artworkUri))
				{
					artworkUri = artworkUri.ToLower();

					// Cached paths are stored without the prefix, so it is added unless already
					// present.
					if (!artworkUri.StartsWith(_amgArtwrokServerUri))
					{
						artworkUri = _amgArtwrokServerUri + artworkUri;
					}
				}
			}
			destAlbumInfo.ImageUrl = artworkUri;

			destAlbumInfo.Performer = GetXmlInnerText(albumXmlInfo, "/Album/AlbumSimpleInfo/Artist/Name");
			destAlbumInfo.PerformerId = GetXmlInnerText(albumXmlInfo, "/Album/AlbumSimpleInfo/Artist/ID");
			destAlbumInfo.ReleaseDate = GetXmlInnerText(albumXmlInfo, "/Album/Date");
			tmpXmlNode = albumXmlInfo.SelectSingleNode("/Album/Releases");
			if (tmpXmlNode != null && tmpXmlNode.HasChildNodes)
			{
				// Only the first Release child supplies the label, matching the object parser's
				// use of Releases[0].
				destAlbumInfo.LabelText = GetXmlInnerText(tmpXmlNode.FirstChild, "./Label");
			}

			int Rating = 0;
			// TryParse leaves Rating at 0 when the element is missing or not a whole number.
			int.TryParse(GetXmlInnerText(albumXmlInfo, "/Album/AlbumSimpleInfo/Rating"), out Rating);
			destAlbumInfo.Rating = Rating;
			destAlbumInfo.Genre = GetXmlInnerText(albumXmlInfo, "/Album/GenreDesc");
			
			XmlNode creditsNode = albumXmlInfo.SelectSingleNode("/Album/Credits");
			// Takes the first three credits, appends "Name," for each one not already contained in
			// Credits, then drops the final comma. Names "A", "B", "A" give "A,B".
			if (creditsNode.HasChildNodes)
			{
				int count = 0;
				string tmp = "";
				foreach (XmlNode childNode in creditsNode.ChildNodes)
				{
					count++;
					if (count > 3)
					{
						break;
					}

					tmp = GetXmlInnerText(childNode, "./PerformerSimpleInfo/Name") + ",";
					if (!destAlbumInfo.Credits.Contains(tmp))
					{
						destAlbumInfo.Credits += tmp;
					}
				}
				if (destAlbumInfo.Credits.Length > 0)
				{
					destAlbumInfo.Credits = destAlbumInfo.Credits.Remove(destAlbumInfo.Credits.Length - 1, 1);
				}
			}
			destAlbumInfo.Review = GetXmlInnerText(albumXmlInfo, "/Album/Review");
			XmlNode discList = albumXmlInfo.SelectSingleNode("/Album/Discs");

			if(discList.HasChildNodes)
			{
				if (destAlbumInfo.Tracks == null)
				{
					destAlbumInfo.Tracks = new List<TrackInfo>();
				}

				int trackCount = 1;
				XmlNode tracks = discList.FirstChild.SelectSingleNode("./Tracks");
				foreach (XmlNode trackNode in tracks.ChildNodes)
				{
					TrackInfo track = new TrackInfo();

					track.Title = GetXmlInnerText(trackNode, "./Title");
					track.TrackId = GetXmlInnerText(trackNode, "./TrackID");
					track.Genre = GetXmlInnerText(trackNode, "./GenreDesc");
					track.Number = trackCount++;

					XmlNode composers = trackNode.SelectSingleNode("./Composers");
					track.Composers = GetArtistNameListString(composers);

				
					XmlNode perFormers = trackNode.SelectSingleNode("./Performers");
					track.ArtistName = GetArtistNameListString(perFormers);

					//Album에 있는 정보를 리턴
					if (perFormers.HasChildNodes)
					{
						track.ArtistId = GetXmlInnerText(perFormers.FirstChild, "./ID");
					}

					destAlbumInfo.Tracks.Add(track);
				}
				destAlbumInfo.TotalTrack = destAlbumInfo.Tracks.Count;
				destAlbumInfo.DiscNum = selectDisc + 1;
			}
			return true;
		}

		/// <summary>
		/// Joins the Name of each child with commas and no spaces, skipping a name whose "Name,"
		/// text is already in the list, then drops the trailing comma. Children "X", "Y", "X" give
		/// "X,Y"; no children give "".
		/// </summary>
		private string GetArtistNameListString(XmlNode artistsNode)
		{
			string names = "";
			string tmp = "";

			foreach (XmlNode node in artistsNode.ChildNodes)
			{
				//중복 제거
				tmp = GetXmlInnerText(node, "./Name") + ",";
				if (!names.Contains(tmp))
				{
					names += tmp;
				}
			}

			if(names.Length> 0)
			{
				names = names.Remove(names.Length - 1, 1);
			}
	
			return names;
		}

		/// <summary>
		/// Converts an engine Album into AlbumInfo with nulls turned into empty strings. Only
		/// Discs[selectDisc] is read; an index outside the disc list throws, and the catch returns
		/// false with the fields set so far. Track numbers come from the source here, unlike the
		/// cached-XML parser. An album with no discs leaves Tracks, TotalTrack and DiscNum
		/// untouched.
		/// </summary>
		private bool ParsingAlbumInfo(Album srcAlbum, ref AlbumInfo destAlbumInfo, int selectDisc, bool isLargeSizeArtwork)
		{
			try
			{
				destAlbumInfo.Id = Input(srcAlbum.Id); //(앨범 아이디)
				//Tittle
				destAlbumInfo.Title = Input(srcAlbum.Title);
				if (!string.IsNullOrEmpty(srcAlbum.ImageUri))
				{
					string artworkUri = srcAlbum.ImageUri;
					
					artworkUri = artworkUri.ToLower(); 

					if (isLargeSizeArtwork)
					{
						artworkUri = artworkUri.Replace("/cov75/", "/cov250/"); // 사이즈가 작으면 웹버번에서는 사이즈가 안커짐...
					}
					// Lowercased relative path with the prefix in front; isLargeSizeArtwork
					// switches "/cov75/" to "/cov250/" first.
					destAlbumInfo.ImageUrl = instance._amgArtwrokServerUri + artworkUri; //artwork는 일단 보냈다가..나중에 필요하면 전송(http://image.allmusic.com/02/cov250/amg/300/18/183/183307.jpg)
				}

				if (srcAlbum.Artist != null && srcAlbum.Artist.Name != null)
				{
					//Performer
					destAlbumInfo.Performer = Input(srcAlbum.Artist.Name);
					destAlbumInfo.PerformerId = Input(srcAlbum.Artist.Id);
				}

				//ReleaseDate
				destAlbumInfo.ReleaseDate = Input(srcAlbum.Date);

				//Label
				if (srcAlbum.Releases.Count > 0)
				{
					destAlbumInfo.LabelText = srcAlbum.Releases[0].Label;
				}

				//Rating
				destAlbumInfo.Rating = srcAlbum.Rating;

				//Genre
				if (srcAlbum.Genre != null)
				{
					destAlbumInfo.Genre = ConvertGenre(srcAlbum);
				}

				//Credits
				if (srcAlbum.Credits.Count > 0)
				{
					destAlbumInfo.Credits = "";
					for (int i = 0; i < srcAlbum.Credits.Count; i++)
					{
						// The check runs before appending, so indices 0 to 3 are written: at most
						// four credit names.
						if (i > 3)
							break;

						// Credits whose Performer cannot be read are skipped without failing the
						// whole album.
						try
						{
							destAlbumInfo.Credits += srcAlbum.Credits[i].Performer.Name;
							if ((i + 1) < srcAlbum.Credits.Count)
							{
								destAlbumInfo.Credits += ", ";
							}
						}
						catch(System.Exception)
						{}
					}
				}

				//Biography
				destAlbumInfo.Review = Input(srcAlbum.Review);

				//Tracks
				if (srcAlbum.Discs.Count > 0)
				{
					if (destAlbumInfo.Tracks == null)
					{
						destAlbumInfo.Tracks = new List<TrackInfo>();
					}
					foreach (Track track in srcAlbum.Discs[selectDisc].Tracks)
					{
						TrackInfo destTrackInfo = new TrackInfo();
						//Tittle
						destTrackInfo.Title = Input(track.Title);

						//track Id
						destTrackInfo.TrackId = Input(track.Id);

						//Genre
						if (track.Genre != null)
						{
							destTrackInfo.Genre = Input(track.Genre.Description); // album과 다르다. CODE only?
						}

						// Number comes from the engine, which GetSelectTrackNumber compares
						// against and SetMusicInfoMainAlbum treats as 1-based.
						destTrackInfo.Number = track.Number;

						//Composer
						if (track.Composers != null && track.Composers.Count > 0)
						{
							for (int i = 0; i < track.Composers.Count; i++)
							{
								// String concatenation uses each composer's ToString, joined with
								// ", ".
								destTrackInfo.Composers += track.Composers[i];
								if ((i + 1) < track.Composers.Count)
								{
									destTrackInfo.Composers += ", ";
								}
							}
						}

						// 전체 아티스트 정보를 리턴함.
						for (int i = 0; i < track.Performers.Count; i++)
						{
							// ArtistName lists every performer's ToString joined with ", ", while
							// ArtistId takes only the first performer's id.
							destTrackInfo.ArtistName += track.Performers[i];
							if ((i + 1) < track.Performers.Count)
							{
								destTrackInfo.ArtistName += ", ";
							}
						}
						if (track.Performers != null && track.Performers.Count > 0)					
						{
							destTrackInfo.ArtistId = Input(track.Performers[0].Id);
						}
						destAlbumInfo.Tracks.Add(destTrackInfo);
					}
					destAlbumInfo.TotalTrack = destAlbumInfo.Tracks.Count;
					destAlbumInfo.DiscNum = selectDisc + 1;
				}
			}
			catch (System.Exception)
			{
				return false;
			}

			return true;
		}
		#endregion

		#region Genre Converter
		/// <summary>
		/// Maps an AMG genre code and style ID to the app's genre text through
		/// AMGToQuavilorGenreMapper; a new mapper is built on every call.
		/// </summary>
		public string ConvertGenre(string AMGGenre, string AMGStyle)
		{
			AMGToQuavilorGenreMapper genreMapper = new AMGToQuavilorGenreMapper();
			return genreMapper.Map(AMGGenre, AMGStyle);
		}

		/// <summary>
		/// Passes the album's genre code and the id of its first style, using empty strings for
		/// either when absent; an album with no styles calls ConvertGenre(code, "").
		/// </summary>
		public string ConvertGenre(Album albumInfo)
		{
			string genreCode = "";
			if (albumInfo.Genre != null)
				genreCode = albumInfo.Genre.Code;
			string STyleCode = "";
			if (albumInfo.Styles.Count > 0)
				STyleCode = albumInfo.Styles[0].Id;
			return ConvertGenre(genreCode, STyleCode);
		}

		#endregion //Genre 처리

		#region Private Method
		/// <summary>
		/// Turns null into an empty string and returns other strings unchanged; used throughout so
		/// copied fields are never null.
		/// </summary>
		private string Input(string src)
		{
			if (src == null)
			{
				return "";
			}
			else
			{
				return src;
			}
		}
		#endregion
	}
}
