/*
 * Code-behind for a user control whose constructor only loads the content defined in its XAML
 * through InitializeComponent.
 */
using CalleVex.Widget.PhoneBook.Data;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.PhoneBook.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for PimsGuideViewTest.xaml
    /// </summary>
    public partial class PimsGuideViewTest : UserControl
    {
        public PimsGuideViewTest()
        {
            InitializeComponent();
        }
    }
}
