/*
 * WPF user control for a receipt; the constructor loads its markup-defined layout and adds no
 * other behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Controls.Ribbon;
using Microsoft.Win32;
using System.Xaml;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.Views
{
    public partial class ReceiptView : UserControl
    {
        #region Constructor
        public ReceiptView()
        {
            // Loads the markup; until it runs, named elements and bindings are not available.
            InitializeComponent();
        }
        #endregion Constructor
    }
}
