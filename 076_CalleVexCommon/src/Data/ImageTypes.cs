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
        Genre,
        // The art embedded in the file (the contents manager, 091).
        Embedded = Genre + 1
    }
}
