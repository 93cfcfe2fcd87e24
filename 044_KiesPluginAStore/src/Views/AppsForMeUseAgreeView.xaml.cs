/*
 * Code-behind for the Apps for Me usage agreement view; it only builds its XAML-defined content
 * through InitializeComponent and adds nothing.
 */
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// AppsForMeUseAgreeView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AppsForMeUseAgreeView : UserControl
    {
        public AppsForMeUseAgreeView()
        {
            InitializeComponent();
        }
    }
}
