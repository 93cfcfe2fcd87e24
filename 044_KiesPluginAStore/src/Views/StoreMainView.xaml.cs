namespace Kies.Plugin.AStore.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// StoreMainView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class StoreMainView : UserControl
    {
        /// <summary>
        /// Only loads the markup, whose ui_grdStoreMain grid is empty.
        /// </summary>
        public StoreMainView()
        {
            this.InitializeComponent();
        }
    }
}
