namespace CalleVex.UI.Common
{
    /// <summary>
    /// Target folder kind of a podcast transfer.
    /// </summary>
    public enum PodCastFolderType
    {
        /// <summary>
        /// Target folder kinds passed through to the podcast download manager.
        /// </summary>
        Music,
        Video,
        Photo,
        Text,
        Datacast
    }
}
