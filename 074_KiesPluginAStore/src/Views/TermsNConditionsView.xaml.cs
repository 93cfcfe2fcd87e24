/*
 * Code-behind for the terms and conditions view; it carries no logic beyond loading the XAML in
 * its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Views.Controls;

namespace Kies.Plugin.AStore.Views
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class TermsNConditionsView : UserControl
    {
        #region Public Methods
        public TermsNConditionsView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
