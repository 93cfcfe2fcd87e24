/*
 * Code-behind for the supported-phone confirmation view; its constructor only loads the
 * XAML-defined UI and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// Interaction logic for SupportPhoneCorfirmView.xaml
    /// </summary>
    public partial class SupportPhoneCorfirmView : UserControl
    {
        public SupportPhoneCorfirmView()
        {
            InitializeComponent();
        }
    }
}
