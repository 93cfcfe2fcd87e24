namespace Kies.Plugin.AStore.Views
{
    using System.Windows;
    using System.Windows.Controls;

    using Kies.Plugin.AStore.Views.Controls;

    /// <summary>
    /// DetailTabScreenShotView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DetailTabScreenShotView : UserControl
    {
        /// <summary>
        /// Only the markup is loaded; the title and screenshot list live in XAML.
        /// </summary>
        public DetailTabScreenShotView()
        {
            InitializeComponent();
        }
    } // end class
} // end namespace
