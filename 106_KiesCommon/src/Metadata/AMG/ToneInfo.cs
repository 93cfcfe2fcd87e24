/*
 * Names one tone by an Id and Name pair, both null until assigned; AMGAlbumInfo collects such
 * entries in its Tones list.
 */
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Common.Metadata.AMG
{
    public sealed class ToneInfo : IToneInfo
    {
        #region Id

        public string Id
        {
            get;
            set;
        }

        #endregion // Id

        #region Name

        public string Name
        {
            get;
            set;
        }

        #endregion // Name

        #region Constructors

        public ToneInfo()
        {

        }

        #endregion // Constructors
    }
}
