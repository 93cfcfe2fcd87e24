/*
 * Code-behind for QnaDetailView; the constructor only loads its XAML components.
 */
using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views {
    public partial class QnaDetailView : UserControl {
        public QnaDetailView() {
            this.InitializeComponent();
        }
    }
}
