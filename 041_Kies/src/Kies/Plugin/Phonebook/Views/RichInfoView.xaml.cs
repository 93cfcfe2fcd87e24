using System.Windows;
using System.Windows.Controls;
using Kies.Interface.Framework;

namespace Kies.Plugin.Phonebook.Views
{
    /// <summary>
    /// RichInfoView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RichInfoView : UserControl
    {
        /// <summary>
        /// The contact detail layout is defined entirely in XAML, and this constructor only loads
        /// it.
        /// </summary>
        public RichInfoView()
        {
            InitializeComponent();
        }
    }
}
