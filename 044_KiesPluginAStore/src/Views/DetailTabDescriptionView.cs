/*
 * Code-behind for the description tab. It only loads its XAML through InitializeComponent and
 * holds no logic of its own.
 */
namespace Kies.Plugin.AStore.Views
{
    using Kies.Plugin.AStore.Controllers;
    using Kies.Plugin.AStore.Views.Controls;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// DetailTabDescriptionView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DetailTabDescriptionView : UserControl
    {
        #region Initialize
        public DetailTabDescriptionView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
