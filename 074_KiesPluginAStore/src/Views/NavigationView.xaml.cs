/*
 * Code-behind for a navigation user control; its content and behaviour are declared in XAML, and
 * the constructor only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.Views
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class NavigationView : UserControl
    {
        #region Public Methods
        /// <summary>
        /// Constructor of NavigationView
        /// </summary>
        public NavigationView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
