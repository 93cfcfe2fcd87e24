using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// StoreMainView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class StoreMainView : UserControl
    {
        /// <summary>
        /// Builds the store main layout with the cover flow row above the contents row.
        /// </summary>
        public StoreMainView()
        {
            InitializeComponent();
        }
    }
}
