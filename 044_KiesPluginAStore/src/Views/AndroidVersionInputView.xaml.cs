/*
 * Code-behind for the Android version entry view; it only builds its XAML-defined content through
 * InitializeComponent, so any input handling lies elsewhere.
 */
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows.Controls;
namespace Kies.Plugin.AStore.Views
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// "AndroidVersionInputView.xaml"에 대한 상호 작용 논리
    /// </summary>
    public partial class AndroidVersionInputView : UserControl
    {
        public AndroidVersionInputView()
        {
            InitializeComponent();
        }
    }
}
