namespace Kies.Plugin.PhotoManager
{
    /// <summary>
    /// How the photo thumbnails are grouped.
    /// </summary>
    public enum PhotoGroupingKind
    {
        None,
        Year,
        Month,
        Day,
        Tag,
        Folder
    }
}
