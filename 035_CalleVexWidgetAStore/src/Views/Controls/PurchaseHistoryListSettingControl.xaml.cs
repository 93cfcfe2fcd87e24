/*
 * Code-behind whose constructor only builds the layout declared in its XAML. The class holds no
 * fields, handlers or logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using System.Windows.Controls.Primitives;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// Interaction logic for PurchaseHistoryListSettingControl.xaml
    /// </summary>
    public partial class PurchaseHistoryListSettingControl : UserControl
    {
        public PurchaseHistoryListSettingControl()
        {
            InitializeComponent();
        }
    }
}
