using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// SignUpPageView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignUpPageView : UserControl
    {
        /// <summary>
        /// Builds the sign-up page; its content comes from the markup alone.
        /// </summary>
        public SignUpPageView()
        {
            InitializeComponent();
        }
    }
}
