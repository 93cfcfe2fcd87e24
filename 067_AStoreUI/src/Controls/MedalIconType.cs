using System.Windows.Media.Animation;

namespace AStoreUI.Controls
{
    /// <summary>
    /// 표시하려고 하는 Icon의 종류에 대하여
    /// </summary>
    public enum MedalIconType
    { 
        /// <summary>
        /// Values follow declaration order from New 0 to Free 4; reordering changes stored or cast
        /// values.
        /// </summary>
        New,            //New
        Discount,       //Discount
        Bundling,       //Bundling
        Best,           //Best Application for You
        Free            //Free Banned
    }
}
