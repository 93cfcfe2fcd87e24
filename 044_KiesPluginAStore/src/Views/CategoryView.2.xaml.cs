using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.ViewModels.DataObjects;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// CategoryView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CategoryView : UserControl
    {
        /// <summary>
        /// No code-behind logic; everything comes from the XAML loaded here.
        /// </summary>
        public CategoryView()
        {
            InitializeComponent();
        }
    }
}
