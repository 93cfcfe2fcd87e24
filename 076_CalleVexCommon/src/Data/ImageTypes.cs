namespace CalleVex.Common.Data
{
    /// <summary>
    /// The ordinal follows declaration order.
    /// </summary>
    public enum ImageTypes
    {
        Album,
        Artist,
        ArtistAlbum,
        Genre
    }
}
