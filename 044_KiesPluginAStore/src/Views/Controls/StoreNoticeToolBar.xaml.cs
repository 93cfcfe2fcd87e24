using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// The bar above the top list where the store's notices are shown; in its plainest form.
    /// </summary>
    public partial class StoreNoticeToolBar : UserControl
    {
        public StoreNoticeToolBar()
        {
            InitializeComponent();
        }
    }
}
