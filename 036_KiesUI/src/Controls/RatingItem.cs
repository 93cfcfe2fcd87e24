using System.Windows.Controls;

namespace Kies.UI.Controls
{
    /// <summary>
    /// One item (star) of a rating control; the type its item container style targets.
    /// </summary>
    public class RatingItem : ContentControl
    {
    }
}
