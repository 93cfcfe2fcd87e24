using Kies.Plugin.AStore.Views.Controls;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// SelectPhoneView.xaml 에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectPhoneView : UserControl
    {
        public SelectPhoneView()
        {
            // Builds the hosted ui_ctlSelectPhone; code using it must run after this.
            InitializeComponent();
        }
    }
}
