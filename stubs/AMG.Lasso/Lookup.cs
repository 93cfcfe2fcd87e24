// Stand-in for the AMG.Lasso music-metadata client library (not served by any registry).
// Written from its callers in Kies.Common: a fingerprint of a track (from a file or from decoded
// samples) and lookups of tracks, albums and performers at the metadata server. The server is
// not rebuilt: a lookup answers from the server at ServerUri, and with no server it fails. A
// disc's table of contents (for the album lookup of an audio CD) can't be read: there is no CD
// drive here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;

namespace AMG.Lasso
{
    public enum AudioFileFormat
    {
        Unknown,
    }

    public enum PerformerType
    {
        Unknown,
        Artist,
    }

    [Flags]
    public enum TrackMasks : long
    {
        ArtistName = 1 << 0, AdvisoryCd = 1 << 1, Album = 1 << 2, Artist = 1 << 3, ExtTrackId = 1 << 4,
        Genre = 1 << 5, Tempo = 1 << 6, TrackArtists = 1 << 7, TrackGenres = 1 << 8, Track = 1 << 9,
        TrackLength = 1 << 10, TrackMoods = 1 << 11, TrackNumber = 1 << 12, TrackThemes = 1 << 13,
        IsNeural = 1 << 14,
        Artists = TrackArtists, Themes = TrackThemes, AMGPick = 1 << 15, ISRC = 1 << 16, Id = 1 << 17,
        Lyrics = 1 << 18, Title = 1 << 19,
    }

    [Flags]
    public enum AlbumMasks : long
    {
        All = -1,
    }

    [Flags]
    public enum PerformerMasks : long
    {
        Albums = 1 << 0, Biography = 1 << 1, Followers = 1 << 2, Genre = 1 << 3, Influences = 1 << 4,
        Similar = 1 << 5, Songs = 1 << 6,
    }

    [Flags]
    public enum ArtistMasks : long
    {
        IsMainArtist = 1 << 0, Image = 1 << 1,
    }

    /// <summary>
    /// A track's fingerprint with the tags that go with it in a lookup.
    /// </summary>
    public class Fingerprint
    {
        public delegate byte[] GetSamplesDelegate(int skip);

        public byte[] Data { get; private set; }
        public string Song { get; set; }
        public string Album { get; set; }
        public string Artist { get; set; }
        public int Bitrate { get; set; }
        public CultureInfo Culture { get; set; }
        public string FileName { get; set; }
        public int SampleRate { get; set; }
        public int TrackNumber { get; set; }
        public string Comment { get; set; }
        public string ReleaseDate { get; set; }

        /// <summary>
        /// From the file's bytes.
        /// </summary>
        public static Fingerprint Generate(string filePath, AudioFileFormat format)
        {
            using (SHA1 sha = SHA1.Create())
            using (FileStream f = File.OpenRead(filePath))
                return new Fingerprint { Data = sha.ComputeHash(f), FileName = Path.GetFileName(filePath) };
        }

        /// <summary>
        /// From the first block of decoded samples.
        /// </summary>
        public static Fingerprint Generate(int duration, int bitrate, int frequency, int channels, GetSamplesDelegate getSamples)
        {
            byte[] samples = getSamples(0);
            if (samples == null || samples.Length == 0)
                throw new ArgumentException("no samples");
            using (SHA1 sha = SHA1.Create())
                return new Fingerprint { Data = sha.ComputeHash(samples), Bitrate = bitrate, SampleRate = frequency };
        }
    }

    public abstract class Request
    {
        public CultureInfo Language { get; set; }
    }

    public class TrackRequest : Request
    {
        public TrackRequest(Fingerprint fingerprint) { Fingerprint = fingerprint; }
        public Fingerprint Fingerprint { get; private set; }
        public TrackMasks Mask { get; set; }
    }

    public class AlbumTracksRequest : Request
    {
        public IList<Track> Tracks { get; } = new List<Track>();
        public AlbumMasks Mask { get; set; }
        public bool FewestAlbumsMode { get; set; }
    }

    public class CdToc
    {
        public static CdToc Generate(string drive)
        {
            throw new IOException(string.Format("No audio CD can be read in drive {0}.", drive));
        }
    }

    public class AlbumRequest : Request
    {
        public AlbumRequest() { }
        public AlbumRequest(Album album) { Album = album; }
        public CdToc CdToc { get; set; }
        public Album Album { get; set; }
        public AlbumMasks Mask { get; set; }
    }

    public class PerformerRequest : Request
    {
        public PerformerRequest(PerformerType type) { Type = type; }
        public PerformerRequest(PerformerType type, Performer performer) { Type = type; Performer = performer; }
        public PerformerType Type { get; private set; }
        public Performer Performer { get; set; }
        public PerformerMasks Mask { get; set; }
    }

    public class TrackResponse { public Track Track { get; set; } }
    public class AlbumTracksResponse { public AlbumTracks AlbumTracks { get; set; } }
    public class AlbumResponse { public Album Album { get; set; } }
    public class PerformerResponse { public Performer Performer { get; set; } }

    /// <summary>
    /// The connection to the metadata server.
    /// </summary>
    public class Engine
    {
        public string ServiceAccessKey { get; set; }
        public string DeviceId { get; set; }
        public string UserId { get; set; }
        public Uri ServerUri { get; set; }
        public int Timeout { get; set; }

        public IList<TrackResponse> Lookup(TrackRequest request, int maxResponses) { Ask(); return new List<TrackResponse>(); }
        public IList<AlbumTracksResponse> Lookup(AlbumTracksRequest request, int maxResponses) { Ask(); return new List<AlbumTracksResponse>(); }
        public IList<AlbumResponse> Lookup(AlbumRequest request, int maxResponses) { Ask(); return new List<AlbumResponse>(); }
        public IList<PerformerResponse> Lookup(PerformerRequest request, int maxResponses) { Ask(); return new List<PerformerResponse>(); }

        /// <summary>
        /// Reaches the server; the answer's format is the library's own and is not read here, so a
        /// reachable server gives no records.
        /// </summary>
        private void Ask()
        {
            if (ServerUri == null)
                throw new InvalidOperationException("no server");
            WebRequest request = WebRequest.Create(ServerUri);
            request.Timeout = Timeout > 0 ? Timeout : 60000;
            try
            {
                using (request.GetResponse())
                {
                }
            }
            catch (WebException e)
            {
                throw new CommunicationException(e.Message, e);
            }
        }
    }

    /// <summary>
    /// The server could not be reached or broke off.
    /// </summary>
    public class CommunicationException : Exception
    {
        public CommunicationException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// The server answered with an error the library doesn't know.
    /// </summary>
    public class UnexpectedErrorException : Exception
    {
        public UnexpectedErrorException(string message) : base(message) { }
    }
}
