// Stand-in for the AMG.Lasso music-metadata client library (not served by any registry).
// The record types that Kies.Interface names in its metadata interfaces; members are added as
// callers need them.
namespace AMG.Lasso
{
    public class Genre
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    public class Performer : Entity
    {
    }

    public class Album : Entity
    {
    }

    public class Track : Entity
    {
    }

    public class AlbumTracks
    {
    }
}
