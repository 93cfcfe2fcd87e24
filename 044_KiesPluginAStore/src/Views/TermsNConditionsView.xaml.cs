/*
 * Code-behind for the terms-and-conditions view; the constructor only builds the visual tree
 * declared in XAML, and the class adds no handlers or state.
 */
using System.Windows.Controls;
using System.Windows;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Views
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Interaction logic for TermsNConditionsView.xaml
    /// </summary>
    public partial class TermsNConditionsView : UserControl
    {
        public TermsNConditionsView()
        {
            InitializeComponent();
        }
    }
}
