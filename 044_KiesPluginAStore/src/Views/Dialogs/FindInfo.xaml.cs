/*
 * Hosts the email lookup form and the password lookup form in two content controls, each built
 * with the same AStoreManager.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.Plugin.AStore.Controllers;


namespace Kies.Plugin.AStore.Views.Dialogs
{
    public partial class FindInfo : UserControl
    {
        public FindInfo(AStoreManager manager)
        {
            InitializeComponent();           
            ui_cclFindEmail.Content = new FindEmail(manager);
            ui_cclFindPassword.Content = new FindPassword(manager);
        }
    }
}
