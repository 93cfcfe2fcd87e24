using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// The list view whose columns are LimitedGridViewColumns.
    /// </summary>
    public class LimitedHeaderListView : ListView
    {
    }
}
