/*
 * Pairs a performer with a role string as one album credit, with no logic beyond storing the
 * values.
 */
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Common.Metadata.AMG
{
    public sealed class AlbumCreditInfo : IAlbumCreditInfo
    {
        #region Constructors

        public AlbumCreditInfo()
        {

        }

        #endregion // Constructors

        // Properties

        #region Id

        public string Id
        {
            get;
            set;
        }

        #endregion // Id

        #region Performer

        /// <summary>
        /// Starts null, since the empty constructor sets nothing; Id, Performer and Role must all
        /// be assigned by the caller.
        /// </summary>
        public IAMGPerformerInfo Performer
        {
            get;
            set;
        }

        #endregion // Performer

        #region Role

        public string Role
        {
            get;
            set;
        }

        #endregion // Role
    }
}
