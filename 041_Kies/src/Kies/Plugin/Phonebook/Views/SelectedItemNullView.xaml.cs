using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.Phonebook.Views
{
    /// <summary>
    /// SelectedItemNullView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectedItemNullView : UserControl
    {
        /// <summary>
        /// Holds only an empty grid, and nothing else is set up here.
        /// </summary>
        public SelectedItemNullView()
        {
            InitializeComponent();
        }
    }
}
