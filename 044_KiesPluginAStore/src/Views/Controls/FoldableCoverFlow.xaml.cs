/*
 * Code-behind for a user control whose constructor only loads its XAML markup through
 * InitializeComponent. No other behaviour is defined in this code.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views.Controls
{
    public partial class FoldableCoverFlow : UserControl
    {
        public FoldableCoverFlow()
        {
            InitializeComponent();
        }
    }
}
