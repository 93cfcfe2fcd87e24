/*
 * Code-behind for a popup control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager.PhotoEx.PhotoDialogs
{
    public partial class SelectDevicePopup : UserControl
    {

        public SelectDevicePopup()
        {
            InitializeComponent();
        }

    }
}
