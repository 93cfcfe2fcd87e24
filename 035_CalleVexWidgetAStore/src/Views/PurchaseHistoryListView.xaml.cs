using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views
{
    /// <summary>
    /// The purchase history page: the purchased products of the current page; a click on one opens its
    /// detail.
    /// </summary>
    public partial class PurchaseHistoryListView : UserControl
    {
        public PurchaseHistoryListView()
        {
            InitializeComponent();
        }
    }
}
