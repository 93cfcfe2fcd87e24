/*
 * Describes one disc of an album by its number, length, owning album and tracks, where only the
 * track list is created by the constructor.
 */
using Kies.Interface.Multimedia.Metadata;
using System.Collections.Generic;

namespace Kies.Common.Metadata.AMG
{
    public sealed class AlbumDiscInfo : IAlbumDiscInfo
    {
        #region Constructors

        public AlbumDiscInfo()
        {
            // Properties

            Tracks = new List<IAMGTrackInfo>();
        }

        #endregion // Constructors

        #region Album

        /// <summary>
        /// Points back to the album, which can list this disc in its Discs; nothing here sets or
        /// checks that link, and it starts null.
        /// </summary>
        public IAMGAlbumInfo Album
        {
            get;
            set;
        }

        #endregion // Album

        #region Length

        public int Length
        {
            get;
            set;
        }

        #endregion // Length

        #region Number

        public int Number
        {
            get;
            set;
        }

        #endregion // Number

        #region Tracks

        public IList<IAMGTrackInfo> Tracks
        {
            get;
            set;
        }

        #endregion // Tracks
    }
}
