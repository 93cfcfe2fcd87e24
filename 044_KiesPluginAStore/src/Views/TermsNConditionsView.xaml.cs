using System.Windows.Controls;
using System.Windows;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Models.CommonResource;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// Interaction logic for TermsNConditionsView.xaml
    /// </summary>
    public partial class TermsNConditionsView : UserControl
    {
        /// <summary>
        /// Layout only. Its buttons and checkboxes are wired from outside.
        /// </summary>
        public TermsNConditionsView()
        {
            InitializeComponent();
        }
    }
}
