using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// SignUpSuccessPageView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignUpSuccessPageView : UserControl
    {
        /// <summary>
        /// Builds the page shown after sign-up; its content comes from the markup alone.
        /// </summary>
        public SignUpSuccessPageView()
        {
            InitializeComponent();
        }
    }
}
