using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// QnaDetailView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class QnaDetailView : UserControl
    {
        /// <summary>
        /// Builds the question details layout; the control declares no handlers of its own.
        /// </summary>
        public QnaDetailView()
        {
            InitializeComponent();
        }
    }
}
