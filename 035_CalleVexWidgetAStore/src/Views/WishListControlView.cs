/*
 * Code-behind for WishListControlView; the constructor only calls InitializeComponent, so layout
 * and bindings live in the markup.
 */
using CalleVex.UI.Common;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.AStore.ViewModels;

namespace CalleVex.Widget.AStore.Views
{
    /// <summary>
    /// WishListControlView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WishListControlView : UserControl
    {
        public WishListControlView()
        {
            InitializeComponent();
        }
    }
}
