/*
 * Identifies audio files against the AllMusic Lasso service and fetches track, album and performer
 * data for them. The constructor sets up one Lasso engine, filling in its key, device id, server
 * address, timeout and user id from registry flags, the UI culture and the first IP-enabled
 * network adapter. RequestTrackInfo(path) builds an audio fingerprint, either from samples decoded
 * by BassLibrary or straight from the file on the DRM route, adds tag metadata to it and looks the
 * track up. The album and performer methods then take ids from earlier results and send further
 * lookups through the same engine. Lookup failures are logged and returned as null.
 */
using System;
using System.Collections.Generic;

using AMG.Lasso;

using Kies.Common.Util;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;

using Kies.Locale.Resources;

using System.Management;
using Kies.Common.Metadata.DRM;

namespace Kies.Common.Metadata.AMG
{
    /// <summary>
    /// Holds a single Lasso engine for its whole lifetime, so every lookup shares the device id and
    /// server chosen in Init.
    /// </summary>
    public class AMGHelper : IAMGHelper
    {
  

        /// <summary>
        /// Created lazily by the BassLibrary property; code inside this class should go through the
        /// property, because the field stays null until then.
        /// </summary>
        public BassLibrary _bassLibrary;
        private IFileFormatManager _fileFormatManager ;
        private IMetadataManager _metadataManager;
        
        /// <summary>
        /// Created on first access and reused for every fingerprint after that, including inside
        /// the sample delegate built in GetFingerPrint.
        /// </summary>
        public BassLibrary BassLibrary
        {
            get 
            {
                if (_bassLibrary == null)
                {
                    _bassLibrary = new BassLibrary();
                }
                return _bassLibrary;
            }
        }
        /// <summary>
        /// Lazily creates a FileFormat instance on first use; GetFingerPrint relies on it to
        /// classify the file's media type.
        /// </summary>
        public IFileFormatManager FileFormatManager
        {
            get
            {
                if (_fileFormatManager == null)
                {
                    _fileFormatManager = new FileFormat();
                }

                return _fileFormatManager;
            }
        }
        /// <summary>
        /// Lazily creates the metadata facade that supplies the tag fields copied onto a finished
        /// fingerprint.
        /// </summary>
        public IMetadataManager MetadataManager
        {
            get
            {
                if (_metadataManager == null)
                {
                    _metadataManager = new MetadataManagerFacade();
                }

                return _metadataManager;
            }
        }

