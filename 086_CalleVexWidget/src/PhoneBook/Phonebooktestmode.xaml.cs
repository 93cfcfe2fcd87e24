/*
 * Code-behind for a window that only loads its XAML content and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.PhoneBook
{
    /// <summary>
    /// Interaction logic for PhonebookTestMode.xaml
    /// </summary>
    public partial class PhonebookTestMode : Window
    {
        public PhonebookTestMode()
        {
            InitializeComponent();
        }
    }

}
