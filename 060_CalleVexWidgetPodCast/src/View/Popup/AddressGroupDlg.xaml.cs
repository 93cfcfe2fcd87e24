/*
 * Code-behind for a WPF UserControl popup: when constructed, it only loads its XAML-defined layout
 * through InitializeComponent and adds no behavior of its own.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.UI;
using CalleVex.Common.Data;
using CalleVex.Widget.PodCast.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Util;
using CalleVex.Widget.PodCast.ViewModel;

namespace CalleVex.Widget.PodCast.View.Popup
{
    public partial class AddressGroupDlg : UserControl
    {
        public AddressGroupDlg()
        {
            this.InitializeComponent();
        }
    }
}
