namespace Kies.Common.Metadata.Manager
{
    using Kies.Interface.Multimedia.Metadata;

    /// <summary>
    /// Metadata morifier for Story album.
    /// </summary>
    internal abstract class StoryAlbumMetadataManager : MetadataManagerBase
    {
        /// <summary>
        /// Read metadata informations.
        /// </summary>
        /// <param name="path">Full path.</param>
        /// <param name="bThumbnail">falg to present whether get thumbnail from path.</param>
        /// <returns>MetadataBase instance.</returns>
        public override MetadataBase Read(string path, bool bThumbnail)
        {
            return null;
        }

        /// <summary>
        /// Read metadata informations.
        /// </summary>
        /// <param name="path">Full path.</param>
        /// <param name="metaPath">Meta path.</param>
        /// <param name="bThumbnail">falg to present whether get thumbnail from path.</param>
        /// <returns>MetadataBase instance.</returns>
        public virtual MetadataBase Read(string path, string metaPath, bool bThumbnail)
        {
            // The meta path is ignored and null is always returned.
            return null;
        }

        /// <summary>
        /// Write metadata informations.
        /// </summary>
        /// <param name="path">Full path.</param>
        /// <param name="metaData">Metadata instance.</param>
        /// <returns>Writing result.</returns>
        public override bool Write(string path, MetadataBase metaData)
        {
            // Story album metadata is never written.
            return false;
        }

        /// <summary>
        /// Create the instance of story album metadata object.
        /// </summary>
        /// <returns>Story album metadata object.</returns>
        protected override MetadataBase CreateMetadata()
        {            
            return new StoryAlbumMetadata();
        }
    }
}
