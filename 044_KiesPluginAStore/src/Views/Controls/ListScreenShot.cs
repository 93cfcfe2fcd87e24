using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// The screenshot strip of a product list item.
    /// </summary>
    public class ListScreenShot : UserControl
    {
    }
}
