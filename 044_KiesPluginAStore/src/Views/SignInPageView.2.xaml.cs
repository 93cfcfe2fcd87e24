using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// SignInPageView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignInPageView : UserControl
    {
        /// <summary>
        /// Builds the sign-in page; its content comes from the markup alone.
        /// </summary>
        public SignInPageView()
        {
            InitializeComponent();
        }
    }
}
