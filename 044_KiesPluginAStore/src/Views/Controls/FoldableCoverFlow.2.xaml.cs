/*
 * Code-behind for a foldable cover flow control; its constructor only calls InitializeComponent,
 * which loads the control's XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// FoldableCoverFlow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FoldableCoverFlow : UserControl
    {
        public FoldableCoverFlow()
        {
            InitializeComponent();
        }
    }
}
