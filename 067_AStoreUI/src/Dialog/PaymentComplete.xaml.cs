/*
 * Code-behind that only loads the control's XAML-defined content in its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AStoreUI.Dialog
{
    public partial class PaymentComplete : UserControl
    {
        public PaymentComplete()
        {
            InitializeComponent();
        }
    }
}
