namespace Kies.Plugin.AStore.Views
{
    using Kies.Plugin.AStore.Views.Controls;
    using System.Windows.Controls;

    /// <summary>
    /// SelectPhoneView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectPhoneView : UserControl
    {
        public SelectPhoneView()
        {
            // Loads the XAML; ui_cbbSelectPhone stays null until this runs.
            this.InitializeComponent();
        }
    }
}
