/*
 * Code-behind whose constructor only builds the layout declared in its XAML. The class holds no
 * fields, handlers or logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Views.Controls;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Views.Dialogs;
using CalleVex.Widget.AStore.Controllers;

namespace CalleVex.Widget.AStore.Views
{
    /// <summary>
    /// Interaction logic for AStoreMainView.xaml
    /// </summary>
    public partial class AStoreMainView : UserControl
    {
        public AStoreMainView()
        {
            InitializeComponent();
        }
    }
}
