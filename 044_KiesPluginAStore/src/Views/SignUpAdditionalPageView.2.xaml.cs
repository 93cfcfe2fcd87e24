using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// SignUpAdditionalPageView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignUpAdditionalPageView : UserControl
    {
        /// <summary>
        /// Builds the additional sign-up page; its content comes from the markup alone.
        /// </summary>
        public SignUpAdditionalPageView()
        {
            InitializeComponent();
        }
    }
}