        #region Properties
        /// <summary>
        /// Picks one of two access keys based on the IsWebInstallVer registry flag; Init stores the
        /// result as the engine's ServiceAccessKey.
        /// </summary>
        public string GetServiceAccessKey()
        {
            string _accesskey = string.Empty;
            if (IsWebInstallVer)
            {
                // web install option
                _accesskey = "<SERVICE_ACCESS_KEY_WEB_INSTALL>";
            }
            else
            {
                // de install option
                _accesskey = "<SERVICE_ACCESS_KEY>";
            }
            return _accesskey;

        }
        /// <summary>
        /// Chooses the development or live server base address from the IsAMGServerForDev flag;
        /// Init wraps the result in a Uri for the engine.
        /// </summary>
        public string GetAMGServerUrl()
        {
            string _serverurl = string.Empty;
            if (IsAMGServerForDev)
            {
                // use Dev Server
                _serverurl = "http://dmrdev.allmusic.com";
            }
            else
            {
                // use Live Server
                _serverurl = "http://dmr.allmusic.com";
            }

            return _serverurl;
        }
        /// <summary>
        /// Reads the flag with 0 passed as the default, and any nonzero value selects the
        /// development server.
        /// </summary>
        public bool IsAMGServerForDev
        {
            get
            {
                if (RegistryManager.GetValue(string.Empty, "IsAMGServerForDev", 0) != 0)
                {
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// Unlike the dev flag, this read passes 1 as the default, and any nonzero value selects
        /// the web-install key.
        /// </summary>
        public bool IsWebInstallVer
        {
            get
            {
                if (RegistryManager.GetValue(string.Empty, "IsWebInstalled", 1) != 0)
                {
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// Exposes the fixed artwork base address held in the public readonly field below.
        /// </summary>
        public string AMGArtworkServerUri
        {
            get
            {
                return _amgArtwrokServerUri;
            }
        }
        #endregion

        /// <summary>
        /// Configured once in Init and then shared by every Lookup call in this class.
        /// </summary>
        private readonly Engine _lassoEngine = new Engine();
        public readonly string _amgArtwrokServerUri = "http://image.allmusic.com/02/"; // AMGArtwor Server
        /// <summary>
        /// DRMManager
        /// </summary>

        public DRMManager _drmManager = new DRMManager();
        
        #region Constructors

        /// <summary>
        /// All engine configuration happens here, so any failure in Init only shows up as a console
        /// message and later lookups run with whatever settings were applied before the failure.
        /// </summary>
        public AMGHelper()
        {
            Init(); 
        }

        #endregion

        #region Member methods

        /// <summary>
        /// Builds the device id from the culture LCID as four hex digits plus up to six
        /// colon-separated MAC octets. For example, LCID 1033 gives "0409", and MAC
        /// "00:1A:2B:3C:4D:5E" turns it into "0409001A2B3C4D5E".
        /// </summary>
        private void Init() //AMGHelper init
        {
            try
            {
                // WMI query for adapters that have IP enabled; only the first adapter the
                // enumeration returns is used.
                ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled='TRUE'");
                ManagementObjectCollection moc = mos.Get();
                string macaddress = string.Empty;
                foreach (ManagementObject mo in moc)
                {
                    // The break keeps just the first adapter's address; if none match, macaddress
                    // stays empty and the device id is only the LCID part.
                    macaddress = mo["MACAddress"].ToString();
                    break;
                }
                _lassoEngine.ServiceAccessKey = GetServiceAccessKey();
                _lassoEngine.DeviceId = Res.Culture.LCID.ToString("X4");
                string[] macaddr = macaddress.Split(':');
                // The bound of six caps the id at one MAC's worth of octets, and the Length check
                // stops early when the string splits into fewer parts.
                for (int i = 0; i < 6 && i < macaddr.Length; i++)
                {
                    _lassoEngine.DeviceId += macaddr[i];
                }
                _lassoEngine.ServerUri = new Uri(GetAMGServerUrl());
                _lassoEngine.Timeout = 60000;
                _lassoEngine.UserId = "<LASSO_USER_ID>";
                if (_lassoEngine.DeviceId == null)
                {
                    _lassoEngine.DeviceId = "TMP01";
                }
            }
            catch (Exception e)
            {
                // Exceptions are only written to the console, so the helper still gets constructed
                // with partial engine settings.
                Console.WriteLine("[AMGHelper] " + e.ToString());
            }
        }
        #region FingerPrint 
        /// <summary>
        /// Returns null when the format is neither natively decodable nor allowed by the DRM check,
        /// when the stream can't be opened or fails the bitrate check, or when generation throws.
        /// Otherwise the fingerprint gets tag fields copied in from MetadataManager.
        /// </summary>
        private Fingerprint GetFingerPrint(string filePath)
        {
            Fingerprint fp = null;
            try
            {
                bool oalumPlayer;

                // Check default playable format (FLAC / M4A / VORBIS)
                EMediaType mediaType = FileFormatManager.RetrieveFileMediaType(filePath);
                // FLAC, M4A and OGG files go straight to the decoded-sample path; every other type
                // is sent to the DRM check first.
                switch (mediaType)
                {
                    case (EMediaType.MT_AUDIO_FLC):
                    case (EMediaType.MT_AUDIO_M4A):          // M4A
                    case (EMediaType.MT_AUDIO_OGG):
                        oalumPlayer = true;
                        break;
                    default :    // Check DRM Format
                                if (_drmManager == null)
                                {
                                    _drmManager = new DRMManager();
                                }

                                // No DRM sends the file to the path-based Generate below, a DRM
                                // type equal to idPLAYER_OGG uses the decoded-sample path, and any
                                // other DRM type ends the method with null.
                                int drmType = _drmManager.GetDRMType(filePath);
                                if (drmType == (int)DRMManager.MediaPlayerType.idPLAYER_NONE)
                                {
                                    oalumPlayer = false;
                                }
                                else if (drmType == (int)DRMManager.MediaPlayerType.idPLAYER_OGG)
                                {
                                    oalumPlayer = true;
                                }
                                else
                                {
                                    return null;
                                }
                        break;
                }
               
                // Make an fingerprint
               if(oalumPlayer)
               {
                   Fingerprint.GetSamplesDelegate getSampleFunc = null;

                   // The same mediaType is passed here even for files that reached this branch
                   // through the DRM check; a return of 0 means the stream could not be opened.
                   int stream = BassLibrary.GetMusicStream(filePath, mediaType);
                   if (stream != 0)
                   {
                       // Converts the stream length to integer milliseconds, e.g. 215.4 seconds
                       // becomes 215400.
                       int duration = (int)(BassLibrary.GetMusicLengthFromStream(stream) * 1000);
                       int bitrate = BassLibrary.GetMusicBitrateFromStream(stream);
                       // Files whose reported bitrate value is anything other than 2 are rejected;
                       // the stream is freed before returning null so it does not leak.
                       if (bitrate != 2)          // bitrate가 2가 아니면 불량 파일임.
                       {
                           BassLibrary.FreeMusicStream(stream);
                           return null;
                       }

                       int frequency = (int)BassLibrary.GetMusicFrequencyFromStream(stream);
                       int channel = BassLibrary.GetMusicChannelsFromStream(stream);
                       try
                       {
                           // The lambda captures stream, so Generate pulls samples from this open
                           // stream on demand, and the stream must stay open until Generate
                           // returns.
                           if (getSampleFunc == null)
                               getSampleFunc = (int skip) => { return this.BassLibrary.GetMusicSample(stream, skip); };
                           fp = Fingerprint.Generate(duration, bitrate, frequency, channel, getSampleFunc);
                       }
                       catch (Exception e1)
                       {
                           OBRARENLogger.Log("[AMG]MakeFingerprint Fingerprint.Generate() err :" + e1.Message);
                           BassLibrary.FreeMusicStream(stream);
                           return null;
                       }
                       // Frees the stream on the success path; the bitrate-reject and exception
                       // paths above each free it themselves before returning.
                       BassLibrary.FreeMusicStream(stream);
                   }
                   else
                   {
                       return null;
                   }
               }
               else
               {
                   try
                   {
                       OBRARENLogger.Log("[AMG]MakeFingerprint start time :" + System.DateTime.Now.ToString());
                       // Fingerprints from the file path with an unknown format, leaving decoding
                       // to the Lasso library.
                       fp = Fingerprint.Generate(filePath, AudioFileFormat.Unknown);         // Use DRM 
                   }
                   catch (Exception e1)
                   {
                       OBRARENLogger.Log("[AMG]MakeFingerprint Fingerprint.Generate() err :" + e1.Message);
                       return null;
                   }
               }
            }
            catch (Exception e2)
            {
                OBRARENLogger.Log("[AMG] MakeFingerprintSub() Err = " + e2.Message);
                return null;
            }

            if (fp != null)
            {
                AudioMetadata audioMetadata = null;
                try
                {
                    // Tag enrichment is best effort: if the metadata read fails or throws, the
                    // fingerprint is still returned without these fields.
                    if (MetadataManager.GetAudioMetadata(filePath, out audioMetadata))
                    {
                        fp.Song = audioMetadata.Title;
                        fp.Album = audioMetadata.Album;
                        fp.Artist = audioMetadata.Artist;
                        fp.Bitrate = audioMetadata.BitRate;
                        fp.Culture = Res.Culture;
                        fp.FileName = audioMetadata.FileName;
                        fp.SampleRate = audioMetadata.SamplingCount;
                        fp.TrackNumber = audioMetadata.TrackNo;
                    }
                }
                catch (Exception e)
                {
                    // Only logged, so a metadata error never discards a fingerprint that has
                    // already been generated.
                    OBRARENLogger.Log("AMGHelper Exception" + e.Message);
                }
            }

            return fp;
        }
        #endregion

        #region RequestInfo Trak/Album/Performer
        /// <summary>
        /// Entry point for lookups by file; a null fingerprint flows through to the overload, which
        /// returns null.
        /// </summary>
        public Track RequestTrackInfo(string filePath)
        {
            Fingerprint fp = GetFingerPrint(filePath);

            return RequestTrackInfo(fp);
        }

        /// <summary>
        /// Asks for at most one response and returns its Track, or null when there is no
        /// fingerprint, no response, or an exception.
        /// </summary>
        private Track RequestTrackInfo(Fingerprint fingerprint)
        {
            if (fingerprint == null)
            {
                return null;
            }

            TrackRequest trackReq = new TrackRequest(fingerprint);
            trackReq.Language = Res.Culture;
            // Requests artist, album, genre, mood, theme, tempo, length, numbering and external id
            // fields in a single lookup.
            trackReq.Mask = TrackMasks.ArtistName |
                TrackMasks.AdvisoryCd |
                TrackMasks.Album |
                TrackMasks.Artist |
                TrackMasks.ExtTrackId |
                TrackMasks.Genre |
                TrackMasks.Tempo |
                TrackMasks.TrackArtists |
                TrackMasks.TrackGenres |
                TrackMasks.Track |
                TrackMasks.TrackLength |
                TrackMasks.TrackMoods |
                TrackMasks.TrackNumber |
                TrackMasks.TrackThemes |
                TrackMasks.IsNeural;

            try
            {
                IList<TrackResponse> responses = _lassoEngine.Lookup(trackReq, 1);
                if (responses == null || responses.Count == 0)
                {
                    return null;
                }

                // Only the first response is used; the count check above ensures index 0 exists.
                return responses[0].Track;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[AMG] Request TrackInfo Error" + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Single-best variant: asks for one response, which also switches on FewestAlbumsMode in
        /// the shared helper.
        /// </summary>
        public AlbumTracks RequestAlbumTracksInfo(string trackID)
        {
            if (string.IsNullOrEmpty(trackID))
                return null;

            IList<AlbumTracksResponse> responses = RequestAlbumTracksInfo(trackID, 1);
            if (responses == null || responses.Count == 0)
                return null;

            return responses[0].AlbumTracks;
        }

        /// <summary>
        /// Asks for up to ten album matches and flattens them into a new list; returns null rather
        /// than an empty list when nothing comes back.
        /// </summary>
        public IList<AlbumTracks> RequestAlbumTracksInfoList(string trackID)
        {
            if (string.IsNullOrEmpty(trackID))
                return null;

            IList<AlbumTracksResponse> responses = RequestAlbumTracksInfo(trackID, 10);
            if (responses == null || responses.Count == 0)
                return null;

            IList<AlbumTracks> albumTracksList = new List<AlbumTracks>();
            foreach (AlbumTracksResponse response in responses)
            {
                albumTracksList.Add(response.AlbumTracks);
            }

            return albumTracksList;
        }

        /// <summary>
        /// Shared by both public album-track methods; a null or empty id, or a non-positive count,
        /// short-circuits to null before any request is built.
        /// </summary>
        private IList<AlbumTracksResponse> RequestAlbumTracksInfo(string trackID, int maxResponses)
        {
            if (string.IsNullOrEmpty(trackID) || maxResponses <= 0)
            {
                return null;
            }

            try
            {
                AlbumTracksRequest albReq = new AlbumTracksRequest();
                albReq.Tracks.Add(new global::AMG.Lasso.Track(trackID));

                albReq.Mask = AlbumMasks.All;
                albReq.Language = Res.Culture;
                // FewestAlbumsMode is set only for single-response requests, so the ten-response
                // list call leaves it at the request's default.
                if (maxResponses == 1)
                    albReq.FewestAlbumsMode = true;
                
                // Exceptions from the request setup or the lookup are logged and turned into null,
                // so callers see null for failures and for empty results alike.
                return _lassoEngine.Lookup(albReq, maxResponses);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[AMG] AMG RequestPerformerInfo" + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Looks up one performer by id with an unknown performer type and returns the first
        /// response's Performer, or null.
        /// </summary>
        public Performer RequestPerformerInfo(string performerID)
        {
            if (string.IsNullOrEmpty(performerID))
                return null;

            PerformerRequest perfReq = new PerformerRequest(PerformerType.Unknown, new Performer(performerID));
            // Assigns the enum's zero value, so no mask flags are set on this request.
            perfReq.Mask = default(PerformerMasks);
            perfReq.Language = Res.Culture;
            try
            {
                IList<PerformerResponse> responses = _lassoEngine.Lookup(perfReq, 1);
                if (responses != null && responses.Count > 0)
                    return responses[0].Performer;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[AMG] AMG RequestPerformerInfo" + e.ToString());
                return null;
            }

            return null;
        }


        /// <summary>
        /// Looks up one album by id with every field mask set, returning the first match or null on
        /// an empty id, no response or an exception.
        /// </summary>
        public Album RequestAlbumInfo(string albumID)
        {
            if (string.IsNullOrEmpty(albumID))
                return null;

            AlbumRequest albReq = new AlbumRequest(new Album(albumID));
            albReq.Language = Res.Culture;
            albReq.Mask = AlbumMasks.All;
            try
            {
                IList<AlbumResponse> responses = _lassoEngine.Lookup(albReq, 1);
                if (responses != null && responses.Count > 0)
                    return responses[0].Album;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[AMG] AMG RequestAlbumTracksInfo" + e.ToString());
                return null;
            }

            return null;
        }
        #endregion
        #endregion
    }
}
