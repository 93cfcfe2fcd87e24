using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// A column of the store's list views (purchase history, wish list, coupons).
    /// </summary>
    public class LimitedGridViewColumn : GridViewColumn
    {
    }
}
