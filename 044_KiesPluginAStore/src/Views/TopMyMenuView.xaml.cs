/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views {
    public partial class TopMyMenuView : UserControl {
        public TopMyMenuView() {
            this.InitializeComponent();
        }
    }
}
