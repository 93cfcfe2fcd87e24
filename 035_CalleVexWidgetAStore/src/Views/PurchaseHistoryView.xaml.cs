using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views
{
    /// <summary>
    /// The detail page of one purchase, with its issue report, question to the seller and the way
    /// back to the list.
    /// </summary>
    public partial class PurchaseHistoryView : UserControl
    {
        public PurchaseHistoryView()
        {
            InitializeComponent();
        }
    }
}
