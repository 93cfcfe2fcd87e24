/*
 * Code-behind for the seller more-product view; the constructor only loads its XAML, and the class
 * has no other behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.WebControllers;


namespace Kies.Plugin.AStore.Views
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class SellerMoreProductView : UserControl
    {
        #region Public Methods
        public SellerMoreProductView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
