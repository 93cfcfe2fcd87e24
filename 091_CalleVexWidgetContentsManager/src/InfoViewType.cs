/*
 * Lists seven view kinds; unlike AMGLoadStep, it adds ArtistBiography and omits MusicBase and
 * ArtistBase.
 */
namespace CalleVex.Widget.ContentsManager
{
    public enum InfoViewType
    {
        AlbumSimilar,
        AlbumTracks,
        AlbumReview,
        ArtistAlbum,
        ArtistInfluence,
        ArtistFollower,
        ArtistBiography
    }
}
