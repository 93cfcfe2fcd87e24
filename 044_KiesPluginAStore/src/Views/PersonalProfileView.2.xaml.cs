using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// PersonalProfileView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PersonalProfileView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; every element here is display-only with no handlers
        /// attached.
        /// </summary>
        public PersonalProfileView()
        {
            this.InitializeComponent();
        }
    }
}
