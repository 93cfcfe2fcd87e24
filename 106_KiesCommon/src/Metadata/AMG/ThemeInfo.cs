/*
 * Names one theme by an Id and Name pair, both null until assigned; AMGAlbumInfo collects such
 * entries in its Themes list.
 */
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Common.Metadata.AMG
{
    public sealed class ThemeInfo : IThemeInfo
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

        public ThemeInfo()
        {

        }

        #endregion // Constructors
    }
}
