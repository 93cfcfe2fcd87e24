/*
 * WPF user control for an error case, built entirely from its markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xaml;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.Views
{
    public partial class ErrorCaseView : UserControl
    {
        #region constructor
        public ErrorCaseView()
        {
            // Loads the markup-declared elements and bindings into this instance.
            InitializeComponent();
        }
        #endregion constuctor
    }
}
