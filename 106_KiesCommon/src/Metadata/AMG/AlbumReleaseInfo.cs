/*
 * Stores one release of an album, with date, label, media and UPC kept as strings and nothing
 * created or checked by the constructor.
 */
using AMG.Lasso;
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Common.Metadata.AMG
{
    public sealed class AlbumReleaseInfo : IAlbumReleaseInfo
    {
        #region Constructors

        public AlbumReleaseInfo()
        {

        }

        #endregion // Constructors

        #region Album

        /// <summary>
        /// Typed as the Album class rather than IAMGAlbumInfo, unlike AlbumDiscInfo.Album, and null
        /// until set.
        /// </summary>
        public Album Album
        {
            get;
            set;
        }

        #endregion // Album

        #region Date

        public string Date
        {
            get;
            set;
        }

        #endregion // Date

        #region Label

        public string Label
        {
            get;
            set;
        }

        #endregion // Label

        #region Media

        public string Media
        {
            get;
            set;
        }

        #endregion // Media

        #region UPC

        /// <summary>
        /// Held as text, so leading zeros in the code are kept.
        /// </summary>
        public string Upc
        {
            get;
            set;
        }

        #endregion // UPC
    }
}
