/*
 * Abstract base for e-book managers: both Read overloads return the base reader's result
 * unchanged, the three-argument one ignoring metaPath. Write always reports false, and
 * CreateMetadata supplies EBookMetadata instances.
 */
namespace Kies.Common.Metadata.Manager
{
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.Metadata;

    internal abstract class EBookMetadataManager : MetadataManagerBase
    {
        public override MetadataBase Read(string path, bool bThumbnail)
        {
            MetadataBase data = base.Read(path, bThumbnail);
            return data;
        }

        public virtual MetadataBase Read(string path, string metaPath, bool bThumbnail)
        {
            MetadataBase data = base.Read(path, bThumbnail);
            return data;
        }

        public override bool Write(string path, MetadataBase metaData)
        {
            return false;
        }

        protected override MetadataBase CreateMetadata()
        {
            return new EBookMetadata();
        }
    }
}
