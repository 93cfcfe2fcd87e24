// Stand-in for the AMG.Lasso music-metadata client library (not served by any registry).
// The records a lookup answers with, as Kies.Interface and Kies.Common read them; members are
// added as callers need them.
using System.Collections.Generic;

namespace AMG.Lasso
{
    public class Genre
    {
        public Genre() { }
        public Genre(string code, string description) { Code = code; Description = description; }

        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// A style, tone or theme of an album or performer.
    /// </summary>
    public class Style : Entity
    {
    }

    public class Tone : Style
    {
    }

    public class Theme : Style
    {
    }

    public class Performer : Entity
    {
        public Performer() { }
        public Performer(string id) { Id = id; }
        public Performer(string id, string name) { Id = id; Name = name; }

        public string Biography { get; set; }
        public string ImageUri { get; set; }
        public string BirthDate { get; set; }
        public string BirthPlace { get; set; }
        public string DeathDate { get; set; }
        public Genre Genre { get; set; }
        public IList<string> YearsActive { get; } = new List<string>();
        public IList<Performer> Similar { get; } = new List<Performer>();
        public IList<Performer> Influences { get; } = new List<Performer>();
        public IList<Performer> Followers { get; } = new List<Performer>();
        public IList<Performer> Members { get; } = new List<Performer>();
        public IList<Album> Albums { get; } = new List<Album>();
        public IList<Style> Styles { get; } = new List<Style>();
    }

    public class Album : Entity
    {
        public Album() { }
        public Album(string id) { Id = id; }

        public Performer Artist { get; set; }
        public string Title { get; set; }
        public string TitleYomi { get; set; }
        public int Rating { get; set; }
        public bool IsAMGPick { get; set; }
        public int Length { get; set; }
        public string Copyright { get; set; }
        public string Date { get; set; }
        public Genre Genre { get; set; }
        public string ImageUri { get; set; }
        public string Review { get; set; }
        public int DiscCount { get; set; }
        public IList<AlbumRelease> Releases { get; } = new List<AlbumRelease>();
        public IList<AlbumCredit> Credits { get; } = new List<AlbumCredit>();
        public IList<AlbumDisc> Discs { get; } = new List<AlbumDisc>();
        public IList<Style> Styles { get; } = new List<Style>();
        public IList<Style> Tones { get; } = new List<Style>();
        public IList<Style> Themes { get; } = new List<Style>();
        public IList<Album> Similar { get; } = new List<Album>();
    }

    public class AlbumRelease
    {
        public Album Album { get; set; }
        public string Date { get; set; }
        public string Label { get; set; }
        public string Media { get; set; }
        public string Upc { get; set; }
    }

    public class AlbumCredit
    {
        public string Id { get; set; }
        public string Role { get; set; }
        public Performer Performer { get; set; }
    }

    public class AlbumDisc
    {
        public Album Album { get; set; }
        public int Length { get; set; }
        public int Number { get; set; }
        public IList<Track> Tracks { get; } = new List<Track>();
    }

    public class Track : Entity
    {
        public Track() { }
        public Track(string id) { Id = id; }

        public int Number { get; set; }
        public AlbumDisc Disc { get; set; }
        public string Title { get; set; }
        public Genre Genre { get; set; }
        public bool IsAMGPick { get; set; }
        public string Isrc { get; set; }
        public int Length { get; set; }
        public IList<Performer> Composers { get; } = new List<Performer>();
        public IList<Performer> Performers { get; } = new List<Performer>();
    }

    public class AlbumTracks
    {
        public Album Album { get; set; }
        public IList<AlbumTrack> Tracks { get; } = new List<AlbumTrack>();
    }

    /// <summary>
    /// A track as an album's track list holds it: its place on the album and the track it
    /// matched in the request.
    /// </summary>
    public class AlbumTrack
    {
        public Track Track { get; set; }
        public int DiscNumber { get; set; }
        public int TrackNumber { get; set; }
        public string MatchedTrackId { get; set; }
    }
}
