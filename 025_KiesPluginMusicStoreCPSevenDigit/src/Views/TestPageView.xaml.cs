/*
 * Code-behind for the test page user control; its constructor only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.MusicStore.CP.SevenDigital.Views
{
    public partial class TestPageView : UserControl
    {
        public TestPageView()
        {
            InitializeComponent();
            
        }
       
    }
}
