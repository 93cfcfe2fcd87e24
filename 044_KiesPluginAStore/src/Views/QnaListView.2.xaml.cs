using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// QnaListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class QnaListView : UserControl
    {
        /// <summary>
        /// Builds the question list layout; the control adds no behaviour beyond its markup.
        /// </summary>
        public QnaListView()
        {
            InitializeComponent();
        }
    }
}
