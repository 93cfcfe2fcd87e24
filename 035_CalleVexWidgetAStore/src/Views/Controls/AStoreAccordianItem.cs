using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// One fold of the store's side panel (categories, downloads, wish list): an expander.
    /// </summary>
    public class AStoreAccordianItem : Expander
    {
    }
}
