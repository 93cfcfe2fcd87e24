/*
 * WPF user control whose constructor only loads the layout declared in markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    public partial class PreparingForServiceView : UserControl
    {
        public PreparingForServiceView()
        {
            InitializeComponent();
        }
    }
}
