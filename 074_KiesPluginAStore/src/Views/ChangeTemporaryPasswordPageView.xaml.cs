/*
 * Code-behind for a user control whose layout and behaviour come from its XAML; the class adds
 * nothing beyond its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.WebResource;
using Kies.Plugin.AStore.Views.Controls;
using Kies.Plugin.AStore.WebControllers;

namespace Kies.Plugin.AStore.Views
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class ChangeTemporaryPasswordPageView : UserControl
    {
        #region Public Methods
        public ChangeTemporaryPasswordPageView()
        {
            // Builds the element tree declared in the XAML.
            InitializeComponent();
        }
        #endregion
    }
}
